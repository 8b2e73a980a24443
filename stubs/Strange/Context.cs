// Stand-in for strange-ioc: the context (strange.extensions.context.api / .impl) that owns the injection binder.
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;

namespace strange.extensions.context.api
{
    public interface IContext
    {
    }
}

namespace strange.extensions.context.impl
{
    // Start() makes this the current context (the one Views bubble to), then runs
    // mapBindings and postBindings.
    public class MVCSContext : IContext
    {
        public static MVCSContext Current;

        public ICrossContextInjectionBinder injectionBinder { get; set; }

        public MVCSContext()
        {
            injectionBinder = new InjectionBinder();
        }

        public MVCSContext(MonoBehaviour view) : this()
        {
        }

        public virtual MVCSContext Start()
        {
            Current = this;
            mapBindings();
            postBindings();
            return this;
        }

        protected virtual void mapBindings()
        {
        }

        protected virtual void postBindings()
        {
        }
    }
}
