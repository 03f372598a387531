using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace ZenviNia.SolviFen
{
    /// <summary>
    /// The Rhino side of the plug-in: the scales between metres and the model units of the document in hand,
    /// its tolerance, the watcher of its events, and the layers and meshes made in it.
    /// </summary>
    public static class GGRhino
    {
        /// <summary>Metres to model units, and back.</summary>
        public static double mScaleToCAD = 1, mScaleFromCAD = 1;
        /// <summary>The absolute tolerance of the model, in model units.</summary>
        public static double mModelTol = 0.001;

        public static void setScales(RhinoDoc doc)
        {
            if (doc == null)
                return;
            mScaleToCAD = RhinoMath.UnitScale(UnitSystem.Meters, doc.ModelUnitSystem);
            mScaleFromCAD = 1 / mScaleToCAD;
            mModelTol = doc.ModelAbsoluteTolerance;
        }

        /// <summary>The layer of the name under the parent layer, added when the document has none.</summary>
        public static Layer CreateLayer(RhinoDoc doc, string name, Layer parent, System.Drawing.Color color)
        {
            Layer layer = doc.Layers.FirstOrDefault(x => !x.IsDeleted && x.ParentLayerId == parent.Id && string.Compare(x.Name, name, true) == 0);
            if (layer != null)
                return layer;
            return doc.Layers[doc.Layers.Add(new Layer() { Name = name, Color = color, ParentLayerId = parent.Id })];
        }

        /// <summary>The brep lofted through the curves; null when no loft is made.</summary>
        public static Brep Loft(List<Curve> curves, LoftType loftType, bool closed, double tolerance)
        {
            Brep[] breps = Brep.CreateFromLoft(curves, Point3d.Unset, Point3d.Unset, loftType, closed);
            return breps == null || breps.Length == 0 ? null : breps[0];
        }

        /// <summary>
        /// The curves in order, each gap longer than the tolerance from the end of one to the start of the next
        /// bridged by a line (and from the last back to the first when closed).
        /// </summary>
        public static void GapFill(List<Curve> curves, LoftType loftType, bool closed, double tolerance, out List<Curve> running)
        {
            running = new List<Curve>();
            for (int i = 0; i < curves.Count; i++)
            {
                running.Add(curves[i]);
                if (i + 1 == curves.Count && !closed)
                    break;
                Point3d end = curves[i].PointAtEnd, next = curves[(i + 1) % curves.Count].PointAtStart;
                if (end.DistanceTo(next) > tolerance)
                    running.Add(new LineCurve(end, next));
            }
        }

        /// <summary>
        /// The brep swept along the rail through the shape curves, its planar ends capped when solid; the up
        /// direction, when valid, keeps the shapes upright; null when no sweep is made.
        /// </summary>
        public static Brep sweepAlongCurve(Curve rail, List<Curve> shapes, bool solid, Vector3d up, double tolerance, double angleTolerance)
        {
            SweepOneRail sweep = new SweepOneRail() { SweepTolerance = tolerance, AngleToleranceRadians = angleTolerance };
            if (up.IsValid)
                sweep.SetRoadlikeUpDirection(up);
            Brep[] breps = sweep.PerformSweep(rail, shapes);
            if (breps == null || breps.Length == 0)
                return null;
            return solid ? breps[0].CapPlanarHoles(tolerance) : breps[0];
        }

        /// <summary>The render mesh of a brep, its faces' meshes joined; null when it can't be meshed.</summary>
        public static Mesh BrepToMesh(Brep brep, MeshingParameters parameters)
        {
            Mesh[] meshes = Mesh.CreateFromBrep(brep, parameters);
            if (meshes == null || meshes.Length == 0)
                return null;
            Mesh mesh = new Mesh();
            mesh.Append(meshes);
            return mesh;
        }
    }
    /// <summary>
    /// Keeps the scales following the model units of the documents: when one is opened, and when its
    /// properties change.
    /// </summary>
    public class RHINOEventWatcher
    {
        /// <summary>Starts (true) or stops (false) watching.</summary>
        internal void Enable(bool enable)
        {
            RhinoDoc.DocumentPropertiesChanged -= onDocumentChanged;
            RhinoDoc.EndOpenDocument -= onDocumentOpened;
            if (!enable)
                return;
            RhinoDoc.DocumentPropertiesChanged += onDocumentChanged;
            RhinoDoc.EndOpenDocument += onDocumentOpened;
        }
        /// <summary>Stops watching.</summary>
        internal void Disable() { Enable(false); }
        /// <summary>Stops watching, for the command that disables the watcher.</summary>
        internal bool Suspend() { Disable(); return true; }

        private void onDocumentChanged(object sender, DocumentEventArgs e) { GGRhino.setScales(e.Document); }
        private void onDocumentOpened(object sender, DocumentOpenEventArgs e) { GGRhino.setScales(e.Document); }
    }
}
