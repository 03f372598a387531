/*
 * Builds a Revit framing member, wrapped as a GH_RvtFraming output, from a structural usage code,
 * a member type, a planar axis curve, a reference vector and a justification code. The usage picks
 * the IFC predefined type and object type. The axis is validated against the building database
 * tolerance, and a straight polyline is reduced to a single line. The axis then goes to the line,
 * arc or general-curve IfcMember constructor. Revit parameters become a property set, and the
 * contraflexure index list that the member and the property set fill is passed to setData before
 * the output is written.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using ZenviNia.GH.IFC;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Rhino.Geometry;

namespace ZenviNia.GH.Revit
{
    /// <summary>
    /// Single-segment variant: it takes the member type only as GH_RvtMemberType and passes an
    /// empty profile plane list, so no per-component planes are supplied.
    /// </summary>
    public class ggCreateRevitFramingSS_OBSOLETE : ggCreateRevitElementGeneric
    {
        public ggCreateRevitFramingSS_OBSOLETE()
          : base("(Obsolete) Create Single-Segment Revit IfcMember", "CreateRvtFramingSS", "Create a IfcMember with customized Revit attributes\nThis component only defines a single segment of the element", ggRevit.ribbonPanelName, "Revit Export") { }

        /// <summary>
        /// Hidden exposure keeps the component off the toolbar, while documents can still locate it
        /// through ComponentGuid.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The usage enum names are listed in the description and attached as named values, so
            // the integer input can show names instead of raw numbers.
            string[] allnames = Enum.GetNames(typeof(RevitStructuralInstanceUsage));
            pManager.AddIntegerParameter("Structural Usage", "SU", "Structural Usage\n" + ggGHBasic.ListPaths(allnames), GH_ParamAccess.item, (int)RevitStructuralInstanceUsage.Rafter);
            ggGHBasic.AddNamedValues(pManager[0] as Param_Integer, allnames);
            pManager.AddGenericParameter("IfcMemberType", "PType", "IfcMemberType (optional)", GH_ParamAccess.item);//1
            pManager.AddTextParameter("Tag", "Tag", "Tag", GH_ParamAccess.item, "");
            pManager.AddCurveParameter("Axis", "Ax", "Axis", GH_ParamAccess.item);
            pManager.AddVectorParameter("Reference", "Ref", "Reference", GH_ParamAccess.item);
            allnames = Enum.GetNames(typeof(RvtJustification));
            // The justification input defaults to 4, which SolveInstance shifts to cardinal point
            // value 5.
            pManager.AddIntegerParameter("Justification", "Jus", "Justification\n" + ggGHBasic.ListPaths(allnames), GH_ParamAccess.item, 4);
            ggGHBasic.AddNamedValues(pManager[5] as Param_Integer, allnames);
            pManager.AddGenericParameter("Unused", "U", "Unused input (optional)", GH_ParamAccess.item);//6
            pManager.AddGenericParameter("RvtParameter", "RvtP", "RvtParameter (optional list)", GH_ParamAccess.list);//7
            pManager.AddGenericParameter("Attributes", "Attr", "Attributes for input or output linking", GH_ParamAccess.item);//8
            // Tag, Reference, Unused, RvtParameter and Attributes are optional. IfcMemberType and
            // Axis have no default, so the component cannot solve without them.
            pManager[2].Optional = pManager[4].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("RevitFraming", "RvtF", "Revit IfcMember", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                // Rafter is the usage used if input 0 yields no value.
                RevitStructuralInstanceUsage usage = RevitStructuralInstanceUsage.Rafter;
                int usagei = 0;
                if (DA.GetData(0, ref usagei))
                {
                    try
                    {
                        usage = (RevitStructuralInstanceUsage)usagei;
                    }
                    catch { }
                }
                // Brace, TrussChord and Purlin map to their own predefined types. Every other
                // usage becomes USERDEFINED, and its name is stored later as ObjectType.
                IfcMemberTypeEnum type = usage == RevitStructuralInstanceUsage.Brace ? IfcMemberTypeEnum.BRACE : (usage == RevitStructuralInstanceUsage.TrussChord ? IfcMemberTypeEnum.CHORD : (usage == RevitStructuralInstanceUsage.Purlin ? IfcMemberTypeEnum.PURLIN : IfcMemberTypeEnum.USERDEFINED));
                string tag = "";
                // The uppermost building's database tolerance is used for every geometric test
                // below: planarity, polyline straightness, minimum length, linearity and arc
                // detection.
                IfcBuilding building = belvaFenPriority.Instance.Database.Project.UppermostBuilding();
                double tol = building.Database.Tolerance;
                DA.GetData(2, ref tag);
                GH_RvtMemberType rmt = null;
                GH_ElementAttributes attr = null;
                // Attributes are read first but applied only after the member exists and the
                // output has been set.
                DA.GetData(8, ref attr);
                if (DA.GetData(1, ref rmt))
                {
                    GH_Curve gc = null;
                    if (DA.GetData(3, ref gc))
                    {
                        Plane pln = Plane.Unset;
                        // A curve that is not planar within tolerance is rejected, and the output
                        // is cleared.
                        if (!gc.Value.TryGetPlane(out pln, tol))
                        {
                            DA.SetData(0, null);
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to determine plane containing curve");
                            return;
                        }
                        // Only PolylineCurve axes take this path. Any other curve type keeps its
                        // original geometry.
                        PolylineCurve plc = gc.Value as PolylineCurve;
                        if (plc != null)
                        {
                            Line line = new Line(plc.PointAtStart, plc.PointAtEnd);
                            Polyline polyline = null;
                            if (plc.TryGetPolyline(out polyline))
                            {
                                bool ok = true;
                                // Each interior vertex must lie within tol of the segment joining
                                // the endpoints. For example, vertices (0,0,0), (5,0.0005,0) and
                                // (10,0,0) with tol 0.001 collapse to one LineCurve, but a middle
                                // vertex at (5,0.01,0) gives the polyline error.
                                for (int i = 1; i < polyline.Count - 1; i++)
                                {
                                    Point3d pt = line.ClosestPoint(polyline[i], true);
                                    if (pt.DistanceTo(polyline[i]) > tol)
                                    {
                                        ok = false;
                                        break;
                                    }
                                }
                                if (ok)
                                    gc = new GH_Curve(new LineCurve(line));
                                else
                                {
                                    DA.SetData(0, null);
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve is not a single line but a polyline");
                                    return;
                                }
                            }
                            else
                            {
                                DA.SetData(0, null);
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to get polyline from polylinecurve");
                                return;
                            }
                        }
                        // If no reference is supplied, Vector3d.Unset is passed to the member
                        // constructor unchanged.
                        Vector3d vec = Vector3d.Unset;
                        DA.GetData(4, ref vec);
                        IfcCardinalPointReference just = IfcCardinalPointReference.MID;
                        usagei = 5;
                        // The input is shifted by one, and 9 wraps to 0. For example, the default
                        // 4 gives cardinal value 5, 0 gives 1, and 9 gives 0.
                        if (DA.GetData(5, ref usagei))
                        {
                            try
                            {
                                just = (IfcCardinalPointReference)(usagei == 9 ? 0 : usagei + 1);
                            }
                            catch { }
                        }
                        // The geometry is copied so later use of the axis does not touch the input
                        // curve.
                        Curve crv = (gc.Value as Curve).DuplicateCurve();
                        // An axis shorter than the tolerance is rejected. This return does not
                        // write to the output.
                        if (crv.GetLength() < tol)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to create curve to represent IfcMember");
                            return;
                        }
                        // This list is handed to the member and the property set, and then to
                        // setData, so all three share the same instance.
                        List<int> componentsWithContraflexure = new List<int>();
                        IfcMember mbr = null;
                        // Straight curves become a Line built from their endpoints. Curves that
                        // fit an arc within tolerance become an Arc. Anything else goes through
                        // ConvertCurveOptions built from the building database.
                        if (crv.IsLinear(tol))
                        {
                            Line line = new Line(crv.PointAtStart, crv.PointAtEnd);
                            mbr = new IfcMember(building, (IfcMemberType)rmt.Value, line, vec, just, new List<Plane>(), componentsWithContraflexure) { Guid = getGuid("") };
                        }
                        else if (crv.TryGetArc(out Arc arc, building.Database.Tolerance))
                            mbr = new IfcMember(building, (IfcMemberType)rmt.Value, arc, vec, just, new List<Plane>(), componentsWithContraflexure) { Guid = getGuid("") };
                        else
                        {
                            IfcRepresentationItem.ConvertCurveOptions options = new IfcRepresentationItem.ConvertCurveOptions(building.Database);
                            mbr = new IfcMember(building, (IfcMemberType)rmt.Value, crv, vec, just, new List<Plane>(), options, componentsWithContraflexure) { Guid = getGuid("") };
                        }
                        if (mbr != null)
                        {
                            mbr.Tag = tag;
                            mbr.PredefinedType = type;
                            // USERDEFINED members carry the usage name. Other predefined types are
                            // also written as ObjectType, but only for releases before IFC4.
                            if (type == IfcMemberTypeEnum.USERDEFINED)
                                mbr.ObjectType = usage.ToString();
                            else if (mbr.Database.Release < ReleaseVersion.IFC4)
                                mbr.ObjectType = type.ToString();
                            GH_RvtFraming rm = new GH_RvtFraming(mbr);
                            List<GH_RvtParameter> parameters = new List<GH_RvtParameter>();
                            // Null entries and values that are not IfcProperty are dropped, and
                            // the "Revit Parameters" set is created only if at least one property
                            // remains.
                            if (DA.GetDataList(7, parameters))
                            {
                                List<IfcProperty> props = parameters.Where(x => x != null).Select(x => x.Value).OfType<IfcProperty>().ToList();
                                if (props.Count > 0)
                                    new IfcPropertySet("Revit Parameters", props, componentsWithContraflexure).RelateObjectDefinition(mbr);
                            }
                            // setData runs after the member and its property set exist, so it
                            // receives the filled contraflexure list.
                            setData(belvaFenPriority.Instance.Database, componentsWithContraflexure);

                            DA.SetData(0, rm);
                            if (attr != null)
                                attr.Value.applyAttributes(mbr);
                            return;
                        }
                    }
                }
                // This is reached when the member type or the axis input supplies nothing.
                DA.SetData(0, null);
            }
            catch (Exception ex)
            {
                // Any exception clears the output and reports the message with its stack trace.
                DA.SetData(0, null);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to create Revit Framing: " + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Grasshopper matches saved component instances by this GUID, so it must stay fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("A18D41FB-095E-464F-8011-9D2C4FBF0E70");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgb;
    }
}
