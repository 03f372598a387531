using System;
using System.IO;
using System.Xml;

namespace ZenviNia
{
    /// <summary>
    /// The options the plug-in keeps from one session to the next, read from and saved to its app-settings
    /// file (named by the product, in the user's application data).
    /// </summary>
    public class GeomGymOptions
    {
        /// <summary>The stored date of the date check, in the program's own encoding (see ay).</summary>
        internal string binary = "";
        internal bool detectExtrusion = true;

        public GeomGymOptions() { ReadAppSettingsFile(LicenseConstants.arp); }

        internal static string AppSettingsFile(string name)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), name, name + ".settings.xml");
        }
        private void ReadAppSettingsFile(string name)
        {
            string path = AppSettingsFile(name);
            if (!File.Exists(path))
                return;
            XmlDocument document = new XmlDocument();
            document.Load(path);
            XmlElement element = document.DocumentElement[nameof(binary)];
            if (element != null)
                binary = element.InnerText;
            element = document.DocumentElement[nameof(detectExtrusion)];
            bool detect;
            if (element != null && bool.TryParse(element.InnerText, out detect))
                detectExtrusion = detect;
        }
        /// <summary>Saves the options to the app-settings file of the name given, and answers its path.</summary>
        public string SaveAppSettingsFile(string name)
        {
            string path = AppSettingsFile(name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement(nameof(GeomGymOptions));
            document.AppendChild(root);
            root.AppendChild(document.CreateElement(nameof(binary))).InnerText = binary;
            root.AppendChild(document.CreateElement(nameof(detectExtrusion))).InnerText = detectExtrusion.ToString();
            document.Save(path);
            return path;
        }
    }
}
