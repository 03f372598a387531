/*
 * Searches an IFC spatial structure for the product with a given GlobalId and outputs it wrapped
 * as GH_IFCProduct. The lookup is done by FindProduct on the spatial-structure wrapper. When no
 * product matches, the output stays empty and no runtime message is added.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggFindIFCProduct : ggGHComp
    {
        public ggFindIFCProduct()
          : base("IFCFindProduct", "IFCFindProduct", "Finds IFC Product within IFC Spatial structure", "ZenviNia", "IFC") { Hidden = true; }

        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Spatial Structure", "Spatial", "IFC Spatial Structure to search", GH_ParamAccess.item);
            pManager.AddTextParameter("GlobalId", "G", "Result with matching GlobalId", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Product", "P", "Product", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCSpatialStructureElement spatialStructure = null;
            if (!DA.GetData(0, ref spatialStructure))
                return;
            string globalId = "";
            if (!DA.GetData(1, ref globalId))
                return;
            // FindProduct is called on the wrapper itself rather than on its Value, unlike the
            // lookups in the neighbouring components.
            Ifc.IfcProduct p = spatialStructure.FindProduct(globalId);
            if(p!=null)
                DA.SetData(0, new GH_IFCProduct(p));
        }
        protected override Bitmap Icon => Properties.Resources.IFCProduct;
        public override Guid ComponentGuid { get { return new Guid("54D1A7EA-90EC-4C3F-BD09-9E4CEE0E3C98"); } }
    }
}
