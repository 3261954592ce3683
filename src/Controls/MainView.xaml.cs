using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Shapes;
using AbSettings;
using MovieCut.ViewModel;

namespace MovieCut.Controls
{
    /// <summary>
    /// The main editor view. Its named elements are handed out as statics, so the view model,
    /// MainHandler and the windows reach them without a reference to the view.
    /// </summary>
    public partial class MainView : UserControl
    {
        public static WindowsFormsHost VideoPlayerHost;
        public static MediaElement AudioPlayer;
        public static StackPanel AudioRecordPanel;
        public static StackPanel AudioTracePanel;
        public static StackPanel ProgressBarPanel;
        public static StackPanel VolumeChangerPanel;
        public static StackPanel VideoAudioStackPanel;
        public static StackPanel ThumbnailsPanel;
        public static Line Indicator;
        public static Line IndicatorEnd;
        public static TextBlock IndicatorBeginTime;
        public static TextBlock IndicatorEndTime;
        public static TextBlock RuntimeView;
        public static TextBlock VideoDurationBlock;
        public static TextBlock ProgressStateBlock;
        public static TextBlock ProgressPercentageText;
        public static ProgressBar ProcessProgress;
        public static Canvas ProgressCanvas;
        public static Canvas SelectedRangeCanvas;
        public static Canvas TimelineCanvas;
        public static Button RemoveButton;
        public static Image StartFrame;
        public static StackPanel JoinedVideos;
        public static Slider VolumeChanger;

        /// <summary>
        /// The selection, in seconds of the source.
        /// </summary>
        public static TimeSpan StartPosition;
        public static TimeSpan EndPosition;
        public static TimeSpan SelectedDuration;
        public static double _selectionWidthInCoordinates;

        /// <summary>
        /// Set when playback stops with a fade: the brightness the fade preview changed goes back
        /// to the brightness slider's value.
        /// </summary>
        public static bool _shutOff
        {
            set { MainHandler.VlcMovieCutter.GetVideoPlayer().Adjust.Brightness = (float)MainViewmodel.Instance.BrightnessValue; }
        }

        /// <summary>
        /// The source's duration in seconds.
        /// </summary>
        public static double realVideoDuration;

        private double _selectionStartX = -1;

        public MainView()
        {
            InitializeComponent();

            VideoPlayerHost = PlayerHost;
            AudioPlayer = AudioPlayerElement;
            AudioRecordPanel = AudioRecordStack;
            AudioTracePanel = AudioTraceStack;
            ProgressBarPanel = ProgressPanel;
            VolumeChangerPanel = VolumePanel;
            VideoAudioStackPanel = TimelinePanel;
            ThumbnailsPanel = ThumbnailStrip;
            Indicator = IndicatorLine;
            IndicatorEnd = IndicatorEndLine;
            IndicatorBeginTime = BeginTimeBlock;
            IndicatorEndTime = EndTimeBlock;
            RuntimeView = RuntimeBlock;
            VideoDurationBlock = DurationBlock;
            ProgressStateBlock = ProgressStateText;
            ProgressPercentageText = ProgressPercentageBlock;
            ProcessProgress = ProgressBarElement;
            ProgressCanvas = ProgressArea;
            SelectedRangeCanvas = SelectedRange;
            TimelineCanvas = Timeline;
            RemoveButton = RemoveVideoBtn;
            StartFrame = StartFrameImage;
            JoinedVideos = JoinedVideosPanel;
            VolumeChanger = VolumeSlider;

            DataContext = new MainViewmodel(RenderPanel, PlayerHost);
            MainViewmodel._timer.Tick += OnPlayTick;
        }

        /// <summary>
        /// Runs with the view model's play timer, after it moved the playhead: shows the played
        /// time of the edited video and previews the fades through the player's brightness.
        /// </summary>
        private void OnPlayTick(object sender, EventArgs e)
        {
            try
            {
                var player = MainHandler.VlcMovieCutter.GetVideoPlayer();
                double pixelsPerSecond = PixelsPerSecond;
                double played = Indicator.X1 / pixelsPerSecond;
                RuntimeView.Text = TimeSpan.FromSeconds(Math.Round(played)).ToString("g");
                if (player.IsPlaying && (C.Instance.FadeinEnabled || C.Instance.FadeoutEnabled))
                {
                    // Seconds to the nearer end that fades; a full fade length where none does
                    double fromStart = MainHandler.FadeSeconds;
                    if (C.Instance.FadeinEnabled)
                    {
                        fromStart = played;
                    }
                    double toEnd = MainHandler.FadeSeconds;
                    if (C.Instance.FadeoutEnabled)
                    {
                        toEnd = Timeline.ActualWidth / pixelsPerSecond - played;
                    }
                    double share = Math.Max(0, Math.Min(1, Math.Min(fromStart, toEnd) / MainHandler.FadeSeconds));
                    player.Adjust.Brightness = (float)(share * MainViewmodel.Instance.BrightnessValue);
                }
            }
            catch (Exception ex)
            {
                G.log("Could not show the played time! " + ex);
            }
        }

        /// <summary>
        /// Timeline pixels per second: of the edited video once it is cut out or trimmed.
        /// </summary>
        private static double PixelsPerSecond
        {
            get
            {
                if (C.IsCutOut || C.IsTrim || C.IsCombined)
                {
                    return C.SecondsGapAfterEditing;
                }
                return C.SecondsGap;
            }
        }

        /// <summary>
        /// Redraws the timeline for a video of the given length: the markers, the selection and
        /// the thumbnail strip start over. StartPosition and EndPosition stay, as Cutout and Trim
        /// read them after this call.
        /// </summary>
        public static void UpdateTimeline(double seconds)
        {
            Indicator.X1 = 0;
            Indicator.X2 = 0;
            IndicatorEnd.X1 = 0;
            IndicatorEnd.X2 = 0;
            SelectedRangeCanvas.Width = 0;
            _selectionWidthInCoordinates = 0;
            SelectedDuration = TimeSpan.Zero;
            ThumbnailsPanel.Children.Clear();
            VideoDurationBlock.Text = TimeSpan.FromSeconds(Math.Round(seconds)).ToString("g");
        }

        /// <summary>
        /// The slider sets the new audio trace's volume when there is one; a muted video stays
        /// muted.
        /// </summary>
        private void OnVolumeChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                if (C.NewAudioPath != null)
                {
                    AudioPlayer.Volume = e.NewValue / 100;
                }
                else if (MainHandler.VlcMovieCutter != null && !C.IsMuted)
                {
                    MainHandler.VlcMovieCutter.GetVideoPlayer().Volume = (int)e.NewValue;
                }
            }
            catch (Exception ex)
            {
                G.log("Could not change the volume! " + ex);
            }
        }

        /// <summary>
        /// Unloads the video, except while a render or an upload still uses its files.
        /// </summary>
        private void OnRemoveVideo(object sender, RoutedEventArgs e)
        {
            try
            {
                if (C.IsWorking)
                {
                    return;
                }
                MainHandler.ResetSettings(true, false);
            }
            catch (Exception ex)
            {
                G.log("Could not remove the video! " + ex);
            }
        }

        /// <summary>
        /// The upload window opens from the upload button's place on the screen.
        /// </summary>
        private void OnUpload(object sender, RoutedEventArgs e)
        {
            try
            {
                C._uploadButtonLocation = UploadBtn.PointToScreen(new Point(0, 0));
            }
            catch (Exception ex)
            {
                G.log("Could not find the upload button's place! " + ex);
            }
        }

        private void OnTimelineMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!C.HasAddedVideo || C.IsWorking || MainHandler.VlcMovieCutter.GetVideoPlayer().IsPlaying)
                {
                    return;
                }
                _selectionStartX = Math.Max(0, e.GetPosition(Timeline).X);
                Timeline.CaptureMouse();
                SetSelection(_selectionStartX, _selectionStartX);
            }
            catch (Exception ex)
            {
                G.log("Could not start the selection! " + ex);
            }
        }

        private void OnTimelineMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (_selectionStartX >= 0 && e.LeftButton == MouseButtonState.Pressed)
                {
                    SetSelection(_selectionStartX, e.GetPosition(Timeline).X);
                }
            }
            catch (Exception ex)
            {
                G.log("Could not move the selection! " + ex);
            }
        }

        private void OnTimelineMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (_selectionStartX < 0)
                {
                    return;
                }
                Timeline.ReleaseMouseCapture();
                SetSelection(_selectionStartX, e.GetPosition(Timeline).X);
                _selectionStartX = -1;
                StartFrame.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                G.log("Could not end the selection! " + ex);
            }
        }

        /// <summary>
        /// Places both markers and the selection between two timeline coordinates and maps them to
        /// seconds of the source, through the cut-out and the trimmed ranges.
        /// </summary>
        private void SetSelection(double fromX, double toX)
        {
            try
            {
                double width = Timeline.ActualWidth;
                double begin = Math.Max(0, Math.Min(Math.Min(fromX, toX), width));
                double end = Math.Max(0, Math.Min(Math.Max(fromX, toX), width));

                Indicator.X1 = begin;
                Indicator.X2 = begin;
                IndicatorEnd.X1 = end;
                IndicatorEnd.X2 = end;
                _selectionWidthInCoordinates = end - begin;
                SelectedRangeCanvas.Margin = new Thickness(begin, 25, 0, 0);
                SelectedRangeCanvas.Width = _selectionWidthInCoordinates;

                // The markers' seconds on the edited timeline, and in the source
                double secondsPerPixel = 1 / PixelsPerSecond;
                double beginSeconds = begin * secondsPerPixel;
                double endSeconds = end * secondsPerPixel;
                StartPosition = TimeSpan.FromSeconds(MainHandler.EditedToSourceSeconds(beginSeconds, realVideoDuration));
                EndPosition = TimeSpan.FromSeconds(MainHandler.EditedToSourceSeconds(endSeconds, realVideoDuration));
                SelectedDuration = EndPosition - StartPosition;

                IndicatorBeginTime.Text = TimeSpan.FromSeconds(Math.Round(beginSeconds, 3)).ToString("g");
                IndicatorEndTime.Text = TimeSpan.FromSeconds(Math.Round(endSeconds, 3)).ToString("g");

                if (C.IsCutOut && realVideoDuration > 0)
                {
                    C.BeginPositionIndex = StartPosition.TotalSeconds / realVideoDuration;
                    C.ReferenceIndicatorCoordinate = begin;
                    C.EndPositionIndex = EndPosition.TotalSeconds / realVideoDuration;
                    C.ReferenceIndicatorEndCoordinate = end;
                }

                if (realVideoDuration > 0)
                {
                    MainHandler.VlcMovieCutter.GetVideoPlayer().Position = (float)(StartPosition.TotalSeconds / realVideoDuration);
                    C.PositionPaused = MainHandler.VlcMovieCutter.GetVideoPlayer().Position;
                }
            }
            catch (Exception ex)
            {
                G.log("Could not set the selection! " + ex);
            }
        }
    }
}
