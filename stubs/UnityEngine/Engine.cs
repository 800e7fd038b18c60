// A stand-in for the Unity engine's Debug and Resources: not Unity, only what RaltaRix and
// its callers use.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public static class Debug {
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public static class Resources {
        /// <summary>
        /// Stands for the game's Resources folders: each object under its path. Unity lacks it.
        /// </summary>
        public static readonly Dictionary<string, Object> files = new Dictionary<string, Object>();

        public static Object Load(string path) { return files.TryGetValue(path, out var found) ? found : null; }
    }
}
