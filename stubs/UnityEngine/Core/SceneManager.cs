// Stand-in for the Unity engine: SceneManagement (scenes are built by the host's EngineLoop.SceneBuilder).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public struct Scene
    {
        internal string m_Name;
        internal int m_BuildIndex;

        public string name { get { return m_Name ?? ""; } }
        public string path { get { return m_Name == null ? "" : "Assets/Scenes/" + m_Name + ".unity"; } }
        public int buildIndex { get { return m_Name == null ? -1 : m_BuildIndex; } }
        public bool isLoaded { get { return m_Name != null; } }
        public int rootCount { get { return GetRootGameObjects().Length; } }

        public bool IsValid()
        {
            return m_Name != null;
        }

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in EngineLoop.s_Roots)
            {
                if (!go.m_IsPrefabRoot && !go.m_Destroyed && !go.m_DontDestroyOnLoad)
                    roots.Add(go);
            }
            return roots.ToArray();
        }

        public static bool operator ==(Scene lhs, Scene rhs) { return lhs.m_Name == rhs.m_Name; }
        public static bool operator !=(Scene lhs, Scene rhs) { return lhs.m_Name != rhs.m_Name; }
        public override bool Equals(object other) { return other is Scene && (Scene)other == this; }
        public override int GetHashCode() { return (m_Name ?? "").GetHashCode(); }
    }

    public static class SceneManager
    {
        static Scene s_Active;
        static string s_Pending;
        static LoadSceneMode s_PendingMode;
        static int s_PendingIndex;
        static AsyncOperation s_PendingOp;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCount { get { return s_Active.IsValid() ? 1 : 0; } }

        public static Scene GetActiveScene()
        {
            return s_Active;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Request(sceneBuildIndex.ToString(CultureInfo.InvariantCulture), sceneBuildIndex, LoadSceneMode.Single, null);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Request(sceneName, -1, mode, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            Request(sceneName, -1, mode, op);
            return op;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation();
            Request(sceneBuildIndex.ToString(CultureInfo.InvariantCulture), sceneBuildIndex, LoadSceneMode.Single, op);
            return op;
        }

        // During a frame the load happens at its end, as in Unity; between frames (the host) it happens at once.
        static void Request(string name, int index, LoadSceneMode mode, AsyncOperation op)
        {
            if (EngineLoop.s_InStep)
            {
                s_Pending = name;
                s_PendingIndex = index;
                s_PendingMode = mode;
                s_PendingOp = op;
                return;
            }
            Load(name, index, mode, op);
        }

        internal static void ProcessPending()
        {
            if (s_Pending == null)
                return;
            string name = s_Pending;
            s_Pending = null;
            Load(name, s_PendingIndex, s_PendingMode, s_PendingOp);
        }

        static void Load(string name, int index, LoadSceneMode mode, AsyncOperation op)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject root in EngineLoop.s_Roots.ToArray())
                {
                    if (!root.m_IsPrefabRoot && !root.m_DontDestroyOnLoad && !root.m_Destroyed)
                        Messages.DestroyGameObject(root);
                }
                Scene scene = new Scene();
                scene.m_Name = name;
                scene.m_BuildIndex = index;
                s_Active = scene;
                EngineLoop.s_LevelLoadTime = EngineLoop.s_Time;
            }
            bool wasSuspended = EngineLoop.s_SuspendActivation;
            EngineLoop.s_SuspendActivation = true;
            try
            {
                if (EngineLoop.SceneBuilder != null)
                    EngineLoop.SceneBuilder(name);
                else
                    Debug.LogError("Scene '" + name + "' couldn't be loaded: no EngineLoop.SceneBuilder.");
            }
            catch (Exception e)
            {
                Messages.LogException(e);
            }
            finally
            {
                EngineLoop.s_SuspendActivation = wasSuspended;
            }
            if (!wasSuspended)
            {
                foreach (GameObject root in EngineLoop.s_Roots.ToArray())
                {
                    if (!root.m_Destroyed && !root.m_IsPrefabRoot && root.activeInHierarchy)
                        Messages.Activate(root);
                }
            }
            try
            {
                if (sceneLoaded != null)
                    sceneLoaded(s_Active, mode);
            }
            catch (Exception e)
            {
                Messages.LogException(e);
            }
            if (op != null)
                op.Complete();
        }

        internal static void Clear()
        {
            s_Active = new Scene();
            s_Pending = null;
            s_PendingOp = null;
        }
    }
}
