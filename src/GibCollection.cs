/*
 * Pushes each Gib child away from point with an impulse of size force; a gib exactly on point gets
 * no push.
 */
using UnityEngine;

public class GibCollection : Entity {
    public void Explode(Vector2 point, float force) {
        foreach (Entity child in children) {
            Gib gib = child as Gib;
            if (gib != null) {
                gib.rb.rb.AddForce(((Vector2)gib.transform.position - point).normalized * force, ForceMode2D.Impulse);
            }
        }
    }
}
