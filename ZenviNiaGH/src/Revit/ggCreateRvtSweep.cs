/*
 * Sweeps an existing profile definition along a path curve to make a fixed-reference swept area
 * solid, with a constant reference direction. The profile, path and direction are read in that
 * order, and the solve stops quietly if the profile or the path is missing. The path is converted
 * to an IFC bounded curve and the direction to an IFC direction. The step ids from both
 * conversions go into one list for setData. When the database release is IFC4, the component
 * reports an error and builds nothing.
 */
using ZenviNia.Ifc;
using ZenviNia.GH.IFC;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino.Geometry;

namespace ZenviNia.GH.Revit
{
    public class ggCreateRvtSweep : ggGHComp
    {
        public ggCreateRvtSweep() : base(mCategory1Revit + mCategory2Solid, "SWEEP", "SWEEP", "ZenviNia", "IFC-Rvt") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Profile", "P1", "Curve representing profile curve. This curve must lie on circle in the same plane as Alignment curve", GH_ParamAccess.item);
            pManager.AddCurveParameter("Path", "P2", "Curve along which profile is swept. May be straight or arc", GH_ParamAccess.item);
            pManager.AddVectorParameter("Direction", "D0", "Direction in which sweep is applied. Constant", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation item", "GEO", "Grasshopper Geometry wrapper around IfcGeometricRepresentionItem, typically IfcExtrudedAreaSolid, IfcSweptDiskSolid or IfcAdvancedBrep ...", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // The release check runs before any input is read, so an IFC4 database always ends the
            // solve with only this error.
            if(belvaFenPriority.Instance.Database.mRelease == ReleaseVersion.IFC4)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Not supported in IFC4 either because not found or license expired, uncomment source code here and compile yourself");
                return;
            }
            Curve directrix = null;
            GH_RvtProfileDef profile = null;
            Vector3d direction = Vector3d.Unset;
            // If the profile or the path is missing the solve ends without a message, because the
            // guard only returns.
            if (!DA.GetData(0, ref profile) || !DA.GetData(1, ref directrix))
                return;
            // The path is duplicated so that the conversion below works on a copy rather than the
            // input geometry.
            directrix = directrix.DuplicateCurve();
            // When no direction is supplied, nothing is written to the output.
            if (DA.GetData(2, ref direction))
            {
                List<int> ids = new List<int>();
                Plane p = new Plane(directrix.PointAtStart, directrix.TangentAtStart);
                DatabaseIfc db = belvaFenPriority.Instance.Database;
                double tolerance = db.Tolerance;
                // The angular tolerance, in radians, goes into the curve conversion options
                // together with the linear tolerances.
                double tolerance_angle = db.ToleranceAngleRadians;

                // The as cast gives null when the wrapped value is not an IfcProfileDef. The path
                // and direction conversions both add their step ids to the shared ids list.
                IfcFixedReferenceSweptAreaSolid solid = new IfcFixedReferenceSweptAreaSolid(profile.Value as IfcProfileDef, 
                    IfcBoundedCurve.convertToIFCCurve(belvaFenPriority.Instance.Database, directrix, new IfcRepresentationItem.ConvertCurveOptions(tolerance, belvaFenPriority.Instance.Database.Tolerance, tolerance_angle), ids), new IfcDirection(belvaFenPriority.Instance.Database, direction, ids), ids);

                setData(belvaFenPriority.Instance.Database, ids);
                DA.SetData(0, new GH_IFCSweptAreaSolid(solid));
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{7483D64D-9024-4A4C-A7E6-2939C34DE014}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.BRevitSweep; } }
    }
}
