/*
 * Caches the renderer's starting color so SetOpacity changes only alpha, clamped to 0..1, and
 * writes back that cached RGB even if the color was changed elsewhere.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteExtension : Extension
{
    internal SpriteRenderer spriteRenderer;
    private Color color;

    public override void Initialize(Entity parent)
    {
        base.Initialize(parent);
        id = "renderer";
        spriteRenderer = GetComponent<SpriteRenderer>();
        color = spriteRenderer.color;
    }

    public void SetOpacity(float amount)
    {
        color.a = Mathf.Clamp01(amount);
        spriteRenderer.color = color;
    }
}
