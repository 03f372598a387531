/*
 * Builds an IFC beam from a host product, a beam type and an axis curve inside a Grasshopper
 * component. RegisterInputParams declares eight inputs, and SolveInstance reads them back by the
 * same indices, so the two must stay in step. A polyline axis is first reduced to a straight line
 * if its inner vertices all lie within the database tolerance of its start-to-end segment; any
 * other polyline is rejected. The resulting curve then selects the line, arc or general-curve
 * IfcBeam constructor, after which GUID, name and description are applied and the beam is passed
 * to setData and the output.
 */
using ZenviNia.Ifc;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCBeamStandardCase : ggCreateIFCElementGeneric
    {
        public ggCreateIFCBeamStandardCase() : base(ggGHConstants.NamePrefix + "Create IfcBeamStandardCase", "IfcBeam", ggGHConstants.Category, ggGHConstants.Category, ggGHConstants.SubCategoryPrefix + "Element") { }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        /// <summary>
        /// Input order fixes the indices used in SolveInstance: 0 product, 1 type, 2 axis, 3
        /// orientation, 4 cardinal point, 5 offsets, 6 name, 7 description.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Product", "P", "Product", GH_ParamAccess.item);
            pManager.AddGenericParameter("IfcBeamType", "T", "IfcBeamType", GH_ParamAccess.item);
            pManager.AddCurveParameter("Axis", "A", "IfcCurve representing the IfcBeam's Axis", GH_ParamAccess.item);
            pManager.AddVectorParameter("Orientation", "O", "Orientation", GH_ParamAccess.item);
            string[] names = Enum.GetNames(typeof(IfcCardinalPointReference));
            // Defaults to 5 when nothing is connected; AddNamedValues attaches the enum names to
            // the parameter at index 4, so this must remain the fifth input.
            pManager.AddIntegerParameter("CardinalPoint", "C", "CardinalPoint : " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 5);
            ggGHBasic.AddNamedValues(pManager[4] as Param_Integer, names);
            pManager.AddPlaneParameter("Offset", "S", "Positional Offset added to the placement defined by Apex, Top & RefDirection", GH_ParamAccess.list);
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Description", GH_ParamAccess.item);
            IGH_Param param_Vector3 = pManager[3];
            IGH_Param param_Plane5 = pManager[5];
            // Orientation, offsets, name and description are optional; product, type and axis are
            // required, and SolveInstance returns with no output if any of those three is missing.
            pManager[6].Optional = pManager[7].Optional = true;
            param_Plane5.Optional = param_Vector3.Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) => pManager.AddGeometryParameter("IfcBeam", "IfcBeam", "IfcBeamStandardCase", GH_ParamAccess.item);
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // The product's database supplies the length and angle tolerances used by the
            // linearity and arc tests below.
            GH_IFCProduct ghIFCProduct = null; if (!DA.GetData(0, ref ghIFCProduct)) return;
            IfcProduct hostElement = ghIFCProduct.Value as IfcProduct;
            DatabaseIfc database = hostElement.Database;
            double tolerance = database.Tolerance;
            double toleranceAngle = database.ToleranceAngleRadians;
            GH_IFCBeamType type = null; if (!DA.GetData(1, ref type)) return;
            GH_Curve curve = null; if (!DA.GetData(2, ref curve)) return;
            // With no orientation connected the vector stays Vector3d.Unset and is passed on
            // unchanged to the IfcBeam constructor.
            GH_Vector vec = new GH_Vector(Vector3d.Unset); DA.GetData(3, ref vec);
            IfcCardinalPointReference cardinalPoint = IfcCardinalPointReference.MID;
            int e = 0;
            DA.GetData(4, ref e);
            try { cardinalPoint = (IfcCardinalPointReference)e; } catch (Exception ) { }
            List<int> lays = new List<int>();

            // Only PolylineCurve inputs get this check. With tolerance 0.001, vertices (0,0,0),
            // (5,0.0005,0), (10,0,0) put the middle vertex 0.0005 from the end-to-end segment, so
            // the axis becomes the line from (0,0,0) to (10,0,0); a middle vertex at (5,1,0) fails
            // and the solve stops with an error.
            PolylineCurve pLine = curve.Value as PolylineCurve;
            if (pLine != null)
            {
                Line ax = new Line(pLine.PointAtStart, pLine.PointAtEnd);
                Polyline p;
                if (pLine.TryGetPolyline(out p))
                {
                    bool linear = true;
                    // Only interior vertices are tested, since the end points define the segment
                    // itself.
                    for (int i = 1; i < p.Count - 1; i++)
                    {
                        Point3d pt = ax.ClosestPoint(p[i], true);
                        if (pt.DistanceTo(p[i]) > tolerance)
                        {
                            linear = false;
                            break;
                        }
                    }
                    if (linear)
                        curve = new GH_Curve(new LineCurve(ax));
                    else
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ggString.IfcBeamCurve);
                        return;
                    }
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to obtain polyline from curve");
                    return;
                }
            }
            List<GH_Plane> sets = new List<GH_Plane>();
            List<Plane> items = new List<Plane>();
            // An unconnected offset input leaves the plane list empty.
            if (DA.GetDataList(5, sets))
                items = sets.ConvertAll((GH_Plane a) => a.Value);

            IfcBeam item = null;
            // A line is tried first, then an arc, both against the database tolerance; any other
            // curve is duplicated and converted using ConvertCurveOptions built from the same
            // database.
            if (curve.Value.IsLinear(tolerance))
                item = new IfcBeam(hostElement, (IfcBeamType)type.Value, new Line(curve.Value.PointAtStart, curve.Value.PointAtEnd), vec.Value, cardinalPoint, items, lays);
            else if (curve.Value.TryGetArc(out Arc arc, tolerance))
                item = new IfcBeam(hostElement, (IfcBeamType)type.Value, arc, vec.Value, cardinalPoint, items, lays);
            else
            {
                Curve c = curve.Value.DuplicateCurve();
                IfcRepresentationItem.ConvertCurveOptions options = new IfcRepresentationItem.ConvertCurveOptions(hostElement.Database);
                item = new IfcBeam(hostElement, (IfcBeamType)type.Value, c, vec.Value, cardinalPoint, items, options, lays);
            }
            if (item == null)
                return;

            item.Guid = getGuid("");
            GH_IFCBeam value = new GH_IFCBeam(item);

            // Name and description are set on the beam only when those inputs are supplied.
            string o = "", o2 = "";
            if (DA.GetData(6, ref o))
                item.Name = o;
            if (DA.GetData(7, ref o2))
                item.Description = o2;
            setData(belvaFenPriority.Instance.Database, lays);
            DA.SetData(0, value);
        }
        public override Guid ComponentGuid => new Guid(ggComponentGuids.BeamStandardCase());
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgb;
    }
}
