/*
 * Each step shows a durability gauge for the pierceable target. It hides itself at zero scale when
 * no target is assigned, and otherwise stretches the bar child horizontally by the remaining
 * fraction.
 */
using UnityEngine;

[RequireComponent(typeof(TransformExtension))]
public class SimpleDurabilityBar : GameEntity
{
    public PierceableEntity target;
    internal TransformExtension bar;
    private TransformExtension t;

    public override void Initialize(Entity parent)
    {
        base.Initialize(parent);
        bar = GetChildByID("bar").GetExtensionByID("transform") as TransformExtension;
        t = GetExtensionByID("transform") as TransformExtension;
    }

    public override void Step()
    {
        base.Step();

        if (target == null)
        {
            t.SetLocalScale(0, 0);
        }
            
        else
        {
            t.SetLocalScale(1, 1);
            // The fraction is clamped, so 30 of 100 gives 0.3 and negative durability gives an
            // empty bar.
            bar.SetLocalScale(Mathf.Clamp01(target.durability / target.maxDurability), 1);
        }       
    }
}
