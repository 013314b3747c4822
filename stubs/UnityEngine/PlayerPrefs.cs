// Stand-in for Unity's PlayerPrefs: ints and strings kept in prefs.json in the device's data folder.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath
        {
            get { return Path.Combine(Engine.DataPath, "prefs.json"); }
        }

        internal static void Reset()
        {
            values = null;
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null)
                    return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    JObject o = JObject.Parse(File.ReadAllText(FilePath));
                    foreach (KeyValuePair<string, JToken> p in o)
                    {
                        if (p.Value.Type == JTokenType.Integer)
                            values[p.Key] = (int)(long)p.Value;
                        else
                            values[p.Key] = (string)p.Value;
                    }
                }
                return values;
            }
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void Save()
        {
            if (values == null)
                return;
            JObject o = new JObject();
            foreach (KeyValuePair<string, object> p in values)
                o[p.Key] = JToken.FromObject(p.Value);
            Directory.CreateDirectory(Engine.DataPath);
            File.WriteAllText(FilePath, o.ToString(Formatting.Indented));
        }
    }
}
