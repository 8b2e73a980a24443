// Stand-in for Unity: UnityEngine.Events UnityEvent and UnityAction (runtime listeners only).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        private List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Listeners = new List<UnityAction>(m_Listeners) { call };
        }

        public void Invoke()
        {
            foreach (UnityAction call in m_Listeners)
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_Listeners)
            {
                call(arg0);
            }
        }
    }
}
