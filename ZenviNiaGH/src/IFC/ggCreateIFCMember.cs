/*
 * Builds an IfcMember from a representation item inside a spatial element, taking identity fields
 * from an optional element-parameters object, an optional member type and an optional material.
 * Inputs are read in this order: location, element parameters, representation, type, material. A
 * missing location or representation ends the solve without output. The type integer is cast to
 * MemberTypeEnum and then matched by name to IfcMemberTypeEnum. After the member is built and
 * given its material, its step id joins those from shape creation, and the ids are passed to
 * setData with the shared database before the member is output.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCMember : ggCreateIFCElementGeneric
    {
        /// <summary>
        /// Member order sets the integer meaning of the MemberType input, e.g. 8 is RAFTER and 13
        /// is NOTDEFINED.
        /// </summary>
        public enum MemberTypeEnum { BRACE, CHORD, COLLAR, MEMBER, MULLION, PLATE, POST, PURLIN, RAFTER, STRINGER, STRUT, STUD, USERDEFINED, NOTDEFINED }
        public ggCreateIFCMember() : base(ZenviNia.Properties.Resources.NamePrefix + "Member", "Member","Create IFC Member",ZenviNia.Properties.Resources.ShortCode, ZenviNia.Properties.Resources.SubCategoryPrefix + "Element") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int mesh = pManager.AddGeometryParameter("Member Representation", "R", "Representation for IfcMember", GH_ParamAccess.item);
            int oVar = pManager.AddGenericParameter("IfcElementParams", "EP", "IfcElementParams to assign to element", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Member", "Footing", "Representation for IfcFooting", GH_ParamAccess.item);
            ParamIfcMemberType mParamTyoe = new ParamIfcMemberType();
            ggGHBasic.AddNamedValues(mParamTyoe, Enum.GetNames(typeof(MemberTypeEnum)));
            // The stored NOTDEFINED value means input 3 still yields a value when nothing is
            // connected to it.
            mParamTyoe.PersistentData.Append(new GH_Integer((int)MemberTypeEnum.NOTDEFINED));
            pManager.AddParameter(mParamTyoe, "MemberType", "MemberType", "MemberType", GH_ParamAccess.item);
            pManager.AddGenericParameter("IfcMaterial", "Material", "IfcMaterial", GH_ParamAccess.item);
            // Makes the material (last), the member type (second-last) and the element parameters
            // optional; the representation and the location stay required.
            pManager[pManager.ParamCount - 1].Optional = pManager[pManager.ParamCount - 2].Optional = pManager[oVar].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Member", "Member", "Member", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationItem ric = null;
            GH_IFCSpatialStructureElement spatial = null;
            // The location is read first; without it no other input is read.
            if (!DA.GetData<GH_IFCSpatialStructureElement>(2, ref spatial))
                return;
            GH_IFCElemParams ep = new GH_IFCElemParams();
            // With no parameters connected, the default GH_IFCElemParams is kept and given a fresh
            // Guid from getGuid(""); its other fields are copied onto the member as they stand.
            if (!DA.GetData<GH_IFCElemParams>(1, ref ep))
                ep.Value.Guid = getGuid("");
            if (!DA.GetData<GH_IFCRepresentationItem>(0, ref ric))
                return;
            IfcMemberTypeEnum eMember = IfcMemberTypeEnum.NOTDEFINED;
            MemberTypeEnum eMemberType = MemberTypeEnum.NOTDEFINED;
            int dataType = 0;
            if (DA.GetData(3, ref dataType))
            {
                try
                {
                    eMemberType = (MemberTypeEnum)dataType;
                    // The integer becomes a local enum member and its name is parsed into
                    // IfcMemberTypeEnum: 8 gives RAFTER on both sides, so the enums are linked by
                    // names; the TryParse result is discarded.
                    _ = Enum.TryParse(eMemberType.ToString(), out eMember);
                }
                catch (Exception) { }
            }
            List<int> lstItems = new List<int>();
            GH_IFCMaterial material = null;
            IfcMaterial im = null;
            // Without a connected material, im stays null and is still passed to SetMaterial
            // below.
            if (DA.GetData(4, ref material))
                im = (IfcMaterial)material.Value;
            IfcProduct product = spatial.Value as IfcProduct;
            IfcObjectPlacement oph = product.ObjectPlacement.IsXYPlane(product.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0)));
            // The identity fields all come from ep, while PredefinedType comes from the parsed
            // member type.
            IfcMember member = new IfcMember(product, oph, IfcProductDefinitionShape.CreateFromItem((IfcRepresentationItem)ric.Value, lstItems))
            { GlobalId = ep.Value.GlobalId, Name = ep.Value.Name, Description = ep.Value.Description, ObjectType = ep.Value.ObjectType, Tag = ep.Value.Tag, PredefinedType = eMember };
            member.SetMaterial(im);
            // The StepId is added after SetMaterial, following the ids that CreateFromItem
            // gathered.
            lstItems.Add(member.StepId);
            GH_IFCBuildingElement element = new GH_IFCBuildingElement(member);
            setData(belvaFenPriority.Instance.Database, lstItems);
            DA.SetData(0, element);
        }

        public override Guid ComponentGuid { get { return new Guid("4cff733b-346e-4ac8-bee7-a5994b81bef3"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.Member;
            }
        }
    }
}
