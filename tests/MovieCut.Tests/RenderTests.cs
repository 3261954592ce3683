/*
 * Renders a 4 s grey 160x120 clip with sound under different static edit settings in C, then
 * checks the output's length, size, sound and sampled pixel colours. xUnit builds a new instance
 * for each test, so each test gets its own temp folder, working folder and source. A test sets its
 * edits and calls Render, which writes out.mp4 and reads back its info, and MeanColour then
 * samples that output. Dispose clears the edits and restores the previous working folder before
 * the next test in the Settings collection.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace MovieCut.Tests
{
    [Collection("Settings")]
    public class RenderTests : IDisposable
    {
        private readonly Clips _clips = new Clips();
        private readonly string _source;
        private readonly string _output;
        /// <summary>
        /// Field initialisers run before the constructor body, so this holds the folder that was in
        /// use before the constructor redirects it; Dispose puts it back.
        /// </summary>
        private readonly string _previousFolder = C.ProgramDefaultSubDirectory;

        public RenderTests()
        {
            // the program's working folder lies in the test's own folder
            C.ProgramDefaultSubDirectory = Path.Combine(_clips.Folder, "program");
            MainHandler.CreateFolderStructure();
            // a neutral grey source, so colour edits show plainly
            _source = _clips.Make("source.mp4", "-f lavfi -i color=gray:duration=4:size=160x120:rate=25 -f lavfi -i sine=duration=4");
            _output = Path.Combine(_clips.Folder, "out.mp4");
        }

        public void Dispose()
        {
            MainHandler.ClearEdits(true);
            C.ProgramDefaultSubDirectory = _previousFolder;
            _clips.Dispose();
        }

        private MainHandler.MediaInfo Render(double rotationAngle = 0, double brightness = 1, double contrast = 1)
        {
            // Every call overwrites the same out.mp4, so a second Render replaces what MeanColour
            // reads.
            MainHandler.Render(_source, MainHandler.ReadMediaInfo(_source), _output, rotationAngle, brightness, contrast);
            return MainHandler.ReadMediaInfo(_output);
        }

        /// <summary>
        /// Mean red, green and blue (0-255) of the 16x16 box at x, y in the rendered frame of that
        /// index; a negative index counts from the end (-1 = the last frame).
        /// </summary>
        private double[] MeanColour(int x, int y, int frame)
        {
            // every frame's box as raw RGB bytes, then the chosen frame's average per channel
            string raw = Path.Combine(_clips.Folder, "box.rgb");
            MainHandler.RunFfmpeg(string.Format(CultureInfo.InvariantCulture,
                "-y -i \"{0}\" -vf crop=16:16:{1}:{2} -f rawvideo -pix_fmt rgb24 \"{3}\"", _output, x, y, raw));
            byte[] bytes = File.ReadAllBytes(raw);
            // Each frame is 16 x 16 pixels x 3 bytes = 768 bytes, so frame -1 starts at
            // bytes.Length - 768, which is the last frame.
            int frameBytes = 16 * 16 * 3;
            int start = frame >= 0 ? frame * frameBytes : bytes.Length + frame * frameBytes;
            var mean = new double[3];
            for (int i = 0; i < frameBytes; i++)
            {
                // Each channel gets 256 samples, so dividing each byte by 256 and summing gives
                // that channel's mean.
                mean[i % 3] += bytes[start + i] / 256.0;
            }
            return mean;
        }

        private static void AssertLength(double expected, MainHandler.MediaInfo info)
        {
            // Allows 0.15 s either way, for example 1.85..2.15 for 2 s.
            Assert.InRange(info.Duration, expected - 0.15, expected + 0.15);
        }

        [Fact]
        public void CutoutKeepsTheSelectedRange()
        {
            C.ExecutionArgs["cutout"] = true;
            // Keeping 0.25..0.75 of the 4 s source keeps 1..3 s, so 2 s remain.
            C.ActualCutoutPositions.Add(0.25, 0.75);
            AssertLength(2, Render());
        }

        [Fact]
        public void TrimRemovesTheSelectedRange()
        {
            C.ExecutionArgs["trim"] = true;
            // Removing 1..2.5 s from 4 s leaves 2.5 s.
            C.ActualTrimSeconds.Add(1, 2.5);
            AssertLength(2.5, Render());
        }

        [Fact]
        public void CombinedKeepsTheCutoutLessTheTrimmedRange()
        {
            C.ExecutionArgs["combined"] = true;
            C.ActualCutoutPositions.Add(0, 0.75);
            C.ActualTrimSeconds.Add(1, 2);
            // Cutout 0..0.75 is 0..3 s, and taking out 1..2 s leaves 2 s.
            AssertLength(2, Render());
        }

        [Fact]
        public void JoinedVideosAreAppendedAtTheSourceSize()
        {
            C.JoinedVideosList.Add(_clips.Make("joined.mp4", "-f lavfi -i testsrc=duration=2:size=320x240:rate=30"));
            MainHandler.MediaInfo info = Render();
            // The 4 s source plus the 2 s joined clip. The output keeps the 160 px source width
            // and has sound although the joined clip has none.
            AssertLength(6, info);
            Assert.Equal(160, info.Width);
            Assert.True(info.HasAudio);
        }

        [Fact]
        public void ColourEditsShowInTheFrameAndAQuarterTurnSwapsTheSize()
        {
            C.HasExecutedSepia = true;
            C.IsImageOverlaySet = true;
            C.OverlayImagePath = _clips.Make("logo.png", "-f lavfi -i color=red:size=32x32 -frames:v 1");
            C.ImgOverlayPosition = C.ImageOverlayPosition.BottomRight;
            MainHandler.MediaInfo info = Render(90, 1.2, 0.8);
            Assert.Equal(120, info.Width);
            Assert.Equal(160, info.Height);
            AssertLength(4, info);

            // the red logo fills the bottom right corner of the turned 120x160 frame, not the top left
            double[] logo = MeanColour(96, 136, 0);
            double[] opposite = MeanColour(8, 8, 0);
            // Red above 200 with green under 60 means the box lies inside the logo; green above
            // 100 at the top left shows the logo isn't there.
            Assert.True(logo[0] > 200 && logo[1] < 60, "logo " + string.Join(", ", logo));
            Assert.True(opposite[1] > 100, "opposite corner " + string.Join(", ", opposite));

            // sepia warms the grey: more red than blue
            double[] brightened = MeanColour(52, 72, 0);
            // The box 52..68 by 72..88 sits at the centre of the turned 120x160 frame.
            Assert.True(brightened[0] > brightened[2] + 40, "sepia grey " + string.Join(", ", brightened));

            // brightness 1.2 is lighter than brightness 1
            Render(90, 1, 0.8);
            // This second render overwrote out.mp4, so brightened, read earlier, keeps the
            // brightness 1.2 values for the comparison.
            double[] plain = MeanColour(52, 72, 0);
            Assert.True(brightened.Sum() > plain.Sum() + 60, brightened.Sum() + " vs " + plain.Sum());
        }

        [Fact]
        public void FadesStartBlackAndEndDark()
        {
            C.Instance.FadeinEnabled = true;
            C.Instance.FadeoutEnabled = true;
            AssertLength(4, Render());

            // black first frame, dark last frame, full grey at FadeSeconds where both fades stop
            Assert.True(MeanColour(72, 52, 0).Max() < 10, "first frame");
            // Frame -1 is the last frame, and the box at 72, 52 is the centre of the unturned
            // 160x120 frame.
            Assert.True(MeanColour(72, 52, -1).Max() < 20, "last frame");
            // FadeSeconds times 25 fps gives the frame index, truncated by the int cast.
            Assert.True(MeanColour(72, 52, (int)(MainHandler.FadeSeconds * 25)).Min() > 100, "middle frame");
        }

        [Fact]
        public void ClearEditsLeavesNothingPendingAndRemovesRenderedFiles()
        {
            // a file rendered for an upload in the working folder
            string rendered = Path.Combine(C.VideoWorksDirectory, "render_x.mp4");
            File.WriteAllText(rendered, "");

            // edits of every kind
            C.ExecutionArgs["combined"] = true;
            C.ActualCutoutPositions.Add(0.25, 0.75);
            C.ActualTrimSeconds.Add(1.5, 2);
            C.HasExecutedSepia = true;
            C.Instance.FadeinEnabled = true;
            C.JoinedVideosList.Add(_clips.Make("joined.mp4", "-f lavfi -i testsrc=duration=2:size=160x120:rate=25"));
            C.IsMuted = true;
            // ClearEdits(false) is expected to undo every edit above and delete the rendered file,
            // which the checks below confirm against the plain source.
            MainHandler.ClearEdits(false);

            // the whole untouched source: 4 s, sound, grey first frame
            MainHandler.MediaInfo info = Render();
            AssertLength(4, info);
            Assert.True(info.HasAudio);
            double[] first = MeanColour(72, 52, 0);
            // Green above 100 rules out a fade-in's black frame, and red within 10 of blue rules
            // out sepia.
            Assert.True(first[1] > 100 && Math.Abs(first[0] - first[2]) < 10, string.Join(", ", first));
            Assert.False(File.Exists(rendered));
        }

        [Fact]
        public void SavingOverTheSourceLeavesTheEditedVideoThere()
        {
            C.ExecutionArgs["cutout"] = true;
            C.ActualCutoutPositions.Add(0.25, 0.75);

            // Source and target are the same path, so the edited 2 s video must replace the
            // source, with no intermediate files left in the working folder.
            MainHandler.Save(_source, _source, 0, 1, 1);

            AssertLength(2, MainHandler.ReadMediaInfo(_source));
            Assert.Empty(Directory.GetFiles(C.VideoWorksDirectory));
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
            // The source is muted and a 1.5 s tone is added; the output is expected to take the
            // tone's length.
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
