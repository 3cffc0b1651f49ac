using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The camera sits 10 units in front of the player; at that depth a unit is 41.57 px of the 640x480 screen.
[Collection("engine")]
public class EditorTests
{
    static LevelEditorScript Editor { get { return Engine.Find<LevelEditorScript>(); } }
    static Transform[] Blocks { get { return Editor.zoneController.Cast<Transform>().ToArray(); } }
    static string[] Texts { get { return Engine.GuiDrawn.Select(d => d.text).ToArray(); } }
    /// <summary>
    /// Single fails the test when no wire cube of depth 1 was drawn, or when more than one was.
    /// </summary>
    static GizmoShape Preview { get { return Engine.GizmosDrawn.Single(g => g.kind == "WireCube" && g.b.z == 1); } }

    // Clicks the menu button whose GUI rect starts at y (counted from the top).
    static void Click(int y)
    {
        // GUI.Button flips the mouse's y as 480 minus y, so mouse y 470 - y lands 10 px below the
        // rect's top, at x 60: Click(40) presses at GUI point (60, 50). The empty frame after it
        // releases button 0, so the next Click is a fresh press.
        Game.Run("1 mouse=60," + (470 - y) + " mouse0");
        Game.Run("1");
    }

    static string Describe(Transform b)
    {
        // Joins the position, the collider size and the value of every public field of the block's
        // TerrainBlockInit into one string, so blocks compare by value before a save and after the
        // reload.
        var p = b.position;
        var t = b.GetComponent<TerrainBlockInit>();
        return p.x + " " + p.y + " " + p.z + " " + ((BoxCollider)b.collider).size + " "
            + string.Join(" ", typeof(TerrainBlockInit).GetFields().Select(f => f.GetValue(t)));
    }

    [Fact]
    public void LevelEditorLoad_ReadsTheZoneFileAtStartAndOnTheLoadButton()
    {
        Game.Load(1, debug: true);
        Game.Run("1");
        Assert.Equal(27, Blocks.Length);
        Assert.Equal(new[] { "Made 27 Blocks." }, Engine.Logged.Where(l => l.StartsWith("Made")));
        // Space opens the menu, whose buttons start at y 40 and lie 30 px apart: Load at 40, Save
        // at 70, Clear at 100.
        Game.Run("1 space");
        Click(40);
        // Load adds the file's 27 blocks to the 27 already there, giving 54 and a second "Made 27
        // Blocks." line.
        Assert.Equal(54, Blocks.Length);
        Assert.Equal(2, Engine.Logged.Count(l => l == "Made 27 Blocks."));
    }

    [Fact]
    public void LevelEditorSave_WritesEveryBlockAndLoadingItBackGivesTheSameBlocks()
    {
        Game.Load(1, debug: true);
        Game.Run("1");
        var before = Blocks.Select(Describe).ToArray();
        Editor.zoneFilePath = Path.GetTempFileName();
        Game.Run("1 space");
        Click(70);
        // The file holds 18 lines per block: 27 * 18 = 486.
        Assert.Equal(27 * 18, File.ReadAllLines(Editor.zoneFilePath).Length);
        // Clear then Load reads the saved file back. The file is deleted only after the reload,
        // before the comparison.
        Click(100);
        Click(40);
        File.Delete(Editor.zoneFilePath);
        Assert.Equal(before, Blocks.Select(Describe));
    }

    [Fact]
    public void LevelEditorClear_RemovesEveryBlock()
    {
        Game.Load(1, debug: true);
        Game.Run("1");
        var before = Blocks;
        Game.Run("1 space");
        Click(100);
        Assert.Empty(Blocks);
        // b => b uses the blocks' implicit conversion to bool, so this fails if any earlier block
        // still converts to true.
        Assert.DoesNotContain(before, b => b);
    }

    [Fact]
    public void LevelEditorMake_DragMakesABlockOfTheCurrentTypeOverTheDraggedCells()
    {
        Game.Load(1, debug: true);
        // The empty frame between the two PageUp presses makes the second one a new press, taking
        // the type from 0 to 2, whose preview colour is cyan.
        Game.Run("64 right");
        Game.Run("1 pageup");
        Game.Run("1");
        Game.Run("1 pageup");
        Game.Run("1 mouse=420,360 mouse0");
        // Mouse 0 stays held, so this frame drags instead of pressing. The 80 by 60 px drag is
        // about 1.9 by 1.4 units at 41.57 px a unit and snaps to a 3 by 2 preview.
        Game.Run("1 mouse=340,300 mouse0");
        Assert.Equal("(11.5, 3.0, 0.5) (3.0, 2.0, 1.0)", Preview.a + " " + Preview.b);
        Assert.Equal(Color.cyan, Preview.color);
        // Frames without mouse 0 end the drag and make the block, set at depth -8 and 64 deep like
        // the zone's blocks.
        Game.Run("2");
        var block = Blocks.Last();
        Assert.Equal(28, Blocks.Length);
        Assert.Equal("(11.5, 3.0, -8.0) (3.0, 2.0, 64.0)", block.position + " " + ((BoxCollider)block.collider).size);
        Assert.Equal(2, block.GetComponent<TerrainBlockInit>().type);
    }

    [Fact]
    public void LevelEditorDelete_RightClickDeletesTheHighlightedBlock()
    {
        Game.Load(1, debug: true);
        Game.Run("1");
        Game.Run("1 mouse=250,193");
        // The highlight is a Cube of alpha 0.25. The mouse at (250, 193) lies over the block
        // centred at (4, -1).
        var lit = Engine.GizmosDrawn.Single(g => g.kind == "Cube" && g.color.a == 0.25f);
        Assert.Equal("(4.0, -1.0, -8.0) (12.0, 2.0, 64.0)", lit.a + " " + lit.b);
        Game.Run("1 mouse1");
        Assert.Equal(26, Blocks.Length);
        Assert.DoesNotContain(Blocks, b => b.position.x == 4 && b.position.y == -1);
    }

    [Fact]
    public void LevelEditorMenu_SpaceTogglesTheMenuAndDebugLabelsShowCursorAndPlayer()
    {
        Game.Load(1, debug: true);
        Game.Run("1");
        Game.Run("1 mouse=250,193");
        // This is the same mouse point as in the delete test: the cursor label shows (4, -1)
        // inside that block, and the player is still at its start x of 2.
        Assert.Contains("cursor: (4.0, -1.0, 0.0)", Texts);
        Assert.Contains(Texts, t => t.StartsWith("player: (2.0, "));
        Game.Run("1 space");
        Assert.Subset(Texts.ToHashSet(), new[] { "Zone Layout", "Load", "Save", "Clear" }.ToHashSet());
        Assert.DoesNotContain(Texts, t => t.StartsWith("cursor"));
        // The empty frame releases Space, so the next press counts as new and closes the menu.
        Game.Run("1");
        Game.Run("1 space");
        Assert.DoesNotContain("Zone Layout", Texts);
        Assert.Contains(Texts, t => t.StartsWith("cursor"));
    }

    [Fact]
    public void LevelEditor_OutsideDebugModeShowsNoMenuLabelsOrPreview()
    {
        Game.Load(1);
        Game.Run("1");
        Game.Run("1 space mouse=250,193");
        Assert.DoesNotContain(Texts, t => t == "Zone Layout" || t.StartsWith("cursor"));
        // No wire cube of depth 1 means no placement preview was drawn.
        Assert.DoesNotContain(Engine.GizmosDrawn, g => g.b.z == 1);
    }

    [Fact]
    public void TerrainBlocks_SitAtDepthMinus8AndDrawTheirSlopeLineInTheTypeColour()
    {
        Game.Load(1);
        Game.Run("1");
        Assert.All(Blocks, b => Assert.Equal(-8, b.position.z));
        // Blue at half alpha is the colour of type 1, whose slope line runs from (10, 0) to (14,
        // 1) at the blocks' depth.
        Assert.Contains(Engine.GizmosDrawn, g => g.kind == "Line" && g.a + " " + g.b == "(10.0, 0.0, -8.0) (14.0, 1.0, -8.0)"
            && g.color.Equals(new Color(0, 0, 1, 0.5f)));
    }

    [Fact]
    public void TerrainBlock_SlopeAngleFollowsTheBoundsForEachType()
    {
        Game.Load(1);
        Game.Run("1");
        foreach (var b in Blocks)
        {
            var t = b.GetComponent<TerrainBlockInit>();
            float a = Mathf.Atan2(b.collider.bounds.size.y, b.collider.bounds.size.x);
            // The type indexes the expected angle: 0, a, pi - a, pi + a or -a, where a is the
            // bounds' rise over run. A 4 by 1 block gives a = atan2(1, 4), about 0.245 rad,
            // compared to five decimal places.
            Assert.Equal(new[] { 0, a, Mathf.PI - a, Mathf.PI + a, -a }[t.type], t.angle, 5);
        }
        // All five types occur, so every case of the angle table is checked.
        Assert.Equal(5, Blocks.Select(b => b.GetComponent<TerrainBlockInit>().type).Distinct().Count());
    }

    [Fact]
    public void LevelEditor_SnapsToTheCellHoldingTheCursorAtNegativeX()
    {
        Game.Load(1, debug: true);
        // Moving the zone's left edge to -30 lets the player walk past x 0. Mouse x 349 is 29 px,
        // about 0.7 units, right of the screen centre.
        Engine.Find<InitialiseGame>().ZoneBoundaries = new Rect(-30, -10, 170, 50);
        Game.Run("80 left");
        Game.Run("1 mouse=349,240");
        Assert.Contains("cursor: (-8.0, 0.0, 0.0)", Texts);
    }

    [Fact]
    public void LevelEditor_PageUpCyclesTheBlockTypeAndWraps()
    {
        Game.Load(1, debug: true);
        Game.Run("1");
        Assert.Equal(Color.white, Preview.color);
        // The preview colour for types 0 to 4 is white, blue, cyan, yellow and magenta, and the
        // fifth press wraps back to white. The empty frame after each press makes the next press
        // new.
        foreach (var colour in new[] { Color.blue, Color.cyan, Color.yellow, Color.magenta, Color.white })
        {
            Game.Run("1 pageup");
            Assert.Equal(colour, Preview.color);
            Game.Run("1");
        }
    }
}
