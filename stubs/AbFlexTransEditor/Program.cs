// Stand-in for the translation editor AbFlexTransEditor.exe that the settings window starts
// beside the program. It edits nothing itself: with "default" it makes the user's local
// default.lang from the program's lang/default.lang, with filepath="..." it takes that file, and
// it hands the file to the system's editor for it.
using System;
using System.Diagnostics;
using System.IO;
using AbSettings;

namespace AbFlexTransEditor
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            try
            {
                string file = null;
                foreach (string arg in args)
                {
                    if (arg == "default")
                    {
                        // The user's own copy of the program's texts, made once
                        file = G.GetLocalAppDataLangPath() + "default.lang";
                        if (!File.Exists(file))
                        {
                            File.Copy(Path.Combine(G.GetAppDirectory(), "lang", "default.lang"), file);
                        }
                    }
                    else if (arg.StartsWith("filepath=", StringComparison.Ordinal))
                    {
                        file = arg.Substring("filepath=".Length).Trim('"');
                    }
                }
                if (file != null)
                {
                    Process.Start(file);
                }
            }
            catch (Exception ex)
            {
                G.log("The translation editor could not open the texts! " + ex);
            }
        }
    }
}
