/*
 * Settings dialog that lets the user pick the UI language, the default output folder and one of
 * two rendering presets, and that opens the update check, the log folder and the translation
 * editor. The constructor fills the language list and reads stored values into the controls, while
 * the rendering Checked handlers are attached only after the content has rendered. Choices are
 * written back through AbSettings.G.Sk.SetEntry and copied into C.ProgramDefaultDirectory,
 * AbSettings.G.Language and MainHandler.OutputQuality, so they apply to the running session as
 * well as to later starts. Showing and closing play animations based on C._settingsClickPoint.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AbFlexTrans;
using AbSettings;
using MovieCut.ViewModel;

namespace MovieCut.Controls.Forms
{
    /// <summary>
    /// Interaktionslogik für SettingsWindow.xaml
    /// </summary>
    public partial class  SettingsWindow : Window
    {
        //--------------------------------------------------------------
        private SettingsWindow Handle;
        //--------------------------------------------------------------
        public SettingsWindow()
        {
            InitializeComponent();
            // Handle points at this instance, and the handlers below act through it.
            Handle = this;
            // With the main window as owner, this dialog stays above it.
            Owner = MainWindow.Handle;
            Header.MouseLeftButtonDown += OnMoveWindow;
            // The list is cleared first so it holds only the entries from GetLanguages, and the
            // current language is then selected in it.
            LanguageList.Items.Clear();
            foreach (LanguageInfo _language in AbSettings.G.GetLanguages())
            {
                LanguageList.Items.Add(_language);
            }
            LanguageList.SelectedItem = AbSettings.G.Language;
            // Bindings in the XAML resolve against the resource keyed static_C, and FindResource
            // throws if that key is missing.
            DataContext = FindResource("static_C");
            try
            {
                // If reading C.ProgramDefaultDirectory throws, the box shows the localized hint
                // instead and the error is logged, so the window still opens.
                DefaultDirInput.Text = C.ProgramDefaultDirectory;
            }
            catch (Exception ex)
            {
                DefaultDirInput.Text = Utils.Language.Instance.DefaultDirHint;
                AbSettings.G.log("output folder was not found! " + ex);
            }
            // The saved choice is shown before AllControlsShown_ContentRendered attaches the handlers.
            SlowRenderingBox.IsChecked = AbSettings.G.Sk.GetValue("SlowRenderingActivated", false);
            // The two boxes start as opposites. A missing key yields false, which leaves fast
            // rendering checked.
            FastRenderingBox.IsChecked = !SlowRenderingBox.IsChecked;
        }
        //--------------------------------------------------------------
        private void OnMoveWindow(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws unless the left button is down, so the drag starts only for a
                // pressed left button on a normal, active window. Handled stops the press from
                // reaching other handlers.
                if (Handle.WindowState == WindowState.Normal && Handle.IsActive && e.LeftButton == MouseButtonState.Pressed)
                {
                    Handle.DragMove();
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                AbSettings.G.log(ex + " DragMove failed!");
                // The error is logged, then rethrown wrapped in an InvalidOperationException whose
                // message joins DragMoveFail and the original exception text.
                throw new InvalidOperationException("DragMoveFail" + ex);
            }
        }
        //--------------------------------------------------------------
        private void OnCloseWindow(object sender, RoutedEventArgs routedEventArgs)
        {
            // When OnCloseWindow_BackAnimation is subscribed to Closing, this call starts the
            // closing animation instead of closing at once.
            Handle.Close();
        }
        //--------------------------------------------------------------
        private void Update_Click(object sender, MouseButtonEventArgs e)
        {
            // The wait cursor is shown from before CheckForUpdates(false) until that call returns.
            Cursor = Cursors.Wait;
            App.CheckForUpdates(false);
            Cursor = Cursors.Arrow;
        }
        //--------------------------------------------------------------
        private void Logs_Click(object sender, MouseButtonEventArgs e)
        {
            // Builds a path under the roaming application data folder with two fixed subfolders,
            // the last being moviecut, ending in a separator.
            string AbLogPath = String.Format(
                @"{0}\Abelssoft\{1}\",
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "moviecut"
                );
            // A missing folder is created so Process.Start always has a directory to open with the
            // shell.
            if (!Directory.Exists(AbLogPath))
            {
                Directory.CreateDirectory(AbLogPath);
            }
            Process.Start(AbLogPath);
        }
        //--------------------------------------------------------------
        // Starts the AbFlexTransEditor
        private void Click_Language_Missing(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Cursor = Cursors.Wait;
                string AbFlexTranseditorPath = Path.Combine(AbSettings.G.GetAppDirectory(), "AbFlexTransEditor.exe");
                // Without a default.lang in the local language folder, the editor is started with
                // the single argument default. Otherwise it gets that file's quoted path, the
                // quoted application name and showinstructions=true.
                if (!File.Exists(AbSettings.G.GetLocalAppDataLangPath() + "default.lang"))
                {
                    Process.Start(AbFlexTranseditorPath, "default");
                }
                else
                {
                    Process.Start(AbFlexTranseditorPath,
                        "filepath=" + '"' + AbSettings.G.GetLocalAppDataLangPath() + "default.lang" + '"'
                        + " appName=" + '"' + AbSettings.G.S.AppName + '"'
                        + " showinstructions=true"
                        );
                }
            }
            catch (Exception ex)
            {
                AbSettings.G.log("Abflextranseditor does not start! " + ex);
            }
            // The cursor reset sits outside the try, so the arrow returns whether or not the
            // editor started.
            Cursor = Cursors.Arrow;
        }
        //------------------------------------------------------
        private void SetOutputFolder(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog  = new System.Windows.Forms.FolderBrowserDialog();
            System.Windows.Forms.DialogResult dialogResult = folderBrowserDialog.ShowDialog();
            // Cancelling the dialog leaves every setting unchanged.
            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // The path is stored under the key ProgramDefaultDirectory and then copied
                    // into C.ProgramDefaultDirectory and the text box. The constructor reads it
                    // from C.ProgramDefaultDirectory the next time the window opens.
                    AbSettings.G.Sk.SetEntry("ProgramDefaultDirectory", folderBrowserDialog.SelectedPath);
                    C.ProgramDefaultDirectory = folderBrowserDialog.SelectedPath;
                    DefaultDirInput.Text = folderBrowserDialog.SelectedPath;
                    // Yes only shuts the application down. No keeps it running with the new folder
                    // already in place.
                    MessageBoxResult result = MessageBox.Show(Utils.Language.Instance.RestartApplication, Utils.Language.Instance.RestartApplicationHint, MessageBoxButton.YesNo);
                    if (result == MessageBoxResult.Yes)
                    {
                        Application.Current.Shutdown();
                    }
                }
                catch (Exception ex)
                {
                    AbSettings.G.log("could not set manually output folder! " + ex);
                    // After a failure both branches shut the application down, whichever button
                    // closes the message box.
                    MessageBoxResult result = MessageBox.Show(Utils.Language.Instance.RebootApplication, "Error!");
                    if (result == MessageBoxResult.OK)
                    {
                        Application.Current.Shutdown();
                    }
                    else
                    {
                        Application.Current.Shutdown();
                    }
                }
            }

        }
        //-------------------------------------------------------
        // Switch language to the selected entry
        private void languageList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Cursor = Cursors.Wait;
            // The selected entry becomes the global language before the title is reread from C.L,
            // so the title shows the new language's text. The main view model's overlay caption is
            // then adjusted as well.
            AbSettings.G.Language = (LanguageInfo)LanguageList.SelectedItem;
            this.Title = C.L.SettingsViewTitle;
            MainViewmodel.AdjustOverlayCaptionToSelectedLanguage();
            Cursor = Cursors.Arrow;
        }
        //-------------------------------------------------------
        /// <summary>
        /// Animation on load for SettingsWindow
        /// </summary>
        private void OnShowWindow(object sender, RoutedEventArgs e)
        {
            try
            {
                // Worked example: with C._settingsClickPoint at 1000, the window's Left slides
                // from 650 to 330 over 350 ms while its height grows from 0 to 500 over 500 ms.
                var leftAnimation = new DoubleAnimation
                {
                    Duration = TimeSpan.FromMilliseconds(350), From = C._settingsClickPoint - 350, To = C._settingsClickPoint - 670, AccelerationRatio = 0.05
                };
                var heightAnimation = new DoubleAnimation
                {
                    Duration = TimeSpan.FromMilliseconds(500), From = 0, To = 500, AccelerationRatio = 0.1
                };

                BeginAnimation(Window.LeftProperty, leftAnimation);
                BeginAnimation(Window.HeightProperty, heightAnimation);
            }
            catch (Exception ex)
            {
                AbSettings.G.log("Could not apply animation on window! " + ex);
            }
        }
        //---------------------------------------------------------------
        /// <summary>
        /// Animation on close for SettingsWindow
        /// </summary>
        private void OnCloseWindow_BackAnimation(object sender, CancelEventArgs e)
        {
            ContentControl senderControl = null;
            try
            {
                // The handler removes itself and cancels this close so the animations can play.
                // When the Left animation completes, Close runs again, and with the handler gone
                // the window really closes.
                senderControl = sender as ContentControl;
                Closing -= OnCloseWindow_BackAnimation;
                e.Cancel = true;
                // Left moves from the window's current screen X back to C._settingsClickPoint -
                // 350, the start point of the show animation, over 500 ms. Height falls from 500
                // to 0 in 250 ms, so the window is flat before it finishes sliding.
                var leftAnimation = new DoubleAnimation
                {
                    Duration = TimeSpan.FromMilliseconds(500),From = senderControl.PointToScreen(new Point()).X,To = C._settingsClickPoint - 350,AccelerationRatio = 0.10
                };
                var heightAnimation = new DoubleAnimation
                {
                    Duration = TimeSpan.FromMilliseconds(250),From = 500,To = 0,AccelerationRatio = 0.10
                };
                leftAnimation.Completed += (s, _) => { Handle.Close(); };
                BeginAnimation(HeightProperty, heightAnimation);
                BeginAnimation(LeftProperty, leftAnimation);
                leftAnimation.Completed += (s, _) => { Handle.Close(); };
            }
            catch (Exception ex)
            {
                AbSettings.G.log("Could not apply animation on window! " + ex);
            }
        }
        //------------------------------------------------------
        // If all controls are rendered attach the rendering handlers
        private void AllControlsShown_ContentRendered(object sender, EventArgs e)
        {
            // Because the handlers are attached here, the IsChecked values set in the constructor
            // write no settings and leave MainHandler.OutputQuality untouched.
            SlowRenderingBox.Checked += UseSlowRendering_Checked;
            FastRenderingBox.Checked += UseFastRendering_Checked;
        }
        //-------------------------------------------------------
        // Save the setting between starts
        private void UseFastRendering_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                try
                {
                    // Both keys are written, the other box is unchecked and the argument string is
                    // replaced. Unchecking raises Unchecked rather than Checked, so the two
                    // handlers do not trigger each other.
                    AbSettings.G.Sk.SetEntry("SlowRenderingActivated", false);
                    AbSettings.G.Sk.SetEntry("FastRenderingActivated", true);
                    SlowRenderingBox.IsChecked = false;
                    MainHandler.OutputQuality = " -qscale 0 -crf 20 -qp 0 -preset faster ";
                }
                catch (Exception ex)
                {
                    AbSettings.G.log("Error when choosing faster rendering! " + ex);
                }
            }
        }
        //-------------------------------------------------------
        // Save the setting between starts
        private void UseSlowRendering_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                try
                {
                    AbSettings.G.Sk.SetEntry("SlowRenderingActivated", true);
                    AbSettings.G.Sk.SetEntry("FastRenderingActivated", false);
                    FastRenderingBox.IsChecked = false;
                    // Compared with the fast preset, this string uses -crf 12 instead of 20 and
                    // -preset medium instead of faster, and the rest is the same.
                    MainHandler.OutputQuality = " -qscale 0 -crf 12 -qp 0 -preset medium ";

                }
                catch (Exception ex)
                {
                    AbSettings.G.log("Error when choosing slower rendering! " + ex);
                }
            }
        }
    }
}
