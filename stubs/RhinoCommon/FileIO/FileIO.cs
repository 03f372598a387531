// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
namespace Rhino.FileIO
{
	public class FileReadOptions
	{
		public FileReadOptions() { }
	}
	public class FileWriteOptions
	{
		public FileWriteOptions() { }
	}
}
