// Stand-in for the outside library AbFlexTrans: lists the languages of the *.lang files in the
// "lang" folder beside this assembly.
using System;
using System.Collections.Generic;
using System.IO;
using AbSettingsKeeper;

namespace AbFlexTrans
{
    public class LanguageManager
    {
        // Null until InitializeLanguageManager has run.
        public static LanguageManager Instance { get; private set; }

        // The stand-in keeps nothing in the settings, so the keeper is not used.
        public static void InitializeLanguageManager(SettingsKeeper sk)
        {
            Instance = new LanguageManager();
        }

        public IEnumerable<LanguageInfo> GetSupportedLanguages()
        {
            List<LanguageInfo> languages = new List<LanguageInfo>();
            string folder = Path.Combine(Path.GetDirectoryName(typeof(LanguageManager).Assembly.Location), "lang");
            if (Directory.Exists(folder))
            {
                string[] files = Directory.GetFiles(folder, "*.lang");
                Array.Sort(files);
                foreach (string file in files)
                {
                    languages.Add(AbFlexTrans.LoadFromFile(file));
                }
            }
            return languages;
        }
    }
}
