// Stand-in for strange-ioc: Signal, Signal<T>, Signal<T,U>, Signal<T,U,V>.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
    // Listener list shared by every signal arity. Listeners run in the order they were added; a
    // listener is added once only. Dispatch walks a snapshot taken when it starts (like a C# event),
    // so listeners may add or remove listeners, themselves included, while a dispatch runs.
    public abstract class BaseSignal
    {
        private struct Entry
        {
            public Delegate Callback;
        }

        private readonly List<Entry> m_Listeners = new List<Entry>();

        protected void Add(Delegate callback)
        {
            if (callback == null || IndexOf(callback) >= 0)
            {
                return;
            }
            m_Listeners.Add(new Entry { Callback = callback });
        }

        protected void Remove(Delegate callback)
        {
            int index = IndexOf(callback);
            if (index >= 0)
            {
                m_Listeners.RemoveAt(index);
            }
        }

        // The listeners of one dispatch.
        protected Delegate[] TakeSnapshot()
        {
            Delegate[] result = new Delegate[m_Listeners.Count];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = m_Listeners[i].Callback;
            }
            return result;
        }

        private int IndexOf(Delegate callback)
        {
            for (int i = 0; i < m_Listeners.Count; i++)
            {
                if (m_Listeners[i].Callback.Equals(callback))
                {
                    return i;
                }
            }
            return -1;
        }
    }

    public class Signal : BaseSignal
    {
        public void AddListener(Action callback)
        {
            Add(callback);
        }

        public void RemoveListener(Action callback)
        {
            Remove(callback);
        }

        public void Dispatch()
        {
            foreach (Delegate listener in TakeSnapshot())
            {
                ((Action)listener)();
            }
        }
    }

    public class Signal<T> : BaseSignal
    {
        public void AddListener(Action<T> callback)
        {
            Add(callback);
        }

        public void RemoveListener(Action<T> callback)
        {
            Remove(callback);
        }

        public void Dispatch(T type1)
        {
            foreach (Delegate listener in TakeSnapshot())
            {
                ((Action<T>)listener)(type1);
            }
        }
    }

    public class Signal<T, U> : BaseSignal
    {
        public void AddListener(Action<T, U> callback)
        {
            Add(callback);
        }

        public void RemoveListener(Action<T, U> callback)
        {
            Remove(callback);
        }

        public void Dispatch(T type1, U type2)
        {
            foreach (Delegate listener in TakeSnapshot())
            {
                ((Action<T, U>)listener)(type1, type2);
            }
        }
    }

    public class Signal<T, U, V> : BaseSignal
    {
        public void AddListener(Action<T, U, V> callback)
        {
            Add(callback);
        }

        public void RemoveListener(Action<T, U, V> callback)
        {
            Remove(callback);
        }

        public void Dispatch(T type1, U type2, V type3)
        {
            foreach (Delegate listener in TakeSnapshot())
            {
                ((Action<T, U, V>)listener)(type1, type2, type3);
            }
        }
    }
}
