/*
 * Turns a 2 s, 44.1 kHz mono WAV into MP3. It then checks that the result sits beside the WAV as
 * record.mp3, starts with an ID3 tag header and still holds about 2 s of audio.
 */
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
            using (var clips = new Clips())
            {
                // RecordWindow records 44.1 kHz mono.
                string wav = clips.Make("record.wav", "-f lavfi -i sine=duration=2 -ar 44100 -ac 1");

                string mp3 = MainHandler.ConvertToMp3(wav);

                Assert.Equal(Path.Combine(clips.Folder, "record.mp3"), mp3);
                byte[] head = new byte[3];
                using (FileStream f = File.OpenRead(mp3))
                {
                    // An ID3v2 tag opens with the three ASCII bytes ID3.
                    f.Read(head, 0, 3);
                }
                Assert.Equal("ID3", Encoding.ASCII.GetString(head));
                MainHandler.MediaInfo info = MainHandler.ReadMediaInfo(mp3);
                Assert.True(info.HasAudio);
                Assert.InRange(info.Duration, 1.9, 2.2);
            }
        }
    }
}
