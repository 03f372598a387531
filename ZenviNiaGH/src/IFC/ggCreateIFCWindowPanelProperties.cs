/*
 * Builds one IFC window panel properties object from a name, an optional guid and description, an
 * operation and position chosen by integer, and an optional frame depth and thickness, and outputs
 * it wrapped as a goo. The integer inputs are read as the nested enums declared here and carried
 * over to the library enums by name. The object is created in the shared database from
 * belvaFenPriority.Instance and handed to setData after the output is set. Nothing is built when
 * Name yields no value.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCWindowPanelProperties : ggGuidCompIFC
    {
        public ggCreateIFCWindowPanelProperties() : base(belvaFenPriority.Instance.name(7), "WindowPanelProperties", "New IFC Window Panel Properties", belvaFenPriority.Instance.mCategory2, "Element") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager[pManager.AddTextParameter("Guid", "Guid", "Guid", GH_ParamAccess.item, "")].Optional = true;
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item, "Window panel");
            pManager[pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item, "")].Optional = true;
            
            // The operation and position inputs offer the enum names as named values, so a
            // member's position in each nested enum is the integer the user picks.
            string[] names = Enum.GetNames(typeof(WindowPanelOperationEnum)); 
            // Both defaults are NOTDEFINED, which is 13 for operation and 5 for position given the
            // member order below.
            pManager.AddIntegerParameter("Operation", "Operation", "0: " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)WindowPanelOperationEnum.NOTDEFINED);
            ggGHBasic.AddNamedValues(pManager[3] as Grasshopper.Kernel.Parameters.Param_Integer, names);
            
            names = Enum.GetNames(typeof(WindowPanelPositionEnum));
            pManager.AddIntegerParameter("PanelPosition", "PPostn", "0: " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)WindowPanelPositionEnum.NOTDEFINED);
            ggGHBasic.AddNamedValues(pManager[4] as Grasshopper.Kernel.Parameters.Param_Integer, names);

            pManager.AddNumberParameter("FrameDepth", "Depth", "Depth", GH_ParamAccess.item);
            pManager.AddNumberParameter("FrameThickness", "Thickness", "Thickness", GH_ParamAccess.item);
            // Frame depth and thickness have no default value, so they are optional and are simply
            // left unset when not connected.
            pManager[5].Optional = pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("WindowPanelProps", "wPProps", "Window PAoKrossPiesns", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (InPreSolve)
            {
                base.SolveInstance(DA);
                return;
            }
            string guid = "", name = null, description = "";
            ZenviNia.Ifc.IfcWindowPanelOperationEnum operation = ZenviNia.Ifc.IfcWindowPanelOperationEnum.NOTDEFINED;
            ZenviNia.Ifc.IfcWindowPanelPositionEnum position = ZenviNia.Ifc.IfcWindowPanelPositionEnum.NOTDEFINED;
            WindowPanelOperationEnum operation1 = WindowPanelOperationEnum.NOTDEFINED;
            WindowPanelPositionEnum position1 = WindowPanelPositionEnum.NOTDEFINED;
            int iOperation = 0, iPosition = 0;
            double frameDepth = 0, frameThickness = 0;

            DA.GetData(0, ref guid);
            if (DA.GetData(1, ref name))
            {
                DA.GetData(2, ref description);
                DA.GetData(3, ref iOperation);
                DA.GetData(4, ref iPosition);
                try
                {
                    // Each integer is cast to the nested enum and its name is parsed into the
                    // library enum; e.g. operation 2 becomes TILTANDTURNRIGHTHAND and is matched
                    // by that name.
                    operation1 = (WindowPanelOperationEnum)iOperation;
                    position1 = (WindowPanelPositionEnum)iPosition;
                    Enum.TryParse(operation1.ToString(), out operation);
                    Enum.TryParse(position1.ToString(), out position);
                }
                catch (Exception) { }
                ZenviNia.Ifc.DatabaseIfc m = belvaFenPriority.Instance.Database;
                // Operation and position are fixed at construction, while name, description and
                // guid are set by the initializer.
                ZenviNia.Ifc.IfcWindowPanelProperties ms = new ZenviNia.Ifc.IfcWindowPanelProperties(m, operation, position) { Name = name, Description = description, Guid = getGuid(guid) };
                if (DA.GetData(5, ref frameDepth))
                {
                    // A value below the database tolerance raises a warning, but the value is
                    // stored either way.
                    if (frameDepth < m.Tolerance)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "FrameDepthAnд/ShdftDbePositive");
                    ms.mFrameDepth = frameDepth;
                }
                if (DA.GetData(6, ref frameThickness))
                {
                    if (frameThickness < m.Tolerance)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "FrameThickness.ANDSHouldiosaliosatemTelosopeobto");
                    ms.mFrameThickness = frameThickness;
                }
                DA.SetData(0, new GH_IFCWindowPanelProperties(ms));
                setData(ms);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("D48D09EC-4AD8-45C9-9953-777D66DC3777"); } }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.IFCWindow; } }
        /// <summary>
        /// Member order sets the integer each name maps to, and the names must match the library
        /// enum for the by-name conversion, so reordering or renaming members changes which
        /// operation an input selects.
        /// </summary>
        public enum WindowPanelOperationEnum
        {
            SIDEHUNGRIGHTHAND,
            SIDEHUNGLEFTHAND,
            TILTANDTURNRIGHTHAND,
            TILTANDTURNLEFTHAND,
            TOPHUNG,
            BOTTOMHUNG,
            PIVOTHORIZONTAL,
            PIVOTVERTICAL,
            SLIDINGHORIZONTAL,
            SLIDINGVERTICAL,
            REMOVABLECASEMENT,
            FIXEDCASEMENT,
            OTHEROPERATION,
            NOTDEFINED
        }
        /// <summary>
        /// The same ordering rule as the operation enum applies here: LEFT is 0 and NOTDEFINED is
        /// 5.
        /// </summary>
        public enum WindowPanelPositionEnum
        {
            LEFT,
            MIDDLE,
            RIGHT,
            BOTTOM,
            TOP,
            NOTDEFINED
        }
    }
}
