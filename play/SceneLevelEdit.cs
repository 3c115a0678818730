using UnityEngine;

public static partial class Scenes
{
    /// <summary>sceneleveledit: the level editor.</summary>
    static void LevelEdit()
    {
    }
}
