/*
 * A Grasshopper component creates an IfcWasteTerminal, such as a floor trap or roof drain, from a
 * representation item placed in a spatial structure element, with an optional name and predefined
 * type. The type index is cast to the local WasteTerminalTypeEnum and parsed by name into
 * IfcWasteTerminalTypeEnum. The ids of the created element are handed to setData, and the element
 * is output wrapped in GH_IFCElement.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Class providing Grasshopper Parameter for IfcWasteTerminalType
    /// </summary>
    public class ParamIfcWasteTerminalType : ggEnumParam<ggCreateIFCWasteTerminalElement.WasteTerminalTypeEnum>
    {
        public ParamIfcWasteTerminalType()
            : base()
        {
        }
        public override Guid ComponentGuid { get { return new Guid("225b8207-fbea-4019-939c-f0802ef077dc"); } }
    }
    /// <summary>
    /// Class providing Grasshopper Component to create IfcWasteTerminal
    /// </summary>
    public class ggCreateIFCWasteTerminalElement : ggGuidCompIFC
    {
        /// <summary>
        /// Order fixes the integers: FLOORTRAP 0, ROOFDRAIN 7, USERDEFINED 10 and NOTDEFINED 11.
        /// The names have to match IfcWasteTerminalTypeEnum for the conversion in SolveInstance.
        /// </summary>
        public enum WasteTerminalTypeEnum { FLOORTRAP, FLOORWASTE, GULLYSUMP, GULLYTRAP, GREASEINTERCEPTOR, OILINTERCEPTOR, PETROLINTERCEPTOR, ROOFDRAIN, WASTEDISPOSALUNIT, WASTETRAP, USERDEFINED, NOTDEFINED };

        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        /// <summary>
        /// Initializes a new instance of the ggCreateIFCWasteTerminalElement class.
        /// This public constructor establishes the Grasshopper Component responsible for generating IfcWasteTerminal objects.
        /// </summary>
        public ggCreateIFCWasteTerminalElement() : base("IFC.WasteTerminal", "WasteTerminal", "Description", prireVik.IFCTab, prireVik.PlumbingTubCategory) { Hidden = true; }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGeometryParameter("IFCRepresentationItem", "Item", "Representation of element shape.", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Name", "Name", "Name to assign to IfcWasteTerminal", GH_ParamAccess.item);
            pManager.AddGeometryParameter("IfcSpatialStructureElement", "SE", "IfcSpatialStructureElement to be associated with IfcWasteTerminal", GH_ParamAccess.item);
            ParamIfcWasteTerminalType psplit = new ParamIfcWasteTerminalType();
            ggGHBasic.AddNamedValues(psplit, Enum.GetNames(typeof(WasteTerminalTypeEnum)));
            pManager.AddParameter(psplit, "PredefinedType", "PD", "PredefinedType", GH_ParamAccess.item);
            // Name and PredefinedType are optional. The representation item and spatial element
            // are required, and SolveInstance gives no output without them.
            Params.Input[1].Optional = Params.Input[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcWasteTerminal", "WasteTerminal", "IfcWasteTerminal", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationItem ghRepItem = null;
            // Without a representation item on input 0, nothing is created and the output stays
            // empty.
            if (DA.GetData(0, ref ghRepItem))
            {
                // Name is read straight into a string that starts empty, so an unconnected Name
                // input leaves it empty.
                string name = "";
                DA.GetData(1, ref name);
                GH_IFCSpatialStructureElement ghST = null;
                // The spatial structure element on input 2 is also required for creation.
                if (DA.GetData(2, ref ghST))
                {
                    IfcWasteTerminalTypeEnum pdIfc = IfcWasteTerminalTypeEnum.NOTDEFINED;
                    WasteTerminalTypeEnum pd = WasteTerminalTypeEnum.NOTDEFINED;
                    int pos = 0;
                    // If input 3 is empty, NOTDEFINED is used. Otherwise, for example, 7 becomes
                    // ROOFDRAIN, and that name is parsed into the IFC enum.
                    if (DA.GetData(3, ref pos))
                    {
                        try
                        {
                            pd = (WasteTerminalTypeEnum)pos;
                            Enum.TryParse(pd.ToString(), out pdIfc);
                        }
                        catch (Exception) { }
                    }
                    // ids is given to CreateFromItem and then receives the terminal's StepId.
                    // setData gets the list with the shared database.
                    List<int> ids = new List<int>();
                    // The terminal sits in the spatial element from input 2, with a shape built
                    // from the representation item plus the name and converted predefined type.
                    IfcWasteTerminal stu = new IfcWasteTerminal((IfcSpatialStructureElement)ghST.Value, null, IfcProductDefinitionShape.CreateFromItem((IfcRepresentationItem)ghRepItem.Value, ids), null) { Guid = getGuid(""), Name = name, PredefinedType = pdIfc };
                    ids.Add(stu.StepId);
                    
                    GH_IFCElement ghSU = new GH_IFCElement(stu);
                    setData(belvaFenPriority.Instance.Database, ids);
                    
                    DA.SetData(0, ghSU);
                }
            }
        }
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("6b59c897-38cd-46c2-808a-e7c235c73431"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vfo; } }
    }
}
