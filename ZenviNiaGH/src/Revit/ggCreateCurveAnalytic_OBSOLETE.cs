/*
 * Creates IFC structural curve members for an element from several inputs: an analytical member
 * type, start and end extremity attributes, material, type and update settings, a tolerance, and
 * optional point and curve geometry. The integer type is mapped by name from a local enum onto
 * IfcStructuralCurveMemberTypeEnum. Each extremity accepts either full end parameters or a bare
 * boundary condition, and the geometry list is split into points and curves. All of these are
 * packed into AnalyticalAttributes and passed with the geometry to the element's
 * CreateStructuralCurveMembers. Its warnings go to setData, and its members are emitted as a list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.GH;
using ZenviNia.GH.IFC;
using ZenviNia.Ifc;
using GH_IO.Serialization;
using Grasshopper.Kernel.Types;
namespace ZenviNia.GH.Revit
{
    public class ggCreateCurveAnalytic_OBSOLETE : ggGHComp
    {
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden | GH_Exposure.obscure; } }
        public override Guid ComponentGuid { get { return new Guid("a525117f-c3e0-474c-9374-76a0e83b186f"); } }
        public ggCreateCurveAnalytic_OBSOLETE() : base(SubCategoryRevitValues, "ICurveAnalytic", "ICurveA", SubCategoryRevitAnalytical, @"
IfcStructuralCurveMember is a structural curve member that is part of the structural analysis model views used 
for quantitative structural analysis of curve member entities. 
The entity is a sub-type of a physical or virtual IfcMember. As a structural analysis model, the subtypes of IfcStructuralMember represent the analytical representation of an IfcMemberType.

<p><sub>solreVia.gh</sub></p>")
        { }

        public override void ClearData()
        {
            base.ClearData();
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Element", "E", "Revit element to create the analytical member for", GH_ParamAccess.item);
            // The integer input lists the local enum's names as named values, so the integer is
            // that enum's value and not IfcStructuralCurveMemberTypeEnum's. The default of 2 is
            // CABLE.
            string[] names = Enum.GetNames(typeof(StructuralCurveMemberTypeEnum));
            pManager.AddIntegerParameter("StructuralCurveMemberType", "type", "StructuralCurveMemberType: " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 2);
            IGH_Param p = pManager[1] as Param_Integer;
            ggGHBasic.AddNamedValues((Param_Integer)p, names);
            // Start and end accept two different goo types, which are checked in SolveInstance.
            // When left unset, each end keeps a freshly constructed ExtremityAttributes.
            pManager.AddGenericParameter("CurveMemberExtremityStart", "Start", "BoundaryNodeCondition (Structural Connection multiplied by link length) or analytical end release condition (all to false if not set)", GH_ParamAccess.item);
            pManager.AddGenericParameter("CurveMemberExtremityEnd", "End", "BoundaryNodeCondition (Structural Connection multiplied by link length) or analytical end release condition (all to false if not set)", GH_ParamAccess.item);
            pManager[2].Optional = true;
            pManager[3].Optional = true;

            // Indices 4 to 8 are read later by position: update, material id, type id, tolerance,
            // then the geometry list.
            pManager.AddIntegerParameter("Update", "update", "Update", GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter("MaterialId", "matId", "Id of material on instance of element in Revit", GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter("TypeId", "typeId", "Id of type on instance of element in Revit", GH_ParamAccess.item, 1);
            // The tolerance default is fixed when the inputs are registered. It is the active
            // Rhino document's absolute tolerance, or 0.01 when no document is open.
            pManager.AddNumberParameter("Tolerance", "tol", "Model Tolerance", GH_ParamAccess.item, RhinoDoc.ActiveDoc == null ? 0.01 : RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);
            pManager.AddGeometryParameter("Geometry", "G", "Analytical geometry can be either nodes, curve or (non-planar) surface, not a mixture of them", GH_ParamAccess.list);
            pManager[8].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcStructuralCurveMember", "Member", "IfcStructuralCurveMember", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_RvtElement ghElementI = null;
            // Nothing is computed or output unless input 0 arrives as a GH_RvtElement.
            if (DA.GetData<GH_RvtElement>(0, ref ghElementI))
            {
                IfcStructuralCurveMemberTypeEnum type = IfcStructuralCurveMemberTypeEnum.NOTDEFINED;
                int iType = 0;
                if (DA.GetData(1, ref iType))
                {
                    // The conversion goes through names. For example, 2 casts to CABLE, and that
                    // text is then parsed into the IFC enum value of the same name, so the two
                    // enums must keep matching names.
                    try { StructuralCurveMemberTypeEnum stypeRvt = (StructuralCurveMemberTypeEnum)iType; Enum.TryParse(stypeRvt.ToString(), out type); }
                    catch (Exception) { }
                }
                Grasshopper.Kernel.Types.IGH_Goo goo = null;
                IfcStructuralCurveMember.ExtremityAttributes start = new IfcStructuralCurveMember.ExtremityAttributes();
                IfcStructuralCurveMember.ExtremityAttributes end = new IfcStructuralCurveMember.ExtremityAttributes();
                if (DA.GetData(2, ref goo))
                {
                    // A GH_IFCCurveMembEndParams replaces the whole start attributes. A
                    // GH_RvtEndReleaseCondition sets only the boundary condition on the default
                    // attributes. Any other goo raises a warning and leaves the defaults in place.
                    GH_IFCCurveMembEndParams bcGoo = goo as GH_IFCCurveMembEndParams;
                    if (bcGoo != null)
                        start = bcGoo.Value;
                    else
                    {
                        GH_RvtEndReleaseCondition bcRvt = goo as GH_RvtEndReleaseCondition;
                        if (bcRvt == null)
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Problem with input start boundary node condition");
                        else
                            start.BoundaryCondition = (IfcBoundaryNodeCondition)bcRvt.Value;
                    }
                }
                if (DA.GetData(3, ref goo))
                {
                    // The end input follows the same three cases as the start input.
                    GH_IFCCurveMembEndParams bcGoo = goo as GH_IFCCurveMembEndParams;
                    if (bcGoo != null)
                        end = bcGoo.Value;
                    else
                    {
                        GH_RvtEndReleaseCondition bcRvt = goo as GH_RvtEndReleaseCondition;
                        if (bcRvt == null)
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Problem with input end boundary node condition");
                        else
                            end.BoundaryCondition = (IfcBoundaryNodeCondition)bcRvt.Value;
                    }
                }
                List<Point3d> points = new List<Point3d>();
                List<Curve> curves = new List<Curve>();
                List<IGH_GeometricGoo> geometry = new List<IGH_GeometricGoo>();
                GH_Curve gCurve = null; GH_Point gPoint = null;
                if (DA.GetDataList(8, geometry))
                {
                    for (int i = 0; i < geometry.Count; i++)
                    {
                        IGH_GeometricGoo goo2 = geometry[i];
                        // Curve conversion is tried first, so an item that converts to both is
                        // treated as a curve. Curves are duplicated so that member creation works
                        // on its own copy.
                        if (GH_Convert.ToGHCurve(goo2, GH_Conversion.Both, ref gCurve))
                        {
                            Curve c = gCurve.Value.DuplicateCurve();
                            curves.Add(c);
                        }
                        else if (GH_Convert.ToGHPoint(goo2, GH_Conversion.Both, ref gPoint))
                            points.Add(gPoint.Value);
                        else
                        {
                            // One unsupported item stops the whole solve before any member is
                            // created, and the output stays empty.
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Non-curve/point objects not currently supported");
                            return;
                        }
                    }
                }
                // The model tolerance from the Tolerance input; ends of members within it share a
                // connection.
                double tol = 0;
                // These values are overwritten by the registered defaults of 1 whenever the inputs
                // are left unconnected.
                int matId = 1, iUpdate = 1, it = 1;

                DA.GetData(4, ref iUpdate); DA.GetData(5, ref matId); DA.GetData(6, ref it);  DA.GetData(7, ref tol);
                // The element's Database also supplies the geometry generation options passed to
                // member creation.
                IfcElement element = ghElementI.Value as IfcElement;

                List<int> warnings = new List<int>();
                // All member settings travel in one AnalyticalAttributes object, with Start and
                // End holding the attributes resolved above.
                IfcStructuralCurveMember.AnalyticalAttributes attributes = new IfcStructuralCurveMember.AnalyticalAttributes(){ PredefinedType = type, Tolerance = tol, MaterialId = matId, TypeId = it, Start = start, End = end };
                // The warnings list collects integer codes during member creation and is passed to
                // setData, together with the database, afterwards.
                List<IfcStructuralCurveMember> members = element.CreateStructuralCurveMembers(attributes, iUpdate, points, curves, new IfcRepresentationItem.GeometryGenerateOptions(element.Database), null, warnings);
                setData(belvaFenPriority.Instance.Database, warnings);
                // The output is set only when at least one member was created.
                if (members != null && members.Count > 0)
                {
                    DA.SetDataList(0, members.ConvertAll(m => new GH_IFCStructuralCurveMember(m)));
                }
            }
        }
        /// <summary>
        /// The names must mirror IfcStructuralCurveMemberTypeEnum for the name-based conversion in
        /// SolveInstance to work, and their values are the integers users enter.
        /// </summary>
        public enum StructuralCurveMemberTypeEnum { RIGID_JOINED_MEMBER = 0, PIN_JOINED_MEMBER = 1, CABLE = 2, TENSION_MEMBER = 3, COMPRESSION_MEMBER = 4, USERDEFINED = 5, NOTDEFINED = 6, }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.DBE;
            }
        }
    }
}
