using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace MovieCut.Controls.Forms
{
    /// <summary>
    /// Interaction logic for SplashWindow.xaml
    /// </summary>
    public partial class SplashWindow : Window
    {
        public static Thread mThread;
        public SplashWindow()
        {
            InitializeComponent();
        }

        public static SplashWindow WindowLoading { get; private set; }


        private static void ShowForm()
        {
            WindowLoading = new SplashWindow();
            WindowLoading.Show();
        }

        public static void CloseForm()
        {
            if (WindowLoading == null) return;
            // The splash belongs to its own thread, so it is closed through that thread's
            // dispatcher.
            SplashWindow splash = WindowLoading;
            splash.Dispatcher.Invoke(new System.Action(splash.Close));
            // Clearing the reference makes repeated calls harmless and lets ShowPreloader open a
            // new splash.
            WindowLoading = null;
        }

        public static void ShowPreloader()
        {
            // Only one splash exists at a time, so calls made while one is showing do nothing.
            if (WindowLoading != null)
                return;
            mThread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(Dispatcher.CurrentDispatcher));
                WindowLoading = new SplashWindow();
                WindowLoading.Closed += (s, e) =>
                {
                    // Ending this thread's dispatcher when the window closes lets Dispatcher.Run
                    // return so the thread can finish.
                    Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
                };
                WindowLoading.Show();
                // This blocks, pumping messages for the window on this thread until shutdown.
                Dispatcher.Run();
            });
            // A WPF window needs a single-threaded apartment; as a background thread it cannot
            // keep the program alive.
            mThread.SetApartmentState(ApartmentState.STA);
            mThread.IsBackground = true;
            mThread.Start();
        }
    }
}
