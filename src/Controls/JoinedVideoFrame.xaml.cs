/*
 * Builds a tile for one video in the join list, with a thumbnail grabbed by ffmpeg. The
 * constructor picks a jpg path in C.VideoWorksDirectory and configures ffmpeg.exe from the
 * application directory to write one 120x120 frame taken at 5 seconds. The process runs on a
 * BackgroundWorker. A static counter of running workers controls the shared progress block and
 * C.IsWorking. Both are set when a worker starts and cleared when the last worker finishes. On
 * completion the tile shows the jpg, or a placeholder, and adds itself to the panel it was given.
 * The remove button detaches the tile and drops its FilePath from C.JoinedVideosList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using AbSettings;
using MovieCut.Utils;

namespace MovieCut.Controls
{
    /// <summary>
    /// Interaction logic for JoinedVideoFrame.xaml
    /// </summary>
    public partial class JoinedVideoFrame : UserControl
    {
        /// <summary>
        /// The key that OnRemoveThumbImage_OnClick removes from C.JoinedVideosList.
        /// </summary>
        public string FilePath;

        public string FileName;

        /// <summary>
        /// Stays null when C.VideoDirectory does not exist, which makes the completed handler show
        /// the placeholder.
        /// </summary>
        private string ThumbnailPath;

        /// <summary>
        /// Configured on the UI thread in GetThumbnailImageFromVideo and started inside
        /// worker_DoWork.
        /// </summary>
        private Process Ffmpeg;

        /// <summary>
        /// The panel the tile adds itself to once its thumbnail work completes. When it is null,
        /// the tile is never shown.
        /// </summary>
        private StackPanel JoinedVideosPanel;

        /// <summary>
        /// One shared generator, so tiles created in quick succession do not draw from generators
        /// built with the same time-based seed.
        /// </summary>
        private static readonly Random RandomGen = new Random();

        /// <summary>
        /// Thumbnail workers of all tiles still running; the last one to finish ends the work.
        /// </summary>
        private static int RunningThumbnailWorkers;

        public JoinedVideoFrame(string filePath, string fileName, StackPanel joinedVideosPanel)
        {
            InitializeComponent();

            FilePath = filePath;

            FileName = fileName;

            JoinedVideosPanel = joinedVideosPanel;
            
            // The tile is not in any panel yet. It is added only by the worker's completed
            // handler, so tiles appear in completion order rather than creation order.
            GetThumbnailImageFromVideo(filePath);
        }

        private void GetThumbnailImageFromVideo(string filePath)
        {
            try
            {
                // If the directory is missing, the method returns before any worker exists, so
                // this tile is never added to the panel.
                if (Directory.Exists(C.VideoDirectory))
                {
                    MainHandler.CreateFolderStructure();

                    var fileName = Path.GetFileNameWithoutExtension(filePath);

                    // For example, for "clip.mp4" with random 4217 at millisecond 38, the path
                    // ends in "clip_421738.jpg". The suffix makes repeated joins of the same file
                    // unlikely to overwrite each other's thumbnails.
                    ThumbnailPath = Path.Combine(C.VideoWorksDirectory, fileName + "_" + RandomGen.Next(0, 100000) + DateTime.Now.Millisecond.ToString(CultureInfo.InvariantCulture)) + ".jpg";
                }
                else
                {
                    return;
                }

                var thumbnailWorker = new BackgroundWorker();

                thumbnailWorker.WorkerSupportsCancellation = true;

                thumbnailWorker.WorkerReportsProgress = true;

                thumbnailWorker.RunWorkerCompleted += processWorker_RunWorkerCompleted;

                thumbnailWorker.DoWork += worker_DoWork;

                thumbnailWorker.ProgressChanged += defaultWorker_ProgressChanged;

                Ffmpeg = new Process();

                // -ss 00:00:05 seeks 5 seconds in, -vframes 1 keeps one frame, and -s 120x120
                // scales it before it is written as an image2 jpg.
                string ffmpeg_parameters = " -i \"" + filePath + "\" -ss 00:00:05 -vframes 1 -f image2  -s 120x120 \"" + ThumbnailPath + "\"";

                var appDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                var ffmpegPath = Path.Combine(appDir, "ffmpeg.exe");

                var ps = new ProcessStartInfo(ffmpegPath, ffmpeg_parameters);

                // Redirection requires UseShellExecute to be false. worker_DoWork drains both
                // streams asynchronously, so ffmpeg cannot stall on a full pipe.
                ps.RedirectStandardError = true;

                ps.RedirectStandardOutput = true;

                ps.RedirectStandardInput = true;

                ps.UseShellExecute = false;

                ps.WindowStyle = ProcessWindowStyle.Hidden;

                ps.CreateNoWindow = true;

                Ffmpeg.EnableRaisingEvents = true;

                Ffmpeg.StartInfo = ps;

                // When ffmpeg.exe is absent, no worker starts, nothing is logged, and the tile
                // never reaches the panel.
                if (File.Exists(ffmpegPath))
                {
                    try
                    {
                        // The worker is started before IsWorking is set and the progress block is
                        // shown. The completed handler of the last running worker clears both.
                        thumbnailWorker.RunWorkerAsync();

                        RunningThumbnailWorkers++;

                        C.IsWorking = true;

                        MainView.ProgressStateBlock.Visibility = Visibility.Visible;
                        
                        MainView.ProgressStateBlock.Text = MovieCut.Utils.Language.Instance.JoiningVideo;
                    }
                    catch (Exception ex)
                    {
                        G.log("Could not run ffmpeg process at: " + ffmpegPath + " .Maybe process was removed." + ex);
                    }
                }
            }
            catch (Exception ex)
            {
                G.log("Cannot get thumbnail image from this file: " + filePath + " Exception: " + ex);
            }
        }

        private void defaultWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// Runs on a thread-pool thread, so WaitForExit blocks that thread and not the UI.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Ffmpeg.Start();

                // The priority can only be set once the process exists, which is why it follows
                // Start.
                Ffmpeg.PriorityClass = ProcessPriorityClass.BelowNormal;

                Ffmpeg.BeginOutputReadLine();

                Ffmpeg.BeginErrorReadLine();

                // The jpg is complete only after ffmpeg exits. On any exception here the completed
                // handler still runs and falls back to the placeholder.
                Ffmpeg.WaitForExit();

                Ffmpeg.Close();
            }
            catch (Exception ex)
            {
                G.log("Could not start ffmpeg process!" + ex);
            }
        }

        /// <summary>
        /// Raised on the UI thread that started the worker, so the counter and the controls are
        /// touched from one thread.
        /// </summary>
        private void processWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // For example, joining three videos raises the counter to 3. Only the third completion
            // brings it to 0 and hides the progress block.
            RunningThumbnailWorkers--;
            if (RunningThumbnailWorkers == 0)
            {
                MainView.ProgressStateBlock.Visibility = Visibility.Hidden;
                C.IsWorking = false;
            }

            // Covers both a missing video directory, where ThumbnailPath is null, and ffmpeg
            // writing no file.
            if (string.IsNullOrEmpty(ThumbnailPath) || !File.Exists(ThumbnailPath))
            {
                VideoThumbImage.Source = new BitmapImage(new Uri("/MovieCut;component/Images/Icons/no-thumbnail.png", UriKind.Relative));
            }
            else
            {
                VideoThumbImage.Source = new BitmapImage(new Uri(ThumbnailPath, UriKind.Absolute));
            }

            Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (JoinedVideosPanel != null)
                    {
                        JoinedVideosPanel.Children.Add(this);
                    }
                }));
        }

        private void OnRemoveThumbImage_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Removal happens only while the tile's visual parent is a StackPanel. Otherwise
                // the tile and the list entry stay.
                var parent = VisualTreeHelper.GetParent(this) as StackPanel;

                if (parent != null)
                {
                    parent.Children.Remove(this);

                    // Keeps C.JoinedVideosList in step with the tiles shown in the panel.
                    C.JoinedVideosList.Remove(FilePath);
                }
            }
            catch (Exception ex)
            {
                G.log("Cannot remove thumbnail image! " + ex);
            }
        }
    }
}
