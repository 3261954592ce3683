// Stand-in for the outside library AbGui: the screens and their working areas (in pixels),
// read from Windows Forms' Screen.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Screen = System.Windows.Forms.Screen;

namespace AbGui
{
    public class ScreenHelper
    {
        private readonly Screen _screen;

        private ScreenHelper(Screen screen)
        {
            _screen = screen;
        }

        public static IEnumerable<ScreenHelper> AllScreens()
        {
            return Screen.AllScreens.Select(s => new ScreenHelper(s)).ToList();
        }

        public static ScreenHelper Primary
        {
            get { return new ScreenHelper(Screen.PrimaryScreen); }
        }

        public Rect WorkingArea
        {
            get
            {
                System.Drawing.Rectangle area = _screen.WorkingArea;
                return new Rect(area.Left, area.Top, area.Width, area.Height);
            }
        }
    }
}
