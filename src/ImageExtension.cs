/*
 * Wraps a UI Image together with a cached copy of its color. SetOpacity and SetColor change that
 * copy and assign it back, so alpha and RGB set separately are both kept.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageExtension : Extension {
    internal Image image;
    private Color color;

    public override void Initialize(Entity parent) {
        base.Initialize(parent);
        id = "renderer";
        image = GetComponent<Image>();

        // Color is a struct, so this is a copy. The next setter call overwrites any change made to
        // image.color elsewhere.
        color = image.color;
    }

	public void SetOpacity(float amount) {
        color.a = Mathf.Clamp01(amount);
        image.color = color;
    }

    public void SetColor(float r, float g, float b) {
        color.r = r;
        color.g = g;
        color.b = b;
        image.color = color;
    }
}
