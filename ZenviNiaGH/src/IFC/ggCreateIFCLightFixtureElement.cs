/*
 * Builds an IFC light fixture from a representation item, an optional name, a spatial structure
 * and an integer type, and outputs it as a GH_IFCElement. The input indices set in
 * RegisterInputParams are the ones SolveInstance reads, so the two change together. The type
 * integer picks a local enum member by position, and its name is parsed into
 * IfcLightFixtureTypeEnum. setData receives the shared database and an id list ending with the
 * element's StepId before output.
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
    public class ggCreateIFCLightFixtureElement : ggGuidCompIFC
    {
        public ggCreateIFCLightFixtureElement() : base("IfcLightFixtureElement", "IFC_LIGHTFIXTUREELEMENT", "Creates a IFCLightFixtureElement entity.", ggRhinoPlugIn.PlugIn, ggRhinoPlugIn.prireVikCategory + ggRhinoPlugIn.ggObjectsSubDir)
        {
            Hidden = true;
        }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation", "Representation", "Representation", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Na", "Name attribute", GH_ParamAccess.item);
            pManager.AddGeometryParameter("SpatialStructure", "ST", "Optional SpatialStructure for placement", GH_ParamAccess.item);
            // ParamIfcLightFixtureType is typed on the enum in ggCreateIFCLightFixtureType, while
            // the names seeded next come from this class's own copy.
            ParamIfcLightFixtureType objectType = new ParamIfcLightFixtureType();
            objectType.SetPersistentData(System.Enum.GetNames(typeof(LightFixtureTypeEnum)));
            pManager.AddParameter(objectType, "Type", "T", "IfcLightFixtureTypeEnum assignment", GH_ParamAccess.item);

            // SpatialStructure at index 2 stays required; SolveInstance returns early when it is
            // absent.
            pManager[1].Optional = pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcLightFixtureElement", "IfcLightFixtureElement", "IFC LightFixture Element", GH_ParamAccess.item);
        }

        /// <summary>
        /// Keeps the same names and values as ggCreateIFCLightFixtureType.LightFixtureTypeEnum,
        /// which the Type parameter is built on.
        /// </summary>
        public enum LightFixtureTypeEnum
        {
            POINTSOURCE = 0,
            DIRECTIONSOURCE = 1,
            USERDEFINED = 2,
            NOTDEFINED = 3,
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

            IfcLightFixtureTypeEnum enumType = IfcLightFixtureTypeEnum.NOTDEFINED;
            LightFixtureTypeEnum eType = LightFixtureTypeEnum.NOTDEFINED;
            int inT = 0;
            if (DA.GetData(3, ref inT))
            {
                try
                {
                    eType = (LightFixtureTypeEnum)inT;
                    // For example 1 casts to DIRECTIONSOURCE, and that name is looked up in
                    // IfcLightFixtureTypeEnum, so only the names have to match.
                    Enum.TryParse(eType.ToString(), out enumType);
                }
                catch (Exception) { }
            }

            List<int> ids = new List<int>();
            // The spatial structure value becomes the host object definition, and ids is given to
            // CreateFromItem with the representation item.
            IfcElement product = new IfcLightFixture(ifcSpace.Value as IfcObjectDefinition, null, IfcProductDefinitionShape.CreateFromItem(ifcRepr.Value as IfcRepresentationItem, ids), null) { Guid = getGuid(""), Name = name.Value, PredefinedType = enumType };
            // Appending the element's StepId last completes the id list that setData gets below.
            ids.Add(product.StepId);
            GH_IFCElement ghEV = new GH_IFCElement(product);
            setData(belvaFenPriority.Instance.Database, ids);
            DA.SetData(0, ghEV);

            return;
        }

        public override Guid ComponentGuid {  get { return new Guid("48A19AB3-5FFD-47FC-B84D-60F772024E4E"); } }
    
        
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.IFCLIGHTFIXTURETYPE; } }
    }
}
