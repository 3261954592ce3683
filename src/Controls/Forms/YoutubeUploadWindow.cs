/*
 * Runs the upload dialog: it slides out of the main window's upload button, collects account
 * details, tags and visibility, then hands the exported file to a YoutubeUploader on a
 * BackgroundWorker. OnUploadVideo builds the uploader, starts the close animation and launches the
 * worker. worker_DoWork shows the main view's progress panel, runs the blocking upload and may
 * flush the output folder, and worker_RunWorkerCompleted either opens a window with the video
 * address or reports the failure. Closing through the other path instead offers to copy the file
 * to a chosen folder and restarts the application with the current file. The window, the uploader
 * and the file path are shared between the UI thread and the worker.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using MovieCut.Utils;

namespace MovieCut.Controls.Forms
{
    public partial class YoutubeUploadWindow
    {
        /// <summary>
        /// Points at this window itself once the constructor runs; the handlers drag, close and
        /// test state through it.
        /// </summary>
        private YoutubeUploadWindow Handle = null;
        /// <summary>
        /// One worker per window; its handlers are attached in OnUploadVideo just before it is
        /// started.
        /// </summary>
        private BackgroundWorker Bgw = new BackgroundWorker();
        /// <summary>
        /// Built in OnUploadVideo; the completion handler reads VideoUri from this same instance
        /// after the upload.
        /// </summary>
        private YoutubeUploader youtubeUploader = null;
        /// <summary>
        /// Path of the file sent to the uploader and offered for copying; null when the caller
        /// passes nothing.
        /// </summary>
        private readonly string _fileToUpload;

        /// <summary>
        /// Ties the window to the main window, makes the header draggable and fills in the user
        /// name when one was saved.
        /// </summary>
        public YoutubeUploadWindow(string fileToUpload = null)
        {
            InitializeComponent();
            this.Owner = MainWindow.Handle;

            Handle = this;
            this.Header.MouseLeftButtonDown += OnMoveWindow;
            _fileToUpload = fileToUpload;

            // A stored empty string, which OnUploadVideo writes when saving is unchecked, counts
            // as no saved name here.
            if (AbSettings.G.Sk.GetEntry("Username") != null && !string.IsNullOrEmpty(AbSettings.G.Sk.GetEntry("Username").ToString()))
            {
                Username.Text = AbSettings.G.Sk.GetEntry("Username").ToString();
            }
        }

        private void OnMoveWindow(object sender, MouseButtonEventArgs e)
        {
            //Make possible to move window
            try
            {
                // DragMove needs the left button held down, so the drag starts only on a pressed
                // button over an active window that is not maximised or minimised.
                if (Handle.WindowState == WindowState.Normal && Handle.IsActive &&
                    e.LeftButton == MouseButtonState.Pressed)
                { 
                    this.Handle.DragMove();
                    e.Handled = true;
                }
            }
            catch (Exception)
            {
                // Any failure during the drag surfaces as InvalidOperationException with the
                // message "DragMoveFail" in place of the original exception.
                throw new InvalidOperationException("DragMoveFail");
            }
        }

        /// <summary>
        /// Saves or clears the user name, then creates the uploader and starts the upload in the
        /// background.
        /// </summary>
        private void OnUploadVideo(object sender, RoutedEventArgs e)
        {
            if (SaveUsernameCheckbox.IsChecked == true)
            {
                AbSettings.G.Sk.SetEntry("Username", Username.Text);
            }
            else
            {
                AbSettings.G.Sk.SetEntry("Username", "");
            }

            try
            {
                // Credentials, visibility and tags are read from the form at this moment, so later
                // edits to the fields do not reach this upload.
                youtubeUploader = new YoutubeUploader(Username.Text, Password.Password, PublicCheckbox.IsChecked == true, Tags.Text);
                
                Bgw.WorkerSupportsCancellation = true;
                Bgw.WorkerReportsProgress = true;
                Bgw.RunWorkerCompleted += worker_RunWorkerCompleted;
                Bgw.DoWork += worker_DoWork;
                Bgw.ProgressChanged += worker_ProgressChanged;
                // Close is cancelled once by OnCloseWindow_AnimatingBack, which then plays the
                // shrink animation. The worker starts right after, so the upload runs while the
                // window animates away. The editor counts as working until the upload ends.
                Handle.Close();
                C.IsWorking = true;
                Bgw.RunWorkerAsync();

            }
            catch (Exception error)
            {
                // A failure while building the uploader or starting the worker is only logged; the
                // user sees no message.
                AbSettings.G.log("Cannot upload video to youtube! " + error);
            }
        }

        /// <summary>
        /// Offers to copy the exported file elsewhere, then asks to restart the application; the
        /// finally block always closes the window, resets settings and re-enables the functions
        /// panel.
        /// </summary>
        private void OnCloseWindow(object sender, RoutedEventArgs routedEventArgs)
        {
            try
            {
                FileInfo info = new FileInfo(_fileToUpload);
                MessageBoxResult result = MessageBox.Show(Utils.Language.Instance.CopyFile, Utils.Language.Instance.CopyFileHint, MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    System.Windows.Forms.FolderBrowserDialog folderBrowserDialog =
                        new System.Windows.Forms.FolderBrowserDialog();
                                
                    System.Windows.Forms.DialogResult dialogResult = folderBrowserDialog.ShowDialog();

                    // Cancelling the folder dialog skips the copy but still leads to the restart
                    // message below.
                    if (dialogResult == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(_fileToUpload))
                    {
                        string folderPath = folderBrowserDialog.SelectedPath;
                        if (!string.IsNullOrEmpty(folderPath))
                        {
                            string targetPath = Path.Combine(folderPath, info.Name);
                            // A file with the same name is replaced only after the user agrees;
                            // declining returns at once, so no restart message appears, though the
                            // finally block still runs.
                            if (File.Exists(targetPath))
                            {
                                MessageBoxResult overwriteResult = MessageBox.Show(Utils.Language.Instance.FileExists, Utils.Language.Instance.FileExistsHint, MessageBoxButton.YesNo);
                                if (overwriteResult == MessageBoxResult.Yes)
                                {
                                    File.Copy(info.FullName, targetPath, true);
                                }
                                else
                                {
                                    // stop
                                    return;
                                }
                            }
                            else
                            {
                                // Overwrite is not requested here, since the target was just found
                                // not to exist.
                                File.Copy(info.FullName, targetPath);
                            }
                        }
                    }

                    // Both answers to the copy question end at this restart message, whose only
                    // button is OK.
                    MessageBoxResult restartResult = MessageBox.Show(Utils.Language.Instance.RestartAppMessage, Utils.Language.Instance.RestartAppHint, MessageBoxButton.OK);
                    if (restartResult == MessageBoxResult.OK)
                    {
                        // Restarting means storing the current file under StartupArgs, launching
                        // the application's own executable again and shutting this instance down.
                        AbSettings.G.Sk.SetEntry("StartupArgs", MainHandler._currentFile);
                        System.Diagnostics.Process.Start(Application.ResourceAssembly.Location);
                        Application.Current.Shutdown();
                    }
                }
                else
                {
                    MessageBoxResult restartResult = MessageBox.Show(Utils.Language.Instance.RestartAppMessage, Utils.Language.Instance.RestartAppHint, MessageBoxButton.OK);
                    if (restartResult == MessageBoxResult.OK)
                    {
                        AbSettings.G.Sk.SetEntry("StartupArgs", MainHandler._currentFile);
                        System.Diagnostics.Process.Start(Application.ResourceAssembly.Location);
                        Application.Current.Shutdown();
                    }
                }
            }
            catch (Exception error)
            {
                AbSettings.G.log("Could not close properly uplaod window! " + error);
                Handle.Close();
            }
            finally
            {
                Handle.Close();
                MainHandler.ResetSettings(false, true);
                C.Instance.FunctionsPanelEnabled = true;
            }
        }

        private void OnShowWindow(object sender, RoutedEventArgs e)
        {
            try
            {
                // Slides the window up and to the left of the upload button while its height
                // grows; for a button at (1000, 800), Top goes from 800 to 360, Left from 760 to
                // 260 and Height from 0 to 440.
                var topAnim = new DoubleAnimation
                {
                    Duration = TimeSpan.FromSeconds(0.35),
                    From = C._uploadButtonLocation.Y,
                    To = C._uploadButtonLocation.Y - 440,
                    AccelerationRatio = 0.05,
                };

                var leftAnim = new DoubleAnimation
                {
                    Duration = TimeSpan.FromSeconds(0.35),
                    From = C._uploadButtonLocation.X - 240,
                    To = C._uploadButtonLocation.X - 740,
                    AccelerationRatio = 0.05
                };

                var heightAnim = new DoubleAnimation
                {
                    Duration = TimeSpan.FromSeconds(0.50),
                    From = 0,
                    To = 440,
                    AccelerationRatio = 0.1
                };

                this.BeginAnimation(Window.TopProperty, topAnim);
                this.BeginAnimation(Window.LeftProperty, leftAnim);
                this.BeginAnimation(Window.HeightProperty, heightAnim);
            }
            catch (Exception error)
            {
                AbSettings.G.log("Could not apply animation on window! " + error);
            }
        }
        
        /// <summary>
        /// Handles Closing by cancelling the first close and shrinking the window back toward the
        /// upload button; it unsubscribes itself first, so the Close calls in the completion
        /// callbacks are not cancelled again.
        /// </summary>
        private void OnCloseWindow_AnimatingBack(object sender, CancelEventArgs e)
        {
            try
            {
                // Define sender element
                var senderControl = sender as ContentControl;

                // Fully remove event 
                this.Closing -= OnCloseWindow_AnimatingBack;
                // Cancel closing unless the animation completes
                e.Cancel = true;

                // Starts from the window's current screen position; with the upload button at
                // (1000, 800), the window moves to Top 1040 and Left 1000 over half a second.
                var topAnim = new DoubleAnimation
                {
                    Duration = TimeSpan.FromSeconds(0.5),
                    From = senderControl.PointToScreen(new Point(0, 0)).Y,
                    To = C._uploadButtonLocation.Y + 240,
                    AccelerationRatio = 0.1
                };

                var leftAnim = new DoubleAnimation
                {
                    Duration = TimeSpan.FromSeconds(0.5),
                    From = senderControl.PointToScreen(new Point(0, 0)).X,
                    To = C._uploadButtonLocation.X,
                    AccelerationRatio = 0.1
                };

                // Height collapses in 0.25 s, half the time of the movement, so the window is flat
                // before it reaches the button.
                var heightAnim = new DoubleAnimation
                {
                    Duration = TimeSpan.FromSeconds(0.25),
                    From = 440,
                    To = 0,
                    AccelerationRatio = 0.1
                };

                // Close the window once the top animation completes
                topAnim.Completed += (s, _) =>
                {
                    Handle.Close();
                };

                this.BeginAnimation(Window.HeightProperty, heightAnim);
                this.BeginAnimation(Window.TopProperty, topAnim);
                this.BeginAnimation(Window.LeftProperty, leftAnim);

                // Listen out for the left animation completion to know when closing completes
                leftAnim.Completed += (s, _) =>
                {
                    // Complete close window
                    Handle.Close();
                };

            }
            catch (Exception error)
            {
                AbSettings.G.log("Could not apply animation on window! " + error);
            }
        }
        
        /// <summary>
        /// BackgroundWorker raises this whether the upload finished or threw. The status text is
        /// hidden in both cases; a finished upload shows the video's address, a failed one hides
        /// the progress panel and tells the user.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Updates the main view through the application dispatcher, since these panels belong
            // to the UI thread.
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
            delegate
            {
                try
                {
                    MainView.ProgressStateBlock.Visibility = Visibility.Collapsed;
                    if (e.Error == null)
                    {
                        // e.Error is null only when UploadVideoToYoutube returned without
                        // throwing, so VideoUri is read after the upload has ended.
                        new VideoUriWindow(youtubeUploader.VideoUri).Show();
                    }
                    else
                    {
                        AbSettings.G.log("Upload failed! " + e.Error);
                        C.IsWorking = false;
                        MainView.ProgressBarPanel.Visibility = Visibility.Hidden;
                        MessageBox.Show(Utils.Language.Instance.UploadFailed, Utils.Language.Instance.UploadFailedHint);
                    }
                }
                catch (Exception ex)
                {
                    AbSettings.G.log("Could not finish the upload! " + ex);
                }
            }));
        }

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Runs on a worker thread: it shows the progress panel, runs the upload, runs the close
        /// animation code and may then flush the output folder.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {

            // Invoke waits for the dispatcher, so the progress panel is visible before the upload
            // begins.
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
            delegate
            {
                MainView.ProgressStateBlock.Visibility = Visibility.Visible;
                MainView.ProgressStateBlock.Text = Utils.Language.Instance.LoadStatusYoutubeUpload;
                MainView.ProgressPercentageText.Text = Utils.Language.Instance.LoadStatusYoutubeUpload;
                MainView.ProgressBarPanel.Visibility = Visibility.Visible;
            }));

            // Blocks the worker thread until the upload ends; an exception here skips the rest of
            // this method and arrives in worker_RunWorkerCompleted as e.Error.
            youtubeUploader.UploadVideoToYoutube(_fileToUpload);

            try
            {
                // Define sender element
                var senderControl = sender as ContentControl;

                // Fully remove event 
                this.Closing -= OnCloseWindow_AnimatingBack;
                // Cancel closing unless the animation completes
                e.Cancel = true;

                var topAnim = new DoubleAnimation
                {
                    Duration = TimeSpan.FromSeconds(0.5),
                    From = senderControl.PointToScreen(new Point(0, 0)).Y,
                    To = C._uploadButtonLocation.Y + 240,
                    AccelerationRatio = 0.1
                };

                var leftAnim = new DoubleAnimation
                {
                    Duration = TimeSpan.FromSeconds(0.5),
                    From = senderControl.PointToScreen(new Point(0, 0)).X,
                    To = C._uploadButtonLocation.X,
                    AccelerationRatio = 0.1
                };

                var heightAnim = new DoubleAnimation
                {
                    Duration = TimeSpan.FromSeconds(0.25),
                    From = 440,
                    To = 0,
                    AccelerationRatio = 0.1
                };

                // Close the window once the top animation completes
                topAnim.Completed += (s, _) =>
                {
                    Handle.Close();
                };

                this.BeginAnimation(Window.HeightProperty, heightAnim);
                this.BeginAnimation(Window.TopProperty, topAnim);
                this.BeginAnimation(Window.LeftProperty, leftAnim);

                // Listen out for the left animation completion to know when closing completes
                leftAnim.Completed += (s, _) =>
                {
                    // Complete close window
                    Handle.Close();
                };
            }
            catch (Exception error)
            {
                AbSettings.G.log("Could not apply animation on window! " + error);
            }
            // Reached only after the upload returns, and the output folder is flushed only when
            // the user setting allows it.
            if (C.Instance.FlushTempFolderEnabled)
            {
                MainHandler.FlushOutputFolder(null);
            }
        }
    }
}
