/*
 * Checks the playfield's rules by playing scripted input through Game.Run, where each
 * newline-separated command waits frames, presses a key, moves the mouse or clicks an object by
 * path. Each test loads a stage with Stage or Numbered, then reads ScriptPlayfield fields, through
 * Get where reflection is needed, and HUD objects found by path. Some tests write totalobjects,
 * destroyedobjects or remainingshots directly, then wait a frame or two so the end of the stage is
 * judged on those values.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Stages;

/// <summary>The rules the playfield's jobs rest on: the field's start, energy and the end of a shot,
/// slowdowns on hits, pause, victory conditions, medals and records.</summary>
public class PlayfieldRuleTests
{
    static string Medal => Game.Obj("/tk2dCamera/summaryholder/summarymedal").GetComponent<tk2dSprite>().CurrentSprite.name;

    [Fact]
    public void WithoutAStartTileTheBallStartsMidField()
    {
        // With no start stamp the expected spot is the ring's middle: a = b = 20 in Field gives
        // (2008, 1000 + 4 × 40) = (2008, 1160).
        Stage(Field(Church));
        Assert.Equal(new Vector2(2008, 1160), (Vector2)Game.Obj("/ball").transform.position);
    }

    [Fact]
    public void ShotEnergyFollowsThePowerDrainsWarnsAndEndsOnTheEndKey()
    {
        Stage(Field(Start, Church, Diner));
        Game.Run(Shoot + "wait 1");
        int power = Get<int>(Pf, "shotpower");
        // A precision of 0 compares after rounding, which leaves room for one frame's drain; at
        // power 80 the expected energy is 400.
        Assert.Equal(500 * power / 100f, Pf.energy, 0); // the cheetah's 500, less a step's drain
        // The slash key empties the energy, as the shot test in PlayfieldTests also shows, so the
        // warning and the low-speed flag are expected right after.
        Game.Run("wait 80\nkey /\nkey Space");
        Assert.True(Active("/hudholder/energywarning"));
        Assert.True(Game.Obj("/ball").GetComponent<ScriptBall>().lowspeed);
        Game.Run("wait 300");
        Assert.False(Game.Obj("/ball").GetComponent<ScriptBall>().activated);
        Assert.True(Active("/hudholder/powermeter"));
    }

    [Fact]
    public void PlowingAndReboundingSlowTheBall()
    {
        Stage(Field(Start, Church, Tree, Diner));
        Game.Run(Shoot + "wait 1");
        float speed = Ball.velocity.y;
        float Next()
        {
            for (float v = Ball.velocity.y; Ball.velocity.y == v;) Game.Run("wait 1");
            return Ball.velocity.y;
        }
        Assert.Equal(speed - Pf.plowdrag, Next(), 3); // through the tree
        // A rebound flips the sign and takes off both drags: from 600 with drags of 50 and 100 the
        // expected value is -450.
        Assert.Equal(-(speed - Pf.plowdrag - Pf.rebounddrag), Next(), 3); // off the church
    }

    [Fact]
    public void WaterSlowsTheBall()
    {
        Stage(Field("3", 2008, 1000, 40, Start, Church, Diner)); // ground 3: water
        Game.Run(Shoot + "wait 20");
        Assert.True(Get<bool>(Pf, "watermode"));
        Assert.True(Pf.maxspeed < 600); // the cheetah's top speed on land
    }

    [Fact]
    public void APointBetweenTilesReadsTheTileTowardTheBall()
    {
        (int j, int i) = Tile(2000, 1116); // the one water tile (sprite 0), 16 below the tile above the ball
        // Tile(2000, 1116) has 1116 % 8 = 4, so col = 2000 / 16 - 1 = 124 and row = 279, giving
        // batcher 6 and index 44 + 99 × 80 = 7964; the appended token paints that tile sprite 0,
        // and the start tile moved 8 left puts the ball at x 2000.
        Stage(Field("8x8_starttile,2000,1080,fatbuilding4x401", Church) + "{x," + j + "," + i + ",0,1}");
        Assert.Equal(new Vector2(2000, 1128), (Vector2)Game.Obj("/ball").transform.position); // between four tiles
        Assert.Equal("1x1_water", Get<string>(Pf, "currenttile"));
        Assert.Equal("1x1_water", Pf.tilenameat(new Vector2(2000, 1136))); // a point above the ball steps down to it
    }

    [Fact]
    public void PauseResumesAnAimOnlyIfOneWasHeld()
    {
        Stage(Field(Start, Church, Diner));
        Game.Run(Shoot + "wait 30\nhold Space\nwait 2\nkey P\nkey P\nrelease Space\nwait 1");
        Assert.Equal(0, Pf.aimtimer); // released on resume
        Game.Run("wait 20");
        Vector2 v = Ball.velocity;
        Game.Run("mouse 100 100\nkey P\nkey P");
        Assert.Equal((0, v), (Pf.aimtimer, Ball.velocity));
    }

    /// <summary>
    /// Of the 20 objects set below, 9 is 45%, under the 50% minimum the load test reads from its
    /// HUD, while 12, 15, 17, 19 and 20 are 60%, 75%, 85%, 95% and 100%.
    /// </summary>
    [Theory]
    [InlineData(9, "stagefailed", "below min destruction\n")]
    [InlineData(12, "medal_bronze", "")]
    [InlineData(15, "medal_silver", "")]
    [InlineData(17, "medal_gold", "")]
    [InlineData(19, "medal_platinum", "")]
    [InlineData(20, "medal_platinum100", "")]
    public void DestructionDecidesTheMedal(int destroyed, string medal, string failed)
    {
        Stage(Field(Start, Church));
        Pf.totalobjects = 20;
        Pf.destroyedobjects = destroyed;
        Pf.remainingshots = 0;
        Game.Run("wait 2");
        Assert.Equal(medal, Medal);
        Assert.Equal(failed, Game.Text("/hudholder/victoryconditionholder/maintxt").StartsWith("below") ? Game.Text("/hudholder/victoryconditionholder/maintxt") : "");
    }

    [Theory]
    [InlineData(1744, 1168, true)]
    [InlineData(2600, 1600, false)]
    public void StageThreeNeedsEveryDropTargetDownAndKeepsItsRecord(int x, int y, bool allDown)
    {
        // One drop target stands on the straight-up path at (2008, 1260); the other lies inside
        // the ring at (1744, 1168) or outside it at (2600, 1600), past the east corner at x 2328,
        // where only the first is expected to drop.
        Numbered(3, Field(Start, "4x6_droptarget1,2008,1260,building2x601", "4x6_droptarget1," + x + "," + y + ",building2x601", Diner));
        Game.Run(Shoot + "wait 20\nkey /");
        Pf.remainingshots = 0;
        Game.Run("wait 400");
        Assert.Equal(allDown ? 2 : 1, Get<int>(Pf, "droptargetsdropped"));
        Assert.Equal(allDown, Get<bool>(Pf, "alldroptargetsdown"));
        Assert.Equal(allDown, !Game.Text("/hudholder/victoryconditionholder/maintxt").Contains("hit all drop targets"));
        Assert.Equal("stagefailed", Medal); // the diner stands, so 0% in any case
        // scoredata is zero-based: entry 2 is stage 3, marked completed, while entry 3, the next
        // stage, stays locked without a medal.
        Assert.True(ScriptInit.scoredata[2].completed);
        Assert.True(ScriptInit.scoredata[3].locked);
        Assert.Equal(Pf.dollars, ScriptInit.money);
        Assert.Contains("s1stage2completed\ti\t1", File.ReadAllText("playerprefs.txt"));
    }

    [Fact]
    public void AMedalOnAStageUnlocksTheNextAndContinueGoesToTheShop()
    {
        Numbered(1, Field(Start, Church));
        Pf.destroyedobjects = 1;
        Game.Run("wait 2");
        Assert.Equal("medal_platinum100", Medal);
        Assert.False(ScriptInit.scoredata[1].locked);
        Assert.Equal(5, ScriptInit.scoredata[0].medalnum);
        Game.Run("click /tk2dCamera/summaryholder/summarycontinue\nwait 2");
        Assert.Equal(("sceneupgrades", 2), (Application.loadedLevelName, ScriptInit.stage));
    }
}
