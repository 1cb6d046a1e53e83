/*
 * Pike tip behaviour: collisions count only while the pikeman is charging and only against
 * transforms it reports as not yet hit. Each hit scales damage and knockback by the charge
 * multiplier and the incidence argument.
 */
using UnityEngine;

public class PikeHead : DefaultHead
{
    public override void Impact(Collision2D c)
    {
        if (game.pikeman.isCharging && !game.pikeman.HasHit(c.transform))
        {
            base.Impact(c);
        }
    }

    public override void HurtEnemy(PierceableEntity enemy, Collision2D c, float incidence)
    {
        float mult = game.pikeman.GetChargeMultiplier();
        // Base damage is 25; for example, multiplier 2 and incidence 0.5 give 25.
        float damage = 25f * mult * incidence;

        Rigidbody2D rb = enemy.rb.rb;

        // Ids other than these take no damage but are still recorded, pushed and checked for death
        // below.
        switch (enemy.id)
        {
            case "eye":
            case "big_eye":
                enemy.Damage(damage);
                break;

            case "mace":
                MaceEnemy maceEnemy = enemy as MaceEnemy;

                // A mace hit on a collider with a physics material deals full damage and stuns;
                // other colliders scale damage by the armor factor.
                if (c.collider.sharedMaterial != null)
                {
                    maceEnemy.Damage(damage);
                    maceEnemy.Stun();
                }

                else
                {
                    maceEnemy.Damage(damage * maceEnemy.GetArmor());
                }
                break;

            case "boss":
                BossEnemy boss = enemy as BossEnemy;

                // The boss test runs the other way round: full damage only on colliders without a
                // physics material.
                if (c.collider.sharedMaterial == null)
                {
                    boss.Damage(damage);
                }

                else
                {
                    boss.Damage(damage * boss.GetArmor());
                }
                break;
        }

        game.pikeman.Hit(enemy);

        // The impulse is proportional to mass, so the velocity change is 12 times the multiplier
        // along the head's right axis whatever the enemy weighs.
        rb.AddForce(transform.right * 12 * mult * enemy.rb.rb.mass, ForceMode2D.Impulse);

        if (enemy.health <= 0)
        {
            game.pikeman.pike.Attach(enemy);
        }
    }

    public override void HurtObstacle(ObstacleEntity obstacle, Collision2D c, float incidence)
    {
        float mult = game.pikeman.GetChargeMultiplier();

        Rigidbody2D rb = obstacle.rb.rb;

        float damage = 25f * mult * incidence;

        // Obstacles get a velocity change of 23 times the multiplier.
        rb.AddForce(transform.right * 23 * mult * rb.mass, ForceMode2D.Impulse);

        obstacle.Damage(damage);

        game.pikeman.Hit(obstacle);

        if (obstacle.health <= 0)
        {
            // Gibs burst from the first contact point with strength 0.75 times the multiplier.
            obstacle.gibContainer.Explode(c.contacts[0].point, mult * 0.75f);
        }
    }
}
