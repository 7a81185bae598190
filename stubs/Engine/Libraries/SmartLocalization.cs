// Stand-in for SmartLocalization: texts by key from Resources/Localization/<language>.txt (lines key=text) beside the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace SmartLocalization
{
    public class LanguageManager
    {
        static LanguageManager _instance;
        public static LanguageManager Instance { get { return _instance ?? (_instance = new LanguageManager()); } }
        Dictionary<string, string> _texts = new Dictionary<string, string>();
        LanguageManager() { ChangeLanguage("en"); }

        public void ChangeLanguage(string language)
        {
            var path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", language + ".txt");
            if (!File.Exists(path)) return;
            var texts = new Dictionary<string, string>();
            foreach (var line in File.ReadAllLines(path))
            {
                int i = line.IndexOf('=');
                if (i > 0) texts[line.Substring(0, i)] = line.Substring(i + 1);
            }
            _texts = texts;
        }

        public string GetTextValue(string key) { string text; return key != null && _texts.TryGetValue(key, out text) ? text : null; }
    }
}

namespace SmartLocalization.DynamicText { internal static class Marker { } }
