/*
 * Two Grasshopper components for window types. ggCreateIFCWindowType reads thirteen inputs by
 * index and maps two integers onto the library's window type and partitioning enums by name. It
 * picks up an optional material or material constituent set and builds an IfcWindowType in
 * belvaFenPriority.Instance.Database with lining and panel property sets attached. Its output
 * wraps the entity together with the overall width and height, which this code does not write onto
 * the entity. ggCreateIFCWindowTypeQuantities takes that wrapped output, unwraps the IfcWindowType
 * and has it create quantities from four optional numbers that fall back to zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Component to create IfcWindowType
    /// </summary>
    public class ggCreateIFCWindowType : ggGuidCompIFC
    {
        /// <summary>
        /// Modifications to WindowTypeEnum not well supported
        /// </summary>
        public enum WindowTypeEnum { 
            ///<summary>WINDOW</summary>
            WINDOW,     
            ///<summary>SKYLIGHT</summary>
            SKYLIGHT,   
            ///<summary>LIGHTDOME</summary>
            LIGHTDOME,  
            ///<summary>USERDEFINED</summary>
            USERDEFINED,
            ///<summary>NOTDEFINED</summary>
            NOTDEFINED
        } 
        /// <summary>
        /// Modifications to WindowTypePartitioningEnum not well supported
        /// </summary>
        public enum WindowTypePartitioningEnum { 
            ///<summary>SINGLE_PANEL</summary>
            SINGLE_PANEL,           
            ///<summary>DOUBLE_PANEL_VERTICAL</summary>
            DOUBLE_PANEL_VERTICAL,  
            ///<summary>DOUBLE_PANEL_HORIZONTAL</summary>
            DOUBLE_PANEL_HORIZONTAL,
            ///<summary>TRIPLE_PANEL_VERTICAL</summary>
            TRIPLE_PANEL_VERTICAL,  
            ///<summary>TRIPLE_PANEL_BOTTOM</summary>
            TRIPLE_PANEL_BOTTOM,    
            ///<summary>TRIPLE_PANEL_TOP</summary>
            TRIPLE_PANEL_TOP,       
            ///<summary>TRIPLE_PANEL_LEFT</summary>
            TRIPLE_PANEL_LEFT,      
            ///<summary>TRIPLE_PANEL_RIGHT</summary>
            TRIPLE_PANEL_RIGHT,     
            ///<summary>TRIPLE_PANEL_HORIZONTAL</summary>
            TRIPLE_PANEL_HORIZONTAL,
            ///<summary>USERDEFINED</summary>
            USERDEFINED,            
            ///<summary>NOTDEFINED</summary>
            NOTDEFINED             
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public ggCreateIFCWindowType() : base("IFCWINDOWTYPE", "WinType", "IFC Component for: IfcWindowType", CategoryName.IFC, SubCategoryName.Create)
        { }

        /// <summary>
        /// Override to expose plugin
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        
        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Declaration order gives WINDOW = 0 through NOTDEFINED = 4; these names label the
            // integer input.
            string[] wte = Enum.GetNames(typeof(WindowTypeEnum));
            // AddIntegerParameter returns the new parameter's index, used to fetch it for
            // labelling; the default is 0 (WINDOW).
            int p = pManager.AddIntegerParameter("PredefinedType", "PT", "Predefined Type." + ggGHBasic.ListPaths(wte), GH_ParamAccess.item, (int)WindowTypeEnum.WINDOW);
            // Labels are only attached when the registered parameter is a Param_Integer.
            if (pManager[p] is Param_Integer pi)
                ggGHBasic.AddNamedValues(pi, wte);
            string[] names = Enum.GetNames(typeof(WindowTypePartitioningEnum));
            // Default is 10, the position of NOTDEFINED among the eleven partitioning names.
            p = pManager.AddIntegerParameter("TypePartitioning", "tp", "Type Partitioning." + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)WindowTypePartitioningEnum.NOTDEFINED);
            if (pManager[p] is Param_Integer pi2)
                ggGHBasic.AddNamedValues(pi2, names);
            pManager.AddGenericParameter("IfcMaterial", "IfcMaterial", "\nType: IfcMaterial\nMaterial to colour window to entire window", GH_ParamAccess.item);
            pManager.AddGenericParameter("prireVikWindowLining", "WindowLining", "IFC Component for: IfcWindowLiningProperties", GH_ParamAccess.item);
            // List access, so every connected panel property set is collected together.
            pManager.AddGenericParameter("prireVikWindowPanel", "WindowPanel", "IFC Component for IfcWindowPanelProperties", GH_ParamAccess.list);
            pManager.AddNumberParameter("OverallWidth", "Width", "OverallWidth", GH_ParamAccess.item);
            pManager.AddNumberParameter("OverallHeight", "Height", "OverallHeight", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item, "");
            // GUID has no default and is required.
            pManager.AddTextParameter("GUID", "GUID", "GUID", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "Tag", "Tag", GH_ParamAccess.item);
            pManager.AddTextParameter("ElementType", "Tag", "Tag", GH_ParamAccess.item);
            pManager.AddTextParameter("PartitioningType", "Tag", "Tag", GH_ParamAccess.item);

            // Optional inputs are material (2), Name (7), Description (9), Tag (10), ElementType
            // (11) and PartitioningType (12).
            pManager[2].Optional = pManager[7].Optional = pManager[9].Optional = pManager[10].Optional = pManager[11].Optional = pManager[12].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcWindowType", "ggWinType", "IFC Component for: IfcWindowType", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA"></param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IfcWindowTypeEnum ifcET = default(IfcWindowTypeEnum);
            IfcWindowTypePartitioningEnum ifcTP = default(IfcWindowTypePartitioningEnum);
            WindowTypeEnum windowType = WindowTypeEnum.NOTDEFINED;
            WindowTypePartitioningEnum partitioning = WindowTypePartitioningEnum.NOTDEFINED;
            int wt = 0, tp = 0;
            // Both integers must resolve; the registered defaults normally supply them.
            if (!DA.GetData<int>(0, ref wt))
                return;
            if (!DA.GetData<int>(1, ref tp))
                return;
            try
            {
                // Mapping is by name: wt 2 becomes LIGHTDOME and parses to
                // IfcWindowTypeEnum.LIGHTDOME; tp 1 becomes DOUBLE_PANEL_VERTICAL. A failed parse
                // leaves the default value, and the empty catch keeps the initial values if
                // anything throws.
                windowType = (WindowTypeEnum)wt;
                partitioning = (WindowTypePartitioningEnum)tp;
                Enum.TryParse(windowType.ToString(), out ifcET);
                Enum.TryParse(partitioning.ToString(), out ifcTP);
            }
            catch (Exception)
            {               
            }
      
            GH_IFCWindowLiningProperties win_lp = null;
            IfcMaterialDefinition material = null;
            IGH_Goo ghTypeObject = null;
            // Material is optional and left null when absent. A supplied value must be a
            // GH_IFCMaterial or, checked second, a GH_IFCMaterialConstituentSet; anything else
            // raises an error and ends the solve with no output.
            if (DA.GetData<IGH_Goo>(2, ref ghTypeObject))
            {
                GH_IFCMaterial mat = ghTypeObject as GH_IFCMaterial;
                if (mat != null)
                    material = mat.Value as IfcMaterial;
                else
                {
                    GH_IFCMaterialConstituentSet constituentSet = ghTypeObject as GH_IFCMaterialConstituentSet;
                    if (constituentSet != null)
                        material = constituentSet.Value as IfcMaterialConstituentSet;
                    else
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Not a valid input for usage");
                        return;
                    }
                }
            }

            double width = 0, height = 0;
            // Width and height are required and are read before the name and GUID.
            if (!DA.GetData<double>(5, ref width))
                return;
            if (!DA.GetData<double>(6, ref height))
                return;

            // Strings start empty so absent optional inputs leave "".
            string ghGuid = "", ghName = "", ghDescription = "", ghTag = "", ghElementType= "", ghPartitioningType = "";
            DA.GetData<string>(7, ref ghName);
            // GUID is required; without it nothing is created.
            if (!DA.GetData<string>(8, ref ghGuid))
                return;
            DA.GetData<string>(9, ref ghDescription);
            DA.GetData<string>(10, ref ghTag);
            // Construction sets name, predefined type, Guid, description, tag and the material
            // chosen above, which may be null.
            IfcWindowType ifcWindowType = new IfcWindowType(belvaFenPriority.Instance.Database, ghName, ifcET) { Guid = getGuid(ghGuid), Description = ghDescription, Tag = ghTag, MaterialSelect = material };
            // ElementType is only assigned when the input supplies non-empty text.
            if (DA.GetData<string>(11, ref ghElementType) && !string.IsNullOrEmpty(ghElementType))
                ifcWindowType.ElementType = ghElementType;
            // Partitioning is written directly to the field after construction rather than passed
            // to the constructor.
            ifcWindowType.mPartitioningType = ifcTP;
            // The user-defined partitioning text is copied whenever the input supplies a value.
            if (DA.GetData<string>(12, ref ghPartitioningType))
                ifcWindowType.mUserDefinedPartitioningType = ghPartitioningType;
            List<GH_IFCWindowPanelProperties> ghTypePP = new List<GH_IFCWindowPanelProperties>();
            // Lining properties are added as one property set when supplied; the `as` cast gives
            // null if the wrapped value is not IfcWindowLiningProperties.
            if (DA.GetData<GH_IFCWindowLiningProperties>(3, ref win_lp))
                ifcWindowType.HasPropertySets.Add(win_lp.Value as IfcWindowLiningProperties);
            // Panel property sets are appended in input order after the lining set.
            if (DA.GetDataList<GH_IFCWindowPanelProperties>(4, ghTypePP))
                ifcWindowType.HasPropertySets.AddRange(ghTypePP.Select(x => x.Value as IfcWindowPanelProperties));
            // The wrapper carries width and height alongside the entity; setData is called after
            // the output is set.
            DA.SetData(0, new GH_IFCWindowType(ifcWindowType, width, height));
            setData(ifcWindowType);
        }
        /// <summary>
        /// Unique identifier for the component.
        /// </summary>
        public override System.Guid ComponentGuid { get { return new Guid("a440301a-a385-4c3e-a264-25c218e7da4a"); } }

        /// <summary>
	    /// Icon for component
	    /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.IFCWindowType; } }
    }

    /// <summary>
    /// Creates window type quantities from an IfcWindowType produced by ggCreateIFCWindowType,
    /// passing the new entities' record to setData.
    /// </summary>
    public class ggCreateIFCWindowTypeQuantities : ggGHComp
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ggCreateIFCWindowTypeQuantities() : base("PRIREVIKWindowTypeQTO", "QTOWinType", "IFC Component for: IfcWindowTypeQuantities", CategoryName.IFC, SubCategoryName.Create)
        { }

        /// <summary>
        /// Override to expose plugin
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        
        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Expects the wrapped window type output of ggCreateIFCWindowType.
            pManager.AddGenericParameter("prireVikWindowType", "ggWinType", "IFC Component for: IfcWindowType", GH_ParamAccess.item);
            pManager.AddNumberParameter("Width", "W", "Width", GH_ParamAccess.item);
            pManager.AddNumberParameter("Height", "H", "Height", GH_ParamAccess.item);
            pManager.AddNumberParameter("NetArea", "NetArea", "NetArea", GH_ParamAccess.item);
            pManager.AddNumberParameter("NetPerimeter", "NetPerimeter", "NetPerimeter", GH_ParamAccess.item);

            // Only the window type (index 0) is required; the four measurements are optional.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcWindowTypeQuantities", "prireVik", "IFC Component for: IfcWindowTypeQuantities", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA"></param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCWindowType obj = null;
            // Each measurement starts as a GH_Number of 0, so an unconnected input contributes 0
            // to CreateQuantities.
            GH_Number ghWidth = new GH_Number(0), ghHeight = new GH_Number(0), ghNetArea = new GH_Number(0), ghNetPerimeter = new GH_Number(0);
            // Without a window type the solve ends with no output.
            if (!DA.GetData<GH_IFCWindowType>(0, ref obj))
                return;
            DA.GetData<GH_Number>(1, ref ghWidth);
            DA.GetData<GH_Number>(2, ref ghHeight);
            DA.GetData<GH_Number>(3, ref ghNetArea);
            DA.GetData<GH_Number>(4, ref ghNetPerimeter);

            // CreateQuantities receives this list, and the same list is then passed to setData
            // with the database.
            List<int> entities = new List<int>();
            // The `as` cast gives null if the wrapped value is not an IfcWindowType.
            IfcWindowType ifcWT = obj.Value as IfcWindowType;
            // The result of CreateQuantities is wrapped as a generic GH_IFCEntity for the single
            // output.
            DA.SetData(0, new GH_IFCEntity(ifcWT.CreateQuantities(ghWidth.Value, ghHeight.Value, ghNetArea.Value, ghNetPerimeter.Value, entities)));
            setData(belvaFenPriority.Instance.Database, entities);
        }
        /// <summary>
        /// Unique identifier for the component.
        /// </summary>
        public override System.Guid ComponentGuid { get { return new Guid("BF60A6BC-7D32-43D4-A965-D3FF6AA71126"); } }

        /// <summary>
	    /// Icon for component
	    /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.IFCWindowType; } }
    }
}
