/*
 * Displays a URI in a window owned by the main window and, when the window is closed or the link
 * is clicked, resets the shared editing state through ResetVideo. Clicking the link passes the URI
 * to Process.Start, then closes the window and resets. ResetVideo has two paths. When
 * C.Instance.RestartApp is set, it asks the user, saves the current file under "StartupArgs" and
 * relaunches the executable. Otherwise it clears the cut indicators, stops the view-model timer,
 * hides the progress UI and marks a change as pending. Exceptions are logged through G.log and are
 * not rethrown.
 */
#region Referenced namespaces

using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AbSettings;
using MovieCut.Interfaces;
using MovieCut.Utils;

#endregion

namespace MovieCut.Controls.Forms
{
    public partial class VideoUriWindow : Window , IResetVideo
    {
        #region Public fields

        public static VideoUriWindow Handle;

        #endregion

        #region Private fields

        /// <summary>
        /// Kept for VisitUri_Click, while VideoUri.Text only displays the same string.
        /// </summary>
        private string URI;

         #endregion

        /// <summary>
        /// Sets the static Handle to the newest window, so each new instance replaces it. The
        /// close handlers act on their own window.
        /// </summary>
        public VideoUriWindow(string uri)
        {
            InitializeComponent();

            Handle = this;

            // With the main window as owner, this window stays above it and is minimized together
            // with it.
            Owner = MainWindow.Handle;

            URI = uri;
            VideoUri.Text = uri;
        }

        /// <summary>
        /// The reset runs after Close because it only touches shared state and MainView, not this
        /// window.
        /// </summary>
        private void OnCloseWindow(object sender, RoutedEventArgs routedEventArgs)
        {
            Close();

            ResetVideo();
        }

        #region Event handlers

        private void VisitUri_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // If Process.Start throws, Close and ResetVideo are skipped, so the window stays
                // open and only the log records the failure.
                Process.Start(URI);

                Close();

                ResetVideo();
            }
            catch (Exception ex)
            {
                G.log("error when opening URI: " + URI + " " + ex);
            }
        }

        #endregion

        public void ResetVideo()
        {
            try
            {
                // The restart path returns early in every case, so the normal reset below never
                // runs while RestartApp is set.
                if (C.Instance.RestartApp)
                {
                    MessageBoxResult result =
                        MessageBox.Show(MovieCut.Utils.Language.Instance.RestartAppMessage, MovieCut.Utils.Language.Instance.RestartAppHint,
                                        MessageBoxButton.OK);

                    if (result == MessageBoxResult.OK)
                    {
                        C.IsWorking = false;
                        C.Instance.FunctionsPanelEnabled = true;
                        MainView.ProgressStateBlock.Visibility = Visibility.Hidden;
                        MainView.ProcessProgress.Visibility = Visibility.Hidden;
                        MainView.ProgressPercentageText.Visibility = Visibility.Hidden;
                        // The current file is written to settings before the new process starts,
                        // so the entry already exists when that process launches.
                        G.Sk.SetEntry("StartupArgs", MainHandler._currentFile);
                        // Launches this application's own executable and then shuts the running
                        // instance down.
                        Process.Start(Application.ResourceAssembly.Location);
                        Application.Current.Shutdown();
                    }

                    // When the user does not answer OK, nothing is reset.
                    return;
                }

                C.IsWorking = false;
                // Setting both ends of each indicator line to 0 collapses them onto the left edge.
                MainView.Indicator.X1 = 0;
                MainView.Indicator.X2 = 0;
                MainView.IndicatorEnd.X1 = 0;
                MainView.IndicatorEnd.X2 = 0;
                ViewModel.MainViewmodel._timer.Stop();
                // Dispatcher.Invoke runs the block on the UI thread and waits for it to finish.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        MainView.ProgressStateBlock.Visibility = Visibility.Hidden;
                        MainView.ProgressBarPanel.Visibility = Visibility.Hidden;
                    }));

                C._canExecuteFunctions = false;
                C.Instance.UndoButtonEnabled = true;
                C.Instance.ChangePending = true;
                // TimeSpan.Zero with "g" formats as 0:00:00 under invariant culture, so both time
                // labels show zero.
                MainView.IndicatorBeginTime.Text = TimeSpan.Zero.ToString("g");
                MainView.IndicatorEndTime.Text = TimeSpan.Zero.ToString("g");
            }
            catch (Exception e)
            {
                G.log("Error when restoring video! " + e);
            }
        }
    }
}
