// Stand-in for the Unity engine: message dispatch by name (Awake, OnEnable, Start, ...) and activation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags kFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

        // The method of that name with at most maxParams parameters, on the most-derived type that declares it
        // (any visibility), stopping at the engine's own base classes.
        internal static MethodInfo FindMethod(Type type, string name, int maxParams)
        {
            var key = (type, name, maxParams);
            MethodInfo found;
            if (s_Cache.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                MethodInfo best = null;
                foreach (MethodInfo m in t.GetMethods(kFlags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                        continue;
                    int n = m.GetParameters().Length;
                    if (n > maxParams)
                        continue;
                    if (best == null || n > best.GetParameters().Length)
                        best = m;
                }
                if (best != null)
                {
                    found = best;
                    break;
                }
            }
            s_Cache[key] = found;
            return found;
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }

        // Logs an exception from game code as an error, without the reflection frames that called it.
        internal static void LogException(Exception e)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string line in e.ToString().Split('\n'))
            {
                string l = line.TrimEnd('\r');
                if (l.Contains(" System.Reflection.") || l.Contains(" InvokeStub_") || l.Contains(" UnityEngine.Messages.") || l.Contains(" UnityEngine.Coroutines."))
                    continue;
                if (sb.Length > 0)
                    sb.Append('\n');
                sb.Append(l);
            }
            // Unity reports an exception thrown from a message with the log type Exception, but
            // this stub logs the filtered text through Debug.LogError, so it arrives as an
            // ordinary error message.
            Debug.LogError(sb.ToString());
        }

        internal static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            if (m == null)
                return;
            object result = Invoke(mb, m, null);
            IEnumerator routine = result as IEnumerator;
            // Here, any message that returns an IEnumerator runs as a coroutine, including Awake.
            // Unity's scripting reference states that Awake cannot act as a coroutine.
            if (routine != null && Object.IsAlive(mb) && mb.m_GameObject.activeInHierarchy)
                Coroutines.Start(mb, routine, null);
        }

        // The object and its descendants, parent first (only those active in the hierarchy unless includeInactive).
        internal static List<GameObject> CollectTree(GameObject root, bool includeInactive)
        {
            List<GameObject> list = new List<GameObject>();
            if (includeInactive || root.activeInHierarchy)
                Collect(root.m_Transform, list, includeInactive);
            return list;
        }

        static void Collect(Transform t, List<GameObject> list, bool includeInactive)
        {
            if (t.m_GameObject.m_Destroyed)
                return;
            list.Add(t.m_GameObject);
            foreach (Transform child in t.m_Children)
            {
                if (includeInactive || child.m_GameObject.m_ActiveSelf)
                    Collect(child, list, includeInactive);
            }
        }

        // Awake and OnEnable for everything under go that is active in the hierarchy and has not had them.
        internal static void Activate(GameObject go)
        {
            if (EngineLoop.s_SuspendActivation || EngineLoop.IsPrefabTree(go))
                return;
            foreach (GameObject g in CollectTree(go, false))
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                        ActivateBehaviour(mb);
                }
            }
        }

        internal static void ActivateBehaviour(MonoBehaviour mb)
        {
            if (EngineLoop.s_SuspendActivation || mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy || EngineLoop.IsPrefabTree(mb.m_GameObject))
                return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            if (!mb.m_Disabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_OnEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        // OnDisable for the objects that just left the active hierarchy; their coroutines stop.
        internal static void Deactivate(List<GameObject> objects)
        {
            foreach (GameObject g in objects)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null)
                        continue;
                    Coroutines.Stop(mb, x => true);
                    if (mb.m_OnEnableCalled)
                    {
                        mb.m_OnEnableCalled = false;
                        Call(mb, "OnDisable");
                    }
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.m_Disabled)
            {
                if (mb.m_OnEnableCalled)
                {
                    mb.m_OnEnableCalled = false;
                    Call(mb, "OnDisable");
                }
            }
            else if (mb.m_GameObject != null)
            {
                ActivateBehaviour(mb);
            }
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed)
                return;
            List<GameObject> all = CollectTree(go, true);
            if (!EngineLoop.IsPrefabTree(go))
            {
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && mb.m_OnEnableCalled)
                        {
                            mb.m_OnEnableCalled = false;
                            Call(mb, "OnDisable");
                        }
                    }
                }
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && mb.m_Awoken && !mb.m_Destroyed)
                            Call(mb, "OnDestroy");
                    }
                }
            }
            if (go.m_Destroyed)
                return;
            go.m_Transform.Detach();
            foreach (GameObject g in all)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components)
                    Forget(c);
            }
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed)
                return;
            if (c is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !EngineLoop.IsPrefabTree(mb.m_GameObject))
            {
                if (mb.m_OnEnableCalled)
                {
                    mb.m_OnEnableCalled = false;
                    Call(mb, "OnDisable");
                }
                if (mb.m_Awoken && !mb.m_Destroyed)
                    Call(mb, "OnDestroy");
            }
            if (c.m_Destroyed)
                return;
            c.m_GameObject.m_Components.RemoveAll(x => ReferenceEquals(x, c));
            Forget(c);
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            EngineLoop.Unregister(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Coroutines.Stop(mb, x => true);
            }
        }
    }
}
