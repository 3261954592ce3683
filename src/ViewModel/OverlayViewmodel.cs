namespace MovieCut.ViewModel
{
    /// <summary>
    /// Holds the image and position picked in ImageOverlayWindow until they are confirmed.
    /// </summary>
    public class OverlayViewmodel
    {
        public static string SelectedImagePath;
        public static C.ImageOverlayPosition SelectedPosition = C.ImageOverlayPosition.BottomRight;

        /// <summary>
        /// Stores the picked image and position as the overlay the render applies. Returns false
        /// while no image is picked.
        /// </summary>
        public static bool ConfirmOverlay()
        {
            if (string.IsNullOrWhiteSpace(SelectedImagePath))
            {
                return false;
            }
            C.OverlayImagePath = SelectedImagePath;
            C.ImgOverlayPosition = SelectedPosition;
            C.IsImageOverlaySet = true;
            C.Instance.SetChangePending();
            return true;
        }

        public static void UnsetOverlayImagePath()
        {
            SelectedImagePath = null;
        }
    }
}
