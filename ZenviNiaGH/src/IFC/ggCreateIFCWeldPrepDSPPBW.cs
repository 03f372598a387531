/*
 * Builds IFC half-space solids for a double-sided weld preparation on an extruded area solid. The
 * given plane becomes the central half space, using the chosen normal agreement. When a thickness
 * and an angle both exceed the tolerance, two reference planes are set at plus and minus half the
 * thickness from the extrusion's mid-depth. At each place where a reference plane meets the given
 * plane, a bevel plane is rotated by the angle, with opposite signs, and added as a further half
 * space. Every entity index is collected in one list and passed to setData.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCWeldPrepDSPPBW : ggGHComp
    {
        public ggCreateIFCWeldPrepDSPPBW() : base("Create IFC Weld Prep", "IFC Weld Prep DSPPBW", "Create IFCHalfSpaceSolid for each one prepped side plate preparation for a double sided prepped plate butt welds", belvaFenPriority.ASSEMBLY, ggRhinoIFC.TOPIC_COMPOSITIONTOOLS)
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcExtrudedAreaSolid", "ExArSo", "IfcExtrudedAreaSolid to create half space solid from", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "P", "Plane defining the closest face to be returned", GH_ParamAccess.item);
            pManager.AddBooleanParameter("AgreeWithNormal", "ANor", "AgreeWithNormal", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("Thickness", "T", "Thickness", GH_ParamAccess.item);
            pManager.AddNumberParameter("Angle", "A", "Angle to preparation bevel line", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Central GeSo", "CS", "IFCHalfSpaceSolid for each removed side of the plate to be welded. To be subtracted from source IfcExtrudedAreaSolid using IfcBooleanClippingResult", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Lower GeSo", "LeS", "IFCHalfSpaceSolid used to align and rotate the lower sides preparation with the central preparation", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Upper GeSo", "US", "IFCHalfSpaceSolid used to align and rotate the upper sides preparation with the central preparation", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCExtrudedAreaSolid ghExa = null;
            if (!DA.GetData(0, ref ghExa))
                return;
            IfcExtrudedAreaSolid exa = ghExa.Value as IfcExtrudedAreaSolid;
            Plane pl = Plane.Unset;
            // A missing or invalid plane reports an error, and no output is set.
            if (DA.GetData(1, ref pl) && pl.IsValid)
            {
                bool agreeWithNormal = true;
                // The agreement flag defaults to true. It controls both the half-space orientation
                // and the sign of the bevel rotations.
                DA.GetData(2, ref agreeWithNormal);

                Plane plExtrude = exa.Position == null ? Plane.WorldXY : exa.Position.Plane();
                // The reference moves to mid-depth along its normal. For example, a depth of 20
                // puts it 10 above the position origin.
                plExtrude =new Plane(plExtrude.Origin + plExtrude.Normal*exa.Depth/2, plExtrude.XAxis, plExtrude.YAxis);

                List<int> entityIds = new List<int>();
                // The central half space is always output once the plane is valid, whether or not
                // the bevels are made.
                IfcHalfSpaceSolid hss = new IfcHalfSpaceSolid(exa.Database, pl, agreeWithNormal, entityIds);
                DA.SetData(0, new GH_IFCHalfSpacedSolid(hss));

                double tol = exa.Database.Tolerance;
                double thick = 0, a = 0;
                DA.GetData(3, ref thick);
                DA.GetData(4, ref a);
                // Bevels are made only when both the thickness and the size of the angle exceed
                // the database tolerance.
                if (thick > tol && Math.Abs(a) > tol)
                {
                    // This reference sits thick/2 above the mid-plane. A thickness of 10 puts it 5
                    // above.
                    Plane pl0 = new Plane(plExtrude.Origin + plExtrude.ZAxis * thick / 2, plExtrude.XAxis, plExtrude.YAxis);
                    Line l = Line.Unset;
                    if (Rhino.Geometry.Intersect.Intersection.PlanePlane(pl0, pl, out l))
                    {
                        Plane plBevel = new Plane(l.From, pl.XAxis, pl.YAxis);
                        // With agreeWithNormal true, this bevel rotates by −a. The other bevel
                        // rotates by +a, so the two mirror each other across the mid-plane.
                        plBevel.Rotate(a * (agreeWithNormal ? -1 : 1), l.To - l.From, l.From);
                        IfcHalfSpaceSolid hssBevel = new IfcHalfSpaceSolid(exa.Database, plBevel, agreeWithNormal, entityIds);
                        DA.SetData(1, new GH_IFCHalfSpacedSolid(hssBevel));
                    }
                    // The same test is run against the reference thick/2 below the mid-plane, and
                    // the result feeds output 2.
                    if (Rhino.Geometry.Intersect.Intersection.PlanePlane(new Plane(plExtrude.Origin - plExtrude.ZAxis * thick / 2, plExtrude.XAxis, plExtrude.YAxis), pl, out l))
                    {
                        Plane plBevel = new Plane(l.From, pl.XAxis, pl.YAxis);
                        plBevel.Rotate(a * (agreeWithNormal ? 1 : -1), l.To - l.From, l.From);
                        IfcHalfSpaceSolid hssBevel = new IfcHalfSpaceSolid(exa.Database, plBevel, agreeWithNormal, entityIds);
                        DA.SetData(2, new GH_IFCHalfSpacedSolid(hssBevel));
                    }
                }
                // All indices collected from the central and bevel solids are passed together.
                setData(belvaFenPriority.Instance.Database, entityIds);
            }
            else
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Plane invalid");
        }
        public override Guid ComponentGuid => new Guid("f2a4ae2e-d4e3-425f-a217-248238a25e51");
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.IFC_HALFSPACESOLID;
    }
}
