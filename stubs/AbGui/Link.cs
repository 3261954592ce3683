// Stand-in for the outside library AbGui: a clickable text shown like a hyperlink.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace AbGui
{
    public class Link : TextBlock
    {
        public Link()
        {
            Cursor = Cursors.Hand;
            Foreground = Brushes.Blue;
            TextDecorations = System.Windows.TextDecorations.Underline;
        }
    }
}
