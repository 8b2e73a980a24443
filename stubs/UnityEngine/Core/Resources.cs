// Stand-in for the Unity engine: Resources (the host's prefab table first, else a blank placeholder).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static Dictionary<(string, Type), Object> s_Placeholders = new Dictionary<(string, Type), Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            Object found = EngineLoop.PrefabTable != null ? EngineLoop.PrefabTable(path) : null;
            if (found != null)
            {
                if (type.IsInstanceOfType(found))
                    return found;
                GameObject go = found as GameObject;
                if (go != null && typeof(Component).IsAssignableFrom(type))
                {
                    Component c = go.GetComponent(type);
                    if (c != null)
                        return c;
                }
            }
            // A path with no asset in the prefab table gives a cached blank placeholder in this
            // stub, unlike Unity, which returns null.
            Object placeholder;
            if (!s_Placeholders.TryGetValue((path, type), out placeholder) || placeholder == null)
            {
                placeholder = MakePlaceholder(path, type);
                s_Placeholders[(path, type)] = placeholder;
            }
            return placeholder;
        }

        /// <summary>
        /// Does nothing in this stub; Unity frees the given asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        /// <summary>
        /// Does nothing and returns no operation in this stub; Unity unloads unreferenced assets
        /// and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }

        internal static void Clear()
        {
            s_Placeholders.Clear();
        }

        // Missing art: a blank object of the type asked, named after the last part of the path.
        static Object MakePlaceholder(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name);
                EngineLoop.MarkPrefab(go);
                if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                    return go.AddComponent(type);
                return go;
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
                return WhiteTexture(name);
            if (type == typeof(Sprite))
            {
                Sprite s = Sprite.Create(WhiteTexture(name), new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
                s.name = name;
                return s;
            }
            if (type.IsAbstract)
                return null;
            Object o = (Object)Cloner.CreateInstance(type);
            o.name = name;
            return o;
        }

        static Texture2D WhiteTexture(string name)
        {
            Texture2D t = new Texture2D(4, 4);
            Color32[] pixels = new Color32[16];
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = new Color32(255, 255, 255, 255);
            t.SetPixels32(pixels);
            t.Apply();
            t.name = name;
            return t;
        }
    }
}
