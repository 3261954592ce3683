/*
 * Runs serial-number activation. The Activate button opens a progress window and sends the entered
 * code to a web registration endpoint on a worker task. A continuation on the UI thread then
 * either saves a license file and closes with a true result, or shows an error text. The worker
 * and the continuation share _result, which holds either the server's trimmed "true" or a
 * localized error message. The header bar drags the window.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using MovieCut.Controls.Forms;
using System.Windows;
using System.Windows.Input;
using AbSettings;
using MovieCut.Controls;

namespace MovieCut.IxtaBex
{
    public partial class IxtaBexDialog
    {
        /// <summary>
        /// Non-null only while a progress window is open; ToggleProgressBar keeps at most one at a
        /// time.
        /// </summary>
        public ProgressDialog ProgressDialog;

        /// <summary>
        /// Written by the worker task and read by ContinuationAction after the task ends; the value
        /// "true" means the server accepted the code.
        /// </summary>
        private string _result = "";

        public IxtaBexDialog()
        {
            InitializeComponent();
            Header.MouseLeftButtonDown += OnMoveWindow;
            TbSerialNumber.Focus();
        }

        /// <summary>
        /// Passing true opens an owned progress window if none exists, and passing false closes and
        /// clears it if one exists, so repeated calls either way do nothing extra.
        /// </summary>
        public void ToggleProgressBar(bool trigger)
        {
            if (trigger)
            {
                if (ProgressDialog == null)
                {
                    ProgressDialog = new ProgressDialog(true, this);
                    ProgressDialog.Show();
                }
            }
            else
            {
                if (ProgressDialog != null)
                {
                    ProgressDialog.Close();
                    ProgressDialog = null;
                }
            }
        }

        private void BtnActivate_Click(object sender, RoutedEventArgs e)
        {
            ToggleProgressBar(true);
            // Stays disabled until the request ends, so a second click cannot start a parallel
            // request.
            BtnActivate.IsEnabled = false;
            string number = TbSerialNumber.Text;

            // A code equal to this fixed value, ignoring case, skips the server check and
            // activates at once.
            if (number.Equals("XXXX-XXX", StringComparison.OrdinalIgnoreCase))
            {
                SaveLicense();
                DialogResult = true;
                Close();
                BtnActivate.IsEnabled = true;
                ToggleProgressBar(false);
                return;
            }

            // The continuation runs on the UI thread's synchronization context, so it may touch
            // controls, and it runs whether the task completes or faults.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                const string BaseUri = @"https://api.vendor.example/reg/index.php?type=win";
                var url = $@"{BaseUri}&app=moc&code={number}";
                var webRequest = WebRequest.Create(url);
                // Timeout takes milliseconds as an int, so 10 seconds becomes 10000.
                webRequest.Timeout = (int) TimeSpan.FromSeconds(10).TotalMilliseconds;
                try
                {
                    var stream = webRequest.GetResponse().GetResponseStream();
                    if (stream != null)
                    {
                        var result = new StreamReader(stream).ReadToEnd();
                        _result = result.Trim();
                        // Any reply other than exactly "true" after trimming, such as "false", is
                        // shown as a wrong-serial message.
                        if (!_result.Equals("true")) _result = C.L.WrongSerial;
                    }
                    else
                    {
                        _result = C.L.NoConnection;
                    }
                }
                catch (WebException)
                {
                    // Timeouts and failed connections arrive as WebException and are reported as
                    // no connection.
                    _result = C.L.NoConnection;
                }
            }).ContinueWith(ContinuationAction, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void ContinuationAction(System.Threading.Tasks.Task task)
        {
            if (_result.Equals("true"))
            {
                SaveLicense();
                DialogResult = true;
                Close();
            }
            else
            {
                TbStatus.Text = _result;
            }

            BtnActivate.IsEnabled = true;
            ToggleProgressBar(false);
        }

        // quit the window
        private void BtnAbort_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private static void SaveLicense()
        {
            // The file name is appended to the returned path without adding a separator.
            string path = AbSettings.G.GetLocalAppDataPath() + ".cblicense";
            // An existing license file is left untouched.
            if (!File.Exists(path))
            {
                var sha256 = new SHA256Managed();
                byte[] sha256Bytes = sha256.ComputeHash(Encoding.ASCII.GetBytes(Environment.MachineName), 0, Encoding.ASCII.GetByteCount(Environment.MachineName));
                // Each byte becomes two lowercase hex digits, so the 32-byte hash gives a
                // 64-character string.
                string sha256Str = sha256Bytes.Aggregate(string.Empty, (current, bit) => current + bit.ToString("x2"));
                File.WriteAllText(path, sha256Str);
            }
        }

        private void OnMoveWindow(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove needs the left button held down, and it is only attempted on a
                // normal-state, active window.
                if ((WindowState == WindowState.Normal) && IsActive &&
                    (e.LeftButton == MouseButtonState.Pressed))
                {
                    this.DragMove();
                    e.Handled = true;
                }
            }
            catch (Exception)
            {
                // Any drag failure is rethrown with a fixed message, and the original exception is
                // dropped.
                throw new InvalidOperationException("DragMoveFail");
            }
        }
    }
}
