using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace ZenviNia.Properties
{
	/// <summary>
	/// The plug-in's images are not part of this source: every image asked for is a blank placeholder.
	/// </summary>
	internal class BlankResourceManager : ResourceManager
	{
		internal BlankResourceManager(string baseName, Assembly assembly) : base(baseName, assembly) { }
		public override object GetObject(string name, CultureInfo culture) { return new Bitmap(24, 24); }
	}
	/// <summary>
	/// Images the plug-in's classes use that the resource class above does not list.
	/// </summary>
	internal partial class Resources
	{
		internal static Bitmap vdx { get { return (Bitmap)ResourceManager.GetObject(nameof(vdx), resourceCulture); } }
		internal static Bitmap ggGuid { get { return (Bitmap)ResourceManager.GetObject(nameof(ggGuid), resourceCulture); } }
	}
}
