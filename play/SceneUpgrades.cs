using UnityEngine;

public static partial class Scenes
{
    /// <summary>sceneupgrades: the upgrade shop.</summary>
    static void Upgrades()
    {
        Engine.Place<ScriptUpgradescreen>("/ScriptHolder");
        string[] ups = { "speed", "stamina", "power", "buoyancy", "luck", "spability", "spmeter" };
        for (int i = 0; i < ups.Length; i++)
        {
            string id = ups[i];
            // The buy buttons start on their up frame, which hover and purchase read back.
            Engine.Place<ScriptUpgradeClickable>("/buttonholder/buybutton " + i, b => b.id = id).GetComponent<tk2dSprite>().SetSprite("upgradebuy_up");
            Engine.Place<ScriptUpgradeMouseOver>("/barholder/bar" + id);
        }
        foreach (string id in new[] { "upgradebutton", "storebutton", "playbutton" }) Engine.Place<ScriptUpgradeClickable>("/" + id, b => b.id = id);
        Buttons("/tk2dCamera/promptholder/promptnormal", "upgradeprompt");
    }
}
