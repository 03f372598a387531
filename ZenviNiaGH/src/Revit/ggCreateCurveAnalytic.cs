/*
 * Builds structural curve members from an element and outputs them as a list. SolveInstance reads
 * the element, maps the chosen member type onto the IFC enum by name, and builds start and end
 * extremity attributes from either end-parameter objects or Revit release conditions. It splits
 * the connection geometry into curves and points, packs every setting into GenerateParameters and
 * asks the element to generate the members. It can then relate one shared property set to all of
 * them. The step ids of everything created are gathered in one list and handed to setData before
 * the output is set.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using System.Drawing;
using ZenviNia.Ifc;
using ZenviNia.GH.IFC;

namespace ZenviNia.GH.Revit
{
    public class ggCreateCurveAnalytic : ggGHComp
    {
        public ggCreateCurveAnalytic() : base(ggGHConstants.NamePrefix + "Create Curve Analytic", "IFCSTRUCTBF", "Create Structural Curve Member, buttom flanged", ggGHConstants.Category, ggGHConstants.SubCategoryPrefix + "Assembly") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        public override void ClearData()
        {
            base.ClearData();
        }
   
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "Geometry", "Individual or list of Plane,Point3d,Arc,Circle,Curve,Extrusion", GH_ParamAccess.item);
            // The names come out in declaration order, so each name lines up with its integer
            // value and AddNamedValues can offer them as choices; the default is CABLE (2).
            string[] names = Enum.GetNames(typeof(StructuralCurveMemberTypeEnum));
            pManager.AddIntegerParameter("Structural Curve Member Type", "CrvType", "PredefinedType [OPTIONAL] : \n" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)StructuralCurveMemberTypeEnum.CABLE);
            ggGHBasic.AddNamedValues(pManager[1] as Param_Integer, names);
            pManager.AddGenericParameter("Start End Param", "StartParam", "IFCCurveMemberEndParams, Revit EndReleaseCondition [OPTIONAL]", GH_ParamAccess.item);
            pManager.AddGenericParameter("End End Param", "EndParam", "IFCCurveMemberEndParams, Revit EndReleaseCondition [OPTIONAL]", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Divide Count", "DivisionCount", "Count to break curve by [1 or higher]", GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter("Connection Geometry", "ConnType", "Connection Geometry type 0-None; 1-Polyline; 2-CurveOnSurface", GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter("Curve Intersect", "CrvIsect", "Connection Curves IntersectCount 0-1", GH_ParamAccess.item, 1);
            double abs = RhinoDoc.ActiveDoc == null ? 0.01 : RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
            pManager.AddNumberParameter("Tolerance", "Tol", "Connection Tolerance", GH_ParamAccess.item, abs);
            pManager.AddGeometryParameter("Connection Geometry", "ConnGeo", "Connection Geometry [OPTIONAL]", GH_ParamAccess.list);
            pManager.AddGenericParameter("Parameter", "Parameter", "Parameters [optional]", GH_ParamAccess.list);
            
            // Only the two end parameters, the connection geometry and the parameter list may be
            // left unconnected; the other inputs rely on their defaults.
            IGH_Param pStart = pManager[2];
            IGH_Param pEnd = pManager[3];
            IGH_Param pConn = pManager[8];
            IGH_Param pParam = pManager[9];
            pConn.Optional = pParam.Optional = true;
            pEnd.Optional = true;
            pStart.Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("MemberStructural", "MemberStructural", "Structural Curve Member Assembly Element(s)", GH_ParamAccess.list);
        }
        /// <summary>
        /// SolveInstance turns a value into the IFC enum through its name, so these member names
        /// need to match the IFC enum's names.
        /// </summary>
        public enum StructuralCurveMemberTypeEnum
        {
            RIGID_JOINED_MEMBER = 0, PIN_JOINED_MEMBER = 1, CABLE = 2, TENSION_MEMBER = 3, COMPRESSION_MEMBER = 4, USERDEFINED = 5, NOTDEFINED = 6
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_RvtElement pred = null;
            if (DA.GetData(0, ref pred))
            {
                // Starts as 6 (NOTDEFINED); if input 1 yields nothing the solve stops without
                // output.
                int crvType = 6;
                if (!DA.GetData(1, ref crvType))
                    return;
                StructuralCurveMemberTypeEnum curveType;
                Ifc.IfcStructuralCurveMemberTypeEnum ct = Ifc.IfcStructuralCurveMemberTypeEnum.NOTDEFINED;
                // For example, 3 casts to TENSION_MEMBER, and its name "TENSION_MEMBER" is parsed
                // into the IFC enum; the cast itself does not check the range.
                try {
                    curveType = (StructuralCurveMemberTypeEnum)crvType;
                    Enum.TryParse<Ifc.IfcStructuralCurveMemberTypeEnum>(curveType.ToString(), out ct);
                }
                catch (Exception)
                { }
                IGH_Goo goo = null;
                // A fresh default is kept when the input is absent; an end-parameter object
                // replaces it whole, while a Revit release condition only sets BoundaryCondition;
                // any other type gives a warning and leaves the default in place.
                IfcStructuralCurveMember.ExtremityAttributes EndStart = new IfcStructuralCurveMember.ExtremityAttributes();
                if (DA.GetData(2, ref goo))
                {
                    GH_IFCCurveMembEndParams ghpStart = goo as GH_IFCCurveMembEndParams;
                    if (null != ghpStart)
                        EndStart = ghpStart.Value;
                    else
                    {
                        GH_RvtEndReleaseCondition ghrel = goo as GH_RvtEndReleaseCondition;
                        if (null == ghrel)
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input parameter Start End Param failed to collect data");
                        else
                            EndStart.BoundaryCondition = ghrel.Value as Ifc.IfcBoundaryNodeCondition;
                    }
                }
                // Same handling as the start end, read from input 3 with the shared goo variable.
                IfcStructuralCurveMember.ExtremityAttributes EndEnd = new IfcStructuralCurveMember.ExtremityAttributes();
                if (DA.GetData(3, ref goo))
                {
                    GH_IFCCurveMembEndParams ghp = goo as GH_IFCCurveMembEndParams;
                    if (null != ghp)
                        EndEnd = ghp.Value;
                    else
                    {
                        GH_RvtEndReleaseCondition ghrel = goo as GH_RvtEndReleaseCondition;
                        if (null == ghrel)
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input parameter End End Param failed to collect data");
                        else
                            EndEnd.BoundaryCondition = ghrel.Value as Ifc.IfcBoundaryNodeCondition;
                    }
                }
                List<Point3d> points = new List<Point3d>();
                List<Curve> curves = new List<Curve>();
                List<IGH_GeometricGoo> goos = new List<IGH_GeometricGoo>();
                GH_Curve gc = null;
                GH_Point gp = null;
                // Curve conversion is tried first, so an item that converts to both is taken as a
                // curve; a curve is duplicated so generation works on its own copy; any item that
                // is neither stops the solve with an error and no output.
                if (DA.GetDataList(8, goos))
                {
                    for (int icc = 0; icc < goos.Count; icc++)
                    {
                        IGH_GeometricGoo gg = goos[icc];
                        if (GH_Convert.ToGHCurve(gg, GH_Conversion.Both, ref gc))
                        {
                            Curve c = gc.Value.DuplicateCurve();
                            curves.Add(c);
                        }
                        else if (GH_Convert.ToGHPoint(gg, GH_Conversion.Both, ref gp))
                            points.Add(gp.Value);
                        else
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input geometry must be either Curves or Points");
                            return;
                        }
                    }
                }
                // Input 4 (Divide Count) goes to intCount, input 5 (connection geometry type) to
                // connCount and input 6 (curve intersect) to upArc; the initial 1s stand if a read
                // fails.
                int connCount = 1, upArc = 1, intCount = 1;
                DA.GetData<int>(4, ref intCount);
                DA.GetData<int>(5, ref connCount);
                DA.GetData<int>(6, ref upArc);
                // Stays 0 if the tolerance input cannot be read; the registered default is the
                // active document's absolute tolerance, or 0.01 with no document.
                double tol = 0;
                DA.GetData<double>(7, ref tol);
                IfcElement elem = pred.Value as IfcElement;
                List<int> ids = new List<int>();
                IfcStructuralCurveMember.GenerateParameters psu = new IfcStructuralCurveMember.GenerateParameters { CurveType = ct, Tolerance = tol, ConnectionGeometry = connCount, CurveIntersect = upArc, StartAttributes = EndStart, EndAttributes = EndEnd };
                // intCount is passed as the division count, and ids collects the step ids of the
                // entities generation creates.
                List<IfcStructuralCurveMember> sms = elem.GenerateStructuralCurveMembers(psu, intCount, points, curves, new IfcRepresentationItem.GeometryGenerateOptions(elem.Database), null, ids);
                List<GH_RvtParameter> ghpL = new List<GH_RvtParameter>();
                // One property set is shared by every generated member, and its StepId is added to
                // ids so it is included in the data handed to setData.
                if (DA.GetDataList(9, ghpL))
                {
                    IfcPropertySet psMem = new IfcPropertySet("Revit Element Parameters", ghpL.ConvertAll(a => a.Value as IfcProperty));
                    ids.Add(psMem.StepId);
                    foreach (IfcStructuralCurveMember ism in sms)
                        psMem.RelateObjectDefinition(ism);
                }
                // Runs after the property set is made so that its id is included.
                setData(belvaFenPriority.Instance.Database, ids);
                // Output is set only for a non-null, non-empty member list.
                if (null != sms)
                {
                    if (sms.Count > 0)
                        DA.SetDataList(0, sms.ConvertAll(a => new GH_IFCStructuralCurveMember(a)));
                }
            }
        }
        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this GUID, so changing it
        /// breaks existing files.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{3230fdb9-43f6-4ef4-ae58-8962aedc7ba0}"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vdn; } }
    }
}
