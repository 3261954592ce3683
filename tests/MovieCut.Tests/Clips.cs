using System;
using System.IO;

namespace MovieCut.Tests
{
    /// <summary>
    /// Test media made with ffmpeg in a temp folder that Dispose deletes.
    /// </summary>
    public class Clips : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "moviecut-" + Guid.NewGuid().ToString("N"));

        public Clips()
        {
            Directory.CreateDirectory(Folder);
        }

        /// <summary>
        /// Writes the given ffmpeg inputs (e.g. "-f lavfi -i testsrc=duration=4:size=160x120")
        /// to a file of that name in the folder and returns its path.
        /// </summary>
        public string Make(string name, string inputs)
        {
            string path = Path.Combine(Folder, name);
            MainHandler.RunFfmpeg("-y " + inputs + " \"" + path + "\"");
            return path;
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
