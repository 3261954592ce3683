/*
 * Shows a dialog, owned by the main window, where the user picks an overlay image and one of five
 * positions, holding both picks in OverlayViewmodel until they are confirmed. The constructor
 * loads the confirmed path and position from C, and highlights the matching position panel.
 * Browsing and clicking a panel only update the held picks and the display. Confirm passes them to
 * OverlayViewmodel.ConfirmOverlay and, only if it succeeds, updates the main window's overlay
 * button caption and closes. Handler errors go to G.log instead of being thrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AbSettings;
using MovieCut.ViewModel;

namespace MovieCut.Controls.Forms
{
    /// <summary>
    /// Interaction logic for ImageOverlayWindow.xaml
    /// </summary>
    public partial class ImageOverlayWindow : Window
    {
        #region Public static variables

        /// <summary>
        /// Each new dialog overwrites this reference, so it points to the latest window built.
        /// </summary>
        public static ImageOverlayWindow Handle;
        public static Button OverlayButton;
        #endregion Public static variables

        #region Constructors

        public ImageOverlayWindow(Button overlayBtn)
        {

            InitializeComponent();
            Owner = MainWindow.Handle;
            Handle = this;
            OverlayButton = overlayBtn;
            // The pick starts from the confirmed overlay, so an image picked in a cancelled window
            // is not confirmed later.
            OverlayViewmodel.SelectedImagePath = C.IsImageOverlaySet ? C.OverlayImagePath : null;
            if (C.IsImageOverlaySet)
            {
                // A path that is empty or only spaces leaves the text block as it was.
                if (!string.IsNullOrWhiteSpace(C.OverlayImagePath))
                {
                    OverlayImagePathTextBlock.Text = C.OverlayImagePath;
                }
                // A position not handled by any case leaves every panel with its XAML background.
                switch (C.ImgOverlayPosition)
                {
                    case C.ImageOverlayPosition.TopLeft:
                        SelectPositionPanel("TopLeftPanel");
                        break;
                    case C.ImageOverlayPosition.TopRight:
                        SelectPositionPanel("TopRightPanel");
                        break;
                    case C.ImageOverlayPosition.Middle:
                        SelectPositionPanel("MiddlePanel");
                        break;
                    case C.ImageOverlayPosition.BottomLeft:
                        SelectPositionPanel("BottomLeftPanel");
                        break;
                    case C.ImageOverlayPosition.BottomRight:
                        SelectPositionPanel("BottomRightPanel");
                        break;
                }
            }
        }

        #endregion Constructors

        private void OnBrowse(object sender, RoutedEventArgs e)
        {
            try
            {
                var dlg = new System.Windows.Forms.OpenFileDialog { Filter = "Image files|*.png;*.jpg;*.jpeg;*.bmp;*.gif" };
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    OverlayViewmodel.SelectedImagePath = dlg.FileName;
                    OverlayImagePathTextBlock.Text = dlg.FileName;
                }
            }
            catch (Exception ex)
            {
                G.log("Could not pick the overlay image! " + ex);
            }
        }

        /// <summary>
        /// A click whose source is not a StackPanel does nothing.
        /// </summary>
        private void OnPickPosition(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // The panel's name without "Panel" is the position's name
                var panel = e.Source as StackPanel;
                if (panel != null)
                {
                    // Replace removes every "Panel" in the name. For example, "BottomRightPanel"
                    // becomes "BottomRight" and parses to ImageOverlayPosition.BottomRight. A name
                    // with no matching enum member makes Enum.Parse throw, and the catch logs it.
                    string positionName = panel.Name.Replace("Panel", "");
                    OverlayViewmodel.SelectedPosition = (C.ImageOverlayPosition)Enum.Parse(typeof(C.ImageOverlayPosition), positionName);
                    // The highlight changes only after the parse succeeds, so a failed pick leaves
                    // the old panel highlighted.
                    SelectPositionPanel(panel.Name);
                }
            }
            catch (Exception ex)
            {
                G.log("Could not pick the overlay position! " + ex);
            }
        }

        private void OnConfirm(object sender, RoutedEventArgs e)
        {
            try
            {
                // A false result keeps the dialog open with the user's picks as they are.
                if (OverlayViewmodel.ConfirmOverlay())
                {
                    MainViewmodel.ChangeOverlayButtonCaption(false);
                    Close();
                }
            }
            catch (Exception ex)
            {
                G.log("Could not set the overlay! " + ex);
            }
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing is written to the viewmodel here, and the constructor discards any
                // unconfirmed image the next time the dialog opens.
                Close();
            }
            catch (Exception ex)
            {
                G.log("Could not close the overlay window! " + ex);
            }
        }

        /// <summary>
        /// Makes the panel whose name matches exactly black and every other StackPanel child white.
        /// A name that matches none turns them all white.
        /// </summary>
        private void SelectPositionPanel(string panelName)
        {
            foreach (var child in PositioningPanel.Children)
            {
                var panel = child as StackPanel;
                if (panel != null)
                {
                    if (panel.Name.Equals(panelName))
                    {
                        panel.Background = Brushes.Black;
                    }
                    else
                    {
                        panel.Background = Brushes.White;
                    }
                }
            }
        }
    }
}
