// Stand-in for LitJson additions the code expects beyond package LitJson 0.19.0: [JsonIgnore] and JsonMapper.ToJson(object, bool).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace LitJson
{
    // Keeps a public property or field out of JsonMapper's output.
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class JsonIgnoreAttribute : Attribute
    {
    }

    public static class JsonMapperExtensions
    {
        extension(JsonMapper)
        {
            // ToJson with LitJson's pretty printer switched on or off.
            public static string ToJson(object obj, bool prettyPrint)
            {
                JsonIgnoreExporters.Ensure();
                JsonWriter writer = new JsonWriter();
                writer.PrettyPrint = prettyPrint;
                JsonMapper.ToJson(obj, writer);
                return writer.ToString();
            }
        }
    }

    // LitJson 0.19.0 has no ignore attribute, but it takes custom exporters per type. Every type
    // with a [JsonIgnore] member, in any assembly that uses this one, gets an exporter that writes
    // what JsonMapper would write (public properties, then public fields) minus those members.
    internal static class JsonIgnoreExporters
    {
        private static readonly object s_Lock = new object();
        private static readonly HashSet<Type> s_Registered = new HashSet<Type>();
        private static bool s_Started;

#pragma warning disable CA2255
        [ModuleInitializer]
        internal static void Init()
        {
            Ensure();
        }
#pragma warning restore CA2255

        public static void Ensure()
        {
            lock (s_Lock)
            {
                if (s_Started)
                {
                    return;
                }
                s_Started = true;
                AppDomain.CurrentDomain.AssemblyLoad += (sender, args) => Scan(args.LoadedAssembly);
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Scan(assembly);
                }
            }
        }

        private static void Scan(Assembly assembly)
        {
            try
            {
                if (assembly.IsDynamic || !UsesThisAssembly(assembly))
                {
                    return;
                }
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type type in types)
                {
                    if (type != null && !type.ContainsGenericParameters && HasIgnoredMember(type))
                    {
                        Register(type);
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("JsonIgnore: could not scan " + assembly.GetName().Name + ": " + e.Message);
            }
        }

        private static bool UsesThisAssembly(Assembly assembly)
        {
            Assembly self = typeof(JsonIgnoreAttribute).Assembly;
            if (assembly == self)
            {
                return true;
            }
            string name = self.GetName().Name;
            foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
            {
                if (reference.Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool HasIgnoredMember(Type type)
        {
            foreach (PropertyInfo property in type.GetProperties())
            {
                if (property.IsDefined(typeof(JsonIgnoreAttribute), true))
                {
                    return true;
                }
            }
            foreach (FieldInfo field in type.GetFields())
            {
                if (field.IsDefined(typeof(JsonIgnoreAttribute), true))
                {
                    return true;
                }
            }
            return false;
        }

        private static void Register(Type type)
        {
            lock (s_Lock)
            {
                if (!s_Registered.Add(type))
                {
                    return;
                }
            }
            typeof(JsonIgnoreExporters)
                .GetMethod(nameof(RegisterFor), BindingFlags.NonPublic | BindingFlags.Static)
                .MakeGenericMethod(type)
                .Invoke(null, null);
        }

        private static void RegisterFor<T>()
        {
            JsonMapper.RegisterExporter<T>((obj, writer) => Write(obj, writer));
        }

        private static void Write(object obj, JsonWriter writer)
        {
            Type type = obj.GetType();
            writer.WriteObjectStart();
            foreach (PropertyInfo property in type.GetProperties())
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0
                    || property.IsDefined(typeof(JsonIgnoreAttribute), true))
                {
                    continue;
                }
                writer.WritePropertyName(property.Name);
                JsonMapper.ToJson(property.GetValue(obj, null), writer);
            }
            foreach (FieldInfo field in type.GetFields())
            {
                if (field.IsDefined(typeof(JsonIgnoreAttribute), true))
                {
                    continue;
                }
                writer.WritePropertyName(field.Name);
                JsonMapper.ToJson(field.GetValue(obj), writer);
            }
            writer.WriteObjectEnd();
        }
    }
}
