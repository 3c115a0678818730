/*
 * Boots twice from an empty folder: a plain start must land in sceneinit with all three slot cards
 * empty, and the editor flag must open sceneleveledit instead.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void Scene0ShowsThreeEmptySlotCards()
    {
        Game.Start("wait 5");
        Assert.Equal("sceneinit", Application.loadedLevelName);
        for (int i = 1; i <= 3; i++)
        {
            Assert.True(Game.Obj("/dataselect/dataholder" + i + "/empty").activeSelf);
            Assert.False(Game.Obj("/dataselect/dataholder" + i + "/txtkills").activeSelf);
        }
    }

    [Fact]
    public void EditorStartLoadsTheLevelEditor()
    {
        Game.Start("wait 5", editor: true);
        Assert.Equal("sceneleveledit", Application.loadedLevelName);
    }
}
