// A plain stand-in for the Unity engine, written for this game: a 2D transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : Component, IEnumerable {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal float localAngle;

        public Transform parent {
            get => parentTransform;
            set {
                Vector3 p = position;
                float a = angle;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                angle = a;
            }
        }

        internal float angle {
            get => localAngle + (parent == null ? 0 : parent.angle);
            set => localAngle = value - (parent == null ? 0 : parent.angle);
        }

        public Vector3 position {
            // Ignores parent scale, unlike Unity, whose world position also scales the local
            // position by the parents' scale.
            get => parent == null ? localPosition : parent.position + Turn(localPosition, parent.angle);
            set => localPosition = parent == null ? value : Turn(value - parent.position, -parent.angle);
        }

        public Vector3 eulerAngles {
            get => new Vector3(0, 0, ((angle % 360) + 360) % 360);
            // Ignores x and y, unlike Unity, which rotates about all three axes.
            set => angle = value.z;
        }

        public Quaternion rotation {
            get => new Quaternion(angle);
            set => angle = value.z;
        }

        public Vector3 right => Turn(new Vector3(1, 0), angle);
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        static Vector3 Turn(Vector3 v, float degrees) {
            double r = degrees * Math.PI / 180, cos = Math.Cos(r), sin = Math.Sin(r);
            return new Vector3((float)(v.x * cos - v.y * sin), (float)(v.x * sin + v.y * cos), v.z);
        }
    }
}
