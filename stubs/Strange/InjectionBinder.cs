// Stand-in for strange-ioc: the injection binder (strange.extensions.injector.api / .impl).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace strange.extensions.injector.api
{
    public interface ICrossContextInjectionBinder
    {
        IInjectionBinding Bind<T>();
        T GetInstance<T>();
        void InjectInto(object target);
    }

    public interface IInjectionBinding
    {
        IInjectionBinding To<T>();
        IInjectionBinding ToValue(object value);
        IInjectionBinding ToSingleton();
    }
}

namespace strange.extensions.injector.impl
{
    using strange.extensions.injector.api;

    public class InjectionBinding : IInjectionBinding
    {
        internal Type key { get; private set; }
        internal Type concrete { get; private set; }
        internal object value { get; private set; }
        internal bool isSingleton { get; private set; }
        internal bool isValue { get; private set; }
        internal bool valueInjected;

        internal InjectionBinding(Type pKey)
        {
            key = pKey;
            concrete = pKey;
        }

        public IInjectionBinding To<T>()
        {
            concrete = typeof(T);
            return this;
        }

        public IInjectionBinding ToValue(object pValue)
        {
            value = pValue;
            isValue = true;
            valueInjected = false;
            if (pValue != null)
            {
                concrete = pValue.GetType();
            }
            return this;
        }

        public IInjectionBinding ToSingleton()
        {
            isSingleton = true;
            return this;
        }

        internal void SetSingletonInstance(object instance)
        {
            value = instance;
            isValue = true;
            valueInjected = true;
        }
    }

    // Binds types to values, singletons or plain types and fills [Inject] members.
    // Bind<T>() replaces an earlier binding of T. A value (null too) is handed out as it is, and
    // injected once, the first time; a singleton is made on first request and injected; a plain
    // binding makes a new, injected instance on every request. Engine objects are never made here.
    public class InjectionBinder : ICrossContextInjectionBinder
    {
        private struct InjectionPoint
        {
            public string Name;
            public Type MemberType;
            public Action<object, object> Setter;
        }

        private static readonly Dictionary<Type, InjectionPoint[]> s_PointCache = new Dictionary<Type, InjectionPoint[]>();

        private readonly Dictionary<Type, InjectionBinding> m_Bindings = new Dictionary<Type, InjectionBinding>();

        public IInjectionBinding Bind<T>()
        {
            InjectionBinding binding = new InjectionBinding(typeof(T));
            m_Bindings[typeof(T)] = binding;
            return binding;
        }

        private InjectionBinding GetBinding(Type key)
        {
            InjectionBinding binding;
            m_Bindings.TryGetValue(key, out binding);
            return binding;
        }

        public T GetInstance<T>()
        {
            object instance = GetInstance(typeof(T));
            return instance is T ? (T)instance : default(T);
        }

        public object GetInstance(Type key)
        {
            InjectionBinding binding = GetBinding(key);
            if (binding == null)
            {
                // An unbound type only logs a warning and gives null here, where strange-ioc
                // throws an InjectionException.
                Debug.LogWarning("InjectionBinder: no binding for " + key.FullName);
                return null;
            }
            return Resolve(binding);
        }

        public void InjectInto(object target)
        {
            if (target == null)
            {
                return;
            }
            foreach (InjectionPoint point in GetInjectionPoints(target.GetType()))
            {
                InjectionBinding binding = GetBinding(point.MemberType);
                if (binding == null)
                {
                    // An [Inject] member whose type has no binding is left as it is, where
                    // strange-ioc throws an InjectionException.
                    Debug.LogWarning("InjectionBinder: no binding for " + point.MemberType.FullName
                        + " (" + target.GetType().Name + "." + point.Name + ")");
                    continue;
                }
                object instance = Resolve(binding);
                if (instance != null || !point.MemberType.IsValueType)
                {
                    point.Setter(target, instance);
                }
            }
        }

        private object Resolve(InjectionBinding binding)
        {
            if (binding.isValue)
            {
                if (binding.value != null && !binding.valueInjected)
                {
                    binding.valueInjected = true;
                    InjectInto(binding.value);
                }
                return binding.value;
            }
            Type concrete = binding.concrete;
            if (concrete.IsAbstract || concrete.IsInterface)
            {
                Debug.LogError("InjectionBinder: " + binding.key.FullName + " is bound to nothing that can be made");
                return null;
            }
            if (typeof(UnityEngine.Object).IsAssignableFrom(concrete))
            {
                Debug.LogError("InjectionBinder: " + concrete.FullName + " is an engine object; bind a live one with ToValue");
                return null;
            }
            // Only a parameterless constructor, private ones included, is used, and no
            // [PostConstruct] method runs. Strange-ioc can instead choose a constructor and inject
            // its arguments, and it calls [PostConstruct] methods after injection.
            object instance = Activator.CreateInstance(concrete, true);
            if (binding.isSingleton)
            {
                // Stored before its own injection so that bindings which point back at it resolve.
                binding.SetSingletonInstance(instance);
            }
            InjectInto(instance);
            return instance;
        }

        private static InjectionPoint[] GetInjectionPoints(Type type)
        {
            InjectionPoint[] points;
            if (s_PointCache.TryGetValue(type, out points))
            {
                return points;
            }
            List<InjectionPoint> list = new List<InjectionPoint>();
            HashSet<string> seen = new HashSet<string>();
            // NonPublic lets private and protected [Inject] members be filled here, where
            // strange-ioc rejects a non-public injection setter with an exception.
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (PropertyInfo property in t.GetProperties(flags))
                {
                    if (!property.IsDefined(typeof(InjectAttribute), true) || !seen.Add(property.Name))
                    {
                        continue;
                    }
                    MethodInfo setter = property.GetSetMethod(true);
                    if (setter == null)
                    {
                        Debug.LogWarning("InjectionBinder: [Inject] property without setter " + t.Name + "." + property.Name);
                        continue;
                    }
                    PropertyInfo p = property;
                    list.Add(new InjectionPoint
                    {
                        Name = p.Name,
                        MemberType = p.PropertyType,
                        Setter = (o, v) => p.SetValue(o, v)
                    });
                }
                foreach (FieldInfo field in t.GetFields(flags))
                {
                    if (!field.IsDefined(typeof(InjectAttribute), true) || !seen.Add(field.Name))
                    {
                        continue;
                    }
                    FieldInfo f = field;
                    list.Add(new InjectionPoint
                    {
                        Name = f.Name,
                        MemberType = f.FieldType,
                        Setter = (o, v) => f.SetValue(o, v)
                    });
                }
            }
            points = list.ToArray();
            s_PointCache[type] = points;
            return points;
        }
    }
}
