// Stand-in for the VLC player (nVLC): keeps media, position, volume, playing state and
// adjustments, and shows no picture. The position runs on a clock while playing; snapshots
// are written by ffmpeg.exe beside this assembly. Like the real player, it notices the end of
// the media by itself and raises MediaEnded on a thread of its own.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;

namespace VlcPlayer
{
    public class VideoPlayer
    {
        private readonly object _lock = new object();
        private readonly Stopwatch _clock = new Stopwatch();
        private float _startPosition;
        private bool _isPlaying;
        private int _volume = 100;
        private readonly Timer _endWatch;

        public VideoPlayer()
        {
            _endWatch = new Timer(state => { float position; Update(out position); }, null, 200, 200);
        }

        public event EventHandler PlayerStopped;
        public event EventHandler MediaEnded;

        public Media CurrentMedia { get; private set; }

        public IntPtr WindowHandle { get; set; }

        public Adjustments Adjust { get; } = new Adjustments();

        public int Volume
        {
            get { return _volume; }
            set { _volume = Math.Max(0, Math.Min(100, value)); }
        }

        public float Position
        {
            get
            {
                float position;
                Update(out position);
                return position;
            }
            set
            {
                lock (_lock)
                {
                    _startPosition = Math.Max(0f, Math.Min(1f, value));
                    if (_isPlaying)
                    {
                        _clock.Restart();
                    }
                    else
                    {
                        _clock.Reset();
                    }
                }
            }
        }

        public bool IsPlaying
        {
            get
            {
                float position;
                return Update(out position);
            }
        }

        public void Open(string path, double durationSeconds)
        {
            lock (_lock)
            {
                CurrentMedia = new Media { Path = path, Duration = durationSeconds };
                _startPosition = 0f;
                _isPlaying = false;
                _clock.Reset();
            }
        }

        public void Play()
        {
            lock (_lock)
            {
                if (CurrentMedia == null || _isPlaying)
                {
                    return;
                }
                if (_startPosition >= 1f)
                {
                    _startPosition = 0f;
                }
                _isPlaying = true;
                _clock.Restart();
            }
        }

        public void Pause()
        {
            float position;
            Update(out position);
            lock (_lock)
            {
                _startPosition = position;
                _isPlaying = false;
                _clock.Reset();
            }
        }

        public void Stop()
        {
            lock (_lock)
            {
                _startPosition = 0f;
                _isPlaying = false;
                _clock.Reset();
            }
            PlayerStopped?.Invoke(this, EventArgs.Empty);
        }

        public void TakeSnapShot(uint stream, string path)
        {
            Media media = CurrentMedia;
            if (media == null)
            {
                throw new InvalidOperationException("No media is open.");
            }
            string ffmpeg = Path.Combine(Path.GetDirectoryName(typeof(VideoPlayer).Assembly.Location), "ffmpeg.exe");
            string arguments = string.Format(CultureInfo.InvariantCulture, "-y -ss {0:0.###} -i \"{1}\" -frames:v 1 \"{2}\"",
                Position * media.Duration, media.Path, path);
            ProcessStartInfo info = new ProcessStartInfo(ffmpeg, arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardError = true
            };
            using (Process process = Process.Start(info))
            {
                string errors = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException(errors);
                }
            }
        }

        // Advances the position by the clock; at the end it stops playing and raises MediaEnded
        // once. Returns whether the player is still playing.
        private bool Update(out float position)
        {
            bool ended = false;
            bool playing;
            lock (_lock)
            {
                position = _startPosition;
                if (_isPlaying && CurrentMedia != null && CurrentMedia.Duration > 0)
                {
                    position = (float)Math.Min(1.0, _startPosition + _clock.Elapsed.TotalSeconds / CurrentMedia.Duration);
                    if (position >= 1f)
                    {
                        _startPosition = 1f;
                        _isPlaying = false;
                        _clock.Reset();
                        ended = true;
                    }
                }
                playing = _isPlaying;
            }
            if (ended)
            {
                MediaEnded?.Invoke(this, EventArgs.Empty);
            }
            return playing;
        }
    }
}
