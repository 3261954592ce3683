/*
 * Checks the import helpers on clips that ffmpeg generates in a per-test temp folder: media info,
 * thumbnails, and the mapping from edited-timeline seconds back to source seconds. The Settings
 * collection keeps these tests from running alongside other classes that change the static C
 * state.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace MovieCut.Tests
{
    [Collection("Settings")]
    public class ImportTests : IDisposable
    {
        private readonly Clips _clips = new Clips();

        public void Dispose()
        {
            _clips.Dispose();
        }

        /// <summary>
        /// Every call writes the same clip.mp4, which -y overwrites, holding a 160x120 test pattern
        /// at 25 fps and a sine tone of the same length.
        /// </summary>
        private string Clip(int seconds)
        {
            return _clips.Make("clip.mp4", "-f lavfi -i testsrc=duration=" + seconds + ":size=160x120:rate=25 -f lavfi -i sine=duration=" + seconds);
        }

        [Fact]
        public void ImportReadsDurationAndFrameRate()
        {
            MainHandler.MediaInfo info = MainHandler.ReadMediaInfo(Clip(3));
            Assert.InRange(info.Duration, 2.9, 3.1);
            Assert.Equal(25, info.FrameRate);
            Assert.True(info.HasAudio);
            Assert.Throws<InvalidDataException>(() => MainHandler.ReadMediaInfo(typeof(ImportTests).Assembly.Location));
        }

        [Fact]
        public void ThumbnailsAreWrittenOnePerSecond()
        {
            string frames = Path.Combine(_clips.Folder, "frames");
            string[] written = MainHandler.WriteThumbnails(Clip(3), 3, frames, 1);
            // Three seconds at one thumbnail per second; the range accepts one extra frame.
            Assert.InRange(written.Length, 3, 4);
            Assert.All(written, f => Assert.True(new FileInfo(f).Length > 0));
        }

        [Fact]
        public void EditedSecondsMapThroughCutoutAndTrim()
        {
            try
            {
                // Keep 2..8 of 10 s, trim 3..4 inside it: the edited timeline is 2..3 then 4..8.
                C.IsCutOut = true;
                C.IsTrim = true;
                C.IsCombined = true;
                C.ExecutionArgs["combined"] = true;
                C.ActualCutoutPositions.Add(0.2, 0.8);
                C.ActualTrimSeconds.Add(3, 4);
                // The kept range 2..8 s minus 3..4 s leaves 1 s and then 4 s. Edited 0.5 is source
                // 2.5, and edited 1 lands just after the trim, at 4.
                Assert.Equal(2.5, MainHandler.EditedToSourceSeconds(0.5, 10), 6);
                Assert.Equal(4, MainHandler.EditedToSourceSeconds(1, 10), 6);
                Assert.Equal(6, MainHandler.EditedToSourceSeconds(3, 10), 6);
                // Edited 9 lies past the 5 s edited length and is expected at the end of the kept
                // range, 8.
                Assert.Equal(8, MainHandler.EditedToSourceSeconds(9, 10), 6);
            }
            finally
            {
                C.IsCutOut = false;
                C.IsTrim = false;
                C.IsCombined = false;
                C.ExecutionArgs.Clear();
                C.ActualCutoutPositions.Clear();
                C.ActualTrimSeconds.Clear();
            }
        }
    }
}
