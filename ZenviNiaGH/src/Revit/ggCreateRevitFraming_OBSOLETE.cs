/*
 * Builds a Revit framing member, wrapped as a GH_RvtFraming output, from a structural usage code,
 * a member type, a planar axis curve, a reference vector, a justification code and an optional
 * list of profile planes. The usage picks the IFC predefined type and object type. The member type
 * may arrive as GH_RvtMemberType or as a plain object wrapper. The axis is validated against the
 * building database tolerance, and a straight polyline is reduced to a line before it goes to the
 * line, arc or general-curve IfcMember constructor. Revit parameters become a property set, and
 * the contraflexure index list filled along the way is passed to setData before the output is
 * written.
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
    /// This multi-segment variant differs from the single-segment one by accepting a wrapped member
    /// type and passing profile planes from input 9 to the member.
    /// </summary>
    public class ggCreateRevitFraming_OBSOLETE : ggCreateRevitElementGeneric
    {
        public ggCreateRevitFraming_OBSOLETE()
          : base("(Obsolete) Create Revit IfcMember", "CreateRvtFraming", "Create a IfcMember with customized Revit attributes", ggRevit.ribbonPanelName, "Revit Export") { }

        /// <summary>
        /// Hidden exposure keeps the component off the toolbar, while documents can still locate it
        /// through ComponentGuid.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string[] allnames = Enum.GetNames(typeof(RevitStructuralInstanceUsage));
            // The usage input defaults to Column, but SolveInstance falls back to Rafter only when
            // this input yields nothing.
            pManager.AddIntegerParameter("Structural Usage", "SU", "Structural Usage\n" + ggGHBasic.ListPaths(allnames), GH_ParamAccess.item, (int)RevitStructuralInstanceUsage.Column);
            ggGHBasic.AddNamedValues(pManager[0] as Param_Integer, allnames);
            pManager.AddGenericParameter("IfcMemberType", "PType", "IfcMemberType (optional)", GH_ParamAccess.item);//1
            pManager.AddTextParameter("Tag", "Tag", "Tag", GH_ParamAccess.item, "");
            pManager.AddCurveParameter("Axis", "Ax", "Axis", GH_ParamAccess.item);
            pManager.AddVectorParameter("Reference", "Ref", "Reference", GH_ParamAccess.item);
            allnames = Enum.GetNames(typeof(RvtJustification));
            // The default of 4 becomes cardinal point value 5 after the shift in SolveInstance.
            pManager.AddIntegerParameter("Justification", "Jus", "Justification\n" + ggGHBasic.ListPaths(allnames), GH_ParamAccess.item, 4);
            ggGHBasic.AddNamedValues(pManager[5] as Param_Integer, allnames);
            pManager.AddGenericParameter("Unused", "U", "Unused input (optional)", GH_ParamAccess.item);//6
            pManager.AddGenericParameter("RvtParameter", "RvtP", "RvtParameter (optional list)", GH_ParamAccess.list);//7
            pManager.AddGenericParameter("Attributes", "Attr", "Attributes for input or output linking", GH_ParamAccess.item);//8
            // One plane is expected per component of the member type's material profile set. This
            // input is added last, so its index is 9.
            pManager.AddPlaneParameter("IfcMaterialProfileSet", "IfcMaterial", "One Plane for each component in the IfcMaterialProfileSet (optional list)", GH_ParamAccess.list);
            // Tag, Reference, Unused, RvtParameter, Attributes and the profile planes are
            // optional. IfcMemberType and Axis must be supplied.
            pManager[2].Optional = pManager[4].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = true;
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
                // Brace, Purlin and TrussChord get their own predefined type. Every other usage
                // stays USERDEFINED, and its name is stored later as ObjectType.
                ZenviNia.Ifc.IfcMemberTypeEnum type = ZenviNia.Ifc.IfcMemberTypeEnum.USERDEFINED;
                if (usage == RevitStructuralInstanceUsage.Brace)
                    type = ZenviNia.Ifc.IfcMemberTypeEnum.BRACE;
                else if (usage == RevitStructuralInstanceUsage.Purlin)
                    type = ZenviNia.Ifc.IfcMemberTypeEnum.PURLIN;
                else if (usage == RevitStructuralInstanceUsage.TrussChord)
                    type = ZenviNia.Ifc.IfcMemberTypeEnum.CHORD;
                ZenviNia.Ifc.IfcBuilding building = belvaFenPriority.Instance.Database.Project.UppermostBuilding();
                string tag = "";
                // This tolerance governs planarity, polyline straightness, minimum length and
                // linearity. The arc test reads the same database tolerance directly.
                double tol = building.Database.Tolerance;
                DA.GetData(2, ref tag);
                GH_ElementAttributes attr = null;
                DA.GetData(8, ref attr);
                List<Plane> planes = new List<Plane>();
                // An empty plane list is passed to the member unchanged when input 9 has no data.
                DA.GetDataList(9, planes);
                IGH_Goo iGoo = null;
                // A generic goo input lets the member type come either from the member-type
                // wrapper or from a GH_ObjectWrapper holding an IfcMemberType.
                if (DA.GetData(1, ref iGoo))
                {
                    IfcMemberType mt = null;
                    if (iGoo is GH_RvtMemberType)
                        mt = (iGoo as GH_RvtMemberType).Value as IfcMemberType;
                    else if (iGoo is GH_ObjectWrapper)
                        mt = (iGoo as GH_ObjectWrapper).Value as IfcMemberType;
                    // Any other wrapper, or a wrapped value that is not an IfcMemberType, stops
                    // the solve with an error and no output write.
                    if (mt == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to find IfcMemberType on input");
                        return;
                    }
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
                        // Only PolylineCurve axes take this path. Other curve types keep their
                        // original geometry.
                        PolylineCurve plc = gc.Value as PolylineCurve;
                        if (plc != null)
                        {
                            Line line = new Line(plc.PointAtStart, plc.PointAtEnd);
                            Polyline polyline = null;
                            if (plc.TryGetPolyline(out polyline))
                            {
                                bool ok = true;
                                // Each interior vertex must lie within tol of the endpoint
                                // segment. For example, with tol 0.001, vertices (0,0,0),
                                // (5,0.0005,0) and (10,0,0) collapse to one LineCurve, while a
                                // middle vertex at (5,0.01,0) fails.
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
                        // Without a reference input, Vector3d.Unset goes to the member
                        // constructor.
                        Vector3d vec = Vector3d.Unset;
                        DA.GetData(4, ref vec);
                        ZenviNia.Ifc.IfcCardinalPointReference just = ZenviNia.Ifc.IfcCardinalPointReference.MID;
                        usagei = 5;
                        // The input is shifted by one, and 9 wraps to 0. For example, the default
                        // 4 gives value 5 and 8 gives 9. Without data, MID is kept.
                        if (DA.GetData(5, ref usagei))
                        {
                            try
                            {
                                just = (ZenviNia.Ifc.IfcCardinalPointReference)(usagei == 9 ? 0 : usagei + 1);
                            }
                            catch { }
                        }
                        // The geometry is copied so the input curve is not modified by what
                        // follows.
                        Curve crv = (gc.Value as Curve).DuplicateCurve();
                        // An axis shorter than the tolerance is rejected without writing to the
                        // output.
                        if (crv.GetLength() < tol)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to create curve to represent IfcMember");
                            return;
                        }
                        // The member constructor and the property set receive this same list,
                        // which setData then reads.
                        List<int> componentsWithContraflexure = new List<int>();
                        IfcMember mbr = null;
                        // Straight curves use an endpoint Line. Curves that fit an arc use the arc
                        // overload. All others use ConvertCurveOptions from the building database.
                        // Every path passes the profile planes.
                        if (crv.IsLinear(tol))
                        {
                            Line line = new Line(crv.PointAtStart, crv.PointAtEnd);
                            mbr = new IfcMember(building, mt, line, vec, just, planes, componentsWithContraflexure) { Guid = getGuid("") };
                        }
                        else if (crv.TryGetArc(out Arc arc, building.Database.Tolerance))
                            mbr = new IfcMember(building, mt, arc, vec, just, planes, componentsWithContraflexure) { Guid = getGuid("") };
                        else
                        {
                            IfcRepresentationItem.ConvertCurveOptions options = new IfcRepresentationItem.ConvertCurveOptions(building.Database);
                            mbr = new IfcMember(building, mt, crv, vec, just, planes, options, componentsWithContraflexure) { Guid = getGuid("") };
                        }
                        if (mbr != null)
                        {
                            mbr.Tag = tag;
                            mbr.PredefinedType = type;
                            // USERDEFINED members store the usage name. Other predefined types are
                            // written to ObjectType only for releases before IFC4.
                            if (type == ZenviNia.Ifc.IfcMemberTypeEnum.USERDEFINED)
                                mbr.ObjectType = usage.ToString();
                            else if (mbr.Database.Release < ReleaseVersion.IFC4)
                                mbr.ObjectType = type.ToString();
                            GH_RvtFraming rm = new GH_RvtFraming(mbr);
                            List<GH_RvtParameter> parameters = new List<GH_RvtParameter>();
                            // Null items and values that are not IfcProperty are dropped. The
                            // "Revit Parameters" set is created only when something remains.
                            if (DA.GetDataList(7, parameters) && parameters != null)
                            {
                                List<IfcProperty> props = parameters.Where(x => x != null).Select(x => x.Value).OfType<IfcProperty>().ToList();
                                if (props.Count > 0)
                                    new IfcPropertySet("Revit Parameters", props, componentsWithContraflexure).RelateObjectDefinition(mbr);
                            }
                            // setData is called after the property set, so the contraflexure list
                            // is complete by then.
                            setData(belvaFenPriority.Instance.Database, componentsWithContraflexure);

                            DA.SetData(0, rm);
                            // Attributes are applied to the member after it has already been
                            // placed on the output.
                            if (attr != null)
                                attr.Value.applyAttributes(mbr);
                            return;
                        }
                    }
                }
                // This is reached when the member type input or the axis input gave no data.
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
        /// Saved documents find this component by this GUID, so changing it would orphan existing
        /// instances.
        /// </summary>
        public override Guid ComponentGuid => new Guid("CC9DEDCD-C47E-437A-AFBD-618B6191FE94");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgb;
    }
}
