// Stand-in for the SmartLocalization plug-in: a key/value table a language, read from
// Languages/CODE.txt (key=value lines) that ships with the game; English until ChangeLanguage.
using System;
using System.Collections.Generic;
using System.IO;

namespace SmartLocalization
{
    public class LanguageManager
    {
        static LanguageManager instance;
        Dictionary<string, string> table = new Dictionary<string, string>();

        public static LanguageManager Instance
        {
            get { return instance ?? (instance = new LanguageManager()); }
        }

        LanguageManager()
        {
            ChangeLanguage("en");
        }

        public void ChangeLanguage(string languageCode)
        {
            table.Clear();
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Languages", languageCode + ".txt")))
            {
                string[] pair = line.Split('=', 2);
                if (pair.Length == 2)
                    table[pair[0]] = pair[1];
            }
        }

        public string GetTextValue(string key)
        {
            string value;
            table.TryGetValue(key, out value);
            return value;
        }
    }
}
