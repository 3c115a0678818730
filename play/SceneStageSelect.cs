using UnityEngine;

public static partial class Scenes
{
    /// <summary>scenestageselect: the 49 stage cards.</summary>
    static void StageSelect()
    {
    }
}
