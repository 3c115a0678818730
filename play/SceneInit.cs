using UnityEngine;

public static partial class Scenes
{
    /// <summary>sceneinit: save slots, title menu and options; /Main and /cursor are kept across scenes.</summary>
    static void Init()
    {
        // ScriptTitleAni's Start hides the options before ScriptInit's hides the title, so the option
        // buttons start when the options first show, with the slot's settings loaded.
        Engine.Place<ScriptTitleAni>("/titleholder", t => t.sctitle = new tk2dSpriteCollectionData("sctitle"));
        Buttons("/titleholder/layertitle", "titlenewgame", "titlestageselect", "titleleveleditor", "titleoptions", "titleexitgame", "titleupgrades");
        Engine.Place<ScriptInit>("/Main");
        for (int i = 1; i <= 3; i++)
        {
            int id = i;
            Engine.Place<ScriptDataSelect>("/dataselect/dataholder" + id, d => d.id = id);
            Buttons("/dataselect/dataholder" + id, "loadtrash" + id);
        }
        Buttons("/dataselect/promptholder", "cleardatayes", "cleardatano");
        Buttons("/options", "optionfirebutton", "optionspecialbutton", "optionflipperbutton", "optionchangebutton", "optionupbutton", "optionleftbutton",
            "optiondownbutton", "optionrightbutton", "optionendbutton", "optionpausebutton", "optionmutebutton", "optionsfxup", "optionsfxdown",
            "optionmusicup", "optionmusicdown", "optionpopuptips", "optioncredits", "optionclosebutton");
    }
}
