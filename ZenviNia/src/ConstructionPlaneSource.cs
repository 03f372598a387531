using Rhino;
using Rhino.Geometry;

/// <summary>
/// The construction plane of the active viewport, read by the layer menu's global axes entry.
/// </summary>
internal static class ConstructionPlaneSource
{
    /// <summary>
    /// Plane.Unset when no view is active.
    /// </summary>
    internal static Plane ActiveConstructionPlane()
    {
        RhinoDoc doc = RhinoDoc.ActiveDoc;
        if (doc == null || doc.Views.ActiveView == null)
            return Plane.Unset;
        return doc.Views.ActiveView.ActiveViewport.ConstructionPlane();
    }
}
