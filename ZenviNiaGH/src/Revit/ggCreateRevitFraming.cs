/*
 * Builds an IFC structural member from Grasshopper inputs and outputs it wrapped as a Revit
 * framing element. SolveInstance maps the integer usage to a Revit instance usage and an IFC
 * predefined type, then checks the centre-line curve. The curve must be planar and non-degenerate,
 * and a polyline is accepted only if it reduces to one straight segment. The member is then built
 * through the line, arc or general-curve constructor. Name, type, object type, an optional
 * property set and optional attributes are attached. A single rems list is passed through every
 * constructor and then handed to setData with the database.
 */
using Rhino.Geometry ;
using Grasshopper.Kernel ;
using Grasshopper.Kernel.Parameters ;
using Grasshopper.Kernel.Types ;
using System ;
using System.Collections.Generic ;
using System.Linq ;
using System.Windows.Forms;
using ZenviNia.Ifc;
using System.Drawing;

namespace ZenviNia.GH.Revit
{
    public class ggCreateRevitFraming : IFC.ggCreateRevitElementGeneric
    {
        public ggCreateRevitFraming() : base("CreateRevitFraming", "RvtFraming", "Creates a Revit Framing Element, a member following a line", Ribbon.RibbonPanel_Revit, "Component to create Revit Framing element. Expects one or more GH_RevitMemberType instances that are defined in the Revit project. The Curve input must be co-Planar with the Plane defined by ReferenceVector and have a successful TryGetPLane(out Rhino.Geometry.Plane plane) function")
        { }
        public override GH_Exposure Exposure => GH_Exposure.secondary ;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The enum names are listed in the description and attached as named values, so the
            // integer input can be picked by name; the integer itself is decoded later in
            // SolveInstance.
            string[] members = Enum.GetNames(typeof(RevitStructuralFramingUsage));
            pManager.AddIntegerParameter("Usage", "Usage", "Structural Framing Usage\n\n" + ggGHBasic.ListPaths(members), GH_ParamAccess.item, 3);
            ggGHBasic.AddNamedValues(pManager[0] as Param_Integer, members);
            pManager.AddGenericParameter("Member Type", "MemberType", "Framing to be correlated with a Revit Framing", GH_ParamAccess.item) ;
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item, "");
            pManager.AddCurveParameter("Curve", "Curve", "Center Line of Framing", GH_ParamAccess.item) ;
            pManager.AddVectorParameter("Reference Vector", "RefVector", "This vector, along with the curve will define a WorkingPlane", GH_ParamAccess.item) ;

            string[] justification = Enum.GetNames(typeof(RvtJustification)) ;
            int index0 = pManager.AddIntegerParameter("Start", "JustStart", "Justification at Start of CenterLine\n\n" + ggGHBasic.ListPaths(justification), GH_ParamAccess.item, 4);
            ggGHBasic.AddNamedValues(pManager[index0] as Param_Integer, justification) ;
            pManager.AddGenericParameter("Profile", "Profile", "Profile Definition", GH_ParamAccess.item) ;
            pManager.AddGenericParameter("Parameter", "Parameter", "Parameter or List of Parameter to be applied", GH_ParamAccess.list) ;
            pManager.AddGenericParameter("Attributes", "Attr", "Grasshopper ElementAttributes to store in the Out element\nA value of null will generate a new ElementAttribute instance", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Working Plane", "WrPlane", "Working Plane", GH_ParamAccess.list) ;
            // Inputs 2 (Name), 4 (RefVector), 6 (Profile), 7 (Parameter), 8 (Attributes) and 9
            // (WrPlane) may be left empty, while Usage and JustStart fall back to their defaults;
            // MemberType and Curve must be supplied.
            pManager[2].Optional = pManager[4].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = true ;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("RvtFraming", "RvtFraming", "Framing element representing given member", GH_ParamAccess.item) ;
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                // Every member is created in the uppermost building of the shared database, and
                // that building's database tolerance drives all geometric checks below.
                IfcBuilding building = belvaFenPriority.Instance.Database.Project.UppermostBuilding();
                RevitStructuralInstanceUsage usage = RevitStructuralInstanceUsage.HorizontalBracing;
                int i = 0;
                if (DA.GetData(0, ref i))
                {
                    try
                    {
                        // Each framing-usage integer is compared with the enum's values: 0 becomes
                        // Girder, Secondary becomes Joist, Tertiary becomes Purlin,
                        // VerticalBracing becomes Brace, PlanBracing becomes HorizontalBracing,
                        // and KickerBracing and Other keep their names; any other number leaves
                        // the HorizontalBracing default.
                        usage = i == (int)RevitStructuralFramingUsage.Other ? RevitStructuralInstanceUsage.Other : i == 0 ? RevitStructuralInstanceUsage.Girder : i == (int)RevitStructuralFramingUsage.Secondary ? RevitStructuralInstanceUsage.Joist : i == (int)RevitStructuralFramingUsage.Tertiary ? RevitStructuralInstanceUsage.Purlin : i == (int)RevitStructuralFramingUsage.VerticalBracing ? RevitStructuralInstanceUsage.Brace : i == (int)RevitStructuralFramingUsage.PlanBracing ? RevitStructuralInstanceUsage.HorizontalBracing : i == (int)RevitStructuralFramingUsage.KickerBracing ? RevitStructuralInstanceUsage.KickerBracing : usage;
                    }
                    catch (Exception)
                    {
                    }
                }

                // Only Brace, Purlin and TrussChord have a matching IFC predefined type; every
                // other usage stays USERDEFINED, and its usage name is stored as ObjectType
                // further down.
                IfcMemberTypeEnum type = IfcMemberTypeEnum.USERDEFINED ;
                if (usage == RevitStructuralInstanceUsage.Brace)
                    type = IfcMemberTypeEnum.BRACE;
                else if (usage == RevitStructuralInstanceUsage.Purlin)
                    type = IfcMemberTypeEnum.PURLIN;
                else if(usage == RevitStructuralInstanceUsage.TrussChord)
                    type = IfcMemberTypeEnum.CHORD;
                string name = "";
                double tol = building.Database.Tolerance;
                DA.GetData(2, ref name);
                GH_ElementAttributes attr = null;
                DA.GetData(8, ref attr);
                List<Plane> wrkpln = new List<Plane>();
                DA.GetDataList(9, wrkpln);
                IGH_Goo myGoo = null;
                if (DA.GetData(1, ref myGoo))
                {
                    // The member type may arrive either as the dedicated wrapper or as a generic
                    // object wrapper around an IfcMemberType; anything else ends the solve with an
                    // error.
                    IfcMemberType memType = myGoo is GH_RvtMemberType ? (myGoo as GH_RvtMemberType).Value as IfcMemberType : myGoo is GH_ObjectWrapper ? (myGoo as GH_ObjectWrapper).Value as IfcMemberType : null;
                    if (memType == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to obtain MemberDefinition in first input parameter") ;
                        return ;
                    }
                    GH_Curve ghcrv = null;
                    if (DA.GetData(3, ref ghcrv))
                    {
                        Plane pln = Plane.Unset;
                        // Planarity is tested within the database tolerance, so points a little
                        // off the plane are still accepted.
                        if (!ghcrv.Value.TryGetPlane(out pln, tol))
                        {
                            DA.SetData(0, null);
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve must be co-Planar");
                            return ;
                        }
                        PolylineCurve plc = ghcrv.Value as PolylineCurve;
                        if (plc != null)
                        {
                            // A polyline is reduced to the chord joining its ends when every
                            // interior vertex lies within tolerance of that finite segment; for
                            // example, vertices (0,0,0), (5,0.0001,0) and (10,0,0) with tol 0.001
                            // collapse to a single LineCurve from (0,0,0) to (10,0,0).
                            Line lnCrv = new Line(plc.PointAtStart, plc.PointAtEnd);
                            Polyline pl = null;
                            if (plc.TryGetPolyline(out pl))
                            {
                                bool simple = true;
                                // Only interior vertices are checked, because the endpoints lie on
                                // the chord by construction; a two-point polyline skips the loop
                                // and is always simple.
                                for (int j = 1; j < pl.Count - 1; j++)
                                {
                                    Point3d closest = lnCrv.ClosestPoint(pl[j], true);
                                    if (closest.DistanceTo(pl[j]) > tol)
                                    {
                                        simple = false;
                                        break;
                                    }
                                }
                                if (simple)
                                {
                                    ghcrv = new GH_Curve(new LineCurve(lnCrv));
                                }
                                else
                                {
                                    DA.SetData(0, null);
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve must be linear");
                                    return;
                                }
                            }
                            else
                            {
                                DA.SetData(0, null);
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Polylines must have 2+ points");
                                return;
                            }
                        }
                        // With no vector supplied, Vector3d.Unset is passed on to the IfcMember
                        // constructor unchanged.
                        Vector3d refVector = Vector3d.Unset;
                        DA.GetData(4, ref refVector);
                        IfcCardinalPointReference cp = IfcCardinalPointReference.MID;
                        int iCp = 5 ;
                        if (DA.GetData(5, ref iCp))
                        {
                            try
                            {
                                // Input n becomes cardinal point n + 1, except that 9 becomes
                                // DEFAULT; the default input 4, for example, becomes enum value 5.
                                cp = iCp == 9 ? IfcCardinalPointReference.DEFAULT : (IfcCardinalPointReference)(iCp + 1);
                            }
                            catch (Exception)
                            {
                            }
                        }

                        Curve cvCopy = ghcrv.Value.DuplicateCurve();
                        // A curve shorter than the tolerance cannot define a member, so the solve
                        // stops at this point.
                        if (cvCopy.GetLength() < tol)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve is too short for member");
                            return;
                        }
                        List<int> rems = new List<int>();
                        BaseClassIfc ifcMember = null;
                        // Construction is chosen by shape. A linear curve is rebuilt from its
                        // endpoints as a Line, an arc within tolerance uses the Arc overload, and
                        // anything else goes through the general curve conversion with
                        // database-specific options.
                        if (cvCopy.IsLinear(tol))
                        {
                            Line ln = new Line(cvCopy.PointAtStart, cvCopy.PointAtEnd);
                            ifcMember = new IfcMember(building, memType, ln, refVector, cp, wrkpln, rems) { Guid = getGuid("") };
                        }
                        else if (cvCopy.TryGetArc(out Arc arc, building.Database.Tolerance))
                        {
                            ifcMember = new IfcMember(building, memType, arc, refVector, cp, wrkpln, rems) { Guid = getGuid("") };
                        }
                        else
                        {
                            IfcRepresentationItem.ConvertCurveOptions cco = new IfcRepresentationItem.ConvertCurveOptions(building.Database);
                            ifcMember = new IfcMember(building, memType, cvCopy, refVector, cp, wrkpln, cco, rems) { Guid = getGuid("") };
                        }
                        if (ifcMember != null)
                        {
                            (ifcMember as IfcMember).Tag = name;
                            (ifcMember as IfcMember).PredefinedType = type;
                            // A USERDEFINED member records its usage name (e.g. "Girder") as
                            // ObjectType. For other types, ObjectType repeats the predefined type
                            // name only when the database release value is below 3.
                            if (type == IfcMemberTypeEnum.USERDEFINED)
                                (ifcMember as IfcMember).ObjectType = usage.ToString();
                            else if ((int)ifcMember.Database.Release < 3)
                                (ifcMember as IfcMember).ObjectType = type.ToString();
                            GH_RvtFraming framing = new GH_RvtFraming(ifcMember as IfcMember);
                            List<GH_RvtParameter> parameters = new List<GH_RvtParameter>();
                            // Only non-null wrappers whose value is an IfcProperty are kept. If
                            // any remain, they are grouped into one property set named
                            // Pset_RevitType_Other and related to the member; an empty or
                            // all-invalid list creates no set.
                            if (DA.GetDataList(7, parameters) && parameters != null)
                            {
                                List<IfcProperty> literalParameters = parameters
                                    .Where(a => a != null)
                                    .Select(a => a.Value)
                                    .OfType<IfcProperty>()
                                    .ToList();
                                if (literalParameters.Count > 0)
                                    new IfcPropertySet("Pset_RevitType_Other", literalParameters, rems).RelateObjectDefinition(ifcMember as IfcMember);
                            }
                            // setData receives the shared database together with every entry the
                            // constructors and the property set added to rems.
                            setData(belvaFenPriority.Instance.Database, rems);
                            DA.SetData(0, framing);
                            // Attributes are applied to the member after the wrapper has been
                            // output, so the wrapper and the attributes refer to the same
                            // IfcMember object.
                            if (attr != null)
                                attr.Value.applyAttributes(ifcMember as IfcMember);
                        }
                        else
                            DA.SetData(0, null);
                    }
                    else
                    {
                        DA.SetData(0, null);
                        return;
                    }
                }
                else
                {
                    DA.SetData(0, null);
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any exception clears the output and reports its message and stack trace as a
                // runtime error.
                DA.SetData(0, null);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solve Instance Exception:" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this fixed GUID, so
        /// changing it breaks existing files that use this component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("02822E89-94CE-43F1-851A-8BE71EECE27E"); } }

        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.I_CreateRevitFraming; } }
    }
}
