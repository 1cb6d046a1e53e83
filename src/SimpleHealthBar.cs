/*
 * Each step sets the bar child's width to the target's health over maxHealth, clamped between zero
 * and one.
 */
using UnityEngine;

public class SimpleHealthBar : GameEntity
{
    public KillableEntity target;
    internal TransformExtension bar;

    public override void Initialize(Entity parent)
    {
        base.Initialize(parent);
        bar = GetChildByID("bar").GetExtensionByID("transform") as TransformExtension;
    }

    public override void Step()
    {
        base.Step();
        bar.SetLocalScale(Mathf.Clamp01(target.health / target.maxHealth), 1);
    }
}
