using UnityEngine;
using strange.extensions.mediation.impl;

namespace TabTale
{
    /// <summary>
    /// Base of the game's views. strange's View injects in Awake through the current context; the
    /// view then registers its listeners once (AddListeners) and removes them once when destroyed.
    /// Awake runs parent before children, so a parent's listeners are in place before its
    /// children's.
    /// </summary>
    public class GameView : View
    {
        [System.NonSerialized]
        private bool m_Registered;

        protected GameMainController m_MainCtrl
        {
            get { return GameMainController.Instance; }
        }

        protected override void Awake()
        {
            base.Awake();
            if (!registeredWithContext)
            {
                Debug.LogWarning(GetType().Name + " woke with no context; nothing was injected");
            }
            Register();
        }

        protected override void Start()
        {
            base.Start();
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected override void OnDestroy()
        {
            if (m_Registered)
            {
                m_Registered = false;
                OnUnRegister();
            }
            base.OnDestroy();
        }

        protected virtual void OnRegister()
        {
            AddListeners();
        }

        protected virtual void OnUnRegister()
        {
            RemoveListeners();
        }

        protected virtual void AddListeners()
        {
        }

        protected virtual void RemoveListeners()
        {
        }

        private void Register()
        {
            if (m_Registered)
            {
                return;
            }
            m_Registered = true;
            OnRegister();
        }
    }
}
