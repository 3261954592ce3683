using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using AbSettings;
using MovieCut.Controls;
using MovieCut.Controls.Forms;
using MovieCut.ViewModel;

namespace MovieCut
{
    public static partial class MainHandler
    {
        public static string OutputQuality = G.Sk.GetValue("SlowRenderingActivated", false)
            ? " -qscale 0 -crf 12 -qp 0 -preset medium "
            : " -qscale 0 -crf 20 -qp 0 -preset faster ";

        // overlay positions in the order of C.ImageOverlayPosition
        private static readonly string[] OverlayPositions = { "0:0", "W-w:0", "(W-w)/2:(H-h)/2", "0:H-h", "W-w:H-h" };

        public static string FilterExtension(string extension)
        {
            return string.IsNullOrEmpty(extension) ? ".mp4" : extension.ToLowerInvariant();
        }

        /// <summary>
        /// The ffmpeg arguments that render the source with C's pending edits: the kept ranges,
        /// the joined videos appended in order at the source's size and rate, the turn by
        /// rotationAngle, brightness and contrast (1 = unchanged), sepia, the image overlay and
        /// the fades. A new sound replaces the soundtrack and the output ends with the shorter of
        /// the two; muted without one, the output has no audio. length: the output's length in
        /// seconds.
        /// </summary>
        public static string BuildRenderArguments(string source, MediaInfo info, string output, double rotationAngle, double brightness, double contrast, out double length)
        {
            var inputs = new List<string> { source };
            var parts = KeptRanges(info.Duration).Select(r => Tuple.Create(0, info, r.Item1, r.Item2)).ToList();
            foreach (string joined in C.JoinedVideosList)
            {
                MediaInfo joinedInfo = ReadMediaInfo(joined);
                parts.Add(Tuple.Create(inputs.Count, joinedInfo, 0.0, joinedInfo.Duration));
                inputs.Add(joined);
            }
            bool audio = C.NewAudioPath == null && !C.IsMuted && parts.Any(p => p.Item2.HasAudio);
            var graph = new StringBuilder();
            var segments = new StringBuilder();
            length = 0;
            for (int n = 0; n < parts.Count; n++)
            {
                var p = parts[n];
                length += p.Item4 - p.Item3;
                graph.AppendFormat(CultureInfo.InvariantCulture,
                    "[{0}:v]trim=start={1}:end={2},setpts=PTS-STARTPTS,scale={3}:{4},setsar=1,fps={5}[v{6}];",
                    p.Item1, p.Item3, p.Item4, info.Width, info.Height, info.FrameRate, n);
                if (audio)
                {
                    // a part without sound gets silence of its length
                    graph.AppendFormat(CultureInfo.InvariantCulture,
                        p.Item2.HasAudio ? "[{0}:a]atrim=start={1}:end={2},asetpts=PTS-STARTPTS[a{3}];" : "aevalsrc=0:d={4}[a{3}];",
                        p.Item1, p.Item3, p.Item4, n, p.Item4 - p.Item3);
                }
                segments.Append("[v" + n + "]" + (audio ? "[a" + n + "]" : ""));
            }
            graph.Append(segments).AppendFormat("concat=n={0}:a={1}[v]", parts.Count, audio ? 1 : 0).Append(audio ? "[a]" : "");

            int quarterTurns = ((int)Math.Round(rotationAngle / 90) % 4 + 4) % 4;
            string video = ";[v]null" + new[] { "", ",transpose=clock", ",hflip,vflip", ",transpose=cclock" }[quarterTurns];
            if (brightness != 1 || contrast != 1)
            {
                video += string.Format(CultureInfo.InvariantCulture, ",eq=brightness={0}:contrast={1}", brightness - 1, contrast);
            }
            if (C.HasExecutedSepia)
            {
                video += ",colorchannelmixer=.393:.769:.189:0:.349:.686:.168:0:.272:.534:.131";
            }
            if (C.IsImageOverlaySet)
            {
                video += "[o];[o][" + inputs.Count + ":v]overlay=" + OverlayPositions[(int)C.ImgOverlayPosition];
                inputs.Add(C.OverlayImagePath);
            }
            string sound = audio ? ";[a]anull" : null;
            if (C.NewAudioPath != null)
            {
                length = Math.Min(length, ReadMediaInfo(C.NewAudioPath).Duration);
                sound = ";[" + inputs.Count + ":a]anull";
                inputs.Add(C.NewAudioPath);
            }
            var fades = new List<string>();
            if (C.Instance.FadeinEnabled)
            {
                fades.Add("fade=t=in:st=0:d=1");
            }
            if (C.Instance.FadeoutEnabled)
            {
                fades.Add(string.Format(CultureInfo.InvariantCulture, "fade=t=out:st={0}:d=1", Math.Max(0, length - 1)));
            }
            foreach (string fade in fades)
            {
                video += "," + fade;
                if (sound != null)
                {
                    sound += ",a" + fade;
                }
            }
            graph.Append(video + ",format=yuv420p[vout]" + (sound != null ? sound + "[aout]" : ""));
            return string.Format(CultureInfo.InvariantCulture, "-y{0} -filter_complex \"{1}\" -map \"[vout]\"{2} -t {3}{4}\"{5}\"",
                string.Concat(inputs.Select(i => " -i \"" + i + "\"")), graph, sound != null ? " -map \"[aout]\"" : "", length, OutputQuality, output);
        }

        /// <summary>
        /// Renders the source with the pending edits into output; progress receives the percent
        /// done. A failing ffmpeg run throws with its report.
        /// </summary>
        public static void Render(string source, MediaInfo info, string output, double rotationAngle, double brightness, double contrast, Action<int> progress = null)
        {
            double length;
            string arguments = BuildRenderArguments(source, info, output, rotationAngle, brightness, contrast, out length);
            RunFfmpeg(arguments, line =>
            {
                Match time = Regex.Match(line, @"time=(\d+):(\d+):(\d+(?:\.\d+)?)");
                if (progress != null && time.Success && length > 0)
                {
                    double done = int.Parse(time.Groups[1].Value) * 3600 + int.Parse(time.Groups[2].Value) * 60
                                  + double.Parse(time.Groups[3].Value, CultureInfo.InvariantCulture);
                    progress((int)Math.Min(100, done * 100 / length));
                }
            });
        }

        /// <summary>
        /// Renders the loaded video with its pending edits on Bgw, showing ffmpeg's progress, then
        /// offers the saved file in ProcessEndWindow; an upload renders into the working folder
        /// and opens YoutubeUploadWindow with the file.
        /// </summary>
        public static void ExecuteFunctions(bool upload, string outputDir, string outputName)
        {
            string source = SelectedVideoFilepath;
            string extension = FilterExtension(Path.GetExtension(source));
            string output = upload
                ? Path.Combine(C.VideoWorksDirectory, "render_" + Guid.NewGuid().ToString("N") + extension)
                : Path.Combine(outputDir, outputName + extension);
            double rotation = MainViewmodel.Instance.RotationAngle;
            double brightness = MainViewmodel.Instance.BrightnessValue;
            double contrast = MainViewmodel.Instance.ContrastValue;

            var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            worker.DoWork += (s, e) => Render(source, ReadMediaInfo(source), output, rotation, brightness, contrast, worker.ReportProgress);
            worker.ProgressChanged += (s, e) =>
            {
                MainView.ProcessProgress.Value = e.ProgressPercentage;
                MainView.ProgressPercentageText.Text = e.ProgressPercentage + " %";
            };
            worker.RunWorkerCompleted += (s, e) =>
            {
                C.IsWorking = false;
                C.Instance.FunctionsPanelEnabled = true;
                MainView.ProgressBarPanel.Visibility = Visibility.Hidden;
                MainView.ProgressStateBlock.Visibility = Visibility.Hidden;
                if (e.Error != null)
                {
                    G.log("Could not render " + source + " to " + output + ": " + e.Error);
                    C.Instance.SetChangePending();
                    MessageBox.Show(Utils.Language.Instance.FileNotAvailable, Utils.Language.Instance.FileNotAvailableHint);
                }
                else if (upload)
                {
                    new YoutubeUploadWindow(output).Show();
                }
                else
                {
                    new ProcessEndWindow(output).ShowDialog();
                }
            };

            C.IsWorking = true;
            MainView.ProcessProgress.Value = 0;
            MainView.ProgressPercentageText.Text = "0 %";
            MainView.ProgressBarPanel.Visibility = Visibility.Visible;
            MainView.ProcessProgress.Visibility = Visibility.Visible;
            MainView.ProgressPercentageText.Visibility = Visibility.Visible;
            Bgw = worker;
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Drops every pending edit and returns the editor to the freshly imported video; with
        /// removeVideo the video is unloaded too. keepOutput keeps the files rendered for an
        /// upload in the working folder (the upload window still offers to copy its file).
        /// </summary>
        public static void ResetSettings(bool removeVideo, bool keepOutput)
        {
            MainViewmodel._timer.Stop();
            VlcMovieCutter.Stop();
            MainView.AudioPlayer.Stop();
            MainView.AudioPlayer.Source = null;
            MainView.AudioTracePanel.Visibility = Visibility.Hidden;
            MainView.AudioRecordPanel.Visibility = Visibility.Hidden;
            MainView.JoinedVideos.Children.Clear();
            MainViewmodel.Instance.RotationAngle = 0;
            MainViewmodel.Instance.BrightnessValue = 1;
            MainViewmodel.Instance.ContrastValue = 1;
            MainViewmodel.ChangeOverlayButtonCaption(true);
            OverlayViewmodel.UnsetOverlayImagePath();
            ClearEdits(keepOutput);
            if (removeVideo)
            {
                C.HasAddedVideo = false;
                SelectedVideoFilepath = null;
                C.VideoSourcePath = null;
                MainView.realVideoDuration = 0;
                MainView.StartFrame.Source = null;
            }

            MainView.UpdateTimeline(MainView.realVideoDuration);
            MainView.IndicatorBeginTime.Text = MainView.IndicatorEndTime.Text = MainView.RuntimeView.Text = TimeSpan.Zero.ToString("g");
            MainView.StartFrame.Visibility = C.HasAddedVideo ? Visibility.Visible : Visibility.Hidden;
            MainViewmodel.Instance.HasVideo = C.HasAddedVideo;
            MainViewmodel.Instance.ButtonEnabled = C.HasAddedVideo;
            MainViewmodel.Instance.OverlayButtonEnabled = C.HasAddedVideo;
            C.Instance.CanOperatePlay = C.HasAddedVideo;
            C.Instance.FunctionsPanelEnabled = C.HasAddedVideo;
            C.Instance.FadeinBoxActiv = C.Instance.FadeoutBoxActiv = C.HasAddedVideo;
            if (C.HasAddedVideo)
            {
                ExtractThumbnails(1);
            }
        }

        /// <summary>
        /// Clears C's edit state (cut-out, trim, joined videos, overlay, sepia, fades, sound) and,
        /// unless keepOutput, the files rendered for an upload.
        /// </summary>
        public static void ClearEdits(bool keepOutput)
        {
            C.ExecutionArgs.Clear();
            C.ActualCutoutPositions.Clear();
            C.ActualTrimSeconds.Clear();
            C.JoinedVideosList.Clear();
            C.IsCutOut = C.IsTrim = C.IsCombined = C._isStoppedUnderCutout = false;
            C.CutoutDuration = C.DurationAfterTrim = C.Mp3Duration = 0;
            C.SecondsGapAfterEditing = C.SecondsGap;
            C.PositionPaused = -1;
            C._lastUsedOperation = null;
            C.IsImageOverlaySet = C.HasExecutedSepia = false;
            C.OverlayImagePath = C.NewAudioPath = null;
            C.IsMuted = C.HasAudioOnTheFly = C.HasDifferentDuration = false;
            C.Instance.FadeinEnabled = C.Instance.FadeoutEnabled = false;
            C.Instance.CanExecuteFunctions = C.Instance.ChangePending = C.Instance.UndoButtonEnabled = false;
            if (!keepOutput && Directory.Exists(C.VideoWorksDirectory))
            {
                foreach (string file in Directory.GetFiles(C.VideoWorksDirectory, "render_*"))
                {
                    File.Delete(file);
                }
            }
        }

        public static void FlushOutputFolder(string folder)
        {
            foreach (string file in Directory.GetFiles(folder ?? C.VideoWorksDirectory))
            {
                File.Delete(file);
            }
        }
    }
}
