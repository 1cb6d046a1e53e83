// A plain stand-in for the Unity engine, written for this game: scenes are built by the builders that the start registers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static int? pending;

        public static void AddScene(int index, Action build) => builders[index] = build;

        public static void LoadScene(int index) => pending = index;

        internal static void LoadPending() {
            if (pending == null) return;
            int index = pending.Value;
            pending = null;
            foreach (GameObject go in Engine.objects.Where(o => o.transform.parent == null).ToList()) Object.Destroy(go);
            builders[index]();
        }
    }
}
