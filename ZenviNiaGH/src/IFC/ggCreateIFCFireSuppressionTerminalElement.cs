/*
 * Builds an IFC fire suppression terminal from a representation item, an optional name, a spatial
 * structure and an integer type, and outputs it as a GH_IFCElement. RegisterInputParams fixes the
 * input order that SolveInstance reads by index, so the two must change together. The type integer
 * picks a local enum member by position, and that member's name is then parsed into the library
 * enum. setData receives the shared database and an id list ending with the element's StepId
 * before the output is set.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Parameters;
using Grasshopper.GUI;
using Rhino.Geometry.Collections;
using System.Windows.Forms;
using Grasshopper;

using Grasshopper.Kernel.Types;
using System.Runtime.Remoting;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCFireSuppressionTerminalElement : ggGuidCompIFC
    {
        public ggCreateIFCFireSuppressionTerminalElement() : base("IfcFireSuppressionTerminalElement", "IFC_FIRESUPPRESSIONTERMINALELEMENT", "Creates a IFCFireSuppressionTerminalElement entity.", ggRhinoPlugIn.PlugIn, ggRhinoPlugIn.prireVikCategory + ggRhinoPlugIn.ggObjectsSubDir)
        {
            Hidden = true;
        }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation", "Representation", "Representation", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Na", "Name attribute", GH_ParamAccess.item);
            pManager.AddGeometryParameter("SpatialStructure", "ST", "Optional SpatialStructure for placement", GH_ParamAccess.item);
            ParamIfcFireSuppressionTerminalType objectType = new ParamIfcFireSuppressionTerminalType();
            // Seeds the Type input's persistent data with all local enum names, in declaration
            // order.
            objectType.SetPersistentData(System.Enum.GetNames(typeof(FireSuppressionTerminalTypeEnum)));
            pManager.AddParameter(objectType, "Type", "T", "IfcFireSuppressionTerminalTypeEnum assignment", GH_ParamAccess.item);

            // Only Name (1) and Type (3) become optional; SpatialStructure (2) stays required, and
            // SolveInstance returns without output when it is missing.
            pManager[1].Optional = pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcFireSuppressionTerminalElement", "IfcFireSuppressionTerminalElement", "IFC FireSuppressionTerminal Element", GH_ParamAccess.item);
        }

        /// <summary>
        /// The integer Type input is cast straight to this enum, so member positions decide which
        /// type each number selects.
        /// </summary>
        public enum FireSuppressionTerminalTypeEnum
        {
            BREECHINGINLET = 0,
            FIREHYDRANT = 1,
            HOSEREEL = 2,
            SPRINKLER = 3,
            SPRINKLERDEFLECTOR = 4,
            USERDEFINED = 5,
            NOTDEFINED = 6,
        }
    
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationItem ifcRepr = null;
            if (!DA.GetData(0, ref ifcRepr))
                return;
            GH_String name = new GH_String("");
            DA.GetData(1, ref name);
            GH_IFCSpatialStructureElement ifcSpace = null;
            if (!DA.GetData(2, ref ifcSpace))
                return;

            IfcFireSuppressionTerminalTypeEnum enumType = IfcFireSuppressionTerminalTypeEnum.NOTDEFINED;
            FireSuppressionTerminalTypeEnum eType = FireSuppressionTerminalTypeEnum.NOTDEFINED;
            int inT = 0;
            if (DA.GetData(3, ref inT))
            {
                try
                {
                    eType = (FireSuppressionTerminalTypeEnum)inT;
                    // Matching is by name, not number: for example 3 casts to SPRINKLER, and that
                    // name is what TryParse looks up in IfcFireSuppressionTerminalTypeEnum.
                    Enum.TryParse(eType.ToString(), out enumType);
                }
                catch (Exception) { }
            }

            List<int> ids = new List<int>();
            // The spatial structure value is passed as the host object definition, and ids goes to
            // CreateFromItem along with the representation item.
            IfcElement product = new IfcFireSuppressionTerminal(ifcSpace.Value as IfcObjectDefinition, null, IfcProductDefinitionShape.CreateFromItem(ifcRepr.Value as IfcRepresentationItem, ids), null) { Guid = getGuid(""), Name = name.Value, PredefinedType = enumType };
            // The element's own StepId is appended after shape creation, so it comes last in the
            // list setData receives.
            ids.Add(product.StepId);
            GH_IFCElement ghEV = new GH_IFCElement(product);
            setData(belvaFenPriority.Instance.Database, ids);
            DA.SetData(0, ghEV);

            return;
        }

        public override Guid ComponentGuid {  get { return new Guid("E3159662-ACE3-4B3F-B090-69EF9C180A13"); } }
    
        
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.IFCLAMP; } }
    }
}
