/*
 * Three Grasshopper components turn an IFC profile, a directrix curve and a fixed reference vector
 * into IFC solids built in the shared `belvaFenPriority.Instance.Database`. Each `SolveInstance`
 * runs on the thread `Invoke` targets, rejects low schema releases, reads its inputs by index,
 * converts the directrix and vector into IFC entities, and builds an
 * `IfcFixedReferenceSweptAreaSolid`. Every constructor appends the ids of the entities it creates
 * to one `ids` list, which is then passed with the database to `setData`. The visible component
 * can instead build an extrusion for a two-point polyline, or delegate longer polylines to
 * `IfcSolidModel`, when Simplify is on. One hidden variant also applies optional start and end
 * parameters to the solid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Component to create a <see cref="IfcFixedReferenceSweptAreaSolid"/> from a <see cref="IfcProfileDef"/>, <see cref="Curve"/> and <see cref="Vector3d"/>.
    /// </summary>
    public class ggCreateIFCFixedReferenceSweptAreaSolid : ggGHComp
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ggCreateIFCFixedReferenceSweptAreaSolid"/> class.
        /// </summary>
        public ggCreateIFCFixedReferenceSweptAreaSolid() : base("ggCreateIFCFixedReferenceSweptAreaSolid", "FixedRefSweptAreaSolid", "Creates a IfcFixedReferenceSweptAreaSolid", CategoryName.Name(), SubCategoryName.Cat3()) { }
        ///<summary>Gets the exposure level of the component.</summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }

        /// <summary>
        /// Registers the input parameters.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // SolveInstance reads these inputs by position (0 to 3), so changing their order
            // changes which data each `GetData` call receives. The profile is declared as a
            // geometry input but read as a `GH_IFCProfileDef`.
            pManager.AddGeometryParameter("ProfileDef", "PD", "IfcProfileDef", GH_ParamAccess.item);
            pManager.AddCurveParameter("Directrix", "DC", "Directrix", GH_ParamAccess.item);
            pManager.AddVectorParameter("FixedReference", "FR", "Fixed Reference Vector which is perpendicular to Position", GH_ParamAccess.item);
            // With the default of false, an unconnected Simplify input always leads to the general
            // swept solid branch.
            pManager.AddBooleanParameter("Simplify", "S", "Simplify output", GH_ParamAccess.item, false);
        }

        /// <summary>
        /// Registers the output parameters.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The goo written to this single output depends on the branch taken:
            // `GH_IFCExtrudedAreaSolid`, the result of
            // `GH_IFCGeometricRepresentationItem.makeGoo`, or `GH_IFCSweptAreaSolid`.
            pManager.AddGeometryParameter("FixedReferenceSweptAreaSolid", "FRSAS", "IfcFixedReferenceSweptAreaSolid", GH_ParamAccess.item);
        }

        /// <summary>
        /// Solves the instance.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // When `InvokeRequired` is true, the method re-runs itself through `Invoke` with the
            // same `DA`, and all real work happens in the else branch.
            if (InvokeRequired)
                Invoke(new Action<IGH_DataAccess>(SolveInstance), new object[] { DA });
            else
            {
                base.SolveInstance(DA);
                // The release is taken from the shared database, not from the profile's database.
                // Any release whose enum value is below 3 stops the solve before any input is
                // read.
                ReleaseVersion schema = belvaFenPriority.Instance.Database.mRelease;
                if ((int)schema < 3)
                {
                    // Returning here leaves the output empty for this iteration.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IFC Version must be IFC2x3 or greater"); return;
                }
                GH_IFCProfileDef profile = null;
                // If no profile arrives, nothing further is read and no output is set.
                if (DA.GetData(0, ref profile))
                {
                    Curve directrix = null;
                    // `Unset` is only replaced if `GetData` for index 2 succeeds.
                    Vector3d fixedref = Vector3d.Unset;
                    // Because of `&&`, the fixed reference is read only after a directrix has been
                    // obtained. Both are required to produce any output.
                    if (DA.GetData(1, ref directrix) && DA.GetData(2, ref fixedref))
                    {
                        // Each IFC constructor below adds the ids of the entities it creates to
                        // this list, so the same list instance must be passed to all of them and
                        // then to `setData`.
                        List<int> ids = new List<int>();
                        // The conversion calls work on a copy, so anything they do to the curve
                        // stays off the curve Grasshopper passed in.
                        Curve directrix2 = directrix.DuplicateCurve();
                        // The profile's database supplies the tolerances below, while the new
                        // entities are created in the singleton database.
                        IfcProfileDef ipd = (profile as GH_IFCProfileDef).Value as IfcProfileDef;
                        double tol = ipd.Database.Tolerance;
                        double atol = ipd.Database.ToleranceAngleRadians;
                        IfcFixedReferenceSweptAreaSolid frsas;
                        bool simplify = false;
                        // Simplify is optional; if it cannot be read, the value stays false.
                        DA.GetData(3, ref simplify);
                        Polyline pline;
                        // `TryGetPolyline` runs before `simplify` is checked. Curves that are not
                        // polylines, or any curve when Simplify is false, go to the swept solid
                        // branch.
                        if (directrix2.TryGetPolyline(out pline) && simplify)
                        {
                            // Two points mean a single straight segment, which becomes a plain
                            // extrusion instead of a sweep.
                            if (pline.Count == 2)
                            {
                                // Both the extrusion axis and the depth come from this vector. For
                                // example, points (0,0,0) and (0,0,5) give (0,0,5) and a depth of
                                // 5.
                                Vector3d direction = (pline[1] - pline[0]);
                                // wdir is perpendicular to both the reference and the path. For
                                // example, a fixed reference (1,0,0) and a direction (0,0,5) give
                                // wdir (0,5,0) and refDir (25,0,0).
                                Vector3d wdir = Vector3d.CrossProduct(direction, fixedref);
                                // This second cross product makes `refDir` perpendicular to the
                                // segment while keeping it in the plane of the segment and the
                                // fixed reference.
                                Vector3d refDir = Vector3d.CrossProduct(wdir, direction);
                                // The plane takes `refDir` as its X axis and `wdir` as its Y axis,
                                // so its normal is their cross product. In the example above,
                                // (25,0,0) × (0,5,0) = (0,0,125), which lies along the segment, so
                                // the profile sits across the path.
                                Plane placement = new Plane(pline[0], refDir, wdir);
                                // The extrusion depth equals the segment length, and the new
                                // entity ids go into `ids`.
                                IfcExtrudedAreaSolid ies = new IfcExtrudedAreaSolid(ipd, placement, direction.Length, ids);
                                // `setData` receives the ids gathered by the extrusion
                                // constructor.
                                setData(belvaFenPriority.Instance.Database, ids);
                                DA.SetData(0, new GH_IFCExtrudedAreaSolid(ies));
                            }
                            else
                            {
                                // For longer polylines the library decides what to build and
                                // returns a general representation item, so the output wrapper is
                                // made with makeGoo instead of a swept-solid type.
                                IfcGeometricRepresentationItem igri = IfcSolidModel.ConvertPolylineAlongPath(ipd, pline, fixedref, tol);
                                // For this branch, the output is set before `setData` is called.
                                DA.SetData(0, GH_IFCGeometricRepresentationItem.makeGoo(igri));
                                // This overload takes the representation item itself instead of
                                // the database and the `ids` list.
                                setData(igri);
                            }
                            // Returning here skips the shared `setData`/`SetData` at the end,
                            // which rely on `frsas`. That variable is only assigned in the else
                            // branch.
                            return;
                        }
                        else
                        {
                            // The directrix is converted with both database tolerances and the
                            // angle tolerance. Each IFC curve entity created is added to `ids`.
                            IfcBoundedCurve tcurve = IfcBoundedCurve.convertToIFCCurve(belvaFenPriority.Instance.Database, directrix2, new IfcRepresentationItem.ConvertCurveOptions(tol, belvaFenPriority.Instance.Database.Tolerance, atol), ids);
                            // The fixed reference becomes an `IfcDirection` in the singleton
                            // database.
                            IfcDirection dir = new IfcDirection(belvaFenPriority.Instance.Database, fixedref, ids);
                            frsas = new IfcFixedReferenceSweptAreaSolid(ipd, tcurve, dir, ids);
                        }
                        // Only the else branch reaches this point, so `frsas` is always assigned
                        // here.
                        setData(belvaFenPriority.Instance.Database, ids);
                        DA.SetData(0, new GH_IFCSweptAreaSolid(frsas));
                    }
                }
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("3ae3a498-986f-4d8f-8e77-b395a73a2089"); } }

        /// <summary>
        /// Gets the icon.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.FixedReferenceSweptAreaSolid; } }
    }
    /// <summary>
    /// Obsolete component to create a <see cref="IfcFixedReferenceSweptAreaSolid"/> from a <see cref="IfcProfileDef"/>, <see cref="Rhino.Geometry.Curve"/> and <see cref="Vector3d"/>.
    /// </summary>
    public class ggCreateIFCFixedReferenceSweptAreaSolid2_OBSOLETE : ggGHComp
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ggCreateIFCFixedReferenceSweptAreaSolid2_OBSOLETE"/> class.
        /// </summary>
        public ggCreateIFCFixedReferenceSweptAreaSolid2_OBSOLETE() : base("ggCreateIFCFixedReferenceSweptAreaSolid2", "FixedRefSweptAreaSolid2", "Creates a IfcFixedReferenceSweptAreaSolid", CategoryName.Name(), SubCategoryName.Cat3()) { }

        ///<summary>Gets the exposure level of the component.</summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden | GH_Exposure.obscure; } }

        /// <summary>
        /// Registers the input parameters.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Inputs 2 and 3 are marked optional below, while the fixed reference sits at index 4.
            // SolveInstance relies on these positions.
            pManager.AddGeometryParameter("ProfileDef", "P", "IfcProfileDef", GH_ParamAccess.item);
            pManager.AddCurveParameter("Directrix", "DC", "Directrix", GH_ParamAccess.item);
            pManager.AddNumberParameter("StartParam", "S", "Start Parameter", GH_ParamAccess.item);
            pManager.AddNumberParameter("EndParam", "E", "End Parameter", GH_ParamAccess.item);
            pManager.AddVectorParameter("FixedReference", "FR", "Fixed Reference Vector which is perpendicular to Position", GH_ParamAccess.item);
            pManager[2].Optional = pManager[3].Optional = true;
        }

        /// <summary>
        /// Registers the output parameters.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("FixedReferenceSweptAreaSolid", "FRSAS", "IfcFixedReferenceSweptAreaSolid", GH_ParamAccess.item);
        }

        /// <summary>
        /// Solves the instance.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (InvokeRequired)
                Invoke(new Action<IGH_DataAccess>(SolveInstance), new object[] { DA });
            else
            {
                base.SolveInstance(DA);
                ReleaseVersion schema = belvaFenPriority.Instance.Database.mRelease;
                if ((int)schema < 3)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IFC Version must be IFC2x3 or greater"); return;
                }
                GH_IFCProfileDef profile = null;
                GH_Curve directrix=null;
                Vector3d fixedref = Vector3d.Unset;
                // Profile, directrix and fixed reference are all required. If any is missing, no
                // solid is built and no output is set.
                if (DA.GetData(0, ref profile) && DA.GetData(1, ref directrix) && DA.GetData(4, ref fixedref))
                {
                    List<int> ids = new List<int>();
                    // The directrix arrives as `GH_Curve`, so its `Value` is duplicated before
                    // conversion.
                    Curve directrix2 = directrix.Value.DuplicateCurve();
                    IfcProfileDef ipd = (profile as GH_IFCProfileDef).Value as IfcProfileDef;
                    double tol = ipd.Database.Tolerance;
                    double atol = ipd.Database.ToleranceAngleRadians;
                    // The conversion is the same as in the visible component, but there is no
                    // polyline shortcut: every curve becomes an IFC bounded curve.
                    IfcBoundedCurve tcurve = IfcBoundedCurve.convertToIFCCurve(belvaFenPriority.Instance.Database, directrix2, new IfcRepresentationItem.ConvertCurveOptions(tol, belvaFenPriority.Instance.Database.Tolerance, atol), ids);
                    IfcDirection dir = new IfcDirection(belvaFenPriority.Instance.Database, fixedref, ids);
                    IfcFixedReferenceSweptAreaSolid frsas = new IfcFixedReferenceSweptAreaSolid(ipd, tcurve, dir, ids);
                    // `setData` runs before the start and end parameters are assigned. The
                    // assignments below change the existing `frsas` object and create no new ids.
                    setData(belvaFenPriority.Instance.Database, ids);
                    // One variable serves both optional reads.
                    double parameter = 0;
                    // StartParam is only assigned when input 2 supplies a value.
                    if (DA.GetData(2, ref parameter))
                        frsas.StartParam = parameter;
                    if (DA.GetData(3, ref parameter))
                    {
                        frsas.EndParam = parameter;
                        // If only an end parameter is given, a NaN start is replaced by 0. For
                        // example, End 10 alone yields Start 0 and End 10, while Start 2 with End
                        // 10 keeps 2.
                        if (double.IsNaN(frsas.StartParam))
                            frsas.StartParam = 0;
                    }
                    // The output is written only after both optional parameters have been applied.
                    DA.SetData(0, new GH_IFCSweptAreaSolid(frsas));
                }
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("172f4355-493a-46d4-9e26-c0dd551a1495"); } }

        /// <summary>
        /// Gets the icon.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.FixedReferenceSweptAreaSolid; } }
    }

    /// <summary>
    /// Obsolete component to create a <see cref="IfcFixedReferenceSweptAreaSolid"/> from a <see cref="IfcProfileDef"/>, <see cref="Rhino.Geometry.Curve"/>, <see cref="Vector3d"/> and optional <see cref="Rhino.Geometry.Plane"/>.
    /// </summary>
    public class ggCreateIFCFixedReferenceSweptAreaSolid_OBSOLETE : ggGHComp
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ggCreateIFCFixedReferenceSweptAreaSolid_OBSOLETE"/> class.
        /// </summary>
        public ggCreateIFCFixedReferenceSweptAreaSolid_OBSOLETE() : base("ggCreateIFCFixedReferenceSweptAreaSolid", "FixedRefSweptAreaSolid", "Creates a IfcFixedReferenceSweptAreaSolid", CategoryName.Name(), SubCategoryName.Cat3()) { }

        ///<summary>Gets the exposure level of the component.</summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden | GH_Exposure.obscure; } }

        /// <summary>
        /// Registers the input parameters.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Inputs are read by position in SolveInstance: profile at 0, directrix at 1, fixed
            // reference at 2.
            int i = pManager.AddGeometryParameter("ProfileDef", "P", "IfcProfileDef", GH_ParamAccess.item);
            i = pManager.AddCurveParameter("Directrix", "DC", "Directrix", GH_ParamAccess.item);
            pManager.AddVectorParameter("FixedReference", "FR", "Fixed Reference Vector which is perpendicular to Position", GH_ParamAccess.item);
            // The Position input defaults to `WorldXY` and is marked optional on the next line.
            pManager.AddPlaneParameter("Position", "Pos", "Optional position placement", GH_ParamAccess.item, Plane.WorldXY);
            pManager[3].Optional = true;
        }

        /// <summary>
        /// Registers the output parameters.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("FixedReferenceSweptAreaSolid", "FRSAS", "IfcFixedReferenceSweptAreaSolid", GH_ParamAccess.item);
        }

        /// <summary>
        /// Solves the instance.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (InvokeRequired)
                Invoke(new Action<IGH_DataAccess>(SolveInstance), new object[] { DA });
            else
            {
                base.SolveInstance(DA);
                ReleaseVersion schema = belvaFenPriority.Instance.Database.mRelease;
                if ((int)schema < 3)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IFC Version must be IFC2x3 or greater"); return;
                }
                GH_IFCProfileDef profile = null;
                // Profile, directrix and fixed reference are checked in nested steps. A failure at
                // any level leaves the output unset without a message from this method.
                if (DA.GetData(0, ref profile))
                {
                    GH_Curve directrix=null;
                    Vector3d fixedref = Vector3d.Unset;
                    if (DA.GetData(1, ref directrix))
                    {
                        if (DA.GetData(2, ref fixedref))
                        {
                            List<int> ids = new List<int>();
                            Curve directrix2 = directrix.Value.DuplicateCurve();
                            IfcProfileDef ipd = (profile as GH_IFCProfileDef).Value as IfcProfileDef;
                            double tol = ipd.Database.Tolerance;
                            double atol = ipd.Database.ToleranceAngleRadians;
                            // The build matches the other variants: convert the curve, make the
                            // direction, build the solid, then register `ids`.
                            IfcBoundedCurve tcurve = IfcBoundedCurve.convertToIFCCurve(belvaFenPriority.Instance.Database, directrix2, new IfcRepresentationItem.ConvertCurveOptions(tol, belvaFenPriority.Instance.Database.Tolerance, atol), ids);
                            IfcDirection dir = new IfcDirection(belvaFenPriority.Instance.Database, fixedref, ids);
                            IfcFixedReferenceSweptAreaSolid frsas = new IfcFixedReferenceSweptAreaSolid(ipd, tcurve, dir, ids);
                            // `setData` is called before the output is written, using the ids
                            // gathered by the three constructors above.
                            setData(belvaFenPriority.Instance.Database, ids);
                            DA.SetData(0, new GH_IFCSweptAreaSolid(frsas));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("e56dc6e5-9084-4e38-bddc-dc3778366c9f"); } }

        /// <summary>
        /// Gets the icon.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.FixedReferenceSweptAreaSolid; } }
    }
}
