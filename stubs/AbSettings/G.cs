// Stand-in for the outside library AbSettings: the program's global services: settings keeper,
// log file, current language, install date and folders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using AbFlexTrans;
using AbSettingsKeeper;
using AbSettingsKeeper.Managers;

namespace AbSettings
{
    public static class G
    {
        private static readonly object _lock = new object();
        private static SettingsKeeper _sk;
        private static LanguageInfo _language;

        public static event EventHandler CurrentLanguageChanged;

        public static GSettings S { get; } = new GSettings { AppName = "MovieCut" };

        public static SettingsKeeper Sk
        {
            get
            {
                lock (_lock)
                {
                    if (_sk == null)
                    {
                        _sk = new SettingsKeeper(ManagerType.INI, S.AppName, true);
                    }
                    return _sk;
                }
            }
        }

        // The log lies in the folder the settings window opens as its logs folder.
        public static void log(string message)
        {
            try
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Abelssoft", "moviecut");
                lock (_lock)
                {
                    Directory.CreateDirectory(folder);
                    File.AppendAllText(Path.Combine(folder, "moviecut.log"),
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " " + message + Environment.NewLine);
                }
            }
            catch (Exception)
            {
                // Logging must never break the program.
            }
        }

        public static IEnumerable<LanguageInfo> GetLanguages()
        {
            if (LanguageManager.Instance == null)
            {
                LanguageManager.InitializeLanguageManager(Sk);
            }
            return LanguageManager.Instance.GetSupportedLanguages();
        }

        public static LanguageInfo Language
        {
            get
            {
                lock (_lock)
                {
                    if (_language == null)
                    {
                        List<LanguageInfo> languages = GetLanguages().ToList();
                        string stored = Convert.ToString(Sk.GetEntry("Language"));
                        string uiCulture = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                        _language = Find(languages, stored) ?? Find(languages, uiCulture) ?? Find(languages, "en") ?? languages.FirstOrDefault();
                        LanguageFactory.Current = _language;
                    }
                    return _language;
                }
            }
            set
            {
                lock (_lock)
                {
                    _language = value;
                    if (value != null)
                    {
                        Sk.SetEntry("Language", value.LanguageCultureName);
                    }
                    LanguageFactory.Current = value;
                }
                CurrentLanguageChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        public static string Affiliate
        {
            get
            {
                object value = Sk.GetEntry("Affiliate");
                return value == null ? "" : value.ToString();
            }
        }

        public static DateTime FirstInstallDateTime
        {
            get
            {
                lock (_lock)
                {
                    DateTime date;
                    object stored = Sk.GetEntry("FirstInstallDateTime");
                    if (stored == null || !DateTime.TryParseExact(stored.ToString(), "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date))
                    {
                        date = DateTime.Now;
                        Sk.SetEntry("FirstInstallDateTime", date.ToString("o", CultureInfo.InvariantCulture));
                    }
                    return date;
                }
            }
        }

        public static string GetAppDirectory()
        {
            Assembly assembly = Assembly.GetEntryAssembly() ?? typeof(G).Assembly;
            return Path.GetDirectoryName(assembly.Location);
        }

        public static string GetLocalAppDataPath()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), S.AppName) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(path);
            return path;
        }

        public static string GetLocalAppDataLangPath()
        {
            string path = GetLocalAppDataPath() + "lang" + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(path);
            return path;
        }

        // Matches the whole culture name or its language part ("de" finds "de-DE").
        private static LanguageInfo Find(List<LanguageInfo> languages, string culture)
        {
            if (string.IsNullOrEmpty(culture))
            {
                return null;
            }
            return languages.FirstOrDefault(l => l.LanguageCultureName != null
                && (string.Equals(l.LanguageCultureName, culture, StringComparison.OrdinalIgnoreCase)
                    || l.LanguageCultureName.StartsWith(culture + "-", StringComparison.OrdinalIgnoreCase)));
        }
    }
}
