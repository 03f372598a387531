/*
 * Builds IFC half-space solids for weld preparation against an extruded area solid. The solid
 * supplies its database, tolerance and a reference plane derived from its position and depth. Each
 * input plane is pushed along its normal by a distance to give a heel plane. When a depth and an
 * angle are both given, a bevel plane is also made: it passes through the line where the heel
 * plane meets the offset reference plane, rotated by the angle about that line. All new entity
 * indices go into one list that is passed to setData.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCWeldPrepB : ggGHComp
    {
        public ggCreateIFCWeldPrepB() : base("Create IFC Weld Prep B", "IFC Weld Prep B", "Create IFCHalfSpaceSolid for each one prepped side plate preparation for a single sided prepped plate butt welds", belvaFenPriority.ASSEMBLY, ggRhinoIFC.TOPIC_COMPOSITIONTOOLS)
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcExtrudedAreaSolid", "ExArSo", "IfcExtrudedAreaSolid to create half space solid from", GH_ParamAccess.item);
            // Takes a list of planes, and each one gives its own heel solid.
            pManager.AddPlaneParameter("Plane", "P", "Plane defining the closest face to be returned", GH_ParamAccess.list);
            pManager.AddBooleanParameter("AgreeWithNormal", "ANor", "Flag indicating whether returned plane normal agrees with face normal to which the results will apply", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("Distance", "D", "Distance", GH_ParamAccess.item);
            pManager.AddNumberParameter("Depth", "D", "Depth", GH_ParamAccess.item);
            pManager.AddNumberParameter("Depth", "D", "Depth of heel plane", GH_ParamAccess.item);
            pManager.AddNumberParameter("Distance", "D", "Distance of heel plane", GH_ParamAccess.item);
            pManager.AddNumberParameter("Angle", "A", "Angle of heel plane", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcGeometricSet", "IGS", "List of IFCHalfSpaceSolids corresponding to provided planes", GH_ParamAccess.list);
            pManager.AddGeometryParameter("IfcGeometricSet", "IGS", "IFCHalfSpaceSolid for the heel plane.  Boolean difference with Bottom GeSo of the relevant base plate using IfcBooleanClippingResult to implement rebates", GH_ParamAccess.list);
            pManager.AddGeometryParameter("IfcGeometricSet", "IGS", "IFCHalfSpaceSolid for the bevel plane.  Boolean difference with Top GeSo of the relevant base plate using IfcBooleanClippingResult to implement rebates. Will not be created if angle is ignored", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCExtrudedAreaSolid ghExa = null;
            // The extruded solid is required. Without it there is no output.
            if (!DA.GetData(0, ref ghExa))
                return;
            IfcExtrudedAreaSolid exa = ghExa.Value as IfcExtrudedAreaSolid;
            List<Plane> planes = new List<Plane>();
            if (DA.GetDataList(1, planes))
            {
                // If the solid has no position, the reference plane falls back to WorldXY.
                Plane plExtrude = exa.Position == null ? Plane.WorldXY : exa.Position.Plane();
                bool flip = true;
                DA.GetData(2, ref flip);
                // When flip is true, which is the default, the reference moves to the far end of
                // the extrusion and its Y axis is negated, so its normal reverses. For example,
                // with depth 100 at the WorldXY origin, the origin becomes (0,0,100) and the
                // normal becomes (0,0,-1).
                if (flip)
                    plExtrude = new Plane(plExtrude.Origin + plExtrude.ZAxis * exa.Depth, plExtrude.XAxis, -plExtrude.YAxis);

                double d = 0;
                // The heel distance is required. If it is missing, nothing is output.
                if (!DA.GetData(3, ref d))
                    return;

                List<int> entityIds = new List<int>();
                List<GH_IFCHalfSpacedSolid> headfSpaceSolids = new List<GH_IFCHalfSpacedSolid>();
                List<GH_IFCHalfSpacedSolid> bevelHalfSpaceSolids = new List<GH_IFCHalfSpacedSolid>();

                double tol = exa.Database.Tolerance;
                double depth = 0, a = 0;
                // Inputs 5 and 6 (the heel plane's depth and distance) are never read.
                DA.GetData(4, ref depth);
                // Both values stay 0 when not connected, and that turns off every bevel.
                DA.GetData(7, ref a);
                // The reference plane is pushed by the depth along its current normal, once for
                // all planes.
                if (depth > tol && Math.Abs(a) > tol)
                    plExtrude = new Plane(plExtrude.Origin + plExtrude.ZAxis * depth, plExtrude.XAxis, plExtrude.YAxis);

                foreach (Plane p in planes)
                {
                    // The heel plane moves d along the input plane's own normal and keeps its
                    // axes.
                    Plane heelPlane = new Plane(p.Origin + p.ZAxis * d, p.XAxis, p.YAxis);
                    // Each heel solid is made with the agreement flag set to true.
                    IfcHalfSpaceSolid hssHeel = new IfcHalfSpaceSolid(exa.Database, heelPlane, true, entityIds);
                    headfSpaceSolids.Add(new GH_IFCHalfSpacedSolid(hssHeel));

                    if (depth > tol && Math.Abs(a) > tol)
                    {
                        Line l = Line.Unset;
                        // If the two planes are parallel there is no intersection line, so that
                        // plane gets no bevel. The bevel list can then be shorter than the heel
                        // list.
                        if (Rhino.Geometry.Intersect.Intersection.PlanePlane(plExtrude, heelPlane, out l))
                        {
                            Plane bevelPlane = new Plane(l.From, heelPlane.XAxis, heelPlane.YAxis);
                            // The bevel rotates a radians about the intersection line's direction,
                            // pivoting at its start point.
                            bevelPlane.Rotate(a, l.To - l.From, l.From);
                            IfcHalfSpaceSolid hssBevel = new IfcHalfSpaceSolid(exa.Database, bevelPlane, true, entityIds);
                            bevelHalfSpaceSolids.Add(new GH_IFCHalfSpacedSolid(hssBevel));
                        }
                    }
                }
                // Heel solids go to output 0 and bevel solids to output 1.
                DA.SetDataList(0, headfSpaceSolids);
                DA.SetDataList(1, bevelHalfSpaceSolids);
                setData(belvaFenPriority.Instance.Database, entityIds);
            }
        }
        public override Guid ComponentGuid => new Guid("ac31d602-58ba-457d-938a-d3c1893c3c2c");
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.IFC_HALFSPACESOLID;
    }
}
