/*
 * Trial-version dialog that shows how many of 30 days remain since
 * AbSettings.G.FirstInstallDateTime and offers an upgrade. The constructor exposes the named XAML
 * elements through public fields and calls SetResttime, which fills the remaining-days text and
 * sets IsExpired. Closing the window also shuts the application down once the trial has expired.
 * The static Handle holds the most recently constructed instance, and the handlers close that
 * instance.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AbSettings;
using MovieCut.Utils;
using Timer = System.Windows.Forms.Timer;

namespace MovieCut.Controls.Forms
{
    /// <summary>
    /// Interaktionslogik für TestVersionWindow.xaml
    /// </summary>
    public partial class TestVersionWindow : Window
    {
        //-------------------------------------------------------
        public static TestVersionWindow Handle = null;
        /// <summary>
        /// Set only by SetResttime and read by OnCloseWindow to decide whether closing also ends
        /// the application.
        /// </summary>
        private bool IsExpired = false;
        public System.Windows.Controls.TextBlock ActualResttime;
        public System.Windows.Controls.TextBlock ActualVersionHint;
        public System.Windows.Controls.Button UpgradeBtn;
        public System.Windows.Controls.TextBlock NoUpgradeLnk;
        //---------------------------------
        private readonly string BuyLink_de = "http://shop-de.obrotia.example/index?add=1081";
        private readonly string BuyLink_en = "http://shop-en.obrotia.example/index?add=1082";

        //-------------------------------------------------
        public TestVersionWindow()
        {
            InitializeComponent();
            Header.MouseLeftButtonDown += OnMoveWindow;
            Handle = this;
            // These public fields refer to the same elements as the XAML names, so other code can
            // change the texts and buttons through them.
            ActualResttime = Resttime;
            ActualVersionHint = TestVersionHint;
            UpgradeBtn = Upgrade;
            NoUpgradeLnk = NoUpgrade;
            SetResttime();
        }
        
        //--------------------------------------------------------------
        private void OnMoveWindow(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (Handle.WindowState == WindowState.Normal && Handle.IsActive && e.LeftButton == MouseButtonState.Pressed)
                {
                    Handle.DragMove();
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("DragMoveFail" + ex);
            }
        }
        //--------------------------------------------------------------
        private void OnCloseWindow(object sender, RoutedEventArgs routedEventArgs)
        {
            try
            {
                Handle.Close();
                // Handle.Close() runs first, and when the trial has expired the application is
                // shut down as well.
                if (IsExpired)
                    Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                AbSettings.G.log("Could not close properly uplaod window! " + ex);
                Handle.Close();
            }
        }
        //-------------------------------------------------------
        /// <summary>
        /// Upgrade to full version in moviecut
        /// </summary>
        private void OnFullUpgrade(object sender, RoutedEventArgs e)
        {
            try
            {
                // The buy link is opened with the shell, and the window closes whether or not that
                // start succeeds.
                Process.Start(C.Instance.BuyLink); // opens link
                Handle.Close();
            }
            catch (Exception ex)
            {
                AbSettings.G.log("Could not open the buy link: " + C.Instance.BuyLink + " Exception: " + ex);
                Handle.Close();
            }
        }

        private void SetResttime()
        {
            // Manage testver
            DateTime _today = DateTime.Now;
            DateTime _firstInstallDate = AbSettings.G.FirstInstallDateTime;
            // Only whole days count. Twelve days and 23 hours since the first install gives Days =
            // 12, so the text shows 18.
            TimeSpan _elapsedTime = _today.Subtract(_firstInstallDate);

            // From day 31 on, the text is " 0" and the expired hint replaces the version hint. Day
            // 30 still shows 0 without marking the trial expired. A negative span, with the clock
            // set before the install date, matches neither branch and leaves the text and
            // IsExpired unchanged.
            if (_elapsedTime.Days > 30)
            {
                ActualResttime.Text = " 0";
                ActualVersionHint.Text = Utils.Language.Instance.VersionExpiredHint;
                IsExpired = true;
            }

            if (_elapsedTime.Days >= 0 && _elapsedTime.Days <= 30)
            {
                ActualResttime.Text = (30 - _elapsedTime.Days).ToString(CultureInfo.InvariantCulture);
                IsExpired = false;
            }
        }
        //------------------------------------
        private void OnChangeCursor(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Shows the hand cursor while the pointer is over the wired element, and
            // OnChangeBackCursor restores the arrow.
            if (sender != null)
            {
                Cursor = Cursors.Hand;

            }
        }
        //------------------------------------
        private void OnChangeBackCursor(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (sender != null)
            {
                Cursor = Cursors.Arrow;
            }
        }
    }
}
