using UnityEngine;

public static partial class Scenes
{
    /// <summary>sceneplayfield: a stage in play.</summary>
    static void Playfield()
    {
    }
}
