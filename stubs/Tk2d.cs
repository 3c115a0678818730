// Stand-in for the 2D Toolkit sprite plug-in: sprite collections keep their sprite names in a list
// (a sprite's id is its index), sprites and batchers hold their values only (each comes with the
// MeshRenderer it requires); nothing is drawn.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;
}

public class tk2dSpriteCollectionData : Object
{
    readonly List<tk2dSpriteDefinition> defs = new List<tk2dSpriteDefinition>();
    /// <summary>A collection read from a data file has fixed ids; an open one adds a name on first use.</summary>
    public bool fixedIds;

    public tk2dSpriteCollectionData(string name) { this.name = name; }

    /// <summary>A collection with fixed ids from a data file: "id name" a line; ids not listed hold
    /// unnamed sprites.</summary>
    public static tk2dSpriteCollectionData FromFile(string name, string path)
    {
        var c = new tk2dSpriteCollectionData(name) { fixedIds = true };
        foreach (string[] p in File.ReadAllLines(path).Select(l => l.Trim().Split(' ')).Where(p => p.Length == 2))
        {
            int id = int.Parse(p[0]);
            while (c.defs.Count <= id) c.defs.Add(new tk2dSpriteDefinition { name = string.Empty });
            c.defs[id].name = p[1];
        }
        return c;
    }

    public int GetSpriteIdByName(string name)
    {
        int i = defs.FindIndex(d => d.name == name);
        if (i >= 0 || fixedIds) return i;
        defs.Add(new tk2dSpriteDefinition { name = name });
        return defs.Count - 1;
    }

    public tk2dSpriteDefinition Definition(int id) => id >= 0 && id < defs.Count ? defs[id] : null;
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : Behaviour
{
    tk2dSpriteCollectionData collection;
    public tk2dSpriteCollectionData Collection
    {
        get => collection ?? (collection = new tk2dSpriteCollectionData(name));
        set => collection = value;
    }
    public int spriteId { get; set; }
    public Color color { get; set; } = Color.white;

    public tk2dSpriteDefinition CurrentSprite => Collection.Definition(spriteId);
    public tk2dSpriteDefinition GetCurrentSpriteDef() => CurrentSprite;

    public bool SetSprite(string name) => SetSprite(Collection, name);
    public bool SetSprite(tk2dSpriteCollectionData c, string name)
    {
        int id = c.GetSpriteIdByName(name);
        if (id < 0) { Debug.LogError("SpriteId not found: " + name); return false; }
        Collection = c;
        spriteId = id;
        return true;
    }

    public Bounds GetBounds() => new Bounds(Vector3.zero, Vector3.zero);
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Rect ClipRect { get; set; } = new Rect(0, 0, 1, 1);
}

public class tk2dTiledSprite : tk2dBaseSprite
{
    public Vector2 dimensions { get; set; } = new Vector2(50, 50);
}

public class tk2dCamera : Behaviour
{
    public float ZoomFactor { get; set; } = 1;
    public Camera ScreenCamera => GetComponent<Camera>() ?? gameObject.AddComponent<Camera>();
}

public class tk2dBatchedSprite
{
    public tk2dSpriteCollectionData spriteCollection;
    public int spriteId;
    public Matrix4x4 relativeMatrix;
    public Vector3 baseScale = Vector3.one;
    public Color color = Color.white;
    public string name = string.Empty;
    public Vector3 position
    {
        get => new Vector3(relativeMatrix.m03, relativeMatrix.m13, relativeMatrix.m23);
        set => relativeMatrix.SetTRS(value, Quaternion.identity, Vector3.one);
    }
    public tk2dSpriteDefinition GetSpriteDefinition() => spriteCollection?.Definition(spriteId);
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dStaticSpriteBatcher : Behaviour
{
    public enum Flags { None = 0, GenerateCollider = 1, FlattenDepth = 2, SortToCamera = 4 }
    public tk2dBatchedSprite[] batchedSprites;
    public tk2dSpriteCollectionData spriteCollection;

    public void SetFlag(Flags flag, bool value) { }
    public void Build() { }
    public void UpdateMatrices() { }
}

namespace tk2dRuntime.TileMap
{
    /// <summary>The plug-in's tile-map namespace, which the scripts import; nothing in it is called.</summary>
    public static class TileMapNamespace { }
}
