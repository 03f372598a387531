using System;
using System.Globalization;
using System.IO;

namespace ZenviNia
{
    /// <summary>
    /// Values and small helpers shared by the plug-in: messages to the command line, number formats,
    /// angles, the clipboard, paths and the colours of contours.
    /// </summary>
    public static class ggBasic
    {
        public const double HALFPI = Math.PI / 2.0, TWOPI = Math.PI * 2.0, DEGREES_TO_RADIANS = Math.PI / 180.0;

        /// <summary>Numbers written and read with a decimal point, as in IFC, BCF and LandXML files.</summary>
        public static readonly NumberFormatInfo niDOT = CultureInfo.InvariantCulture.NumberFormat;
        /// <summary>Numbers with a decimal comma, chosen in the plug-in settings.</summary>
        public static readonly NumberFormatInfo niCOMMA = new NumberFormatInfo() { NumberDecimalSeparator = ",", NumberGroupSeparator = "." };
        /// <summary>The format of numbers read from LandXML files.</summary>
        public static IFormatProvider ni { get { return niDOT; } }
        /// <summary>The format of numbers typed by the user.</summary>
        public static IFormatProvider NumericCulture { get { return CultureInfo.CurrentCulture; } }

        public static string Version { get { return ggAssemblyInfo.mVersion; } }
        public static string ggVersion { get { return ggAssemblyInfo.mVersion; } }
        /// <summary>The name of the plug-in's assembly, and so of its .rhp file.</summary>
        public static string ggRhinoName { get { return typeof(ggBasic).Assembly.GetName().Name; } }

        public class Counter
        {
            /// <summary>Set when ids are to be issued again from the start.</summary>
            public bool setCounter = false;
        }
        public static Counter mCounter = new Counter();

        public static void printMessage(string message) { Rhino.RhinoApp.WriteLine(message); }

        public static void SetClipboardText(string text) { System.Windows.Forms.Clipboard.SetText(text); }

        /// <summary>
        /// The full path of a path given relative to a folder (or to the folder of a file); a rooted path
        /// is returned as it is.
        /// </summary>
        public static string getRelativePath(string path, string basePath)
        {
            if (Path.IsPathRooted(path))
                return path;
            string folder = File.Exists(basePath) ? Path.GetDirectoryName(basePath) : basePath;
            return Path.GetFullPath(Path.Combine(folder, path));
        }

        /// <summary>
        /// The colour of a contour value between 0 and 1: blue at 0 through cyan, green and yellow to red at 1.
        /// </summary>
        public static System.Drawing.Color contourColour(double t)
        {
            double hue = (1 - t) * 4;
            int sector = Math.Min(3, (int)Math.Floor(hue));
            int rising = (int)Math.Round((hue - sector) * 255), falling = 255 - rising;
            switch (sector)
            {
                case 0: return System.Drawing.Color.FromArgb(255, rising, 0);
                case 1: return System.Drawing.Color.FromArgb(falling, 255, 0);
                case 2: return System.Drawing.Color.FromArgb(0, 255, rising);
                default: return System.Drawing.Color.FromArgb(0, falling, 255);
            }
        }
    }
}
