/*
 * Drives a video editing window: it exposes ICommand properties, each a RelayCommand created on
 * first read, whose execute methods control the player reached through MainHandler.VlcMovieCutter
 * and move the timeline markers Indicator and IndicatorEnd kept as static members of
 * MovieCut.Controls.MainView. Play starts a one-second DispatcherTimer and Pause, Stop and
 * RewindPlayer stop it; the TrackPlaying tick handler advances the markers by the current
 * pixels-per-second scale, and the fraction saved in C.PositionPaused is where the next Play
 * resumes. Cutout and Trim shrink the timeline to the edited length and record the kept or removed
 * ranges in C.ActualCutoutPositions and C.ActualTrimSeconds. The four frame-stepping commands map
 * marker pixels back to player positions through those ranges. Most state is shared through static
 * members of C and MainView rather than this instance, and the static Instance field lets static
 * helpers reach the last constructed view model.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using MovieCut.Controls;
using MovieCut.Controls.Forms;
using MovieCut.Utils;
using NAudio.Wave;
using AbSettings;
using MovieCut.VideoFilters;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using Image = System.Windows.Controls.Image;
using MessageBox = System.Windows.Forms.MessageBox;

namespace MovieCut.ViewModel
{
    public class MainViewmodel : ViewModelBase
    {
        //Singleton
        public static MainViewmodel Instance;
        /// <summary>
        /// Static and so shared by every instance: Play starts it, while Pause, Stop and
        /// RewindPlayer stop it. The constructor sets its interval to 1000 ms, which is why
        /// TrackPlaying treats each tick as exactly one second of playback when it moves the
        /// markers.
        /// </summary>
        public static DispatcherTimer _timer = new DispatcherTimer();
        /// <summary>
        /// Supplies the random number in snapshot file names built by Extract.
        /// </summary>
        private static readonly Random RandomGen = new Random();
        public bool _isPlaying;
        /// <summary>
        /// Chooses which half of Mute runs: false means the next call caches the current levels and
        /// zeroes them, true means the next call restores the cached levels. It changes only when
        /// media is loaded and the matching branch inside Mute was taken.
        /// </summary>
        private bool _isMuted;
        /// <summary>
        /// The volume read just before muting, from the video player when its volume is not
        /// negative, otherwise from AudioPlayer. Without a replacement soundtrack it is cast back
        /// to int and given to the video player on unmute.
        /// </summary>
        private double _volumeCached;
        /// <summary>
        /// The slider value read just before muting. On unmute it is put back on the slider and,
        /// when a replacement soundtrack exists, divided by 100 to become that soundtrack's volume.
        /// </summary>
        private double _volumeSliderPosition;
        private static Process Ffmpeg;
        private static BackgroundWorker Bgw;


        //Constructor
        public MainViewmodel(System.Windows.Forms.Panel p, WindowsFormsHost host)
        {
            //Initialize singleton first of all!
            Instance = this;

            //Get the new instance of the VlcMovieCutter class!
            _vlcMovieCutter = new VlcMovieCutter(p);

            //Provide the global handler!
            MainHandler.VlcMovieCutter = _vlcMovieCutter;
            // The handler puts the transport flags back into the stopped state whenever the player
            // raises PlayerStopped, independent of the Stop command.
            _vlcMovieCutter.GetVideoPlayer().PlayerStopped += Events_PlayerStopped;

            //Get the player's hosting adress!
            Host = host;

            //Instantiate timer!
            _timer.Interval = TimeSpan.FromMilliseconds(1000);
            // Because _timer is static, each constructed view model adds its own TrackPlaying
            // handler to the one shared timer. With the 1000 ms interval set just above, each tick
            // stands for one second of playback on the timeline.
            _timer.Tick += TrackPlaying;
        }

        /// <summary>
        /// Sets the transport flags to the stopped state: play allowed, pause and stop not. Unlike
        /// Stop, it raises no property change events, moves no markers and does not touch the
        /// player position.
        /// </summary>
        private void Events_PlayerStopped(object sender, EventArgs e)
        {
            try
            {
                C.Instance.CanOperatePlay = true;
                C.Instance.CanOperatePause = false;
                C.Instance.CanOperateStop = false;
            }
            catch (Exception ex)
            {
                G.log("Error when stopping player in event! " + ex);
            }
        }


        /// <summary>
        /// The initializer builds a host that the constructor then replaces with its own argument,
        /// which is allowed because readonly fields may be assigned in the constructor.
        /// </summary>
        private readonly WindowsFormsHost Host = new WindowsFormsHost();
        /// <summary>
        /// Brightness and contrast both start at 1. Pause and Stop re-enable ButtonEnabled only
        /// while both are still exactly 1, so any adjustment keeps the rotate and join commands off
        /// until the values return to 1.
        /// </summary>
        private double _brightnessValue = 1;
        private double _contrastValue = 1;
        /// <summary>
        /// Read once, because field initializers run before the constructor body. Later changes to
        /// C.HasAddedVideo reach this field only through the HasVideo setter.
        /// </summary>
        private bool _hasVideo = C.HasAddedVideo;
        /// <summary>
        /// Icon and caption start in the add state. AddOverlay, ChangeOverlayButtonCaption and
        /// AdjustOverlayCaptionToSelectedLanguage switch them between the add and remove states.
        /// </summary>
        private BitmapImage _overlayButtonIcon = new BitmapImage(new Uri(@"/Images/Icons/overlay.png", UriKind.Relative));
        /// <summary>
        /// Taken from the language that is current at construction;
        /// AdjustOverlayCaptionToSelectedLanguage reads it again after the language changes.
        /// </summary>
        private string _overlayButtonCaption = Language.Instance.AddOverlay;
        private VlcMovieCutter _vlcMovieCutter;
        /// <summary>
        /// Gates LeftRotate, RightRotate and JoinVideo through their CanExecute methods. Several
        /// methods write this field directly and then raise the ButtonEnabled event by hand, with
        /// the same visible effect as the property setter.
        /// </summary>
        private bool _buttonEnabled;
        /// <summary>
        /// Gates AddOverlay. Play turns it off, and Pause and Stop turn it back on, so overlays can
        /// be changed only while the video is not playing.
        /// </summary>
        private bool _overlayButtonEnabled;
        /// <summary>
        /// Changed in steps of 90 by LeftRotate and RightRotate and never wrapped into a range, so
        /// three left turns give -270 rather than 90.
        /// </summary>
        private double _rotationAngle;
        /// <summary>
        /// Each command field starts null and is filled on the first read of its property. Every
        /// later read, including repeated bindings to the same property, gets the same RelayCommand
        /// object.
        /// </summary>
        private ICommand _addOverlayCommand;
        private ICommand _addRecordCommand;
        private ICommand _addRecordCommand2;
        private ICommand _addVideoCommand;
        private ICommand _cutoutCommand;
        private ICommand _decreaseBeginTimeCommand;
        private ICommand _decreaseEndTimeCommand;
        private ICommand _executeAndSaveCommand;
        private ICommand _extractCommand;
        private ICommand _increaseBeginTimeCommand;
        private ICommand _increaseEndTimeCommand;
        private ICommand _joinCommand;
        private ICommand _leftRotateCommand;
        private ICommand _manipulateAudiotraceCommand;
        private ICommand _muteVideoCommand;
        private ICommand _pauseVideoCommand;
        private ICommand _playVideoCommand;
        private ICommand _removeAudiotraceCommand;
        private ICommand _resetCommand;
        private ICommand _rightRotateCommand;
        private ICommand _sepiaCommand;
        private ICommand _showExtractedFramesCommand;
        private ICommand _stopVideoCommand;
        private ICommand _trimCommand;
        private ICommand _youtubeUploadCommand;
        private double _xPosition;

        /// <summary>
        /// Setting any value, even the current one, marks a change as pending and turns rotate and
        /// join off. It does this by writing the backing field and raising ButtonEnabled by hand,
        /// the same pair of steps LeftRotate uses.
        /// </summary>
        public double BrightnessValue
        {
            get { return _brightnessValue; }
            set
            {
                _brightnessValue = value;
                InvokePropertyChanged("BrightnessValue");
                C.Instance.SetChangePending();
                _buttonEnabled = false;
                InvokePropertyChanged("ButtonEnabled");
            }
        }

        /// <summary>
        /// Mirrors BrightnessValue: every set marks a pending change and disables ButtonEnabled.
        /// Pause and Stop compare this value with exactly 1 before re-enabling that button.
        /// </summary>
        public double ContrastValue
        {
            get { return _contrastValue; }
            set
            {
                _contrastValue = value;
                InvokePropertyChanged("ContrastValue");
                C.Instance.SetChangePending();
                _buttonEnabled = false;
                InvokePropertyChanged("ButtonEnabled");
            }
        }

        /// <summary>
        /// Only stores the angle and raises the change event. Marking a pending change is done by
        /// LeftRotate and RightRotate, so a direct set through a binding does not mark one.
        /// </summary>
        public double RotationAngle
        {
            get { return _rotationAngle; }
            set
            {
                _rotationAngle = value;
                InvokePropertyChanged("RotationAngle");
            }
        }

        public bool ButtonEnabled
        {
            get { return _buttonEnabled; }
            set
            {
                _buttonEnabled = value;
                InvokePropertyChanged("ButtonEnabled");
            }
        }

        public bool OverlayButtonEnabled
        {
            get { return _overlayButtonEnabled; }
            set
            {
                _overlayButtonEnabled = value;
                InvokePropertyChanged("OverlayButtonEnabled");
            }
        }

        /// <summary>
        /// Keeps no state of its own: it reads and writes C.CanRemoveTrace and raises the change
        /// event so bindings on this view model refresh.
        /// </summary>
        public bool CanRemoveTrace
        {
            get { return C.CanRemoveTrace; }
            set
            {
                C.CanRemoveTrace = value;
                InvokePropertyChanged("CanRemoveTrace");
            }
        }

        public double XPosition
        {
            get { return _xPosition; }
            set
            {
                _xPosition = value;
                InvokePropertyChanged("XPosition");
            }
        }


        public bool HasVideo
        {
            get { return _hasVideo; }
            set 
            { 
                _hasVideo = value;
                InvokePropertyChanged("HasVideo");
            }
        }



        public ICommand ResetCommand
        {
            get
            {
                if (_resetCommand == null)
                {
                    _resetCommand = new RelayCommand(Reset, CanExecuteReset);
                }
                return _resetCommand;
            }
        }

        /// <summary>
        /// Passes false for both arguments to MainHandler.ResetSettings. The command is offered
        /// only under the conditions in CanExecuteReset.
        /// </summary>
        public void Reset(object o)
        {
            MainHandler.ResetSettings(false, false);
        }
        

        /// <summary>
        /// Reset needs a loaded video, undo enabled, a pending change and play allowed. Play clears
        /// CanOperatePlay and UndoButtonEnabled, so the command stays off while playing until Pause
        /// or Stop restore them.
        /// </summary>
        private bool CanExecuteReset(object o)
        {
            
            return C.HasAddedVideo && C.Instance.UndoButtonEnabled && C.Instance.ChangePending && C.Instance.CanOperatePlay;
        }

        public ICommand LeftRotateCommand
        {
            get
            {
                if (_leftRotateCommand == null)
                {
                    _leftRotateCommand = new RelayCommand(LeftRotate, CanExecuteLeftRotate);
                }
                return _leftRotateCommand;
            }
        }

        /// <summary>
        /// Goes through the RotationAngle property so bindings see the new angle, then marks a
        /// change as pending and disables rotate and join. In this class, Pause and Stop are what
        /// turn ButtonEnabled back on.
        /// </summary>
        public void LeftRotate(object o)
        {
            RotationAngle -= 90;
            C.Instance.SetChangePending();
            _buttonEnabled = false;
            InvokePropertyChanged("ButtonEnabled");
        }

        private bool CanExecuteLeftRotate(object o)
        {
            return ButtonEnabled;
        }




        public ICommand RightRotateCommand
        {
            get
            {
                if (_rightRotateCommand == null)
                {
                    _rightRotateCommand = new RelayCommand(RightRotate, CanExecuteRightRotate);
                }
                return _rightRotateCommand;
            }
        }

        /// <summary>
        /// Adds 90 in the same way, so one left turn and one right turn bring the angle back to its
        /// earlier value. It also leaves ButtonEnabled false afterwards.
        /// </summary>
        public void RightRotate(object o)
        {
            RotationAngle += 90;
            C.Instance.SetChangePending();
            _buttonEnabled = false;
            InvokePropertyChanged("ButtonEnabled");
        }

        private bool CanExecuteRightRotate(object o)
        {
            return ButtonEnabled;
        }


        public ICommand AddVideoCommand
        {
            get
            {
                if (_addVideoCommand == null)
                {
                    _addVideoCommand = new RelayCommand(Add, CanExecuteAdd);
                }
                return _addVideoCommand;
            }
        }

        /// <summary>
        /// Hands the player wrapper to MainHandler.AddVideo. CanExecuteAdd returns true, so this
        /// command is available in every state.
        /// </summary>
        public void Add(object o)
        {
            
            MainHandler.AddVideo(_vlcMovieCutter);
        }

        private bool CanExecuteAdd(object o)
        {
            return true;
        }

        public ICommand ShowExtractedFramesCommand
        {
            get
            {
                if (_showExtractedFramesCommand == null)
                {
                    _showExtractedFramesCommand = new RelayCommand(ShowFrames, CanExecuteShowFrames);
                }
                return _showExtractedFramesCommand;
            }
        }

        /// <summary>
        /// Starts a process whose file name is C.ExtractedFramesFolder. Any exception from creating
        /// or starting it is caught and passed to G.log with the exception text.
        /// </summary>
        public void ShowFrames(object o)
        {
            try
            {
                var folderProcess = new Process {StartInfo = {FileName = C.ExtractedFramesFolder}};
                folderProcess.Start();    
            }
            catch (Exception ex)
            {
                G.log("could not open the extracted frames directory! " + ex);
            }
        }

        private bool CanExecuteShowFrames(object o)
        {
            return !C.IsWorking && C.HasAddedVideo;
        }

        public ICommand PlayVideoCommand
        {
            get
            {
                if (_playVideoCommand == null)
                {
                    _playVideoCommand = new RelayCommand(Play, CanExecutePlay);
                }
                return _playVideoCommand;
            }
        }

        /// <summary>
        /// Resumes playback from C.PositionPaused, or from the start when it holds -1, after
        /// choosing the video volume and starting any replacement soundtrack. The combined, cut-out
        /// and trim branches run the same steps and always prepare a fade-in when enabled. The last
        /// branch, for an unedited video, prepares it only when the begin marker is at 0.
        /// Afterwards it clears any selection, starts the timer and switches the buttons to the
        /// playing state.
        /// </summary>
        public void Play(object o)
        {
            try
            {
                // Without loaded media nothing happens and the transport flags keep their values.
                if (_vlcMovieCutter.GetVideoPlayer().CurrentMedia != null)
                {
                    // C.IsMuted, which AddTrace sets together with a replacement soundtrack,
                    // silences the video. Otherwise the slider value is cast to int, so a slider
                    // at 57.8 gives a volume of 57.
                    if (C.IsMuted)
                    {
                        _vlcMovieCutter.GetVideoPlayer().Volume = 0;
                        
                    }
                    else
                    {
                        _vlcMovieCutter.GetVideoPlayer().Volume = (int)MovieCut.Controls.MainView.VolumeChanger.Value;
                    }

                    // A replacement soundtrack plays in AudioPlayer alongside the video. Pause,
                    // Stop, Cutout and Trim pause or stop it again, so it stays in step with the
                    // video's transport state.
                    if (C.NewAudioPath != null)
                    {
                        MovieCut.Controls.MainView.AudioPlayer.Play();
                    }

                    // The branch order is combined, cut-out, trim, then unedited. The first three
                    // do identical work, so the order only decides whether the last branch's X1
                    // check on the fade-in applies.
                    if (C.IsCombined)
                    {
                        // Position is a fraction of the whole file, from 0 to 1. A saved value of
                        // -1 is treated as no saved position, so playback then starts at 0.
                        if (C.PositionPaused != -1)
                            _vlcMovieCutter.GetVideoPlayer().Position = C.PositionPaused;
                        else
                            _vlcMovieCutter.GetVideoPlayer().Position = 0f;

                        // Brightness is dropped to 0 before Play, so playback starts from a dark
                        // frame when fade-in is enabled.
                        if (C.Instance.FadeinEnabled)
                        {
                            _vlcMovieCutter.GetVideoPlayer().Adjust.Brightness = 0f;
                        }

                        _vlcMovieCutter.Play();

                        //Hide start frame (from canvas)
                        if (MovieCut.Controls.MainView.StartFrame.IsVisible)
                            MovieCut.Controls.MainView.StartFrame.Visibility = Visibility.Collapsed;



                    }

                    else if (C.IsCutOut)
                    {
                        if (C.PositionPaused != -1)
                            _vlcMovieCutter.GetVideoPlayer().Position = C.PositionPaused;
                        else
                            _vlcMovieCutter.GetVideoPlayer().Position = 0f;



                        if (C.Instance.FadeinEnabled)
                        {
                            _vlcMovieCutter.GetVideoPlayer().Adjust.Brightness = 0f;
                        }
                        

                        _vlcMovieCutter.Play();

                        //Hide start frame (from canvas)
                        if (MovieCut.Controls.MainView.StartFrame.IsVisible)
                            MovieCut.Controls.MainView.StartFrame.Visibility = Visibility.Collapsed;



                    }
                    else if (C.IsTrim)
                    {
                        if (C.PositionPaused != -1)
                            _vlcMovieCutter.GetVideoPlayer().Position = C.PositionPaused;
                        else
                            _vlcMovieCutter.GetVideoPlayer().Position = 0f;



                        if (C.Instance.FadeinEnabled)
                        {
                            _vlcMovieCutter.GetVideoPlayer().Adjust.Brightness = 0f;
                        }
                        
                        _vlcMovieCutter.Play();

                        //Hide start frame (from canvas)
                        if (MovieCut.Controls.MainView.StartFrame.IsVisible)
                            MovieCut.Controls.MainView.StartFrame.Visibility = Visibility.Collapsed;

                    }
                    else
                    {

                        if (C.PositionPaused != -1)
                            _vlcMovieCutter.GetVideoPlayer().Position = C.PositionPaused;
                        else
                            _vlcMovieCutter.GetVideoPlayer().Position = 0f;


                        // X1 of 0 means the begin marker sits at the very start of the unedited
                        // timeline, so resuming from the middle of the video starts without the
                        // dark frame.
                        if (C.Instance.FadeinEnabled && MovieCut.Controls.MainView.Indicator.X1 == 0)//WE ONLY FADE IN AT 0!
                        {
                            _vlcMovieCutter.GetVideoPlayer().Adjust.Brightness = 0f;
                        }
                        
                        _vlcMovieCutter.Play();

                        //Hide start frame (from canvas)
                        if (MovieCut.Controls.MainView.StartFrame.IsVisible)
                            MovieCut.Controls.MainView.StartFrame.Visibility = Visibility.Collapsed;

                    }

                    // Any selection is dropped before playing: the range canvas width becomes 0
                    // and the end marker is moved onto the begin marker. TrackPlaying then moves
                    // both markers together as a single playhead.
                    if (MovieCut.Controls.MainView.SelectedRangeCanvas.Width > 0 ||
                        MovieCut.Controls.MainView.Indicator.X1 != MovieCut.Controls.MainView.IndicatorEnd.X1)
                    {
                        MovieCut.Controls.MainView.SelectedRangeCanvas.Width = 0;
                        MovieCut.Controls.MainView.IndicatorEnd.X1 = MovieCut.Controls.MainView.Indicator.X1;
                        MovieCut.Controls.MainView.IndicatorEnd.X2 = MovieCut.Controls.MainView.Indicator.X2;
                        
                    }

                    // Started only after the player, so the first tick, one second later, moves
                    // the markers by one second's worth of pixels from where playback began.
                    _timer.Start();
                    // Both button flags go through their properties here, so their bindings
                    // refresh. The fade boxes and undo are also locked for the time the video
                    // plays.
                    ButtonEnabled = false;
                    OverlayButtonEnabled = false;

                    C.Instance.FadeinBoxActiv = false;
                    C.Instance.FadeoutBoxActiv = false;
                    // Puts the flags in the playing state: only pause and stop allowed. The change
                    // events for these names are raised on this view model, while the values
                    // themselves live on C.Instance.
                    C.Instance.CanOperateStop = true;
                    InvokePropertyChanged ("CanOperateStop");
                    C.Instance.CanOperatePlay = false;
                    InvokePropertyChanged ("CanOperatePlay");
                    C.Instance.CanOperatePause = true;
                    InvokePropertyChanged ("CanOperatePause");
                    C.Instance.UndoButtonEnabled = false;
                }
            }
            catch (Exception ex)
            {
                G.log("Could not play video at: " + C.VideoSourcePath + " Exception: " + ex);
            }
        }

        /// <summary>
        /// Play is available when no work is running and C.Instance.CanOperatePlay is set, which
        /// Pause, Stop and the stopped-player handler set.
        /// </summary>
        private bool CanExecutePlay(object o)
        {
            return  !C.IsWorking && C.Instance.CanOperatePlay;
        }

        public ICommand PauseVideoCommand
        {
            get
            {
                if (_pauseVideoCommand == null)
                {
                    _pauseVideoCommand = new RelayCommand(Pause, CanExecutePause);
                }
                return _pauseVideoCommand;
            }
        }

        /// <summary>
        /// Pauses the player and saves its fractional position in C.PositionPaused, which Play uses
        /// to resume and the frame-stepping commands overwrite afterwards. It stops the timer so
        /// the markers freeze, pauses any replacement soundtrack and restores the paused-state
        /// flags. The optional parameter lets Extract call it directly without a command argument.
        /// </summary>
        public void Pause(object o = null)
        {
            try
            {
                // Uses MainHandler.VlcMovieCutter rather than _vlcMovieCutter; the constructor
                // assigns the same object to both.
                if (MainHandler.VlcMovieCutter.GetVideoPlayer().CurrentMedia != null)
                {
                    MainHandler.VlcMovieCutter.Pause();

                    // Read after pausing, so the saved fraction is the point where the player
                    // actually halted.
                    C.PositionPaused = MainHandler.VlcMovieCutter.GetVideoPlayer().Position;

                    _timer.Stop();

                    if (C.NewAudioPath != null)
                    {
                        MovieCut.Controls.MainView.AudioPlayer.Pause();
                    }

                    // Rotate and join come back only for an unedited video whose brightness and
                    // contrast are both still exactly 1. After a cut-out, trim or combined edit
                    // ButtonEnabled stays false.
                    if (!C.IsTrim && !C.IsCutOut && !C.IsCombined)
                    {
                        if (_brightnessValue == 1 && _contrastValue == 1)
                        {
                            ButtonEnabled = true;
                        }
                    }

                    // Overlays can be changed again once playback is paused.
                    OverlayButtonEnabled = true;

                    C.Instance.FadeinBoxActiv = true;
                    C.Instance.FadeoutBoxActiv = true;
                    C.Instance.CanOperateStop = false;
                    InvokePropertyChanged("CanOperateStop");
                    C.Instance.CanOperatePlay = true;
                    InvokePropertyChanged("CanOperatePlay");
                    C.Instance.CanOperatePause = false;
                    InvokePropertyChanged("CanOperatePause");
                    // Groups as (!C._isUndoClicked && CanExecuteFunctions(null)) ||
                    // C.Instance.ChangePending. A pending change always re-enables undo; otherwise
                    // undo must not have been clicked and the save command must be executable.
                    // Undo is never switched off here; Play did that.
                    if (!C._isUndoClicked && CanExecuteFunctions(null) || C.Instance.ChangePending)
                        C.Instance.UndoButtonEnabled = true;
                }
            }
            catch (Exception ex)
            {
                G.log("Could not pause video at: " + C.VideoSourcePath + " Exception: " + ex);
            }
        }

        /// <summary>
        /// Pause is available when no work is running and C.Instance.CanOperatePause is set, which
        /// only Play does in this class.
        /// </summary>
        private bool CanExecutePause(object o)
        {
            return  !C.IsWorking && C.Instance.CanOperatePause;
        }

        public ICommand StopVideoCommand
        {
            get
            {
                if (_stopVideoCommand == null)
                {
                    _stopVideoCommand = new RelayCommand(Stop, CanExecuteStop);
                }
                return _stopVideoCommand;
            }
        }

        /// <summary>
        /// Pauses the player and moves it to the start of the edited result: the cut-out start, the
        /// end of a trim beginning at 0, or 0. It then resets the markers, time labels, start frame
        /// and transport flags to the stopped state. lock(this) makes concurrent Stop calls on one
        /// instance run one after another, and TrackPlaying also calls this method at the end of
        /// playback.
        /// </summary>
        public void Stop(object o = null)
        {
            lock (this)
            {

                try
                {
                    if (MainHandler.VlcMovieCutter.GetVideoPlayer().CurrentMedia != null)
                    {

                        // The timer stops first, so no tick moves the markers while they are being
                        // reset below.
                        _timer.Stop();

                        if (C.NewAudioPath != null)
                        {
                            MovieCut.Controls.MainView.AudioPlayer.Stop();
                        }

                        // Under a cut-out, alone or combined with a trim, stopping rewinds to the
                        // cut-out's start fraction rather than to 0.
                        if (C.IsCutOut || C.IsCombined)
                        {
                            MovieCut.Controls.MainView.Indicator.X1 = 0;
                            MovieCut.Controls.MainView.Indicator.X2 = 0;
                            MovieCut.Controls.MainView.IndicatorEnd.X1 = 0;
                            MovieCut.Controls.MainView.IndicatorEnd.X2 = 0;


                            // This flag is set only here and in RewindPlayer's cut-out branch.
                            C._isStoppedUnderCutout = true;

                            // Pause, a 100 ms wait on the calling thread, then a seek: each of the
                            // three branches uses this order before setting Position.
                            MainHandler.VlcMovieCutter.Pause();

                            Thread.Sleep(100);

                            // First().Key is the start fraction of the stored cut-out pair. Cutout
                            // clears the dictionary before adding its pair, so after a cut-out it
                            // holds just that one.
                            MainHandler.VlcMovieCutter.GetVideoPlayer().Position = (float)C.ActualCutoutPositions.First().Key;

                            // The resume position matches the seek, so the next Play starts at the
                            // cut-out's first frame.
                            C.PositionPaused = (float)C.ActualCutoutPositions.First().Key;
                        }
                        else if (C.IsTrim)
                        {
                            MovieCut.Controls.MainView.Indicator.X1 = 0;
                            MovieCut.Controls.MainView.Indicator.X2 = 0;
                            MovieCut.Controls.MainView.IndicatorEnd.X1 = 0;
                            MovieCut.Controls.MainView.IndicatorEnd.X2 = 0;

                            MainHandler.VlcMovieCutter.Pause();

                            Thread.Sleep(100);

                            // A trim starting at second 0 means the result begins after it. The
                            // loop follows trims that start exactly where the previous one ended,
                            // in the order the keys are enumerated. Example: {0:5, 5:8} moves
                            // oldSecond from 0 to 5 to 8, and for a 100 s file the player goes to
                            // 0.08. The positions set inside the loop are overwritten by the one
                            // after it.
                            if (C.ActualTrimSeconds.Keys.Contains(0))
                            {
                                double oldSecond = 0;
                                foreach (double trimStart in C.ActualTrimSeconds.Keys)
                                {
                                    if (oldSecond == trimStart)
                                    {
                                        MainHandler.VlcMovieCutter.GetVideoPlayer().Position = (float)(C.ActualTrimSeconds[trimStart] /
                                                                                        MovieCut.Controls.MainView.realVideoDuration);
                                        oldSecond = C.ActualTrimSeconds[trimStart];
                                    }
                                }


                                MainHandler.VlcMovieCutter.GetVideoPlayer().Position = (float)(oldSecond /
                                                                                    MovieCut.Controls.MainView.realVideoDuration);
                                C.PositionPaused = (float)(oldSecond / MovieCut.Controls.MainView.realVideoDuration);
                            }
                            else
                            {
                                // Without a trim at second 0, the edited result starts at the
                                // file's beginning.
                                MainHandler.VlcMovieCutter.GetVideoPlayer().Position = 0f;
                                C.PositionPaused = 0f;
                            }
                        }
                        else
                        {
                            MovieCut.Controls.MainView.Indicator.X1 = 0;
                            MovieCut.Controls.MainView.Indicator.X2 = 0;
                            MovieCut.Controls.MainView.IndicatorEnd.X1 = 0;
                            MovieCut.Controls.MainView.IndicatorEnd.X2 = 0;

                            // This branch pauses through GetVideoPlayer() directly rather than
                            // through the wrapper's Pause, then rewinds to 0.
                            MainHandler.VlcMovieCutter.GetVideoPlayer().Pause();
                            Thread.Sleep(100);

                            MainHandler.VlcMovieCutter.GetVideoPlayer().Position = 0f;
                            C.PositionPaused = 0f;
                        }

                        //Reset video adjusting which were intended for fading in and out
                        if (C.Instance.FadeinEnabled || C.Instance.FadeoutEnabled)
                        {
                            MovieCut.Controls.MainView._shutOff = true;
                        }

                        //Reset
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (ThreadStart)delegate
                        {
                            // Dispatcher.Invoke returns only after the delegate has run, so the
                            // runtime label already reads 0:00:00 when the marker labels below are
                            // reset.
                            MovieCut.Controls.MainView.RuntimeView.Text = TimeSpan.Zero.ToString("g");
                        });


                        // While the start frame is visible, the frame-stepping, extract and sepia
                        // commands are disabled by their CanExecute methods.
                        MovieCut.Controls.MainView.StartFrame.Visibility = Visibility.Visible;
                        MovieCut.Controls.MainView.IndicatorBeginTime.Text = TimeSpan.Zero.ToString("g");
                        MovieCut.Controls.MainView.IndicatorEndTime.Text = TimeSpan.Zero.ToString("g");

                        // Same rule as in Pause: only an unedited video with brightness and
                        // contrast at exactly 1 gets rotate and join back.
                        if (!C.IsTrim && !C.IsCutOut && !C.IsCombined)
                        {
                            if (_brightnessValue == 1 && _contrastValue == 1)
                            {
                                ButtonEnabled = true;
                            }
                        }

                        OverlayButtonEnabled = true;

                        C.Instance.FadeinBoxActiv = true;
                        C.Instance.FadeoutBoxActiv = true;
                        C.Instance.CanOperateStop = false;
                        InvokePropertyChanged("CanOperateStop");
                        C.Instance.CanOperatePlay = true;
                        InvokePropertyChanged("CanOperatePlay");
                        C.Instance.CanOperatePause = false;
                        InvokePropertyChanged("CanOperatePause");
                        if (!C._isUndoClicked && CanExecuteFunctions(null) || C.Instance.ChangePending)
                            C.Instance.UndoButtonEnabled = true;
                    }
                }
                catch (Exception ex)
                {
                    // After a failure the progress canvas is enabled again, so the timeline stays
                    // usable.
                    G.log("Could not stop video at: " + C.VideoSourcePath + " Exception: " + ex);
                    MovieCut.Controls.MainView.ProgressCanvas.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Stop is available when no work is running and C.Instance.CanOperateStop is set, which
        /// only Play does in this class.
        /// </summary>
        private bool CanExecuteStop(object o)
        {
            return  !C.IsWorking && C.Instance.CanOperateStop;
        }

        public ICommand MuteVideoCommand
        {
            get
            {
                if (_muteVideoCommand == null)
                {
                    _muteVideoCommand = new RelayCommand(Mute, CanExecuteMute);
                }
                return _muteVideoCommand;
            }
        }

        /// <summary>
        /// Toggles between muted and unmuted and reads the command parameter as the Image whose
        /// icon is swapped. A parameter that is not an Image only skips the icon change; the volume
        /// is handled the same.
        /// </summary>
        public void Mute(object o = null)
        {
            var image = o as Image;


            try
            {
                // The first call caches the volume and slider position and sets them to 0. The
                // next call restores them. A replacement soundtrack is muted in its own player
                // instead of in the video, and gets its volume back from the slider (0 to 100) as
                // the player's 0 to 1.
                if (!_isMuted)
                {
                    // Without loaded media neither half does anything, and _isMuted keeps its
                    // value.
                    if (MainHandler.VlcMovieCutter.GetVideoPlayer().CurrentMedia != null)
                    {
                        // The first branch is taken when the video player reports a volume of 0 or
                        // more. The second runs only when it does not and the soundtrack player's
                        // volume is 0 or more.
                        if(MainHandler.VlcMovieCutter.GetVideoPlayer().Volume >= 0)
                        {
                            _volumeCached = MainHandler.VlcMovieCutter.GetVideoPlayer().Volume;
                            _volumeSliderPosition = MovieCut.Controls.MainView.VolumeChanger.Value;

                            if (C.NewAudioPath != null)
                            {
                                MovieCut.Controls.MainView.AudioPlayer.Volume = 0;
                            }
                            else
                            {
                                MainHandler.VlcMovieCutter.GetVideoPlayer().Volume = 0;
                            }

                            // The slider goes to 0 as well, so the cached slider position is what
                            // later brings the visible level back.
                            MovieCut.Controls.MainView.VolumeChanger.Value = 0;

                            _isMuted = true;

                            if (image != null)
                            {
                                image.Source = new BitmapImage(new Uri(@"/Images/Icons/volume_off_icon.png", UriKind.Relative));
                            }
                        }
                        else if (MovieCut.Controls.MainView.AudioPlayer.Volume >= 0)
                        {
                            _volumeCached = MovieCut.Controls.MainView.AudioPlayer.Volume;
                            _volumeSliderPosition = MovieCut.Controls.MainView.VolumeChanger.Value;

                            if (C.NewAudioPath != null)
                            {
                                MovieCut.Controls.MainView.AudioPlayer.Volume = 0;
                            }
                            else
                            {
                                MainHandler.VlcMovieCutter.GetVideoPlayer().Volume = 0;
                            }

                            MovieCut.Controls.MainView.VolumeChanger.Value = 0;

                            _isMuted = true;

                            if (image != null)
                            {
                                image.Source = new BitmapImage(new Uri(@"/Images/Icons/volume_off_icon.png", UriKind.Relative));
                            }
                        }
                    }
                }
                else
                {
                    // Unmuting also requires loaded media and a cached volume of 0 or more.
                    if (MainHandler.VlcMovieCutter.GetVideoPlayer().CurrentMedia != null)
                    {
                        if (MainHandler.VlcMovieCutter.GetVideoPlayer().Volume >= 0 && _volumeCached >= 0)
                        {
                            if (C.NewAudioPath != null)
                            {
                                // The soundtrack level comes from the cached slider position, not
                                // from _volumeCached: a slider at 80 before muting gives 0.8.
                                MovieCut.Controls.MainView.AudioPlayer.Volume = _volumeSliderPosition / 100;
                            }
                            else
                            {
                                // The cached value is cast back to int, as in Play, before it goes
                                // to the video player.
                                MainHandler.VlcMovieCutter.GetVideoPlayer().Volume = (int)_volumeCached;
                            }

                            // The slider is restored after the player, so both show the level that
                            // was there before muting.
                            MovieCut.Controls.MainView.VolumeChanger.Value = _volumeSliderPosition;

                            _isMuted = false;

                            if (image != null)
                            {
                                image.Source = new BitmapImage(new Uri(@"/Images/Icons/volume_on_icon.png", UriKind.Relative));
                            }
                        }
                        else if (MovieCut.Controls.MainView.AudioPlayer.Volume >= 0 && _volumeCached >= 0)
                        {
                            if (C.NewAudioPath != null)
                            {
                                MovieCut.Controls.MainView.AudioPlayer.Volume = _volumeSliderPosition / 100;
                            }
                            else
                            {
                                MainHandler.VlcMovieCutter.GetVideoPlayer().Volume = (int)_volumeCached;
                            }

                            MovieCut.Controls.MainView.VolumeChanger.Value = _volumeSliderPosition;

                            _isMuted = false;

                            if (image != null)
                            {
                                image.Source = new BitmapImage(new Uri(@"/Images/Icons/volume_on_icon.png", UriKind.Relative));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                G.log("Could not stop video at: " + C.VideoSourcePath + " Exception: " + ex);
            }
        }

        /// <summary>
        /// Mute is offered whenever a video is loaded and no work is running, whether or not it is
        /// playing.
        /// </summary>
        private bool CanExecuteMute(object o)
        {
            return !C.IsWorking && C.HasAddedVideo;
        }


        public ICommand IncreaseBeginTimeCommand
        {
            get
            {
                if (_increaseBeginTimeCommand == null)
                {
                    _increaseBeginTimeCommand = new RelayCommand(IncreaseBeginTime, CanExecuteIncreaseBeginTime);
                }
                return _increaseBeginTimeCommand;
            }
        }

        /// <summary>
        /// Moves the begin marker one frame later, or both markers when they sit at the same time.
        /// It first converts both markers from pixels to milliseconds with the scale of the current
        /// edit mode. Then, per mode, it sets the new marker pixels, the time labels and the player
        /// position. At the end it saves the player position in C.PositionPaused so a later Play
        /// resumes there.
        /// </summary>
        public void IncreaseBeginTime(object o)
        {
            double beginIndicatorMilliseconds;
            double endIndicatorMilliseconds;

            // One frame's length in whole milliseconds, computed as 1 / FrameRate * 1000 and
            // converted to int. A step of 40 ms is used whenever FrameRate is not above 0.
            var frameDuration = MainHandler.FrameRate > 0 ? Convert.ToInt32((1 / MainHandler.FrameRate) * 1000) : 40;

            // With only a cut-out, marker pixels are spread over the cut-out part of the file:
            // time = (start fraction + length fraction * X / canvas width) * duration. Example:
            // pair (0.2, 0.6), X1 of 250 px on a 1000 px canvas, 100 s file: (0.2 + 0.4 * 0.25) *
            // 100 = 30 s, or 30000 ms.
            if (C.IsCutOut && !C.IsTrim && !C.IsCombined)
            {
                var cutoutStartFraction = C.ActualCutoutPositions.First().Key;
                var cutoutLengthFraction = C.ActualCutoutPositions.First().Value - C.ActualCutoutPositions.First().Key;
                beginIndicatorMilliseconds = TimeSpan.FromSeconds((cutoutStartFraction + (cutoutLengthFraction * MovieCut.Controls.MainView.Indicator.X1) / MovieCut.Controls.MainView.TimelineCanvas.RenderSize.Width) * MovieCut.Controls.MainView.realVideoDuration).TotalMilliseconds;
                endIndicatorMilliseconds = TimeSpan.FromSeconds((cutoutStartFraction + (cutoutLengthFraction * MovieCut.Controls.MainView.IndicatorEnd.X1) / MovieCut.Controls.MainView.TimelineCanvas.RenderSize.Width) * MovieCut.Controls.MainView.realVideoDuration).TotalMilliseconds;
            }
            else if (C.IsTrim || C.IsCombined)
            {
                beginIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
                endIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.IndicatorEnd.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
            }
            else
            { 
                beginIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1/C.SecondsGap).TotalMilliseconds;
                endIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.IndicatorEnd.X1/C.SecondsGap).TotalMilliseconds;
            }

            try
            {
                // Equal times mean there is no selection, so both markers step together as one
                // playhead. Different times mean a selection, and only the begin marker moves. The
                // edited-mode branches below recompute the old time from X1 themselves and use
                // these values only in the bound tests.
                if (beginIndicatorMilliseconds == endIndicatorMilliseconds)
                {
                    var videoPositionInSecondsIndicator = TimeSpan.FromMilliseconds(beginIndicatorMilliseconds + frameDuration).TotalSeconds;
                    var videoPositionInSecondsIndicatorEnd = TimeSpan.FromMilliseconds(endIndicatorMilliseconds + frameDuration).TotalSeconds;

                    // The step is refused when either moved time would pass realVideoDuration. No
                    // lower bound is needed, because this method only adds a frame.
                    if (videoPositionInSecondsIndicator <= MovieCut.Controls.MainView.realVideoDuration && videoPositionInSecondsIndicatorEnd <= MovieCut.Controls.MainView.realVideoDuration)
                    {
                        if (C.IsCutOut && !C.IsTrim && !C.IsCombined)
                        {
                            // Here the old time is X1 / C.SecondsGapAfterEditing, the time within
                            // the shortened timeline rather than the file time computed above, so
                            // the labels show time inside the cut-out.
                            var oldIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
                            var newIndicatorMilliseconds = oldIndicatorMilliseconds + frameDuration;

                            MovieCut.Controls.MainView.IndicatorBeginTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");
                            MovieCut.Controls.MainView.IndicatorEndTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                            // The new time is turned back into pixels of the edited timeline, so
                            // a marker at 0 px moves as well. Example: 2040 ms at 50 px per second
                            // gives 102 px.
                            var newPositionToSet = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).TotalSeconds * C.SecondsGapAfterEditing;

                            MovieCut.Controls.MainView.Indicator.X1 = newPositionToSet;
                            MovieCut.Controls.MainView.Indicator.X2 = newPositionToSet;
                            MovieCut.Controls.MainView.IndicatorEnd.X1 = newPositionToSet;
                            MovieCut.Controls.MainView.IndicatorEnd.X2 = newPositionToSet;

                            // The player moves by the same time as the marker, so it stays in
                            // step with the timeline.
                            MainHandler.VlcMovieCutter.GetVideoPlayer().Position =
                                (float)(MainHandler.VlcMovieCutter.GetVideoPlayer().Position +
                                TimeSpan.FromMilliseconds(newIndicatorMilliseconds - oldIndicatorMilliseconds).TotalSeconds / MovieCut.Controls.MainView.realVideoDuration);
                        }

                        else if (C.IsTrim && !C.IsCutOut && !C.IsCombined)
                        {


                            // The old time is the marker's time on the shortened result; the file
                            // time is worked out below from the new pixel position.
                            var oldIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1/C.SecondsGapAfterEditing).TotalMilliseconds;
                            
                            var newIndicatorMilliseconds = oldIndicatorMilliseconds + frameDuration;
                            
                            MovieCut.Controls.MainView.IndicatorBeginTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");
                            MovieCut.Controls.MainView.IndicatorEndTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");
                            
                            var newPositionToSet = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).TotalSeconds * C.SecondsGapAfterEditing;


                            
                            MovieCut.Controls.MainView.Indicator.X1 = newPositionToSet;
                            MovieCut.Controls.MainView.Indicator.X2 = newPositionToSet;
                            MovieCut.Controls.MainView.IndicatorEnd.X1 = newPositionToSet;
                            MovieCut.Controls.MainView.IndicatorEnd.X2 = newPositionToSet;

                            // The loop adds back each removed span whose start is at or before the
                            // running time, turning result time into file time. Example: trims
                            // {3:6}, marker at 4 s: 4 + 3 = 7 s.
                            var tempTimeExpectedToSkip = newPositionToSet / C.SecondsGapAfterEditing;

                            foreach (double key in C.ActualTrimSeconds.Keys)
                            {

                                if (tempTimeExpectedToSkip >= key)
                                    tempTimeExpectedToSkip = tempTimeExpectedToSkip + (C.ActualTrimSeconds[key] - key); //5 + (7-5)=7
                            }

                            // Dividing by the full file length turns file seconds into the
                            // player's fractional Position: 7 s of a 100 s file gives 0.07.
                            var calculatedPosition = tempTimeExpectedToSkip/MovieCut.Controls.MainView.realVideoDuration;


                            MainHandler.VlcMovieCutter.GetVideoPlayer().Position = (float)calculatedPosition;
                        }
                        else if (C.IsCombined)
                        {
                            // Combined edits convert the old time on the shortened result in the
                            // same way as the trim-only branch.
                            var oldIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1/C.SecondsGapAfterEditing).TotalMilliseconds;

                            var newIndicatorMilliseconds = oldIndicatorMilliseconds + frameDuration;

                            MovieCut.Controls.MainView.IndicatorBeginTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");
                            MovieCut.Controls.MainView.IndicatorEndTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                            var newPositionToSet = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).TotalSeconds * C.SecondsGapAfterEditing;

                            MovieCut.Controls.MainView.Indicator.X1 = newPositionToSet;
                            MovieCut.Controls.MainView.Indicator.X2 = newPositionToSet;
                            MovieCut.Controls.MainView.IndicatorEnd.X1 = newPositionToSet;
                            MovieCut.Controls.MainView.IndicatorEnd.X2 = newPositionToSet;

                            // The cut-out start is added in seconds before the trims are applied.
                            // Example: a cut-out starting at 0.2 of a 100 s file and a marker 3 s
                            // into the result give 20 + 3 = 23 s. Each trim starting at or before
                            // 23 s then pushes that time further.
                            var cutoutPositionOnVideo = C.ActualCutoutPositions.First().Key;
                            var calculatedCutoutPositionOnVideo = (newPositionToSet/C.SecondsGapAfterEditing)/MovieCut.Controls.MainView.realVideoDuration;
                            var positionToMove = cutoutPositionOnVideo +calculatedCutoutPositionOnVideo;
                            var expectedPosition = positionToMove*MovieCut.Controls.MainView.realVideoDuration;

                            var tempTimeExpectedToSkip = expectedPosition;

                            foreach (double key in C.ActualTrimSeconds.Keys)
                            {

                                if (tempTimeExpectedToSkip >= key)
                                    tempTimeExpectedToSkip = tempTimeExpectedToSkip + (C.ActualTrimSeconds[key] - key); //5 + (7-5)=7
                            }

                            var calculatedPosition = (float)(tempTimeExpectedToSkip / MovieCut.Controls.MainView.realVideoDuration);


                            MainHandler.VlcMovieCutter.GetVideoPlayer().Position = calculatedPosition;
                        }
                        else
                        {
                            // Markers are placed from the stepped seconds times C.SecondsGap, and
                            // the player from X1 back through the same scale, so marker, player
                            // and labels share one value. Example: 5.04 s at 10 px/s puts both
                            // markers at 50.4 px and the player at 0.0504 of a 100 s file.
                            MovieCut.Controls.MainView.Indicator.X1 = videoPositionInSecondsIndicator * C.SecondsGap;
                            MovieCut.Controls.MainView.Indicator.X2 = videoPositionInSecondsIndicator * C.SecondsGap;
                            MovieCut.Controls.MainView.IndicatorEnd.X1 = (videoPositionInSecondsIndicatorEnd) * C.SecondsGap;
                            MovieCut.Controls.MainView.IndicatorEnd.X2 = (videoPositionInSecondsIndicatorEnd) * C.SecondsGap;

                            MainHandler.VlcMovieCutter.GetVideoPlayer().Position =
                                (float)(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGap /
                                 MovieCut.Controls.MainView.realVideoDuration);

                            MovieCut.Controls.MainView.IndicatorBeginTime.Text =
                                TimeSpan.FromSeconds(videoPositionInSecondsIndicator).ToString("g");

                            MovieCut.Controls.MainView.IndicatorEndTime.Text =
                                TimeSpan.FromSeconds(videoPositionInSecondsIndicatorEnd).ToString("g");
                        }
                    }
                }
                else
                {
                    // With a selection, the begin marker steps only while it is not past the end
                    // marker; the end marker and its time stay where they are.
                    if (MovieCut.Controls.MainView.Indicator.X1 <= MovieCut.Controls.MainView.IndicatorEnd.X1)
                    {
                        // Only the begin marker's stepped time is computed and tested against
                        // realVideoDuration.
                        var videoPositionInSecondsIndicator = TimeSpan.FromMilliseconds(beginIndicatorMilliseconds + frameDuration).TotalSeconds;

                        if (videoPositionInSecondsIndicator <= MovieCut.Controls.MainView.realVideoDuration)
                        {
                            if (C.IsCutOut && !C.IsTrim && !C.IsCombined)
                            {
                                var oldIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
                                var newIndicatorMilliseconds = oldIndicatorMilliseconds + frameDuration;

                                MovieCut.Controls.MainView.IndicatorBeginTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                                var newPositionToSet = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).TotalSeconds * C.SecondsGapAfterEditing;

                                MovieCut.Controls.MainView.Indicator.X1 = newPositionToSet;
                                MovieCut.Controls.MainView.Indicator.X2 = newPositionToSet;

                                // In a split selection under cut-out, the begin position is moved
                                // from the reference pair by the marker's offset in seconds, not
                                // recomputed from the timeline.
                                var cutoutPositionOnVideo = C.BeginPositionIndex;
                                // Example: BeginPositionIndex 0.3, reference 100 px, new X1 102
                                // px, 50 px/s, 100 s file: 0.3 + 2 / 50 / 100 = 0.3004.
                                // StartPosition becomes 30.04 s.
                                var calculatedCutoutPositionOnVideo = cutoutPositionOnVideo + (newPositionToSet - C.ReferenceIndicatorCoordinate) / C.SecondsGapAfterEditing / MovieCut.Controls.MainView.realVideoDuration;
                                
                                MainHandler.VlcMovieCutter.GetVideoPlayer().Position = (float) calculatedCutoutPositionOnVideo;

                                // StartPosition feeds SelectedDuration below, and Cutout and Trim
                                // read it as the start of the selection.
                                MovieCut.Controls.MainView.StartPosition = TimeSpan.FromSeconds(calculatedCutoutPositionOnVideo * MovieCut.Controls.MainView.realVideoDuration);
                            }

                            else if (C.IsTrim && !C.IsCutOut && !C.IsCombined)
                            {
                                // The trim branch converts the old pixel position to time on the
                                // shortened result, as in the coincident case above.
                                var oldIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;

                                var newIndicatorMilliseconds = oldIndicatorMilliseconds + frameDuration;

                                MovieCut.Controls.MainView.IndicatorBeginTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                                var newPositionToSet = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).TotalSeconds * C.SecondsGapAfterEditing;

                                MovieCut.Controls.MainView.Indicator.X1 = newPositionToSet;
                                MovieCut.Controls.MainView.Indicator.X2 = newPositionToSet;

                                var tempTimeExpectedToSkip = newPositionToSet / C.SecondsGapAfterEditing;

                                foreach (double key in C.ActualTrimSeconds.Keys)
                                {

                                    if (tempTimeExpectedToSkip >= key)
                                        tempTimeExpectedToSkip = tempTimeExpectedToSkip + (C.ActualTrimSeconds[key] - key);
                                    //5 + (7-5)=7
                                }

                                var calculatedPosition = tempTimeExpectedToSkip/MovieCut.Controls.MainView.realVideoDuration;


                                MainHandler.VlcMovieCutter.GetVideoPlayer().Position = (float)calculatedPosition;

                                // StartPosition is stored in file seconds, the unit Trim keeps in
                                // C.ActualTrimSeconds.
                                MovieCut.Controls.MainView.StartPosition =
                        TimeSpan.FromSeconds(calculatedPosition * MovieCut.Controls.MainView.realVideoDuration);
                            }
                            else if (C.IsCombined)
                            {
                                // Same conversion as the coincident combined branch, with only the
                                // begin marker moved.
                                var oldIndicatorMilliseconds =
                                    TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1/
                                                         C.SecondsGapAfterEditing).TotalMilliseconds;

                                var newIndicatorMilliseconds = oldIndicatorMilliseconds + frameDuration;

                                MovieCut.Controls.MainView.IndicatorBeginTime.Text =
                                    TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                                var newPositionToSet = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).TotalSeconds * C.SecondsGapAfterEditing;

                                MovieCut.Controls.MainView.Indicator.X1 = newPositionToSet;
                                MovieCut.Controls.MainView.Indicator.X2 = newPositionToSet;

                                // The cut-out start fraction and the new result time combine into
                                // file seconds, and trims starting at or before that point are
                                // then skipped.
                                var cutoutPositionOnVideo = C.ActualCutoutPositions.First().Key;
                                var calculatedCutoutPositionOnVideo = (newPositionToSet/C.SecondsGapAfterEditing)/
                                                                      MovieCut.Controls.MainView.realVideoDuration;
                                var positionToMove = cutoutPositionOnVideo + calculatedCutoutPositionOnVideo;
                                var expectedPosition = positionToMove*MovieCut.Controls.MainView.realVideoDuration;

                                var tempTimeExpectedToSkip = expectedPosition;

                                foreach (double key in C.ActualTrimSeconds.Keys)
                                {

                                    if (tempTimeExpectedToSkip >= key)
                                        tempTimeExpectedToSkip = tempTimeExpectedToSkip + (C.ActualTrimSeconds[key] - key);
                                    //5 + (7-5)=7
                                }

                                var calculatedPosition = (float) (tempTimeExpectedToSkip/
                                                         MovieCut.Controls.MainView.realVideoDuration);


                                MainHandler.VlcMovieCutter.GetVideoPlayer().Position = calculatedPosition;

                                // StartPosition gets the skipped file time, so a later Cutout or
                                // Trim reads a start in file seconds.
                                MovieCut.Controls.MainView.StartPosition =
                                    TimeSpan.FromSeconds(calculatedPosition*
                                                         MovieCut.Controls.MainView.realVideoDuration);
                            }
                            else
                            {
                                // The unedited branch moves only the begin marker and derives the
                                // player position back from its pixels.
                                MovieCut.Controls.MainView.Indicator.X1 = videoPositionInSecondsIndicator * C.SecondsGap;
                                MovieCut.Controls.MainView.Indicator.X2 = videoPositionInSecondsIndicator * C.SecondsGap;

                                var newPosition = (float) (MovieCut.Controls.MainView.Indicator.X1/C.SecondsGap/
                                                           MovieCut.Controls.MainView.realVideoDuration);

                                MainHandler.VlcMovieCutter.GetVideoPlayer().Position = newPosition;

                                MovieCut.Controls.MainView.StartPosition =
                                    TimeSpan.FromSeconds(newPosition*
                                                         MovieCut.Controls.MainView.realVideoDuration);

                                MovieCut.Controls.MainView.IndicatorBeginTime.Text =
                                    TimeSpan.FromSeconds(videoPositionInSecondsIndicator).ToString("g");
                            }

                            // The range canvas is redrawn only when a selection width is already
                            // set. The width becomes end minus begin pixels, and the left margin
                            // follows the begin marker while the top margin stays 25. Example: X1
                            // at 102 px and the end at 300 px give a 198 px range.
                            if (MovieCut.Controls.MainView._selectionWidthInCoordinates  > 0)
                            {
                                MovieCut.Controls.MainView._selectionWidthInCoordinates =
                                    MovieCut.Controls.MainView.IndicatorEnd.X1 -
                                    MovieCut.Controls.MainView.Indicator.X1;

                                // SelectedDuration is recomputed from the stored positions rather
                                // than from pixels, so Cutout and Trim see file time.
                                MovieCut.Controls.MainView.SelectedDuration =
                                    MovieCut.Controls.MainView.EndPosition -
                                    MovieCut.Controls.MainView.StartPosition;
                                
                                

                                MovieCut.Controls.MainView.SelectedRangeCanvas.Margin =
                                    new Thickness(MovieCut.Controls.MainView.Indicator.X1, 25, 0, 0);
                                MovieCut.Controls.MainView.SelectedRangeCanvas.Width =
                                    MovieCut.Controls.MainView._selectionWidthInCoordinates;
                            }
                        }
                    }
                }

                // Saved after every path, including refused steps, so Play resumes from wherever
                // the player now is.
                C.PositionPaused = MainHandler.VlcMovieCutter.GetVideoPlayer().Position;
            }
            catch (Exception ex)
            {
                G.log("Error when forcing change begin time! " + ex);
            }
        }

        /// <summary>
        /// Stepping is allowed only while paused or stopped with the start frame hidden. The begin
        /// marker must also be left of the panel's actual width and not past the end marker.
        /// </summary>
        private bool CanExecuteIncreaseBeginTime(object o)
        {
            bool withinBounds = MovieCut.Controls.MainView.Indicator.X1 < MovieCut.Controls.MainView.VideoAudioStackPanel.ActualWidth && MovieCut.Controls.MainView.Indicator.X1 <= MovieCut.Controls.MainView.IndicatorEnd.X1;

            return (C.HasAddedVideo && !C.IsWorking && !MainHandler.VlcMovieCutter.GetVideoPlayer().IsPlaying)
                && withinBounds
                && !MovieCut.Controls.MainView.StartFrame.IsVisible;
        }


        public ICommand DecreaseBeginTimeCommand
        {
            get
            {
                if (_decreaseBeginTimeCommand == null)
                {
                    _decreaseBeginTimeCommand = new RelayCommand(DecreaseBeginTime, CanExecuteDecreaseBeginTime);
                }
                return _decreaseBeginTimeCommand;
            }
        }

        /// <summary>
        /// Mirror of IncreaseBeginTime that moves one frame earlier. Its bound tests also refuse
        /// any time below 0, so the markers cannot step before the start of the timeline.
        /// </summary>
        public void DecreaseBeginTime(object o)
        {
            double beginIndicatorMilliseconds;
            double endIndicatorMilliseconds;

            var frameDuration = MainHandler.FrameRate > 0 ? Convert.ToInt32((1 / MainHandler.FrameRate) * 1000) : 40;

            if (C.IsCutOut && !C.IsTrim && !C.IsCombined)
            {
                var cutoutStartFraction = C.ActualCutoutPositions.First().Key;
                var cutoutLengthFraction = C.ActualCutoutPositions.First().Value - C.ActualCutoutPositions.First().Key;
                beginIndicatorMilliseconds = TimeSpan.FromSeconds((cutoutStartFraction + (cutoutLengthFraction * MovieCut.Controls.MainView.Indicator.X1) / MovieCut.Controls.MainView.TimelineCanvas.RenderSize.Width) * MovieCut.Controls.MainView.realVideoDuration).TotalMilliseconds;
                endIndicatorMilliseconds = TimeSpan.FromSeconds((cutoutStartFraction + (cutoutLengthFraction * MovieCut.Controls.MainView.IndicatorEnd.X1) / MovieCut.Controls.MainView.TimelineCanvas.RenderSize.Width) * MovieCut.Controls.MainView.realVideoDuration).TotalMilliseconds;
            }
            else if (C.IsTrim || C.IsCombined)
            {
                beginIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
                endIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.IndicatorEnd.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
            }
            else
            {
                beginIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGap).TotalMilliseconds;
                endIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.IndicatorEnd.X1 / C.SecondsGap).TotalMilliseconds;
            }

            try
            {
                if (beginIndicatorMilliseconds == endIndicatorMilliseconds)
                {
                    var videoPositionInSecondsIndicator = TimeSpan.FromMilliseconds(beginIndicatorMilliseconds - frameDuration).TotalSeconds;
                    var videoPositionInSecondsIndicatorEnd = TimeSpan.FromMilliseconds(endIndicatorMilliseconds - frameDuration).TotalSeconds;

                    // Both moved times must stay between 0 and realVideoDuration.
                    if (videoPositionInSecondsIndicator <= MovieCut.Controls.MainView.realVideoDuration && videoPositionInSecondsIndicatorEnd <= MovieCut.Controls.MainView.realVideoDuration && videoPositionInSecondsIndicator >= 0 && videoPositionInSecondsIndicatorEnd >= 0)
                    {
                        if (C.IsCutOut && !C.IsTrim && !C.IsCombined)
                        {
                            var oldIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
                            var newIndicatorMilliseconds = oldIndicatorMilliseconds - frameDuration;

                            MovieCut.Controls.MainView.IndicatorBeginTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");
                            MovieCut.Controls.MainView.IndicatorEndTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                            var newPositionToSet = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).TotalSeconds * C.SecondsGapAfterEditing;

                            MovieCut.Controls.MainView.Indicator.X1 = newPositionToSet;
                            MovieCut.Controls.MainView.Indicator.X2 = newPositionToSet;
                            MovieCut.Controls.MainView.IndicatorEnd.X1 = newPositionToSet;
                            MovieCut.Controls.MainView.IndicatorEnd.X2 = newPositionToSet;

                            // The player moves by the same time difference as the marker, here
                            // negative. Example: minus 40 ms on a 100 s file lowers Position by
                            // 0.0004.
                            MainHandler.VlcMovieCutter.GetVideoPlayer().Position =
                                (float)(MainHandler.VlcMovieCutter.GetVideoPlayer().Position +
                                TimeSpan.FromMilliseconds(newIndicatorMilliseconds - oldIndicatorMilliseconds).TotalSeconds / MovieCut.Controls.MainView.realVideoDuration);
                        }
                        else if (C.IsTrim && !C.IsCutOut && !C.IsCombined)
                        {
                            var oldPosition = MovieCut.Controls.MainView.Indicator.X1;
                            var oldIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
                            var newIndicatorMilliseconds = oldIndicatorMilliseconds - frameDuration;

                            MovieCut.Controls.MainView.IndicatorBeginTime.Text =
                                TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                            MovieCut.Controls.MainView.IndicatorEndTime.Text =
                                TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                            // Scales the old pixel position by the ratio of new to old time
                            // instead of converting back with the scale; on a linear scale both
                            // give the same pixel. Example: 100 px at 2000 ms stepping to 1960 ms
                            // gives 100 * 0.98 = 98 px. The bound test above keeps the old time at
                            // least one frame long.
                            var newPositionToSet = oldPosition * (newIndicatorMilliseconds / oldIndicatorMilliseconds);

                            MovieCut.Controls.MainView.Indicator.X1 = newPositionToSet;
                            MovieCut.Controls.MainView.Indicator.X2 = newPositionToSet;
                            MovieCut.Controls.MainView.IndicatorEnd.X1 = newPositionToSet;
                            MovieCut.Controls.MainView.IndicatorEnd.X2 = newPositionToSet;

                            var tempTimeExpectedToSkip = newPositionToSet / C.SecondsGapAfterEditing;

                            foreach (double key in C.ActualTrimSeconds.Keys)
                            {

                                if (tempTimeExpectedToSkip >= key)
                                    tempTimeExpectedToSkip = tempTimeExpectedToSkip + (C.ActualTrimSeconds[key] - key); //5 + (7-5)=7
                            }

                            var calculatedPosition = tempTimeExpectedToSkip / MovieCut.Controls.MainView.realVideoDuration;


                            MainHandler.VlcMovieCutter.GetVideoPlayer().Position = (float)calculatedPosition;
                        }
                        else if (C.IsCombined)
                        {
                            var oldPosition = MovieCut.Controls.MainView.Indicator.X1;

                            var oldIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;

                            var newIndicatorMilliseconds = oldIndicatorMilliseconds - frameDuration;

                            MovieCut.Controls.MainView.IndicatorBeginTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");
                            MovieCut.Controls.MainView.IndicatorEndTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                            // Same ratio scaling as in the trim branch, applied to both markers.
                            var newPositionToSet = oldPosition * (newIndicatorMilliseconds / oldIndicatorMilliseconds);

                            MovieCut.Controls.MainView.Indicator.X1 = newPositionToSet;
                            MovieCut.Controls.MainView.Indicator.X2 = newPositionToSet;

                            MovieCut.Controls.MainView.IndicatorEnd.X1 = newPositionToSet;
                            MovieCut.Controls.MainView.IndicatorEnd.X2 = newPositionToSet;

                            var cutoutPositionOnVideo = C.ActualCutoutPositions.First().Key;
                            var calculatedCutoutPositionOnVideo = (newPositionToSet / C.SecondsGapAfterEditing) / MovieCut.Controls.MainView.realVideoDuration;
                            var positionToMove = cutoutPositionOnVideo + calculatedCutoutPositionOnVideo;
                            var expectedPosition = positionToMove * MovieCut.Controls.MainView.realVideoDuration;

                            var tempTimeExpectedToSkip = expectedPosition;

                            foreach (double key in C.ActualTrimSeconds.Keys)
                            {

                                if (tempTimeExpectedToSkip >= key)
                                    tempTimeExpectedToSkip = tempTimeExpectedToSkip + (C.ActualTrimSeconds[key] - key); //5 + (7-5)=7
                            }

                            var calculatedPosition = (float)(tempTimeExpectedToSkip / MovieCut.Controls.MainView.realVideoDuration);


                            MainHandler.VlcMovieCutter.GetVideoPlayer().Position = calculatedPosition;
                        }
                        else
                        {
                            // Unedited video: both markers are placed from the stepped seconds
                            // times C.SecondsGap, and the player follows X1.
                            MovieCut.Controls.MainView.Indicator.X1 = videoPositionInSecondsIndicator * C.SecondsGap;
                            MovieCut.Controls.MainView.Indicator.X2 = videoPositionInSecondsIndicator * C.SecondsGap;
                            MovieCut.Controls.MainView.IndicatorEnd.X1 = (videoPositionInSecondsIndicatorEnd) * C.SecondsGap;
                            MovieCut.Controls.MainView.IndicatorEnd.X2 = (videoPositionInSecondsIndicatorEnd) * C.SecondsGap;

                            MainHandler.VlcMovieCutter.GetVideoPlayer().Position =
                                (float)(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGap /
                                 MovieCut.Controls.MainView.realVideoDuration);

                            MovieCut.Controls.MainView.IndicatorBeginTime.Text =
                                TimeSpan.FromSeconds(videoPositionInSecondsIndicator).ToString("g");

                            MovieCut.Controls.MainView.IndicatorEndTime.Text =
                                TimeSpan.FromSeconds(videoPositionInSecondsIndicatorEnd).ToString("g");
                        }
                    }
                }
                else
                {
                    // With a selection, only the begin marker moves, and only while it is not past
                    // the end marker.
                    if (MovieCut.Controls.MainView.Indicator.X1 <= MovieCut.Controls.MainView.IndicatorEnd.X1)
                    {
                        var videoPositionInSecondsIndicator = TimeSpan.FromMilliseconds(beginIndicatorMilliseconds - frameDuration).TotalSeconds;

                        // The stepped begin time must lie between 0 and realVideoDuration.
                        if (videoPositionInSecondsIndicator <= MovieCut.Controls.MainView.realVideoDuration && videoPositionInSecondsIndicator >= 0)
                        {
                            if (C.IsCutOut && !C.IsTrim && !C.IsCombined)
                            {
                                var oldIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
                                var newIndicatorMilliseconds = oldIndicatorMilliseconds - frameDuration;

                                MovieCut.Controls.MainView.IndicatorBeginTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                                var newPositionToSet = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).TotalSeconds * C.SecondsGapAfterEditing;

                                MovieCut.Controls.MainView.Indicator.X1 = newPositionToSet;
                                MovieCut.Controls.MainView.Indicator.X2 = newPositionToSet;

                                // Moves from the reference begin pair by the marker's pixel
                                // offset, as in IncreaseBeginTime; here the offset is usually
                                // negative.
                                var cutoutPositionOnVideo = C.BeginPositionIndex;
                                var calculatedCutoutPositionOnVideo = cutoutPositionOnVideo + (newPositionToSet - C.ReferenceIndicatorCoordinate) / C.SecondsGapAfterEditing / MovieCut.Controls.MainView.realVideoDuration;

                                MainHandler.VlcMovieCutter.GetVideoPlayer().Position = (float)calculatedCutoutPositionOnVideo;

                                MovieCut.Controls.MainView.StartPosition = TimeSpan.FromSeconds(calculatedCutoutPositionOnVideo * MovieCut.Controls.MainView.realVideoDuration);
                            }

                            else if (C.IsTrim && !C.IsCutOut && !C.IsCombined)
                            {
                                var oldPosition = MovieCut.Controls.MainView.Indicator.X1;

                                var oldIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;

                                var newIndicatorMilliseconds = oldIndicatorMilliseconds - frameDuration;

                                MovieCut.Controls.MainView.IndicatorBeginTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                                // Ratio scaling of the begin marker alone. Example: 120 px at 2400
                                // ms stepping to 2360 ms gives 118 px.
                                var newPositionToSet = oldPosition * (newIndicatorMilliseconds / oldIndicatorMilliseconds);

                                MovieCut.Controls.MainView.Indicator.X1 = newPositionToSet;
                                MovieCut.Controls.MainView.Indicator.X2 = newPositionToSet;

                                var tempTimeExpectedToSkip = newPositionToSet / C.SecondsGapAfterEditing;

                                foreach (double key in C.ActualTrimSeconds.Keys)
                                {

                                    if (tempTimeExpectedToSkip >= key)
                                        tempTimeExpectedToSkip = tempTimeExpectedToSkip + (C.ActualTrimSeconds[key] - key); //5 + (7-5)=7
                                }

                                var calculatedPosition = tempTimeExpectedToSkip / MovieCut.Controls.MainView.realVideoDuration;


                                MainHandler.VlcMovieCutter.GetVideoPlayer().Position = (float)calculatedPosition;

                                MovieCut.Controls.MainView.StartPosition = TimeSpan.FromSeconds(calculatedPosition * MovieCut.Controls.MainView.realVideoDuration);
                            }
                            else if (C.IsCombined)
                            {
                                var oldPosition = MovieCut.Controls.MainView.Indicator.X1;

                                var oldIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;

                                var newIndicatorMilliseconds = oldIndicatorMilliseconds - frameDuration;

                                MovieCut.Controls.MainView.IndicatorBeginTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                                // Same ratio scaling, followed by the cut-out offset and the trim
                                // skips for the combined edit.
                                var newPositionToSet = oldPosition * (newIndicatorMilliseconds / oldIndicatorMilliseconds);

                                MovieCut.Controls.MainView.Indicator.X1 = newPositionToSet;
                                MovieCut.Controls.MainView.Indicator.X2 = newPositionToSet;

                                var cutoutPositionOnVideo = C.ActualCutoutPositions.First().Key;
                                var calculatedCutoutPositionOnVideo = (newPositionToSet / C.SecondsGapAfterEditing) / MovieCut.Controls.MainView.realVideoDuration;
                                var positionToMove = cutoutPositionOnVideo + calculatedCutoutPositionOnVideo;
                                var expectedPosition = positionToMove * MovieCut.Controls.MainView.realVideoDuration;

                                var tempTimeExpectedToSkip = expectedPosition;

                                foreach (double key in C.ActualTrimSeconds.Keys)
                                {

                                    if (tempTimeExpectedToSkip >= key)
                                        tempTimeExpectedToSkip = tempTimeExpectedToSkip + (C.ActualTrimSeconds[key] - key); //5 + (7-5)=7
                                }

                                var calculatedPosition = (float)(tempTimeExpectedToSkip / MovieCut.Controls.MainView.realVideoDuration);

                                MainHandler.VlcMovieCutter.GetVideoPlayer().Position = calculatedPosition;

                                MovieCut.Controls.MainView.StartPosition = TimeSpan.FromSeconds(calculatedPosition * MovieCut.Controls.MainView.realVideoDuration);
                            }
                            else
                            {
                                // The unedited branch moves only the begin marker and updates
                                // StartPosition from the new player fraction.
                                MovieCut.Controls.MainView.Indicator.X1 = videoPositionInSecondsIndicator * C.SecondsGap;
                                MovieCut.Controls.MainView.Indicator.X2 = videoPositionInSecondsIndicator * C.SecondsGap;

                                var newPosition = (float)(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGap /
                                                          MovieCut.Controls.MainView.realVideoDuration);

                                MainHandler.VlcMovieCutter.GetVideoPlayer().Position = newPosition;

                                MovieCut.Controls.MainView.StartPosition =
                                 TimeSpan.FromSeconds(newPosition *
                                                      MovieCut.Controls.MainView.realVideoDuration);

                                MovieCut.Controls.MainView.IndicatorBeginTime.Text =
                                    TimeSpan.FromSeconds(videoPositionInSecondsIndicator).ToString("g");
                            }

                            // As in the increase command, the range canvas follows the markers
                            // only when a selection width already exists.
                            if (MovieCut.Controls.MainView._selectionWidthInCoordinates > 0)
                            {
                                MovieCut.Controls.MainView._selectionWidthInCoordinates =
                                    MovieCut.Controls.MainView.IndicatorEnd.X1 -
                                    MovieCut.Controls.MainView.Indicator.X1;

                                MovieCut.Controls.MainView.SelectedDuration =
                                    MovieCut.Controls.MainView.EndPosition -
                                    MovieCut.Controls.MainView.StartPosition;



                                MovieCut.Controls.MainView.SelectedRangeCanvas.Margin =
                                    new Thickness(MovieCut.Controls.MainView.Indicator.X1, 25, 0, 0);
                                MovieCut.Controls.MainView.SelectedRangeCanvas.Width =
                                    MovieCut.Controls.MainView._selectionWidthInCoordinates;
                            }
                        }
                    }
                }

                // Saved on every path so the next Play resumes at the stepped frame.
                C.PositionPaused = MainHandler.VlcMovieCutter.GetVideoPlayer().Position;
            }
            catch (Exception ex)
            {
                G.log("Error when forcing change begin time! " + ex);
            }
        }

        /// <summary>
        /// Only X1 ≥ 0 is tested here; the lower time bound is enforced inside DecreaseBeginTime.
        /// </summary>
        private bool CanExecuteDecreaseBeginTime(object o)
        {
            bool withinBounds = MovieCut.Controls.MainView.Indicator.X1 >= 0;

            return (C.HasAddedVideo && !C.IsWorking && !MainHandler.VlcMovieCutter.GetVideoPlayer().IsPlaying)
                && withinBounds
                && !MovieCut.Controls.MainView.StartFrame.IsVisible;
        }


        public ICommand IncreaseEndTimeCommand
        {
            get
            {
                if (_increaseEndTimeCommand == null)
                {
                    _increaseEndTimeCommand = new RelayCommand(IncreaseEndTime, CanExecuteIncreaseEndTime);
                }
                return _increaseEndTimeCommand;
            }
        }

        /// <summary>
        /// Moves the end marker one frame later, or both markers when they coincide. It follows
        /// IncreaseBeginTime step for step, but in the selection case it updates EndPosition and
        /// IndicatorEndTime instead of the begin values.
        /// </summary>
        public void IncreaseEndTime(object o)
        {
            double beginIndicatorMilliseconds;
            double endIndicatorMilliseconds;

            var frameDuration = MainHandler.FrameRate > 0 ? Convert.ToInt32((1 / MainHandler.FrameRate) * 1000) : 40;

            if (C.IsCutOut && !C.IsTrim && !C.IsCombined)
            {
                var cutoutStartFraction = C.ActualCutoutPositions.First().Key;
                var cutoutLengthFraction = C.ActualCutoutPositions.First().Value - C.ActualCutoutPositions.First().Key;
                beginIndicatorMilliseconds = TimeSpan.FromSeconds((cutoutStartFraction + (cutoutLengthFraction * MovieCut.Controls.MainView.Indicator.X1) / MovieCut.Controls.MainView.TimelineCanvas.RenderSize.Width) * MovieCut.Controls.MainView.realVideoDuration).TotalMilliseconds;
                endIndicatorMilliseconds = TimeSpan.FromSeconds((cutoutStartFraction + (cutoutLengthFraction * MovieCut.Controls.MainView.IndicatorEnd.X1) / MovieCut.Controls.MainView.TimelineCanvas.RenderSize.Width) * MovieCut.Controls.MainView.realVideoDuration).TotalMilliseconds;
            }
            else if (C.IsTrim || C.IsCombined)
            {
                beginIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
                endIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.IndicatorEnd.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
            }
            else
            {
                beginIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGap).TotalMilliseconds;
                endIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.IndicatorEnd.X1 / C.SecondsGap).TotalMilliseconds;
            }

            try
            {
                // Coincident markers step together exactly as in IncreaseBeginTime.
                if (beginIndicatorMilliseconds == endIndicatorMilliseconds)
                {
                    var videoPositionInSecondsIndicator = TimeSpan.FromMilliseconds(beginIndicatorMilliseconds + frameDuration).TotalSeconds;
                    var videoPositionInSecondsIndicatorEnd = TimeSpan.FromMilliseconds(endIndicatorMilliseconds + frameDuration).TotalSeconds;

                    if (videoPositionInSecondsIndicator <= MovieCut.Controls.MainView.realVideoDuration && videoPositionInSecondsIndicatorEnd <= MovieCut.Controls.MainView.realVideoDuration)
                    {
                        if (C.IsCutOut && !C.IsTrim && !C.IsCombined)
                        {
                            // The old time comes from IndicatorEnd.X1, which equals X1 here
                            // because both markers coincide.
                            var oldIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.IndicatorEnd.X1/C.SecondsGapAfterEditing).TotalMilliseconds;
                            var newIndicatorMilliseconds = oldIndicatorMilliseconds + frameDuration;
                            MovieCut.Controls.MainView.IndicatorBeginTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");
                            MovieCut.Controls.MainView.IndicatorEndTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");
                            var newPositionToSet = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).TotalSeconds * C.SecondsGapAfterEditing;

                            MovieCut.Controls.MainView.Indicator.X1 = newPositionToSet;
                            MovieCut.Controls.MainView.Indicator.X2 = newPositionToSet;
                            MovieCut.Controls.MainView.IndicatorEnd.X1 = newPositionToSet;
                            MovieCut.Controls.MainView.IndicatorEnd.X2 = newPositionToSet;
                            
                            MainHandler.VlcMovieCutter.GetVideoPlayer().Position = (float)(MainHandler.VlcMovieCutter.GetVideoPlayer().Position + TimeSpan.FromMilliseconds(newIndicatorMilliseconds - oldIndicatorMilliseconds).TotalSeconds / MovieCut.Controls.MainView.realVideoDuration);
                        }

                        else if (C.IsTrim && !C.IsCutOut && !C.IsCombined)
                        {
                            // In the coincident trim case the begin marker gives the old time;
                            // both markers hold the same pixel position.
                            var oldIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
                            var newIndicatorMilliseconds = oldIndicatorMilliseconds + frameDuration;
                            MovieCut.Controls.MainView.IndicatorBeginTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");
                            MovieCut.Controls.MainView.IndicatorEndTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                            var newPositionToSet = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).TotalSeconds * C.SecondsGapAfterEditing;

                            MovieCut.Controls.MainView.Indicator.X1 = newPositionToSet;
                            MovieCut.Controls.MainView.Indicator.X2 = newPositionToSet;
                            MovieCut.Controls.MainView.IndicatorEnd.X1 = newPositionToSet;
                            MovieCut.Controls.MainView.IndicatorEnd.X2 = newPositionToSet;

                            var tempTimeExpectedToSkip = newPositionToSet / C.SecondsGapAfterEditing;

                            foreach (double key in C.ActualTrimSeconds.Keys)
                            {

                                if (tempTimeExpectedToSkip >= key)
                                    tempTimeExpectedToSkip = tempTimeExpectedToSkip + (C.ActualTrimSeconds[key] - key); //5 + (7-5)=7
                            }

                            var calculatedPosition = tempTimeExpectedToSkip / MovieCut.Controls.MainView.realVideoDuration;


                            MainHandler.VlcMovieCutter.GetVideoPlayer().Position = (float)calculatedPosition;
                        }
                        
                        else if (C.IsCombined)
                        {
                            // The combined coincident case repeats the trim branch with the
                            // cut-out start added in seconds.
                            var oldIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
                            
                            var newIndicatorMilliseconds = oldIndicatorMilliseconds + frameDuration;
                            
                            MovieCut.Controls.MainView.IndicatorBeginTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");
                            
                            MovieCut.Controls.MainView.IndicatorEndTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                            var newPositionToSet = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).TotalSeconds * C.SecondsGapAfterEditing;

                            MovieCut.Controls.MainView.Indicator.X1 = newPositionToSet;
                            MovieCut.Controls.MainView.Indicator.X2 = newPositionToSet;
                            MovieCut.Controls.MainView.IndicatorEnd.X1 = newPositionToSet;

                            MovieCut.Controls.MainView.IndicatorEnd.X2 = newPositionToSet;

                            var cutoutPositionOnVideo = C.ActualCutoutPositions.First().Key;
                            var calculatedCutoutPositionOnVideo = (newPositionToSet / C.SecondsGapAfterEditing) / MovieCut.Controls.MainView.realVideoDuration;
                            var positionToMove = cutoutPositionOnVideo + calculatedCutoutPositionOnVideo;
                            var expectedPosition = positionToMove * MovieCut.Controls.MainView.realVideoDuration;

                            var tempTimeExpectedToSkip = expectedPosition;

                            foreach (double key in C.ActualTrimSeconds.Keys)
                            {

                                if (tempTimeExpectedToSkip >= key)
                                    tempTimeExpectedToSkip = tempTimeExpectedToSkip + (C.ActualTrimSeconds[key] - key); //5 + (7-5)=7
                            }

                            var calculatedPosition = (float)(tempTimeExpectedToSkip / MovieCut.Controls.MainView.realVideoDuration);


                            MainHandler.VlcMovieCutter.GetVideoPlayer().Position = calculatedPosition;
                        }
                        else
                        {
                            // Unedited video: both markers move one frame, and the player follows
                            // X1.
                            MovieCut.Controls.MainView.Indicator.X1 = videoPositionInSecondsIndicator * C.SecondsGap;
                            MovieCut.Controls.MainView.Indicator.X2 = videoPositionInSecondsIndicator * C.SecondsGap;
                            MovieCut.Controls.MainView.IndicatorEnd.X1 = (videoPositionInSecondsIndicatorEnd) * C.SecondsGap;
                            MovieCut.Controls.MainView.IndicatorEnd.X2 = (videoPositionInSecondsIndicatorEnd) * C.SecondsGap;

                            MainHandler.VlcMovieCutter.GetVideoPlayer().Position =
                                (float)(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGap /
                                 MovieCut.Controls.MainView.realVideoDuration);

                            MovieCut.Controls.MainView.IndicatorBeginTime.Text =
                                TimeSpan.FromSeconds(videoPositionInSecondsIndicator).ToString("g");

                            MovieCut.Controls.MainView.IndicatorEndTime.Text =
                                TimeSpan.FromSeconds(videoPositionInSecondsIndicatorEnd).ToString("g");
                        }
                    }
                }
                else
                {
                    // With a selection, the end marker steps only while the begin marker is not
                    // past it.
                    if (MovieCut.Controls.MainView.Indicator.X1 <= MovieCut.Controls.MainView.IndicatorEnd.X1)
                    {
                        // Only the end time is stepped and tested against realVideoDuration.
                        var videoPositionInSecondsIndicatorEnd = TimeSpan.FromMilliseconds(endIndicatorMilliseconds + frameDuration).TotalSeconds;

                        if (videoPositionInSecondsIndicatorEnd <= MovieCut.Controls.MainView.realVideoDuration)
                        {
                            if (C.IsCutOut && !C.IsTrim && !C.IsCombined)
                            {
                                var oldPosition = MovieCut.Controls.MainView.IndicatorEnd.X1;

                                var oldIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.IndicatorEnd.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
                                var newIndicatorMilliseconds = oldIndicatorMilliseconds + frameDuration;

                                MovieCut.Controls.MainView.IndicatorEndTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                                // Example: the end marker at 150 px for 3000 ms stepping to 3040
                                // ms gives 150 * 3040 / 3000 = 152 px.
                                var newPositionToSet = oldPosition * (newIndicatorMilliseconds / oldIndicatorMilliseconds);

                                MovieCut.Controls.MainView.IndicatorEnd.X1 = newPositionToSet;
                                MovieCut.Controls.MainView.IndicatorEnd.X2 = newPositionToSet;

                                // The end position is moved from the reference end pair, in the
                                // same way as the begin marker.
                                var cutoutPositionOnVideo = C.EndPositionIndex;
                                // Example: EndPositionIndex 0.6, reference end 300 px, new end 302
                                // px, 50 px/s, 100 s file: 0.6 + 2 / 50 / 100 = 0.6004, so
                                // EndPosition becomes 60.04 s.
                                var calculatedCutoutPositionOnVideo = cutoutPositionOnVideo + (newPositionToSet - C.ReferenceIndicatorEndCoordinate) / C.SecondsGapAfterEditing / MovieCut.Controls.MainView.realVideoDuration;
                                    
                                MainHandler.VlcMovieCutter.GetVideoPlayer().Position = (float)calculatedCutoutPositionOnVideo;

                                // EndPosition minus StartPosition becomes SelectedDuration below,
                                // which Cutout and Trim read as the length of the selection.
                                MovieCut.Controls.MainView.EndPosition = TimeSpan.FromSeconds(calculatedCutoutPositionOnVideo * MovieCut.Controls.MainView.realVideoDuration);
                            }

                            else if (C.IsTrim && !C.IsCutOut && !C.IsCombined)
                            {
                                var oldPosition = MovieCut.Controls.MainView.IndicatorEnd.X1;

                                var oldIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.IndicatorEnd.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
                                var newIndicatorMilliseconds = oldIndicatorMilliseconds + frameDuration;

                                MovieCut.Controls.MainView.IndicatorEndTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                                // Ratio scaling of the end marker on the trimmed timeline, then
                                // the removed spans are skipped to find the file time.
                                var newPositionToSet = oldPosition * (newIndicatorMilliseconds / oldIndicatorMilliseconds);

                                MovieCut.Controls.MainView.IndicatorEnd.X1 = newPositionToSet;
                                MovieCut.Controls.MainView.IndicatorEnd.X2 = newPositionToSet;

                                var tempTimeExpectedToSkip = newPositionToSet / C.SecondsGapAfterEditing;

                                foreach (double key in C.ActualTrimSeconds.Keys)
                                {

                                    if (tempTimeExpectedToSkip >= key)
                                        tempTimeExpectedToSkip = tempTimeExpectedToSkip + (C.ActualTrimSeconds[key] - key); //5 + (7-5)=7
                                }

                                var calculatedPosition = tempTimeExpectedToSkip / MovieCut.Controls.MainView.realVideoDuration;


                                MainHandler.VlcMovieCutter.GetVideoPlayer().Position = (float)calculatedPosition;

                                MovieCut.Controls.MainView.EndPosition =
                                    TimeSpan.FromSeconds(calculatedPosition *
                                                         MovieCut.Controls.MainView.realVideoDuration);
                            }

                            else if (C.IsCombined)
                            {
                                
                                var oldPosition = MovieCut.Controls.MainView.IndicatorEnd.X1;
                                
                                var oldIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.IndicatorEnd.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
                                
                                var newIndicatorMilliseconds = oldIndicatorMilliseconds + frameDuration;
                                
                                MovieCut.Controls.MainView.IndicatorEndTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                                // Same ratio scaling for the combined edit's end marker.
                                var newPositionToSet = oldPosition * (newIndicatorMilliseconds / oldIndicatorMilliseconds);

                                MovieCut.Controls.MainView.IndicatorEnd.X1 = newPositionToSet;
                                
                                MovieCut.Controls.MainView.IndicatorEnd.X2 = newPositionToSet;

                                // The cut-out start in seconds plus the end's result time, then
                                // the trim skips, give the end's file time.
                                var cutoutPositionOnVideo = C.ActualCutoutPositions.First().Key;
                                var calculatedCutoutPositionOnVideo = (newPositionToSet / C.SecondsGapAfterEditing) / MovieCut.Controls.MainView.realVideoDuration;
                                var positionToMove = cutoutPositionOnVideo + calculatedCutoutPositionOnVideo;
                                var expectedPosition = positionToMove * MovieCut.Controls.MainView.realVideoDuration;

                                var tempTimeExpectedToSkip = expectedPosition;

                                foreach (double key in C.ActualTrimSeconds.Keys)
                                {

                                    if (tempTimeExpectedToSkip >= key)
                                        tempTimeExpectedToSkip = tempTimeExpectedToSkip + (C.ActualTrimSeconds[key] - key); //5 + (7-5)=7
                                }

                                var calculatedPosition = (float)(tempTimeExpectedToSkip / MovieCut.Controls.MainView.realVideoDuration);


                                MainHandler.VlcMovieCutter.GetVideoPlayer().Position = calculatedPosition;
                                MovieCut.Controls.MainView.EndPosition = TimeSpan.FromSeconds(calculatedPosition * MovieCut.Controls.MainView.realVideoDuration);
                            }
                            else
                            {
                                // The unedited branch moves only the end marker and takes
                                // EndPosition from the new player fraction.
                                MovieCut.Controls.MainView.IndicatorEnd.X1 = videoPositionInSecondsIndicatorEnd * C.SecondsGap;
                                MovieCut.Controls.MainView.IndicatorEnd.X2 = videoPositionInSecondsIndicatorEnd * C.SecondsGap;

                                var newPosition = (float) (MovieCut.Controls.MainView.IndicatorEnd.X1 / C.SecondsGap /
                                                           MovieCut.Controls.MainView.realVideoDuration);

                                MainHandler.VlcMovieCutter.GetVideoPlayer().Position = newPosition;

                                MovieCut.Controls.MainView.EndPosition =
                                    TimeSpan.FromSeconds(newPosition *
                                                         MovieCut.Controls.MainView.realVideoDuration);

                                MovieCut.Controls.MainView.IndicatorEndTime.Text =
                                    TimeSpan.FromSeconds(videoPositionInSecondsIndicatorEnd).ToString("g");
                            }

                            // The range canvas grows with the end marker only when a selection
                            // width already exists.
                            if (MovieCut.Controls.MainView._selectionWidthInCoordinates > 0)
                            {
                                MovieCut.Controls.MainView._selectionWidthInCoordinates =
                                    MovieCut.Controls.MainView.IndicatorEnd.X1 -
                                    MovieCut.Controls.MainView.Indicator.X1;

                                MovieCut.Controls.MainView.SelectedDuration =
                                    MovieCut.Controls.MainView.EndPosition -
                                    MovieCut.Controls.MainView.StartPosition;



                                MovieCut.Controls.MainView.SelectedRangeCanvas.Margin =
                                    new Thickness(MovieCut.Controls.MainView.Indicator.X1, 25, 0, 0);
                                MovieCut.Controls.MainView.SelectedRangeCanvas.Width =
                                    MovieCut.Controls.MainView._selectionWidthInCoordinates;
                            }
                        }
                    }
                }

                // The player now shows the end frame, and this becomes the resume position for
                // Play.
                C.PositionPaused = MainHandler.VlcMovieCutter.GetVideoPlayer().Position;
            }
            catch (Exception ex)
            {
                G.log("Error when forcing change begin time! " + ex);
            }
        }

        /// <summary>
        /// The end marker must be left of the panel's actual width. Unlike the begin command, there
        /// is no test against the other marker.
        /// </summary>
        private bool CanExecuteIncreaseEndTime(object o)
        {
            bool withinBounds = MovieCut.Controls.MainView.IndicatorEnd.X1 < MovieCut.Controls.MainView.VideoAudioStackPanel.ActualWidth;

            return (C.HasAddedVideo && !C.IsWorking && !MainHandler.VlcMovieCutter.GetVideoPlayer().IsPlaying)
                && withinBounds
                && !MovieCut.Controls.MainView.StartFrame.IsVisible;
        }



        public ICommand DecreaseEndTimeCommand
        {
            get
            {
                if (_decreaseEndTimeCommand == null)
                {
                    _decreaseEndTimeCommand = new RelayCommand(DecreaseEndTime, CanExecuteDecreaseEndTime);
                }
                return _decreaseEndTimeCommand;
            }
        }

        /// <summary>
        /// Moves the end marker one frame earlier, or both markers when they coincide, and refuses
        /// any time below 0.
        /// </summary>
        public void DecreaseEndTime(object o)
        {
            double beginIndicatorMilliseconds;
            double endIndicatorMilliseconds;

            var frameDuration = MainHandler.FrameRate > 0 ? Convert.ToInt32((1 / MainHandler.FrameRate) * 1000) : 40;

            if (C.IsCutOut && !C.IsTrim && !C.IsCombined)
            {
                var cutoutStartFraction = C.ActualCutoutPositions.First().Key;
                var cutoutLengthFraction = C.ActualCutoutPositions.First().Value - C.ActualCutoutPositions.First().Key;
                beginIndicatorMilliseconds = TimeSpan.FromSeconds((cutoutStartFraction + (cutoutLengthFraction * MovieCut.Controls.MainView.Indicator.X1) / MovieCut.Controls.MainView.TimelineCanvas.RenderSize.Width) * MovieCut.Controls.MainView.realVideoDuration).TotalMilliseconds;
                endIndicatorMilliseconds = TimeSpan.FromSeconds((cutoutStartFraction + (cutoutLengthFraction * MovieCut.Controls.MainView.IndicatorEnd.X1) / MovieCut.Controls.MainView.TimelineCanvas.RenderSize.Width) * MovieCut.Controls.MainView.realVideoDuration).TotalMilliseconds;
            }
            else if (C.IsTrim || C.IsCombined)
            {
                beginIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
                endIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.IndicatorEnd.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
            }
            else
            {
                beginIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGap).TotalMilliseconds;
                endIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.IndicatorEnd.X1 / C.SecondsGap).TotalMilliseconds;
            }


            try
            {
                // Coincident markers step back together, with both moved times bounded by 0 and
                // realVideoDuration.
                if (beginIndicatorMilliseconds == endIndicatorMilliseconds)
                {
                    var videoPositionInSecondsIndicator = TimeSpan.FromMilliseconds(beginIndicatorMilliseconds - frameDuration).TotalSeconds;
                    var videoPositionInSecondsIndicatorEnd = TimeSpan.FromMilliseconds(endIndicatorMilliseconds - frameDuration).TotalSeconds;

                    if (videoPositionInSecondsIndicator <= MovieCut.Controls.MainView.realVideoDuration && videoPositionInSecondsIndicatorEnd <= MovieCut.Controls.MainView.realVideoDuration && videoPositionInSecondsIndicator >= 0 && videoPositionInSecondsIndicatorEnd >= 0)
                    {
                        if (C.IsCutOut && !C.IsTrim && !C.IsCombined)
                        {
                            // Old time from IndicatorEnd.X1, equal to X1 in this coincident case;
                            // the player moves back by the same difference.
                            var oldIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.IndicatorEnd.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
                            var newIndicatorMilliseconds = oldIndicatorMilliseconds - frameDuration;
                            MovieCut.Controls.MainView.IndicatorBeginTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");
                            MovieCut.Controls.MainView.IndicatorEndTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                            var newPositionToSet = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).TotalSeconds * C.SecondsGapAfterEditing;

                            MovieCut.Controls.MainView.Indicator.X1 = newPositionToSet;
                            MovieCut.Controls.MainView.Indicator.X2 = newPositionToSet;
                            MovieCut.Controls.MainView.IndicatorEnd.X1 = newPositionToSet;
                            MovieCut.Controls.MainView.IndicatorEnd.X2 = newPositionToSet;

                            MainHandler.VlcMovieCutter.GetVideoPlayer().Position =
                                (float)(MainHandler.VlcMovieCutter.GetVideoPlayer().Position +
                                TimeSpan.FromMilliseconds(newIndicatorMilliseconds - oldIndicatorMilliseconds).TotalSeconds / MovieCut.Controls.MainView.realVideoDuration);
                        }
                        else if (C.IsTrim && !C.IsCutOut && !C.IsCombined)
                        {
                            // The old pixel and time are read from the begin marker, which
                            // coincides with the end marker here.
                            var oldPosition = MovieCut.Controls.MainView.Indicator.X1;
                            var oldIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
                            var newIndicatorMilliseconds = oldIndicatorMilliseconds - frameDuration;
                            MovieCut.Controls.MainView.IndicatorBeginTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");
                            MovieCut.Controls.MainView.IndicatorEndTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                            // Ratio scaling as in DecreaseBeginTime: 200 px at 4000 ms stepping to
                            // 3960 ms gives 198 px.
                            var newPositionToSet = oldPosition * (newIndicatorMilliseconds / oldIndicatorMilliseconds);

                            MovieCut.Controls.MainView.Indicator.X1 = newPositionToSet;
                            MovieCut.Controls.MainView.Indicator.X2 = newPositionToSet;
                            MovieCut.Controls.MainView.IndicatorEnd.X1 = newPositionToSet;
                            MovieCut.Controls.MainView.IndicatorEnd.X2 = newPositionToSet;

                            var tempTimeExpectedToSkip = newPositionToSet / C.SecondsGapAfterEditing;

                            foreach (double key in C.ActualTrimSeconds.Keys)
                            {

                                if (tempTimeExpectedToSkip >= key)
                                    tempTimeExpectedToSkip = tempTimeExpectedToSkip + (C.ActualTrimSeconds[key] - key); //5 + (7-5)=7
                            }

                            var calculatedPosition = tempTimeExpectedToSkip / MovieCut.Controls.MainView.realVideoDuration;


                            MainHandler.VlcMovieCutter.GetVideoPlayer().Position = (float)calculatedPosition;
                        }
                        else if (C.IsCombined)
                        {
                            var oldPosition = MovieCut.Controls.MainView.Indicator.X1;
                            
                            var oldIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
                            
                            var newIndicatorMilliseconds = oldIndicatorMilliseconds - frameDuration;
                            
                            MovieCut.Controls.MainView.IndicatorBeginTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");
                            
                            MovieCut.Controls.MainView.IndicatorEndTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                            // Same ratio scaling for the combined edit, then the cut-out offset
                            // and trim skips.
                            var newPositionToSet = oldPosition * (newIndicatorMilliseconds / oldIndicatorMilliseconds);

                            MovieCut.Controls.MainView.Indicator.X1 = newPositionToSet;
                            MovieCut.Controls.MainView.Indicator.X2 = newPositionToSet;
                            MovieCut.Controls.MainView.IndicatorEnd.X1 = newPositionToSet;

                            MovieCut.Controls.MainView.IndicatorEnd.X2 = newPositionToSet;

                            var cutoutPositionOnVideo = C.ActualCutoutPositions.First().Key;
                            var calculatedCutoutPositionOnVideo = (newPositionToSet / C.SecondsGapAfterEditing) / MovieCut.Controls.MainView.realVideoDuration;
                            var positionToMove = cutoutPositionOnVideo + calculatedCutoutPositionOnVideo;
                            var expectedPosition = positionToMove * MovieCut.Controls.MainView.realVideoDuration;

                            var tempTimeExpectedToSkip = expectedPosition;

                            foreach (double key in C.ActualTrimSeconds.Keys)
                            {

                                if (tempTimeExpectedToSkip >= key)
                                    tempTimeExpectedToSkip = tempTimeExpectedToSkip + (C.ActualTrimSeconds[key] - key); //5 + (7-5)=7
                            }

                            var calculatedPosition = (float)(tempTimeExpectedToSkip / MovieCut.Controls.MainView.realVideoDuration);


                            MainHandler.VlcMovieCutter.GetVideoPlayer().Position = calculatedPosition;
                        }
                        else
                        {
                            // Unedited video: both markers and the player move back one frame
                            // together.
                            MovieCut.Controls.MainView.Indicator.X1 = videoPositionInSecondsIndicator * C.SecondsGap;
                            MovieCut.Controls.MainView.Indicator.X2 = videoPositionInSecondsIndicator * C.SecondsGap;
                            MovieCut.Controls.MainView.IndicatorEnd.X1 = (videoPositionInSecondsIndicatorEnd) * C.SecondsGap;
                            MovieCut.Controls.MainView.IndicatorEnd.X2 = (videoPositionInSecondsIndicatorEnd) * C.SecondsGap;

                            MainHandler.VlcMovieCutter.GetVideoPlayer().Position =
                                (float)(MovieCut.Controls.MainView.Indicator.X1 / C.SecondsGap /
                                 MovieCut.Controls.MainView.realVideoDuration);

                            MovieCut.Controls.MainView.IndicatorBeginTime.Text =
                                TimeSpan.FromSeconds(videoPositionInSecondsIndicator).ToString("g");

                            MovieCut.Controls.MainView.IndicatorEndTime.Text =
                                TimeSpan.FromSeconds(videoPositionInSecondsIndicatorEnd).ToString("g");
                        }
                    }
                }
                else
                {
                    // With a selection, only the end marker moves back, and only while the begin
                    // marker is not past it.
                    if (MovieCut.Controls.MainView.Indicator.X1 <= MovieCut.Controls.MainView.IndicatorEnd.X1)
                    {
                        var videoPositionInSecondsIndicatorEnd = TimeSpan.FromMilliseconds(endIndicatorMilliseconds - frameDuration).TotalSeconds;

                        // The stepped end time must lie between 0 and realVideoDuration.
                        if (videoPositionInSecondsIndicatorEnd <= MovieCut.Controls.MainView.realVideoDuration && videoPositionInSecondsIndicatorEnd >= 0)
                        {
                            if (C.IsCutOut && !C.IsTrim && !C.IsCombined)
                            {
                                var oldPosition = MovieCut.Controls.MainView.IndicatorEnd.X1;

                                var oldIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.IndicatorEnd.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
                                var newIndicatorMilliseconds = oldIndicatorMilliseconds - frameDuration;

                                MovieCut.Controls.MainView.IndicatorEndTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                                // Ratio scaling of the end marker alone. Example: 300 px at 6000
                                // ms stepping to 5960 ms gives 298 px.
                                var newPositionToSet = oldPosition * (newIndicatorMilliseconds / oldIndicatorMilliseconds);

                                MovieCut.Controls.MainView.IndicatorEnd.X1 = newPositionToSet;
                                MovieCut.Controls.MainView.IndicatorEnd.X2 = newPositionToSet;

                                var cutoutPositionOnVideo = C.EndPositionIndex;
                                // Moves from the reference end pair by the pixel offset, as in
                                // IncreaseEndTime; the offset shrinks as the marker moves left.
                                var calculatedCutoutPositionOnVideo = cutoutPositionOnVideo + (newPositionToSet - C.ReferenceIndicatorEndCoordinate) / C.SecondsGapAfterEditing / MovieCut.Controls.MainView.realVideoDuration;

                                MainHandler.VlcMovieCutter.GetVideoPlayer().Position = (float)calculatedCutoutPositionOnVideo;

                                MovieCut.Controls.MainView.EndPosition = TimeSpan.FromSeconds(calculatedCutoutPositionOnVideo * MovieCut.Controls.MainView.realVideoDuration);
                            }

                            else if (C.IsTrim && !C.IsCutOut && !C.IsCombined)
                            {
                                var oldPosition = MovieCut.Controls.MainView.IndicatorEnd.X1;

                                var oldIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.IndicatorEnd.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
                                var newIndicatorMilliseconds = oldIndicatorMilliseconds - frameDuration;

                                MovieCut.Controls.MainView.IndicatorEndTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                                // Ratio scaling of the end marker on the trimmed timeline,
                                // followed by the trim skips.
                                var newPositionToSet = oldPosition * (newIndicatorMilliseconds / oldIndicatorMilliseconds);

                                MovieCut.Controls.MainView.IndicatorEnd.X1 = newPositionToSet;
                                MovieCut.Controls.MainView.IndicatorEnd.X2 = newPositionToSet;

                                var tempTimeExpectedToSkip = newPositionToSet / C.SecondsGapAfterEditing;

                                foreach (double key in C.ActualTrimSeconds.Keys)
                                {

                                    if (tempTimeExpectedToSkip >= key)
                                        tempTimeExpectedToSkip = tempTimeExpectedToSkip + (C.ActualTrimSeconds[key] - key); //5 + (7-5)=7
                                }

                                var calculatedPosition = tempTimeExpectedToSkip / MovieCut.Controls.MainView.realVideoDuration;


                                MainHandler.VlcMovieCutter.GetVideoPlayer().Position = (float)calculatedPosition;

                                MovieCut.Controls.MainView.EndPosition = TimeSpan.FromSeconds(calculatedPosition * MovieCut.Controls.MainView.realVideoDuration);
                            }
                            else if (C.IsCombined)
                            {
                                var oldPosition = MovieCut.Controls.MainView.IndicatorEnd.X1;
                                
                                var oldIndicatorMilliseconds = TimeSpan.FromSeconds(MovieCut.Controls.MainView.IndicatorEnd.X1 / C.SecondsGapAfterEditing).TotalMilliseconds;
                                
                                var newIndicatorMilliseconds = oldIndicatorMilliseconds - frameDuration;
                                
                                MovieCut.Controls.MainView.IndicatorEndTime.Text =  TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                                MovieCut.Controls.MainView.IndicatorBeginTime.Text = TimeSpan.FromMilliseconds(newIndicatorMilliseconds).ToString("g");

                                // Same ratio scaling for the combined edit's end marker.
                                var newPositionToSet = oldPosition * (newIndicatorMilliseconds / oldIndicatorMilliseconds);

                                MovieCut.Controls.MainView.IndicatorEnd.X1 = newPositionToSet;
                                
                                MovieCut.Controls.MainView.IndicatorEnd.X2 = newPositionToSet;

                                var cutoutPositionOnVideo = C.ActualCutoutPositions.First().Key;
                                var calculatedCutoutPositionOnVideo = (newPositionToSet / C.SecondsGapAfterEditing) / MovieCut.Controls.MainView.realVideoDuration;
                                var positionToMove = cutoutPositionOnVideo + calculatedCutoutPositionOnVideo;
                                var expectedPosition = positionToMove * MovieCut.Controls.MainView.realVideoDuration;

                                var tempTimeExpectedToSkip = expectedPosition;

                                foreach (double key in C.ActualTrimSeconds.Keys)
                                {

                                    if (tempTimeExpectedToSkip >= key)
                                        tempTimeExpectedToSkip = tempTimeExpectedToSkip + (C.ActualTrimSeconds[key] - key); //5 + (7-5)=7
                                }

                                var calculatedPosition = (float)(tempTimeExpectedToSkip / MovieCut.Controls.MainView.realVideoDuration);


                                MainHandler.VlcMovieCutter.GetVideoPlayer().Position = calculatedPosition;
                                MovieCut.Controls.MainView.EndPosition = TimeSpan.FromSeconds(calculatedPosition * MovieCut.Controls.MainView.realVideoDuration);
                            }
                            else
                            {
                                // The unedited branch moves only the end marker back and takes
                                // EndPosition from the player fraction.
                                MovieCut.Controls.MainView.IndicatorEnd.X1 = videoPositionInSecondsIndicatorEnd * C.SecondsGap;
                                MovieCut.Controls.MainView.IndicatorEnd.X2 = videoPositionInSecondsIndicatorEnd * C.SecondsGap;

                                var newPosition = (float)(MovieCut.Controls.MainView.IndicatorEnd.X1 / C.SecondsGap /
                                                          MovieCut.Controls.MainView.realVideoDuration);

                                MainHandler.VlcMovieCutter.GetVideoPlayer().Position = newPosition;

                                MovieCut.Controls.MainView.EndPosition =
                                    TimeSpan.FromSeconds(newPosition *
                                                         MovieCut.Controls.MainView.realVideoDuration);

                                MovieCut.Controls.MainView.IndicatorEndTime.Text =
                                    TimeSpan.FromSeconds(videoPositionInSecondsIndicatorEnd).ToString("g");
                            }

                            // The range canvas shrinks with the end marker when a selection width
                            // exists.
                            if (MovieCut.Controls.MainView._selectionWidthInCoordinates > 0)
                            {
                                MovieCut.Controls.MainView._selectionWidthInCoordinates =
                                    MovieCut.Controls.MainView.IndicatorEnd.X1 -
                                    MovieCut.Controls.MainView.Indicator.X1;

                                MovieCut.Controls.MainView.SelectedDuration =
                                    MovieCut.Controls.MainView.EndPosition -
                                    MovieCut.Controls.MainView.StartPosition;



                                MovieCut.Controls.MainView.SelectedRangeCanvas.Margin =
                                    new Thickness(MovieCut.Controls.MainView.Indicator.X1, 25, 0, 0);
                                MovieCut.Controls.MainView.SelectedRangeCanvas.Width =
                                    MovieCut.Controls.MainView._selectionWidthInCoordinates;
                            }
                        }
                    }
                }

                // Saved on every path, so Play resumes at the end marker's frame.
                C.PositionPaused = MainHandler.VlcMovieCutter.GetVideoPlayer().Position;
            }
            catch (Exception ex)
            {
                G.log("Error when forcing change begin time! " + ex);
            }
        }

        /// <summary>
        /// The end marker must be at 0 or more and not left of the begin marker.
        /// </summary>
        private bool CanExecuteDecreaseEndTime(object o)
        {
            bool withinBounds = MovieCut.Controls.MainView.IndicatorEnd.X1 >= 0 && MovieCut.Controls.MainView.IndicatorEnd.X1 >= MovieCut.Controls.MainView.Indicator.X1;

            return (C.HasAddedVideo && !C.IsWorking && !MainHandler.VlcMovieCutter.GetVideoPlayer().IsPlaying)
                && withinBounds
                && !MovieCut.Controls.MainView.StartFrame.IsVisible;
        }


        public ICommand CutoutCommand
        {
            get
            {
                if (_cutoutCommand == null)
                {
                    _cutoutCommand = new RelayCommand(Cutout, CanExecuteCutout);
                }
                return _cutoutCommand;
            }
        }

        /// <summary>
        /// Shrinks the timeline to the selected range. It stores the selection's length and its
        /// start and end as fractions of the file, rescales the timeline to that length, and sets
        /// the flags so Play, Stop and the stepping commands work within it. Both branches of the
        /// first if run the same steps, so a second cut-out replaces the stored pair instead of
        /// adding one.
        /// </summary>
        public void Cutout(object o)
        {
            try
            {
                if (!C.IsCutOut)
                {
                    var cutoutDuration = MovieCut.Controls.MainView.SelectedDuration.TotalSeconds;
                    C.CutoutDuration = cutoutDuration;
                    MovieCut.Controls.MainView.UpdateTimeline(cutoutDuration);

                    var size = MovieCut.Controls.MainView.TimelineCanvas.RenderSize;
                    // Pixels per second of the shortened timeline: a 1000 px canvas and a 20 s
                    // selection give 50. Each TrackPlaying tick then moves the markers 50 px.
                    C.SecondsGapAfterEditing = size.Width / cutoutDuration;

                    // Start and end are stored as fractions of the whole file, the unit of the
                    // player's Position: 30 s to 50 s of a 100 s file become 0.3 and 0.5.
                    var cutoutStartFraction = MovieCut.Controls.MainView.StartPosition.TotalSeconds / MovieCut.Controls.MainView.realVideoDuration;
                    var cutoutEndFraction = MovieCut.Controls.MainView.EndPosition.TotalSeconds / MovieCut.Controls.MainView.realVideoDuration;


                    // Clearing first leaves exactly one pair after the Add, and that pair is what
                    // the First() calls in this class read.
                    if (C.ActualCutoutPositions.Count > 0)
                        C.ActualCutoutPositions.Clear();

                    C.ActualCutoutPositions.Add(cutoutStartFraction, cutoutEndFraction);
                }

                else if (C.IsCutOut)
                {
                    var cutoutDuration = MovieCut.Controls.MainView.SelectedDuration.TotalSeconds;

                    C.CutoutDuration = cutoutDuration;
                    MovieCut.Controls.MainView.UpdateTimeline(cutoutDuration);
                    
                    var size = MovieCut.Controls.MainView.TimelineCanvas.RenderSize;
                    C.SecondsGapAfterEditing = size.Width / cutoutDuration;

                    var cutoutStartFraction = MovieCut.Controls.MainView.StartPosition.TotalSeconds / MovieCut.Controls.MainView.realVideoDuration;
                    var cutoutEndFraction = MovieCut.Controls.MainView.EndPosition.TotalSeconds / MovieCut.Controls.MainView.realVideoDuration;
                    
                    if (C.ActualCutoutPositions.Count > 0)
                        C.ActualCutoutPositions.Clear();

                    C.ActualCutoutPositions.Add(cutoutStartFraction, cutoutEndFraction);
                }


                // ExecutionArgs gets cutout true with trim and combined false, each key set or
                // added. After an earlier trim, the block below switches the flags so that only
                // combined is true.
                if (C.ExecutionArgs.ContainsKey("cutout"))
                    C.ExecutionArgs["cutout"] = true;
                else
                    C.ExecutionArgs.Add("cutout", true);

                if (C.ExecutionArgs.ContainsKey("trim"))
                    C.ExecutionArgs["trim"] = false;
                else
                    C.ExecutionArgs.Add("trim", false);

                if (C.ExecutionArgs.ContainsKey("combined"))
                    C.ExecutionArgs["combined"] = false;
                else
                    C.ExecutionArgs.Add("combined", false);


                // C.IsTrim still set from an earlier Trim makes this a combined edit. IsCutOut is
                // also set below, so all three flags end up true together.
                if (C.IsTrim)
                {
                    C.IsCombined = true;

                    if (C.ExecutionArgs.ContainsKey("combined"))
                        C.ExecutionArgs["combined"] = true;
                    else
                        C.ExecutionArgs.Add("combined", true);

                    if (C.ExecutionArgs.ContainsKey("cutout"))
                        C.ExecutionArgs["cutout"] = false;
                    else
                        C.ExecutionArgs.Add("cutout", false);

                    if (C.ExecutionArgs.ContainsKey("trim"))
                        C.ExecutionArgs["trim"] = false;
                    else
                        C.ExecutionArgs.Add("trim", false);
                }
                
                // Lets a later Trim and AddRecord take their length from C.CutoutDuration.
                C._lastUsedOperation = "cutout";

                // Shows the new length as hours:minutes:seconds without padding: 65 s becomes
                // 0:1:5.
                MovieCut.Controls.MainView.VideoDurationBlock.Text = String.Format(CultureInfo.CurrentCulture,"{0}:{1}:{2}", TimeSpan.FromSeconds(C.CutoutDuration).Hours, TimeSpan.FromSeconds(C.CutoutDuration).Minutes, TimeSpan.FromSeconds(C.CutoutDuration).Seconds);
                // Play will start from the cut-out's first frame.
                C.PositionPaused = (float)C.ActualCutoutPositions.First().Key;

                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (ThreadStart)delegate
                {
                    MovieCut.Controls.MainView.RuntimeView.Text = TimeSpan.Zero.ToString("g");
                });
                MovieCut.Controls.MainView.IndicatorBeginTime.Text = TimeSpan.Zero.ToString("g");
                MovieCut.Controls.MainView.IndicatorEndTime.Text = TimeSpan.Zero.ToString("g");
                // A range width of 0 disables Cutout and Trim until a new selection is drawn,
                // because both require a non-zero width.
                MovieCut.Controls.MainView.SelectedRangeCanvas.Width = 0;

                MovieCut.Controls.MainView.Indicator.X1 = 0;
                MovieCut.Controls.MainView.Indicator.X2 = 0;
                MovieCut.Controls.MainView.IndicatorEnd.X1 = 0;
                MovieCut.Controls.MainView.IndicatorEnd.X2 = 0;

                // Marks the edit and enables undo and saving; ChangePending is set and announced
                // so bindings refresh.
                C.IsCutOut = true;
                C.Instance.UndoButtonEnabled = true;
                C.Instance.ChangePending = true;
                C.Instance.CanExecuteFunctions = true;
                C.Instance.InvokePropertyChanged("CanExecuteFunctions");
                C.Instance.ChangePending = true;
                C.Instance.InvokePropertyChanged("ChangePending");

                //Show start frame (on canvas)
                MovieCut.Controls.MainView.StartFrame.Visibility = Visibility.Visible;

                // Fades are switched off after a cut-out, and any replacement soundtrack is
                // stopped along with the rewind.
                C.Instance.FadeinEnabled = false;
                C.Instance.FadeoutEnabled = false;

                if (C.NewAudioPath != null)
                {
                    MovieCut.Controls.MainView.AudioPlayer.Stop();
                }

                //DISABLE DISPLAYING OF VIDEO-BRIGHTNESS-AND-CONTRAST OPTIONS
                _buttonEnabled = false;
                InvokePropertyChanged("ButtonEnabled");



                //DISPLAY ALL VIDEO THUMBNAILS TO ENABLE OPERATED FRAME SURFING
                MainHandler.ExtractThumbnails(1);
            }
            catch (Exception ex)
            {
                G.log("Could not cut out video part on the fly! " + ex);
            }
        }

        /// <summary>
        /// Needs a drawn selection with a non-zero duration, no running work and a player that is
        /// not playing.
        /// </summary>
        private bool CanExecuteCutout(object o)
        {
            return !C.IsWorking && MovieCut.Controls.MainView.SelectedRangeCanvas.Width != 0 && !MovieCut.Controls.MainView.SelectedDuration.Equals(TimeSpan.Zero) && !MainHandler.VlcMovieCutter.GetVideoPlayer().IsPlaying;
        }


        public ICommand JoinCommand
        {
            get
            {
                if (_joinCommand == null)
                {
                    _joinCommand = new RelayCommand(JoinVideo, CanExecuteJoinVideo);
                }
                return _joinCommand;
            }
        }

        /// <summary>
        /// Joining shares ButtonEnabled with rotation, so it is off while playing, after a cut-out
        /// or trim, and after a brightness or contrast change.
        /// </summary>
        private bool CanExecuteJoinVideo(object o)
        {
            return ButtonEnabled;
        }

        /// <summary>
        /// Asks for one more video to join, refusing the current source, a file already listed, and
        /// any file once three are listed. It then records the path, marks a pending change and
        /// builds a JoinedVideoFrame inside the StackPanel passed as the command parameter.
        /// </summary>
        public void JoinVideo(object o)
        {
            var parentControl = o as StackPanel;

            try
            {
                var dlg = new OpenFileDialog();
                // The first entry lists common video extensions, and the last entry lets any file
                // be picked.
                dlg.Filter = 
                    "Video files (*.wmv, *.avi, *.flv, *.fla, *.swf, *.mp4, *.mov, *.m4v, *.f4v, *.rm, *.mpg, *.mkv, *.3gp, *.mpeg, *.ogg, *.ogv, *.mts, *.qt, *.wmx, *.asf, *.asx, *.m1s, *.mp2v, *.m2v, *.3gpp, *.ts, *.mvp, *.vob, *.mks, *.vlc, *.desc, *.ts4, *.vcp, *.srf) |" +
                    "*.wmv; *.avi; *.flv; *.fla; *.swf; *.mp4; *.mov; *.m4v; *.f4v; *.rm; *.mpg; *.mkv; *.3gp; *.mpeg; *.ogg; *.ogv; *.mts; *.qt; *.wmx; *.asf;*.asx; *.m1s; *.mp2v; *.m2v; *.3gpp; *.ts; *.mvp; *.vob; *.mks; *.vlc; *.desc; *.ts4; *.vcp; *.srf|" +
                    "All Files (*.*)|*.*";
                dlg.Title = Language.Instance.FileDialogTitle;
                
                DialogResult result = dlg.ShowDialog();
                
                // Both names are read before the result check and are used only when the dialog
                // returned OK.
                var filename = Path.GetFileNameWithoutExtension(dlg.SafeFileName);
                string path = dlg.FileName;

                if (result == DialogResult.OK)
                {
                    // Duplicates are found by exact string comparison of full paths, against both
                    // the main source and the joined list.
                    if (path.Equals(MainHandler.SelectedVideoFilepath) || C.JoinedVideosList.Contains(path))
                    {
                        MessageBox.Show(Language.Instance.FileAlreadyExists, Language.Instance.FileAlreadyExistsHint,
                           MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }

                    // The count is tested before adding, so the list holds at most three joined
                    // videos and the fourth pick is refused.
                    if (C.JoinedVideosList.Count >= 3)
                    {
                        MessageBox.Show(Language.Instance.MaxFilesToJoinReached, Language.Instance.MaxFilesToJoinReachedHint,
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation); 
                        return;
                    }

                    // The path is listed and the change marked before the frame is built, so an
                    // exception from the JoinedVideoFrame constructor leaves the path in the list.
                    C.JoinedVideosList.Add(path);
                    C.Instance.SetChangePending();

                    new JoinedVideoFrame(path, filename, parentControl);
                }
            }
            catch (Exception ex)
            {
                G.log("Cannot add video to join! " + ex);
            }
        }

        public ICommand AddOverlayCommand
        {
            get
            {
                if (_addOverlayCommand == null)
                {
                    _addOverlayCommand = new RelayCommand(AddOverlay, CanExecuteAddOverlay);
                }
                return _addOverlayCommand;
            }
        }

        /// <summary>
        /// Overlay changes are available while OverlayButtonEnabled is set, that is, not during
        /// playback.
        /// </summary>
        private bool CanExecuteAddOverlay(object o)
        {
            return OverlayButtonEnabled;
        }

        /// <summary>
        /// Toggles on C.IsImageOverlaySet: with no overlay it opens ImageOverlayWindow modally for
        /// the clicked button, otherwise it removes the overlay and resets the button to its add
        /// caption and icon. A parameter that is not a Button does nothing.
        /// </summary>
        public void AddOverlay(object o)
        {
            try
            {
                var senderButton = o as Button;
                if (senderButton != null)
                {
                    // ShowDialog blocks until the window closes; on this path the method itself
                    // changes no state.
                    if (!C.IsImageOverlaySet)
                    {
                        var win = new ImageOverlayWindow(senderButton);

                        win.ShowDialog();
                    }
                    else
                    {
                        OverlayViewmodel.UnsetOverlayImagePath();
                        C.IsImageOverlaySet = false;
                        C.OverlayImagePath = null;
                        // The Tag is set on the window's static OverlayButton, not on the sender.
                        ImageOverlayWindow.OverlayButton.Tag = "Disabled";

                        // The fields are written directly and their events raised by hand, with
                        // the same effect as the property setters below.
                        _overlayButtonCaption = Language.Instance.AddOverlay;
                        InvokePropertyChanged("OverlayButtonCaption");

                        _overlayButtonIcon =
                            new BitmapImage(new Uri(@"/Images/Icons/overlay.png", UriKind.Relative));
                        InvokePropertyChanged("OverlayButtonIcon");
                    }
                }
            }
            catch (Exception ex)
            {
                G.log("Error when showing overlay dialog! " + ex);
            }
        }

        /// <summary>
        /// Switches the caption and icon on the last constructed instance: false selects the remove
        /// state and true the add state. Instance is null until a view model has been constructed.
        /// </summary>
        public static void ChangeOverlayButtonCaption(bool add)
        {
            if (!add)
            {
                Instance.OverlayButtonCaption = Language.Instance.RemoveOverlay;
                Instance.OverlayButtonIcon =
                    new BitmapImage(new Uri(@"/Images/Icons/remove_overlay.png", UriKind.Relative));
            }
            else
            {
                Instance.OverlayButtonCaption = Language.Instance.AddOverlay;
                Instance.OverlayButtonIcon =
                    new BitmapImage(new Uri(@"/Images/Icons/overlay.png", UriKind.Relative));
            }
        }

        /// <summary>
        /// Chooses the caption for the current language from C.IsImageOverlaySet. The setter
        /// already raises the event, so it is raised twice.
        /// </summary>
        public static void AdjustOverlayCaptionToSelectedLanguage()
        {
            Instance.OverlayButtonCaption = C.IsImageOverlaySet ? Language.Instance.RemoveOverlay : Language.Instance.AddOverlay;
            Instance.InvokePropertyChanged("OverlayButtonCaption");
        }

        public BitmapImage OverlayButtonIcon
        {
            get { return _overlayButtonIcon; }
            set
            {
                _overlayButtonIcon = value;
                InvokePropertyChanged("OverlayButtonIcon");
            }
        }

        public string OverlayButtonCaption
        {
            get { return _overlayButtonCaption; }
            set
            {
                _overlayButtonCaption = value;
                InvokePropertyChanged("OverlayButtonCaption");
            }
        }

        public ICommand TrimCommand
        {
            get
            {
                if (_trimCommand == null)
                {
                    _trimCommand = new RelayCommand(Trim, CanExecuteTrim);
                }
                return _trimCommand;
            }
        }

        /// <summary>
        /// Removes the selected range from the timeline. The first trim subtracts the selection
        /// from the cut-out length or the full length, and later trims subtract from the length the
        /// last operation left. Each removed range is kept in C.ActualTrimSeconds as file start
        /// second to file end second, which Play, Stop and the stepping commands use to skip it.
        /// </summary>
        public void Trim(object o)
        {
            try
            {
                if (!C.IsTrim)
                {
                    // Example: no cut-out, a 100 s file and a 10 s selection give 90 s; a 20 s
                    // cut-out and a 5 s selection give 15 s.
                    var durationBeforeTrim = C.CutoutDuration!=0? C.CutoutDuration:MovieCut.Controls.MainView.realVideoDuration; 

                    var durationAfterTrim = durationBeforeTrim - MovieCut.Controls.MainView.SelectedDuration.TotalSeconds;
                    C.DurationAfterTrim = durationAfterTrim;
                    MovieCut.Controls.MainView.UpdateTimeline(durationAfterTrim);

                    var size = MovieCut.Controls.MainView.TimelineCanvas.RenderSize;
                    // 90 s on a 900 px canvas gives 10 px per second for TrackPlaying and the
                    // stepping commands.
                    C.SecondsGapAfterEditing = size.Width / durationAfterTrim;

                    // Stored in seconds of the file, unlike cut-out pairs, which are fractions.
                    var trimStartSeconds = MovieCut.Controls.MainView.StartPosition.TotalSeconds;
                    var trimEndSeconds = MovieCut.Controls.MainView.EndPosition.TotalSeconds;
                    
                    // Add throws when this start second is already a key; the catch then passes
                    // the exception to G.log and the rest of the method is skipped.
                    C.ActualTrimSeconds.Add(trimStartSeconds, trimEndSeconds);
                    
                }

                else if (C.IsTrim)
                {
                    double durationAfterTrim=0;

                    // A repeated trim subtracts from whichever length the previous operation
                    // produced. If _lastUsedOperation is neither "trim" nor "cutout",
                    // durationAfterTrim stays 0.
                    if (C._lastUsedOperation.Equals("trim"))
                    {
                        durationAfterTrim = C.DurationAfterTrim - MovieCut.Controls.MainView.SelectedDuration.TotalSeconds;
                    }
                    else if (C._lastUsedOperation.Equals("cutout"))
                    {
                        durationAfterTrim = C.CutoutDuration - MovieCut.Controls.MainView.SelectedDuration.TotalSeconds;    
                    }
                    
                    C.DurationAfterTrim = durationAfterTrim;
                    MovieCut.Controls.MainView.UpdateTimeline(durationAfterTrim);

                    var size = MovieCut.Controls.MainView.TimelineCanvas.RenderSize;
                    C.SecondsGapAfterEditing = size.Width/durationAfterTrim;

                    var trimStartSeconds = MovieCut.Controls.MainView.StartPosition.TotalSeconds;
                    var trimEndSeconds = MovieCut.Controls.MainView.EndPosition.TotalSeconds;
                    
                    // A trim with an existing start second replaces the stored end instead of
                    // adding a second entry.
                    if (C.ActualTrimSeconds.ContainsKey(trimStartSeconds))
                    {
                        C.ActualTrimSeconds[trimStartSeconds] = trimEndSeconds;
                    }
                    else
                    {
                        C.ActualTrimSeconds.Add(trimStartSeconds, trimEndSeconds);
                    }
                }



                // ExecutionArgs gets trim true with cutout and combined false, each key set or
                // added.
                if (C.ExecutionArgs.ContainsKey("trim"))
                    C.ExecutionArgs["trim"] = true;
                else
                    C.ExecutionArgs.Add("trim", true);

                if (C.ExecutionArgs.ContainsKey("cutout"))
                    C.ExecutionArgs["cutout"] = false;
                else
                    C.ExecutionArgs.Add("cutout", false);

                if (C.ExecutionArgs.ContainsKey("combined"))
                    C.ExecutionArgs["combined"] = false;
                else
                    C.ExecutionArgs.Add("combined", false);


                // An earlier cut-out makes this a combined edit, and ExecutionArgs then ends with
                // only combined true.
                if (C.IsCutOut)
                {
                    C.IsCombined = true;
                    
                    if (C.ExecutionArgs.ContainsKey("combined"))
                        C.ExecutionArgs["combined"] = true;
                    else
                        C.ExecutionArgs.Add("combined", true);

                    if (C.ExecutionArgs.ContainsKey("cutout"))
                        C.ExecutionArgs["cutout"] = false;
                    else
                        C.ExecutionArgs.Add("cutout", false);

                    if (C.ExecutionArgs.ContainsKey("trim"))
                        C.ExecutionArgs["trim"] = false;
                    else
                        C.ExecutionArgs.Add("trim", false);
                }

                // Makes the next Trim subtract from C.DurationAfterTrim and lets AddRecord use
                // that length.
                C._lastUsedOperation = "trim";

                // A trim starting at 0 makes the result begin at that trim's end: {0:4} on a 100 s
                // file gives 0.04. A cut-out overrides this with its start fraction, and with
                // neither, Play starts at 0.
                if (C.ActualTrimSeconds.Keys.Contains(0))
                {
                    C.PositionPaused = (float) (C.ActualTrimSeconds[0]/
                                                MovieCut.Controls.MainView.realVideoDuration);

                    if (C.IsCutOut)
                    {
                        C.PositionPaused = (float) C.ActualCutoutPositions.First().Key;
                    }
                }
                else if (C.IsCutOut)
                {
                    C.PositionPaused = (float)C.ActualCutoutPositions.First().Key;
                }
                else
                {
                    C.PositionPaused = 0;
                }
                // Same unpadded hours:minutes:seconds text as after a cut-out, here showing the
                // trimmed length.
                MovieCut.Controls.MainView.VideoDurationBlock.Text = String.Format(CultureInfo.CurrentCulture, "{0}:{1}:{2}", TimeSpan.FromSeconds(C.DurationAfterTrim).Hours, TimeSpan.FromSeconds(C.DurationAfterTrim).Minutes, TimeSpan.FromSeconds(C.DurationAfterTrim).Seconds);
                
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (ThreadStart)delegate
                {
                    MovieCut.Controls.MainView.RuntimeView.Text = TimeSpan.Zero.ToString("g");
                });

                MovieCut.Controls.MainView.IndicatorBeginTime.Text = TimeSpan.Zero.ToString("g");
                MovieCut.Controls.MainView.IndicatorEndTime.Text = TimeSpan.Zero.ToString("g");
                MovieCut.Controls.MainView.SelectedRangeCanvas.Width = 0;

                MovieCut.Controls.MainView.Indicator.X1 = 0;
                MovieCut.Controls.MainView.Indicator.X2 = 0;
                MovieCut.Controls.MainView.IndicatorEnd.X1 = 0;
                MovieCut.Controls.MainView.IndicatorEnd.X2 = 0;
                    
                // The player itself goes to 0, while the resume point is C.PositionPaused, which
                // Play applies.
                MainHandler.VlcMovieCutter.GetVideoPlayer().Position = 0f;

                //Show start frame (on canvas)
                MovieCut.Controls.MainView.StartFrame.Visibility = Visibility.Visible;
                C.Instance.FadeinEnabled = false;
                C.Instance.FadeoutEnabled = false;

                // Setting IsTrim after the work above means the first if of this method saw the
                // state from before this call.
                C.IsTrim = true;
                C.Instance.UndoButtonEnabled = true;
                C.Instance.ChangePending = true;
                C.Instance.InvokePropertyChanged("ChangePending");
                C.Instance.CanExecuteFunctions = true;
                C.Instance.InvokePropertyChanged("CanExecuteFunctions");

                // Any replacement soundtrack is stopped along with the rewind.
                if (C.NewAudioPath != null)
                {
                    MovieCut.Controls.MainView.AudioPlayer.Stop();
                }

                //DISABLE DISPLAYING OF VIDEO-BRIGHTNESS-AND-CONTRAST OPTIONS
                _buttonEnabled = false;
                InvokePropertyChanged("ButtonEnabled");



                //DISPLAY ALL VIDEO THUMBNAILS TO ENABLE OPERATED FRAME SURFING
                MainHandler.ExtractThumbnails(1);
            }
            catch (Exception ex)
            {
                G.log("Could not trim video part on the fly! " + ex);
            }
        }

        /// <summary>
        /// Needs a drawn selection with a non-zero duration, no running work and a player that is
        /// not playing, the same conditions as Cutout.
        /// </summary>
        private bool CanExecuteTrim(object o)
        {
            return !C.IsWorking && !MovieCut.Controls.MainView.SelectedDuration.Equals(TimeSpan.Zero) && MovieCut.Controls.MainView.SelectedRangeCanvas.Width != 0 && !MainHandler.VlcMovieCutter.GetVideoPlayer().IsPlaying;
        }

        public ICommand ExtractCommand
        {
            get
            {
                if (_extractCommand == null)
                {
                    _extractCommand = new RelayCommand(Extract, CanExecuteExtract);
                }
                return _extractCommand;
            }
        }

        /// <summary>
        /// Saves the current frame as a JPEG chosen by the user. The player is paused first if
        /// playing, a snapshot is written to C.SnapshotsDirectory under a random name, and on OK it
        /// is copied to the chosen path.
        /// </summary>
        public void Extract(object o)
        {
            // Pausing through Pause also saves the resume position and stops the timer.
            if (MainHandler.VlcMovieCutter.GetVideoPlayer().IsPlaying)
            {
                Pause();
            }

            try
            {
                // The name joins a number from 0 to 99999 with the current millisecond as text:
                // 4217 and 38 give snapshot_421738.jpg.
                var part1 = RandomGen.Next(0, 100000);
                var part2 = DateTime.Now.Millisecond.ToString(CultureInfo.InvariantCulture);

                var hash = part1 + part2;

                var snapshotPath = Path.Combine(C.SnapshotsDirectory, "snapshot_" + hash + ".jpg");

                // The snapshot is written on a worker task while the save dialog is open. The
                // copy waits for the task, so a quick OK still gets the whole file.
                Task snapshotTask = Task.Factory.StartNew(() =>
                {
                    MainHandler.VlcMovieCutter.GetVideoPlayer().TakeSnapShot(0u, snapshotPath);    
                });

                var dlg = new SaveFileDialog();
                dlg.Filter = "JPG Files|*.jpg|Image files (*.jpg)|*.jpg|All files (*.*)|*.*";


                DialogResult result = dlg.ShowDialog();

                if (result == DialogResult.OK)
                {
                    snapshotTask.Wait();
                    // The true argument lets the copy replace an existing file at the chosen path.
                    // The temporary snapshot stays in the snapshots directory.
                    File.Copy(snapshotPath, dlg.FileName, true);
                }
            }
            catch (Exception ex)
            {
                G.log("Cannot take snapshot at: " + MainHandler.VlcMovieCutter.GetVideoPlayer().Position + " position! " + ex);
            }
        }

        /// <summary>
        /// Extraction needs loaded media, no running work and the start frame hidden.
        /// </summary>
        private bool CanExecuteExtract(object o)
        {
            return !C.IsWorking && MainHandler.VlcMovieCutter.GetVideoPlayer().CurrentMedia != null && !MovieCut.Controls.MainView.StartFrame.IsVisible;
        }


        public ICommand SepiaCommand
        {
            get
            {
                if (_sepiaCommand == null)
                {
                    _sepiaCommand = new RelayCommand(ApplySepia, CanExecuteApplySepia);
                }
                return _sepiaCommand;
            }
        }

        /// <summary>
        /// Applies a Sepia filter through the player wrapper. The command stays available until
        /// C.HasExecutedSepia is set, which this method does not do itself.
        /// </summary>
        public void ApplySepia(object o)
        {
            try
            {
                _vlcMovieCutter.ApplyFilter(new Sepia{Intensity = 90,IsActive = true});
            }
            catch (Exception ex)
            {
                G.log("Error when joining video! " + ex);
            }
        }

        private bool CanExecuteApplySepia(object o)
        {
            return !C.IsWorking && C.HasAddedVideo && !C.HasExecutedSepia && !MovieCut.Controls.MainView.StartFrame.IsVisible;
        }

        public ICommand ExecuteAndSaveCommand
        {
            get
            {
                if (_executeAndSaveCommand == null)
                {
                    _executeAndSaveCommand = new RelayCommand(ExecuteFunctions, CanExecuteFunctions);
                }
                return _executeAndSaveCommand;
            }
        }

        /// <summary>
        /// Asks for an output file whose pattern uses the source's extension after
        /// MainHandler.FilterExtension. On OK it disables the editing controls and hands the chosen
        /// folder and bare name to MainHandler.ExecuteFunctions with false as its first argument. A
        /// cancelled dialog changes nothing.
        /// </summary>
        public void ExecuteFunctions(object o)
        {
            try
            {
            
                var dlg = new SaveFileDialog();
                // Path.GetExtension includes the dot, and the result of FilterExtension is
                // appended to "*" to form the dialog's pattern.
                var outputExtension = MainHandler.FilterExtension(Path.GetExtension(MainHandler.SelectedVideoFilepath));
                var sourceFilename = Path.GetFileNameWithoutExtension(MainHandler.SelectedVideoFilepath);

                dlg.Filter = "Video file|*" + outputExtension;
                dlg.FileName = sourceFilename;
                

                DialogResult result = dlg.ShowDialog();

                if (result == DialogResult.OK)
                {
                    MovieCut.Controls.MainView.ProgressStateBlock.Visibility = Visibility.Visible;
                    MovieCut.Controls.MainView.ProgressStateBlock.Text = Language.Instance.LoadStatusApply;
                    // Undo and the pending flag are cleared before the work is handed on; only an
                    // exception in this method turns undo back on.
                    C.Instance.FunctionsPanelEnabled = false;
                    C.Instance.CanExecuteFunctions = false;
                    C.Instance.InvokePropertyChanged("CanExecuteFunctions");
                    C.Instance.UndoButtonEnabled = false;
                    C.Instance.ChangePending = false;
                    C.Instance.InvokePropertyChanged("ChangePending");
                    var fileInfo = new FileInfo(dlg.FileName);
                    var dir = fileInfo.DirectoryName;
                    // The extension is dropped from the chosen name, and only the folder and the
                    // bare name are passed on.
                    var name = Path.GetFileNameWithoutExtension(dlg.FileName);

                    MainHandler.ExecuteFunctions(false, dir, name);
                }
            }
            catch (Exception ex)
            {
                G.log("Error when invoking execution process! " + ex);
                C.Instance.UndoButtonEnabled = true;
            }
        }

        /// <summary>
        /// Saving needs a loaded video and one of three conditions: CanExecuteFunctions set with no
        /// running work, a fade enabled with no running work, or a trim, a cut-out, or an overlay
        /// together with CanExecuteFunctions. The trim, cut-out and overlay terms carry no
        /// !C.IsWorking test. Pause and Stop also call this to decide about undo.
        /// </summary>
        private bool CanExecuteFunctions(object o)
        {
            return ((!C.IsWorking && C.Instance.CanExecuteFunctions) || (!C.IsWorking && (C.Instance.FadeinEnabled || C.Instance.FadeoutEnabled) || (C.IsTrim || C.IsCutOut || (C.IsImageOverlaySet && C.Instance.CanExecuteFunctions)))) && C.HasAddedVideo;
        }

        public ICommand YoutubeUploadCommand
        {
            get
            {
                if (_youtubeUploadCommand == null)
                {
                    _youtubeUploadCommand = new RelayCommand(Upload, CanExecuteUpload);
                }
                return _youtubeUploadCommand;
            }
        }

        /// <summary>
        /// Starts like ExecuteFunctions but without a dialog: it disables the editing controls and
        /// calls MainHandler.ExecuteFunctions with true and no folder or name.
        /// </summary>
        public void Upload(object o)
        {
            try
            {
                MovieCut.Controls.MainView.ProgressStateBlock.Visibility = Visibility.Visible;
                MovieCut.Controls.MainView.ProgressStateBlock.Text = Language.Instance.LoadStatusYoutubeUpload;
                C.Instance.FunctionsPanelEnabled = false;
                C.Instance.CanExecuteFunctions = false;
                C.Instance.InvokePropertyChanged("CanExecuteFunctions");
                C.Instance.UndoButtonEnabled = false;
                C.Instance.ChangePending = false;
                C.Instance.InvokePropertyChanged("ChangePending");
                MainHandler.ExecuteFunctions(true, null, null);
            }
            catch (Exception ex)
            {
                G.log("Error when invoking execution process! " + ex);
                C.Instance.UndoButtonEnabled = true;
            }
        }

        /// <summary>
        /// Differs from CanExecuteFunctions: a trim or cut-out also needs CanExecuteFunctions set,
        /// and there is no overlay term.
        /// </summary>
        private bool CanExecuteUpload(object o)
        {
            return ((!C.IsWorking && C.Instance.CanExecuteFunctions) || (!C.IsWorking && (C.Instance.FadeinEnabled || C.Instance.FadeoutEnabled) || ((C.IsTrim || C.IsCutOut) && C.Instance.CanExecuteFunctions))) && C.HasAddedVideo;
        }

        public ICommand ManipulateAudiotraceCommand
        {
            get
            {
                if (_manipulateAudiotraceCommand == null)
                {
                    _manipulateAudiotraceCommand = new RelayCommand(Manipulate, CanExecuteManipulate);
                }
                return _manipulateAudiotraceCommand;
            }
        }

        /// <summary>
        /// AddTrace gets no argument here, so it takes its dialog path.
        /// </summary>
        public void Manipulate(object o)
        {
            AddTrace();
        }

        /// <summary>
        /// Replaces the video's sound with an MP3: the file given as argument when it exists,
        /// otherwise one chosen in a dialog. On both paths the player is stopped, the markers
        /// reset, the video muted, the file loaded into AudioPlayer and its length compared with
        /// the video. A given file shows the record panel, a chosen one the trace panel.
        /// </summary>
        public static void AddTrace(object o = null)
        {
            string path = null;
            // The cast runs before the try, so an argument that is neither null nor a string
            // throws outside the catch.
            var file = (string)o;
            try
            {
                
                if (!string.IsNullOrEmpty(file) && File.Exists(file))
                {
                    // The player is stopped on a worker task, and this thread waits 100 ms before
                    // going on rather than waiting for the task.
                    Task.Factory.StartNew(() =>
                    {
                        MainHandler.VlcMovieCutter.Stop();
                    });

                    Thread.Sleep(100);

                    MovieCut.Controls.MainView.Indicator.X1 = 0;
                    MovieCut.Controls.MainView.Indicator.X2 = 0;
                    MovieCut.Controls.MainView.IndicatorEnd.X1 = 0;
                    MovieCut.Controls.MainView.IndicatorEnd.X2 = 0;

                    // From now on Play sets the video volume to 0, so only the soundtrack is
                    // heard.
                    C.IsMuted = true;
                    C.NewAudioPath = file;
                    MovieCut.Controls.MainView.AudioPlayer.Source = new Uri(file, UriKind.Absolute);
                    C.HasAudioOnTheFly = true;
                    MovieCut.Controls.MainView.VolumeChangerPanel.IsEnabled = true;
                    MovieCut.Controls.MainView.AudioTracePanel.Visibility = Visibility.Hidden;
                    MovieCut.Controls.MainView.AudioRecordPanel.Visibility = Visibility.Visible;


                    // The reader is opened only to read TotalTime and is disposed right after. A
                    // file it cannot read throws into the catch after the paths and panels have
                    // already changed.
                    var audioTraceFile = new Mp3FileReader(file);

                    var duration = audioTraceFile.TotalTime.TotalSeconds;
                    C.Mp3Duration = duration;
                    audioTraceFile.Dispose();
                    // True when the MP3 is as long as or shorter than the video: 90 s against 120
                    // s gives true, 150 s gives false.
                    C.HasDifferentDuration = duration <= MovieCut.Controls.MainView.realVideoDuration;
                    C.Instance.UndoButtonEnabled = true;
                    C.Instance.ChangePending = true;
                    C.Instance.InvokePropertyChanged("ChangePending");
                    C.Instance.CanExecuteFunctions = true;
                    C.Instance.InvokePropertyChanged("CanExecuteFunctions");
                }
                else
                {
                    var dlg = new OpenFileDialog();
                    dlg.Filter = "(*.mp3)|*.mp3";
                    dlg.Title = Language.Instance.FileDialog2Text;

                    var result = dlg.ShowDialog();


                    // FileName is read before the result check and used only on OK.
                    path = dlg.FileName;

                    if (result == DialogResult.OK)
                    {

                        Task.Factory.StartNew(() =>
                        {
                            MainHandler.VlcMovieCutter.Stop();
                        });

                        Thread.Sleep(100);

                        MovieCut.Controls.MainView.Indicator.X1 = 0;
                        MovieCut.Controls.MainView.Indicator.X2 = 0;
                        MovieCut.Controls.MainView.IndicatorEnd.X1 = 0;
                        MovieCut.Controls.MainView.IndicatorEnd.X2 = 0;

                        C.IsMuted = true;
                        C.HasAudioOnTheFly = true;
                        MovieCut.Controls.MainView.VolumeChangerPanel.IsEnabled = true;
                        MovieCut.Controls.MainView.AudioTracePanel.Visibility = Visibility.Visible;
                        MovieCut.Controls.MainView.AudioRecordPanel.Visibility = Visibility.Hidden;

                        C.NewAudioPath = path;
                        MovieCut.Controls.MainView.AudioPlayer.Source = new Uri(path, UriKind.Absolute);

                        var audioTraceFile = new Mp3FileReader(path);

                        var duration = audioTraceFile.TotalTime.TotalSeconds;
                        C.Mp3Duration = duration;
                        audioTraceFile.Dispose();
                        C.HasDifferentDuration = duration <= MovieCut.Controls.MainView.realVideoDuration;
                        C.Instance.UndoButtonEnabled = true;
                        C.Instance.ChangePending = true;
                        C.Instance.InvokePropertyChanged("ChangePending");
                        C.Instance.CanExecuteFunctions = true;
                        C.Instance.InvokePropertyChanged("CanExecuteFunctions");
                    }
                }

                // Runs on both paths, even after a cancelled dialog: a slider at 75 gives a
                // soundtrack volume of 0.75.
                MovieCut.Controls.MainView.AudioPlayer.Volume = MovieCut.Controls.MainView.VolumeChanger.Value / 100;
            }
            catch (Exception ex)
            {
                G.log("Could not change audio trace! " + ex);
            }
        }



        /// <summary>
        /// Queues on the UI dispatcher the same rewind Stop performs: the player goes to the start
        /// of the edited result, markers and labels go to 0, the timer and soundtrack stop, and the
        /// start frame is shown. BeginInvoke returns at once, so the catch only sees failures to
        /// queue, after which the player is stopped on a worker task.
        /// </summary>
        private static void RewindPlayer()
        {
            try
            {
                Application.Current.Dispatcher.BeginInvoke((new Action(() =>
                {

                    // Unlike Stop, there is no pause and no 100 ms wait; the position is set
                    // directly.
                    if (C.IsCutOut || C.IsCombined)
                    {
                        MainHandler.VlcMovieCutter.GetVideoPlayer().Position = (float)C.ActualCutoutPositions.First().Key;
                        C._isStoppedUnderCutout = true;
                    }
                    else if (C.IsTrim)
                    {
                        // Follows chained trims from second 0 exactly as Stop does, ending at the
                        // last chained end.
                        if (C.ActualTrimSeconds.Keys.Contains(0))
                        {
                            double oldSecond = 0;
                            foreach (double trimStart in C.ActualTrimSeconds.Keys)
                            {
                                if (oldSecond == trimStart)
                                {
                                    MainHandler.VlcMovieCutter.GetVideoPlayer().Position = (float)(C.ActualTrimSeconds[trimStart] /
                                                                                    MovieCut.Controls.MainView.realVideoDuration);
                                    oldSecond = C.ActualTrimSeconds[trimStart];
                                }
                            }
                            MainHandler.VlcMovieCutter.GetVideoPlayer().Position = (float)(oldSecond /
                                                                                MovieCut.Controls.MainView.realVideoDuration);



                            C.PositionPaused = (float)(oldSecond / MovieCut.Controls.MainView.realVideoDuration);
                        }
                        else
                        {
                            MainHandler.VlcMovieCutter.GetVideoPlayer().Position = 0f;
                            C.PositionPaused = 0f;
                        }
                    }
                    else
                    {
                        MainHandler.VlcMovieCutter.GetVideoPlayer().Position = 0f;
                    }

                    // Overwrites the positions saved in the branches with what the player now
                    // reports, so Play resumes from that value.
                    C.PositionPaused = MainHandler.VlcMovieCutter.GetVideoPlayer().Position;

                    MovieCut.Controls.MainView.Indicator.X1 = 0;
                    MovieCut.Controls.MainView.Indicator.X2 = 0;
                    MovieCut.Controls.MainView.IndicatorEnd.X1 = 0;
                    MovieCut.Controls.MainView.IndicatorEnd.X2 = 0;

                    _timer.Stop();

                    if (C.NewAudioPath != null) {
                        MovieCut.Controls.MainView.AudioPlayer.Stop();
                    }

                    if (C.Instance.FadeinEnabled || C.Instance.FadeoutEnabled)
                    {
                        MovieCut.Controls.MainView._shutOff = true;
                    }

                    MovieCut.Controls.MainView.RuntimeView.Text = TimeSpan.Zero.ToString("g");

                    MovieCut.Controls.MainView.StartFrame.Visibility = Visibility.Visible;


                    MovieCut.Controls.MainView.IndicatorBeginTime.Text = TimeSpan.Zero.ToString("g");
                    MovieCut.Controls.MainView.IndicatorEndTime.Text = TimeSpan.Zero.ToString("g");
                }
                )), null);

            }
            catch (Exception ex)
            {
                G.log("Could not rewind player! " + ex);

                Task.Factory.StartNew(() =>
                {
                    MainHandler.VlcMovieCutter.Stop();
                });

                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Replacing the soundtrack needs a loaded video, no running work and a player that is not
        /// playing.
        /// </summary>
        private bool CanExecuteManipulate(object o)
        {
            return !C.IsWorking && C.HasAddedVideo && C.Instance.CanOperatePlay;
        }

        public ICommand RemoveAudiotraceCommand
        {
            get
            {
                if (_removeAudiotraceCommand == null)
                {
                    _removeAudiotraceCommand = new RelayCommand(RemoveTrace, CanExecuteRemoveTrace);
                }
                return _removeAudiotraceCommand;
            }
        }

        /// <summary>
        /// Drops the replacement soundtrack by clearing its path and flag and hiding both audio
        /// panels. C.IsMuted is set to true, so Play keeps setting the video volume to 0.
        /// AudioPlayer's source is left as it was.
        /// </summary>
        public void RemoveTrace(object o)
        {
            try
            {
                C.IsMuted = true;
                C.HasAudioOnTheFly = false;
                C.NewAudioPath = null;

                MovieCut.Controls.MainView.AudioTracePanel.Visibility = Visibility.Hidden;
                MovieCut.Controls.MainView.AudioRecordPanel.Visibility = Visibility.Hidden;
                C.Instance.UndoButtonEnabled = true;
                C.Instance.ChangePending = true;
                C.Instance.InvokePropertyChanged("ChangePending");
                C.Instance.CanExecuteFunctions = true;
                C.Instance.InvokePropertyChanged("CanExecuteFunctions");
            }
            catch (Exception ex)
            {

                G.log("Could not mute video! " + ex);
            }
        }

        /// <summary>
        /// Offered only while one of the two audio panels is visible and a trace or on-the-fly
        /// soundtrack exists, with the player not playing.
        /// </summary>
        private bool CanExecuteRemoveTrace(object o)
        {
            bool audioSelectionOk= MovieCut.Controls.MainView.AudioTracePanel.IsVisible ||
                                   MovieCut.Controls.MainView.AudioRecordPanel.IsVisible;

            return !C.IsWorking && C.HasAddedVideo && (C.HasAudioTrace || C.HasAudioOnTheFly) && C.Instance.CanOperatePlay && audioSelectionOk;
        }

        public ICommand AddRecordCommand
        {
            get
            {
                if (_addRecordCommand == null)
                {
                    _addRecordCommand = new RelayCommand(AddRecord, CanExecuteAddRecord);
                }
                return _addRecordCommand;
            }
        }

        /// <summary>
        /// Rewinds to 0, puts the transport flags in the stopped state and opens a RecordWindow for
        /// the length of the current result: the cut-out length, the trimmed length, or the full
        /// video when no operation was used.
        /// </summary>
        public void AddRecord(object o)
        {
            try
            {
                // The player goes straight to 0 without pausing, and the markers and flags follow.
                MainHandler.VlcMovieCutter.GetVideoPlayer().Position = 0f;
                MovieCut.Controls.MainView.Indicator.X1 = 0;
                MovieCut.Controls.MainView.Indicator.X2 = 0;
                MovieCut.Controls.MainView.IndicatorEnd.X1 = 0;
                MovieCut.Controls.MainView.IndicatorEnd.X2 = 0;

                C.Instance.CanOperateStop = false;
                C.Instance.InvokePropertyChanged("CanOperateStop");

                C.Instance.CanOperatePlay = true;
                C.Instance.InvokePropertyChanged("CanOperatePlay");

                C.Instance.CanOperatePause = false;
                C.Instance.InvokePropertyChanged("CanOperatePause");

                double durationToBeCalculated;

                // _lastUsedOperation may be null before any cut-out or trim, hence the null tests
                // before Equals.
                if (C._lastUsedOperation != null && C._lastUsedOperation.Equals("cutout"))
                {
                    durationToBeCalculated = C.CutoutDuration;
                }
                else if (C._lastUsedOperation != null && C._lastUsedOperation.Equals("trim"))
                {
                    durationToBeCalculated = C.DurationAfterTrim;
                }
                else
                {
                    durationToBeCalculated = MovieCut.Controls.MainView.realVideoDuration;
                }

                // Show returns at once, so the record window runs alongside the main window.
                var win = new RecordWindow(durationToBeCalculated);
                win.Show();
            }
            catch (Exception ex)
            {
                G.log("Error when adding record to the audio trace! " + ex);
            }
        }

        private bool CanExecuteAddRecord(object o)
        {
            return !C.IsWorking && C.HasAddedVideo && C.Instance.CanOperatePlay;
        }

        public ICommand AddRecordCommand2
        {
            get
            {
                if (_addRecordCommand2 == null)
                {
                    _addRecordCommand2 = new RelayCommand(AddRecord2, CanExecuteAddRecord2);
                }
                return _addRecordCommand2;
            }
        }

        /// <summary>
        /// Always passes the full video length, whatever edits were made.
        /// </summary>
        public void AddRecord2(object o)
        {
            var win = new RecordWindow(MovieCut.Controls.MainView.realVideoDuration);
            win.Show();
        }

        private bool CanExecuteAddRecord2(object o)
        {
            return !C.IsWorking && C.HasAddedVideo;
        }

        /// <summary>
        /// Runs on every timer tick, once a second while playing, and moves both markers by one
        /// second's worth of pixels. When the end is reached it stops playback and resets the
        /// markers and flags.
        /// </summary>
        private void TrackPlaying(object sender, EventArgs e)
        {
            try
            {

                // A player without a window handle is treated as failed: playback is stopped and a
                // message box is shown.
                if (MainHandler.VlcMovieCutter.GetVideoPlayer().WindowHandle == IntPtr.Zero)
                {
                    Stop();
                    MessageBox.Show(Language.Instance.ErrorEncontered, Language.Instance.ErrorEnconteredHint);
                }
                else
                {
                    // Cut-out, trim and combined edits all use the edited scale: at 50 px/s, three
                    // ticks move the markers from 0 to 150 px.
                    if (C.IsCutOut || C.IsCombined)
                    {
                        MovieCut.Controls.MainView.Indicator.X1 += (C.SecondsGapAfterEditing);
                        MovieCut.Controls.MainView.Indicator.X2 += (C.SecondsGapAfterEditing);
                        MovieCut.Controls.MainView.IndicatorEnd.X1 += (C.SecondsGapAfterEditing);
                        MovieCut.Controls.MainView.IndicatorEnd.X2 += (C.SecondsGapAfterEditing);
                    }
                    else if (C.IsTrim)
                    {
                        MovieCut.Controls.MainView.Indicator.X1 += (C.SecondsGapAfterEditing);
                        MovieCut.Controls.MainView.Indicator.X2 += (C.SecondsGapAfterEditing);
                        MovieCut.Controls.MainView.IndicatorEnd.X1 += (C.SecondsGapAfterEditing);
                        MovieCut.Controls.MainView.IndicatorEnd.X2 += (C.SecondsGapAfterEditing);
                    }
                    else
                    {
                        // Unedited video uses C.SecondsGap, the full timeline's scale.
                        MovieCut.Controls.MainView.Indicator.X1 += (C.SecondsGap);
                        MovieCut.Controls.MainView.Indicator.X2 += (C.SecondsGap);
                        MovieCut.Controls.MainView.IndicatorEnd.X1 += (C.SecondsGap);
                        MovieCut.Controls.MainView.IndicatorEnd.X2 += (C.SecondsGap);
                    }


                    // The end is detected either by the ended flag or by both markers reaching
                    // or passing the panel's width.
                    if (C._videoHasEnded || ((MovieCut.Controls.MainView.Indicator.X1 >= MovieCut.Controls.MainView.VideoAudioStackPanel.Width) && (MovieCut.Controls.MainView.IndicatorEnd.X1 >= MovieCut.Controls.MainView.VideoAudioStackPanel.Width)))
                    {
                        // The markers are zeroed here as well, which takes effect even when Stop
                        // returns early because no media is loaded.
                        Stop();
                        MovieCut.Controls.MainView.Indicator.X1 = 0;
                        MovieCut.Controls.MainView.Indicator.X2 = 0;
                        MovieCut.Controls.MainView.IndicatorEnd.X1 = 0;
                        MovieCut.Controls.MainView.IndicatorEnd.X2 = 0;

                        // Clearing the ended flag keeps the next Play from being stopped at its
                        // first tick.
                        C._videoHasEnded = false;

                        C.Instance.CanOperatePlay = true;
                        C.Instance.InvokePropertyChanged("CanOperatePlay");

                        C.Instance.CanOperatePause = false;
                        C.Instance.InvokePropertyChanged("CanOperatePause");

                        C.Instance.CanOperateStop = false;
                        C.Instance.InvokePropertyChanged("CanOperateStop");
                    }
                }
             
            }
            catch (Exception ex)
            {
                G.log("Player has encountered a problem! Exception: " + ex);
            }
        }
    }
}
