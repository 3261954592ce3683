/*
 * Shows a dialog after a file has been processed and acts on that file according to the checked
 * radio button when the proceed handler runs. The choices are to open the file, select it in
 * Explorer, copy it into a chosen folder, or load it back into the main window. The constructor
 * stores the path, makes the main window the owner and publishes the instance through the static
 * Handle, which the handlers use instead of this. Any failure while acting on a choice is logged
 * and the window is closed.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Diagnostics;

using MovieCut.Utils;
using MessageBox = System.Windows.MessageBox;
using Path = System.IO.Path;
using Button = System.Windows.Controls.Button;

#pragma warning disable 618

namespace MovieCut.Controls.Forms {
    public partial class ProcessEndWindow : Window {
        string _processedFilepath;
        /// <summary>
        /// Each new instance overwrites this, so the handlers always act on the most recently
        /// created dialog.
        /// </summary>
        public static ProcessEndWindow Handle { get; set; }

        public ProcessEndWindow(string processedFilepath = null) {
            InitializeComponent();
            Owner = MainWindow.Handle;
            Handle = this;
            _processedFilepath = processedFilepath;
            Header.MouseLeftButtonDown += OnMoveWindow;
            
            // Path.GetExtension returns null only for a null path, so a window created without a
            // path keeps the import option visible.
            var extension = Path.GetExtension(processedFilepath);
            // The comparison is case-sensitive, so "a.JPG" gives ".JPG" and the import option
            // stays visible.
            if(extension != null && extension.Equals(".jpg")) {
                ImportRadio.Visibility = Visibility.Collapsed;
            } else {
                if(!ImportRadio.IsVisible)
                    ImportRadio.Visibility = Visibility.Visible;
            }
        }

        void OnMoveWindow(object sender, MouseButtonEventArgs e) {
            try {
                // Dragging only starts from a normal, active window while the left button is held;
                // otherwise the click passes through unhandled.
                if(Handle.WindowState == WindowState.Normal && Handle.IsActive 
                   &&(e.LeftButton == MouseButtonState.Pressed)) {
                    Handle.DragMove();
                    e.Handled = true;
                }
            } catch(Exception) {
                // Any DragMove failure is rethrown as this exception without the original
                // attached.
                throw new InvalidOperationException("DragMoveFail");
            }
        }

        void OnProceed(object sender, RoutedEventArgs e) {
            var file = new FileInfo(_processedFilepath);
            try {
                if(PlayRadio.IsChecked.Value) {
                    // The quotes keep a path with spaces as one argument, and Explorer opens the
                    // file with its associated program.
                    Process.Start("explorer.exe", "\"" + _processedFilepath + "\"");
                    Handle.Close();
                } else if (ShowRadio.IsChecked.Value) {
                    // The /select switch opens the containing folder with the file highlighted.
                    Process.Start("explorer.exe", "/select,\"" + _processedFilepath + "\"");
                    Handle.Close();
                } else if(RelocateRadio.IsChecked.Value) {
                    var dlg = new FolderBrowserDialog();
                    var dialogResult = dlg.ShowDialog();
                    var destination = dlg.SelectedPath;
                    
                    try {
                        if(dialogResult == System.Windows.Forms.DialogResult.OK && destination != null) {
                            // The original file name is kept, so "C:\out\clip.mp4" copied to
                            // "D:\videos" becomes "D:\videos\clip.mp4".
                            destination = Path.Combine(destination, Path.GetFileName(_processedFilepath));
                            if(File.Exists(destination)) {
                                var result = MessageBox.Show(MovieCut.Utils.Language.Instance.FileExists, MovieCut.Utils.Language.Instance.FileExistsHint, MessageBoxButton.YesNo);

                                if(result == MessageBoxResult.Yes) {
                                    File.Copy(_processedFilepath, destination, true);
                                } else {
                                    // Answering No returns with the window still open, so the user
                                    // can pick another option.
                                    return;   
                                }
                            }
                            else {
                                File.Copy(_processedFilepath, destination);
                            }
                        }
                        // The window also closes when the folder dialog is cancelled.
                        Handle.Close();
                    } catch(Exception ex) {
                        AbSettings.G.log("Could not move file to: " + destination 
                             + "Or flush the output folder at: " + C.ProgramDefaultDirectory + ex);
                        Handle.Close();
                    }
                } else if(ImportRadio.IsChecked.Value) {
                    Handle.Close();
                    // Raising Click runs the remove button's handlers before the processed file is
                    // added.
                    MainView.RemoveButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    // The display name is the file name without its extension, for example "clip"
                    // for "clip.mp4".
                    MainHandler.AddVideo(_processedFilepath, Path.GetFileNameWithoutExtension(file.Name), false, true, true);
                }
            } catch(Exception ex) {
                AbSettings.G.log("Error occurred when proceeding with file at: " + _processedFilepath + " with following exception: " + ex);
                Handle.Close();
            }
        }
    }
}
