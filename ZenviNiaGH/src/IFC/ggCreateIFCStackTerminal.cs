/*
 * A Grasshopper component creates an IfcStackTerminal from a representation item placed in a
 * spatial structure element, with an optional name and a predefined type chosen through a
 * dedicated enum parameter. The chosen integer is cast to the local StackTerminalTypeEnum and
 * converted to the IFC enum by name. After creation, the element's ids go to the base's setData,
 * the element is added to the spatial element through AddElement, and then it is output.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Class providing Grasshopper Parameter for IfcStackTerminalType
    /// </summary>
    public class ParamIfcStackTerminalType : ggEnumParam<ggCreateIFCStackTerminalElement.StackTerminalTypeEnum>
    {
        public ParamIfcStackTerminalType()
            : base()
        {
        }
        public override System.Guid ComponentGuid { get { return new System.Guid("18c80aba-fce8-47bd-9c7d-332b09a8dafb"); } }
    }
    /// <summary>
    /// Class providing Grasshopper Component to create IfcStackTerminal
    /// </summary>
    public class ggCreateIFCStackTerminalElement : ggGuidCompIFC
    {
        /// <summary>
        /// Positions give the picked integers: BIRDCAGE 0, COWL 1, RAINWATERHOPPER 2, USERDEFINED 3
        /// and NOTDEFINED 4. The names have to match IfcStackTerminalTypeEnum for the name-based
        /// conversion.
        /// </summary>
        public enum StackTerminalTypeEnum { BIRDCAGE, COWL, RAINWATERHOPPER, USERDEFINED, NOTDEFINED };
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        /// <summary>
        /// Initializes a new instance of the ggCreateIFCStackTerminalElement class.
        /// This public constructor establishes the Grasshopper Component responsible for generating IfcStackTerminal objects.
        /// </summary>
        public ggCreateIFCStackTerminalElement() : base("IFC.StackTerminal", "StackTerminal", "Description", prireVik.IFCTab, prireVik.PlumbingTubCategory) { Hidden = true; }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGeometryParameter("IFCRepresentationItem", "Item", "Representation of element shape.", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Name", "Name", "Name to assign to ßeiN", GH_ParamAccess.item);
            pManager.AddGeometryParameter("IfcSpatialStructureElement", "SE", "IfcSpatialStructureElement to be associated with Stack Terminal", GH_ParamAccess.item);
            ParamIfcStackTerminalType psplit = new ParamIfcStackTerminalType();
            ggGHBasic.AddNamedValues(psplit, Enum.GetNames(typeof(StackTerminalTypeEnum)));
            pManager.AddParameter(psplit, "PredefinedType", "PD", "PredefinedType", GH_ParamAccess.item);
            // Name (1) and PredefinedType (3) may be empty. The representation item (0) and
            // spatial element (2) are required, because SolveInstance outputs nothing without
            // them.
            Params.Input[1].Optional = Params.Input[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcStackTerminal", "StackTerminal", "IfcStackTerminal", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationItem ghRepItem = null;
            // If the representation item (input 0) is absent, no output is produced.
            if (DA.GetData(0, ref ghRepItem))
            {
                // An empty GH_String default makes an unconnected name come through as an empty
                // string.
                GH_String ghName = new GH_String("");
                DA.GetData(1, ref ghName);
                GH_IFCSpatialStructureElement ghST = null;
                if (DA.GetData(2, ref ghST))
                {
                    IfcStackTerminalTypeEnum pdIfc = IfcStackTerminalTypeEnum.NOTDEFINED;
                    StackTerminalTypeEnum pd = StackTerminalTypeEnum.NOTDEFINED;
                    int pos = 0;
                    // Without a predefined type, pdIfc stays NOTDEFINED. For example, 2 becomes
                    // RAINWATERHOPPER and is parsed by that name into IfcStackTerminalTypeEnum.
                    if (DA.GetData(3, ref pos))
                    {
                        try
                        {
                            pd = (StackTerminalTypeEnum)pos;
                            Enum.TryParse(pd.ToString(), out pdIfc);
                        }
                        catch (Exception) { }
                    }
                    // ids is passed to CreateFromItem and then receives the terminal's StepId. The
                    // list goes to setData along with the shared database.
                    List<int> ids = new List<int>();
                    IfcStackTerminal stu = new IfcStackTerminal((IfcSpatialStructureElement)ghST.Value, null, IfcProductDefinitionShape.CreateFromItem((IfcRepresentationItem)ghRepItem.Value, ids), null) { Guid = getGuid(""), Name = ghName.Value, PredefinedType = pdIfc };
                    ids.Add(stu.StepId);
                    
                    GH_IFCElement ghSU = new GH_IFCElement(stu);
                    setData(belvaFenPriority.Instance.Database, ids);

                    // The wrapped element is added to the spatial element goo from input 2 before
                    // it is set as output.
                    ghST.AddElement(ghSU);
                    DA.SetData(0, ghSU);
                }
            }
        }
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("808d29ec-db37-4b9e-9730-70a26475fbf8"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vel; } }
    }
}
