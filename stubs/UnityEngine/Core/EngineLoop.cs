// Stand-in for the Unity engine: the player loop and the engine's object registry (host-facing, not Unity API).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 30f;

        internal static List<GameObject> s_Roots = new List<GameObject>();
        internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static List<Camera> s_Cameras = new List<Camera>();
        internal static List<Collider> s_Colliders = new List<Collider>();
        static List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();

        internal static int s_FrameCount;
        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static double s_LevelLoadTime;
        internal static float s_FrameDeltaTime = FrameTime;
        internal static float s_TimeScale = 1f;
        internal static bool s_InStep;
        internal static bool s_SuspendActivation;
        static string s_DataPath;

        public static event Action BeforeUpdate;
        public static event Action AfterUpdate;

        public static Func<string, Object> PrefabTable;
        public static Action<string> SceneBuilder;

        public static int FrameCount { get { return s_FrameCount; } }

        public static string DataPath
        {
            get
            {
                if (s_DataPath == null)
                    s_DataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");
                return s_DataPath;
            }
            set
            {
                PlayerPrefs.Unload();
                s_DataPath = value;
            }
        }

        // Every live GameObject (not prefab-marked, not destroyed), active or not, in hierarchy order.
        public static IEnumerable<GameObject> AllGameObjects
        {
            get
            {
                List<GameObject> list = new List<GameObject>();
                foreach (GameObject root in s_Roots.ToArray())
                {
                    if (!root.m_IsPrefabRoot && !root.m_Destroyed)
                        list.AddRange(Messages.CollectTree(root, true));
                }
                return list;
            }
        }

        // A prefab-marked tree gets no messages and is not found by Find, FindWithTag or FindObjectOfType.
        // Mark the root right after creating it, before adding components (they would get Awake otherwise).
        public static void MarkPrefab(GameObject go)
        {
            go.m_IsPrefabRoot = true;
            foreach (GameObject g in Messages.CollectTree(go, true))
            {
                foreach (Component c in g.m_Components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        mb.m_OnEnableCalled = false;
                        Coroutines.Stop(mb, x => true);
                    }
                }
            }
        }

        public static void Step()
        {
            if (s_InStep)
            {
                Debug.LogError("EngineLoop.Step called during a frame.");
                return;
            }
            s_InStep = true;
            try
            {
                s_FrameCount++;
                // Unlike Unity, deltaTime here is not measured from real frame time: it is always
                // FrameTime times timeScale. Each Step is therefore one fixed 1/30 s frame, and
                // unscaled time also advances by exactly FrameTime.
                s_FrameDeltaTime = FrameTime * s_TimeScale;
                s_Time += s_FrameDeltaTime;
                s_UnscaledTime += FrameTime;

                for (int pass = 0; pass < 10 && RunStarts(); pass++)
                {
                }
                Raise(BeforeUpdate);
                CallAll("Update");
                Raise(AfterUpdate);
                Coroutines.Process(false);
                CallAll("LateUpdate");
                Coroutines.Process(true);
                ProcessDestroys();
                s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
                SceneManagement.SceneManager.ProcessPending();
            }
            finally
            {
                s_InStep = false;
            }
        }

        public static void Run(float seconds)
        {
            int steps = (int)Math.Ceiling(seconds / FrameTime - 0.001);
            for (int i = 0; i < steps; i++)
                Step();
        }

        // Destroys every object and clears the engine's state (time, input, coroutines, caches).
        public static void Reset()
        {
            PlayerPrefs.Unload();
            foreach (GameObject root in s_Roots.ToArray())
            {
                if (!root.m_IsPrefabRoot)
                    Messages.DestroyGameObject(root);
            }
            foreach (GameObject root in s_Roots.ToArray())
                Messages.DestroyGameObject(root);
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_Cameras.Clear();
            s_Colliders.Clear();
            s_PendingDestroy.Clear();
            Coroutines.Clear();
            s_FrameCount = 0;
            s_Time = 0.0;
            s_UnscaledTime = 0.0;
            s_LevelLoadTime = 0.0;
            s_TimeScale = 1f;
            s_FrameDeltaTime = FrameTime;
            s_InStep = false;
            s_SuspendActivation = false;
            InputSim.Clear();
            Resources.Clear();
            SceneManagement.SceneManager.Clear();
        }

        static void Raise(Action handlers)
        {
            if (handlers == null)
                return;
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try
                {
                    ((Action)d)();
                }
                catch (Exception e)
                {
                    Messages.LogException(e);
                }
            }
        }

        static bool RunStarts()
        {
            bool any = false;
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started || !mb.m_OnEnableCalled || mb.m_Destroyed)
                    continue;
                mb.m_Started = true;
                any = true;
                Messages.Call(mb, "Start");
            }
            return any;
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.m_OnEnableCalled && !mb.m_Destroyed)
                    Messages.Call(mb, message);
            }
        }

        internal static bool IsPrefabTree(GameObject go)
        {
            Transform t = go.m_Transform;
            while (t.m_Parent != null)
                t = t.m_Parent;
            return t.m_GameObject.m_IsPrefabRoot;
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour)
                s_Behaviours.Add((MonoBehaviour)c);
            else if (c is Camera)
                s_Cameras.Add((Camera)c);
            else if (c is Collider)
                s_Colliders.Add((Collider)c);
        }

        internal static void Unregister(Component c)
        {
            if (c is Camera)
                s_Cameras.RemoveAll(x => ReferenceEquals(x, c));
            else if (c is Collider)
                s_Colliders.RemoveAll(x => ReferenceEquals(x, c));
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, double>(obj, s_Time + Math.Max(0f, delay)));
        }

        static void ProcessDestroys()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<Object> due = new List<Object>();
                s_PendingDestroy.RemoveAll(p =>
                {
                    if (p.Key.m_Destroyed)
                        return true;
                    if (s_Time < p.Value - 1e-5)
                        return false;
                    due.Add(p.Key);
                    return true;
                });
                if (due.Count == 0)
                    return;
                foreach (Object o in due)
                    DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj))
                return;
            if (obj is GameObject)
                Messages.DestroyGameObject((GameObject)obj);
            else if (obj is Component)
                Messages.DestroyComponent((Component)obj);
            else
                obj.m_Destroyed = true;
        }
    }
}
