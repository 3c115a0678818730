/*
 * Drives scene 0 through Game's command scripts. Each test clicks slot cards, title buttons and
 * option controls by object path, then reads back active flags, text meshes, audio state,
 * ScriptInit's statics and PlayerPrefs. Saved() seeds a working folder with a playerprefs.txt
 * before boot, so slot 1 starts filled. The run-to-run test instead reboots into the folder its
 * first run left behind. Game.Start re-runs the game's static initialisers, so statics set in one
 * test start over in the next.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Scene 0: save slots, title menu, options, as play places them.</summary>
public class InitTests
{
    /// <summary>
    /// Trash keeps its trailing newline so it can be put in front of further commands in a single
    /// Run.
    /// </summary>
    const string Opt = "/options/", Txt = "/options/textholder/", Trash = "click /dataselect/dataholder1/loadtrash1\n";
    /// <summary>
    /// Shared prefix for the option tests: it picks slot 1, opens the options from the title and
    /// waits, leaving the panel open for the commands appended after it.
    /// </summary>
    const string Options = "wait 2\nclick /dataselect/dataholder1\nclick /titleholder/layertitle/titleoptions\nwait 1\n";

    /// <summary>
    /// Music is the AudioSource on /Main. Sfx reads the last one-shot name from the AudioSource on
    /// /Main's first child, so these tests rely on that child being the effects source.
    /// </summary>
    static AudioSource Music => Game.Obj("/Main").GetComponent<AudioSource>();
    static string Sfx => Game.Obj("/Main").transform.GetChild(0).GetComponent<AudioSource>().lastShot;
    static ScriptInit Init => Game.Obj("/Main").GetComponent<ScriptInit>();
    /// <summary>
    /// Local y of the credits text, used to measure how far it rolls.
    /// </summary>
    static float CreditY => Game.Obj(Opt + "credit").transform.localPosition.y;

    /// <summary>A working folder whose slot 1 holds 42 kills, 25 h 5 min of play, 3 stages and 900 money.</summary>
    static string Saved()
    {
        // Uses the same temp-folder naming as Game.Start. The prefs file is written before boot so
        // the game finds it on start.
        string f = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(f);
        // One key a line, as name, tag and value split by tabs. totaltime 90300000 in milliseconds
        // is 90300 s, which is 25 h 5 min and shows on the card as 25:05.
        File.WriteAllText(Path.Combine(f, "playerprefs.txt"), "dataslot1\ti\t1\ns1totalkills\ti\t42\ns1totaltime\ti\t90300000\ns1unlocked\ti\t3\ns1money\ti\t900\n");
        return f;
    }

    [Fact]
    public void SlotCardShowsKillsTotalPlayTimeAndStages()
    {
        Game.Start("wait 2", folder: Saved());
        Assert.False(Game.Obj("/dataselect/dataholder1/empty").activeSelf);
        string card = "/dataselect/dataholder1/";
        // The three card texts are joined by spaces so they compare in one assertion: 42 kills,
        // 25:05 and 3 stages.
        Assert.Equal("42 25:05 3", Game.Text(card + "txtkills") + " " + Game.Text(card + "txttime") + " " + Game.Text(card + "txtunlocked"));
    }

    [Fact]
    public void ChoosingASlotLoadsItAndShowsTheTitleWithMusic()
    {
        Game.Start("wait 2\nclick /dataselect/dataholder1\nwait 1", folder: Saved());
        // 900 comes from s1money, which shows that choosing the slot loaded its prefs into the
        // static.
        Assert.Equal(900, ScriptInit.money);
        Assert.True(Game.Obj("/titleholder").activeSelf);
        Assert.False(Game.Obj("/dataselect").activeSelf);
        Assert.True(Music.isPlaying);
        Assert.Equal("godball-random10", Music.clip.name);
    }

    [Fact]
    public void ClearingASlotAsksFirstAndEmptySlotsRefuse()
    {
        // Slot 2 is empty in the seeded folder, so its trash button plays the failure blip and
        // opens no prompt.
        Game.Start("wait 2\nclick /dataselect/dataholder2/loadtrash2", folder: Saved());
        Assert.False(Game.Obj("/dataselect/promptholder").activeSelf);
        Assert.Equal("blipfailure", Sfx);
        Game.Run(Trash);
        Assert.Equal("clear save data in slot 1?", Game.Text("/dataselect/promptholder/txt"));
        // Answering no only closes the prompt, so Trash has to be clicked again before yes.
        Game.Run("click /dataselect/promptholder/cleardatano");
        Assert.False(Game.Obj("/dataselect/promptholder").activeSelf);
        Game.Run(Trash + "click /dataselect/promptholder/cleardatayes\nwait 2");
        // Clearing removes the slot's keys from PlayerPrefs, and the card falls back to its empty
        // face.
        Assert.False(PlayerPrefs.HasKey("s1totalkills"));
        Assert.True(Game.Obj("/dataselect/dataholder1/empty").activeSelf);
        Assert.Equal("slotdelete", Sfx);
    }

    [Fact]
    public void NewGameStartsTheStoryAtStage1WithItsMusic()
    {
        Game.Start("wait 2\nclick /dataselect/dataholder1");
        // stage is forced to 7 first, so the later check shows that new game sets it to 1 rather
        // than keeping whatever was there.
        ScriptInit.stage = 7;
        Game.Run("click /titleholder/layertitle/titlenewgame");
        Assert.Equal("scenestory", Application.loadedLevelName);
        Assert.Equal(1, ScriptInit.stage);
        Assert.Equal("godball-random11-story", Music.clip.name);
    }

    [Fact]
    public void OptionsOpenAndCloseSavingAndExitEndsTheProgram()
    {
        Game.Start(Options);
        Assert.True(Game.Obj("/options").activeSelf);
        Assert.False(Game.Obj("/titleholder/layertitle").activeSelf);
        Game.Run("click /options/optionclosebutton");
        // A fresh folder has no dataslot1 key until closing the options saves it.
        Assert.True(PlayerPrefs.HasKey("dataslot1"));
        Assert.False(Game.Obj("/options").activeSelf);
        Game.Run("click /titleholder/layertitle/titleexitgame");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void VolumesStepByATenthWithinZeroToOne()
    {
        // Both volumes start at full. Two music downs give 1 - 0.2 = 0.8, shown as 80. One sfx up
        // from 100 stays at 100.
        Game.Start(Options + "click /options/optionmusicdown\nclick /options/optionmusicdown\nclick /options/optionsfxup");
        Assert.Equal("80", Game.Text(Txt + "txtmfxvol"));
        // Compared to 3 decimals, because repeated tenth steps in float are not exact.
        Assert.Equal(0.8f, Music.volume, 3);
        Assert.Equal("100", Game.Text(Txt + "txtsfxvol"));
        // Ten downs reach 0 from 100; the eleventh must hold at 0 rather than go below.
        for (int i = 0; i < 11; i++) Game.Run("click /options/optionsfxdown");
        Assert.Equal("0", Game.Text(Txt + "txtsfxvol"));
    }

    [Fact]
    public void RebindingTakesTheNextKeyAndEscapeKeepsTheOld()
    {
        Game.Start(Options + "click /options/optionfirebutton");
        // A binding button turns red while it waits for a key.
        Assert.Equal(Color.red, Game.Obj(Opt + "optionfirebutton").GetComponent<TextMesh>().color);
        // Fire is rebound to f. Pause is then armed, and Escape ends its wait, leaving its earlier
        // key p.
        Game.Run("wait 3\nkey f\nclick /options/optionpausebutton\nwait 3\nkey Escape");
        Assert.Equal("f p", Game.Text(Txt + "txtfire") + " " + Game.Text(Txt + "txtpause"));
        Assert.Equal(KeyCode.P, ScriptInit.buttonpause);
        // No binding stays armed afterwards.
        Assert.Equal(string.Empty, Init.redmode);
    }

    [Fact]
    public void TipsToggleMuteKeyStopsAndRestartsMusicAndCreditsRoll()
    {
        Game.Start(Options + "click /options/optionpopuptips");
        Assert.False(ScriptInit.popuptips);
        // m is the default mute key; a second press resumes the music.
        Game.Run("key m");
        Assert.False(Music.isPlaying);
        Game.Run("key m");
        Assert.True(Music.isPlaying);
        Game.Run("click /options/optioncredits\nwait 1");
        float y = CreditY;
        Game.Run("wait 4");
        // Over wait 4 the credits climb exactly 4 units. Clicking credits again puts them back at
        // y -433.
        Assert.Equal(y + 4, CreditY);
        Game.Run("click /options/optioncredits");
        Assert.Equal(-433f, CreditY);
    }

    [Fact]
    public void SlotVolumesAndBindingsLastFromRunToRun()
    {
        // quit ends the first run. Game.Start left the current directory at that run's folder, so
        // the second boot reads the same playerprefs.txt with freshly reset statics.
        Game.Start(Options + "click /options/optionmusicdown\nclick /options/optionmusicdown\nclick /options/optionfirebutton\nwait 3\nkey f\nclick /options/optionclosebutton\nquit");
        Game.Start("wait 2", folder: Directory.GetCurrentDirectory());
        Assert.False(Game.Obj("/dataselect/dataholder1/empty").activeSelf);
        Game.Run(Options);
        Assert.Equal("80 f", Game.Text(Txt + "txtmfxvol") + " " + Game.Text(Txt + "txtfire"));
    }

    [Fact]
    public void SaveThenLoadGivesBackStatsStagesAndBindings()
    {
        Game.Start("wait 2");
        ScriptInit.currentdata = 2;
        ScriptInit.money = 1234; ScriptInit.luckups = 3; ScriptInit.totaltime = 5000; ScriptInit.specialmeter = 700;
        ScriptInit.upgradeprompt = false; ScriptInit.popuptips = false; ScriptInit.buttonmute = KeyCode.K; ScriptInit.mvol = 0.3f;
        ScriptInit.stagedata s = ScriptInit.scoredata[4];
        s.locked = false; s.score = 99; s.time = "01:02"; s.medal = "gold"; s.medalnum = 3; s.completed = true; s.tickcount = 77;
        ScriptInit.scoredata[0].medalnum = 1;
        // savedata writes the statics out. The lines after it overwrite them, so loading back has
        // to restore each one.
        Init.savedata();
        // All 50 stage records are replaced with defaults, then stage 1 is reopened before the
        // loaders run.
        for (int i = 0; i < 50; i++) ScriptInit.scoredata[i] = new ScriptInit.stagedata();
        ScriptInit.scoredata[0].locked = false;
        ScriptInit.buttonmute = KeyCode.M; ScriptInit.mvol = 1;
        // Both loaders run. The tuples then compare eight stats and settings, and seven stage
        // fields, each in a single assertion.
        Init.populatescoredata();
        Init.populatestats();
        Assert.Equal((1234, 3, 5000, 700, false, false, KeyCode.K, 0.3f), (ScriptInit.money, ScriptInit.luckups, ScriptInit.totaltime,
            ScriptInit.specialmeter, ScriptInit.upgradeprompt, ScriptInit.popuptips, ScriptInit.buttonmute, ScriptInit.mvol));
        s = ScriptInit.scoredata[4];
        Assert.Equal((false, 99, "01:02", "gold", 3, true, 77), (s.locked, s.score, s.time, s.medal, s.medalnum, s.completed, s.tickcount));
        // lvl2unlocked is expected back true from the loaded data, while index 5, never unlocked
        // before the save, stays locked.
        Assert.True(ScriptInit.lvl2unlocked);
        Assert.True(ScriptInit.scoredata[5].locked);
    }
}
