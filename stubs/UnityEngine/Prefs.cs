// Stand-in for the Unity engine: PlayerPrefs, kept in a text file whose path the setting
// UNITY_PLAYERPREFS gives (default: unity-playerprefs.txt in the temp folder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string Path
        {
            get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-playerprefs.txt"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != Path)
                {
                    loadedFrom = Path;
                    values = new Dictionary<string, string>();
                    if (File.Exists(loadedFrom))
                        foreach (string line in File.ReadAllLines(loadedFrom))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
        /// <summary>
        /// A newline in the value becomes a space here, so the string reads back changed; Unity
        /// keeps it as set.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value.Replace("\n", " "); }

        public static void Save()
        {
            File.WriteAllLines(Path, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }
}
