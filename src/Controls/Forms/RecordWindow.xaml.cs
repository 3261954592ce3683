/*
 * Records the default input device as 16-bit mono 44.1 kHz WAV into the working folder. Recording
 * starts on the first record click and stops on a second click, after the video's length, or when
 * the window closes. A 200 ms timer moves the progress bar by wall-clock time and stops at the
 * duration. When the device reports the stop, the WAV is closed and converted to MP3, handed to
 * MainViewmodel.AddTrace, and the window closes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using AbSettings;
using MovieCut.ViewModel;
using NAudio.Wave;

namespace MovieCut.Controls.Forms
{
    /// <summary>
    /// Records the user's voice from the default input device for the length of the video and
    /// hands it as an MP3 to MainViewmodel.AddTrace.
    /// </summary>
    public partial class RecordWindow : Window
    {
        private readonly double _durationSeconds;
        /// <summary>
        /// Polls every 200 ms, so a recording may run up to about 200 ms past the duration.
        /// </summary>
        private readonly DispatcherTimer _timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(200) };
        private WaveInEvent _waveIn;
        private WaveFileWriter _writer;
        private string _wavPath;
        private DateTime _started;

        public RecordWindow(double durationSeconds)
        {
            InitializeComponent();
            Owner = MainWindow.Handle;
            _durationSeconds = durationSeconds;
            // Maximum and Value are both in seconds, so the tick compares them directly.
            RecordProgress.Maximum = durationSeconds;
            _timer.Tick += (s, e) =>
            {
                try
                {
                    // Elapsed wall-clock time since recording started, not the amount of audio
                    // written.
                    RecordProgress.Value = (DateTime.Now - _started).TotalSeconds;
                    if (RecordProgress.Value >= _durationSeconds)
                    {
                        StopRecording();
                    }
                }
                catch (Exception ex)
                {
                    G.log("Could not show the recording's progress! " + ex);
                }
            };
        }

        private void OnRecord(object sender, RoutedEventArgs e)
        {
            try
            {
                // A second click ends the recording
                if (_waveIn != null)
                {
                    // A second click only requests the stop. The files are closed later in
                    // OnRecordingStopped.
                    StopRecording();
                    return;
                }
                // The folder must exist before WaveFileWriter creates its file there.
                MainHandler.CreateFolderStructure();
                // The record_ prefix keeps these files out of ClearEdits' render_* deletion.
                _wavPath = Path.Combine(C.VideoWorksDirectory, "record_" + Guid.NewGuid().ToString("N") + ".wav");
                _waveIn = new WaveInEvent { WaveFormat = new WaveFormat(44100, 1) };
                _writer = new WaveFileWriter(_wavPath, _waveIn.WaveFormat);
                // Only BytesRecorded bytes of each buffer hold audio; the rest of the buffer is
                // not written.
                _waveIn.DataAvailable += (s, a) => _writer.Write(a.Buffer, 0, a.BytesRecorded);
                _waveIn.RecordingStopped += OnRecordingStopped;
                _started = DateTime.Now;
                _waveIn.StartRecording();
                _timer.Start();
            }
            catch (Exception ex)
            {
                G.log("Could not start recording! " + ex);
                // Cleared so the next click tries to start again instead of taking the stop path.
                _waveIn = null;
            }
        }

        private void StopRecording()
        {
            _timer.Stop();
            // With no recording this only stops the timer, so it can run more than once.
            if (_waveIn != null)
            {
                _waveIn.StopRecording();
            }
        }

        /// <summary>
        /// The finished recording becomes an MP3 that replaces the video's sound.
        /// </summary>
        private void OnRecordingStopped(object sender, StoppedEventArgs e)
        {
            try
            {
                // The writer is disposed first so the WAV is complete before ConvertToMp3 reads
                // it.
                _writer.Dispose();
                _waveIn.Dispose();
                _waveIn = null;
                MainViewmodel.AddTrace(MainHandler.ConvertToMp3(_wavPath));
                // Closing raises OnClosing again; with _waveIn now null that only stops the timer.
                Close();
            }
            catch (Exception ex)
            {
                G.log("Could not convert the recording! " + ex);
            }
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            try
            {
                // Closing during a recording stops the device; the stopped handler then converts
                // the audio as for any other stop.
                StopRecording();
            }
            catch (Exception ex)
            {
                G.log("Could not stop recording! " + ex);
            }
        }
    }
}
