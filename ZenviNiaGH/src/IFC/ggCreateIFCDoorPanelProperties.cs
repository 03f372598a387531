/*
 * Builds one IfcDoorPanelProperties object per solve from Grasshopper inputs and outputs it
 * wrapped in GH_IFCDoorPanelProperties. SolveInstance reads inputs by the indices that
 * RegisterInputParams creates, so the two must change together. Integer choices are cast to the
 * component's own enums and then matched by member name to the IFC enums. Panel width and depth
 * are range-checked before they are stored.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCDoorPanelProperties : ggGuidCompIFC
    {
        public ggCreateIFCDoorPanelProperties() : base("Create IfcDoorPanelProperties", "DoorPanelProperties", "Create IFC Door Panel Properties, values left unset will inherit from owning IfcDoorType when applicable", "IFC", "Sets")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }

        /// <summary>
        /// Member order sets the integer that the OperationType input accepts, from 0 for SWINGING
        /// to 7 for NOTDEFINED. The names must equal IfcDoorPanelOperationEnum members for the
        /// name-based conversion to find them.
        /// </summary>
        public enum DoorPanelOperationEnum
        {
            SWINGING,
            DOUBLE_ACTING,
            SLIDING,
            FOLDING,
            REVOLVING,
            ROLLINGUP,
            USERDEFINED,
            NOTDEFINED,//Default
        }

        /// <summary>
        /// Integers 0 to 3 select LEFT, MIDDLE, RIGHT and NOTDEFINED in that order. Conversion to
        /// IfcDoorPanelPositionEnum goes by name, so the order only changes what an integer input
        /// means.
        /// </summary>
        public enum DoorPanelPositionEnum
        {
            LEFT,
            MIDDLE,
            RIGHT,
            NOTDEFINED,//Default
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("GUID", "G", "Unique identifier GlobalID of IfcProduct, passed as 22 length string, generated from RhinoDoc if omitted, manually pass an empty string to generate a new one", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item, ggUtil.FormatIdentifier(typeof(IfcDoorPanelProperties).Name, false));
            pManager.AddTextParameter("Description", "De", "Description of IfcDoorPanelProperties", GH_ParamAccess.item, "");
            pManager.AddNumberParameter("Depth", "De", "Area of IfcSpaceHeater", GH_ParamAccess.item);
            string[] strs = Enum.GetNames(typeof(DoorPanelOperationEnum));
            pManager.AddIntegerParameter("OperationType", "OT", "OperationType" + ggGHBasic.ListPaths(strs), GH_ParamAccess.item, (int)DoorPanelOperationEnum.NOTDEFINED);
            // pManager[4] is OperationType only because it is the fifth input registered.
            // Inserting an input above it shifts this index and the index 6 used for Position.
            ggGHBasic.AddNamedValues(pManager[4] as Grasshopper.Kernel.Parameters.Param_Integer, strs);
            pManager.AddNumberParameter("Width", "Wp", "PanelWidth of IfcDoorPanel, PanelWidth==0 is 1:1 (Depth defined for corresponding DoorPanelProperties otherwise becomes 1:5, etc", GH_ParamAccess.item);
            strs = Enum.GetNames(typeof(DoorPanelPositionEnum));
            pManager.AddIntegerParameter("Position", "Op", "PanelPosition of IfcDoorPanelProperties|" + ggGHBasic.ListPaths(strs), GH_ParamAccess.item, (int)DoorPanelPositionEnum.NOTDEFINED);
            ggGHBasic.AddNamedValues(pManager[6] as Grasshopper.Kernel.Parameters.Param_Integer, strs);
            // Name and OperationType stay required, but both carry default values.
            pManager[0].Optional = pManager[2].Optional = pManager[3].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("DoorPanelProperties", "DP", "Associated IfcDoorPanelProperties", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string guid = "";
            string name = "";
            string description = "";
            DoorPanelOperationEnum operationType = DoorPanelOperationEnum.NOTDEFINED;
            DoorPanelPositionEnum panelPosition = DoorPanelPositionEnum.NOTDEFINED;
            IfcDoorPanelOperationEnum ifcDoorPanelOperationEnum = IfcDoorPanelOperationEnum.NOTDEFINED;
            IfcDoorPanelPositionEnum ifcDoorPanelPositionEnum = IfcDoorPanelPositionEnum.NOTDEFINED;
            int operationTypeIndex = 0, ippi = 0;
            double depth = 0, panelWidth = 0;
            DA.GetData(0, ref guid);
            // Name gates the whole solve: without it no object is created and the output stays
            // empty.
            if (DA.GetData(1, ref name))
            {
                DatabaseIfc db = belvaFenPriority.Instance.Database;
                IfcDoorPanelProperties dpp = new IfcDoorPanelProperties(db) { Guid = getGuid(guid), Name = name };
                if (DA.GetData(2, ref description))
                    dpp.Description = description;
                DA.GetData(4, ref operationTypeIndex);
                DA.GetData(6, ref ippi);
                // Casting an int to an enum does not throw. Enum.TryParse gives the zero value of
                // the IFC enum when no member has that name. Any exception here is swallowed, and
                // OperationType is then left unassigned by this component.
                try
                {
                    operationType = (DoorPanelOperationEnum)operationTypeIndex;
                    Enum.TryParse<IfcDoorPanelOperationEnum>(operationType.ToString(), out ifcDoorPanelOperationEnum);
                    dpp.OperationType = ifcDoorPanelOperationEnum;
                }
                catch
                { }
                // Position uses the same mapping: an input of 2 becomes RIGHT, then the IFC member
                // named RIGHT.
                try
                {
                    panelPosition = (DoorPanelPositionEnum)ippi;
                    Enum.TryParse<IfcDoorPanelPositionEnum>(panelPosition.ToString(), out ifcDoorPanelPositionEnum);
                    dpp.PanelPosition = ifcDoorPanelPositionEnum;
                }
                catch
                { }
                // Width is taken as a ratio. A value of 0.5 is stored, while 1.2 or -0.1 only
                // raises a warning and leaves PanelWidth unassigned.
                if (DA.GetData(5, ref panelWidth))
                {
                    if (panelWidth < 0 || panelWidth>1)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "PanelWidth should be expressed as a ratio (0 to 1)");
                        panelWidth = double.NaN;
                    }
                    else
                        dpp.PanelWidth = panelWidth;
                }
                // Depth must reach the database tolerance. A smaller value, such as 0 when the
                // tolerance is positive, only raises a warning and PanelDepth stays unassigned.
                if (DA.GetData(3, ref depth))
                {
                    if (depth < db.Tolerance)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Depth too small");
                        depth = double.NaN;
                    }
                    else
                        dpp.PanelDepth = depth;
                }
        
                DA.SetData(0, new GH_IFCDoorPanelProperties(dpp));
                setData(dpp);
            }
        }
        /// <summary>
        /// Grasshopper identifies this component in saved definitions by this GUID, so changing it
        /// orphans existing instances.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("8FB54E9E-C4B0-4DD0-806D-0E0B40449490"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.IfcDoorTypeP; } }
    }
}
