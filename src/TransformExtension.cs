/*
 * Caches position, local position, scale and rotation at Initialize. Each setter changes only x
 * and y, or the z rotation, in its cache and writes the whole vector back.
 */
using UnityEngine;

public class TransformExtension : Extension
{
    private Vector3 position;
    private Vector3 localPosition;
    private Vector3 localScale;
    private Vector3 rotation;

    public override void Initialize(Entity parent)
    {
        base.Initialize(parent);
        id = "transform";
        position = transform.position;
        localPosition = transform.localPosition;
        localScale = transform.localScale;
        rotation = transform.eulerAngles;
    }

    public void SetPosition(float x, float y)
    {
        position.x = x;
        position.y = y;

        // z comes from the cache, so a z set on the transform elsewhere after Initialize is reset
        // by this call.
        transform.position = position;
    }

    public void SetLocalPosition(float x, float y)
    {
        localPosition.x = x;
        localPosition.y = y;

        transform.localPosition = localPosition;
    }

    public void SetLocalScale(float x, float y)
    {
        localScale.x = x;
        localScale.y = y;

        transform.localScale = localScale;
    }

    public void SetRotation(float angle)
    {
        // Unlike the other setters, this reads x and y live from the transform.
        rotation.Set(transform.eulerAngles.x, transform.eulerAngles.y, angle);

        transform.eulerAngles = rotation;
    }
}
