/*
 * Tile-map editor that saves a grid of Tile objects to a binary layout and rebuilds the grid from
 * it. The layout starts with a 16-byte header of four little-endian ints (minX, maxX, minY, maxY).
 * One 15-byte record per cell follows in row-major order, top row first. An empty cell is written
 * as all 0xFF bytes, so its tileID reads back as -1. Finish loads from the mapFile asset. While
 * the editor steps, S saves and O reloads the named file under Assets/Maps. The editor also keeps
 * the paint mode and flip toggles set from the editor UI.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only this struct's marshalled size and its fields are used. WriteTileData writes each field
/// explicitly rather than copying the struct.
/// </summary>
public struct TileData {
    public int tileID;
    public int altTileID;
    public int maskID;

    public byte flipX;
    public byte flipY;
    public byte flipXY;

    public TileData(int tileID, int altTileID, int maskID, byte flipX, byte flipY, byte flipXY) {
        this.tileID = tileID;
        this.altTileID = altTileID;
        this.maskID = maskID;
        this.flipX = flipX;
        this.flipY = flipY;
        this.flipXY = flipXY;
    }
}

public class GameEditor : GameEntity {
    public TextAsset mapFile;

    /// <summary>
    /// A label's position matches modeIndex. Indexes 0 and 1 show the texture selector, and 2 shows
    /// the mask selector.
    /// </summary>
    internal string[] modeLabels = new string[] { "Paint", "Paint Alt", "Paint Mask" };
    public int modeIndex;

    public SpriteSample[] textures;
    public SpriteSample[] masks;

    /// <summary>
    /// Indexed grid[y][x]. Row 0 is the top row, at world y = maxY.
    /// </summary>
    internal Tile[][] grid;

    internal TilePainter painter;
    internal int layerMask;

    internal Entity flipXToggle;
    internal Entity flipYToggle;
    internal Entity flipXYToggle;

    internal int flipX;
    internal int flipY;
    internal int flipXY;

    #region Entity Overrides
     public override void Initialize(Entity parent) {
        id = "editor";
        base.Initialize(parent);
        painter = (TilePainter)GetChildByID("tile_painter");
        layerMask = 1 << LayerMask.NameToLayer("UI");
    }

    /// <summary>
    /// The flip toggles are found through game.canvas, so this needs the canvas to be set already.
    /// </summary>
    public override void Finish() {
        base.Finish();
        flipXToggle = game.canvas.editorUI.GetChildByID("flip_x");
        flipYToggle = game.canvas.editorUI.GetChildByID("flip_y");
        flipXYToggle = game.canvas.editorUI.GetChildByID("flip_xy");

        if (game.mode == 1) {
            UpdateModeIndex();
        }

        // Unlike LoadMap(name), this does not clear the painter's existing tiles before replacing
        // grid.
        LoadMap();
    }

    public override void Step() {
        base.Step();

        if (Input.GetKeyDown("s")) {
            SaveMap("test");
        } else if (Input.GetKeyDown("o")) {
            LoadMap("test");
        }
    }
    #endregion

    /// <summary>
    /// The path is relative to the working directory. Nothing is written when the grid is null or
    /// empty. A missing directory is created, and an existing file is overwritten.
    /// </summary>
    public void SaveMap(string name) {
        string path = string.Format("Assets/Maps/{0}.bytes", name);
        byte[] bytes = GridToBytes();

        if (bytes != null) {
            if (Directory.Exists("Assets/Maps")) {
                File.WriteAllBytes(path, bytes);
            } else {
                Directory.CreateDirectory("Assets/Maps");
                File.WriteAllBytes(path, bytes);
            }
        }
    }

    public void LoadMap() {
        grid = BytesToGrid(mapFile.bytes);
    }

    /// <summary>
    /// When the file is missing nothing happens. Otherwise the current tiles are cleared before the
    /// new grid is built.
    /// </summary>
    public void LoadMap(string name) {
        string path = string.Format("Assets/Maps/{0}.bytes", name);

        if (File.Exists(path)) {
            painter.ClearMap();
            grid = BytesToGrid(File.ReadAllBytes(path));
        }
    }

    byte[] GridToBytes() {
        if (grid != null && grid.Length > 0) {
            // Marshal.SizeOf pads the three ints and three bytes to 16. Subtracting 1 leaves the
            // 15 bytes actually written.
            int SIZE = Marshal.SizeOf(typeof(TileData)) - 1;
            // The bounds in the header come from the painter, while the size comes from the grid's
            // dimensions. A grid of 2 rows of 3 cells gives 16 + 6*15 = 106 bytes.
            byte[] data = new byte[16 + grid.Length * grid[0].Length * SIZE];
            
            print(string.Format("Tile data size: {0}", SIZE));
            print(string.Format("Total data size: {0}", data.Length));

            WriteBytes(data, 0, IntToBytes((int)painter.minX));
            WriteBytes(data, 4, IntToBytes((int)painter.maxX));
            WriteBytes(data, 8, IntToBytes((int)painter.minY));
            WriteBytes(data, 12, IntToBytes((int)painter.maxY));

            for (int y = 0; y < grid.Length; y++) {
                for (int x = 0; x < grid[y].Length; x++) {
                    Tile t = grid[y][x];
                    // Row y = 1, column x = 2 in a row of width 3 starts at 16 + (3+2)*15 = 91.
                    int offset = 16 + (y * grid[y].Length + x) * SIZE;

                    // An empty cell fills its whole record with (byte)-1 = 0xFF, so its tileID
                    // decodes as -1.
                    if (t == null) {
                        byte[] emptyData = new byte[SIZE];
                        int id = -1;
                        for (int i = 0; i < SIZE; i++) {
                            emptyData[i] = (byte)id;
                        }
                        WriteBytes(data, offset, emptyData);
                    } else {
                        WriteTileData(data, offset, new TileData(t.tileID, t.altTileID, t.maskID, t.flipX, t.flipY, t.flipXY));
                    }
                }
            }

                return data;
        }

        return null;
    }

    Tile[][] BytesToGrid(byte[] data) {
        Tile[][] tiles = null;
        int SIZE = Marshal.SizeOf(typeof(TileData)) - 1;

        int minX = BytesToInt(ReadBytes(data, 4, 0));
        int maxX = BytesToInt(ReadBytes(data, 4, 4));
        int minY = BytesToInt(ReadBytes(data, 4, 8));
        int maxY = BytesToInt(ReadBytes(data, 4, 12));
        // Both bounds are inclusive. For example, minX = -2 and maxX = 2 give a width of 5.
        int height = maxY - minY + 1;
        int width = maxX - minX + 1;

        painter.minX = minX;
        painter.maxX = maxX;
        painter.minY = minY;
        painter.maxY = maxY;

        tiles = new Tile[height][];

        for (int y = 0; y < height; y++) {
            tiles[y] = new Tile[width];
            for (int x = 0; x < width; x++) {
                int offset = 16 + (y * width + x) * SIZE;
                int tileID = BytesToInt(ReadBytes(data, 4, offset));

                // A negative tileID marks an empty cell, which stays null.
                if (tileID >= 0) {
                    Tile tile = Instantiate(painter.tilePrefab);
                    tile.Initialize(game.map);
                    tile.tileID = tileID;
                    tile.altTileID = BytesToInt(ReadBytes(data, 4, offset + 4));
                    tile.maskID = BytesToInt(ReadBytes(data, 4, offset + 8));

                    tile.flipX = ReadBytes(data, 1, offset + 12)[0];
                    tile.flipY = ReadBytes(data, 1, offset + 13)[0];
                    tile.flipXY = ReadBytes(data, 1, offset + 14)[0];

                    // Column x goes to world x = minX + x, and row y goes to world y = maxY - y.
                    // With minX = -2 and maxY = 3, cell [0][0] sits at (-2, 3).
                    tile.transform.position = new Vector3(minX + x, maxY - y);

                    // The IDs index the textures and masks arrays directly, so an out-of-range ID
                    // throws.
                    tile.spriteRenderer.sprite = textures[tile.tileID].sprite;
                    tile.spriteRenderer.material.SetTexture("_AltTex", textures[tile.altTileID].sprite.texture);
                    tile.spriteRenderer.material.SetTexture("_Mask", masks[tile.maskID].sprite.texture);

                    // Each flip byte is passed to the material as a float of 0 or 1.
                    tile.spriteRenderer.material.SetFloat("FlipX", tile.flipX);
                    tile.spriteRenderer.material.SetFloat("FlipY", tile.flipY);
                    tile.spriteRenderer.material.SetFloat("FlipXY", tile.flipXY);

                    tiles[y][x] = tile;
                } else {
                    tiles[y][x] = null;
                }
            }
        }

        return tiles;
    }

    void WriteBytes(byte[] array, int offset, byte[] data) {
        for (int i = 0; i < data.Length; i++) {
            array[offset + i] = data[i];
        }
    }

    byte[] ReadBytes(byte[] array, int size, int offset) {
        byte[] data = new byte[size];
        for (int i = 0; i < size; i++) {
            data[i] = array[offset + i];
        }

        return data;
    }

    /// <summary>
    /// Little-endian: 258 becomes {2,1,0,0}, and -1 becomes {255,255,255,255}.
    /// </summary>
    byte[] IntToBytes(int x) {
        return new byte[] { (byte)(x), (byte)(x >> 8), (byte)(x >> 16), (byte)(x >> 24) };
    }

    /// <summary>
    /// Each byte is promoted to int before shifting. For {255,255,255,255} the sum is 16777215 +
    /// (255&lt;&lt;24 = -16777216) = -1 in unchecked arithmetic.
    /// </summary>
    int BytesToInt(byte[] bytes) {
        int result = 0;
        for (int i = 0; i < 4; i++) {
            result += bytes[i] << (8 * i);
        }

        return result;
    }

    /// <summary>
    /// Record layout: tileID at 0-3, altTileID at 4-7, maskID at 8-11, then the flipX, flipY and
    /// flipXY bytes at 12, 13 and 14.
    /// </summary>
    void WriteTileData(byte[] array, int offset, TileData tileData) {
        WriteBytes(array, offset, IntToBytes(tileData.tileID));
        WriteBytes(array, offset + 4, IntToBytes(tileData.altTileID));
        WriteBytes(array, offset + 8, IntToBytes(tileData.maskID));
        array[offset + 12] = tileData.flipX;
        array[offset + 13] = tileData.flipY;
        array[offset + 14] = tileData.flipXY;
    }

    public void UpdateModeIndex() {
        StartCoroutine(UpdateModeSelectors());
    }

    /// <summary>
    /// The dropdown list of the selector being switched away from is closed first. After 0.25
    /// seconds the matching selector is shown, and the flip toggles are shown only with the mask
    /// selector, that is, in mode 2.
    /// </summary>
    IEnumerator UpdateModeSelectors() {
        EditorUI ui = game.canvas.editorUI;
        modeIndex = ui.modeSelector.dropdown.value;

        if (modeIndex <= 1) {
            ui.maskSelector.dropdown.Hide();
        } else if (modeIndex == 2) {
            ui.textureSelector.dropdown.Hide();
        }

        yield return new WaitForSeconds(0.25f);

        ui.textureSelector.gameObject.SetActive(modeIndex <= 1);
        ui.maskSelector.gameObject.SetActive(modeIndex == 2);
        flipXToggle.gameObject.SetActive(ui.maskSelector.gameObject.activeSelf);
        flipYToggle.gameObject.SetActive(ui.maskSelector.gameObject.activeSelf);
        flipXYToggle.gameObject.SetActive(ui.maskSelector.gameObject.activeSelf);
    }

    /// <summary>
    /// Each flip method toggles its value between 0 and 1.
    /// </summary>
    public void FlipX() {
        flipX = (flipX + 1) % 2;
    }

    public void FlipY() {
        flipY = (flipY + 1) % 2;
    }

    public void FlipXY() {
        flipXY = (flipXY + 1) % 2;
    }
}
