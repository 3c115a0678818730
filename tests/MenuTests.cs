/*
 * Walks slot 1 of a fresh folder through the menus past the title: the story panels, stage select
 * and its pages, loading a stage from a text file, the upgrade shop and the victory credits. Slot
 * and Shop are command prefixes. Tests that change ScriptInit's statics boot with a prefix, set
 * the values, then run the rest, because Game.Start resets statics on boot. Scene changes are
 * checked through Application.loadedLevelName, and stage choices through ScriptInit.stage and
 * stagename.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Story, stage select, custom stage file, upgrade shop and victory, from slot 1 of a fresh folder.</summary>
public class MenuTests
{
    const string Slot = "wait 5\nclick /dataselect/dataholder1\nwait 2\n";
    /// <summary>
    /// Adds the title's upgrades button, the prompt that opens the shop, and a long wait.
    /// </summary>
    const string Shop = Slot + "click /titleholder/layertitle/titleupgrades\nwait 2\nclick /tk2dCamera/promptholder/promptnormal/upgradeprompt\nwait 10\n";

    static ScriptInit Init => Game.Obj("/Main").GetComponent<ScriptInit>();
    static string Sfx => Game.Obj("/Main").transform.GetChild(0).GetComponent<AudioSource>().lastShot;

    [Fact]
    public void StoryStepsFivePanelsThenStartsStageOne()
    {
        // After new game, the first next shows panel 2 and hides panel 1.
        Game.Start(Slot + "click /titleholder/layertitle/titlenewgame\nwait 2\nclick /storynext\nwait 10");
        Assert.True(Game.Obj("/panel2").activeSelf);
        Assert.False(Game.Obj("/panel1").activeSelf);
        // Four more next clicks, five in all, end the story and start stage 1, starter-town.
        Game.Run("click /storynext\nwait 30\nclick /storynext\nwait 30\nclick /storynext\nwait 2\nclick /storynext\nwait 2");
        Assert.Equal("sceneplayfield", Application.loadedLevelName);
        Assert.Equal(1, ScriptInit.stage);
        Assert.Equal("starter-town", Init.stagename);
    }

    [Fact]
    public void StorySkipGoesToStageSelectOnceStageTwoIsOpen()
    {
        Game.Start(Slot + "click /titleholder/layertitle/titlenewgame\nwait 2");
        // Set after the new game click, so the skip sees stage 2 as open.
        ScriptInit.lvl2unlocked = true;
        Game.Run("click /storyskip\nwait 2");
        Assert.Equal("scenestageselect", Application.loadedLevelName);
    }

    [Fact]
    public void StageSelectFillsCardsPagesAndPlays()
    {
        Game.Start(Slot);
        ScriptInit.stagedata done = ScriptInit.scoredata[2];
        // Stage index 2 is filled as completed with a gold medal before stage select opens, so its
        // card shows the record.
        done.locked = false; done.completed = true; done.score = 1234; done.destruction = 87; done.time = "01:02"; done.medal = "gold";
        Game.Run("click /titleholder/layertitle/titlestageselect\nwait 2");
        Assert.True(Game.Obj("/stageblock (0)/playbutton").activeSelf);
        // Card 0 is open and marked new; card 1 is locked and has no play button.
        Assert.True(Game.Obj("/stageblock (0)/newstage").activeSelf);
        Assert.False(Game.Obj("/stageblock (1)/playbutton").activeSelf);
        // Index 2 is labelled 1-3:.
        Assert.Equal("1-3:", Game.Text("/stageblock (2)/toptext/stagenum"));
        Assert.Equal("1234 87% 01:02", Game.Text("/stageblock (2)/bottomtext/scoretxt") + " " + Game.Text("/stageblock (2)/bottomtext/percenttxt") + " " + Game.Text("/stageblock (2)/bottomtext/timetxt"));
        Assert.Equal("gold", Game.Obj("/stageblock (2)/medal").GetComponent<tk2dSprite>().CurrentSprite.name);
        // Card 12 waits off to the right at x 2567. One page right moves it to -433 and card 0 to
        // 2567, a 3000-unit step; left reverses it.
        Assert.Equal(2567f, Game.Obj("/stageblock (12)").transform.position.x);
        Game.Run("click /arrowright\nwait 1");
        Assert.Equal(-433f, Game.Obj("/stageblock (12)").transform.position.x);
        Assert.Equal(2567f, Game.Obj("/stageblock (0)").transform.position.x);
        Game.Run("click /arrowleft\nwait 1");
        Assert.Equal(-433f, Game.Obj("/stageblock (0)").transform.position.x);
        Game.Run("click /stageblock (0)/playbutton\nwait 2");
        Assert.Equal("sceneplayfield", Application.loadedLevelName);
        Assert.Equal(1, ScriptInit.stage);
        Assert.Equal("starter-town", Init.stagename);
        // The shot-power tip is on when stage 1 starts from stage select.
        Assert.True(Init.shotpowertip);
    }

    [Fact]
    public void StageSelectReturnsToTitle()
    {
        Game.Start(Slot + "click /titleholder/layertitle/titlestageselect\nwait 2\nclick /ssreturntotitle\nwait 2");
        Assert.Equal("sceneinit", Application.loadedLevelName);
    }

    [Fact]
    public void CustomStageFileLoadsAsStageZeroAfterACancel()
    {
        Game.Start(Slot + "click /titleholder/layertitle/titlestageselect\nwait 2");
        // A stage file holding just 0.
        File.WriteAllText("mine.txt", "0");
        // Cancelling the browser leaves stage select and its camera as they were.
        Game.Run("click /ssloadfromtxt\nbutton Cancel\nwait 1");
        Assert.Equal("scenestageselect", Application.loadedLevelName);
        Assert.Equal(0f, Game.Obj("/tk2dCamera").transform.position.y);
        // Choosing the file plays it as stage 0, named after the file without its extension, with
        // the full path kept in filenameout.
        Game.Run("click /ssloadfromtxt\nbutton mine.txt\nwait 3");
        Assert.Equal("sceneplayfield", Application.loadedLevelName);
        Assert.Equal(0, ScriptInit.stage);
        Assert.Equal("mine", Init.stagename);
        Assert.Equal(Path.GetFullPath("mine.txt"), Init.filenameout);
    }

    [Fact]
    public void ShopBuysWhenMoneyAllowsAndHintsOnHover()
    {
        // In a fresh slot, the first speed upgrade spends all the money.
        Game.Start(Shop + "click /buttonholder/buybutton 0\nwait 10");
        Assert.Equal(0, ScriptInit.money);
        Assert.Equal(1, ScriptInit.speedups);
        Assert.Equal(59f, Game.Obj("/barholder/barspeed").GetComponent<tk2dTiledSprite>().dimensions.x);
        Assert.Equal("$0", Game.Text("/dollartext"));
        // The cost text has one line per upgrade: speed now costs $1000 and stamina $500.
        Assert.StartsWith("$1000\n$500\n", Game.Text("/costtext"));
        // Stamina at $500 with $0 fails, playing the failure blip.
        Game.Run("click /buttonholder/buybutton 1");
        Assert.Equal(0, ScriptInit.staminaups);
        Assert.Equal("blipfailure", Sfx);
        foreach (string bar in new[] { "speed", "stamina", "power", "buoyancy", "luck", "spability", "spmeter" })
        {
            // Hovering each bar opens the mini prompt.
            Game.Run("over /barholder/bar" + bar);
            Assert.True(Game.Obj("/tk2dCamera/promptholder/promptmini").activeSelf);
        }
        Game.Run("over /buttonholder/buybutton 2");
        Assert.StartsWith("Is your ball not doing enough damage?", Game.Text("/tk2dCamera/promptholder/promptmini/txt"));
        // Hovering, then clicking the store button, hides the hint, shows the ball view and hides
        // the bars.
        Game.Run("over /storebutton\nclick /storebutton");
        Assert.False(Game.Obj("/tk2dCamera/promptholder/promptmini").activeSelf);
        Assert.True(Game.Obj("/ballholder").activeSelf);
        Assert.False(Game.Obj("/barholder").activeSelf);
        // upgradebutton returns to the upgrade view, and play then goes to stage select.
        Game.Run("click /upgradebutton\nclick /playbutton\nwait 2");
        Assert.Equal("scenestageselect", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(8, 8999, 8, 8999)]
    [InlineData(8, 9000, 9, 0)]
    [InlineData(10, 100000, 10, 100000)]
    public void ShopCostDoublesAbove4000AndStopsAt10(int level, int money, int levelAfter, int moneyAfter)
    {
        Game.Start(Slot);
        ScriptInit.speedups = level;
        ScriptInit.money = money;
        // Substring skips Slot's commands, which already ran, so the level and money set after
        // boot are in place when the shop opens.
        Game.Run(Shop.Substring(Slot.Length) + "click /buttonholder/buybutton 0");
        Assert.Equal(levelAfter, ScriptInit.speedups);
        Assert.Equal(moneyAfter, ScriptInit.money);
        // Level 8 costs (8 + 1) * 1000 = 9000. With 8999 nothing is bought; with 9000 level 9 is
        // bought, money drops to 0 and the next cost shows $10000. At level 10 the speed line is
        // empty.
        Assert.StartsWith(level == 10 ? "\n$500\n" : "$" + (levelAfter + 1) * 1000 + "\n", Game.Text("/costtext"));
    }

    [Fact]
    public void FinalBossBeatenShowsScrollingCreditsThenTitle()
    {
        Game.Start(Shop);
        // With the final boss marked beaten, play goes to the victory scene instead.
        Init.killedfinalboss = true;
        Game.Run("click /playbutton\nwait 2");
        Assert.Equal("scenevictory", Application.loadedLevelName);
        float y = Game.Obj("/credits").transform.position.y;
        Game.Run("wait 10");
        // The credits fall 20 units over wait 10, and after wait 400 they rest at y 86.
        Assert.Equal(y - 20, Game.Obj("/credits").transform.position.y);
        Game.Run("wait 400");
        Assert.Equal(86f, Game.Obj("/credits").transform.position.y);
        Game.Run("click /victoryback\nwait 2");
        Assert.Equal("sceneinit", Application.loadedLevelName);
    }

    [Fact]
    public void ShopAfterACustomStageGoesBackToScene0()
    {
        Game.Start(Shop);
        // With stage 0, leaving the shop through play returns to scene 0.
        ScriptInit.stage = 0;
        Game.Run("click /playbutton\nwait 2");
        Assert.Equal("sceneinit", Application.loadedLevelName);
    }
}
