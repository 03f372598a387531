/*
 * Three hidden Grasshopper components that register inputs and outputs but produce no data. Each
 * has an integer type selector built from an IFC enum's names and one generic output. Each
 * SolveInstance only adds an error runtime message. Each constructor sets Hidden and Exposure
 * returns hidden, so none is offered on the toolbar, while each fixed ComponentGuid still
 * identifies its component to Grasshopper.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Same pattern as the two classes below, with IfcFacilityPartCommonTypeEnum supplying the
    /// selector names.
    /// </summary>
    public class ggCreateIFCFacilityPartCommon : ggGuidCompIFC
    {
        public ggCreateIFCFacilityPartCommon() : base(ggDBHifc.GH_Item(ggDBHifc.ComponentKey.FACILITY_PART_COMMON), "IFCFPC", "IfcFacilityPart (common)", ggDBHifc.CATEGORY_BASIC, ggDBHifc.SUBCATEGORY_ARCHITECTURE)
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Enum.GetNames returns the names sorted by underlying value, so the list order
            // follows the enum values rather than source order.
            string[] options = Enum.GetNames(typeof(IfcFacilityPartCommonTypeEnum));
            // The description lists every option name after a newline, and the default value 0
            // makes the input usable when nothing is wired.
            pManager.AddIntegerParameter("Construction Type", "CT", "Facility Part Common Type\n" + ggGHBasic.ListPaths(options), GH_ParamAccess.item, 0);
            // pManager[0] is the integer input just added; AddIntegerParameter creates a
            // Param_Integer, so the cast yields that parameter and the names become its named
            // values.
            ggGHBasic.AddNamedValues(pManager[0] as Param_Integer, options);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Type", "TYPE", "Parameterized representation of IfcFacilityPartCommon type", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // No DA.SetData call is made, so the TYPE output stays empty whatever input is given.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Component is Deprecated, use IFC4x3 Create Facility Part");
        }
        public override Guid ComponentGuid { get { return new Guid("{97BE87B3-F36D-4F2D-B019-A143529605A8}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.T_ggwakenext; } }
    }
    /// <summary>
    /// Same hidden, output-less pattern, with IfcRailwayPartTypeEnum names on the selector.
    /// </summary>
    public class ggCreateIFCRailwayPart_OBSOLETE : ggGuidCompIFC
    {
        public ggCreateIFCRailwayPart_OBSOLETE() : base(ggDBHifc.GH_Item(ggDBHifc.ComponentKey.RAILWAY_PART), "IFCRP", "IfcRailwayPart", ggDBHifc.CATEGORY_BASIC, ggDBHifc.SUBCATEGORY_ARCHITECTURE)
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string[] options = Enum.GetNames(typeof(IfcRailwayPartTypeEnum));
            pManager.AddIntegerParameter("Railway Part Type", "RPT", "Railway Part Type\n" + ggGHBasic.ListPaths(options), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[0] as Param_Integer, options);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("TYPE", "T", "Parameterized representation of IfcRailwayPart type", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Only posts the error, so downstream components receive nothing from TYPE.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Component is Deprecated, use IFC4x3 Create Facility Part");
        }
        public override Guid ComponentGuid { get { return new Guid("{A808F11D-565D-43d7-8098-CDD8642B26D1}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.T_ggwakenext; } }

    }
    /// <summary>
    /// Same pattern again, with the selector built from IfcBridgePartTypeEnum names and a message
    /// naming no specific replacement.
    /// </summary>
    public class ggCreateIFCBridgePart_OBSOLETE : ggGuidCompIFC
    {
        public ggCreateIFCBridgePart_OBSOLETE() : base(ggDBHifc.GH_Item(ggDBHifc.ComponentKey.BRIDGE_PART), "IFCBP", "IfcBridgePart", ggDBHifc.CATEGORY_BASIC, ggDBHifc.SUBCATEGORY_ARCHITECTURE)
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string[] options = Enum.GetNames(typeof(IfcBridgePartTypeEnum));
            pManager.AddIntegerParameter("Railway Part Type", "RPT", "Railway Part Type" + ggGHBasic.ListPaths(options), GH_ParamAccess.item, 0);

            ggGHBasic.AddNamedValues(pManager[0] as Param_Integer, options);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("TYPE", "Type", "Parameterized representation of IfcBridgePart type", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Reports the error and leaves the output unset.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Component is Deprecated, use IFC4x3 equivalent");
        }
        public override Guid ComponentGuid { get { return new Guid("{2B7065E1-FEC9-4aa3-8A21-BC4EFE20C18A}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.T_ggwakenext; } }

    }
}
