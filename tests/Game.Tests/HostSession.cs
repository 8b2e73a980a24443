using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Host;
using strange.extensions.context.impl;
using TabTale;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // The game booted through the host from a fresh data folder; commands as the host takes them.
    public sealed class HostSession : IDisposable
    {
        private readonly StringWriter m_Log = new StringWriter();
        public readonly string DataPath;
        public readonly GameHost Host;

        public HostSession(string dataPath = null, bool boot = true)
        {
            DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            ResetGameStatics();
            Host = new GameHost(DataPath, m_Log);
            if (boot)
                Host.Boot();
        }

        private static Dictionary<FieldInfo, object> s_Initial;

        // Each session starts as a fresh run of the game would: the game's static fields hold what the
        // process started them with (collections as copies of their first contents).
        private static void ResetGameStatics()
        {
            if (s_Initial == null)
            {
                s_Initial = new Dictionary<FieldInfo, object>();
                foreach (Type type in typeof(GameMainController).Assembly.GetTypes())
                {
                    if (type.ContainsGenericParameters)
                        continue;
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsLiteral && !f.IsInitOnly)
                            s_Initial[f] = Copy(f.GetValue(null));
                    }
                }
                return;
            }
            foreach (KeyValuePair<FieldInfo, object> p in s_Initial)
                p.Key.SetValue(null, Copy(p.Value));
        }

        private static object Copy(object value)
        {
            if (value is Array array)
                return array.Clone();
            if (value is IEnumerable && !(value is string))
                return Activator.CreateInstance(value.GetType(), value);
            return value;
        }

        // What the game's context hands out for T.
        public static T Get<T>()
        {
            return MVCSContext.Current.injectionBinder.GetInstance<T>();
        }

        // The test's own purchase: the billing stand-in marks the product paid.
        public static void Pay(GameProductID id)
        {
            ((BillingService)Get<IBillingService>()).SetPurchased(StoreData.Instance.GetProductKey(id));
        }

        public string Output
        {
            get { return m_Log.ToString(); }
        }

        // Runs command lines and returns what they printed.
        public string Run(params string[] lines)
        {
            int start = m_Log.GetStringBuilder().Length;
            foreach (string line in lines)
                Host.Execute(line);
            return m_Log.ToString().Substring(start);
        }

        public void Dispose()
        {
            Host.Quit();
        }
    }
}
