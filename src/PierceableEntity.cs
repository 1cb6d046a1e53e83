/*
 * Adds durability and impact damage to a killable entity. While isLaunching is set, hitting
 * something the game resolves to a KillableEntity damages it by this body's speed times
 * projectileDamage and clears the flag.
 */
using UnityEngine;

public class PierceableEntity : KillableEntity
{
    public int size = 1;
    public float durability = 100;
    public float projectileDamage = 1;

    public bool isCap;

    internal float maxDurability;
    internal bool isLaunching;

    private void OnCollisionEnter2D(Collision2D c)
    {
        Impact(c);
    }

    public virtual void Impact(Collision2D c)
    {
        if (isLaunching)
        {
            KillableEntity target = game.GetKillableEntity(c.transform);
            if (target != null)
            {
                target.Damage(rb.rb.velocity.magnitude * projectileDamage);
                isLaunching = false;
            }
        }
    }

    public override void Initialize(Entity parent)
    {
        base.Initialize(parent);
        // This is captured before any Decay, which gives durability bars their full-scale value;
        // Decay has no floor, so durability can go negative.
        maxDurability = durability;
    }

    public override void Step()
    {
        base.Step();
    }

    public void Decay(float amount)
    {
        durability -= amount;
    }
}
