using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    // Small helpers that the scene and prefab tables build their object trees with.
    public static class Build
    {
        // A prefab root, marked before any component is added so that nothing wakes in it.
        public static GameObject Prefab(string name, bool ui = false)
        {
            GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            EngineLoop.MarkPrefab(go);
            return go;
        }

        // A full-screen popup root that keeps touches off the scene under it.
        public static GameObject Popup(string name)
        {
            GameObject root = Prefab(name, true);
            ((RectTransform)root.transform).sizeDelta = new Vector2(1366, 768);
            root.AddComponent<Image>();
            return root;
        }

        // A white texture of that size (the engine's blank placeholder is only 4 x 4).
        public static Texture2D Blank(string name, int size)
        {
            Texture2D t = new Texture2D(size, size);
            t.name = name;
            Color32[] px = new Color32[size * size];
            for (int i = 0; i < px.Length; i++)
                px[i] = new Color32(255, 255, 255, 255);
            t.SetPixels32(px);
            t.Apply();
            return t;
        }

        // A child (parented before its components, so it wakes with its root).
        public static GameObject Go(string name, Transform parent, params Type[] components)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent, false);
            foreach (Type t in components)
                go.AddComponent(t);
            return go;
        }

        public static GameObject Go(string name, GameObject parent, params Type[] components)
        {
            return Go(name, parent != null ? parent.transform : null, components);
        }

        public static GameObject Go(string name, GameObject parent, Vector3 localPosition, params Type[] components)
        {
            GameObject go = Go(name, parent, components);
            go.transform.localPosition = localPosition;
            return go;
        }

        // A UI child with a RectTransform at (x, y) from the parent's centre, size w x h, and an Image that
        // takes touches.
        public static GameObject Ui(string name, GameObject parent, float x = 0, float y = 0, float w = 100, float h = 100, params Type[] components)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null)
                go.transform.SetParent(parent.transform, false);
            RectTransform rt = (RectTransform)go.transform;
            rt.sizeDelta = new Vector2(w, h);
            rt.anchoredPosition = new Vector2(x, y);
            go.AddComponent<Image>();
            foreach (Type t in components)
                go.AddComponent(t);
            return go;
        }

        public static T Ui<T>(string name, GameObject parent, float x = 0, float y = 0, float w = 100, float h = 100) where T : Component
        {
            return Ui(name, parent, x, y, w, h, typeof(T)).GetComponent<T>();
        }

        // A button of the game with its id.
        public static T Button<T>(string name, GameObject parent, GameButtonID id, float x = 0, float y = 0, float w = 100, float h = 100) where T : CCButton
        {
            T b = Ui<T>(name, parent, x, y, w, h);
            Set(b, "m_ButtonID", id);
            return b;
        }

        public static Text Label(string name, GameObject parent, float x = 0, float y = 0)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            ((RectTransform)go.transform).anchoredPosition = new Vector2(x, y);
            Text t = go.AddComponent<Text>();
            t.raycastTarget = false;
            return t;
        }

        // A screen-space canvas drawn by the camera, 1366 x 768 units.
        public static GameObject Canvas(string name, GameObject parent, Camera camera, int order = 0)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null)
                go.transform.SetParent(parent.transform, false);
            Canvas c = go.AddComponent<Canvas>();
            c.renderMode = camera != null ? RenderMode.ScreenSpaceCamera : RenderMode.ScreenSpaceOverlay;
            c.worldCamera = camera;
            c.sortingOrder = order;
            ((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            return go;
        }

        // The UI camera of a scene with its canvas and the popup root.
        public static GameObject UICamera(out GameObject canvas)
        {
            GameObject go = Go("Camera_UI", (Transform)null, typeof(Camera));
            go.tag = "UICamera";
            go.transform.position = new Vector3(0, 0, -100);
            Camera cam = go.GetComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = 3.84f;
            cam.depth = 10;
            canvas = Canvas("Canvas", go, cam);
            GameObject popups = new GameObject("PopupRoot", typeof(RectTransform));
            popups.transform.SetParent(Canvas("PopupCanvas", go, cam, 100).transform, false);
            return go;
        }

        // The 3-D camera, looking along +Z at the characters.
        public static Camera MainCamera(Vector3 position, bool touches = false)
        {
            GameObject go = Go("Main Camera", (Transform)null, typeof(Camera));
            go.tag = "MainCamera";
            go.transform.position = position;
            Camera cam = go.GetComponent<Camera>();
            cam.fieldOfView = 30;
            if (touches)
                go.AddComponent<PhysicsRaycaster>();
            return cam;
        }

        // Sets a field or property by name, public or not, on the type or a base of it.
        public static void Set(object target, string member, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(member, flags);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
                PropertyInfo p = t.GetProperty(member, flags);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(target, value);
                    return;
                }
            }
            throw new ArgumentException(target.GetType().Name + " has no member " + member);
        }

        // A legacy Animation with the named clips, so that Play(name) finds them.
        public static Animation Clips(GameObject go, params string[] clips)
        {
            Animation a = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
            a.playAutomatically = false;
            foreach (string c in clips)
            {
                AnimationClip clip = new AnimationClip();
                clip.name = c;
                if (a.clip == null)
                    a.clip = clip;
                else
                    a.AddClip(clip, c);
            }
            return a;
        }
    }
}
