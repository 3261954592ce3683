/*
 * Uploads a rendered clip with a generated render_ name while the current file is set to a .mov
 * path that is never created. The test then checks that the details file saved next to the
 * uploaded copy takes its title from that current file's name, without the extension.
 */
using System;
using System.IO;
using MovieCut.Utils;
using Xunit;

namespace MovieCut.Tests
{
    public class UploadTests
    {
        [Fact]
        public void UploadedVideoIsTitledWithTheImportedVideosName()
        {
            using (var clips = new Clips())
            {
                MainHandler._currentFile = Path.Combine(clips.Folder, "Holiday 2026.mov");
                string rendered = clips.Make("render_0123456789abcdef0123456789abcdef.mov", "-f lavfi -i testsrc=duration=1:size=160x120");
                var uploader = new YoutubeUploader("tester", "secret", false, "beach");

                uploader.UploadVideoToYoutube(rendered);

                // The service keeps the uploaded copy and its details side by side.
                string copy = new Uri(uploader.VideoUri).LocalPath;
                string details = File.ReadAllText(Path.ChangeExtension(copy, ".txt"));
                // Both files are deleted before the assertion, so a wrong title still leaves
                // nothing behind.
                File.Delete(copy);
                File.Delete(Path.ChangeExtension(copy, ".txt"));
                Assert.Contains("Title: Holiday 2026" + Environment.NewLine, details);
            }
        }
    }
}
