/*
 * Runs the program's startup and its update check. On start it records the start time, shows the
 * splash preloader, logs a missing language, and picks the file to open from the first
 * command-line argument or from the settings entry a restart left. It then creates the notifier
 * and shows the main window. CheckForUpdates compares this assembly's version with the update
 * service's; failures are logged, and a message is shown only when not silent.
 */
using System;
using System.Windows;
using AbGui.NotifyIcon;
using AbSettings;
using MovieCut.Controls.Forms;

namespace MovieCut
{
    public partial class App : Application
    {
        public static DateTime startupTime;

        protected override void OnStartup(StartupEventArgs e)
        {
            // Taken before base.OnStartup and the splash, so it marks the moment startup began.
            startupTime = DateTime.Now;
            base.OnStartup(e);
            SplashWindow.ShowPreloader();
            if (G.Language == null)
            {
                G.log("No language files found beside the program.");
            }

            // A file named on the command line is opened; otherwise the file a restart left.
            object restartFile = G.Sk.GetEntry("StartupArgs");
            if (e.Args.Length > 0)
            {
                // Only the first argument is used; it wins over any file a restart left.
                C.StartupArgs = e.Args[0];
            }
            else if (restartFile != null && !string.IsNullOrEmpty(restartFile.ToString()))
            {
                C.StartupArgs = restartFile.ToString();
                // The entry is emptied once read, so the restart file opens only on the next start
                // and never again.
                G.Sk.SetEntry("StartupArgs", "");
            }

            // C.N is set here, before the main window is built.
            C.N = new Notifier();
            MainWindow = new MainWindow();
            MainWindow.Show();
        }

        /// <summary>
        /// Asks the update service for a newer version and tells the user unless silent.
        /// </summary>
        public static void CheckForUpdates(bool silent)
        {
            try
            {
                string newer = UpdateService.FindNewerVersion(G.S.AppName, typeof(App).Assembly.GetName().Version);
                if (!silent)
                {
                    // A null result means no newer version; otherwise the hint is followed by the
                    // version text the service returned.
                    MessageBox.Show(newer == null ? Utils.Language.Instance.NoUpdateFound : Utils.Language.Instance.UpdateAvailable + " " + newer);
                }
            }
            catch (Exception ex)
            {
                G.log("Update check failed! " + ex);
                if (!silent)
                {
                    MessageBox.Show(Utils.Language.Instance.ErrorHappened);
                }
            }
        }
    }
}
