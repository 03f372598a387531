/*
 * Finds a physical quantity by name on one of three kinds of IFC input: an element quantity set,
 * an element, or a spatial structure element. The kinds are tried by cast in that order. The first
 * one that matches does the lookup, converts a found quantity with
 * GH_IFCPhysicalQuantity.translate, and returns. An unknown name gives no output and no message.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggFindIFCQuantity : ggGHComp
    {
        public ggFindIFCQuantity()
          : base("IFCFindQuantity", "IFC.Quantity", "Find matching IFC Quantity", "ZenviNia", "IFC") { }

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Quantity Definition", "D", "Matching IFC Quantity set", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Quantity", "Q", "Result with matching name", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_Goo goo = null;
            if (!DA.GetData(0, ref goo))
                return;
            string name = "";
            if (!DA.GetData(1, ref name))
                return;
            GH_IFCElementQuantity eq = goo as GH_IFCElementQuantity;
            if (eq != null)
            {
                // An element quantity set is searched directly through its name indexer, while
                // elements and spatial structure elements use FindQuantity.
                Ifc.IfcPhysicalQuantity pq = (eq.Value as Ifc.IfcElementQuantity)[name];
                if (pq == null)
                    return;
                DA.SetData(0, GH_IFCPhysicalQuantity.translate(pq));
                // Each branch returns whether or not the name was found, so the error at the end
                // is reached only when all three casts fail.
                return;
            }
            GH_IFCElement e = goo as GH_IFCElement;
            if (e != null)
            {
                Ifc.IfcPhysicalQuantity pq = (e.Value as Ifc.IfcElement).FindQuantity(name);
                if (pq == null)
                    return;
                DA.SetData(0, GH_IFCPhysicalQuantity.translate(pq));
                return;
            }
            GH_IFCSpatialStructureElement s = goo as GH_IFCSpatialStructureElement;
            if(s!= null)
            {
                Ifc.IfcPhysicalQuantity pq = (s.Value as Ifc.IfcSpatialStructureElement).FindQuantity(name);
                if (pq == null)
                    return;
                DA.SetData(0, GH_IFCPhysicalQuantity.translate(pq));
                return;
            }
            // Reaching this line means the input matched none of the three wrapper types.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IFC Definition invalid, must be of type element quantity, element or spatial structure element");
        }
        protected override Bitmap Icon => Properties.Resources.IFCProduct;
        public override Guid ComponentGuid { get { return new Guid("4E0E5AE6-8028-40A1-9B53-6E192D584D0C"); } }
    }
}
