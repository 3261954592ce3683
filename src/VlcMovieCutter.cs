using System;
using MovieCut.VideoFilters;
using VlcPlayer;

namespace MovieCut
{
    /// <summary>
    /// The program's wrapper around the video player that renders into the view's panel.
    /// </summary>
    public class VlcMovieCutter
    {
        private readonly VideoPlayer _player = new VideoPlayer();

        public VlcMovieCutter(System.Windows.Forms.Panel renderPanel)
        {
            _player.WindowHandle = renderPanel.Handle;
            _player.MediaEnded += (sender, e) => C._videoHasEnded = true;
        }

        public VideoPlayer GetVideoPlayer()
        {
            return _player;
        }

        public void Open(string path, double durationSeconds)
        {
            _player.Open(path, durationSeconds);
        }

        public void Play()
        {
            _player.Play();
        }

        public void Pause()
        {
            _player.Pause();
        }

        public void Stop()
        {
            _player.Stop();
        }

        /// <summary>
        /// The filter is recorded for the render; the player shows no picture of it.
        /// </summary>
        public void ApplyFilter(Sepia filter)
        {
            C.HasExecutedSepia = filter.IsActive;
            C.Instance.SetChangePending();
        }
    }
}
