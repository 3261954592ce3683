/*
 * Tutorial prompt owned by the main window; it grows open on show and then either opens the online
 * tutorial or just closes. The static Handle is set to the newest instance, and the move,
 * show-tutorial and close handlers act on it. Failures while animating, opening the tutorial or
 * closing are logged and swallowed, whereas a failed drag is logged and rethrown.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AbSettings;
using MovieCut.Utils;
using Timer = System.Windows.Forms.Timer;

namespace MovieCut.Controls.Forms
{
    /// <summary>
    /// Interaktionslogik für TutorialWindow.xaml
    /// </summary>
    public partial class TutorialWindow : Window
    {
        //-------------------------------------------------------
        public static TutorialWindow Handle = null;

        //-------------------------------------------------
        public TutorialWindow()
        {
            InitializeComponent();
            Handle = this;
            // With the main window as owner, this dialog stays above it.
            Owner = MainWindow.Handle;
            Header.MouseLeftButtonDown += OnMoveWindow;
        }
        //--------------------------------------------------------------
        private void OnMoveWindow(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove needs the left button held down, so the drag is started only then and
                // only for a normal, active window. Handled ends the routing of the press.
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
        //-------------------------------------------------------
        /// <summary>
        /// Animation on load for TutorialWindow
        /// </summary>
        private void OnShowWindow(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the height is animated, from 0 to 380 over 700 ms, and Left stays wherever
                // the window was placed.
                var heightAnimation = new DoubleAnimation
                {
                    Duration = TimeSpan.FromMilliseconds(700),From = 0, To = 380,AccelerationRatio = 0.1
                };

                BeginAnimation(Window.HeightProperty, heightAnimation);
            }
            catch (Exception ex)
            {
                AbSettings.G.log("Could not apply animation on window! " + ex);
            }
        }
        //-------------------------------------------------------
        /// <summary>
        /// Show the online tutorial
        /// </summary>
        private void OnShowTutorial(object sender, RoutedEventArgs e)
        {
            try
            {
                // TutorialPath is opened with the shell; the window closes only if the start
                // succeeds, otherwise it stays open and the error is logged.
                Process.Start(C.Instance.TutorialPath);
                Handle.Close();
            }
            catch (Exception ex)
            {
                AbSettings.G.log("Error when showing video tutorial! " + ex);
            }
        }
        //-------------------------------------------------------
        /// <summary>
        /// Close the tutorial window
        /// </summary>
        private void OnCloseTutorialWindow(object sender, RoutedEventArgs e)
        {
            try
            {
                // The close goes through Handle, the latest constructed instance, rather than
                // through this.
                Handle.Close();
            }
            catch (Exception ex)
            {
                AbSettings.G.log("Error when closing video tutorial! " + ex);
            }
        }
    }
}
