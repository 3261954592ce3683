// Stand-in for the VLC player (nVLC): the picture adjustments (1 = unchanged).
namespace VlcPlayer
{
    public class Adjustments
    {
        public float Brightness { get; set; } = 1f;
    }
}
