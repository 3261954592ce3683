/*
 * Shows a progress window owned by the given window or, when none is passed, by MainWindow.Handle,
 * and stores a flag for callers; its load and closing handlers do nothing.
 */
using System.Windows;
using System.ComponentModel;
using MovieCut.Controls.Forms;

namespace MovieCut.IxtaBex
{
    /// <summary>
    /// Interaction logic for ProgressDialog.xaml
    /// </summary>
    public partial class ProgressDialog : Window
    {
        public bool DoNotToggleMainWindowPopup { get; set; }

        public ProgressDialog(bool doNotToggleMainWindowPopup = false, Window window = null)
        {
            Owner = window ?? MainWindow.Handle;
            InitializeComponent();
            DoNotToggleMainWindowPopup = doNotToggleMainWindowPopup;
        }

        void Window_Closing(object sender, CancelEventArgs e)
        {
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
