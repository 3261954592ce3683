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

        /// <summary>
        /// Seconds over which the video fades in at its start and out at its end, in the render
        /// and in the preview.
        /// </summary>
        public const double FadeSeconds = 2;

        // overlay positions in the order of C.ImageOverlayPosition
        private static readonly string[] OverlayPositions = { "0:0", "W-w:0", "(W-w)/2:(H-h)/2", "0:H-h", "W-w:H-h" };

        public static string FilterExtension(string extension)
        {
            return string.IsNullOrEmpty(extension) ? ".mp4" : extension.ToLowerInvariant();
        }

        /// <summary>
        /// One piece of the rendered video: a range, in seconds, of one of ffmpeg's inputs.
        /// </summary>
        private class RenderPart
        {
            public int Input;
            public MediaInfo Info;
            public double Start;
            public double End;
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
            // The kept ranges of the source come first, then each joined video as a whole
            var inputs = new List<string> { source };
            var parts = new List<RenderPart>();
            foreach (var range in KeptRanges(info.Duration))
            {
                parts.Add(new RenderPart { Input = 0, Info = info, Start = range.Item1, End = range.Item2 });
            }
            foreach (string joined in C.JoinedVideosList)
            {
                MediaInfo joinedInfo = ReadMediaInfo(joined);
                parts.Add(new RenderPart { Input = inputs.Count, Info = joinedInfo, Start = 0, End = joinedInfo.Duration });
                inputs.Add(joined);
            }

            // The parts' own sound is kept unless a new sound replaces it or the video is muted
            bool audio = C.NewAudioPath == null && !C.IsMuted && parts.Any(p => p.Info.HasAudio);

            // Each part is cut out and brought to the source's size and rate, then all are joined
            var graph = new StringBuilder();
            var segments = new StringBuilder();
            length = 0;
            for (int n = 0; n < parts.Count; n++)
            {
                RenderPart part = parts[n];
                double partLength = part.End - part.Start;
                length += partLength;
                graph.AppendFormat(CultureInfo.InvariantCulture,
                    "[{0}:v]trim=start={1}:end={2},setpts=PTS-STARTPTS,scale={3}:{4},setsar=1,fps={5}[v{6}];",
                    part.Input, part.Start, part.End, info.Width, info.Height, info.FrameRate, n);
                segments.Append("[v" + n + "]");
                if (audio)
                {
                    if (part.Info.HasAudio)
                    {
                        graph.AppendFormat(CultureInfo.InvariantCulture, "[{0}:a]atrim=start={1}:end={2},asetpts=PTS-STARTPTS[a{3}];",
                            part.Input, part.Start, part.End, n);
                    }
                    else
                    {
                        // a part without sound gets silence of its length
                        graph.AppendFormat(CultureInfo.InvariantCulture, "aevalsrc=0:d={0}[a{1}];", partLength, n);
                    }
                    segments.Append("[a" + n + "]");
                }
            }
            graph.Append(segments);
            if (audio)
            {
                graph.AppendFormat("concat=n={0}:a=1[v][a]", parts.Count);
            }
            else
            {
                graph.AppendFormat("concat=n={0}:a=0[v]", parts.Count);
            }

            // The turn, in quarter turns clockwise
            int quarterTurns = ((int)Math.Round(rotationAngle / 90) % 4 + 4) % 4;
            string video = ";[v]null";
            if (quarterTurns == 1)
            {
                video += ",transpose=clock";
            }
            else if (quarterTurns == 2)
            {
                video += ",hflip,vflip";
            }
            else if (quarterTurns == 3)
            {
                video += ",transpose=cclock";
            }

            // The picture edits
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

            // The sound: the parts' own, a new one that ends the output with it, or none
            string sound = null;
            if (audio)
            {
                sound = ";[a]anull";
            }
            if (C.NewAudioPath != null)
            {
                length = Math.Min(length, ReadMediaInfo(C.NewAudioPath).Duration);
                sound = ";[" + inputs.Count + ":a]anull";
                inputs.Add(C.NewAudioPath);
            }

            // The fades apply to picture and sound
            var fades = new List<string>();
            if (C.Instance.FadeinEnabled)
            {
                fades.Add(string.Format(CultureInfo.InvariantCulture, "fade=t=in:st=0:d={0}", FadeSeconds));
            }
            if (C.Instance.FadeoutEnabled)
            {
                fades.Add(string.Format(CultureInfo.InvariantCulture, "fade=t=out:st={0}:d={1}", Math.Max(0, length - FadeSeconds), FadeSeconds));
            }
            foreach (string fade in fades)
            {
                video += "," + fade;
                if (sound != null)
                {
                    sound += ",a" + fade;
                }
            }

            // The command line: the inputs, the filter graph and what it maps to the output
            graph.Append(video + ",format=yuv420p[vout]");
            string soundMap = "";
            if (sound != null)
            {
                graph.Append(sound + "[aout]");
                soundMap = " -map \"[aout]\"";
            }
            var inputArguments = new StringBuilder();
            foreach (string input in inputs)
            {
                inputArguments.Append(" -i \"" + input + "\"");
            }
            return string.Format(CultureInfo.InvariantCulture, "-y{0} -filter_complex \"{1}\" -map \"[vout]\"{2} -t {3}{4}\"{5}\"",
                inputArguments, graph, soundMap, length, OutputQuality, output);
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
        /// A new file in the working folder for a render; ClearEdits deletes these files.
        /// </summary>
        private static string NewRenderPath(string extension)
        {
            return Path.Combine(C.VideoWorksDirectory, "render_" + Guid.NewGuid().ToString("N") + extension);
        }

        /// <summary>
        /// Renders the source with the pending edits into the working folder, then copies the
        /// finished file to output. So output may be the source itself: it is replaced only when
        /// the render is done.
        /// </summary>
        public static void Save(string source, string output, double rotationAngle, double brightness, double contrast, Action<int> progress = null)
        {
            string rendered = NewRenderPath(Path.GetExtension(output));
            Render(source, ReadMediaInfo(source), rendered, rotationAngle, brightness, contrast, progress);
            File.Copy(rendered, output, true);
            File.Delete(rendered);
        }

        /// <summary>
        /// Renders the loaded video with its pending edits on Bgw, showing ffmpeg's progress, then
        /// offers the saved file in ProcessEndWindow; an upload renders into the working folder
        /// and opens YoutubeUploadWindow with the file.
        /// </summary>
        public static void ExecuteFunctions(bool upload, string outputDir, string outputName)
        {
            try
            {
                string source = SelectedVideoFilepath;
                string extension = FilterExtension(Path.GetExtension(source));
                string output;
                if (upload)
                {
                    output = NewRenderPath(extension);
                }
                else
                {
                    output = Path.Combine(outputDir, outputName + extension);
                }
                double rotation = MainViewmodel.Instance.RotationAngle;
                double brightness = MainViewmodel.Instance.BrightnessValue;
                double contrast = MainViewmodel.Instance.ContrastValue;

                var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
                worker.DoWork += (s, e) =>
                {
                    if (upload)
                    {
                        Render(source, ReadMediaInfo(source), output, rotation, brightness, contrast, worker.ReportProgress);
                    }
                    else
                    {
                        Save(source, output, rotation, brightness, contrast, worker.ReportProgress);
                    }
                };
                worker.ProgressChanged += (s, e) =>
                {
                    try
                    {
                        MainView.ProcessProgress.Value = e.ProgressPercentage;
                        MainView.ProgressPercentageText.Text = e.ProgressPercentage + " %";
                    }
                    catch (Exception ex)
                    {
                        G.log("Could not show the render progress! " + ex);
                    }
                };
                worker.RunWorkerCompleted += (s, e) =>
                {
                    try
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
                    }
                    catch (Exception ex)
                    {
                        G.log("Could not finish the render! " + ex);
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
            catch (Exception ex)
            {
                G.log("Could not start the render! " + ex);
                C.IsWorking = false;
                C.Instance.FunctionsPanelEnabled = true;
            }
        }

        /// <summary>
        /// Drops every pending edit and returns the editor to the freshly imported video; with
        /// removeVideo the video is unloaded too. keepOutput keeps the files rendered for an
        /// upload in the working folder (the upload window still offers to copy its file).
        /// </summary>
        public static void ResetSettings(bool removeVideo, bool keepOutput)
        {
            try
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

                // The timeline and the controls show the video as imported, or no video
                MainView.UpdateTimeline(MainView.realVideoDuration);
                string zero = TimeSpan.Zero.ToString("g");
                MainView.IndicatorBeginTime.Text = zero;
                MainView.IndicatorEndTime.Text = zero;
                MainView.RuntimeView.Text = zero;
                if (C.HasAddedVideo)
                {
                    MainView.StartFrame.Visibility = Visibility.Visible;
                }
                else
                {
                    MainView.StartFrame.Visibility = Visibility.Hidden;
                }
                MainViewmodel.Instance.HasVideo = C.HasAddedVideo;
                MainViewmodel.Instance.ButtonEnabled = C.HasAddedVideo;
                MainViewmodel.Instance.OverlayButtonEnabled = C.HasAddedVideo;
                C.Instance.CanOperatePlay = C.HasAddedVideo;
                C.Instance.FunctionsPanelEnabled = C.HasAddedVideo;
                C.Instance.FadeinBoxActiv = C.HasAddedVideo;
                C.Instance.FadeoutBoxActiv = C.HasAddedVideo;
                if (C.HasAddedVideo)
                {
                    ExtractThumbnails(1);
                }
            }
            catch (Exception ex)
            {
                G.log("Could not reset the settings! " + ex);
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
            C.IsCutOut = false;
            C.IsTrim = false;
            C.IsCombined = false;
            C._isStoppedUnderCutout = false;
            C.CutoutDuration = 0;
            C.DurationAfterTrim = 0;
            C.Mp3Duration = 0;
            C.SecondsGapAfterEditing = C.SecondsGap;
            C.PositionPaused = -1;
            C._lastUsedOperation = null;
            C.IsImageOverlaySet = false;
            C.HasExecutedSepia = false;
            C.OverlayImagePath = null;
            C.NewAudioPath = null;
            C.IsMuted = false;
            C.HasAudioOnTheFly = false;
            C.HasDifferentDuration = false;
            C.Instance.FadeinEnabled = false;
            C.Instance.FadeoutEnabled = false;
            C.Instance.CanExecuteFunctions = false;
            C.Instance.ChangePending = false;
            C.Instance.UndoButtonEnabled = false;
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
