/*
 * Enemy behavior that runs in FixedStep while health is positive. When idle, it turns toward the
 * pikeman and raycasts to spot him. Once he is spotted it pushes toward him until line of sight is
 * lost at 1.25 times the radius. Taking damage, or being struck by a dying monster that was
 * launched, starts an attack. The attack spins and charges with force scaled by rage, ramps for 5
 * seconds, then winds down. Stun cancels the attack.
 */
using UnityEngine;

public class MaceEnemy : EnemyEntity {
    public float perceptionRadius = 4f;
    internal bool hasSpottedPlayer;
    internal bool isAttacking;
    private float spinDirection = 1f;

    private float spin;

    private float rage;

    private float attackLength;

    #region EnemyEntity Overrides
    /// <summary>
    /// The attack starts only when a "Monster" hits this enemy while launching, with health at or
    /// below zero, moving faster than 0.1. The cast throws if that child is not a PierceableEntity.
    /// </summary>
    public override void Impact(Collision2D c) {
        base.Impact(c);
        if (c.transform.tag == "Monster") {
            PierceableEntity collided = (PierceableEntity)game.enemies.GetChildByTransform(c.transform);

            if (collided.isLaunching && collided.health <= 0) {
                if (collided.rb.rb.velocity.magnitude > 0.1f) {
                    isAttacking = true;
                    spin = 3f;
                    attackLength = 0;
                    rage = 3;
                }
            }
        }
    }

    public override void FixedStep() {
        base.FixedStep();

        if (health > 0) {
            if (isAttacking) {
                attackLength += Time.deltaTime;

                // For the first 5 seconds spin grows by deltaTime up to 1, and the 3 set by Impact
                // is clamped to 1 on the first step. After that spin decays, rage follows 1 +
                // spin, and the attack ends when spin reaches 0.
                if (attackLength < 5) {
                    spin = Mathf.Clamp01(spin + Time.deltaTime);
                } else {
                    spin = Mathf.Clamp01(spin - Time.deltaTime);

                    rage = 1f + spin;

                    if (spin == 0) {
                        isAttacking = false;
                        rage = 0f;
                    }
                }

                // Rage is clamped to 1..2 for torque and 1..3 for force. With rage 3 the charge
                // force is 36.
                rb.rb.AddTorque(5f * spin * Mathf.Clamp(rage, 1f, 2f) * spinDirection);
                rb.rb.AddForce((game.pikeman.transform.position - transform.position).normalized * 12f * Mathf.Clamp(rage, 1f, 3f));
            } else {
                TrackPikeman();
                if (!hasSpottedPlayer) {
                    // The mask excludes the Enemy and Gib layers, so they never block the ray. The
                    // player counts as spotted only if the first hit is tagged "Pikeman".
                    RaycastHit2D hit = Physics2D.Raycast(transform.position,
                    game.pikeman.transform.position - transform.position,
                    perceptionRadius,
                    ~((1 << LayerMask.NameToLayer("Enemy")) | (1 << LayerMask.NameToLayer("Gib"))));

                    hasSpottedPlayer = hit.transform != null && hit.transform.tag == "Pikeman";
                }

                if (hasSpottedPlayer) {
                    rb.rb.AddForce((game.pikeman.transform.position - transform.position).normalized * 6f);

                    // Sight is lost against a longer range than the one used for spotting. With
                    // radius 4, the player is spotted within 4 and lost beyond 5.
                    RaycastHit2D hit = Physics2D.Raycast(transform.position,
                    game.pikeman.transform.position - transform.position,
                    perceptionRadius * 1.25f,
                    ~((1 << LayerMask.NameToLayer("Enemy")) | (1 << LayerMask.NameToLayer("Gib"))));

                    if (hit.transform == null || hit.transform.tag != "Pikeman") {
                        hasSpottedPlayer = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only a hit that starts a new attack resets the timer and picks a spin direction.
    /// Round(Random.value) gives 0 or 1, which maps to -1 or 1. Every hit adds one to rage.
    /// </summary>
    public override void Damage(float amount) {
        base.Damage(amount);
        if (!isAttacking) {
            attackLength = 0;

            spinDirection = 2f * Mathf.Round(Random.value) - 1f;
        }

        isAttacking = true;
        rage++;
    }

    public void Stun() {
        isAttacking = false;
        attackLength = 0;
        rage = 0;
        spin = 0;
    }
    #endregion

    void TrackPikeman() {
        float dy = game.pikeman.transform.position.y - transform.position.y;
        float dx = game.pikeman.transform.position.x - transform.position.x;

        // The atan2 angle lies in -180..180 and eulerAngles.z in 0..360. Only differences at or
        // below -180 are wrapped: theta 90 with z 300 gives -210, which becomes 150. That sets the
        // angular velocity to 450.
        float theta = Mathf.Atan2(dy, dx) * Mathf.Rad2Deg;
        float diff = theta - transform.eulerAngles.z;
        if (diff <= -180f) {
            diff += 360;
        }

        rb.rb.angularVelocity = diff * 3;
    }
}
