// Stand-in for the VLC player (nVLC): the media a player has open.
namespace VlcPlayer
{
    public class Media
    {
        public string Path;
        public double Duration;
    }
}
