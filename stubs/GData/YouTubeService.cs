// Stand-in for Google's GData YouTube service: an upload copies the video into a local folder
// per user (LocalApplicationData/YouTubeStandIn/<username>), writes its title, tags and
// visibility beside it, and answers the copy's file address.
using System;
using System.IO;

namespace Google.GData.Client
{
    public class YouTubeService
    {
        private readonly string _username;

        public YouTubeService(string username, string password)
        {
            if (string.IsNullOrEmpty(username) || username.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                throw new ArgumentException("A valid user name is required.", "username");
            }
            _username = username;
        }

        public string Upload(string filePath, string title, string tags, bool isPublic)
        {
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("The video to upload was not found.", filePath);
            }
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "YouTubeStandIn", _username);
            Directory.CreateDirectory(folder);
            string id = Guid.NewGuid().ToString("N").Substring(0, 11);
            string copy = Path.Combine(folder, id + Path.GetExtension(filePath));
            File.Copy(filePath, copy);
            File.WriteAllText(Path.Combine(folder, id + ".txt"),
                "Title: " + title + Environment.NewLine + "Tags: " + tags + Environment.NewLine + "Public: " + isPublic + Environment.NewLine);
            return new Uri(copy).AbsoluteUri;
        }
    }
}
