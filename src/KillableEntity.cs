/*
 * Entity with health that takes its starting health as maxHealth, subtracts damage, and calls Kill
 * once, the first time health falls to zero or below. The base Kill only logs and sets isDead, and
 * subclasses extend it.
 */
using UnityEngine;

[RequireComponent(typeof(RigidbodyExtension))]
public class KillableEntity : GameEntity {
    internal RigidbodyExtension rb;

    public float health = 100;
    internal float maxHealth;

    public float armorRatio;

    private bool isDead;

    #region Entity Overrides
    public override void Initialize(Entity parent) {
        base.Initialize(parent);
        rb = (RigidbodyExtension)GetExtensionByID("rigidbody");
        maxHealth = health;
    }
    #endregion

    public virtual void Damage(float amount) {
        health -= amount;

        // Health keeps dropping past zero, but isDead prevents a second Kill.
        if (!isDead && health <= 0) {
            Kill();
        }
    }

    public virtual void Kill() {
        print(id + " is ded");
        isDead = true;
    }

    /// <summary>
    /// Returns the fraction of damage that gets through. An armorRatio of 0.25 gives 0.75, and
    /// ratios outside 0..1 are clamped.
    /// </summary>
    public float GetArmor() {
        return 1f - Mathf.Clamp01(armorRatio);
    }
}
