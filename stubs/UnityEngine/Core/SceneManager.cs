// Stand-in for the Unity engine: SceneManagement (scenes are built by the host's EngineLoop.SceneBuilder).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
    }

    public struct Scene
    {
        internal string m_Name;
        internal int m_BuildIndex;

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

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Request(sceneName, -1, mode, null);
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
