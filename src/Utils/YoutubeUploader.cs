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

        public void UploadVideoToYoutube(string filePath)
        {
            VideoUri = _service.Upload(filePath, Path.GetFileNameWithoutExtension(filePath), _tags, _isPublic);
        }
    }
}
