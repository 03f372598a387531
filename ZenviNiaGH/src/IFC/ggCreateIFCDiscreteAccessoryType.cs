/*
 * Builds an IFC discrete accessory type from a predefined-type integer, a name, a representation
 * map and optional text attributes. The result is output wrapped as a Grasshopper element type.
 * The integer input is offered as named values from the nested enum and translated to the IFC enum
 * by name. If the name or the representation map is missing, the component returns without output.
 * The new type's step ID is passed to setData on the shared database.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

using ZenviNia.SolviFen;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCDiscreteAccessoryType : ggGuidCompIFC
    {
        public ggCreateIFCDiscreteAccessoryType() : base(nameof(ggCreateIFCDiscreteAccessoryType), nameof(ggCreateIFCDiscreteAccessoryType), 
            "Creates a IFC Discrete Accessory Type used for connecting precast elements required for shoes, brackets or anchor plates", 
            ggGHBasic.subCategoryTxt, ggGHBasic.categoryTxt) { }
        public override GH_Exposure Exposure => GH_Exposure.senary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            String[] options = Enum.GetNames(typeof(DiscreteAccessoryTypeEnum));
            // Default 4 is the position of NOTDEFINED in the nested enum, and the named values let
            // users pick by label instead of by number.
            Int32 index = pManager.AddIntegerParameter("Predefined Type", "Type", "Predefined Type\n" + ggGHBasic.ListPaths(options), GH_ParamAccess.item, 4);
            if (pManager[index] is Param_Integer ip)
                ggGHBasic.AddNamedValues(ip, options);
            pManager.AddGenericParameter("Representation Map", "Representation Map", "Representation Map", GH_ParamAccess.item);
            pManager.AddTextParameter("Global ID", "Global Id", "Global ID", GH_ParamAccess.item,"");
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item,"");

            pManager.AddTextParameter("Type", "Type", "Type", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "Tag", "Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Element Type", "Element Type", "Element Type", GH_ParamAccess.item, "");

            // Global ID, Name, Description, Type and Tag are marked optional, though SolveInstance
            // still returns early without a Name.
            pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC Discrete Accessory Type", "IFC Discrete Accessory Type", "IFC Discrete Accessory Type", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The base solve runs before any input of this component is read.
            base.SolveInstance(DA);

            // Stays NOTDEFINED when no integer arrives.
            IfcDiscreteAccessoryTypeEnum predefType = IfcDiscreteAccessoryTypeEnum.NOTDEFINED;
            int index = 0;
            if (DA.GetData<Int32>(0, ref index))
            {
                try
                {
                    // The integer is cast to the nested enum and its name is parsed into the IFC
                    // enum, so matching relies on the two enums sharing member names, not order.
                    // For example, 2 becomes SHOE and then the IFC SHOE value.
                    DiscreteAccessoryTypeEnum ratioEnum = (DiscreteAccessoryTypeEnum)index;
                    Enum.TryParse(ratioEnum.ToString(), out predefType);
                }
                catch (Exception)
                { }
            }

            string name = "", description = "";
            // Without a name nothing is created or output.
            if (!DA.GetData<String>(3, ref name))
                return;
            DA.GetData<String>(4, ref description);

            GH_IFCRepresentationMap ghR = null;
            if (DA.GetData<GH_IFCRepresentationMap>(1, ref ghR))
            {
                List<int> lstepIDs = new List<int>();
                string guid = "", tag = "", type = "";
                DA.GetData<String>(2, ref guid);
                DA.GetData<String>(6, ref tag);
                DA.GetData<String>(7, ref type);
                // The Guid comes from getGuid applied to the Global ID text, which defaults to
                // empty when not supplied.
                IfcDiscreteAccessoryType da = new IfcDiscreteAccessoryType(belvaFenPriority.Instance.Database, name, predefType) { Guid = getGuid(guid), Description = description, Tag = tag, ElementType = type };
                // The representation map input is attached as the type's only representation map
                // here.
                da.RepresentationMaps.Add(ghR.Value as IfcRepresentationMap);
                lstepIDs.Add(da.StepId);

                GH_IFCElementType ghType = new GH_IFCElementType(da);
                setData(belvaFenPriority.Instance.Database, lstepIDs);

                DA.SetData(0, ghType);
            }
        }
        public override Guid ComponentGuid => new Guid("654CD4E3-4494-42CA-AF36-182D4F2EBCD4");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.dot_net;
        /// <summary>
        /// Member order fixes the integers offered by input 0: ANCHORPLATE is 0 and NOTDEFINED is
        /// 4.
        /// </summary>
        public enum DiscreteAccessoryTypeEnum { ANCHORPLATE, BRACKET, SHOE, USERDEFINED, NOTDEFINED }
    }
}
