using UnityEngine;

public class MaceEnemy : EnemyEntity {
    public float perceptionRadius = 4f;
    internal bool hasSpottedPlayer;
    internal bool isAttacking;
    private float random = 1f;

    private float salt;

    private float rage;

    private float attackLength;

    #region EnemyEntity Overrides
    public override void Impact(Collision2D c) {
        base.Impact(c);
        if (c.transform.tag == "Monster") {
            PierceableEntity collided = (PierceableEntity)game.enemies.GetChildByTransform(c.transform);

            if (collided.isLaunching && collided.health <= 0) {
                if (collided.rb.rb.velocity.magnitude > 0.1f) {
                    isAttacking = true;
                    salt = 3f;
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

                if (attackLength < 5) {
                    salt = Mathf.Clamp01(salt + Time.deltaTime);
                } else {
                    salt = Mathf.Clamp01(salt - Time.deltaTime);

                    rage = 1f + salt;

                    if (salt == 0) {
                        isAttacking = false;
                        rage = 0f;
                    }
                }

                rb.rb.AddTorque(5f * salt * Mathf.Clamp(rage, 1f, 2f) * random);
                rb.rb.AddForce(((Vector2)(game.pikeman.transform.position - transform.position).normalized * 12f * Mathf.Clamp(rage, 1f, 3f)));
            } else {
                TrackPikeman();
                if (!hasSpottedPlayer) {
                    RaycastHit2D hit = Physics2D.Raycast(transform.position,
                    game.pikeman.transform.position - transform.position,
                    perceptionRadius,
                    ~((1 << LayerMask.NameToLayer("Enemy")) | (1 << LayerMask.NameToLayer("Gib"))));

                    hasSpottedPlayer = hit.transform != null && hit.transform.tag == "Pikeman";
                }

                if (hasSpottedPlayer) {
                    rb.rb.AddForce((Vector2)(game.pikeman.transform.position - transform.position).normalized * 6f);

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

    public override void Damage(float amount) {
        base.Damage(amount);
        if (!isAttacking) {
            attackLength = 0;

            random = 2f * Mathf.Round(UnityEngine.Random.value) - 1f;
        }

        isAttacking = true;
        rage++;
    }

    public void Stun() {
        isAttacking = false;
        attackLength = 0;
        rage = 0;
        salt = 0;
    }
    #endregion

    void TrackPikeman() {
        float xl = game.pikeman.transform.position.y - transform.position.y;
        float yl = game.pikeman.transform.position.x - transform.position.x;

        float theta = Mathf.Atan2(xl, yl) * Mathf.Rad2Deg;
        float diff = theta - transform.eulerAngles.z;
        if (diff <= -180f) {
            diff += 360;
        }

        rb.rb.angularVelocity = diff * 3;
    }
}
