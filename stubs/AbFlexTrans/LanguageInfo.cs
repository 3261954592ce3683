// Stand-in for the outside library AbFlexTrans: one language, its culture name, display name
// and texts by key. Two languages with the same culture name are equal.
using System;
using System.Collections.Generic;

namespace AbFlexTrans
{
    public class LanguageInfo
    {
        public Dictionary<string, string> Entries { get; } = new Dictionary<string, string>();

        public string LanguageCultureName { get; set; }

        public string Name { get; set; }

        public string GetEntry(string key)
        {
            string value;
            return Entries.TryGetValue(key, out value) ? value : null;
        }

        public override string ToString()
        {
            return Name ?? LanguageCultureName;
        }

        public override bool Equals(object obj)
        {
            LanguageInfo other = obj as LanguageInfo;
            return other != null && string.Equals(LanguageCultureName, other.LanguageCultureName, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return LanguageCultureName == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(LanguageCultureName);
        }
    }
}
