// Stand-in for Unity: UnityEngine.Events UnityEvent and UnityAction (runtime listeners only).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        /// <summary>
        /// Unity's UnityEvent also has RemoveListener and RemoveAllListeners; this stub does not.
        /// </summary>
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
}
