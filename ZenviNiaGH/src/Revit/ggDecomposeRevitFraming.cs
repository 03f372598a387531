/*
 * Reverses framing creation by reading an IfcMember wrapped as a Revit framing element back into
 * Grasshopper outputs. These outputs are the type label, member type, name, world-space centre
 * line, cardinal point, first profile and single-value properties. Each output is set only when
 * the member holds the matching data; missing parts leave their outputs empty instead of failing.
 */
using Rhino.Geometry;
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZenviNia.Ifc;

namespace ZenviNia.GH.Revit
{
    public class ggDecomposeRevitFraming : IFC.ggCreateRevitElementGeneric
    {
        public ggDecomposeRevitFraming() : base("DecomposeRevitFraming", "dcpRvtFraming", "Decomposes Revit Framing Element into member type and centre line", Ribbon.RibbonPanel_Revit, "Component to decompose Revit Framing element.")
        { }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("RvtFraming", "RvtFraming", "Framing element representing given member", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("PredefinedType", "PredefinedType", "Predefined Type of IfcMember in Curve\nSee https://standards.buildingsmart.org/IFC/DEV/IFC4_2/FINAL/HTML/link/ifcmemberenum.htm", GH_ParamAccess.item);
            pManager.AddGenericParameter("Type", "Type", "Revit Type of member at curve", GH_ParamAccess.item) ;
            pManager.AddTextParameter("Name", "Name", "Member Name in Revit", GH_ParamAccess.item);
            pManager.AddCurveParameter("CenterLine", "CenterLine", "Center Line of Framing", GH_ParamAccess.item);
            pManager.AddVectorParameter("Direction", "Direction", "Direction from the member axis to the working point.\nSee https://standards.buildingsmart.org/IFC/RELEASE/IFC4X1/HTML/lexical/IfcMember.htm", GH_ParamAccess.item);
            pManager.AddTextParameter("JustTo", "JustTo", "Justification at Start of CenterLine when member in section\nSee https://standards.buildingsmart.org/IFC/RELEASE/IFC4_1/HTML/lexical/IfcMaterialProfileSet.htm", GH_ParamAccess.item);
            pManager.AddGenericParameter("Profile", "Profile", "Profile Defintion", GH_ParamAccess.item) ;
            pManager.AddGenericParameter("Parameter", "Parameter", "Parameters or List of Parameters are stored against the member in Revit", GH_ParamAccess.list) ;
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_RvtFraming rf = null;
                if (DA.GetData(0, ref rf))
                {
                    IfcMember member = rf.Value as IfcMember;
                    // ObjectType is preferred because the create component stores the usage name
                    // there for USERDEFINED members; the predefined type name is used only when
                    // ObjectType is null.
                    DA.SetData(0, member.ObjectType ?? member.PredefinedType.ToString());
                    IfcMemberType memberType = member.RelatingType() as IfcMemberType ;
                    if(memberType != null)
                        DA.SetData(1, new GH_RvtMemberType(memberType));
                    DA.SetData(2, member.Tag);
                    // Only the first IfcCurve found across all representation items is used as the
                    // centre line.
                    IfcCurve crv = member.Representation.Representations.SelectMany(a => a.Items).OfType<IfcCurve>().FirstOrDefault() ;
                    if (crv != null)
                    {
                        // The curve is defined in the member's local placement, so the placement
                        // transform is applied to move it into world coordinates before output.
                        Transform transform = member.ObjectPlacement.Transform();
                        Curve cr = crv.GetCurve(new IfcRepresentationItem.GeometryGenerateOptions(crv.Database), null) ;
                        if (cr != null)
                        {
                            cr.Transform(transform);
                            DA.SetData(3, cr);
                        }
                    }
                    // Justification and profile are available only when the material is a
                    // profile-set usage; for any other material, outputs 5 and 6 stay empty.
                    if (member.MaterialSelect is IfcMaterialProfileSetUsage mpsu)
                    {
                        DA.SetData(5, mpsu.CardinalPoint.ToString());
                        // Only the first profile of the profile set is returned; a missing profile
                        // set yields null, and the profile output stays empty.
                        IfcProfileDef profile = mpsu.ForProfileSet?.MaterialProfiles.Select(x => x.Profile).FirstOrDefault();
                        if (profile != null)
                            DA.SetData(6, new GH_RvtProfileDef(profile));
                    }
                    // Every single-value property from every property set defining the member is
                    // flattened into one list, including the Pset_RevitType_Other set that the
                    // create component adds.
                    List<IfcPropertySingleValue> values = member.IsDefinedBy.SelectMany(a => a.RelatingPropertyDefinition).OfType<IfcPropertySet>().SelectMany(a => a.HasProperties.Values).OfType<IfcPropertySingleValue>().ToList();
                    if (values.Count > 0)
                        DA.SetDataList(7, values.Select(a => new GH_RvtParameter(a)));
                }
            }
            catch (Exception ex)
            {
                // Any exception clears the first output and reports its message and stack trace as
                // a runtime error.
                DA.SetData(0, null);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solve Instance Exception:" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// This fixed GUID identifies the component in saved Grasshopper definitions and has to
        /// remain unchanged for those files to load it.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("B1801808-83F2-4C26-8AAA-39B630F46DC8"); } }

        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.I_CreateRevitFraming; } }
    }
}
