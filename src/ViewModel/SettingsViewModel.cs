/*
 * Gives the executing assembly's four-part version as text, such as 1.2.0.0.
 */
using System.Reflection;

namespace MovieCut.ViewModel
{
    public class SettingsViewModel
    {
        public static string VersionInfo
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }
    }
}
