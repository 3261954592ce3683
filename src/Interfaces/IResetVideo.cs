/*
 * Contract with one parameterless ResetVideo method returning nothing.
 */
namespace MovieCut.Interfaces
{
    public interface IResetVideo
    {
        void ResetVideo();
    }
}
