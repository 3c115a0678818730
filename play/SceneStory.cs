using UnityEngine;

public static partial class Scenes
{
    /// <summary>scenestory: the story panels.</summary>
    static void Story()
    {
        Engine.Place<ScriptStory>("/tk2dCamera");
        // The animated pieces start on their first frame, which FixedUpdate reads back.
        Engine.FindPath("/panel2/bars", true).GetComponent<tk2dSprite>().SetSprite("panel2_bars1");
        Engine.FindPath("/panel3/lightning", true).GetComponent<tk2dSprite>().SetSprite("panel3_zap1");
        Engine.FindPath("/panel3/shark", true).GetComponent<tk2dSprite>().SetSprite("panel3_grow1");
        foreach (string id in new[] { "storynext", "storyskip" }) Engine.Place<ScriptStoryClickable>("/" + id, b => b.id = id);
    }
}
