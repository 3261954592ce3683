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
            RecordProgress.Maximum = durationSeconds;
            _timer.Tick += (s, e) =>
            {
                RecordProgress.Value = (DateTime.Now - _started).TotalSeconds;
                if (RecordProgress.Value >= _durationSeconds)
                {
                    StopRecording();
                }
            };
        }

        private void OnRecord(object sender, RoutedEventArgs e)
        {
            if (_waveIn != null)
            {
                StopRecording();
                return;
            }
            try
            {
                MainHandler.CreateFolderStructure();
                _wavPath = Path.Combine(C.VideoWorksDirectory, "record_" + Guid.NewGuid().ToString("N") + ".wav");
                _waveIn = new WaveInEvent { WaveFormat = new WaveFormat(44100, 1) };
                _writer = new WaveFileWriter(_wavPath, _waveIn.WaveFormat);
                _waveIn.DataAvailable += (s, a) => _writer.Write(a.Buffer, 0, a.BytesRecorded);
                _waveIn.RecordingStopped += OnRecordingStopped;
                _started = DateTime.Now;
                _waveIn.StartRecording();
                _timer.Start();
            }
            catch (Exception ex)
            {
                G.log("Could not start recording! " + ex);
                _waveIn = null;
            }
        }

        private void StopRecording()
        {
            _timer.Stop();
            if (_waveIn != null)
            {
                _waveIn.StopRecording();
            }
        }

        private void OnRecordingStopped(object sender, StoppedEventArgs e)
        {
            _writer.Dispose();
            _waveIn.Dispose();
            _waveIn = null;
            try
            {
                MainViewmodel.AddTrace(MainHandler.ConvertToMp3(_wavPath));
                C.HasAudioOnTheFly = true;
                Close();
            }
            catch (Exception ex)
            {
                G.log("Could not convert the recording! " + ex);
            }
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            StopRecording();
        }
    }
}
