using System.Drawing;

namespace ZenviNia.Properties
{
	/// <summary>
	/// The plug-in's images are not part of this source: every image asked for is a blank placeholder.
	/// </summary>
	internal class Resources
	{
		internal static Icon tkq { get { return Icon.FromHandle(new Bitmap(16, 16).GetHicon()); } }
		internal static Icon icon { get { return Icon.FromHandle(new Bitmap(16, 16).GetHicon()); } }
	}
}
