/*
 * Sepia filter settings; ApplyFilter records only IsActive for the render.
 */
namespace MovieCut.VideoFilters
{
    public class Sepia
    {
        public int Intensity { get; set; }

        public bool IsActive { get; set; }
    }
}
