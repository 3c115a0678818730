using UnityEngine;

public static partial class Scenes
{
    /// <summary>scenevictory: the credits after the final boss.</summary>
    static void Victory()
    {
    }
}
