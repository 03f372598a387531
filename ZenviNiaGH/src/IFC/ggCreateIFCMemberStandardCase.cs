/*
 * Two Grasshopper components that create an IFC member from a host product, a member type and a
 * path curve. Both first check a polyline path: it becomes a single straight line when every
 * interior vertex lies within the database tolerance of the start-to-end chord. Otherwise the
 * component stops with an error. The path is then sorted into one of three shapes. A straight path
 * uses the Line constructor of IfcMember, an arc found by ArcCalculator.tryGetArc uses the Arc
 * constructor, and any other curve uses the general-curve constructor with ConvertCurveOptions.
 * The first component gives the member a fresh Guid and optional Name and Description. The second
 * copies all identity fields from an element-parameter bundle. Both pass their integer list to
 * setData and output the wrapped member.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;

using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCMemberStandardCase : ggCreateIFCElementGeneric
    {
        public ggCreateIFCMemberStandardCase() : base("Create IfcMemberStandardCase", "IfcMemberStandardCase", "Creates an IfcMemberStandardCase, a building element used to provide support (IfcBeam without conventional loading effects)", ggRhinoIFCPlugin.VERSION, "Entity") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Host", "H", "Host product containing the member", GH_ParamAccess.item);
            pManager.AddGenericParameter("IfcMemberType", "IfcMemberType", "IfcMemberType", GH_ParamAccess.item);
            pManager.AddCurveParameter("Curve", "Curve", "Curve defining geometry. Only to be used with \"Longitudinal\" MemberType", GH_ParamAccess.item);
            pManager.AddVectorParameter("NormalArcVector", "NormalArcVector", "Normal direction to beam when curve is an arc.  Only to be used with \"Longitudinal\" MemberType", GH_ParamAccess.item);
            // The enum's names are used twice: they are listed in the input description and added
            // as named values on the integer input, so users can pick a name. The default integer
            // is 5.
            string[] names = Enum.GetNames(typeof(IfcCardinalPointReference));
            pManager.AddIntegerParameter("IfcCardinalPointReference", "IfcCPR", "IfcCardinalPointReference, defining reference point for beam" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 5);
            ggGHBasic.AddNamedValues((pManager[4] as Param_Integer), names);
            pManager.AddPlaneParameter("ExtrusionPlanes", "ExtrusionPlanes", "List of planes defining path that infill is extruded along", GH_ParamAccess.list);
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            // The optional inputs are NormalArcVector (3), ExtrusionPlanes (5), Name (6) and
            // Description (7). Host, member type and curve are required, and the cardinal point
            // has a default.
            pManager[3].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcMemberStandardCase", "IfcMemberStandardCase", "IfcMemberStandardCase", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct itemLayer = null;
            // The required inputs are nested checks. When any of them is missing, the method ends
            // without a message and without output.
            if (DA.GetData(0, ref itemLayer))
            {
                IfcProduct host = itemLayer.Value as IfcProduct;
                // The tolerances come from the host's database, so the same model units govern
                // both the polyline straightness test and the linear and arc tests further down.
                DatabaseIfc db = host.Database;
                double num = db.Tolerance;
                double num2 = db.ToleranceAngleRadians;

                GH_IFCMemberType typ = null;
                if (DA.GetData(1, ref typ))
                {
                    GH_Curve curv = null;
                    if (DA.GetData(2, ref curv))
                    {
                        // Only PolylineCurve inputs go through this straightness check. Other
                        // curve types go directly to the classification below.
                        PolylineCurve dws = curv.Value as PolylineCurve;
                        if (dws != null)
                        {
                            // The chord runs from the first vertex to the last. The loop skips
                            // both endpoints because they lie on the chord by construction.
                            Line ln = new Line(dws.PointAtStart, dws.PointAtEnd);
                            Polyline pl = null;
                            if (dws.TryGetPolyline(out pl))
                            {
                                bool flag = true;
                                for (int m = 1; m < pl.Count - 1; m++)
                                {
                                    // Passing true limits the closest point to the finite segment.
                                    // A vertex beyond either end is therefore measured against the
                                    // nearer endpoint. Example with tolerance 0.001 and the chord
                                    // from (0,0,0) to (10,0,0): a vertex at (5,0.0005,0) is 0.0005
                                    // away and passes, while a vertex at (5,1,0) is 1 away and
                                    // fails.
                                    Point3d pt = ln.ClosestPoint(pl[m], true);
                                    if (pt.DistanceTo(pl[m]) > num)
                                    {
                                        flag = false;
                                        break;
                                    }
                                }
                                // When all vertices pass, the polyline is replaced by a two-point
                                // LineCurve, so cv.IsLinear below takes the Line branch.
                                if (flag)
                                    curv = new GH_Curve(new LineCurve(ln));
                                else
                                {
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Use ggCreateIFCBeamStandardCase for non-linear categories");
                                    return;
                                }
                            }
                            else
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve failed to convert to polyline");
                                return;
                            }
                        }
                        // Vector3d.Unset stays in place when no normal is connected, and it is
                        // handed to the constructor unchanged.
                        Vector3d v = Vector3d.Unset;
                        DA.GetData(3, ref v);

                        int i = 0;
                        IfcCardinalPointReference profileNormalYAxis = IfcCardinalPointReference.MID;
                        // The integer is cast directly to the enum. The MID value set above is
                        // only what remains when the cast itself does not run.
                        DA.GetData(4, ref i);
                        try { profileNormalYAxis = (IfcCardinalPointReference)i; }
                        catch (Exception) { }
                        List<Plane> pln = new List<Plane>();
                        // With nothing connected, the plane list stays empty and is passed to the
                        // constructor as an empty list.
                        DA.GetDataList(5, pln);
                        Curve cv = curv.Value.DuplicateCurve();
                        List<int> shrs = new List<int>();
                        IfcMember member = null;
                        // The checks run in order: straight first, then arc, then any other curve.
                        // A path that passes the linear test never reaches the arc fit. Only the
                        // start and end points are kept for the Line constructor.
                        if (cv.IsLinear(num))
                        {
                            Line line = new Line(cv.PointAtStart, cv.PointAtEnd);
                            member = new IfcMember(host, (IfcMemberType)typ.Value, line, v, profileNormalYAxis, pln, shrs);
                        }
                        else if (ZenviNia.Geometry.ArcCalculator.tryGetArc(cv, num, out Arc arc))
                            member = new IfcMember(host, (IfcMemberType)typ.Value, arc, v, profileNormalYAxis, pln, shrs);
                        else
                        {
                            // The general-curve constructor is the only one that needs conversion
                            // options. They are built from the host's database.
                            IfcRepresentationItem.ConvertCurveOptions options = new IfcRepresentationItem.ConvertCurveOptions(host.Database);
                            member = new IfcMember(host, (IfcMemberType)typ.Value, cv, v, profileNormalYAxis, pln, options, shrs);
                        }
                        if (member != null)
                        {
                            // The Guid comes from getGuid and is assigned after construction. Name
                            // and Description below are set only when their inputs carry a value.
                            member.Guid = getGuid();
                            string strg = "";
                            string strg2 = "";
                            if (DA.GetData(6, ref strg))
                                member.Name = strg;
                            if (DA.GetData(7, ref strg2))
                                member.Description = strg2;
                            GH_IFCBuildingElement result = new GH_IFCBuildingElement(member);
                            // The member's own database and the list filled during construction go
                            // to setData before the output is set.
                            setData(member.Database, shrs);
                            DA.SetData(0, result);
                        }
                    }
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("82f41ad3-4a85-4c32-97ae-923f3443ec8b"); } }


        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.IfcMemberStandardCase; } }
    }
    /// <summary>
    /// The same component name and category as above, but with an element-parameter bundle at index
    /// 1. Every later input moves up one index, and there are no Name or Description inputs.
    /// </summary>
    public class ggCreateIFCMemberStandardCase_OBSOLETE : ggCreateIFCElementGeneric
    {
        public ggCreateIFCMemberStandardCase_OBSOLETE() : base("Create IfcMemberStandardCase", "IfcMemberStandardCase", "Creates an IfcMemberStandardCase, a building element used to provide support (IfcBeam without conventional loading effects)", ggRhinoIFCPlugin.VERSION, "Entity") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Host", "H", "Host product containing the member", GH_ParamAccess.item);
            pManager.AddGenericParameter("Parameters", "Parameters", "IfcElementParameters to set all standard element inputs", GH_ParamAccess.item);
            pManager.AddGenericParameter("_IfcMemberType", "_IfcMemberType", "IfcMemberType", GH_ParamAccess.item);
            pManager.AddCurveParameter("Curve", "Curve", "Curve defining geometry. Only to be used with \"Longitudinal\" MemberType", GH_ParamAccess.item);
            pManager.AddVectorParameter("NormalArcVector", "NormalArcVector", "Normal direction to beam when curve is an arc.  Only to be used with \"Longitudinal\" MemberType", GH_ParamAccess.item);
            // The cardinal point input uses a dedicated parameter type. Its default comes from
            // persistent data holding the integer of IfcCardinalPointReference.MID, rather than
            // from a numeric default on AddIntegerParameter.
            ParamIfcCardinalPointReference ifccpr = new ParamIfcCardinalPointReference();
            ggGHBasic.AddNamedValues(ifccpr, Enum.GetNames(typeof(IfcCardinalPointReference)));
            ifccpr.PersistentData.Append(new GH_Integer((int)IfcCardinalPointReference.MID));
            pManager.AddParameter(ifccpr, "IfcCardinalPointReference", "IfcCPR", "IfcCardinalPointReference, defining reference point for beam", GH_ParamAccess.item);
            pManager.AddPlaneParameter("ExtrusionPlanes", "ExtrusionPlanes", "List of planes defining path that infill is extruded along", GH_ParamAccess.list);
            // The optional inputs are Parameters (1), NormalArcVector (4) and ExtrusionPlanes (6).
            pManager[1].Optional = pManager[4].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcMemberStandardCase", "IfcMemberStandardCase", "IfcMemberStandardCase", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct itemLayer = null;
            if (DA.GetData(0, ref itemLayer))
            {
                IfcProduct host = itemLayer.Value as IfcProduct;
                DatabaseIfc db = host.Database;
                double num = db.Tolerance;
                double num2 = db.ToleranceAngleRadians;

                // When no bundle is connected, this default bundle is used with the component's
                // Guid, and its other identity fields are applied as they are.
                GH_IFCElemParams goops = new GH_IFCElemParams();
                if (!DA.GetData(1, ref goops))
                    goops.Value.Guid = getGuid();
                GH_IFCMemberType typ = null;
                if (DA.GetData(2, ref typ))
                {
                    GH_Curve curv = null;
                    if (DA.GetData(3, ref curv))
                    {
                        PolylineCurve dws = curv.Value as PolylineCurve;
                        if (dws != null)
                        {
                            Line ln = new Line(dws.PointAtStart, dws.PointAtEnd);
                            Polyline pl = null;
                            if (dws.TryGetPolyline(out pl))
                            {
                                bool flag = true;
                                // The same interior-vertex test as above. One vertex farther than
                                // the tolerance from the chord is enough to stop with the error.
                                for (int m = 1; m < pl.Count - 1; m++)
                                {
                                    Point3d pt = ln.ClosestPoint(pl[m], true);
                                    if (pt.DistanceTo(pl[m]) > num)
                                    {
                                        flag = false;
                                        break;
                                    }
                                }
                                if (flag)
                                    curv = new GH_Curve(new LineCurve(ln));
                                else
                                {
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Use ggCreateIFCBeamStandardCase for non-linear categories");
                                    return;
                                }
                            }
                            else
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve failed to convert to polyline");
                                return;
                            }
                        }
                        Vector3d v = Vector3d.Unset;
                        DA.GetData(4, ref v);

                        int i = 0;
                        IfcCardinalPointReference profileNormalYAxis = IfcCardinalPointReference.MID;
                        // The cardinal point is read from index 5 here, one place later than in
                        // the component above.
                        DA.GetData(5, ref i);
                        try { profileNormalYAxis = (IfcCardinalPointReference)i; }
                        catch (Exception) { }
                        List<Plane> pln = new List<Plane>();
                        DA.GetDataList(6, pln);
                        Curve cv = curv.Value.DuplicateCurve();
                        List<int> shrs = new List<int>();
                        IfcMember member = null;
                        if (cv.IsLinear(num))
                        {
                            Line line = new Line(cv.PointAtStart, cv.PointAtEnd);
                            // The identity fields GlobalId, Name, Description, Tag and ObjectType
                            // are copied from the bundle in the object initializer. The same five
                            // are copied in each of the three branches.
                            member = new IfcMember(host, (IfcMemberType)typ.Value, line, v, profileNormalYAxis, pln, shrs)
                            {
                                GlobalId = goops.Value.GlobalId,
                                Name = goops.Value.Name,
                                Description = goops.Value.Description,
                                Tag = goops.Value.Tag,
                                ObjectType = goops.Value.ObjectType
                            };
                            // In this component each branch outputs its own result, so a curve
                            // that reaches none of the constructors produces no output.
                            if (member != null)
                            {
                                GH_IFCBuildingElement result = new GH_IFCBuildingElement(member);
                                // setData receives the database from belvaFenPriority.Instance
                                // rather than member.Database, together with the list filled by
                                // the constructor.
                                setData(belvaFenPriority.Instance.Database, shrs);
                                DA.SetData(0, result);
                            }
                        }
                        else if (ZenviNia.Geometry.ArcCalculator.tryGetArc(cv, num, out Arc arc))
                        {
                            member = new IfcMember(host, (IfcMemberType)typ.Value, arc, v, profileNormalYAxis, pln, shrs)
                            {
                                GlobalId = goops.Value.GlobalId,
                                Name = goops.Value.Name,
                                Description = goops.Value.Description,
                                Tag = goops.Value.Tag,
                                ObjectType = goops.Value.ObjectType
                            };
                            if (member != null)
                            {
                                GH_IFCBuildingElement result = new GH_IFCBuildingElement(member);
                                setData(belvaFenPriority.Instance.Database, shrs);
                                DA.SetData(0, result);
                            }
                        }
                        else
                        {
                            // The fallback for curves that are neither straight nor an arc within
                            // the tolerance. The conversion options are built from the host's
                            // database.
                            IfcRepresentationItem.ConvertCurveOptions options = new IfcRepresentationItem.ConvertCurveOptions(host.Database);
                            member = new IfcMember(host, (IfcMemberType)typ.Value, cv, v, profileNormalYAxis, pln, options, shrs)
                            {
                                GlobalId = goops.Value.GlobalId,
                                Name = goops.Value.Name,
                                Description = goops.Value.Description,
                                Tag = goops.Value.Tag,
                                ObjectType = goops.Value.ObjectType
                            };
                            if (member != null)
                            {
                                GH_IFCBuildingElement result = new GH_IFCBuildingElement(member);
                                setData(belvaFenPriority.Instance.Database, shrs);
                                DA.SetData(0, result);
                            }
                        }
                    }
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("34db4c8e-ab83-4897-8130-c2bb46d76f29"); } }


        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.IfcMemberStandardCase; } }
    }
}
