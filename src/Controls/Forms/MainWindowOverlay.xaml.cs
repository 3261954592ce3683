/*
 * Places a window over the main window, 60 units below its top and 65 units shorter, and sends
 * activation straight back to the main window so it keeps focus.
 */
using System;
using System.Windows;
using AbGui;
using Application = System.Windows.Application;

namespace MovieCut.Controls.Forms
{
    /// <summary>
    /// Interaction logic for MainWindowOverlay.xaml
    /// </summary>
    public partial class MainWindowOverlay : Window
    {
        public static MainWindowOverlay OverlayHandle;
        public MainWindowOverlay(MainWindow refWindow)
        {
            InitializeComponent();
            OverlayHandle = this;
            Left = refWindow.Left;
            // For example, a main window at Top 100 with ActualHeight 700 gives Top 160 and Height
            // 635.
            Top = refWindow.Top + 60.0;
            Width = refWindow.ActualWidth;
            Height = refWindow.ActualHeight - 65.0;
        }
        private void OnActivate_Activated(object sender, EventArgs e)
        {
            if (MainWindow.Handle != null)
            {
                MainWindow.Handle.Activate();
            }
        }
        /// <summary>
        /// Moves the overlay to follow the main window but does not resize it. It does nothing when
        /// either window is null or the overlay is hidden, and any exception is ignored.
        /// </summary>
        public static void MoveOverlayMainWindowAccordingToMainWindow(Window mainWindow)
        {
            try
            {
                if (mainWindow != null)
                {
                    if (OverlayHandle != null)
                    {
                        if (OverlayHandle.IsVisible)
                        {
                            OverlayHandle.Left = mainWindow.Left;
                            OverlayHandle.Top = mainWindow.Top + 60;
                        }
                    }
                }
            }
            catch (Exception)
            {
                
            }
        }
    }
}
