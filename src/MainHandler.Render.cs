using System;
using System.IO;
using AbSettings;

namespace MovieCut
{
    public static partial class MainHandler
    {
        public static string OutputQuality = G.Sk.GetValue("SlowRenderingActivated", false)
            ? " -qscale 0 -crf 12 -qp 0 -preset medium "
            : " -qscale 0 -crf 20 -qp 0 -preset faster ";

        public static string FilterExtension(string extension)
        {
            return string.IsNullOrEmpty(extension) ? ".mp4" : extension.ToLowerInvariant();
        }

        public static void ExecuteFunctions(bool upload, string outputDir, string outputName)
        {
            throw new NotImplementedException();
        }

        public static void ResetSettings(bool removeVideo, bool keepOutput)
        {
            throw new NotImplementedException();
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
