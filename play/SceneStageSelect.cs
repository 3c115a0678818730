using UnityEngine;

public static partial class Scenes
{
    /// <summary>scenestageselect: the 49 stage cards.</summary>
    static void StageSelect()
    {
        for (int i = 0; i < 49; i++)
        {
            Engine.Place<ScriptStageSelecter>("/stageblock (" + i + ")");
            Engine.Place<ScriptTitleClickable>("/stageblock (" + i + ")/playbutton", b => b.id = "selectstage");
        }
        // The card's name is scene text; the first stage's is the one the story names.
        Engine.FindPath("/stageblock (0)/toptext/stagename", true).GetComponent<TextMesh>().text = "starter-town";
        Engine.Place<ScriptTitleClickable>("/arrowleft", b => b.id = "ssarrowleft");
        Engine.Place<ScriptTitleClickable>("/arrowright", b => b.id = "ssarrowright");
        Buttons(string.Empty, "ssreturntotitle", "ssloadfromtxt");
    }
}
