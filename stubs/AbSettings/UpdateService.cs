// Stand-in for the update server that the program asks for a newer version. The server cannot
// be had here, so it always answers that no newer version exists.
using System;

namespace AbSettings
{
    public static class UpdateService
    {
        /// <summary>
        /// Returns the newer version's number, or null when the installed one is the newest.
        /// </summary>
        public static string FindNewerVersion(string appName, Version installed)
        {
            return null;
        }
    }
}
