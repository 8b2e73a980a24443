// Stand-in for strange-ioc: mediation View, the MonoBehaviour that injects itself through its context.
using UnityEngine;
using strange.extensions.context.impl;

namespace strange.extensions.mediation.impl
{
    public class View : MonoBehaviour
    {
        // True once the context has injected this view.
        public bool registeredWithContext { get; set; }

        // Bubbles to the context: the current context's binder fills the [Inject] members.
        protected virtual void Awake()
        {
            registeredWithContext = false;
            bubbleToContext();
        }

        // A view that woke before any context was started tries again here.
        protected virtual void Start()
        {
            if (!registeredWithContext)
            {
                bubbleToContext();
            }
        }

        protected virtual void OnDestroy()
        {
        }

        protected void bubbleToContext()
        {
            MVCSContext context = MVCSContext.Current;
            if (context == null || context.injectionBinder == null)
            {
                return;
            }
            context.injectionBinder.InjectInto(this);
            registeredWithContext = true;
        }
    }
}
