/*
 * Enumerates the two image encodings, PNG and JPG, in the BCF namespace.
 */
using System.Drawing.Imaging;
using System.IO.Compression;

using Rhino.Display;

namespace ZenviNia.BCF
{
	internal enum BitmapFormat
	{
		PNG,
		JPG
	}
}
