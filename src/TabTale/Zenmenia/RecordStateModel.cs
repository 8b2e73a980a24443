/*
 * Keeps one JSON object of saved values in memory, read lazily from a file under Unity's
 * persistent data path and rewritten in full after every SetData. Every getter goes through Get,
 * which calls Load, so the first access of any kind reads the file; the typed getters then convert
 * whatever JSON type is stored into the type asked for. Load reads again only when the computed
 * path differs from the one last read. Save writes m_Data, so it relies on Load having run first,
 * as SetData makes sure.
 */
using System.Globalization;
using System.IO;
using LitJson;
using UnityEngine;

namespace TabTale.Zenmenia
{
    /// <summary>
    /// The game's saved key/value record (guide steps, face morph choices, outfits, album times):
    /// a JSON object in persistentDataPath/DB/game.db, written on every change. A missing key reads
    /// as false, 0 or "".
    /// </summary>
    public class RecordStateModel
    {
        private const string DBFolder = "DB";
        private const string DBFile = "game.db";

        /// <summary>
        /// The cached record; null until the first Load.
        /// </summary>
        private JsonData m_Data;
        /// <summary>
        /// The path m_Data came from; Load compares it with the current path to decide whether the
        /// cache still holds.
        /// </summary>
        private string m_LoadedPath;

        /// <summary>
        /// Numbers are true when non-zero; strings go through bool.TryParse, which ignores case, so
        /// "TRUE" is true and "yes" is false; any other JSON type is false.
        /// </summary>
        public bool GetBool(string key)
        {
            JsonData value = Get(key);
            if (value == null)
            {
                return false;
            }
            if (value.IsBoolean)
            {
                return (bool)value;
            }
            if (value.IsInt)
            {
                return (int)value != 0;
            }
            if (value.IsLong)
            {
                return (long)value != 0;
            }
            bool result;
            return value.IsString && bool.TryParse((string)value, out result) && result;
        }

        /// <summary>
        /// Doubles truncate toward zero (2.9 gives 2, -2.9 gives -2), bools give 1 or 0, and
        /// strings parse with the invariant culture, so "42" gives 42 and "4.2" gives 0.
        /// </summary>
        public int GetInt(string key)
        {
            JsonData value = Get(key);
            if (value == null)
            {
                return 0;
            }
            if (value.IsInt)
            {
                return (int)value;
            }
            if (value.IsLong)
            {
                return (int)(long)value;
            }
            if (value.IsDouble)
            {
                return (int)(double)value;
            }
            if (value.IsBoolean)
            {
                return (bool)value ? 1 : 0;
            }
            int result;
            if (value.IsString && int.TryParse((string)value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return 0;
        }

        public string GetString(string key)
        {
            JsonData value = Get(key);
            if (value == null)
            {
                return string.Empty;
            }
            if (value.IsString)
            {
                return (string)value;
            }
            return value.ToString();
        }

        /// <summary>
        /// Keeps a bool, int or string (anything else as its text) and saves the record.
        /// </summary>
        public void SetData(string key, object value)
        {
            // With an empty key nothing changes and no file is written.
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            JsonData data = Load();
            // Null deletes the key, so later reads fall back to false, 0 or an empty string.
            if (value == null)
            {
                ((System.Collections.IDictionary)data).Remove(key);
            }
            else if (value is bool)
            {
                data[key] = (bool)value;
            }
            else if (value is int)
            {
                data[key] = (int)value;
            }
            else if (value is long)
            {
                data[key] = (long)value;
            }
            else if (value is float || value is double)
            {
                // Float and double are both kept as double in the JSON.
                data[key] = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            else
            {
                data[key] = System.Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            // Writes the whole record on each call, so several calls in a row each rewrite the
            // file.
            Save();
        }

        private JsonData Get(string key)
        {
            JsonData data = Load();
            // An empty key reads as missing, like a key that was never set.
            if (string.IsNullOrEmpty(key) || !data.ContainsKey(key))
            {
                return null;
            }
            return data[key];
        }

        private static string GetPath()
        {
            return Application.persistentDataPath + "/" + DBFolder + "/" + DBFile;
        }

        /// <summary>
        /// The record of the current data folder, read from its file the first time.
        /// </summary>
        private JsonData Load()
        {
            string path = GetPath();
            // A changed persistentDataPath makes Load drop the cached record and read the file at
            // the new path.
            if (m_Data != null && m_LoadedPath == path)
            {
                return m_Data;
            }
            m_LoadedPath = path;
            m_Data = null;
            if (File.Exists(path))
            {
                try
                {
                    JsonData read = JsonMapper.ToObject(File.ReadAllText(path));
                    // A file that parses but is not a JSON object, such as an array, is ignored
                    // and the record starts empty.
                    if (read != null && read.IsObject)
                    {
                        m_Data = read;
                    }
                }
                catch (JsonException e)
                {
                    // Bad JSON is logged and the record starts empty.
                    Debug.LogError("RecordStateModel: unreadable " + path + ": " + e.Message);
                }
            }
            if (m_Data == null)
            {
                m_Data = new JsonData();
                // Marks the new JsonData as an object so keys can be added and it serializes as
                // {}.
                m_Data.SetJsonType(JsonType.Object);
            }
            return m_Data;
        }

        private void Save()
        {
            string path = GetPath();
            // Creates the DB folder on the first save; this does nothing if the folder already
            // exists.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, m_Data.ToJson());
        }
    }
}
