/*
 * Turns a contact into a hit: Impact matches the other body among the game's enemies, else its
 * obstacles, and passes it to HurtEnemy or HurtObstacle, both empty hooks here.
 */
using UnityEngine;

public class DefaultHead : GameEntity {
    private void OnCollisionEnter2D(Collision2D c) {
        Impact(c);
    }

    public virtual void Impact(Collision2D c) {
        PierceableEntity enemy = game.enemies.GetChildByTransform(c.transform) as PierceableEntity;
        ObstacleEntity obstacle = game.obstacles.GetChildByTransform(c.transform) as ObstacleEntity;
        // Cosine between the head's facing and the direction to the other body, clamped to 0..1:
        // straight ahead gives 1, 60 degrees off gives 0.5, and sideways or behind gives 0.
        float incidence = Mathf.Clamp01(Vector2.Dot(transform.right, (c.transform.position - transform.position).normalized));

        if (enemy != null) {
            HurtEnemy(enemy, c, incidence);
        } else if (obstacle != null) {
            HurtObstacle(obstacle, c, incidence);
        }
    }

    public virtual void HurtEnemy(PierceableEntity enemy, Collision2D c, float incidence) {

    }

    public virtual void HurtObstacle(ObstacleEntity obstacle, Collision2D c, float incidence) {

    }
}
