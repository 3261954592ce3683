using System.IO;
using Google.GData.Client;

namespace MovieCut.Utils
{
    /// <summary>
    /// Uploads a rendered video to the user's YouTube account.
    /// </summary>
    public class YoutubeUploader
    {
        private readonly YouTubeService _service;
        private readonly bool _isPublic;
        private readonly string _tags;

        public YoutubeUploader(string username, string password, bool isPublic, string tags)
        {
            _service = new YouTubeService(username, password);
            _isPublic = isPublic;
            _tags = tags;
        }

        /// <summary>
        /// The address of the uploaded video, once the upload is done.
        /// </summary>
        public string VideoUri { get; private set; }

        /// <summary>
        /// Uploads the rendered file under the imported video's name.
        /// </summary>
        public void UploadVideoToYoutube(string filePath)
        {
            string title = Path.GetFileNameWithoutExtension(MainHandler._currentFile);
            VideoUri = _service.Upload(filePath, title, _tags, _isPublic);
        }
    }
}
