/*
 * Builds an IFC outlet from a representation item, an optional name, a spatial structure and an
 * integer type, and outputs it as a GH_IFCElement. RegisterInputParams fixes the indices that
 * SolveInstance reads, so both change together. The type integer chooses a local enum member by
 * position, and its name is parsed into IfcOutletTypeEnum. setData gets the shared database and an
 * id list ending with the element's StepId before the output is set.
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
    public class ggCreateIFCOutletElement : ggGuidCompIFC
    {
        public ggCreateIFCOutletElement() : base("IfcOutletElement", "IFC_DEMO", "Demonstration Component", ggRhinoPlugIn.PlugIn, ggRhinoPlugIn.prireVikCategory + ggRhinoPlugIn.ggObjectsSubDir)
        {
            Hidden = true;
        }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation", "Representation", "Representation", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Na", "Name attribute", GH_ParamAccess.item);
            pManager.AddGeometryParameter("SpatialStructure", "ST", "Optional SpatialStructure for placement", GH_ParamAccess.item);
            ParamIfcOutletType objectType = new ParamIfcOutletType();
            // Persistent data for Type is every OutletTypeEnum name, in declaration order.
            objectType.SetPersistentData(System.Enum.GetNames(typeof(OutletTypeEnum)));
            pManager.AddParameter(objectType, "Type", "T", "IfcOutletTypeEnum assignment", GH_ParamAccess.item);

            // SpatialStructure at index 2 is not made optional, and SolveInstance returns without
            // output when it is missing.
            pManager[1].Optional = pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcOutletElement", "IfcOutletElement", "IFC Outlet Element", GH_ParamAccess.item);
        }

        /// <summary>
        /// Implicit values run from AUDIOVISUALOUTLET 0 to NOTDEFINED 4; the Type integer is cast
        /// against these positions.
        /// </summary>
        public enum OutletTypeEnum { AUDIOVISUALOUTLET, COMMUNICATIONSOUTLET, POWEROUTLET, USERDEFINED, NOTDEFINED }
    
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

            IfcOutletTypeEnum enumType = IfcOutletTypeEnum.NOTDEFINED;
            OutletTypeEnum eType = OutletTypeEnum.NOTDEFINED;
            int inT = 0;
            if (DA.GetData(3, ref inT))
            {
                try
                {
                    eType = (OutletTypeEnum)inT;
                    // For example 2 casts to POWEROUTLET, and that name is looked up in
                    // IfcOutletTypeEnum.
                    Enum.TryParse(eType.ToString(), out enumType);
                }
                catch (Exception) { }
            }

            List<int> ids = new List<int>();
            // The spatial structure value serves as the host object definition, and ids is passed
            // to CreateFromItem with the representation item.
            IfcElement product = new IfcOutlet(ifcSpace.Value as IfcObjectDefinition, null, IfcProductDefinitionShape.CreateFromItem(ifcRepr.Value as IfcRepresentationItem, ids), null) { Guid = getGuid(""), Name = name.Value, PredefinedType = enumType };
            // The element's StepId is added after shape creation, so it ends the list given to
            // setData.
            ids.Add(product.StepId);
            GH_IFCElement ghEV = new GH_IFCElement(product);
            setData(belvaFenPriority.Instance.Database, ids);
            DA.SetData(0, ghEV);

            return;
        }

        public override Guid ComponentGuid { get { return new Guid("756985BB-300A-4B18-BFD2-D261310EB701"); } }
    
        
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.IFCOUTLET; } }
    }
}
