/*
 * Mace head whose damage comes from the pikeman's angular velocity and charge time. It knocks
 * targets back with impulses capped at 1.25 for enemies and 1.4 for obstacles, and passes enemy
 * hits on to DefaultHead. Once the topper's durability reaches 0, damage falls to 1%.
 */
using UnityEngine;

public class MaceHead : DefaultHead {
    public override void HurtEnemy(PierceableEntity enemy, Collision2D c, float incidence) {
        float chargeTime = game.pikeman.GetChargeTime();
        // With angular velocity 500, charge multiplier 1, charge time 0.5 and armor 0.75, damage
        // is (200 + 5) * 0.75 = 153.75.
        float damage =  ((Mathf.Abs(game.pikeman.rb.rb.angularVelocity * 0.4f) * game.pikeman.GetChargeMultiplier()) + chargeTime * 10) * enemy.GetArmor();

        enemy.rb.rb.AddForce((enemy.transform.position - transform.position).normalized * Mathf.Clamp(Mathf.Abs(game.pikeman.rb.rb.angularVelocity / 400) + chargeTime,  0f, 1.25f), ForceMode2D.Impulse);

        if (enemy.health > 0) {
            // Dividing by the armor factor removes it again, so the topper decays by the unarmored
            // amount, 205 in that example. It decays only if the enemy was alive before this hit.
            game.pikeman.pike.topper.Decay(damage / enemy.GetArmor());
        }

        enemy.Damage(damage * GetBaseDamageMultiplier());

        base.HurtEnemy(enemy, c, incidence);
    }

    public override void HurtObstacle(ObstacleEntity obstacle, Collision2D c, float incidence) {
        float chargeTime = game.pikeman.GetChargeTime();
        float damage = (Mathf.Abs(game.pikeman.rb.rb.angularVelocity * 0.6f) * game.pikeman.GetChargeMultiplier()) + chargeTime * 10;

        obstacle.rb.rb.AddForce((obstacle.transform.position - transform.position).normalized * Mathf.Clamp(Mathf.Abs(game.pikeman.rb.rb.angularVelocity / 360) + chargeTime, 0f, 1.4f), ForceMode2D.Impulse);
        obstacle.Damage(damage * GetBaseDamageMultiplier());

        // Gibs explode from the first contact point with strength clamp01(|w|/360) * 0.7 plus the
        // charge time.
        if (obstacle.health <= 0) {
            obstacle.gibContainer.Explode(c.contacts[0].point, Mathf.Clamp01(Mathf.Abs(game.pikeman.rb.rb.angularVelocity / 360)) * 0.7f + chargeTime);
        }
    }

    float GetBaseDamageMultiplier() {
        return game.pikeman.pike.topper.durability > 0 ? 1f : 0.01f;
    }
}
