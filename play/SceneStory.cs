using UnityEngine;

public static partial class Scenes
{
    /// <summary>scenestory: the story panels.</summary>
    static void Story()
    {
    }
}
