// A plain stand-in for the Unity engine, written for this game: objects, components, cloning and Unity's fake null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    /// <summary>
    /// Instantiate copies the whole GameObject tree and every public field, and points any
    /// reference into the copied tree at its copy; Unity serializes instead, so it also copies
    /// private [SerializeField] fields and gives lists their own copies, whereas lists stay shared
    /// here.
    /// </summary>
    public class Object {
        public string name { get; set; }
        internal bool destroyed;

        public static bool operator ==(Object a, Object b) {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object {
            var map = new Dictionary<Object, Object>();
            Copy(Owner(original), null, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform))) {
                foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
                    object value = f.GetValue(pair.Key);
                    f.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out Object copy) ? copy : value);
                }
            }
            return (T)map[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            T clone = Instantiate(original);
            Owner(clone).transform.position = position;
            Owner(clone).transform.rotation = rotation;
            return clone;
        }

        public static T FindObjectOfType<T>() where T : Object => Engine.Active<T>().FirstOrDefault();

        static GameObject Owner(Object o) => o as GameObject ?? ((Component)o).gameObject;

        static void Copy(GameObject original, Transform parent, Dictionary<Object, Object> map) {
            // The clone keeps the original name, where Unity appends "(Clone)".
            var clone = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            clone.SetActive(original.activeSelf);
            clone.transform.parent = parent;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localAngle = original.transform.localAngle;
            clone.transform.localScale = original.transform.localScale;
            map[original] = clone;
            map[original.transform] = clone.transform;
            foreach (Component c in original.components.Where(c => !(c is Transform))) {
                map[c] = clone.Add(c.GetType());
            }
            foreach (Transform child in original.transform) {
                Copy(child.gameObject, clone.transform, map);
            }
        }

        /// <summary>
        /// Destruction takes effect at once, while Unity destroys at the end of the current frame.
        /// </summary>
        public static void Destroy(Object o) {
            if (o is Component c) {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            var go = (GameObject)o;
            foreach (Transform child in go.transform.children.ToList()) {
                Destroy(child.gameObject);
            }
            go.transform.parent = null;
            go.destroyed = true;
            go.components.ForEach(x => x.destroyed = true);
            Engine.objects.Remove(go);
        }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name) {
            this.name = name;
            transform = (Transform)Add(typeof(Transform));
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        internal Component Add(Type type) {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public Component AddComponent(Type type) {
            foreach (RequireComponentAttribute r in type.GetCustomAttributes<RequireComponentAttribute>(true)) {
                foreach (Type t in r.types.Where(t => components.All(c => !t.IsInstanceOfType(c)))) {
                    AddComponent(t);
                }
            }
            return Add(type);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        internal virtual string Describe() => null;
    }

    public class MonoBehaviour : Component {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public static void print(object message) => Console.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponentAttribute : Attribute {
        internal readonly Type[] types;
        public RequireComponentAttribute(params Type[] types) => this.types = types;
    }
}
