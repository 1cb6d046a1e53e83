// A plain stand-in for the Unity engine, written for this game: camera, sprites, materials and assets, shown as text.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Camera : Component {
        public float orthographicSize = 5;

        /// <summary>
        /// Unlike Unity, assumes a fixed 1280 by 720 screen rather than the camera's pixel size.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - 640) * orthographicSize / 360, c.y + (p.y - 360) * orthographicSize / 360, c.z + p.z);
        }
    }

    public class Texture2D : Object {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object {
        public Texture2D texture;
    }

    public class Material : Object {
        internal readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
        /// <summary>
        /// Keeps only the texture's name, unlike Unity, which keeps the texture.
        /// </summary>
        public void SetTexture(string name, Texture2D value) => values[name] = value.name;
        public void SetFloat(string name, float value) => values[name] = value;
    }

    public class SpriteRenderer : Component {
        public Sprite sprite;
        public Color color = Color.white;
        Material own;
        public Material material => own ??= new Material();
        internal override string Describe() => $"sprite {sprite?.name} {string.Join(" ", material.values.Select(v => v.Key + "=" + v.Value))}".TrimEnd();
    }

    public class TextAsset : Object {
        public byte[] bytes { get; }
        public TextAsset(byte[] bytes) => this.bytes = bytes;
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame { }
}
