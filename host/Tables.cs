using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
    // Marks a method that builds a scene's object tree: static void M().
    [AttributeUsage(AttributeTargets.Method)]
    public class SceneAttribute : Attribute
    {
        public readonly string Name;
        public SceneAttribute(string name) { Name = name; }
    }

    // Marks a method that builds a prefab: static GameObject M(string name) (or another asset such
    // as a Texture2D). A name ending in '*' serves every name with that start.
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class PrefabAttribute : Attribute
    {
        public readonly string Name;
        public PrefabAttribute(string name) { Name = name; }
    }

    // The scene and prefab tables: the plainest object trees that the code loads by name.
    public static class Tables
    {
        private static Dictionary<string, MethodInfo> s_Scenes;
        private static List<KeyValuePair<string, MethodInfo>> s_Prefabs;
        private static readonly Dictionary<string, GameObject> s_Built = new Dictionary<string, GameObject>();

        private static void Scan()
        {
            if (s_Scenes != null)
                return;
            s_Scenes = new Dictionary<string, MethodInfo>();
            s_Prefabs = new List<KeyValuePair<string, MethodInfo>>();
            foreach (Type type in typeof(Tables).Assembly.GetTypes())
            {
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    foreach (SceneAttribute s in m.GetCustomAttributes<SceneAttribute>())
                        s_Scenes[s.Name] = m;
                    foreach (PrefabAttribute p in m.GetCustomAttributes<PrefabAttribute>())
                        s_Prefabs.Add(new KeyValuePair<string, MethodInfo>(p.Name, m));
                }
            }
        }

        public static void BuildScene(string name)
        {
            Scan();
            MethodInfo m;
            if (s_Scenes.TryGetValue(name, out m))
                m.Invoke(null, null);
            else
                Debug.LogError("Host: no scene named " + name);
        }

        // Resources.Load asks here first; null lets the engine give a blank placeholder.
        public static UnityEngine.Object Prefab(string name)
        {
            Scan();
            GameObject go;
            if (s_Built.TryGetValue(name, out go) && go != null)
                return go;
            foreach (KeyValuePair<string, MethodInfo> p in s_Prefabs)
            {
                bool match = p.Key.EndsWith("*") ? name.StartsWith(p.Key.Substring(0, p.Key.Length - 1)) : name == p.Key;
                if (!match)
                    continue;
                UnityEngine.Object asset = (UnityEngine.Object)p.Value.Invoke(null, new object[] { name });
                if (asset == null)
                    continue;
                go = asset as GameObject;
                if (go == null)
                    return asset; // an asset such as a texture, made anew for each load
                go.name = name.Substring(name.LastIndexOf('/') + 1);
                EngineLoop.MarkPrefab(go);
                s_Built[name] = go;
                return go;
            }
            return null;
        }

        public static void Clear()
        {
            s_Built.Clear();
        }
    }
}
