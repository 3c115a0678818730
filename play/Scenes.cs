// Places each scene's scripts, as the scene files would hold them (../shared/SCENES.md): the game's
// scripts on the objects the code finds them on, with the inspector values the code never sets.
using System;
using System.IO;
using UnityEngine;

public static partial class Scenes
{
    public static void Place(string scene)
    {
        switch (scene)
        {
            case "sceneinit": Init(); break;
            case "scenestory": Story(); break;
            case "scenestageselect": StageSelect(); break;
            case "sceneplayfield": Playfield(); break;
            case "sceneupgrades": Upgrades(); break;
            case "scenevictory": Victory(); break;
            case "scenedemoover": DemoOver(); break;
            case "sceneleveledit": LevelEdit(); break;
        }
    }

    /// <summary>A file that ships with the game, beside the program.</summary>
    public static string DataFile(string relative) => Path.Combine(AppContext.BaseDirectory, relative);

    /// <summary>The layer-1 tile collection, shared by the playfield and the editor: its ids are fixed by
    /// the data file, since stage files hold them as numbers.</summary>
    public static tk2dSpriteCollectionData Tiles1() => tk2dSpriteCollectionData.FromFile("tiles1", DataFile("levels/layer1tiles.txt"));

    // The footprint colliders the stamps copy (stampcollider), by collider id.
    static readonly string FootprintIds = "1x1 1x10 1x2 1x3 2x1 2x2 2x3 4x11 6x1 fatbuilding4x4 building10x10 building10x12 building10x14 " +
        "building11x20 building11x45 building12x12 building12x15 building12x16 building12x27 building12x4 building12x8 building14x15 " +
        "building16x12 building16x16 building16x8 building18x31 building18x40 building1x5 building20x28 building26x29 building28x28 " +
        "building2x12 building2x4 building2x6 building2x8 building31x49 building32x32 building3x3 building3x4 building4x1 building4x10 " +
        "building4x16 building4x21 building4x24 building4x31 building4x4 building4x5 building4x7 building4x8 building5x5 building6x10 " +
        "building6x15 building6x16 building6x17 building6x40 building6x6 building6x60 building6x7 building6x8 building6x9 building7x20 " +
        "building7x8 building8x10 building8x12 building8x17 building8x52 building8x8 building9x11";

    /// <summary>The footprint collider templates (/colliderpool/colliderbox&lt;id&gt;), shared by the editor
    /// and the playfield: for l x w tiles, a box inside its diamond, centred as getposz reckons it.</summary>
    static void FootprintColliders()
    {
        foreach (string id in FootprintIds.Split(' '))
        {
            string[] lw = id.Replace("fatbuilding", string.Empty).Replace("building", string.Empty).Split('x');
            float l = int.Parse(lw[0]), w = int.Parse(lw[1]);
            GameObject box = GameObject.Find("/colliderpool/colliderbox" + id);
            box.GetComponent<BoxCollider2D>().size = new Vector2((l + w) * 4 - 1, (l + w) * 2 - 1);
            box.transform.position = new Vector3((w - l) * 4, (l + w - 2) * 2, 0);
        }
    }

    /// <summary>Places ScriptTitleClickable buttons named after their ids under a folder.</summary>
    static void Buttons(string folder, params string[] ids)
    {
        foreach (string id in ids) Engine.Place<ScriptTitleClickable>(folder + "/" + id, b => b.id = id);
    }
}
