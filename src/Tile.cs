/*
 * One painted map cell, holding its renderer plus the texture, alternate texture, mask and flip
 * choices the tile painter stores on it.
 */
using UnityEngine;

public class Tile : Entity
{
    public SpriteRenderer spriteRenderer;
    internal int tileID;
    internal int altTileID;
    internal int maskID;
    internal byte flipX;
    internal byte flipY;
    internal byte flipXY;

    public override void Initialize(Entity parent)
    {
        base.Initialize(parent);
        spriteRenderer = GetComponent<SpriteRenderer>();
    }
}
