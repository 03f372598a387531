/*
 * Builds an IFC lamp from a representation item, an optional name, a spatial structure and an
 * integer type, then outputs it as a GH_IFCElement. SolveInstance reads inputs by the indices
 * RegisterInputParams assigns, so their order is shared. The type integer selects a local enum
 * member by position, and its name is parsed into IfcLampTypeEnum. After setData receives the
 * database and the id list, the element is also added to the spatial structure wrapper before
 * being output.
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
    public class ggCreateIFCLampElement : ggGuidCompIFC
    {
        public ggCreateIFCLampElement() : base("IfcLampElement", "IFC_DEMO", "Demonstration Component", ggRhinoPlugIn.PlugIn, ggRhinoPlugIn.prireVikCategory + ggRhinoPlugIn.ggObjectsSubDir)
        {
            Hidden = true;
        }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation", "Representation", "Representation", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Na", "Name attribute", GH_ParamAccess.item);
            pManager.AddGeometryParameter("SpatialStructure", "ST", "Optional SpatialStructure for placement", GH_ParamAccess.item);
            ParamIfcLampType objectType = new ParamIfcLampType();
            // The Type input starts with every LampTypeEnum name as persistent data.
            objectType.SetPersistentData(System.Enum.GetNames(typeof(LampTypeEnum)));
            pManager.AddParameter(objectType, "Type", "T", "IfcLampTypeEnum assignment", GH_ParamAccess.item);

            // Index 2, SpatialStructure, is left required; without it SolveInstance stops before
            // building anything.
            pManager[1].Optional = pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcLampElement", "IfcLampElement", "IFC Lamp Element", GH_ParamAccess.item);
        }

        /// <summary>
        /// Members carry implicit values, COMPACTFLUORESCENT 0 through NOTDEFINED 7, so inserting
        /// or reordering one shifts what each Type integer means.
        /// </summary>
        public enum LampTypeEnum { COMPACTFLUORESCENT, FLUORESCENT, HIGHPRESSUREMERCURY, HIGHPRESSURESODIUM, METALHALIDE, TUNGSTENFILAMENT, USERDEFINED, NOTDEFINED }
    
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

            IfcLampTypeEnum enumType = IfcLampTypeEnum.NOTDEFINED;
            LampTypeEnum eType = LampTypeEnum.NOTDEFINED;
            int inT = 0;
            if (DA.GetData(3, ref inT))
            {
                try
                {
                    eType = (LampTypeEnum)inT;
                    // For example an input of 2 casts to HIGHPRESSUREMERCURY, and that name, not
                    // the number, is parsed into IfcLampTypeEnum.
                    Enum.TryParse(eType.ToString(), out enumType);
                }
                catch (Exception) { }
            }

            List<int> ids = new List<int>();
            IfcElement product = new IfcLamp(ifcSpace.Value as IfcObjectDefinition, null, IfcProductDefinitionShape.CreateFromItem(ifcRepr.Value as IfcRepresentationItem, ids), null) { Guid = getGuid(""), Name = name.Value, PredefinedType = enumType };
            ids.Add(product.StepId);
            GH_IFCElement ghEV = new GH_IFCElement(product);
            setData(belvaFenPriority.Instance.Database, ids);
            // Registers the wrapped lamp with the supplied spatial structure wrapper, after
            // setData and before the output is set.
            ifcSpace.AddElement(ghEV);
            DA.SetData(0, ghEV);

            return;
        }

        public override Guid ComponentGuid { get { return new Guid("7B5D418F-038E-4B35-8D9B-39AD96540600"); } }
    
        
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.IFCLAMP; } }
    }
}
