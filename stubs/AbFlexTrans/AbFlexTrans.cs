// Stand-in for the outside library AbFlexTrans: reads and writes a .lang file. UTF-8 text:
// "#culture=<name>", "#name=<display name>", then one "Key=Value" per line, with a backslash
// in values written \\, a newline \n and a carriage return \r.
using System.Collections.Generic;
using System.IO;
using System.Text;
using AbSettingsKeeper;

namespace AbFlexTrans
{
    public static class AbFlexTrans
    {
        public static LanguageInfo LoadFromFile(string path)
        {
            LanguageInfo info = new LanguageInfo();
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                if (line.StartsWith("#culture="))
                {
                    info.LanguageCultureName = SettingsKeeper.Unescape(line.Substring("#culture=".Length));
                }
                else if (line.StartsWith("#name="))
                {
                    info.Name = SettingsKeeper.Unescape(line.Substring("#name=".Length));
                }
                else if (line.Length > 0 && !line.StartsWith("#"))
                {
                    int split = line.IndexOf('=');
                    if (split > 0)
                    {
                        info.Entries[line.Substring(0, split)] = SettingsKeeper.Unescape(line.Substring(split + 1));
                    }
                }
            }
            return info;
        }

        public static void WriteToFile(LanguageInfo info, string path)
        {
            List<string> lines = new List<string>();
            lines.Add("#culture=" + SettingsKeeper.Escape(info.LanguageCultureName ?? ""));
            lines.Add("#name=" + SettingsKeeper.Escape(info.Name ?? ""));
            foreach (KeyValuePair<string, string> entry in info.Entries)
            {
                lines.Add(entry.Key + "=" + SettingsKeeper.Escape(entry.Value ?? ""));
            }
            File.WriteAllLines(path, lines, new UTF8Encoding(false));
        }
    }
}
