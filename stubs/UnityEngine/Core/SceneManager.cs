// Stand-in for the Unity engine: SceneManagement (scenes are built by the host's EngineLoop.SceneBuilder).
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static string s_Pending;

        // During a frame the load happens at its end, as in Unity; between frames (the host) it happens at once.
        public static void LoadScene(string sceneName)
        {
            // The other path, a load within the LoadScene call itself, is unlike Unity, which
            // never loads the scene inside that call.
            if (EngineLoop.s_InStep)
            {
                s_Pending = sceneName;
                return;
            }
            Load(sceneName);
        }

        internal static void ProcessPending()
        {
            if (s_Pending == null)
                return;
            string name = s_Pending;
            s_Pending = null;
            Load(name);
        }

        static void Load(string name)
        {
            foreach (GameObject root in EngineLoop.s_Roots.ToArray())
            {
                if (!root.m_IsPrefabRoot && !root.m_DontDestroyOnLoad && !root.m_Destroyed)
                    Messages.DestroyGameObject(root);
            }
            EngineLoop.s_LevelLoadTime = EngineLoop.s_Time;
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
        }

        internal static void Clear()
        {
            s_Pending = null;
        }
    }
}
