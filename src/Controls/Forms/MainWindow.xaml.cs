/*
 * Sets up and runs the program's main window: the constructor picks the default output directory
 * and restores the saved window size and position. Loading the window then runs the registration
 * and trial checks in AppReady, builds the main view, opens a video named by the startup arguments
 * and may show the tutorial. Closing saves the window's place and hands over to CloseProgram,
 * which can cancel the close or stop a running render. The flag closedBecauseDoesntWantToRegister
 * ties these steps together: AppReady sets it and closes the window, and both the Loaded handler
 * and the Closing handler check it to skip the rest. Title-bar handlers for moving, minimizing,
 * settings, upgrade, tutorial and manual sit on the static Handle, the single instance the
 * constructor stores.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Google.GData.Client;
using AbGui.NotifyIcon;
using AbSettings;
using System.Windows.Interop;
using System.ComponentModel;
using AbSettingsKeeper;
using MovieCut.Utils;
using AbGui;
using AbWpfRegistration;
using Application = System.Windows.Application;
using Control = System.Windows.Controls.Control;
using Point = System.Windows.Point;
using MovieCut.Controls.Elements;


namespace MovieCut.Controls.Forms
{
    public partial class MainWindow
    {
        /// <summary>
        /// Set when the type is first initialized; AppReady measures its startup timing log from
        /// this value, while the constructor and the Loaded handler use App.startupTime.
        /// </summary>
        public static DateTime startupTime = DateTime.Now;

        private static CustomizedFormSwitcher _formSwitcher;

        /// <summary>
        /// Set to this window in the constructor; the event handlers below go through it rather
        /// than through this.
        /// </summary>
        public static MainWindow Handle { get; set; }
        public static CustomizedFormSwitcher FormSwitcher { get { return _formSwitcher; } }

        public static MainView mainView;

        public static MainWindowOverlay OverlayMainWindow;

        WindowState _previousState;

        public static Size SizeAsMaximized;

        /// <summary>
        /// Set only by AppReady when registration is declined; m_window_Closing then skips
        /// CloseProgram and m_window_Loaded returns before doing any more work.
        /// </summary>
        bool closedBecauseDoesntWantToRegister;

        public MainWindow()
        {
            G.log("MainWindow constructor called after static initialization: " + (int)(DateTime.Now - App.startupTime).TotalMilliseconds + "ms");

            #region Check if program default directory exists

            // Any failure here is only logged, so the window still opens even if no default
            // directory could be set.
            try
            {
                if (DefaultDirExists())
                {
                    C.ProgramDefaultDirectory = G.Sk.GetEntry("ProgramDefaultDirectory").ToString();
                }
                else if (!DefaultDirExists())
                {
                    C.ProgramDefaultDirectory = SetProgramDefaultDir();
                }

                // If SetProgramDefaultDir failed and returned null, Path.Combine throws, and the
                // catch below only logs it.
                C.ProgramDefaultSubDirectory = Path.Combine(C.ProgramDefaultDirectory, "Obrotia moviecut");
                // Directory.CreateDirectory also creates any missing parent, so a default
                // directory that SetProgramDefaultDir only recorded in settings comes into being
                // here together with its subdirectory.
                if (!Directory.Exists(C.ProgramDefaultSubDirectory))
                {
                    Directory.CreateDirectory(C.ProgramDefaultSubDirectory);
                }
            }
            catch (Exception ex)
            {
                G.log("An error was occured during checking the program default directory. " + ex);
            }

            #endregion End Of Check If Program Default Directory Exists
            // InitializeComponent must run first, because UpgradeBtn and the other named elements
            // do not exist before it.
            InitializeComponent();
            Handle = this;
            Handle.LocationChanged += MainWindow_LocationChanged;
            // Both the trial flag and the Upgrade button are set on every start, whatever the
            // registration state turns out to be later.
            C.IsTrial = true;
            UpgradeBtn.Visibility = Visibility.Visible;

            #region Load Size/position from registry

            // A missing entry falls back to 10, which keeps the window near the top-left corner of
            // the primary screen.
            int x = G.Sk.GetValue("Defaults.MainWindowPositionX", 10);
            int y = G.Sk.GetValue("Defaults.MainWindowPositionY", 10);
            bool xOk = false;
            bool yOk = false;

            // X and Y are checked separately against every screen's working area. For example,
            // with screens spanning 0–1920 and 1920–3840, a saved X of 2500 passes. Each
            // coordinate that fits no screen keeps the position given in XAML.
            foreach (ScreenHelper s in ScreenHelper.AllScreens())
            {
                if (s.WorkingArea.Left <= x && x < s.WorkingArea.Right) xOk = true;
                if (s.WorkingArea.Top <= y && y < s.WorkingArea.Bottom) yOk = true;
            }

            if (xOk) Left = x;
            if (yOk) Top = y;

            // -1 marks "no saved width"; in that case the XAML width stays.
            int w = G.Sk.GetValue("Defaults.MainWindowWidth", -1);
            if (w != -1)
            {
                // A saved width at or below MinWidth is raised to it. For example, MinWidth 800
                // and a saved 600 give 800. A MinWidth of 0 skips this check.
                if (this.MinWidth > 0 && w <= this.MinWidth)
                {
                    w = (int)this.MinWidth;
                }
                Width = w;
            }

            int h = G.Sk.GetValue("Defaults.MainWindowHeight", -1);
            if (h != -1)
            {
                if (this.MinHeight > 0 && h <= this.MinHeight)
                {
                    h = (int)this.MinHeight;
                }
                Height = h;
            }

            #endregion
        }


        /// <summary>
        /// Puts back the resize grip that OnMoveWindow removes for the length of a drag.
        /// </summary>
        void OnReleaseWindow(object sender, MouseButtonEventArgs e)
        {
            if (this.ResizeMode == ResizeMode.NoResize)
            {
                this.ResizeMode = ResizeMode.CanResizeWithGrip;
                this.UpdateLayout();
            }
        }

        void MainWindow_LocationChanged(object sender, EventArgs e)
        {

        }

        void OnChangeWindowState_StateChanged(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// The video host grows or shrinks by the same amount as the window, so the space around it
        /// stays the same.
        /// </summary>
        void OnResizeWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Size previousSize = e.PreviousSize;
            Size newSize = e.NewSize;

            try
            {
                // Example: the window grows from 1000×700 to 1100×750, so a host at 600×400
                // becomes 700×450.
                double widthChange = newSize.Width - previousSize.Width;
                double heightChange = newSize.Height - previousSize.Height;

                if (MainView.VideoPlayerHost != null)
                {
                    MainView.VideoPlayerHost.Width = MainView.VideoPlayerHost.Width + widthChange;
                    MainView.VideoPlayerHost.Height = MainView.VideoPlayerHost.Height + heightChange;

                    // Floors of 435 by 280 keep the player usable when the window shrinks a lot.
                    if (MainView.VideoPlayerHost.Width < 435)
                    {
                        MainView.VideoPlayerHost.Width = 435;
                    }

                    if (MainView.VideoPlayerHost.Height < 280)
                    {
                        MainView.VideoPlayerHost.Height = 280;
                    }
                }
            }
            catch (Exception x)
            {
                G.log("Error when resizing main window! " + x);
            }




        }


        /// <summary>
        /// Geometry is saved first, so it is stored even when the closing below returns early or
        /// CloseProgram cancels.
        /// </summary>
        void m_window_Closing(object sender, CancelEventArgs e)
        {
            // Only a normal, visible window is saved, so a maximized or minimized size never
            // replaces the last normal size.
            if (!(WindowState == WindowState.Minimized || WindowState == WindowState.Maximized) && Visibility == Visibility.Visible)
            {
                // The width is stored only when it lies strictly between MinWidth and the primary
                // screen's working width; otherwise the previously stored value stays.
                if ((int)Width < ScreenHelper.Primary.WorkingArea.Width && (int)Width > MinWidth)
                {
                    G.Sk.SetEntry("Defaults.MainWindowWidth", (int)Width);
                }
                if ((int)Height < ScreenHelper.Primary.WorkingArea.Height && (int)Height > MinHeight)
                {
                    G.Sk.SetEntry("Defaults.MainWindowHeight", (int)Height);
                }

                // The position is saved for any normal, visible window; the constructor checks it
                // against the current screens on the next start.
                G.Sk.SetEntry("Defaults.MainWindowPositionX", (int)Left);
                G.Sk.SetEntry("Defaults.MainWindowPositionY", (int)Top);
            }


            // While notifications are queued or a balloon is open, or when a copy that is not
            // registered closes, the window geometry is still saved above, but CloseProgram is not
            // run.
            if (closedBecauseDoesntWantToRegister || C.N.Queue.Count != 0 || (C.N != null && C.N.CustomBalloon != null && C.N.CustomBalloon.IsOpen == true)) { return; }

            CloseProgram(e);
        }

        /// <summary>
        /// Runs while the main window closes; its closing ends the program (ShutdownMode
        /// OnMainWindowClose). Answering No keeps the window open.
        /// </summary>
        void CloseProgram(CancelEventArgs e)
        {
            try
            {
                // The user is asked only when there are edits that can be undone and a video has
                // been added; otherwise a running render is stopped without asking.
                if (C.Instance.UndoButtonEnabled && C.HasAddedVideo)
                {

                    MessageBoxResult result = System.Windows.MessageBox.Show(MovieCut.Utils.Language.Instance.CloseWithoutExecuting, MovieCut.Utils.Language.Instance.CloseWithoutExecutingHint, MessageBoxButton.YesNo);
                    if (result == MessageBoxResult.Yes)
                    {
                        // Cancelling the worker alone would leave the external ffmpeg process
                        // running, so it is also killed.
                        if (MainHandler.Bgw != null && MainHandler.Bgw.IsBusy)
                        {
                            MainHandler.Bgw.WorkerSupportsCancellation = true;
                            MainHandler.Bgw.CancelAsync();
                            MainHandler.Ffmpeg.Kill();
                            GC.Collect();
                        }
                    }
                    else
                    {
                        // Setting Cancel keeps the window and the program open.
                        e.Cancel = true;
                    }
                }
                else
                {
                    if (MainHandler.Bgw != null && MainHandler.Bgw.IsBusy)
                    {
                        MainHandler.Bgw.WorkerSupportsCancellation = true;
                        MainHandler.Bgw.CancelAsync();
                        MainHandler.Ffmpeg.Kill();
                        GC.Collect();
                    }
                }
            }
            catch (Exception)
            {
                G.log("Error occured when closing window");
                // On error the render is still stopped, so no ffmpeg process outlives the window.
                if (MainHandler.Bgw != null && MainHandler.Bgw.IsBusy)
                {
                    MainHandler.Bgw.WorkerSupportsCancellation = true;
                    MainHandler.Bgw.CancelAsync();
                    MainHandler.Ffmpeg.Kill();
                    GC.Collect();
                }
            }
            finally
            {
                // The finally block shows this dialog on each close attempt, including when the
                // user answered No and the window stays open.
                TestVersionWindow winTest = new TestVersionWindow();
                winTest.ShowDialog();
            }
        }

        /// <summary>
        /// Runs after the constructor, once the window has loaded; AppReady must finish before the
        /// startup file is added, because it creates the main view.
        /// </summary>
        void m_window_Loaded(object sender, RoutedEventArgs e)
        {
            // Closes the splash window before AppReady, because AppReady may open modal dialogs.
            SplashWindow.CloseForm();

            AppReady();
            G.log("MainWindow Loaded finished after calling Regscreen-Test after: " + (int)(DateTime.Now - App.startupTime).TotalMilliseconds + "ms (" + closedBecauseDoesntWantToRegister + ")");
            // AppReady has already closed the window of a copy that is not registered.
            if (closedBecauseDoesntWantToRegister)
            {
                return;
            }

            // Show again/fix visibility
            System.Threading.Thread.Sleep(200);
            // The window is made visible after a 200 ms pause on the UI thread.
            Handle.Visibility = Visibility.Visible;

            try
            {
                // The startup arguments are treated as the path of a single file, which is added
                // only if it exists.
                if (!String.IsNullOrEmpty(C.StartupArgs))
                {
                    FileInfo fi = new FileInfo(C.StartupArgs);
                    if (fi.Exists)
                    {
                        MainHandler.AddVideo(fi.FullName, fi.Name, false, true, false);
                    }

                    // The arguments are cleared even when the file was missing, so they are never
                    // forwarded a second time.
                    C.StartupArgs = null;
                }
            }
            catch (Exception x)
            {
                G.log("error when forwarding start up args to readd video! " + x);
            }

            #region ShowTutorial


            DateTime firstInstalledDatetime = G.FirstInstallDateTime;
            bool firstInstalledToday = firstInstalledDatetime.Date == DateTime.Now.Date;

            // The tutorial opens by itself only on the day of the first install, when the user has
            // not turned it off and the first-time flag is still set.
            if (firstInstalledToday && !C.Instance.NeverShowTutorial && C.Instance.IsFirstTimeInstalled)
            {
                // The flag is cleared before the dialog opens, so the tutorial shows at most once
                // automatically.
                C.Instance.IsFirstTimeInstalled = false;
                TutorialWindow winTutorial = new TutorialWindow();
                winTutorial.ShowDialog();
            }

            #endregion ShowTutorial
        }

        /// <summary>
        /// Called from m_window_Loaded. It checks registration, then the trial, and finally creates
        /// mainView, which the resize handler and MainHandler.AddVideo depend on.
        /// </summary>
        void AppReady()
        {

            try
            {
                #region RegistrationProcess



                // Notifications are paused while the registration dialog is open and resumed after
                // it.
                C.N.PauseNotifications = true;

                bool registered = AbWpfRegistration.AbWpfRegistration.ShowRegistrationDialogIfNecessary(G.Language,
                            G.Sk,  G.Affiliate, G.S.AppName, true, true);

                // A false result means the user did not register. The flag is set before Close, so
                // the Closing handler skips CloseProgram and its question.
                if (registered == false)
                {
                    closedBecauseDoesntWantToRegister = true;

                    Application.Current.Shutdown();
                    Close();

                }
                else if (AbWpfRegistration.AbWpfRegistration.NewlyRegistered == true)
                {
                    RegistrationSuccessfulPopup registrationSuccessful = new RegistrationSuccessfulPopup();
                    // The success popup stays for 60000 ms, that is 60 seconds.
                    C.N.Balloon(registrationSuccessful, 60000, PopupAnimation.Slide, true);
                }

                C.N.PauseNotifications = false;


                #endregion RegistrationEnd


                // When the trial is over, the test-version dialog shows expiry texts and 0 days
                // left, then the application is told to shut down.
                if (C.Is30DayTrialOverCheck(C.NewMajorVersionDefinedBy.HigherMajorVersionNumber))
                {
                    // Testeversion-Popup is open
                    TestVersionWindow testVersionWindow = new TestVersionWindow();
                    testVersionWindow.ActualVersionHint.Text = MovieCut.Utils.Language.Instance.VersionExpiredHint;
                    testVersionWindow.NoUpgradeLnk.Text = MovieCut.Utils.Language.Instance.NoUpgradeHint;
                    testVersionWindow.ActualResttime.Text = "0";
                    testVersionWindow.ShowDialog();
                    Application.Current.Shutdown();
                }
                else if (AbWpfRegistration.AbWpfRegistration.NewlyRegistered == true)
                {
                    TestVersionWindow testVersionWindow = new TestVersionWindow();
                    testVersionWindow.ShowDialog();

                }

                G.log("Trial Ended check over after: " + (int)(DateTime.Now - startupTime).TotalMilliseconds + "ms");
                G.log("Trial will end in: " + C.DaysToGo.Days + " days");

                #region ViewInit
                // The main view is created only here, after both checks; if anything above throws,
                // the catch logs it and no view is added.
                mainView = new MainView();
                MainGrid.Children.Add(mainView);
                #endregion ViewInit
            }
            catch (Exception x)
            {
                G.log("Could not init app! " + x);
            }
        }

        /// <summary>
        /// Resizing is switched off while the window is being dragged; OnReleaseWindow switches it
        /// back on.
        /// </summary>
        void OnMoveWindow(object sender, MouseButtonEventArgs e)
        {

            try
            {
                if (this.ResizeMode != ResizeMode.NoResize)
                {
                    this.ResizeMode = ResizeMode.NoResize;
                    this.UpdateLayout();
                }

                // Dragging is allowed only for a normal, active window with the left button down;
                // a maximized window does not move.
                if (Handle.WindowState == WindowState.Normal &&
                    Handle.IsActive && e.LeftButton == MouseButtonState.Pressed)
                {
                    Handle.DragMove();
                    e.Handled = true;
                }
            }
            catch (Exception)
            {
                // Any failure is rethrown as an InvalidOperationException with the message
                // DragMoveFail, and the original exception is not attached.
                throw new InvalidOperationException("DragMoveFail");
            }
        }

        void OnCloseWindow(object sender, RoutedEventArgs routedEventArgs)
        {
            try
            {
                // m_window_Closing asks before dropping unsaved edits, stops a running render,
                // saves the window's place and shows TestVersionWindow.
                Handle.Close();
            }
            catch (Exception ex)
            {
                G.log("Could not close the window! " + ex);
            }
        }


        void OnMinimizeWindow(object sender, RoutedEventArgs routedEventArgs)
        {
            try
            {
                // Only a normal window is minimized; when the window is maximized, this button
                // does nothing.
                if (Handle.WindowState == WindowState.Normal)
                {
                    Handle.WindowState = WindowState.Minimized;
                }
            }
            catch (Exception)
            {
                G.log("Error occured when trying minimize the window!");
                throw new InvalidOperationException("Minimizing window failed!");
            }
        }


        void OnShowSettings(object sender, RoutedEventArgs e)
        {
            try
            {
                // The sender must be a ContentControl. Otherwise callerControl is null, the
                // exception is caught and logged, and no settings window opens.
                ContentControl callerControl  = sender as ContentControl;
                // Stores the screen X coordinate of the clicked control's top-left corner before
                // SettingsWindow is created.
                C._settingsClickPoint = callerControl.PointToScreen(new Point(0, 0)).X;
                SettingsWindow winSettings = new SettingsWindow();
                winSettings.ShowDialog();

            }
            catch (Exception x)
            {
                G.log("Could not call settings window! " + x);
            }
        }

        void OnUpgrade(object sender, RoutedEventArgs e)
        {
            try
            {
                // Setting Owner keeps the modal dialog above the main window.
                IxtaBex.IxtaBexDialog upgradeDialog = new IxtaBex.IxtaBexDialog { Owner = this };
                upgradeDialog.ShowDialog();
            }
            catch (Exception ex)
            {
                G.log("Could not show the upgrade dialog! " + ex);
            }
        }

        void OnShowTutorial(object sender, RoutedEventArgs e)
        {
            try
            {
                TutorialWindow winTutorial = new TutorialWindow();
                winTutorial.ShowDialog();
            }
            catch (Exception ex)
            {
                G.log("Could not show the tutorial! " + ex);
            }
        }

        /// <summary>
        /// Opens the manual of the current language, a document the installer places beside the
        /// program.
        /// </summary>
        void OnShowManual(object sender, RoutedEventArgs e)
        {
            // The file name comes from the current language, and the file is looked for in the
            // program's directory.
            string manual = Path.Combine(G.GetAppDirectory(), MovieCut.Utils.Language.Instance.GetManualName());
            if (!File.Exists(manual))
            {
                System.Windows.MessageBox.Show(MovieCut.Utils.Language.Instance.FileNotFound, MovieCut.Utils.Language.Instance.FileNotFoundHint);
                return;
            }
            try
            {
                // Process.Start opens the file with whatever program the system associates with
                // it.
                System.Diagnostics.Process.Start(manual);
            }
            catch (Exception x)
            {
                G.log("Could not open the manual! " + x);
                // Any failure to start is reported to the user as a missing PDF viewer.
                System.Windows.MessageBox.Show(MovieCut.Utils.Language.Instance.NoPdfViewer, MovieCut.Utils.Language.Instance.NoPdfViewerHint);
            }
        }

        /// <summary>
        /// Returns true only if the settings hold a ProgramDefaultDirectory entry that names an
        /// existing directory; if reading the settings fails, it returns false.
        /// </summary>
        bool DefaultDirExists()
        {
            bool dirExists = false;

            try
            {
                var entries = G.Sk.GetAllEntries();

                foreach (SettingEntry settingEntry in entries)
                {
                    // The key comparison is exact and case-sensitive.
                    if (settingEntry.Key.Equals("ProgramDefaultDirectory"))
                    {
                        DirectoryInfo directory = new DirectoryInfo(settingEntry.Value);
                        if (directory.Exists)
                        {
                            dirExists = true;
                            break;

                        }
                    }
                }
            }
            catch (Exception x)
            {
                G.log("problem caused when checking entries about default dir " + x);
            }
            return dirExists;

        }

        /// <summary>
        /// Picks the default output directory, stores it under ProgramDefaultDirectory and returns
        /// it. It returns null if any step throws.
        /// </summary>
        string SetProgramDefaultDir()
        {

            string createPath = null;

            try
            {
                // On XP the folder is placed in the root of the drive that holds the system
                // directory and is created here.
                if (IsWindowsXp())
                {
                    string createDefaultDir = String.Format("{0}{1}", Path.GetPathRoot(Environment.SystemDirectory), "Obrotia moviecut");
                    if (!Directory.Exists(createDefaultDir))
                    {
                        Directory.CreateDirectory(createDefaultDir);
                    }

                    G.Sk.SetEntry("ProgramDefaultDirectory", createDefaultDir);

                    createPath = createDefaultDir;

                }
                else
                {
                    // Otherwise the user's Videos folder is created if missing, and the program's
                    // folder inside it is stored; the constructor creates that folder later.
                    if (!new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.MyVideos)).Exists)
                    {
                        new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.MyVideos)).Create();
                    }
                    G.Sk.SetEntry("ProgramDefaultDirectory", string.Format("{0}{1}{2}", (new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.MyVideos)).FullName), @"\", "Obrotia moviecut"));

                    createPath = string.Format("{0}{1}{2}", (new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.MyVideos)).FullName), @"\", "Obrotia moviecut");
                }
            }
            catch (Exception x)
            {
                G.log("problem caused when checking OS type " + x);
            }

            return createPath;
        }

        /// <summary>
        /// Returns true only for version 5.1. Version 5.2, 5.0 and every version above 5 give
        /// false; for example, 6.1 gives false.
        /// </summary>
        bool IsWindowsXp()
        {
            bool isWindowsXp = false;


            OperatingSystem os = Environment.OSVersion;
            int majorVersion = os.Version.Major;

            if (majorVersion == 5)
            {
                int minorVersion = os.Version.Minor;

                if (minorVersion == 1)
                {
                    isWindowsXp = true;
                }
            }
            else if (majorVersion > 5)
            {
                isWindowsXp = false;
            }

            return isWindowsXp;
        }

        private void OnActivate_Activated(object sender, EventArgs e)
        {

        }
    }
}
