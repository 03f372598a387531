// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
// Views and viewports keep their camera and settings; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.Display
{
	public enum DefinedViewportProjection { None = 0, Top = 1, Bottom = 2, Left = 3, Right = 4, Front = 5, Back = 6, Perspective = 7, TwoPointPerspective = 8, Parallel = 9 }
	public enum PointStyle { Simple = 1, ControlPoint = 2, ActivePoint = 3, X = 4, RoundSimple = 5, RoundControlPoint = 6, RoundActivePoint = 7 }

	public class DisplayModeDescription
	{
		/// <summary>
		/// Each mode gets a fresh id on every run. Rhino's built-in display modes have fixed ids.
		/// </summary>
		static readonly List<DisplayModeDescription> s_modes = new[] { "Wireframe", "Shaded", "Rendered", "Ghosted", "X-Ray", "Technical", "Artistic", "Pen" }.Select(n => new DisplayModeDescription(n)).ToList();
		DisplayModeDescription(string name) { EnglishName = name; Id = Guid.NewGuid(); }
		public Guid Id { get; }
		public string EnglishName { get; }
		public static DisplayModeDescription FindByName(string englishName) { return s_modes.FirstOrDefault(m => string.Equals(m.EnglishName, englishName, StringComparison.OrdinalIgnoreCase)); }
	}

	public class RhinoViewport
	{
		internal RhinoViewport(string name, DefinedViewportProjection projection)
		{
			Name = name;
			Id = Guid.NewGuid();
			IsPerspectiveProjection = projection == DefinedViewportProjection.Perspective;
			Vector3d dir = projection == DefinedViewportProjection.Front ? Vector3d.YAxis : (projection == DefinedViewportProjection.Right ? -Vector3d.XAxis : (projection == DefinedViewportProjection.Perspective ? new Vector3d(-1, 1, -1) : -Vector3d.ZAxis));
			CameraTarget = Point3d.Origin;
			CameraLocation = Point3d.Origin - 100 * dir;
			CameraUp = projection == DefinedViewportProjection.Top ? Vector3d.YAxis : Vector3d.ZAxis;
			DisplayMode = DisplayModeDescription.FindByName(IsPerspectiveProjection ? "Shaded" : "Wireframe");
		}
		public string Name { get; set; }
		public Guid Id { get; }
		public bool IsPerspectiveProjection { get; private set; }
		public Point3d CameraLocation { get; private set; }
		public Point3d CameraTarget { get; private set; }
		public Vector3d CameraDirection => CameraTarget - CameraLocation;
		public Vector3d CameraUp { get; set; }
		public DisplayModeDescription DisplayMode { get; set; }
		Plane m_cplane = Plane.WorldXY;
		public Plane ConstructionPlane() { return m_cplane; }
		public void SetConstructionPlane(Plane plane) { m_cplane = plane; }
		public void SetConstructionPlane(ConstructionPlane cplane) { m_cplane = cplane.Plane; }
		public void SetCameraLocations(Point3d targetLocation, Point3d cameraLocation) { CameraTarget = targetLocation; CameraLocation = cameraLocation; }
		/// <summary>
		/// updateTargetLocation is ignored here, so the target always stays put. In Rhino, a true
		/// value moves the target to keep the old viewing direction.
		/// </summary>
		public void SetCameraLocation(Point3d cameraLocation, bool updateTargetLocation) { CameraLocation = cameraLocation; }
		/// <summary>
		/// updateCameraLocation is ignored here, so the camera always stays put. In Rhino, a true
		/// value moves the camera to keep the old viewing direction.
		/// </summary>
		public void SetCameraTarget(Point3d targetLocation, bool updateCameraLocation) { CameraTarget = targetLocation; }
		public bool ChangeToParallelProjection(bool symmetricFrustum) { IsPerspectiveProjection = false; return true; }
		public double Camera35mmLensLength { get; set; } = 50.0;
		public bool ChangeToPerspectiveProjection(bool symmetricFrustum, double lensLength) { IsPerspectiveProjection = true; Camera35mmLensLength = lensLength; return true; }
		// The lens length is taken on the 24 mm side of a 36 x 24 mm frame, laid on the view's 800 x 600 rectangle.
		public bool GetCameraAngle(out double halfDiagonalAngle, out double halfVerticalAngle, out double halfHorizontalAngle)
		{
			halfVerticalAngle = Math.Atan(12.0 / Camera35mmLensLength);
			halfHorizontalAngle = Math.Atan(16.0 / Camera35mmLensLength);
			halfDiagonalAngle = Math.Atan(20.0 / Camera35mmLensLength);
			return true;
		}
	}

	public class RhinoView
	{
		readonly RhinoDoc m_doc;
		internal RhinoView(RhinoDoc doc, string title, DefinedViewportProjection projection)
		{
			m_doc = doc;
			MainViewport = new RhinoViewport(title, projection);
		}
		public RhinoDoc Document => m_doc;
		public RhinoViewport MainViewport { get; }
		public virtual RhinoViewport ActiveViewport => MainViewport;
		/// <summary>
		/// The rectangle is fixed at 800 by 600 here. In Rhino it follows the size of the view's
		/// window on screen.
		/// </summary>
		public Rectangle ScreenRectangle { get; } = new Rectangle(0, 0, 800, 600);
		public Size Size => ScreenRectangle.Size;
		public void Redraw() { }
		// Nothing is drawn here, so there is no picture to capture.
		public Bitmap CaptureToBitmap(bool grid, bool worldAxes, bool cplaneAxes) { return null; }
	}

	public class RhinoPageView : RhinoView
	{
		internal RhinoPageView(RhinoDoc doc, string title) : base(doc, title, DefinedViewportProjection.Top) { PageName = title; }
		public string PageName { get; set; }
		internal readonly List<DetailViewObject> m_details = new List<DetailViewObject>();
		public DetailViewObject[] GetDetailViews() { return m_details.ToArray(); }
	}

	public class DisplayMaterial
	{
	}

	// The drawing pipeline of a view; drawing does nothing here.
	public class DisplayPipeline
	{
		internal DisplayPipeline() { }
		/// <summary>
		/// This stub always reports false. Rhino reports whether the pipeline can currently draw
		/// shaded.
		/// </summary>
		public bool SupportsShading => false;
		public void DrawPoint(Point3d point, PointStyle style, int radius, Color color) { }
		public void DrawCurve(Curve curve, Color color) { }
		public void DrawBrepWires(Brep brep, Color color) { }
		public void DrawBrepShaded(Brep brep, DisplayMaterial material) { }
		public void DrawExtrusionWires(Extrusion extrusion, Color color) { }
		public void DrawMeshWires(Mesh mesh, Color color) { }
		public void DrawMeshShaded(Mesh mesh, DisplayMaterial material) { }
	}
}
