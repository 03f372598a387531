// Stand-in of the Grasshopper host: canvas, capsules and fonts. Nothing is drawn.
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;

namespace Grasshopper.GUI
{
	public class GH_CanvasMouseEvent
	{
		public GH_CanvasMouseEvent(MouseButtons button) { Button = button; }
		public MouseButtons Button { get; }
	}

	/// <summary>A control hosted in a menu (menus are not shown by this host).</summary>
	public class GH_MenuCustomControl
	{
	}

}

namespace Grasshopper.GUI.Canvas
{
	public enum GH_ObjectResponse { Ignore, Capture, Release, Handled }
	public enum GH_CanvasChannel { First, Groups, Wires, Objects, Overlay, Last }
	public class GH_CanvasDocumentChangedEventArgs : EventArgs
	{
		public GH_CanvasDocumentChangedEventArgs(GH_Document oldDocument, GH_Document newDocument) { OldDocument = oldDocument; NewDocument = newDocument; }
		public GH_Document OldDocument { get; }
		public GH_Document NewDocument { get; }
	}

	public enum GH_Palette { Normal, Hidden, Locked, Warning, Error, White, Grey, Black, Pink, Brown, Blue, Transparent }

	public class GH_Viewport
	{
		public float Zoom { get; set; } = 1f;
		/// <summary>
		/// Always false, unlike Grasshopper, which tests the padded rectangle against the visible
		/// area.
		/// </summary>
		public bool IsVisible(ref RectangleF rec, float pad) { return false; }
	}

	public class GH_Canvas
	{
		public delegate void DocumentChangedEventHandler(GH_Canvas sender, GH_CanvasDocumentChangedEventArgs e);
		public event DocumentChangedEventHandler DocumentChanged;

		public GH_Document Document { get; set; }
		public GH_Viewport Viewport { get; } = new GH_Viewport();
		public Graphics Graphics { get { return null; } }
		public bool ModifiersEnabled { get; set; } = true;
		public void Refresh() { }
	}

	public class GH_Capsule : IDisposable
	{
		private GH_Capsule(RectangleF box) { Box = Rectangle.Round(box); }
		public Rectangle Box { get; }
		public static GH_Capsule CreateCapsule(RectangleF box, GH_Palette palette) { return new GH_Capsule(box); }
		public static GH_Capsule CreateTextCapsule(RectangleF box, RectangleF textbox, GH_Palette palette, string text) { return new GH_Capsule(box); }
		public void AddInputGrip(float y) { }
		public void AddOutputGrip(float y) { }
		public void Render(Graphics graphics, bool selected, bool locked, bool hidden) { }
		public void Dispose() { }
	}
}

namespace Grasshopper.Kernel
{
	public static class GH_FontServer
	{
		public static Font Standard { get { return SystemFonts.DefaultFont; } }
		/// <summary>
		/// Width is 6 per character and height a fixed 10, whatever the font; Grasshopper measures
		/// the actual text with the font given.
		/// </summary>
		public static Size MeasureString(string text, Font font) { return new Size((text ?? "").Length * 6, 10); }
	}
}
