/*
 * Exercises the level editor through scripted clicks, key presses, mouse moves and file-browser
 * buttons, then inspects ScriptLevelEdit's public state, the children of each /levelholder layer
 * and the tile batchers. The constants are command fragments joined in order: Open closes the info
 * page, Grass or Church picks a stamp, Drag paints a rectangle and Stamp places one object. Tiles
 * reads the editor's private batchers field by reflection, so renaming that field breaks every
 * tile count. SaveAs saves through the save-as box and returns the text it wrote.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LevelEditTests
{
    // The editor opened with --editor and its info page closed; a building picked on layer 2.
    const string Open = "wait 5\nclick /uiholder/uidisclaimer/txtbuttonok\nwait 2\n";
    /// <summary>
    /// Picks the 4x4 church from layer 2's commerce group.
    /// </summary>
    const string Church = "click /uiholder/l2subgroups/l2commerce\nclick /uiholder/uilayer2holder/group2/l2church4x4\nwait 5\n";
    /// <summary>
    /// Presses the left button once, with waits on both sides, placing one object at the current
    /// mouse position.
    /// </summary>
    const string Stamp = "wait 3\nkey Mouse0\nwait 3\n";
    const string Grass = "click /uiholder/l1\nclick /uiholder/uilayer1holder/group1/l1grass\nwait 5\n";
    /// <summary>
    /// Holds the left button from (300,300) to (340,320), then releases. In these tests that yields
    /// 12 tiles of sprite id 3.
    /// </summary>
    const string Drag = "mouse 300 300\nwait 2\nhold Mouse0\nwait 2\nmouse 340 320\nwait 2\nrelease Mouse0\nwait 3\n";

    static ScriptLevelEdit Ed => Game.Obj("/ScriptHolder").GetComponent<ScriptLevelEdit>();
    static Transform[] Items(int layer) => Game.Obj("/levelholder/level" + layer).transform.Cast<Transform>().ToArray();
    /// <summary>
    /// Sums over every batcher, so tiles spread across several batchers are all counted.
    /// </summary>
    static int Tiles(int id) => ((tk2dStaticSpriteBatcher[])typeof(ScriptLevelEdit).GetField("batchers", BindingFlags.NonPublic | BindingFlags.Instance)
        .GetValue(Ed)).Sum(b => b.batchedSprites.Count(s => s.spriteId == id));
    /// <summary>
    /// The escaped \n inside the type command ends the name entry. The file is then read by its
    /// relative name from the working folder.
    /// </summary>
    static string SaveAs(string name) { Game.Run("click /uiholder/uisaveas\ntype " + name + "\\n\nwait 2"); return File.ReadAllText(name); }

    [Fact]
    public void InfoPagesStepAndCloseAndHoverShowsTooltips()
    {
        // Right, right, then left leaves the info pages on page 2, whose second text block is
        // shown.
        Game.Start("wait 5\nclick /uiholder/uidisclaimer/txtbuttonright\nclick /uiholder/uidisclaimer/txtbuttonright\nclick /uiholder/uidisclaimer/txtbuttonleft", editor: true);
        Assert.True(Game.Obj("/uiholder/uidisclaimer/txt (1)").activeSelf);
        Assert.Equal("page 2", Game.Text("/uiholder/uidisclaimer/txtpage"));
        // Hovering save-as shows its tooltip while the info panel stays hidden.
        Game.Run("click /uiholder/uidisclaimer/txtbuttonok\nover /uiholder/uisaveas\nwait 1");
        Assert.False(Ed.infomode);
        Assert.False(Game.Obj("/uiholder/tooltipholder/discpanel").activeSelf);
        Assert.Equal("saveas", Game.Obj("/uiholder/tooltipholder/tooltip").GetComponent<UnityEngine.UI.Text>().text);
        // The FAQ button reopens info mode along with its OK button.
        Game.Run("click /uiholder/uifaq");
        Assert.True(Ed.infomode && Game.Obj("/uiholder/uidisclaimer/txtbuttonok").activeSelf);
    }

    [Fact]
    public void LayersShowTheirPaletteGroupsAndAnEntryPicksTheStamp()
    {
        // From the Egypt subgroup, one step right lands on group 15: its London entries show,
        // group 14's pyramid hides, and the London label turns red.
        Game.Start(Open + "click /uiholder/l2subgroups/l2egypt\nclick /uiholder/groupright", editor: true);
        Assert.Equal(15, Ed.layergroup);
        Assert.True(Game.Obj("/uiholder/uilayer2holder/group15/l2londonbigben12x27").activeSelf);
        Assert.False(Game.Obj("/uiholder/uilayer2holder/group14/l2pyramid8x8").activeSelf);
        Assert.Equal(Color.red, Game.Obj("/uiholder/l2subgroups/uilondon").GetComponent<TextMesh>().color);
        Game.Run("click /uiholder/uilayer2holder/group15/l2londonbigben12x27\nwait 2");
        // Picking an entry loads its sprite into the placer and sets currentcid to the entry's
        // building size.
        Assert.Equal("12x27_london_bigben", Game.Obj("/leveleditl1placer").GetComponent<tk2dSprite>().CurrentSprite.name);
        Assert.Equal("building12x27", Ed.currentcid);
        // Switching to layer 1 hides layer 2's palette, and the placer takes the layer 1 stamp.
        Game.Run("click /uiholder/l1\nclick /uiholder/uilayer1holder/group1/l1sand");
        Assert.Equal(1, Ed.layer);
        Assert.False(Game.Obj("/uiholder/uilayer2holder/group1/l2busstop1x1").activeSelf);
        Assert.Equal("1x1_sand", Game.Obj("/leveleditl1placer").GetComponent<tk2dSprite>().CurrentSprite.name);
    }

    [Fact]
    public void Layer1DragPaintsTilesQMovesTheEndAndRightButtonCancels()
    {
        Game.Start(Open + Grass + Drag, editor: true);
        Assert.Equal(12, Tiles(3));
        // The second drag spans the same 40 by 20 pixels from x 400. Pressing q while holding
        // moves the drag's end, and the count rises by 12.
        Game.Run("mouse 400 300\nwait 2\nhold Mouse0\nwait 2\nmouse 440 320\nwait 2\nkey q\nwait 2\nrelease Mouse0\nwait 3");
        Assert.Equal(24, Tiles(3)); // 18 without Q
        // A right-button press during the hold cancels the drag, so the release adds nothing.
        Game.Run("mouse 500 300\nwait 2\nhold Mouse0\nwait 2\nmouse 540 320\nwait 2\nkey Mouse1\nwait 2\nrelease Mouse0\nwait 3");
        Assert.Equal(24, Tiles(3));
        // With tileflip on, a click without moving paints one tile, and exactly one
        // grassdarkwateredge05 tile is expected in the level.
        Game.Run("click /uiholder/tileflip\nmouse 600 300\nwait 2\nhold Mouse0\nwait 2\nrelease Mouse0\nwait 3");
        Assert.Equal(25, Tiles(3));
        Assert.Equal(1, Tiles(Ed.scollection1.GetSpriteIdByName("1x1_grassdarkwateredge05")));
    }

    [Fact]
    public void Layer2StampsTintOverlapsAndTheModesDecidePlacing()
    {
        // After r and d the stamped church is mirrored (x scale -1) and tinted with the colour the
        // test lists, red given as 255.
        Game.Start(Open + Church + "key r\nkey d\nmouse 400 300\n" + Stamp + "wait 2", editor: true);
        Transform first = Assert.Single(Items(2));
        float x = first.position.x;
        Assert.Equal(-1, first.localScale.x);
        Assert.Equal(new Color(255, 0, 0, 1), first.GetComponent<tk2dSprite>().color);
        // In the default mode, a second stamp on the same spot is refused.
        Game.Run("key Mouse0\nwait 3");
        Assert.Single(Items(2));
        // Ignore mode places regardless of overlap.
        Game.Run("click /uiholder/arrowignore\nwait 1\nmouse 400 300\n" + Stamp);
        Assert.Equal(2, Items(2).Length);
        // Delete mode removes both overlapped items and places one new item, whose x is one less
        // than the first's.
        Game.Run("click /uiholder/arrowdelete\nwait 1\nmouse 400 300\n" + Stamp);
        Assert.Equal(x - 1, Assert.Single(Items(2)).position.x);
    }

    [Fact]
    public void ErasersClearTilesAndRightButtonDeletesTheItemUnderTheStamp()
    {
        // The eraser, held at (320,300) without moving, clears 8 of the 12 dragged tiles.
        Game.Start(Open + Grass + Drag + "click /uiholder/el\nwait 5\nmouse 320 300\nwait 2\nhold Mouse0\nwait 3\nrelease Mouse0\nwait 2", editor: true);
        Assert.Equal(4, Tiles(3)); // of 12
        // A right click with the church stamp over the placed church deletes it.
        Game.Run("click /uiholder/l2\n" + Church + "mouse 400 300\n" + Stamp + "key Mouse1\nwait 3");
        Assert.Empty(Items(2));
    }

    [Fact]
    public void BackgroundSwapsTheOldBackgroundTilesAndHidel2SeesThrough()
    {
        // Picking sand for layer 0 after the grass drag leaves no id-2 tiles, keeps the 12 id-3
        // tiles and sets bgcolor to 5. hidel2 then drops layer 2 sprites to alpha 0.25.
        Game.Start(Open + Grass + Drag + "click /uiholder/l0\nclick /uiholder/uilayer0holder/group1/l0sand\nclick /uiholder/l2\n" + Church + "mouse 400 300\n" + Stamp + "click /uiholder/hidel2", editor: true);
        Assert.Equal(0, Tiles(2));
        Assert.Equal(12, Tiles(3));
        Assert.Equal("5", Ed.bgcolor);
        Assert.Equal(0.25f, Items(2)[0].GetComponent<tk2dSprite>().color.a);
    }

    [Fact]
    public void ZoomScrollAndMinimapMoveTheView()
    {
        // = zooms to factor 2 and marks the x2 button red.
        Game.Start(Open + "key =\nwait 5", editor: true);
        Assert.Equal(2, Ed.cam.ZoomFactor);
        Assert.Equal(Color.red, Game.Obj("/uiholder/uix2").GetComponent<TextMesh>().color);
        // x0 followed by - leaves zoom at 0.5.
        Game.Run("click /uiholder/uix0\nwait 5\nkey -\nwait 5");
        Assert.Equal(0.5f, Ed.zoom);
        float x = Ed.cam.transform.position.x;
        Game.Run("hold RightArrow\nwait 5\nrelease RightArrow\nwait 1");
        // Holding the right arrow through wait 5 moves the camera 16 * 6 = 96 units, checked to
        // one decimal.
        Assert.Equal(x + 16 * 6, Ed.cam.transform.position.x, 1);
        Game.Run("click /uiholder/minimapblue\nmouse 700 650\nhold Mouse0\nwait 1\nrelease Mouse0");
        // A minimap click at screen x 700 maps to (700 - 656.5) / 0.025 = 1740 in world x, checked
        // to whole units.
        Assert.Equal((700 - 656.5f) / .025f, Ed.cam.transform.position.x, 0);
    }

    [Fact]
    public void SavedLevelLoadsBackThroughTheFileBrowserAndAMissingFileShowsFnf()
    {
        Game.Start(Open + Grass + Drag + "click /uiholder/l0\nclick /uiholder/uilayer0holder/group1/l0sand\nclick /uiholder/l2\n" + Church + "key r\nmouse 400 300\n" + Stamp, editor: true);
        // The saved text starts with bgcolor 5 and ends with the church stamped last.
        string saved = SaveAs("round.txt");
        Assert.StartsWith("5{x,", saved);
        Assert.EndsWith("{2,4x4_church,3080,1784,building4x4-1}", saved);
        // uinew clears the level.
        Game.Run("click /uiholder/uinew\nwait 3");
        Assert.Empty(Items(2));
        // The browser goes up one level and back into the working folder by name before the file
        // is picked.
        Game.Run("click /uiholder/uiload\nbutton ..\nbutton " + Path.GetFileName(Directory.GetCurrentDirectory()) + "/\nbutton round.txt\nwait 5");
        // Saving the reloaded level must reproduce the first file's text exactly.
        Assert.Equal(saved, SaveAs("again.txt"));
        Game.Run("click /uiholder/uiload\nbutton round.txt");
        // The file is deleted between choosing it and the wait, so the load finds it missing and
        // reports fnf.
        File.Delete("round.txt");
        Game.Run("wait 5");
        Assert.StartsWith("fnf ", Game.Text("/uiholder/uisavedto"));
    }

    [Fact]
    public void ALevelWithA4x4_2StampLoadsWhole()
    {
        Game.Start(Open, editor: true);
        // Two churches, one with the id form 4x4_201 and one with building4x401; both must load.
        File.WriteAllText("v2.txt", "1{2,4x4_church,3080,1784,4x4_201}{2,4x4_church,3200,1784,building4x401}");
        Game.Run("click /uiholder/uiload\nbutton ..\nbutton " + Path.GetFileName(Directory.GetCurrentDirectory()) + "/\nbutton v2.txt\nwait 5");
        Assert.Equal(2, Items(2).Length);
    }

    [Fact]
    public void UndoRestoresEachStepAndTheRingDropsTheOldest()
    {
        // A reused slot that held tiles undoes an object step as an object.
        Game.Start(Open + Grass + Drag + "key z\nwait 2\nclick /uiholder/l2\n" + Church + "mouse 400 300\n" + Stamp + "key z\nwait 2", editor: true);
        Assert.Equal(0, Tiles(3));
        Assert.Empty(Items(2));
        // 100 background picks alternate grass and sand.
        Game.Run("click /uiholder/l0\n" + string.Concat(Enumerable.Range(0, 100).Select(i => "click /uiholder/uilayer0holder/group1/" + (i % 2 == 0 ? "l0grass\n" : "l0sand\n"))));
        // 110 undos go past the 100 recorded steps. Because the ring drops its oldest entries,
        // bgcolor is left at 1.
        Game.Run(string.Concat(Enumerable.Repeat("key z\n", 110)));
        Assert.Equal("1", Ed.bgcolor);
    }

    [Fact]
    public void TestPlayNeedsABorderThenPlaysTheFileAsStage0()
    {
        // Reaches the editor through slot 1 and the title menu rather than the editor flag.
        Game.Start("wait 5\nclick /dataselect/dataholder1\nwait 3\nclick /titleholder/layertitle/titleleveleditor\nwait 10\nclick /uiholder/uidisclaimer/txtbuttonok\nwait 2\nclick /uiholder/uigame");
        // Test play refuses a level that has not been saved.
        Assert.Equal("save your level first!", Game.Text("/uiholder/uisavedto"));
        SaveAs("plain.txt");
        Game.Run("click /uiholder/uigame");
        // A saved level without border tiles is refused.
        Assert.Equal("no border found", Game.Text("/uiholder/uisavedto"));
        // After a border2 drag, play switches to the playfield as stage 0 and remembers the editor
        // file.
        Game.Run("click /uiholder/l1\nclick /uiholder/uilayer1holder/group1/l1border2\nwait 5\n" + Drag + "click /uiholder/uigame");
        Assert.Equal("sceneplayfield", Application.loadedLevelName);
        Assert.True(ScriptInit.returntoeditor && ScriptInit.stage == 0);
        Assert.Equal("plain.txt", ScriptInit.returnfile);
    }

    [Theory]
    [InlineData(false, "key Escape")]
    [InlineData(true, "click /uiholder/uiquit")]
    public void QuitOrEscapeGoesBackToScene0(bool editor, string exit)
    {
        // The non-editor case enters through the title menu and leaves with Escape. The editor
        // case boots with the flag and clicks quit. Both must end in scene 0.
        Game.Start(editor ? Open + exit + "\nwait 3" : "wait 5\nclick /dataselect/dataholder1\nwait 3\nclick /titleholder/layertitle/titleleveleditor\nwait 10\n" + Open + exit + "\nwait 3", editor);
        Assert.Equal("sceneinit", Application.loadedLevelName);
    }
}
