using UnityEngine;

public static partial class Scenes
{
    /// <summary>sceneupgrades: the upgrade shop.</summary>
    static void Upgrades()
    {
    }
}
