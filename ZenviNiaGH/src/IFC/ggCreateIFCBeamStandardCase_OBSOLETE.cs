/*
 * Builds an IFC beam from a host product, a beam type and an axis curve, and picks the kind of IFC
 * entity from the shape of the curve. The host product's database supplies the tolerance. A
 * straight polyline is first reduced to a single line, while a bent one stops with a warning. A
 * linear or arc axis produces an IfcBeamStandardCase, and any other curve produces a general
 * IfcBeam built from a copy of the curve. In each branch the index list given to the constructor
 * is then passed to setData before the wrapped beam is output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using GH_IO.Serialization;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCBeamStandardCase_OBSOLETE : ggCreateIFCElementGeneric
    {
        public ggCreateIFCBeamStandardCase_OBSOLETE() : base("Create IFC Beam StandardCase[OBSOLETE]", "IfcBeamStdCase", "IFC Beam Standard Case", careGGHL, careIFCProduct + GetIfcVersion(3, 0, 36, 36)) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Object Placement", "OP", "Object Placement, may be defined as Plane or Geometry (Curve, BRep, Mesh, Point3d)", GH_ParamAccess.item);
            pManager.AddGenericParameter("Parameters", "P", "Object common parameters.  Connect any object of class GH_IFCElementParams", GH_ParamAccess.item);
            pManager.AddGenericParameter("BeamType", "BT", "Associated BeamType.  Connect any geometry of class GH_IFCBeamType", GH_ParamAccess.item);
            pManager.AddCurveParameter("Curve", "C", "Curve for Beam profile", GH_ParamAccess.item);
            pManager.AddVectorParameter("Reference", "R", "Reference direction", GH_ParamAccess.item);
            // The reference point is a custom parameter carrying the enum names as named values,
            // with MID stored as persistent data so an unconnected input still yields a value.
            ParamIfcCardinalPointReference referencePoint = new ParamIfcCardinalPointReference();
            ggGHBasic.AddNamedValues(referencePoint, Enum.GetNames(typeof(IfcCardinalPointReference)));
            referencePoint.PersistentData.Append(new GH_Integer((int)IfcCardinalPointReference.MID));
            pManager.AddParameter(referencePoint, "Reference Point", "RP", "Reference point, used to define reference from 9 points, see prireVik.CardinalPointReference", GH_ParamAccess.item);
            pManager.AddPlaneParameter("CutPlanes", "CP", "For BeamType equalling PROFILED_YES provide list of profile", GH_ParamAccess.list);
            // Parameters (1), Reference (4) and CutPlanes (6) may stay empty, and input 5 falls
            // back to its persisted MID. The other inputs are required, and SolveInstance returns
            // without output when one is missing.
            pManager[1].Optional = pManager[4].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Beam", "B", "IfcBeamStandardCase", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_DataAccess DA2 = DA;
            base.SolveInstance(DA2);
            // Input 0 is read as an IFC product wrapper, and its database provides the tolerance
            // used by the straightness, linear and arc tests below.
            GH_IFCProduct product = null; if (!DA2.GetData(0, ref product)) return;
            IfcProduct ifc = product.Value as IfcProduct;
            DatabaseIfc db = ifc.Database; double tol = db.Tolerance, tolAngle = db.ToleranceAngleRadians;

            GH_IFCElemParams param = new GH_IFCElemParams();
            // When no parameter object arrives or its GlobalId is empty, getGuid supplies a GUID
            // that is stored on the parameter object, whose GlobalId is later copied onto the
            // beam.
            if (!DA2.GetData(1, ref param) || string.IsNullOrEmpty(param.Value.GlobalId))
                param.Value.Guid = getGuid("");

            GH_IFCBeamType gt = null;
            if (!DA2.GetData(2, ref gt))
                return;

            GH_Curve gc = null;
            if (!DA2.GetData(3, ref gc))
                return;

            // This stays Vector3d.Unset when input 4 is unconnected, because GetData leaves the
            // target unchanged on failure.
            GH_Vector reference = new GH_Vector(Vector3d.Unset);
            DA2.GetData(4, ref reference);

            IfcCardinalPointReference refPt = IfcCardinalPointReference.MID;
            int refPointArgument = 0;
            // The integer is cast straight to the enum, so a number with no named member is kept
            // as a raw enum value, since C# enum casts do not check range.
            if (DA2.GetData(5, ref refPointArgument))
            {
                try { refPt = (IfcCardinalPointReference)refPointArgument; } catch (Exception) { }
            }

            List<int> indexList = new List<int>();
            // Only PolylineCurve inputs go through this straightness test. Other curve types go on
            // unchanged to the linear, arc and general branches.
            PolylineCurve pl = gc.Value as PolylineCurve;
            if (pl != null)
            {
                Line line = new Line(pl.PointAtStart, pl.PointAtEnd);
                Polyline polyLine = null;
                if (pl.TryGetPolyline(out polyLine))
                {
                    bool add = true;
                    // Each interior vertex is tested against the chord from the first to the last
                    // point, since the end vertices lie on it by construction. For example, with
                    // tol 0.001 the vertices (0,0,0), (5,0.0005,0), (10,0,0) pass and become one
                    // line, but a middle vertex at (5,1,0) fails.
                    for (int i = 1; i < polyLine.Count - 1; i++)
                    {
                        Point3d pt = line.ClosestPoint(polyLine[i], true);
                        if (pt.DistanceTo(polyLine[i]) > tol)
                        {
                            add = false;
                            break;
                        }
                    }
                    if (add)
                        gc = new GH_Curve(new LineCurve(line));
                    else
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Polycurve input can not be converted to IfcBeam");
                        return;
                    }
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Polycurve input can not be converted to IfcBeam");
                    return;
                }
            }

            // Cut planes are rebuilt from each plane's origin and X and Y axes. With nothing
            // connected the list stays empty and is passed on as it is.
            List<GH_Plane> ghall = new List<GH_Plane>();
            List<Plane> planes = new List<Plane>();
            if (DA2.GetDataList(6, ghall))
            {
                planes = new List<Plane>(ghall.Count);
                for (int i = 0; i < ghall.Count; i++)
                    planes.Add(new Plane(ghall[i].Value.Origin, ghall[i].Value.XAxis, ghall[i].Value.YAxis));
            }

            // The linear test runs before the arc test, so a straight curve never reaches
            // TryGetArc.
            if (gc.Value.IsLinear(tol))
            {
                Line line = new Line(gc.Value.PointAtStart, gc.Value.PointAtEnd);
                IfcBeamStandardCase ibeam = new IfcBeamStandardCase(ifc, (IfcBeamType)gt.Value, line, reference.Value, refPt, planes, indexList) { GlobalId = param.Value.GlobalId, Name = param.Value.Name, Description = param.Value.Description, Tag = param.Value.Tag, ObjectType = param.Value.ObjectType };
                if (ibeam == null)
                    return;
                GH_IFCBeam gh= new GH_IFCBeam(ibeam);
                // setData gets the singleton's database rather than ifc.Database, along with the
                // index list that was handed to the beam constructor.
                setData(belvaFenPriority.Instance.Database, indexList);
                DA.SetData(0, gh);
                return;
            }
            else if (gc.Value.TryGetArc(out Arc arc, tol))
            {
                IfcBeamStandardCase ibeam = new IfcBeamStandardCase(ifc, (IfcBeamType)gt.Value, arc, reference.Value, refPt, planes, indexList) { GlobalId = param.Value.GlobalId, Name = param.Value.Name, Description = param.Value.Description, Tag = param.Value.Tag, ObjectType = param.Value.ObjectType };
                if (ibeam == null)
                    return;
                GH_IFCBeam gh = new GH_IFCBeam(ibeam);
                setData(belvaFenPriority.Instance.Database, indexList);
                DA.SetData(0, gh);
                return;
            }
            // The general branch converts a duplicate, so the input curve object itself is not
            // passed to the IFC constructor. The conversion options are built from the host's
            // database.
            Curve c = gc.Value.DuplicateCurve();

            IfcRepresentationItem.ConvertCurveOptions options = new IfcRepresentationItem.ConvertCurveOptions(ifc.Database);
            IfcBeam ib = new IfcBeam(ifc, (IfcBeamType)gt.Value, c, reference.Value, refPt, planes, options, indexList) { GlobalId = param.Value.GlobalId, Name = param.Value.Name, Description = param.Value.Description, Tag = param.Value.Tag, ObjectType = param.Value.ObjectType };
            if (ib == null)
                return;
            GH_IFCBeam gib = new GH_IFCBeam(ib);
            setData(belvaFenPriority.Instance.Database, indexList);
            DA2.SetData(0, gib);
        }
        /// <summary>
        /// Grasshopper matches saved component instances to this class by this GUID, so changing it
        /// stops existing definitions from finding the component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{7C72BAC8-5F3C-401E-ADEC-955A278079B2}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.ifc_beam; } }
    }
}
