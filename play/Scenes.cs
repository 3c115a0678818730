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

    /// <summary>Places ScriptTitleClickable buttons named after their ids under a folder.</summary>
    static void Buttons(string folder, params string[] ids)
    {
        foreach (string id in ids) Engine.Place<ScriptTitleClickable>(folder + "/" + id, b => b.id = id);
    }
}
