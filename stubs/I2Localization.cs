// Stand-in for I2 Localization (I2.Loc): LocalizationManager reads the project's terms from
// <AppContext.BaseDirectory>/Localization/Terms.csv, a plain CSV with the header "Key,<code>,<code>..."
// and one line per term (no quoting). The current language starts as "en"; only a code that has a
// column can be chosen, and choosing one raises OnLocalizeEvent.
using System;
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public delegate void OnLocalizeCallback();

        public static event OnLocalizeCallback OnLocalizeEvent;

        private static string currentLanguageCode = "en";
        private static string[] codes;
        private static Dictionary<string, string[]> terms;

        public static string CurrentLanguageCode
        {
            get { return currentLanguageCode; }
            set
            {
                Load();
                if (Array.IndexOf(codes, value, 1) > 0)
                {
                    currentLanguageCode = value;
                    OnLocalizeEvent?.Invoke();
                }
            }
        }

        public static bool TryGetTermTranslation(string Term, out string Translation)
        {
            Load();
            int column = Array.IndexOf(codes, currentLanguageCode, 1);
            if (terms.TryGetValue(Term, out string[] row) && column > 0 && column < row.Length && row[column] != "")
            {
                Translation = row[column];
                return true;
            }
            Translation = null;
            return false;
        }

        private static void Load()
        {
            if (terms != null)
            {
                return;
            }
            string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Localization", "Terms.csv"));
            codes = lines[0].Split(',');
            terms = new Dictionary<string, string[]>();
            for (int i = 1; i < lines.Length; i++)
            {
                string[] row = lines[i].Split(',');
                if (row[0] != "")
                {
                    terms[row[0]] = row;
                }
            }
        }
    }
}
