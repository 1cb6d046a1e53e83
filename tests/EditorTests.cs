using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class EditorTests {
    static Game Editor() {
        Game game = Run.Start();
        Run.Do("press m", "wait 1");
        return game;
    }

    static int TilesShown() => Regex.Matches(Engine.Show(), "^tile at", RegexOptions.Multiline).Count;

    static Vector3 Handle(Game game, string id) => game.editor.painter.GetChildByID(id).transform.position;

    [Fact]
    public void HandlesMoveAndResizeTheAreaOnTheGridAndMiddleButtonPans() {
        Game game = Editor();
        Run.Drag(game, 0, 0, 2.2f, 0.9f);
        Assert.Equal(new Vector3(2, 1, 0), Handle(game, "root"));
        Run.Drag(game, 1.5f, 1, -0.2f, 1);
        Assert.Equal(-0.5f, Handle(game, "left").x);
        Run.Drag(game, 2.5f, 1, -3, 1);
        Assert.Equal(2.5f, Handle(game, "right").x);
        Run.Drag(game, 1, 1.5f, 1, 3.2f);
        Assert.Equal(3.5f, Handle(game, "up").y);
        Run.Do("wait 1");
        Transform area = game.editor.painter.GetChildByID("area").transform;
        Assert.Equal(new Vector3(3, 3, 1), area.localScale);
        Assert.Equal(new Vector3(1, 2, 0), area.position);
        Run.Do("hold mouse 2", "move 10 -20", "wait 1");
        Assert.Equal(new Vector3(-1, 2, -10), game.gameCam.transform.position);
    }

    [Fact]
    public void PaintFillsTheAreaAndMergesIntoTheGrid() {
        Game game = Editor();
        Run.Drag(game, 0, 0, 0, 2);
        Run.Do("pick texture_selector 2", "press space", "wait 1");
        Tile[][] grid = game.editor.grid;
        Assert.Equal(3, grid.Length);
        Assert.Equal(2, grid[0][0].tileID);
        Assert.Equal(new Vector3(0, 2, 0), grid[0][0].transform.position);
        Assert.Null(grid[1][0]);
        Assert.Equal(1, grid[2][1].tileID);
        Run.Drag(game, 0, 2, 1, 0);
        Run.Do("pick texture_selector 0", "press space", "wait 1");
        Assert.Equal(0, game.editor.grid[2][1].tileID);
        Assert.Equal(4, TilesShown());
    }

    [Fact]
    public void AltAndMaskPaintChangeTheTilesUnderTheArea() {
        Game game = Editor();
        Run.Do("pick mode_selector 1", "wait 15", "pick texture_selector 0", "press space", "wait 1");
        Tile[] row = game.editor.grid[0];
        Assert.Equal(0, row[0].altTileID);
        Assert.Equal(2, row[1].altTileID);
        Run.Do("pick mode_selector 2", "wait 15", "pick mask_selector 0", "toggle flip_y", "press space", "wait 1");
        Assert.Equal(0, row[0].maskID);
        Assert.Equal((0, 1, 0), (row[0].flipX, row[0].flipY, row[0].flipXY));
        Assert.Equal(1, row[1].flipX);
        Assert.Contains("sprite stone _AltTex=grass _Mask=edge FlipX=0 FlipXY=0 FlipY=1", Engine.Show());
    }

    [Fact]
    public void EraseAndClearThenPaintElsewhereSavesAMatchingMap() {
        Run.InTemporaryFolder();
        Game game = Editor();
        Run.Do("press left shift", "wait 1");
        Assert.True(game.editor.grid[0][0] == null);
        Assert.False(game.editor.grid[0][1] == null);
        Run.Do("press k", "wait 1");
        Assert.Null(game.editor.grid);
        Assert.Equal(0, TilesShown());
        Run.Drag(game, 0, 0, 5, 0);
        Run.Do("press space", "wait 1", "press s", "wait 1", "press o", "wait 1");
        Assert.Single(game.editor.grid);
        Assert.Single(game.editor.grid[0]);
        Assert.Equal(new Vector3(5, 0, 0), game.editor.grid[0][0].transform.position);
    }

    [Fact]
    public void StartMapLoadsAndSaveThenLoadGivesItBack() {
        Run.InTemporaryFolder();
        Game game = Editor();
        Tile[] row = game.editor.grid[0];
        Assert.Equal(3, row.Length);
        Assert.Equal((1, 2, 1, (byte)1), (row[2].tileID, row[2].altTileID, row[2].maskID, row[2].flipX));
        Assert.Equal(new Vector3(2, 0, 0), row[2].transform.position);
        Run.Do("press s", "wait 1", "pick texture_selector 0", "press space", "wait 1");
        Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Assets/Maps/default.bytes")), File.ReadAllBytes("Assets/Maps/test.bytes"));
        Assert.Equal(0, game.editor.grid[0][0].tileID);
        Run.Do("press o", "wait 1");
        Assert.Equal(1, game.editor.grid[0][0].tileID);
        Assert.Equal(3, TilesShown());
    }

    [Fact]
    public void EditorUIListsLabelsSwitchesSelectorsAndSetsIndexes() {
        Game game = Editor();
        EditorUI ui = game.canvas.editorUI;
        Assert.Equal(new[] { "Paint", "Paint Alt", "Paint Mask" }, ui.modeSelector.dropdown.options);
        Assert.Equal(new[] { "grass", "stone", "sand" }, ui.textureSelector.dropdown.options);
        Assert.Equal(new[] { "edge", "corner" }, ui.maskSelector.dropdown.options);
        Run.Do("pick mode_selector 2", "wait 10");
        Assert.True(ui.textureSelector.gameObject.activeSelf);
        Run.Do("wait 5");
        Assert.False(ui.textureSelector.gameObject.activeSelf);
        Assert.True(ui.maskSelector.gameObject.activeSelf && game.editor.flipXYToggle.gameObject.activeSelf);
        Run.Do("pick mask_selector 1", "pick texture_selector 2", "toggle flip_xy");
        Assert.Equal((2, 1, 2, 1), (game.editor.modeIndex, game.editor.painter.maskIndex, game.editor.painter.textureIndex, game.editor.flipXY));
    }
}
