/*
 * Grasshopper components that each build one IFC curve entity, or a point on a curve, from IFC
 * geometry and numbers wired into them. Each SolveInstance follows the same path. It calls
 * base.SolveInstance first and then reads the inputs in order, ending the solve without output as
 * soon as one is missing. The new entity then goes to setData, either alone or as its database
 * plus the StepIds of the entities made, and is finally wrapped in a Grasshopper goo type on
 * output 0. Inputs are registered as generic geometry parameters, so their types are only checked
 * when SolveInstance reads them.
 */
using System;
using System.Collections.Generic;

using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    using GH = Grasshopper;

    /// <summary>
    /// Grasshopper node that places an IfcPointOnCurve on an existing bounded curve given directly,
    /// or on the curve (bounded or not) of an edge curve.
    /// </summary>
    public class ggCreateIFCPointOnCurve : ggGHComp
    {
        public ggCreateIFCPointOnCurve()
          : base("bi64INJruWyCebmgsKGJDC", "PointOnCurve", "bi64INJruWyCebmgsKGJDC", ggCategoryName.IFC, ggSubCategoryName.Curve)
        { }

        /// <summary>
        /// Primary puts this component in the first toolbar section of its subcategory, while the
        /// other curve components here use secondary or hidden.
        /// </summary>
        public override GH.Kernel.GH_Exposure Exposure
        {
            get { return GH.Kernel.GH_Exposure.primary; }
        }

        protected override void RegisterInputParams(GH.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Curve", "C", "Curve", GH.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter("Distance Along", "D", "Distance Along", GH.Kernel.GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Point", "Pt", "Point", GH.Kernel.GH_ParamAccess.item);
        }
        /// <summary>
        /// Input 0 may hold either a bounded curve or an edge curve; the two goo types are tried in
        /// that order, and anything else stops the solve with an error before the distance is read.
        /// </summary>
        protected override void SolveInstance(GH.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH.Kernel.Types.IGH_Goo goo = null;
            if (!DA.GetData(0, ref goo))
                return;
            IfcCurve crv = null;
            // The as-casts give null instead of throwing, which is what lets the edge-curve branch
            // run as the fallback.
            GH_IFCBoundedCurve gh_IfcCrv = goo as GH_IFCBoundedCurve;
            if (gh_IfcCrv == null)
            {
                GH_IFCEdgeCurve edg = goo as GH_IFCEdgeCurve;
                if(edg == null)
                {
                    AddRuntimeMessage(GH.Kernel.GH_RuntimeMessageLevel.Error, "Invalid Curve Input");
                    return;
                }
                // The edge's own curve is taken, bounded or not (a line or circle), as the point's
                // basis curve.
                crv = ((IfcEdgeCurve)(edg.Value)).EdgeGeometry;
            }
            else
                crv = (IfcBoundedCurve)gh_IfcCrv.Value;
            // A missing distance ends the solve without output, even after a valid curve was
            // found.
            GH.Kernel.Types.GH_Number number = null;
            if (!DA.GetData(1, ref number))
                return;

            // The distance goes into IfcPointOnCurve unchanged as its second argument, and nothing
            // here checks its range, so a negative value reaches the constructor as given.
            IfcPointOnCurve point = new IfcPointOnCurve(crv, number.Value);
            setData(point);
            DA.SetData(0, new GH_IFCPoint(point));
        }

        /// <summary>
        /// Grasshopper identifies the component by this Guid when it loads saved definitions, so
        /// changing it breaks existing files that use the component.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("AE748AB0-1A51-4C00-80D5-5C9C75274579"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.point_on_curve;
            }
        }
    }
    /// <summary>
    /// Builds an IfcCircle from an axis placement and a radius, and outputs it as a GH_IFCCurve
    /// rather than a GH_IFCBoundedCurve.
    /// </summary>
    public class ggCreateIFCCircle : ggGHComp
    {
        public ggCreateIFCCircle()
          : base( "N0xGIDr7kiEeIwj22jdjDK", "Circle", "N0xGIDr7kiEeIwj22jdjDK", ggCategoryName.IFC, ggSubCategoryName.Curve)
        { }

        public override GH.Kernel.GH_Exposure Exposure
        {
            get { return GH.Kernel.GH_Exposure.secondary; }
        }

        protected override void RegisterInputParams(GH.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Placement", "P", "Placement", GH.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter("Radius", "R", "Radius", GH.Kernel.GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Circle", "C", "Circle", GH.Kernel.GH_ParamAccess.item);
        }
        protected override void SolveInstance(GH.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCAxis2Placement goo = null;
            if (!DA.GetData(0, ref goo))
                return;
            // The radius is read as a plain double with no range check here, so zero or a negative
            // value is passed to IfcCircle as given.
            double radius = 0;
            if (!DA.GetData(1, ref radius))
                return;

            IfcCircle circ = new IfcCircle(goo.IfcAxis2Placement, radius);
            GH_IFCCurve gh_curve = new GH_IFCCurve(circ);
            // Only the circle itself goes to setData, unlike the Line component, which hands over
            // the StepIds of each entity it creates.
            setData(circ);
            DA.SetData(0, gh_curve);
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("BEF2DE6B-540D-4774-B1B9-8E06B80B4F9C"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.circle;
            }
        }
    }
    /// <summary>
    /// Builds an IfcClothoid from an axis placement and a parameter factor, allowed only when the
    /// placement's database release is IFC4X3 or later.
    /// </summary>
    public class ggCreateIFCClothoid : ggGHComp
    {
        public ggCreateIFCClothoid()
          : base("a0WX_BDS3CSpa1PjbsesDC", "Clothoid", "a0WX_BDS3CSpa1PjbsesDC", ggCategoryName.IFC, ggSubCategoryName.Curve)
        { }

        public override GH.Kernel.GH_Exposure Exposure
        {
            get { return GH.Kernel.GH_Exposure.secondary; }
        }

        protected override void RegisterInputParams(GH.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Placement", "P", "Placement", GH.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter("ParameterFactor", "PF", "ParameterFactor", GH.Kernel.GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Clothoid", "C", "Clothoid", GH.Kernel.GH_ParamAccess.item);
        }
        protected override void SolveInstance(GH.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCAxis2Placement goo = null;
            // The placement is read before the factor, so the release check runs even while the
            // factor is still unconnected.
            if (!DA.GetData(0, ref goo))
                return;
            // Releases are compared by their enum integer values, so this relies on the
            // ReleaseVersion members being ordered from oldest to newest; a placement from any
            // earlier release stops the solve with an error.
            if ((int)goo.IfcAxis2Placement.Database.Release < (int)ReleaseVersion.IFC4X3)
            {
                AddRuntimeMessage(GH.Kernel.GH_RuntimeMessageLevel.Error, "Clothoid Supported in IFC4 and above only");
                return;
            }
            double pf = 0;
            if (!DA.GetData(1, ref pf))
                return;

            // The factor goes into IfcClothoid unchanged, with no check for zero or sign here.
            IfcClothoid clot = new IfcClothoid(goo.IfcAxis2Placement, pf);
            GH_IFCCurve gh_curve = new GH_IFCCurve(clot);
            setData(clot);
            DA.SetData(0, gh_curve);
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("D637B5B5-22C9-46CD-94D0-2DB4DC2DC06E"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.circle;
            }
        }
    }
    /// <summary>
    /// Builds an IfcLine from a point and a direction, creating the IfcVector that the line needs
    /// along the way.
    /// </summary>
    public class ggCreateIFCLine : ggGHComp
    {
        public ggCreateIFCLine()
          : base("ID PreSelect MakeRule", "Line", "Make Line", ggCategoryName.IFC, ggSubCategoryName.Curve)
        { }

        public override GH.Kernel.GH_Exposure Exposure
        {
            get { return GH.Kernel.GH_Exposure.secondary; }
        }

        protected override void RegisterInputParams(GH.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Point", "Pt", "Point", GH.Kernel.GH_ParamAccess.item);
            pManager.AddGeometryParameter("Direction", "Dir", "Direction", GH.Kernel.GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Line", "C", "Line", GH.Kernel.GH_ParamAccess.item);
        }
        protected override void SolveInstance(GH.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCPoint pt = null;
            GH_IFCDirection dir = null;
            if (!DA.GetData(0, ref pt))
                return;
            if (!DA.GetData(1, ref dir))
                return;
            // The StepIds of both new entities are collected in creation order, vector first and
            // then line, and the pair goes to setData with the line's database instead of the line
            // alone.
            List<int> ids = new List<int>();
            // The magnitude is fixed at 1, so the input sets only the direction and never the
            // vector's length; as also turns a value that is not an IfcDirection into null rather
            // than throwing.
            IfcVector iv = new IfcVector(dir.Value as IfcDirection, 1);
            ids.Add(iv.StepId);
            IfcLine line = new IfcLine(pt.Value as IfcCartesianPoint, iv);
            ids.Add(line.StepId);
            GH_IFCCurve gh_curve = new GH_IFCCurve(line);
            setData(line.Database, ids);
            DA.SetData(0, gh_curve);
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("BB5B905B-70E2-45BE-8E0C-38E6B501A0D0"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.circle;
            }
        }
    }
    /// <summary>
    /// Older two-point line, hidden from the toolbar; it builds a two-point IfcPolyline and outputs
    /// it as a bounded curve, so the PointOnCurve component's curve input accepts its result.
    /// </summary>
    public class ggCreateIFCLine_OBSOLETE : ggGHComp
    { 
        public ggCreateIFCLine_OBSOLETE()
          : base("8OrSP9B_PwcOzfM3EA4oHp", "Line", "8OrSP9B_PwcOzfM3EA4oHp", ggCategoryName.IFC, ggSubCategoryName.Curve)
        { }

        public override GH.Kernel.GH_Exposure Exposure
        {
            // Hidden keeps the component out of the toolbar while Grasshopper can still load saved
            // definitions that contain it, which is why its Guid must stay.
            get { return GH.Kernel.GH_Exposure.hidden; }
        }

        protected override void RegisterInputParams(GH.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Start Point", "Pt1", "Start Point", GH.Kernel.GH_ParamAccess.item);
            pManager.AddGeometryParameter("Terminating Point", "Pt2", "Terminating Point", GH.Kernel.GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Line", "L", "Line", GH.Kernel.GH_ParamAccess.item);
        }
        protected override void SolveInstance(GH.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCPoint pt1 = null, pt2 = null;
            if(!DA.GetData(0, ref pt1))
                return;
            if (!DA.GetData(1, ref pt2))
                return;
            // Direct casts are used here, so point goo holding anything other than an
            // IfcCartesianPoint throws an InvalidCastException instead of reaching the constructor
            // as null.
            IfcPolyline plyl = new IfcPolyline((IfcCartesianPoint)pt1.Value, (IfcCartesianPoint)pt2.Value);
            GH_IFCBoundedCurve gh_line = new GH_IFCBoundedCurve(plyl);
            setData(plyl);
            DA.SetData(0, gh_line);
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("A020AA32-B3F2-4E98-9272-240CD36DA6E9"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.circle;
            }
        }
    }
}
