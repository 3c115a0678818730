using UnityEngine;

public static partial class Scenes
{
    /// <summary>scenedemoover: the end of the demo.</summary>
    static void DemoOver()
    {
        Buttons(string.Empty, "demobacktomenu");
    }
}
