using UnityEngine;

namespace TabTale
{
    /// <summary>
    /// The strange-ioc module of the application: it owns the GameRoot, the view of the context.
    /// </summary>
    public class StrangeRoot
    {
        private GameRoot m_GameRoot;

        public GameRoot GameRoot
        {
            get { return m_GameRoot; }
        }

        /// <summary>
        /// Puts the GameRoot on the application object, which starts the context.
        /// </summary>
        public void Init(GameObject pHost)
        {
            m_GameRoot = pHost.GetComponent<GameRoot>();
            if (m_GameRoot == null)
            {
                m_GameRoot = pHost.AddComponent<GameRoot>();
            }
            m_GameRoot.StartContext();
        }
    }
}
