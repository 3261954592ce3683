// Stand-in for the outside library AbGui: the converter that formats bound texts with the
// program's language type. The program only tells it that type; no XAML of the program uses
// the converter, so it holds just that setting (and names no WPF type, so the language class
// also loads where WPF is missing).
using System;

namespace AbGui.Converters
{
    public class StringToLocalizedStringFormatConverter
    {
        public static Type DefaultLanguageTypeToApplyToConversions { get; set; }
    }
}
