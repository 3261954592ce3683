/*
 * Builds a fixed white box with a thin gray border and padding that shows the full-version hint
 * text. The text is read once, in the constructor, from the current language.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace MovieCut.Controls.Elements
{
    /// <summary>
    /// The balloon shown after a successful registration.
    /// </summary>
    public class RegistrationSuccessfulPopup : UserControl
    {
        public RegistrationSuccessfulPopup()
        {
            Content = new Border
            {
                Background = Brushes.White,
                BorderBrush = Brushes.Gray,
                BorderThickness = new System.Windows.Thickness(1),
                Padding = new System.Windows.Thickness(12),
                Child = new TextBlock { Text = Utils.Language.Instance.FullVersionHint }
            };
        }
    }
}
