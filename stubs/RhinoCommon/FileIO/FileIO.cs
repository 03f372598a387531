// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
namespace Rhino.FileIO
{
	public class FileReadOptions
	{
		public FileReadOptions() { }
		public bool ImportMode { get; set; }
		public bool OpenMode { get; set; }
		public bool BatchMode { get; set; }
		public bool UseScaleGeometry { get; set; }
	}
	public class FileWriteOptions
	{
		public FileWriteOptions() { }
		public bool WriteSelectedObjectsOnly { get; set; }
		public bool SuppressDialogBoxes { get; set; }
	}
}
