using System;
using System.IO;
using Xunit;

namespace MovieCut.Tests
{
    [Collection("Settings")]
    public class RenderTests : IDisposable
    {
        private readonly Clips _clips = new Clips();
        private readonly string _source;

        public RenderTests()
        {
            _source = _clips.Make("source.mp4", "-f lavfi -i testsrc=duration=4:size=160x120:rate=25 -f lavfi -i sine=duration=4");
        }

        public void Dispose()
        {
            MainHandler.ClearEdits(true);
            _clips.Dispose();
        }

        private MainHandler.MediaInfo Render(double rotationAngle = 0, double brightness = 1, double contrast = 1)
        {
            string output = Path.Combine(_clips.Folder, "out.mp4");
            MainHandler.Render(_source, MainHandler.ReadMediaInfo(_source), output, rotationAngle, brightness, contrast);
            return MainHandler.ReadMediaInfo(output);
        }

        private static void AssertLength(double expected, MainHandler.MediaInfo info)
        {
            Assert.InRange(info.Duration, expected - 0.15, expected + 0.15);
        }

        [Fact]
        public void CutoutKeepsTheSelectedRange()
        {
            C.ExecutionArgs["cutout"] = true;
            C.ActualCutoutPositions.Add(0.25, 0.75);
            AssertLength(2, Render());
        }

        [Fact]
        public void TrimRemovesTheSelectedRange()
        {
            C.ExecutionArgs["trim"] = true;
            C.ActualTrimSeconds.Add(1, 2.5);
            AssertLength(2.5, Render());
        }

        [Fact]
        public void CombinedKeepsTheCutoutLessTheTrimmedRange()
        {
            C.ExecutionArgs["combined"] = true;
            C.ActualCutoutPositions.Add(0, 0.75);
            C.ActualTrimSeconds.Add(1, 2);
            AssertLength(2, Render());
        }

        [Fact]
        public void JoinedVideosAreAppendedAtTheSourceSize()
        {
            C.JoinedVideosList.Add(_clips.Make("joined.mp4", "-f lavfi -i testsrc=duration=2:size=320x240:rate=30"));
            MainHandler.MediaInfo info = Render();
            AssertLength(6, info);
            Assert.Equal(160, info.Width);
            Assert.True(info.HasAudio);
        }

        [Fact]
        public void PictureEditsRenderAndAQuarterTurnSwapsTheSize()
        {
            C.HasExecutedSepia = true;
            C.IsImageOverlaySet = true;
            C.OverlayImagePath = _clips.Make("logo.png", "-f lavfi -i color=red:size=32x32 -frames:v 1");
            C.ImgOverlayPosition = C.ImageOverlayPosition.BottomRight;
            C.Instance.FadeinEnabled = C.Instance.FadeoutEnabled = true;
            MainHandler.MediaInfo info = Render(90, 1.2, 0.8);
            Assert.Equal(120, info.Width);
            Assert.Equal(160, info.Height);
            AssertLength(4, info);
        }

        [Fact]
        public void MutedVideoHasNoAudio()
        {
            C.IsMuted = true;
            Assert.False(Render().HasAudio);
        }

        [Fact]
        public void NewSoundReplacesTheSoundtrack()
        {
            C.IsMuted = true;
            C.NewAudioPath = _clips.Make("sound.mp3", "-f lavfi -i sine=frequency=880:duration=1.5");
            MainHandler.MediaInfo info = Render();
            Assert.True(info.HasAudio);
            AssertLength(1.5, info);
        }

        [Fact]
        public void MissingSourceReportsFfmpegsError()
        {
            var error = Assert.Throws<InvalidOperationException>(() =>
                MainHandler.Render(Path.Combine(_clips.Folder, "gone.mp4"), MainHandler.ReadMediaInfo(_source), Path.Combine(_clips.Folder, "out.mp4"), 0, 1, 1));
            Assert.Contains("No such file", error.Message);
        }
    }
}
