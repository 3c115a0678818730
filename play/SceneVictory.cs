using UnityEngine;

public static partial class Scenes
{
    /// <summary>scenevictory: the credits after the final boss.</summary>
    static void Victory()
    {
        // The credits start a screen above where they stop (y 86) and scroll down into place.
        Engine.Place<ScriptVictory>("/credits", v => v.transform.position = new Vector3(384, 806, -.002f));
        Buttons(string.Empty, "victoryback");
    }
}
