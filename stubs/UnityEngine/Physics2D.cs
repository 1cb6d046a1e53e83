// A plain stand-in for the Unity engine, written for this game: circle colliders and bodies without gravity or collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    /// <summary>
    /// Only OnCollisionEnter2D is sent, once when two circles start to overlap, with none of
    /// Unity's Stay or Exit messages; PhysicsMaterial2D holds no friction or bounciness.
    /// </summary>
    public enum ForceMode2D { Force, Impulse }

    public class PhysicsMaterial2D : Object { }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
        public float drag;
        public bool simulated = true;
        Vector2 force;
        float torque;

        public void AddForce(Vector2 value, ForceMode2D mode = ForceMode2D.Force) {
            if (mode == ForceMode2D.Impulse) velocity += value / mass;
            else force += value;
        }

        public void AddTorque(float value) => torque += value;

        internal void Step(float dt) {
            velocity = (velocity + force / mass * dt) / (1 + drag * dt);
            angularVelocity += torque / mass * dt * Mathf.Rad2Deg;
            force = Vector2.zero;
            torque = 0;
            transform.position += (Vector3)(velocity * dt);
            transform.angle += angularVelocity * dt;
        }
    }

    public class Collider2D : Component {
        public float radius = 0.5f;
        public PhysicsMaterial2D sharedMaterial;

        internal Rigidbody2D body {
            get {
                for (Transform t = transform; t != null; t = t.parent) {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal Transform owner => body?.transform ?? transform;
        internal bool Holds(Vector2 point) => (point - (Vector2)transform.position).magnitude <= radius;
    }

    public struct ContactPoint2D {
        public Vector2 point;
    }

    public class Collision2D {
        public Collider2D collider;
        public Transform transform;
        public ContactPoint2D[] contacts;
    }

    public struct RaycastHit2D {
        public Transform transform;
    }

    public static class LayerMask {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        /// <summary>
        /// An unknown name is added as a new layer and returns its index, where Unity returns -1.
        /// </summary>
        public static int NameToLayer(string name) {
            if (!names.Contains(name)) names.Add(name);
            return names.IndexOf(name);
        }
    }

    public static class Physics2D {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders(int layerMask = ~0) => Engine.Active<Collider2D>().Where(c => (c.body == null || c.body.simulated) && (layerMask & (1 << c.gameObject.layer)) != 0).ToList();

        internal static void Step() {
            foreach (Rigidbody2D rb in Engine.Active<Rigidbody2D>().Where(rb => rb.simulated)) rb.Step(Time.deltaTime);
            List<Collider2D> all = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++) {
                for (int j = i + 1; j < all.Count; j++) {
                    Collider2D a = all[i], b = all[j];
                    Vector2 d = b.transform.position - a.transform.position;
                    if ((a.body != null || b.body != null) && a.body != b.body && d.magnitude < a.radius + b.radius) now.Add((a, b));
                }
            }
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList()) {
                Vector2 point = a.transform.position + (b.transform.position - a.transform.position) * (a.radius / (a.radius + b.radius));
                Send(a, b, point);
                Send(b, a, point);
            }
            touching = now;
        }

        static void Send(Collider2D self, Collider2D other, Vector2 point) {
            var c = new Collision2D { collider = other, transform = other.owner, contacts = new[] { new ContactPoint2D { point = point } } };
            foreach (GameObject go in new[] { self.gameObject, self.owner.gameObject }.Distinct()) {
                foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>()) Engine.Send(m, "OnCollisionEnter2D", c);
            }
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
            Vector2 dir = direction.normalized;
            float best = float.MaxValue;
            var hit = new RaycastHit2D();
            foreach (Collider2D c in Colliders(layerMask)) {
                Vector2 m = origin - (Vector2)c.transform.position;
                float b = Vector2.Dot(m, dir), e = Vector2.Dot(m, m) - c.radius * c.radius, disc = b * b - e;
                float t = e <= 0 ? 0 : b > 0 || disc < 0 ? float.MaxValue : -b - (float)Math.Sqrt(disc);
                if (t <= distance && t < best) {
                    best = t;
                    hit.transform = c.owner;
                }
            }
            // A miss leaves transform null; Unity's RaycastHit2D also converts to false in an if,
            // which this struct cannot.
            return hit;
        }

        public static int OverlapPointNonAlloc(Vector2 point, Collider2D[] results, int layerMask) {
            Collider2D[] found = Colliders(layerMask).Where(c => c.Holds(point)).Take(results.Length).ToArray();
            found.CopyTo(results, 0);
            return found.Length;
        }
    }
}
