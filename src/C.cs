/*
 * Holds the state the editor shares across views, windows and MainHandler. Static fields carry the
 * loaded video's edits: kept and removed ranges, joined videos, overlay, sound and the timeline
 * scale. MainView writes them while selecting, BuildRenderArguments reads them, and ClearEdits
 * resets most of them. Folder paths all derive from ProgramDefaultSubDirectory. Trial days are
 * counted from G.FirstInstallDateTime. One instance carries the bindable switches, each raising a
 * change notification. Two of its settings are persisted through G.Sk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AbGui.NotifyIcon;
using AbSettings;
using MovieCut.ViewModel;

namespace MovieCut
{
    /// <summary>
    /// The program's shared state. Static members hold the editing state of the loaded video;
    /// the instance (also the XAML resource "static_C") carries the bindable switches.
    /// </summary>
    public class C : ViewModelBase
    {
        /// <summary>
        /// The order matters: ImgOverlayPosition is cast to int to index
        /// MainHandler.OverlayPositions. Reordering these values moves the overlay to another
        /// corner.
        /// </summary>
        public enum ImageOverlayPosition
        {
            TopLeft,
            TopRight,
            Middle,
            BottomLeft,
            BottomRight
        }

        /// <summary>
        /// This is the only value. Is30DayTrialOverCheck takes it but decides by elapsed days
        /// alone.
        /// </summary>
        public enum NewMajorVersionDefinedBy
        {
            HigherMajorVersionNumber
        }

        private static C _instance;

        /// <summary>
        /// Returns the first C ever constructed. If nothing was built yet, it creates one.
        /// </summary>
        public static C Instance
        {
            get { return _instance ?? (_instance = new C()); }
        }

        /// <summary>
        /// Only the first C constructed becomes the shared instance. Any later one keeps its own
        /// switches, which Instance does not return.
        /// </summary>
        public C()
        {
            if (_instance == null)
            {
                _instance = this;
            }
        }

        /// <summary>
        /// Shortcuts so members here can write L.… and S.… for the language and the settings.
        /// </summary>
        public static Utils.Language L
        {
            get { return Utils.Language.Instance; }
        }

        public static Properties.Settings S
        {
            get { return Properties.Settings.Default; }
        }

        /// <summary>
        /// The notifier is created by App at start.
        /// </summary>
        public static Notifier N;

        #region Edit state

        // One pair: start and end of the kept range as fractions (0..1) of the source's duration.
        public static Dictionary<double, double> ActualCutoutPositions = new Dictionary<double, double>();
        // Start -> end, in seconds of the source, of each removed range.
        public static Dictionary<double, double> ActualTrimSeconds = new Dictionary<double, double>();
        // "cutout", "trim" or "combined": which of the two above applies.
        public static Dictionary<string, bool> ExecutionArgs = new Dictionary<string, bool>();
        /// <summary>
        /// Rendered after the source's kept ranges, in this list's order, each scaled to the
        /// source's size and frame rate.
        /// </summary>
        public static List<string> JoinedVideosList = new List<string>();

        /// <summary>
        /// Fractions of MainView.realVideoDuration; a start at 30 s of a 120 s source gives 0.25.
        /// SetSelection sets these and the two coordinates only while IsCutOut is set.
        /// </summary>
        public static double BeginPositionIndex;
        public static double EndPositionIndex;
        /// <summary>
        /// Timeline x of the selection's begin and end markers, in pixels.
        /// </summary>
        public static double ReferenceIndicatorCoordinate;
        public static double ReferenceIndicatorEndCoordinate;
        public static bool CanRemoveTrace;
        public static double CutoutDuration;
        /// <summary>
        /// Once a cut-out, trim or combination is set, MainView reads this rather than SecondsGap
        /// as timeline pixels per second.
        /// </summary>
        public static double DurationAfterTrim;
        public static double Mp3Duration;
        /// <summary>
        /// Timeline pixels per second; at 5, a marker at x 150 reads 30 s. ClearEdits copies it
        /// into SecondsGapAfterEditing.
        /// </summary>
        public static double SecondsGap;
        public static double SecondsGapAfterEditing;
        /// <summary>
        /// -1 means no stored position. SetSelection stores the player position (0..1) at the
        /// selection start, and ClearEdits resets it to -1.
        /// </summary>
        public static float PositionPaused = -1;

        public static string VideoSourcePath;
        public static string StartupArgs;
        public static string NewAudioPath;
        public static string OverlayImagePath;
        /// <summary>
        /// Used only when IsImageOverlaySet is true; OverlayImagePath then becomes an extra ffmpeg
        /// input.
        /// </summary>
        public static ImageOverlayPosition ImgOverlayPosition;

        /// <summary>
        /// ResetSettings enables or hides the play, fade and function controls by this flag.
        /// </summary>
        public static bool HasAddedVideo;
        public static bool HasAudioOnTheFly;
        public static bool HasAudioTrace;
        public static bool HasDifferentDuration;
        public static bool HasExecutedSepia;
        /// <summary>
        /// While any of these three is set, the timeline maps pixels to the edited video, through
        /// SecondsGapAfterEditing.
        /// </summary>
        public static bool IsCombined;
        public static bool IsCutOut;
        public static bool IsTrim;
        public static bool IsImageOverlaySet;
        /// <summary>
        /// Muted with no new sound, the render has no audio, and the volume slider leaves the
        /// player's volume alone.
        /// </summary>
        public static bool IsMuted;
        public static bool IsTrial;
        /// <summary>
        /// True while a render runs on its worker. Removing the video and starting a timeline
        /// selection are then ignored.
        /// </summary>
        public static bool IsWorking;

        /// <summary>
        /// Static backing for the instance property CanExecuteFunctions. Writing the field directly
        /// sends no change notification.
        /// </summary>
        public static bool _canExecuteFunctions;
        public static bool _isStoppedUnderCutout;
        public static bool _isUndoClicked;
        public static bool _videoHasEnded;
        public static string _lastUsedOperation;
        public static double _settingsClickPoint;
        /// <summary>
        /// Screen point of the upload button's top-left corner, set when the upload button is
        /// clicked.
        /// </summary>
        public static System.Windows.Point _uploadButtonLocation;

        #endregion Edit state

        #region Folders

        public static string ProgramDefaultDirectory;
        /// <summary>
        /// Base of every folder below. While it is null, the Path.Combine calls throw
        /// ArgumentNullException.
        /// </summary>
        public static string ProgramDefaultSubDirectory;

        /// <summary>
        /// The program's working folder; MainWindow creates it at start.
        /// </summary>
        public static string VideoDirectory
        {
            get { return ProgramDefaultSubDirectory; }
        }

        /// <summary>
        /// Holds render_ and record_ files. ClearEdits deletes only render_*, but
        /// FlushOutputFolder(null) empties the whole folder.
        /// </summary>
        public static string VideoWorksDirectory
        {
            get { return Path.Combine(VideoDirectory, "works"); }
        }

        public static string ExtractedFramesFolder
        {
            get { return Path.Combine(VideoDirectory, "frames"); }
        }

        public static string SnapshotsDirectory
        {
            get { return Path.Combine(VideoDirectory, "snapshots"); }
        }

        #endregion Folders

        #region Trial

        /// <summary>
        /// Days are counted from the first install date in whole days, as TestVersionWindow counts
        /// them: more than 30 elapsed days end the trial.
        /// </summary>
        public static bool Is30DayTrialOverCheck(NewMajorVersionDefinedBy definedBy)
        {
            // TimeSpan.Days counts whole days and drops the rest, so 30 days and 23 hours still
            // count as 30, which is not over. Day 31 ends the trial.
            return (DateTime.Now - G.FirstInstallDateTime).Days > 30;
        }

        public static TimeSpan DaysToGo
        {
            // The remaining days, floored at zero. Installed 12 days ago gives 18 days; past 30
            // days it stays zero.
            get { return TimeSpan.FromDays(Math.Max(0, 30 - (DateTime.Now - G.FirstInstallDateTime).Days)); }
        }

        public string BuyLink
        {
            get { return L.GetBuyLink(); }
        }

        public string TutorialPath
        {
            // Picks the German tutorial file when the language is German and the English one
            // otherwise, looked up in the program's folder.
            get { return Path.Combine(G.GetAppDirectory(), L.IsGerman() ? S.TutorialName_de : S.TutorialName_en); }
        }

        #endregion Trial

        #region Bindable switches

        private bool _canOperatePause;
        private bool _canOperatePlay;
        private bool _canOperateStop;
        private bool _changePending;
        private bool _fadeinBoxActiv;
        private bool _fadeoutBoxActiv;
        private bool _fadeinEnabled;
        private bool _fadeoutEnabled;
        /// <summary>
        /// Starts enabled; every other switch starts false.
        /// </summary>
        private bool _flushTempFolderEnabled = true;
        private bool _functionsPanelEnabled;
        private bool _restartApp;
        private bool _undoButtonEnabled;

        /// <summary>
        /// SetChangePending sets this and ClearEdits clears it.
        /// </summary>
        public bool CanExecuteFunctions
        {
            get { return _canExecuteFunctions; }
            set
            {
                _canExecuteFunctions = value;
                InvokePropertyChanged("CanExecuteFunctions");
            }
        }

        /// <summary>
        /// Like every switch here, the setter notifies even when the value is unchanged.
        /// </summary>
        public bool CanOperatePause
        {
            get { return _canOperatePause; }
            set
            {
                _canOperatePause = value;
                InvokePropertyChanged("CanOperatePause");
            }
        }

        public bool CanOperatePlay
        {
            get { return _canOperatePlay; }
            set
            {
                _canOperatePlay = value;
                InvokePropertyChanged("CanOperatePlay");
            }
        }

        public bool CanOperateStop
        {
            get { return _canOperateStop; }
            set
            {
                _canOperateStop = value;
                InvokePropertyChanged("CanOperateStop");
            }
        }

        public bool ChangePending
        {
            get { return _changePending; }
            set
            {
                _changePending = value;
                InvokePropertyChanged("ChangePending");
            }
        }

        /// <summary>
        /// The two Box flags follow HasAddedVideo in ResetSettings. The Enabled pair adds fade
        /// filters to the render and drives the preview's brightness.
        /// </summary>
        public bool FadeinBoxActiv
        {
            get { return _fadeinBoxActiv; }
            set
            {
                _fadeinBoxActiv = value;
                InvokePropertyChanged("FadeinBoxActiv");
            }
        }

        public bool FadeoutBoxActiv
        {
            get { return _fadeoutBoxActiv; }
            set
            {
                _fadeoutBoxActiv = value;
                InvokePropertyChanged("FadeoutBoxActiv");
            }
        }

        public bool FadeinEnabled
        {
            get { return _fadeinEnabled; }
            set
            {
                _fadeinEnabled = value;
                InvokePropertyChanged("FadeinEnabled");
            }
        }

        public bool FadeoutEnabled
        {
            get { return _fadeoutEnabled; }
            set
            {
                _fadeoutEnabled = value;
                InvokePropertyChanged("FadeoutEnabled");
            }
        }

        /// <summary>
        /// Only stores and notifies the flag.
        /// </summary>
        public bool FlushTempFolderEnabled
        {
            get { return _flushTempFolderEnabled; }
            set
            {
                _flushTempFolderEnabled = value;
                InvokePropertyChanged("FlushTempFolderEnabled");
            }
        }

        public bool FunctionsPanelEnabled
        {
            get { return _functionsPanelEnabled; }
            set
            {
                _functionsPanelEnabled = value;
                InvokePropertyChanged("FunctionsPanelEnabled");
            }
        }

        public bool RestartApp
        {
            get { return _restartApp; }
            set
            {
                _restartApp = value;
                InvokePropertyChanged("RestartApp");
            }
        }

        public bool UndoButtonEnabled
        {
            get { return _undoButtonEnabled; }
            set
            {
                _undoButtonEnabled = value;
                InvokePropertyChanged("UndoButtonEnabled");
            }
        }

        /// <summary>
        /// An edit was made: the render has something to apply, and it can be undone.
        /// </summary>
        public void SetChangePending()
        {
            // Also runs after a failed render, so the same edits can be rendered again. ClearEdits
            // turns all three off.
            CanExecuteFunctions = true;
            ChangePending = true;
            UndoButtonEnabled = true;
        }

        /// <summary>
        /// Kept in the settings, so the tutorial opens by itself only on the first start.
        /// </summary>
        public bool IsFirstTimeInstalled
        {
            // Read from and written to G.Sk, so the value outlives the process. It reads true
            // while no entry exists.
            get { return G.Sk.GetValue("IsFirstTimeInstalled", true); }
            set
            {
                G.Sk.SetEntry("IsFirstTimeInstalled", value);
                InvokePropertyChanged("IsFirstTimeInstalled");
            }
        }

        public bool NeverShowTutorial
        {
            // Persisted the same way, and false until set.
            get { return G.Sk.GetValue("NeverShowTutorial", false); }
            set
            {
                G.Sk.SetEntry("NeverShowTutorial", value);
                InvokePropertyChanged("NeverShowTutorial");
            }
        }

        #endregion Bindable switches
    }
}
