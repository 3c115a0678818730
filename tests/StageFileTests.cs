using System.Linq;
using UnityEngine;
using Xunit;
using static Stages;

/// <summary>The stage files that ship in levels/, each loaded by the playfield from its card on the stage select.</summary>
public class StageFileTests
{
    [Fact]
    public void EveryShippedStageLoadsInsideAClosedBorderWithTheBallStartInside()
    {
        Game.Start("wait 5\nclick /dataselect/dataholder1\nwait 2");
        foreach (ScriptInit.stagedata data in ScriptInit.scoredata) data.locked = false;
        for (int stage = 1; stage <= 49; stage++)
        {
            Game.Run("click /titleholder/layertitle/titlestageselect\nwait 2\nclick /stageblock (" + (stage - 1) + ")/playbutton\nwait 2");
            for (int i = 0; i < 100 && !Pf.fullyloaded; i++) Game.Run("wait 10");
            Assert.True(Pf.fullyloaded, "stage " + stage);
            // Closed: the field filled from the middle stays within the ring's bounds (a tile to 64 square px) ...
            int field = Get<tk2dStaticSpriteBatcher[]>(Pf, "batchers").Where(b => b.gameObject.activeSelf).Sum(b => b.batchedSprites.Count(t => t.spriteId != 217));
            Assert.InRange(field * 64, 1, (Pf.eastmost - Pf.westmost) * (Pf.northmost - Pf.southmost));
            // ... and the edge the ball bounces off is a loop around its start.
            Vector2[] edge = Game.Obj("/borderedge").GetComponent<EdgeCollider2D>().points;
            Vector2 start = Get<Vector2>(Pf, "ballstart");
            Assert.Equal(edge[0], edge[edge.Length - 1]);
            bool inside = false;
            for (int i = 1; i < edge.Length; i++)
                if ((edge[i].y > start.y) != (edge[i - 1].y > start.y) && start.x < edge[i - 1].x + (start.y - edge[i - 1].y) * (edge[i].x - edge[i - 1].x) / (edge[i].y - edge[i - 1].y)) inside = !inside;
            Assert.True(inside, "stage " + stage);
            Game.Run("key P\nwait 2\nclick /options/exittotitle\nwait 2");
        }
    }
}
