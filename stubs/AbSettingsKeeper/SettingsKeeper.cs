// Stand-in for the outside library AbSettingsKeeper: keeps an application's settings as
// key=value lines in <ApplicationData>/<appName>/<appName>.ini, read on construction and
// written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using AbSettingsKeeper.Managers;

namespace AbSettingsKeeper
{
    public class SettingsKeeper
    {
        // One lock for all keepers, since several may share the same file.
        private static readonly object _lock = new object();

        private readonly Dictionary<string, string> _entries = new Dictionary<string, string>();
        private readonly string _filePath;

        public SettingsKeeper(ManagerType type, string appName, bool b)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), appName);
            _filePath = Path.Combine(folder, appName + ".ini");
            lock (_lock)
            {
                if (File.Exists(_filePath))
                {
                    foreach (string line in File.ReadAllLines(_filePath, Encoding.UTF8))
                    {
                        int split = line.IndexOf('=');
                        if (split > 0)
                        {
                            _entries[Unescape(line.Substring(0, split))] = Unescape(line.Substring(split + 1));
                        }
                    }
                }
            }
        }

        public object GetEntry(string key)
        {
            lock (_lock)
            {
                string value;
                return _entries.TryGetValue(key, out value) ? value : null;
            }
        }

        public void SetEntry(string key, object value)
        {
            lock (_lock)
            {
                _entries[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
                List<string> lines = new List<string>();
                foreach (KeyValuePair<string, string> entry in _entries)
                {
                    lines.Add(Escape(entry.Key) + "=" + Escape(entry.Value));
                }
                Directory.CreateDirectory(Path.GetDirectoryName(_filePath));
                File.WriteAllLines(_filePath, lines, new UTF8Encoding(false));
            }
        }

        public T GetValue<T>(string key, T defaultValue)
        {
            object value = GetEntry(key);
            if (value == null)
            {
                return defaultValue;
            }
            try
            {
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public IEnumerable<SettingEntry> GetAllEntries()
        {
            lock (_lock)
            {
                List<SettingEntry> list = new List<SettingEntry>();
                foreach (KeyValuePair<string, string> entry in _entries)
                {
                    list.Add(new SettingEntry { Key = entry.Key, Value = entry.Value });
                }
                return list;
            }
        }

        // Also used for the .lang files, which escape their values the same way.
        public static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        public static string Unescape(string text)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\\' && i + 1 < text.Length)
                {
                    i++;
                    sb.Append(text[i] == 'n' ? '\n' : text[i] == 'r' ? '\r' : text[i]);
                }
                else
                {
                    sb.Append(text[i]);
                }
            }
            return sb.ToString();
        }
    }
}
