// A plain stand-in for the Unity engine, written for this game: the UI widgets and their events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {
    public class UnityEvent<T> {
        readonly List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> listener) => listeners.Add(listener);
        public void Invoke(T value) => listeners.ForEach(l => l(value));
    }
}

namespace UnityEngine.UI {
    public class Image : Component {
        public Color color = Color.white;
        internal override string Describe() => "color " + color;
    }

    public class Dropdown : Component {
        int current;
        public List<string> options = new List<string>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public int value {
            get => current;
            // Does not clamp to the option range, unlike Unity, which clamps the value before
            // comparing.
            set {
                if (value == current) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }

        public void AddOptions(List<string> labels) => options.AddRange(labels);
        /// <summary>
        /// Does nothing, unlike Unity, which closes the open option list.
        /// </summary>
        public void Hide() { }
        internal override string Describe() => $"value {current} options [{string.Join(", ", options)}]";
    }

    public class Toggle : Component {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn {
            get => on;
            set {
                if (value == on) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }

        internal override string Describe() => "on " + on;
    }
}
