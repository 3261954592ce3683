// Stand-in for the outside library AbGui: a queue of taskbar notifications, shown one at a
// time as a popup balloon at the bottom right of the primary work area.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace AbGui.NotifyIcon
{
    public class Notifier
    {
        private readonly DispatcherTimer _timer = new DispatcherTimer();
        private bool _pauseNotifications;

        public Notifier()
        {
            CustomBalloon = new Popup { Placement = PlacementMode.AbsolutePoint, StaysOpen = true, AllowsTransparency = true };
            _timer.Tick += (sender, e) =>
            {
                _timer.Stop();
                CustomBalloon.IsOpen = false;
                CustomBalloon.Child = null;
                ShowNext();
            };
        }

        public Queue<Tuple<UIElement, int, PopupAnimation>> Queue { get; } = new Queue<Tuple<UIElement, int, PopupAnimation>>();

        public Popup CustomBalloon { get; }

        public bool PauseNotifications
        {
            get { return _pauseNotifications; }
            set
            {
                _pauseNotifications = value;
                if (!value)
                {
                    ShowNext();
                }
            }
        }

        public void Balloon(UIElement balloon, int timeoutMs, PopupAnimation animation, bool queueIfBusy)
        {
            if (PauseNotifications || CustomBalloon.IsOpen)
            {
                if (queueIfBusy)
                {
                    Queue.Enqueue(Tuple.Create(balloon, timeoutMs, animation));
                }
                return;
            }
            Show(balloon, timeoutMs, animation);
        }

        private void ShowNext()
        {
            if (PauseNotifications || CustomBalloon.IsOpen || Queue.Count == 0)
            {
                return;
            }
            Tuple<UIElement, int, PopupAnimation> next = Queue.Dequeue();
            Show(next.Item1, next.Item2, next.Item3);
        }

        private void Show(UIElement balloon, int timeoutMs, PopupAnimation animation)
        {
            balloon.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            Rect area = SystemParameters.WorkArea;
            CustomBalloon.Child = balloon;
            CustomBalloon.PopupAnimation = animation;
            CustomBalloon.HorizontalOffset = area.Right - balloon.DesiredSize.Width;
            CustomBalloon.VerticalOffset = area.Bottom - balloon.DesiredSize.Height;
            CustomBalloon.IsOpen = true;
            _timer.Interval = TimeSpan.FromMilliseconds(timeoutMs);
            _timer.Start();
        }
    }
}
