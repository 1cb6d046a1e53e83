/*
 * Drives an in-editor tile painting tool. Each step it lets the mouse drag the root handle to move
 * a selection box, or an edge handle to resize it on a half-unit grid. It then lays the box out
 * from the handles and paints, alt-paints, mask-paints, erases or clears according to the keys
 * held. Painted tiles live in editor.grid, a jagged array whose row 0 is the top, and minX, maxX,
 * minY and maxY map world positions to its indices. Paint grows the grid to cover new tiles; the
 * other tools change only cells already inside it.
 */
using UnityEngine;

[RequireComponent(typeof(TransformExtension))]
public class TilePainter : EditorEntity
{
    /// <summary>
    /// These are the bounds of tile centers since the last clear; starting at opposite extremes
    /// lets the first tile set all four.
    /// </summary>
    internal float minX = float.MaxValue;
    internal float maxX = float.MinValue;
    internal float minY = float.MaxValue;
    internal float maxY = float.MinValue;

    public Tile tilePrefab;

    internal TransformExtension gameTransform;

    /// <summary>
    /// This array is reused for each click so the overlap query allocates nothing; its length of
    /// two caps how many colliders one click considers.
    /// </summary>
    private Collider2D[] hit;
    private Entity target;
    /// <summary>
    /// Set by a press that lands on a child handle and cleared on release; while it is set, the
    /// grabbed handle follows the mouse.
    /// </summary>
    internal bool hasClicked;
    private TransformExtension area;
    private TransformExtension root;
    private TransformExtension left;
    private TransformExtension right;
    private TransformExtension up;
    private TransformExtension down;
    internal int textureIndex;
    internal int maskIndex;

    public override void Initialize(Entity parent)
    {
        base.Initialize(parent);
        hit = new Collider2D[2];

        gameTransform = GetComponent<TransformExtension>();
        root = GetChildByID("root").GetExtensionByID("transform") as TransformExtension;
        area = GetChildByID("area").GetExtensionByID("transform") as TransformExtension;
        left = GetChildByID("left").GetExtensionByID("transform") as TransformExtension;
        right = GetChildByID("right").GetExtensionByID("transform") as TransformExtension;
        up = GetChildByID("up").GetExtensionByID("transform") as TransformExtension;
        down = GetChildByID("down").GetExtensionByID("transform") as TransformExtension;
    }

    public override void Step()
    {
        base.Step();

        if (Input.GetMouseButtonDown(0))
        {
            // Slots left over from an earlier click would otherwise be read by the loop below,
            // which checks every slot.
            for (int i = 0; i < hit.Length; i++)
            {
                hit[i] = null;
            }

            // A new grab starts only when none is in progress and a collider on the editor's layer
            // mask lies under the mouse.
            if (!hasClicked && Physics2D.OverlapPointNonAlloc(game.absoluteMousePosition, hit, editor.layerMask) != 0)
            {
                Transform t = hit[0].transform;

                // The hit with the greatest z wins; for example, hits at z 0 and z 1 select the z
                // 1 transform.
                for (int j = 1; j < hit.Length; j++)
                {
                    Collider2D c = hit[j];
                    if (c != null && c.transform.position.z > t.position.z)
                    {
                        t = c.transform;
                    }
                }

                target = GetChildByTransform(t);

                // With no matching child the whole step returns, skipping layout and tools for
                // this frame.
                if (target == null)
                {
                    return;
                }

                hasClicked = true;
            }
        }

        // This is checked after the press, so a press and release in one frame leave no drag.
        if (Input.GetMouseButtonUp(0)) 
        { 
            hasClicked = false; 
        }

        if (hasClicked)
        {
            switch (target.id)
            {
                // Snaps the painter's origin to whole units, offset by root's local position so
                // root stays near the mouse.
                case "root":
                    gameTransform.SetPosition
                        (
                            Mathf.Round(game.absoluteMousePosition.x - root.transform.localPosition.x),
                            Mathf.Round(game.absoluteMousePosition.y - root.transform.localPosition.y)
                        );
                    break;

                case "left":
                    // The left edge snaps to half-unit lines: mouse x 3.2 gives round(3.7) - 0.5 =
                    // 3.5. It moves only while staying at least one unit left of the right edge.
                    float nextX0 = Mathf.Round(game.absoluteMousePosition.x + 0.5f) - 0.5f;
                    if (nextX0 - right.transform.position.x < -0.5f)
                    {
                        left.SetPosition(nextX0, left.transform.position.y);
                    }
                    break;

                case "right":
                    // This mirrors the left edge: mouse x 3.2 gives round(2.7) + 0.5 = 3.5, kept
                    // at least one unit right of the left edge.
                    float nextX1 = Mathf.Round(game.absoluteMousePosition.x - 0.5f) + 0.5f;
                    if (nextX1 - left.transform.position.x > 0.5f)
                    {
                        right.SetPosition(nextX1, right.transform.position.y);
                    }
                    break;

                // Up and down apply the same snapping and one-unit minimum on the y axis.
                case "up":
                    float nextY0 = Mathf.Round(game.absoluteMousePosition.y + 0.5f) - 0.5f;
                    if (nextY0 - down.transform.position.y > 0.5f)
                    {
                        up.SetPosition(up.transform.position.x, nextY0);
                    }
                    break;

                case "down":
                    float nextY1 = Mathf.Round(game.absoluteMousePosition.y - 0.5f) + 0.5f;
                    if (nextY1 - up.transform.position.y < -0.5f)
                    {
                        down.SetPosition(down.transform.position.x, nextY1);
                    }
                    break;
            }
        }

        // With handles on half-unit lines these are whole tile counts, which the painting loops
        // truncate with int casts.
        float width = right.transform.localPosition.x - left.transform.localPosition.x;
        float height = up.transform.localPosition.y - down.transform.localPosition.y;
        float centerLocalX = (left.transform.localPosition.x + right.transform.localPosition.x) * 0.5f;
        float centerLocalY = (up.transform.localPosition.y + down.transform.localPosition.y) * 0.5f;

        area.SetLocalScale(width, height);
        // Recenters each edge handle along the other axis and puts root at the box center, so the
        // handles and the box agree on the next frame.
        left.SetLocalPosition(left.transform.localPosition.x, centerLocalY);
        right.SetLocalPosition(right.transform.localPosition.x, centerLocalY);
        up.SetLocalPosition(centerLocalX, up.transform.localPosition.y);
        down.SetLocalPosition(centerLocalX, down.transform.localPosition.y);
        root.SetLocalPosition(centerLocalX, centerLocalY);
        area.transform.position = root.transform.position;

        // Space outranks LeftShift, which outranks K. Space and Shift act every frame they are
        // held, K only on the frame it goes down, and modeIndex values other than 0, 1 and 2 paint
        // nothing.
        if (Input.GetKey(KeyCode.Space))
        {
            switch (editor.modeIndex)
            {
                case 0:
                    Paint();
                    break;

                case 1:
                    AltPaint();
                    break;

                case 2:
                    MaskPaint();
                    break;
            }
        }

        else if (Input.GetKey(KeyCode.LeftShift))
        {
            Erase();
        }

        else if (Input.GetKeyDown("k"))
        {
            ClearMap();
        }
    }

    /// <summary>
    /// Makes new tiles for every box cell on each call, so holding Space keeps creating tiles that
    /// the merge below folds into existing cells.
    /// </summary>
    public void Paint()
    {
        float lastMinX = minX;
        float lastMaxY = maxY;

        Tile[][] list = new Tile[(int)area.transform.localScale.y][];

        for (int c = 0; c < list.Length; c++)
        {
            list[c] = new Tile[(int)area.transform.localScale.x];
        }

        for (int y = 0; y < list.Length; y++)
        {
            for (int x = 0; x < list[0].Length; x++)
            {
                // Cell centers: with root x 0 and width 3, columns 0, 1 and 2 land at x -1, 0 and
                // 1.
                float trueX = root.transform.position.x + x - list[0].Length * 0.5f + 0.5f;
                float trueY = root.transform.position.y + y - list.Length * 0.5f + 0.5f;

                Tile tile = Instantiate(tilePrefab, new Vector3(trueX, trueY), Quaternion.identity);
                tile.Initialize(game.map);
                tile.spriteRenderer.sprite = editor.textures[textureIndex].sprite;
                tile.tileID = textureIndex;

                if (trueX < minX) minX = trueX;
                if (trueX > maxX) maxX = trueX;
                if (trueY < minY) minY = trueY;
                if (trueY > maxY) maxY = trueY;

                // y counts up from the bottom, so rows are flipped to keep row 0 at the top,
                // matching the grid.
                list[list.Length - y - 1][x] = tile;
            }
        }

        // On the first paint the box grid becomes the map grid; the bounds were just set from
        // these same tiles, so the indices agree.
        if (editor.grid == null)
        {
            editor.grid = list;
        }

        else
        {
            float fullWidth = maxX - minX;
            float fullHeight = maxY - minY;

            // The bounds are cell centers, so the size is the span plus one: minX -1 and maxX 1
            // give 3 columns.
            Tile[][] fullList = new Tile[(int)(fullHeight + 1)][];

            for (int c = 0; c < fullList.Length; c++)
            {
                fullList[c] = new Tile[(int)(fullWidth + 1)];
            }

            // If minX fell from 2 to -1, the old column 0 becomes column 3; the old rows move down
            // by however much maxY rose.
            int oldArtX = (int)Mathf.Max(0, lastMinX - minX);
            int oldArtY = (int)Mathf.Max(0, maxY - lastMaxY);

            for (int y = 0; y < editor.grid.Length; y++)
            {
                for (int x = 0; x < editor.grid[0].Length; x++)
                {
                    fullList[y + oldArtY][x + oldArtX] = editor.grid[y][x];
                }
            }

            for (int y = 0; y < list.Length; y++)
            {
                for (int x = 0; x < list[0].Length; x++)
                {
                    Tile tile = list[y][x];

                    if (tile != null)
                    {
                        // The column counts units right of minX and the row counts units down from
                        // maxY; for example, x 1 with minX -1 is column 2.
                        int indexX = (int)(tile.transform.position.x - minX);
                        int indexY = (int)(maxY - tile.transform.position.y);

                        if (fullList[indexY][indexX] == null)
                        {
                            fullList[indexY][indexX] = tile;
                        }

                        else
                        {
                            // The existing tile takes the new sprite and id, keeping its alternate
                            // texture, mask and flips, and the new duplicate is destroyed.
                            fullList[indexY][indexX].spriteRenderer.sprite = tile.spriteRenderer.sprite;
                            fullList[indexY][indexX].tileID = textureIndex;
                            Destroy(tile.gameObject);
                        }
                    }
                }
            }

            editor.grid = fullList;
        }
    }

    public void Erase()
    {
        if (editor.grid != null)
        {
            // The box's first column in the grid: with minX -1, root x 1 and width 3, floor(1 +
            // 0.5 + 1 - 1.5) = 1, which is the column of x 0.
            int firstIndexX = Mathf.FloorToInt(root.transform.position.x + 0.5f - minX - area.transform.localScale.x * 0.5f);
            int firstIndexY = (int)(maxY - root.transform.position.y + 0.5f - area.transform.localScale.y * 0.5f);

            for (int y = 0; y < (int)area.transform.localScale.y; y++)
            {
                for (int x = 0; x < (int)area.transform.localScale.x; x++)
                {
                    int indexY = firstIndexY + y;
                    int indexX = firstIndexX + x;

                    if (indexX >= 0 && indexX < editor.grid[0].Length && indexY >= 0 && indexY < editor.grid.Length)
                    {
                        if (editor.grid[indexY][indexX] != null)
                        {
                            // The slot keeps its reference, but Unity's overloaded equality
                            // reports destroyed objects as null, so later checks treat the cell as
                            // empty; the bounds do not shrink.
                            Destroy(editor.grid[indexY][indexX].gameObject);
                        }
                    }
                }
            }
        }
    }

    public void AltPaint()
    {
        if (editor.grid != null)
        {
            int firstIndexX = Mathf.FloorToInt(root.transform.position.x + 0.5f - minX - area.transform.localScale.x * 0.5f);
            int firstIndexY = (int)(maxY - root.transform.position.y + 0.5f - area.transform.localScale.y * 0.5f);

            for (int y = 0; y < (int)area.transform.localScale.y; y++)
            {
                for (int x = 0; x < (int)area.transform.localScale.x; x++)
                {
                    int indexY = firstIndexY + y;
                    int indexX = firstIndexX + x;

                    if (indexX >= 0 && indexX < editor.grid[0].Length && indexY >= 0 && indexY < editor.grid.Length)
                    {
                        // Accessing renderer.material gives each tile its own material instance,
                        // so alternate textures stay per tile.
                        if (editor.grid[indexY][indexX] != null)
                        {
                            Tile tile = editor.grid[indexY][indexX];

                            tile.spriteRenderer.material.SetTexture("_AltTex", editor.textures[textureIndex].sprite.texture);
                            tile.altTileID = textureIndex;
                        }
                    }
                }
            }
        }
    }

    public void MaskPaint()
    {
        if (editor.grid != null)
        {
            int firstIndexX = Mathf.FloorToInt(root.transform.position.x + 0.5f - minX - area.transform.localScale.x * 0.5f);
            int firstIndexY = (int)(maxY - root.transform.position.y + 0.5f - area.transform.localScale.y * 0.5f);

            for (int y = 0; y < (int)area.transform.localScale.y; y++)
            {
                for (int x = 0; x < (int)area.transform.localScale.x; x++)
                {
                    int indexY = firstIndexY + y;
                    int indexX = firstIndexX + x;

                    if (indexX >= 0 && indexX < editor.grid[0].Length && indexY >= 0 && indexY < editor.grid.Length)
                    {
                        if (editor.grid[indexY][indexX] != null)
                        {
                            Tile tile = editor.grid[indexY][indexX];

                            // The mask texture and the editor's three flip values go to the
                            // material and are also stored on the tile, the flips as bytes.
                            tile.spriteRenderer.material.SetTexture("_Mask", editor.masks[maskIndex].sprite.texture);
                            tile.spriteRenderer.material.SetFloat("FlipX", editor.flipX);
                            tile.spriteRenderer.material.SetFloat("FlipY", editor.flipY);
                            tile.spriteRenderer.material.SetFloat("FlipXY", editor.flipXY);
                            tile.maskID = maskIndex;
                            tile.flipX = (byte)editor.flipX;
                            tile.flipY = (byte)editor.flipY;
                            tile.flipXY = (byte)editor.flipXY;
                        }
                    }
                }
            }
        }
    }

    public void ClearMap()
    {
        // With no grid this does nothing, bounds included; otherwise it destroys every tile and
        // resets the grid and bounds so the next Paint starts fresh.
        if (editor.grid != null)
        {
            for (int y = 0; y < editor.grid.Length; y++)
            {
                for (int x = 0; x < editor.grid[0].Length; x++)
                {
                    Tile tile = editor.grid[y][x];
                    if (tile != null)
                    {
                        Destroy(tile.gameObject);
                    }
                }
            }

            editor.grid = null;
            minX = float.MaxValue;
            maxX = float.MinValue;
            minY = float.MaxValue;
            maxY = float.MinValue;
        }
    }

    public void UpdateTextureIndex()
    {
        // The selected index picks the sprite for Paint and the texture for AltPaint.
        textureIndex = game.canvas.editorUI.textureSelector.dropdown.value;
    }

    public void UpdateMaskIndex()
    {
        maskIndex = game.canvas.editorUI.maskSelector.dropdown.value;
    }
}
