/*
 * A hidden legacy component that returns a point at a distance along one of several alignment
 * entity kinds. The distance is read before the entity, and the goo wrapper type picks a branch.
 * Each branch evaluates the entity and multiplies the coordinates by the database SI scale times
 * the CAD scale factor. The newer types use the database tolerance, while the IFC 2D types use a
 * tolerance taken from the active Rhino document, or 0.00001 when no document is open. An unknown
 * type produces an error naming its STEP class, and any exception is reported as a runtime error.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikAlignmentPointAt_OBSOLETE : ggGHComp
    {
        public prireVikAlignmentPointAt_OBSOLETE() : base("IfcAlignment.PointAt", "AlignmentPointAt", "Alignment PointAt", ModelAssets._EntityCategory, "IFCKernel") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Alignment", "Alignment", "IfcAlignment", GH_ParamAccess.item);
            pManager.AddNumberParameter("Distance Along", "d", "Distance from start of alignment", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddPointParameter("Point", "Point", "Point", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                // tol is read once per solve and is used only by the 2D alignment and 2D curve
                // segment branches, which pass it as both tolerance arguments.
                double distance = 0, tol = RhinoDoc.ActiveDoc != null ? RhinoDoc.ActiveDoc.ModelAbsoluteTolerance : 0.00001;
                if (DA.GetData(1, ref distance))
                {
                    GH_IFCGEntity goop0 = null;
                    if (DA.GetData(0, ref goop0))
                    {
                        if ((goop0 as GH_IFCAlignmentHorizontal) != null)
                        {
                            IfcAlignmentHorizontal horiz = (goop0 as GH_Goo<BaseClassIfc>).Value as IfcAlignmentHorizontal;
                            // The plane is evaluated at the distance, and only its X and Y origin
                            // are kept, which flattens the point onto Z = 0.
                            Plane pl = horiz.PlaneAt(distance, horiz.Database.Tolerance);
                            double scaleCAD = horiz.Database.ScaleSI * SolviFen.GGRhino.mScaleToCAD;
                            // Example: an origin of (10, 5, 2) with a factor of 1000 becomes
                            // (10000, 5000, 0).
                            DA.SetData(0, new Point3d(pl.OriginX * scaleCAD, pl.OriginY * scaleCAD, 0));
                        }
                        else if ((goop0 as GH_IFCAlignmentHorizontalSegment) != null)
                        {
                            IfcAlignmentHorizontalSegment disjoint = (goop0 as GH_Goo<BaseClassIfc>).Value as IfcAlignmentHorizontalSegment;
                            // A horizontal segment is evaluated without any tolerance and yields a
                            // 2D point.
                            Point2d p = disjoint.PointAt(distance);
                            double scaleCAD = disjoint.Database.ScaleSI * SolviFen.GGRhino.mScaleToCAD;
                            // The scaled Point2d is set on the output as it is, without being
                            // turned into a Point3d.
                            DA.SetData(0, p * scaleCAD);
                        }
                        else if ((goop0 as GH_IFCAlignmentCurve) != null)
                        {
                            IfcAlignmentCurve cont = (goop0 as GH_Goo<BaseClassIfc>).Value as IfcAlignmentCurve;
                            double scaleCAD = cont.Database.ScaleSI * SolviFen.GGRhino.mScaleToCAD;
                            // The alignment curve returns a full 3D point, so its Z is scaled and
                            // kept rather than set to zero.
                            Point3d pl = cont.PointAt(distance, cont.Database.Tolerance);
                            DA.SetData(0, pl * scaleCAD);
                        }
                        else if ((goop0 as GH_IFCAlignment2DHorizontal) != null)
                        {
                            IfcAlignment2DHorizontal horiz = (goop0 as GH_Goo<BaseClassIfc>).Value as IfcAlignment2DHorizontal;
                            // Both tolerance arguments receive the same document tolerance.
                            Point2d pl = horiz.PointAt(distance, tol, tol);
                            double scaleCAD = horiz.Database.ScaleSI * SolviFen.GGRhino.mScaleToCAD;
                            DA.SetData(0, new Point3d(pl.X * scaleCAD, pl.Y * scaleCAD, 0));
                        }
                        else if ((goop0 as GH_IFCAlignment2DHorizontalSegment) != null)
                        {
                            IfcAlignment2DHorizontalSegment disjoint = (goop0 as GH_Goo<BaseClassIfc>).Value as IfcAlignment2DHorizontalSegment;
                            // A 2D segment is evaluated through its CurveGeometry, and the
                            // distance is passed to that curve.
                            Point2d p = disjoint.CurveGeometry.PointAt(distance, tol, tol);
                            double scaleCAD = disjoint.Database.ScaleSI * SolviFen.GGRhino.mScaleToCAD;
                            DA.SetData(0, new Point3d(p.X * scaleCAD, p.Y * scaleCAD, 0));
                        }
                        else if ((goop0 as GH_IFCCurveSegment2D) != null)
                        {
                            IfcCurveSegment2D curve = (goop0 as GH_Goo<BaseClassIfc>).Value as IfcCurveSegment2D;
                            // A bare 2D curve segment is evaluated directly with the same
                            // tolerance pair.
                            Point2d p = curve.PointAt(distance, tol, tol);
                            double scaleCAD = curve.Database.ScaleSI * SolviFen.GGRhino.mScaleToCAD;
                            DA.SetData(0, new Point3d(p.X * scaleCAD, p.Y * scaleCAD, 0));
                        }
                        else
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Only defined for IfcAlignmentHorizontal "
                                + "or IfcAlignment2DHorizontalSegment or IfcAlignment2DHorizontal, not " + (goop0 as GH_Goo<BaseClassIfc>).Value.StepClassName);
                    }
                }
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Execute Solution failed : " + ex.Message + ex.StackTrace); }
        }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.IfcAlignmentCurve;
        public override Guid ComponentGuid { get { return new Guid("{EC624989-19D1-4771-AEEC-78A2027F15A0}"); } }
    }
}
