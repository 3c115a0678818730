/*
 * Stages turns a ring size and a list of stamps into stage-file text and drives the game to play
 * it, and PlayfieldTests uses it to check one playfield job per test. Stage picks save slot 1,
 * opens the stage select, seeds Unity's random generator, runs the optional before hook, writes
 * the file and names it in the browser, then waits for the field. Numbered instead puts the level
 * into the playfield's demostage field for a stage card. Pf, Ball and Active look their objects up
 * by path on each call, so they follow a newly loaded scene.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;
using static Stages;

/// <summary>Stage files and the way to them, for the playfield's tests. The field is a diamond of border
/// tiles whose bottom corner is (2008, 1000), 640 wide; the ball starts at (2008, 1128) and the mouse at
/// (640, 600) aims straight up at a church.</summary>
public static class Stages
{
    /// <summary>
    /// A stamp reads name, x, y and footprint. The start tile puts the ball 48 above itself, at
    /// (2008, 1128); the church stands straight above that, the tree between them, and the diner
    /// 192 to the right of the path.
    /// </summary>
    public const string Start = "8x8_starttile,2008,1080,fatbuilding4x401", Church = "4x4_church,2008,1240,building4x401",
        Tree = "1x1_appletree,2008,1184,1x101", Diner = "4x4_dennys,2200,1160,building4x401";
    public const string Close = "click /tk2dCamera/promptholder/promptnormal/prompt\nwait 20\n", Shoot = Close + "mouse 640 600\nkey Space\n";

    /// <summary>The tile a lattice point falls on: its batcher and its index there.</summary>
    public static (int, int) Tile(int x, int y)
    {
        // Rows lie 4 px apart; columns are 16 px wide and shift by 8 on rows where y % 8 == 0.
        // Each batcher holds 80 columns by 180 rows, five batchers to a band. For (2008, 1000):
        // col = 2000 / 16 = 125 and row = 250, so batcher 1 × 5 + 1 = 6 and index 45 + 70 × 80 =
        // 5645.
        int col = y % 8 == 0 ? (x - 8) / 16 : x / 16 - 1, row = y / 4;
        return (row / 180 * 5 + col / 80, col % 80 + row % 180 * 80);
    }

    /// <summary>A stage file in the editor's format: background digit, a closed ring of border tiles
    /// (sprite 218) size lattice steps a side from the bottom corner (x, y), then layer-2 stamps.</summary>
    public static string Field(string bg, int x, int y, int size, params string[] stamps)
    {
        var s = new StringBuilder(bg);
        // A point is kept when a or b is 0 or size, which walks the four sides, and (a, b) maps to
        // (x + 8(a - b), y + 4(a + b)). With size 40 from (2008, 1000) the other corners are
        // (2328, 1160), (1688, 1160) and (2008, 1320), and the ring has 4 × 40 = 160 tiles. size
        // must be at least 1, since a % 0 throws DivideByZeroException.
        for (int a = 0; a <= size; a++)
            for (int b = 0; b <= size; b++)
                if (a % size == 0 || b % size == 0)
                {
                    (int j, int i) = Tile(x + 8 * (a - b), y + 4 * (a + b));
                    s.Append("{x," + j + "," + i + ",218,1}");
                }
        foreach (string stamp in stamps) s.Append("{2," + stamp + "}");
        return s.ToString();
    }

    public static string Field(params string[] stamps) => Field("1", 2008, 1000, 40, stamps);

    /// <summary>Slot 1, the stage select's browser picks the file, then the frames until the field is up.</summary>
    public static void Stage(string level, Action before = null, string file = "field.txt", int wait = 80)
    {
        Game.Start("wait 5\nclick /dataselect/dataholder1\nwait 2\nclick /titleholder/layertitle/titlestageselect\nwait 2");
        // Seeded after the game has started and before the stage loads, so the random draws made
        // while loading repeat from run to run.
        UnityEngine.Random.InitState(2);
        // Runs after slot 1 is chosen and before the file is read, so the ScriptInit values it
        // sets are in place when the playfield loads.
        before?.Invoke();
        File.WriteAllText(file, level);
        // The button command answers the browser with the file name; the wait gives the field time
        // to load, 80 frames unless a test asks for more or fewer.
        Game.Run("click /ssloadfromtxt\nbutton " + file + "\nwait " + wait);
    }

    /// <summary>Slot 1, the stage select's card for a numbered stage, whose stage file is this level.</summary>
    public static void Numbered(int stage, string level, int wait = 80)
    {
        Game.Start("wait 5\nclick /dataselect/dataholder1\nwait 2");
        UnityEngine.Random.InitState(2);
        // scoredata and the stage block names are zero-based, so stage 3 is entry 2; it is
        // unlocked before the stage select is opened.
        ScriptInit.scoredata[stage - 1].locked = false;
        Game.Run("click /titleholder/layertitle/titlestageselect\nwait 2\nclick /stageblock (" + (stage - 1) + ")/playbutton");
        // Set after the play button is clicked and before the frames run, so the load that follows
        // reads this level. Type.GetField with a name alone finds only public fields, so demostage
        // plus the number has to be a public field.
        typeof(ScriptPlayfield).GetField("demostage" + stage).SetValue(Pf, new TextAsset(level));
        Game.Run("wait " + wait);
    }

    /// <summary>What the game prints while the action runs.</summary>
    public static string Log(Action run)
    {
        var log = new StringWriter();
        TextWriter stdout = Console.Out;
        Console.SetOut(log);
        try { run(); }
        finally { Console.SetOut(stdout); }
        return log.ToString();
    }

    public static ScriptPlayfield Pf => Game.Obj("/ScriptHolder").GetComponent<ScriptPlayfield>();
    public static Rigidbody2D Ball => Game.Obj("/ball").GetComponent<Rigidbody2D>();
    public static T Get<T>(object o, string field) => (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
    public static bool Active(string path) => Game.Obj(path).activeInHierarchy;
}

/// <summary>One test a job of the playfield, reached as a player does: slot 1, the stage select's browser.</summary>
public class PlayfieldTests
{
    [Fact]
    public void StageFileLoadsTheFieldWithNameConditionsAndMusic()
    {
        string log = Log(() =>
        {
            // Only 5 frames are waited here, so the loading screen is still up; the 110 frames
            // after it let the load finish.
            Stage(Field("2", 2008, 1000, 40, Start, Church, Tree), wait: 5);
            Assert.True(Active("/loadingscreen"));
            Game.Run("wait 110");
        });
        Assert.False(Active("/loadingscreen"));
        Assert.Contains("tops:19 bottoms:18 fulls:2", log);
        Assert.Equal("field", Game.Text("/hudholder/stagenameholder/maintxt"));
        Assert.Equal("- victory conditions -\nminimum destruction:\nshots available:", Game.Text("/hudholder/victoryconditionholder/maintxt"));
        Assert.Equal("         50%\n3", Game.Text("/hudholder/victoryconditionpercentholder/maintxt"));
        Assert.Equal("godball-random8", Game.Obj("/Main").GetComponent<AudioSource>().clip.name);
        Assert.Equal(new Vector2(2008, 1128), (Vector2)Game.Obj("/ball").transform.position);
        // Border tiles are painted over, the inside keeps the file's ground, the outside goes grey.
        var batchers = Get<tk2dStaticSpriteBatcher[]>(Pf, "batchers");
        int Sprite((int j, int i) t) => batchers[t.j].batchedSprites[t.i].spriteId;
        // (2008, 1000) is the ring's bottom corner, (2008, 1160) its middle and (2008, 960) a
        // point below the ring.
        Assert.Equal(new[] { 3, 1, 217 }, new[] { Sprite(Tile(2008, 1000)), Sprite(Tile(2008, 1160)), Sprite(Tile(2008, 960)) });
        Vector2[] edge = Game.Obj("/borderedge").GetComponent<EdgeCollider2D>().points;
        Assert.Equal(edge[0], edge[edge.Length - 1]);
        // The ring's tile points run from x 1688 to 2328 and from y 1000 to 1320; the bounds allow
        // 8 px more on each side.
        Assert.True(edge.All(p => p.x >= 1680 && p.x <= 2336 && p.y >= 992 && p.y <= 1328) && edge.Length > 4);
        // One collider a stamp: the church solid, the tree passed through, the start tile's box gone.
        ScriptCollider[] cols = Game.Obj("/colliderholder").GetComponentsInChildren<ScriptCollider>();
        Assert.Equal(new[] { "8x8_starttile", "4x4_church", "1x1_appletree" }, cols.Select(c => c.type));
        Assert.Equal((16, false), (cols[1].hp, cols[1].box.isTrigger));
        Assert.True(cols[2].box.isTrigger);
        Assert.True(cols[0].box == null);
        // The church and the tree count as objects; the start tile does not.
        Assert.Equal(2, Pf.totalobjects);
    }

    [Fact]
    public void AStampWithAVariantFootprintLoadsWhole()
    {
        Stage(Field(Start, "4x4_church,2008,1240,4x4_201", Diner)); // 4x4_2: the church's 4x4 footprint
        Assert.Equal(2, Pf.totalobjects);
    }

    [Fact]
    public void BeforeLaunchPansPicksStartTilesAndChangesUnlockedBalls()
    {
        // A second start tile at (1880, 1140); the rhino is unlocked before the load so the ball
        // cycle can reach it.
        Stage(Field(Start, "8x8_starttile,1880,1140,fatbuilding4x401", Church), () => ScriptInit.rhinounlocked = true);
        Game.Run(Close);
        Vector3 cam = Game.Obj("/tk2dCamera").transform.position;
        Game.Run("hold UpArrow\nwait 2\nrelease UpArrow\nhold d\nrelease d");
        Assert.Equal(cam + new Vector3(16, 48, 0), Game.Obj("/tk2dCamera").transform.position);
        // The ball begins on the later start stamp, 48 above it as on the first: 1140 + 48 = 1188.
        Assert.Equal(new Vector2(1880, 1188), (Vector2)Game.Obj("/ball").transform.position);
        Game.Run("key ,");
        Assert.Equal(new Vector2(2008, 1128), (Vector2)Game.Obj("/ball").transform.position);
        // The comma key moves the ball to the other start tile and sets the camera at the ball
        // less (640, 360): 2008 - 640 = 1368 and 1128 - 360 = 768.
        Assert.Equal(new Vector2(1368, 768), (Vector2)Game.Obj("/tk2dCamera").transform.position);
        Game.Run("key .");
        Assert.Equal(new Vector2(1880, 1188), (Vector2)Game.Obj("/ball").transform.position);
        Game.Run("key c");
        Assert.Equal("rhinoball", ScriptInit.ball);
        Assert.Equal("gamehud_selector_rhino", Game.Obj("/hudholder/topbar/ballselect2").GetComponent<tk2dSprite>().CurrentSprite.name);
        Game.Run("key c");
        Assert.Equal("cheetah", ScriptInit.ball); // dino is locked, so the cycle wraps
        Game.Run("click /hudholder/topbar/leftballselect");
        Assert.Equal("rhinoball", ScriptInit.ball);
    }

    [Fact]
    public void ShotSwingsTheMeterLaunchesRedirectsAndEnds()
    {
        Stage(Field(Start, Church, Diner));
        Game.Run(Close + "mouse 640 600\nwait 1");
        string power = Game.Text("/hudholder/powermeter/layer4/powertxt");
        Game.Run("wait 5");
        Assert.NotEqual(power, Game.Text("/hudholder/powermeter/layer4/powertxt"));
        Game.Run("key Space\nwait 3");
        Assert.Equal(0, Ball.velocity.x);
        Assert.True(Ball.velocity.y > 200);
        Assert.Equal("2", Game.Text("/hudholder/topbar/shottxt"));
        Assert.False(Active("/hudholder/powermeter"));
        float energy = Pf.energy;
        // Holding fire in flight drains energy and holds the ball at 30 in its larger component;
        // on release it fires toward the mouse at (1240, 360), to the right.
        Game.Run("wait 40\nmouse 1240 360\nhold Space\nwait 5");
        Assert.True(Pf.energy < energy);
        Assert.Equal(30, Math.Max(Math.Abs(Ball.velocity.x), Math.Abs(Ball.velocity.y)));
        Game.Run("release Space\nwait 1");
        Assert.True(Ball.velocity.x > 500 && Math.Abs(Ball.velocity.y) < Ball.velocity.x);
        Ball.velocity = new Vector2(0.5f, 0.5f); // creeping: the step stops it dead, and fire aims it from rest
        Game.Run("key Space\nwait 2");
        Assert.True(Ball.velocity.x > 500);
        Game.Run("key /\nwait 1");
        Assert.True(Pf.energy <= 0);
        Game.Run("wait 400");
        Assert.Equal(Vector2.zero, Ball.velocity);
        Assert.True(Active("/hudholder/powermeter"));
        // The emptied energy ends the shot, and the count stays at 2, so ending a shot early
        // spends no further shot.
        Assert.Equal("2", Game.Text("/hudholder/topbar/shottxt"));
    }

    [Fact]
    public void HitsDamageDestroyAndPayWithPeopleAndDust()
    {
        Stage(Field(Start, Church, "cashpile1_3x3,2008,1184,building3x301", Diner));
        Game.Run(Shoot + "wait 30");
        // Counted from the 500 that the boss test also starts from: 500 + 3 × 33 = 599.
        Assert.Equal(599, Pf.dollars); // the pile's 33, three times over
        Assert.Equal(1, Pf.destroyedobjects);
        Assert.Equal("114", Game.Text("/hudholder/topbar/scoretxt")); // (33 + 5 for the church's dent) x 3
        Assert.Contains(Game.Obj("/hudholder/dollarholder").GetComponentsInChildren<ScriptFluff>(), f => f.active);
        Assert.Contains(Game.Obj("/colliderholder").GetComponentsInChildren<ScriptCollider>(), c => c.type == "4x4_church" && c.hp < 16);
        Assert.Contains(Enumerable.Range(0, 50), i => Game.Obj("/person" + i).GetComponent<ScriptFluff>().active);
        Assert.Contains(Enumerable.Range(0, 20), i => Game.Obj("/particlefountain" + i).GetComponent<ParticleSystem>().enableEmission);
        Game.Run("wait 100");
        Assert.Equal("$" + Pf.dollars, Game.Text("/hudholder/topbar/dollartxt"));
    }

    [Fact]
    public void ASplatSettlesIntoABloodPoolThatFades()
    {
        string log = Log(() =>
        {
            Stage(Field(Start, Church, "cashpile1_3x3,2008,1184,building3x301", Diner));
            Game.Run(Shoot + "wait 600");
        });
        Assert.DoesNotContain("Exception", log);
        // fxpool entries are read by reflection; those of type splat are expected to have become a
        // fading blood pool by frame 600.
        var pools = Get<System.Collections.IList>(Pf, "fxpool").Cast<object>().Where(f => Get<string>(f, "type") == "splat")
            .Select(f => Get<tk2dClippedSprite>(f, "fxsprite")).ToList();
        Assert.NotEmpty(pools);
        Assert.All(pools, s => Assert.Equal("bloodpool", s.CurrentSprite.name));
        Assert.All(pools, s => Assert.True(s.color.a < 1));
    }

    [Theory]
    [InlineData("cheetah", "/cheetahspecial")]
    [InlineData("rhinoball", "/rhinospecial")]
    [InlineData("sharkball", "/sharkspecial/sharkspecial (3)")]
    [InlineData("dinoball4-", "/dinospecial/dinospecial (3)")]
    public void FullMeterFiresTheBallsSpecialWhichDestroys(string ball, string special)
    {
        // Without a special the ball alone destroys none of these in the time.
        Stage(Field(Start, Church, Diner, "4x4_pizzahut,1816,1160,building4x401"), () =>
        {
            // 1500 fills the meter; every ball is unlocked so the chosen one is allowed.
            ScriptInit.specialmeter = 1500;
            ScriptInit.rhinounlocked = ScriptInit.dinounlocked = ScriptInit.sharkunlocked = true;
            ScriptInit.ball = ball;
        });
        // The left click 10 frames into the flight fires the special, spending the meter below
        // 100.
        Game.Run(Shoot + "wait 10\nkey Mouse0\nwait 2");
        Assert.True(Pf.specialmeter < 100);
        Assert.True(Active(special));
        Game.Run("wait 180");
        Assert.True(Pf.destroyedobjects >= 1);
    }

    [Fact]
    public void FlipperKeySwingsTheFlippers()
    {
        Stage(Field(Start, "12x16_flipper1,1900,1100,building12x1601", "12x16_flipper2-1,2100,1100,building16x12-1", Church));
        Transform[] flippers = Game.Obj("/colliderholder").GetComponentsInChildren<ScriptCollider>().Where(c => c.type.Contains("flipper")).Select(c => c.transform).ToArray();
        Vector3[] rest = flippers.Select(f => f.position).ToArray();
        Assert.Equal(new[] { 1900f, 2040f }, rest.Select(p => p.x)); // the mirrored one sits on the field too
        // The first x closes the start tip, as StartTipClosesByClickButtonOrFlipperKey shows, and
        // the second swings both flippers up by more than 50.
        Game.Run("key x\nkey x\nwait 2");
        Assert.All(flippers.Zip(rest, (f, r) => f.position.y - r.y), dy => Assert.True(dy > 50));
    }

    [Fact]
    public void SerpentBossRisesWithItsBarAndFiresAtTheBall()
    {
        // A ring 100 steps a side from (3384, 1400) reaches x 2584 to 4184 and up to y 2200; the
        // file name is the one change from other browser loads, and 160 frames are allowed for the
        // load.
        Stage(Field("1", 3384, 1400, 100, "8x8_starttile,3007,1700,fatbuilding4x401", Church), file: "sea-serpent-boss.txt", wait: 160);
        Assert.True(Active("/hudholder/bossmeter"));
        Assert.Equal(1, Pf.bossstate);
        Assert.True(Active("/bossserpent"));
        Assert.Equal(new Vector2(3007, 1865), (Vector2)Game.Obj("/bossserpent").transform.position);
        // After a shot to the right and 200 frames, the first serpent shot is out and moving.
        Game.Run(Close + "mouse 1240 360\nkey Space\nwait 200");
        Assert.True(Active("/bossserpentshot (0)"));
        Assert.NotEqual(Vector2.zero, Game.Obj("/bossserpentshot (0)").GetComponent<Rigidbody2D>().velocity);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BeatingStage18sBossPaysUnlocksTheRhinoAndEndsTheStage(bool fullClear)
    {
        Numbered(18, Field("1", 3384, 1400, 100, "8x8_starttile,3007,1700,fatbuilding4x401", Church), 160);
        Assert.Equal("- victory conditions -\ndefeat the boss!\nshots available:\ndestroy the ziggurat", Game.Text("/hudholder/victoryconditionholder/maintxt"));
        // With 1 hp left, the shot's first hit is expected to beat the boss.
        Game.Obj("/ScriptHolder").GetComponent<ScriptBoss>().hp = 1;
        Pf.aztectemple = true; // as when the ziggurat falls
        if (fullClear) Pf.destroyedobjects = Pf.totalobjects; // as when every building is down
        Game.Run(Shoot + "wait 20");
        Assert.Equal(2, Pf.bossstate);
        Game.Run("wait 200");
        Assert.Equal(0, Pf.remainingshots);
        // 500 to start plus three payouts of 3333; the summary shows only the 9999 earned.
        Assert.Equal(500 + 3 * 3333, Pf.dollars);
        Game.Run("wait 200");
        Assert.True(ScriptInit.rhinounlocked);
        Assert.StartsWith("Congrats! You just unlocked the Rhinoball!", Game.Text("/tk2dCamera/promptholder/promptunlock/txt"));
        Game.Run("click /tk2dCamera/promptholder/promptunlock/prompt\nwait 1");
        Assert.True(Active("/tk2dCamera/summaryholder"));
        // A full clear earns platinum100; with only the boss and the ziggurat down, bronze.
        Assert.Equal(fullClear ? "medal_platinum100" : "medal_bronze", Game.Obj("/tk2dCamera/summaryholder/summarymedal").GetComponent<tk2dSprite>().CurrentSprite.name);
        Assert.Equal("$" + 3 * 3333, Game.Text("/tk2dCamera/summaryholder/summarytxt").Split('\n')[1]);
    }

    [Fact]
    public void BuyBallAddsAShotWhenMoneyReachesTheCost()
    {
        Stage(Field(Start, Church), () => ScriptInit.money = 20500);
        Assert.True(Active("/hudholder/buyballholder"));
        Game.Run(Close + "click /hudholder/buyballholder/buyball\nwait 1");
        // The extra ball costs 20000 of the 20500 and raises the shots from 3 to 4.
        Assert.Equal((500, 4), (ScriptInit.money, Pf.remainingshots));
        Assert.Equal("4", Game.Text("/hudholder/topbar/shottxt"));
        Assert.False(Active("/hudholder/buyballholder"));
    }

    [Fact]
    public void PauseFreezesPlayShowsObjectivesAndResumes()
    {
        Stage(Field(Start, Church, Diner));
        Game.Run(Shoot + "wait 20\nkey P\nwait 5");
        Assert.False(Active("/ball"));
        Assert.True(Active("/options"));
        Assert.StartsWith("- victory conditions -", Game.Text("/options/txtobjectives"));
        Game.Run("key P\nwait 1");
        Assert.True(Active("/ball"));
        Assert.NotEqual(Vector2.zero, Ball.velocity);
        // Deleted so that the menu's unpause button is seen to write playerprefs.txt afresh.
        File.Delete("playerprefs.txt");
        Game.Run("key P\nclick /options/playmodeunpause\nwait 1");
        Assert.True(Active("/ball"));
        Assert.False(Active("/options"));
        Assert.True(File.Exists("playerprefs.txt"));
        Game.Run("key P\nclick /options/exittotitle\nwait 2");
        Assert.Equal("sceneinit", Application.loadedLevelName);
    }

    [Theory]
    [InlineData("key Mouse0")]
    [InlineData("key x")]
    public void StartTipClosesByClickButtonOrFlipperKey(string close)
    {
        Stage(Field(Start, Church));
        Assert.True(Active("/tk2dCamera/promptholder/promptnormal"));
        Assert.StartsWith("tip: ", Game.Text("/tk2dCamera/promptholder/promptnormal/txt").ToLower());
        Game.Run(close + "\nwait 1");
        Assert.False(Active("/tk2dCamera/promptholder/promptnormal"));
        Assert.True(Active("/hudholder/powermeter"));
    }

    [Fact]
    public void FirstStageUnlocksTheCheetahThenTipsShotPower()
    {
        // With shotpowertip set, the cheetah unlock prompt comes first and the tip follows once it
        // is clicked.
        Stage(Field(Start, Church), () => Game.Obj("/Main").GetComponent<ScriptInit>().shotpowertip = true);
        Assert.False(Active("/tk2dCamera/promptholder/promptnormal"));
        Assert.StartsWith("Congrats! You just unlocked the Cheetahball!", Game.Text("/tk2dCamera/promptholder/promptunlock/txt"));
        Game.Run("click /tk2dCamera/promptholder/promptunlock/prompt\nwait 20");
        Assert.True(Active("/tk2dCamera/promptholder/promptnormal"));
        Game.Run(Close);
        Assert.True(Active("/hudholder/powermeter"));
    }

    [Fact]
    public void SummaryAfterTheLastShotThenReplayOrContinue()
    {
        // Fire, end the energy with the slash key and wait out the shot; three of these spend all
        // three shots.
        const string Shot = "key Space\nwait 30\nkey /\nwait 300\n";
        Stage(Field(Start, Church, Diner));
        Game.Run(Close + "mouse 640 600\n" + Shot + Shot + Shot);
        Assert.True(Active("/tk2dCamera/summaryholder"));
        string[] lines = Game.Text("/tk2dCamera/summaryholder/summarytxt").Split('\n');
        // Nothing was hit, so the summary shows no money, no buildings and 0%, below the 50%
        // minimum.
        Assert.Equal(new[] { "$0", "0", "0%" }, new[] { lines[1], lines[2], lines[5] }); // money, buildings, destruction
        Assert.Equal("stagefailed", Game.Obj("/tk2dCamera/summaryholder/summarymedal").GetComponent<tk2dSprite>().CurrentSprite.name);
        Assert.Equal("below min destruction\n", Game.Text("/hudholder/victoryconditionholder/maintxt"));
        Game.Run("click /tk2dCamera/summaryholder/summaryreplay\nwait 80");
        // Replay reloads the playfield with all 3 shots; zeroing them brings the summary back for
        // Continue.
        Assert.Equal(("sceneplayfield", 3), (Application.loadedLevelName, Pf.remainingshots));
        Pf.remainingshots = 0;
        Game.Run("wait 1\nclick /tk2dCamera/summaryholder/summarycontinue\nwait 2");
        // After this failed browser stage, Continue leads to the stage select, not to the upgrades
        // scene that a medal on a numbered stage leads to.
        Assert.Equal("scenestageselect", Application.loadedLevelName);
    }

    [Fact]
    public void ReturnsToTheEditorThatStartedTheStage()
    {
        // Both flags are set before the load, so the return button is offered and the editor
        // reopens field.txt.
        Stage(Field(Start, Church), () => { ScriptInit.returntoeditor = true; ScriptInit.returnfile = "field.txt"; });
        Game.Run(Close + "click /hudholder/returntoeditorholder/returntoeditor\nwait 2");
        Assert.Equal("sceneleveledit", Application.loadedLevelName);
        Assert.Equal("field.txt", Game.Obj("/ScriptHolder").GetComponent<ScriptLevelEdit>().filename);
    }
}
