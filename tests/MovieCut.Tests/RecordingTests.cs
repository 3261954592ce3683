using System;
using System.IO;
using System.Text;
using Xunit;

namespace MovieCut.Tests
{
    public class RecordingTests
    {
        [Fact]
        public void RecordedWavBecomesTheMp3ThatAddTraceGets()
        {
            string dir = Path.Combine(Path.GetTempPath(), "mc_rec_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // RecordWindow records 44.1 kHz mono.
                string wav = Path.Combine(dir, "record.wav");
                MainHandler.RunFfmpeg("-f lavfi -i sine=duration=2 -ar 44100 -ac 1 \"" + wav + "\"");

                string mp3 = MainHandler.ConvertToMp3(wav);

                Assert.Equal(Path.Combine(dir, "record.mp3"), mp3);
                byte[] head = new byte[3];
                using (FileStream f = File.OpenRead(mp3))
                {
                    f.Read(head, 0, 3);
                }
                Assert.Equal("ID3", Encoding.ASCII.GetString(head));
                MainHandler.MediaInfo info = MainHandler.ReadMediaInfo(mp3);
                Assert.True(info.HasAudio);
                Assert.InRange(info.Duration, 1.9, 2.2);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
