// Stand-in for the Unity engine's device services: saved settings, vibration, the app's links and screenshots.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Kept in PlayerPrefs.txt in the working folder, so a second run reads what the first saved.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly string path = Path.GetFullPath("PlayerPrefs.txt");
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            string[] pair = line.Split('=');
                            values[pair[0]] = int.Parse(pair[1]);
                        }
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Every SetInt and DeleteAll rewrites the file at once, whereas Unity writes
            // PlayerPrefs on quit or on PlayerPrefs.Save.
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(path, lines);
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("Handheld vibrates");
        }
    }

    public static class Application
    {
        public static string identifier
        {
            // A fixed value here; Unity reports the app's configured identifier.
            get { return "com.DefaultCompany.Game"; }
        }

        public static void OpenURL(string url)
        {
            // Only logs the link; nothing opens.
            Debug.Log("Opens " + url);
        }
    }

    /// <summary>
    /// There is no renderer, so a screenshot is a blank one-pixel PNG.
    /// </summary>
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename, int superSize)
        {
            File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII="));
            Debug.Log("Screenshot saved to " + filename);
        }
    }
}
