namespace TimeManagerEngine
{
    using System.Collections.Generic;
    using System.IO;

    using UnityEngine;

    /// <summary>
    /// Serves the game's texts from StreamingAssets/Localization/strings.txt, read once on first
    /// use. Each line is a key, a tab and the text; "\n" in the text stands for a line break. A key
    /// that is not in the file is returned as it is.
    /// </summary>
    public static class LocalizationManager
    {
        private static Dictionary<string, string> strings;

        public static string GetLocalizedString(string key)
        {
            if (strings == null)
            {
                Load();
            }

            string value;
            if (key != null && strings.TryGetValue(key, out value))
            {
                return value;
            }

            return key;
        }

        /// <summary>
        /// True when the strings file holds the key, even if its text equals the key.
        /// </summary>
        public static bool HasKey(string key)
        {
            if (strings == null)
            {
                Load();
            }

            return key != null && strings.ContainsKey(key);
        }

        private static void Load()
        {
            strings = new Dictionary<string, string>();

            string filePath = Path.Combine(Application.streamingAssetsPath, "Localization/strings.txt");
            foreach (string line in File.ReadAllLines(filePath))
            {
                int tab = line.IndexOf('\t');
                if (tab <= 0)
                {
                    continue;
                }

                strings[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
            }
        }
    }
}
