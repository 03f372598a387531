/*
 * Three Grasshopper components that build IFC swept solids in the database held by
 * belvaFenPriority.Instance. The two swept disk components share the same steps. They read a curve
 * and an outer radius, reject a radius below the database tolerance, and set an unusable inner
 * radius to NaN. They then either wrap an existing IFC bounded curve or convert a Rhino curve into
 * the database, collecting style ids that are passed to setData. ggCreateIFCSweptDiskSolid also
 * accepts optional start and end parameters, while ggCreateIFCSweptArea sweeps an IFC profile
 * along a Rhino curve lying on a given IFC surface.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.DocObjects;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCSweptDiskSolid : ggGHComp
    {
        public ggCreateIFCSweptDiskSolid() : base("Create Swept Disk Solid", "FullSDS", "Full version of Create Swept Disk Solid, provided here momentarily for backwards compatibility\nCurve basis, midpoint, nearest point, boundingBox, grip, centroid\n minimal parameters", MethodBase.GetCurrentMethod().DeclaringType.Namespace, MethodBase.GetCurrentMethod().DeclaringType.Assembly.GetName().Name.ToLower() + ".gha") {  }
        /// <summary>
        /// Tertiary exposure shows this component in the toolbar, unlike the two hidden components
        /// that follow.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "Geometry", "Rhino Curve geometrym either Polyline or NURBS (nested curves not currently supported) or IfcCurve", GH_ParamAccess.item);
            pManager.AddNumberParameter("Radius", "Radius", "Radius of circular profile", GH_ParamAccess.item);
            pManager.AddNumberParameter("Inner Radius", "Inner Radius", "Optional: Radius of inner circular profile, value must be smaller than outer", GH_ParamAccess.item);
            pManager.AddNumberParameter("Start Parameter", "Domain From", "Optional: Optionally specify start parameter of curve", GH_ParamAccess.item);
            pManager.AddNumberParameter("End Parameter", "Domain To", "Optional: Optionally specify end parameter of curve", GH_ParamAccess.item);
            // Inner radius and both curve parameters may be left unconnected; geometry and radius
            // are required, so a missing one ends the solve.
            pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcSType", "IfcSType", "IfcSType, IfcElementarySurface type", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_Goo goo = null;
            if (DA.GetData<IGH_Goo>(0, ref goo) == false)
                return;
            DatabaseIfc m = belvaFenPriority.Instance.Database;
            // innerRadius starts as NaN, which both construction branches below treat as having no
            // inner radius.
            double radius = 0, innerRadius = double.NaN;
            if (DA.GetData<double>(1, ref radius))
            {
                // Radii below the database tolerance are refused: with a tolerance of 0.001, a
                // radius of 0.0005 stops here with an error.
                if (radius < belvaFenPriority.Instance.Database.Tolerance) {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Radius too small");
                    return;
                }
                // The inner radius becomes NaN when it is unconnected, larger than the outer
                // radius or below tolerance. For radius 10, an inner radius of 12 or 0.0005
                // becomes NaN, while 10 is kept, because only a strictly larger value is rejected.
                if (DA.GetData<double>(2, ref innerRadius) == false || innerRadius > radius || innerRadius < belvaFenPriority.Instance.Database.Tolerance)
                    innerRadius = double.NaN;

                Curve curve = null;
                List<int> styleIds = new List<int>();
                IfcSweptDiskSolid rep = null;
                // An input that already wraps an IFC bounded curve is used directly instead of
                // being converted from Rhino geometry.
                GH_IFCBoundedCurve gc = goo as GH_IFCBoundedCurve;
                if (gc != null)
                {
                    rep = new IfcSweptDiskSolid(gc.Value as IfcBoundedCurve, radius);
                    // Nothing on this branch fills styleIds, so the new solid's own step id is the
                    // only entry passed on to setData.
                    styleIds.Add(rep.StepId);
                    // The wrapping constructor takes no inner radius, so a valid one is assigned
                    // afterwards.
                    if(double.IsNaN(innerRadius) == false)
                        rep.InnerRadius = innerRadius;
                }
                else if (goo.CastTo(out curve))
                    rep = new IfcSweptDiskSolid(belvaFenPriority.Instance.Database, curve, radius, innerRadius, styleIds);
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Geometry: " + goo.ToString() + " is not supported");
                    return;
                }
                // The same variable d receives each optional parameter in turn, and a property is
                // set only when its input has data; otherwise it is left untouched.
                double d = 0;
                if (DA.GetData<double>(3, ref d))
                    rep.StartParam = d;
                if (DA.GetData<double>(4, ref d))
                    rep.EndParam = d;

                // setData runs with the collected style ids before the solid is written to the
                // output.
                setData(belvaFenPriority.Instance.Database, styleIds);
                DA.SetData(0, new GH_IFCSolidModel(rep));
            }
        }
        /// <summary>
        /// This GUID identifies the component in saved definitions, so changing it stops existing
        /// files from finding it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{222edd6f-a185-4134-9f21-0167f76fd060}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vfh;
    }

    public class ggCreateIFCSweptDiskSolid_OBSOLETE : ggGHComp
    {
        public ggCreateIFCSweptDiskSolid_OBSOLETE() : base("Create Swept Disk Solid", "SDS", "Produces a Solid Geometric Representation by sweeping a circular profile along a curve\nCurve basis, midpoint, nearest point, boundingBox, grip, centroid", MethodBase.GetCurrentMethod().DeclaringType.Namespace, MethodBase.GetCurrentMethod().DeclaringType.Assembly.GetName().Name.ToLower() + ".gha") {  }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "Geometry", "Rhino Curve geometrym either Polyline or NURBS (nested curves not currently supported) or IfcCurve", GH_ParamAccess.item);
            pManager.AddNumberParameter("Radius", "Radius", "Radius of circular profile", GH_ParamAccess.item);
            pManager.AddNumberParameter("Inner Radius", "Inner Radius", "Optional: Radius of inner circular profile, value must be smaller than outer", GH_ParamAccess.item);
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcSType", "IfcSType", "IfcSType, IfcElementarySurface type", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_Goo goo = null;
            if (DA.GetData<IGH_Goo>(0, ref goo) == false)
                return;
            DatabaseIfc m = belvaFenPriority.Instance.Database;
            double radius = 0, innerRadius = double.NaN;
            if (DA.GetData<double>(1, ref radius))
            {
                // Here a too-small radius reports an error and skips the else branch, so the solve
                // ends with no output.
                if (radius < belvaFenPriority.Instance.Database.Tolerance)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Radius too small");
                else
                {
                    // Uses the same inner radius rule as ggCreateIFCSweptDiskSolid: unconnected,
                    // larger than the radius or below tolerance all give NaN.
                    if (DA.GetData<double>(2, ref innerRadius) == false || innerRadius > radius || innerRadius < belvaFenPriority.Instance.Database.Tolerance)
                        innerRadius = double.NaN;

                    Curve curve = null;
                    List<int> styleIds = new List<int>();
                    IfcSweptDiskSolid rep = null;
                    // Uses the same two construction branches as the component above, but without
                    // start and end parameters.
                    GH_IFCBoundedCurve gc = goo as GH_IFCBoundedCurve;
                    if (gc != null)
                    {
                        rep = new IfcSweptDiskSolid(gc.Value as IfcBoundedCurve, radius);
                        styleIds.Add(rep.StepId);
                        if(double.IsNaN(innerRadius) == false)
                            rep.InnerRadius = innerRadius;
                    } 
                    else if (goo.CastTo(out curve))
                        rep = new IfcSweptDiskSolid(belvaFenPriority.Instance.Database, curve, radius, innerRadius, styleIds);
                    else
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Geometry: " + goo.ToString() + " is not supported");

                    setData(belvaFenPriority.Instance.Database, styleIds);
                    DA.SetData(0, new GH_IFCSolidModel((IfcSolidModel)rep));
                }
            }
        }
        /// <summary>
        /// This GUID identifies the component in saved definitions, so changing it stops existing
        /// files from finding it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{12e6295d-406d-468b-8413-fec2db36e531}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vfh;
    }

    public class ggCreateIFCSweptArea : ggGHComp
    {
        public ggCreateIFCSweptArea() : base("Create Swept Area", "SA", "Produces a Solid Geometric Representation by sweeping a profile, filet radius not currently respected", MethodBase.GetCurrentMethod().DeclaringType.Namespace, MethodBase.GetCurrentMethod().DeclaringType.Assembly.GetName().Name.ToLower() + ".gha") {  }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "Geometry", "Profile to sweep", GH_ParamAccess.item);
            pManager.AddCurveParameter("Curve", "Curve", "Curve to sweep along", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Reference IFC Surface", "IFCSurface", "IfcElementarySurface used as reference for Curve", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Position", "Position", "2D placement of profile", GH_ParamAccess.item, Plane.WorldXY);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcSType", "IfcSType", "IfcSType, IfcElementarySurface type", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProfileDef profileDef = null;
            GH_Curve gc = null;
            GH_IFCSurface gs = null;
            // Profile, curve and reference surface must all be present, otherwise nothing is
            // output; position has a WorldXY default.
            if (DA.GetData<GH_IFCProfileDef>(0, ref profileDef) && DA.GetData<GH_Curve>(1, ref gc) && DA.GetData<GH_IFCSurface>(2, ref gs))
            {
                List<int> styleIds = new List<int>();
                // The sweep path is built from a duplicate of the input curve.
                Curve curve = gc.Value.DuplicateCurve();
                GH_Plane gp = new GH_Plane(Plane.WorldXY);
                if (DA.GetData<GH_Plane>(3, ref gp))
                {
                    // The placement keeps the input plane's axes but moves its origin onto Z = 0,
                    // so an origin at (3, 4, 7) becomes (3, 4, 0).
                    Point3d pt = gp.Value.Origin;
                    Plane p = new Plane(new Point3d(pt.X, pt.Y, 0), gp.Value.XAxis, gp.Value.YAxis);
                    // If the flattened plane is not valid, WorldXY is used instead.
                    gp = new GH_Plane(p.IsValid ? p : Plane.WorldXY);
                }
                IfcProfileDef pd = profileDef.Value as IfcProfileDef;
                // Tolerances are taken from the profile's own database, while the curve is
                // converted into the belvaFenPriority database.
                double tol = pd.Database.Tolerance, angleTol = pd.Database.ToleranceAngleRadians;
                // The curve is converted using the profile database's tolerance for both distance
                // arguments and its angle tolerance. The converted curve, the placement plane and
                // the surface cast to IfcSurface then build an IfcSurfaceCurveSweptAreaSolid, and
                // both calls receive the same styleIds list.
                GH_IFCSweptAreaSolid sa = new GH_IFCSweptAreaSolid(new IfcSurfaceCurveSweptAreaSolid(pd, gp.Value, IfcBoundedCurve.convertToIFCCurve(belvaFenPriority.Instance.Database, curve, new IfcRepresentationItem.ConvertCurveOptions(tol, tol, angleTol), styleIds), (IfcSurface)gs.Value, styleIds));
                setData(belvaFenPriority.Instance.Database, styleIds);
                DA.SetData(0, sa);
            }
        }
        /// <summary>
        /// This GUID identifies the component in saved definitions, so changing it stops existing
        /// files from finding it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{2161685A-ADB0-4B80-B826-5B32810EE1FD}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vft;
    }
}
