// Stand-in for the Unity engine: PlayerPrefs (a real file under EngineLoop.DataPath, written on Save).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's PlayerPrefs, this stub offers no SetFloat, GetFloat, HasKey or DeleteKey, and
    /// no GetString overload without a default, although Load does read 'f' entries as floats.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static bool s_Dirty;

        static string FilePath { get { return Path.Combine(EngineLoop.DataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null)
                    Load();
                return s_Values;
            }
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void DeleteAll()
        {
            Values.Clear();
            s_Dirty = true;
        }

        public static void Save()
        {
            if (s_Values == null)
                return;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in s_Values)
            {
                char type = pair.Value is int ? 'i' : pair.Value is float ? 'f' : 's';
                string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture)
                    : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            Directory.CreateDirectory(EngineLoop.DataPath);
            File.WriteAllText(FilePath, sb.ToString());
            s_Dirty = false;
        }

        // Saves pending changes and forgets the cache, so the next access reads the file again.
        internal static void Unload()
        {
            if (s_Values != null && s_Dirty)
                Save();
            s_Values = null;
            s_Dirty = false;
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            s_Dirty = true;
        }

        static void Load()
        {
            s_Values = new Dictionary<string, object>();
            s_Dirty = false;
            if (!File.Exists(FilePath))
                return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3 || parts[0].Length != 1)
                    continue;
                string key = Unescape(parts[1]);
                string value = Unescape(parts[2]);
                switch (parts[0][0])
                {
                    case 'i':
                        s_Values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case 'f':
                        s_Values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    default:
                        s_Values[key] = value;
                        break;
                }
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
