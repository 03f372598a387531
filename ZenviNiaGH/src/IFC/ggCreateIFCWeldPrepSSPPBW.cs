/*
 * Builds IFC half-space solids for a single-sided weld preparation on an extruded area solid. The
 * given plane becomes the heel half space. A reference plane is derived from the solid's position
 * and, by default, flipped to the extrusion's far end. When a distance and an angle both exceed
 * the tolerance, the reference is pushed by the distance. A bevel plane is then rotated by the
 * angle about the line where that reference meets the given plane. The entity indices from both
 * solids go to setData together.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCWeldPrepSSPPBW : ggGHComp
    {
        public ggCreateIFCWeldPrepSSPPBW() : base("Create IFC Weld Prep", "IFC Weld Prep SSPPBW", "Create IFCHalfSpaceSolid for each one prepped side plate preparation for a single sided prepped plate butt welds", belvaFenPriority.ASSEMBLY, ggRhinoIFC.TOPIC_COMPOSITIONTOOLS)
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcExtrudedAreaSolid", "ExArSo", "IfcExtrudedAreaSolid to create half space solid from", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "P", "Plane defining the closest face to be returned", GH_ParamAccess.item);
            pManager.AddBooleanParameter("AgreeWithNormal", "ANor", "AgreeWithNormal", GH_ParamAccess.item, true);
            // This flag defaults to true and moves the reference plane to the far face of the
            // extrusion.
            pManager.AddBooleanParameter("Flip Normal", "F", "Flag indicating whether returned face is flipped", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("Distance", "D", "Distance", GH_ParamAccess.item);
            pManager.AddNumberParameter("Angle", "A", "Angle of bevel plane from heel plane", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Bottom GeSo", "GS1", "IFCHalfSpaceSolid for the heel plane.  Boolean difference with Bottom GeSo of the relevant base plate using IfcBooleanClippingResult to implement rebates", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Top GeSo", "GS2", "IFCHalfSpaceSolid for the bevel plane.  Boolean difference with Top GeSo of the relevant base plate using IfcBooleanClippingResult to implement rebates. Will not be created if angle is ignored", GH_ParamAccess.item);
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
            if(DA.GetData(1, ref pl) && pl.IsValid)
            {
                bool agreeWithNormal = true;
                DA.GetData(2, ref agreeWithNormal);

                Plane plExtrude = exa.Position == null ? Plane.WorldXY : exa.Position.Plane();
                bool flip = true;
                DA.GetData(3, ref flip);
                // Flipping moves the origin by the extrusion depth and negates Y, which reverses
                // the normal.
                if (flip)
                    plExtrude = new Plane(plExtrude.Origin + plExtrude.ZAxis * exa.Depth, plExtrude.XAxis, -plExtrude.YAxis);

                List<int> entityIds = new List<int>();
                // The heel half space is always output once the plane is valid.
                IfcHalfSpaceSolid hss = new IfcHalfSpaceSolid(exa.Database, pl, agreeWithNormal, entityIds);
                DA.SetData(0, new GH_IFCHalfSpacedSolid(hss));

                double tol = exa.Database.Tolerance;
                double d = 0, a = 0;
                DA.GetData(4, ref d);
                DA.GetData(5, ref a);
                // The bevel output stays empty unless both the distance and the size of the angle
                // exceed the tolerance.
                if (d > tol && Math.Abs(a) > tol)
                {
                    // For example, with depth 50 and flip on, the reference sits at 50 with normal
                    // −Z. A distance of 5 then moves it to 45.
                    plExtrude = new Plane(plExtrude.Origin + plExtrude.ZAxis * d, plExtrude.XAxis, plExtrude.YAxis);
                    Line l = Line.Unset;
                    // Parallel planes have no intersection line, and in that case output 1 is left
                    // unset.
                    if (Rhino.Geometry.Intersect.Intersection.PlanePlane(plExtrude, pl, out l))
                    {
                        Plane plBevel = new Plane(l.From, pl.XAxis, pl.YAxis);
                        // The bevel turns a radians about the intersection line, starting from the
                        // heel plane's axes.
                        plBevel.Rotate(a, l.To - l.From, l.From);
                        IfcHalfSpaceSolid hssBevel = new IfcHalfSpaceSolid(exa.Database, plBevel, agreeWithNormal, entityIds);
                        DA.SetData(1, new GH_IFCHalfSpacedSolid(hssBevel));
                    }
                }
                setData(belvaFenPriority.Instance.Database, entityIds);
            }
            else
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Plane invalid");
        }
        public override Guid ComponentGuid => new Guid("bee91994-d4cb-4dde-9e0f-519a40dd81f1");
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.IFC_HALFSPACESOLID;
    }
}
