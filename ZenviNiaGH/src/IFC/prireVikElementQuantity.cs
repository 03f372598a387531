/*
 * Reads one IFC element quantity from the input and outputs its name, description and the
 * quantities it holds. SolveInstance fills the three outputs by the indices registered in
 * RegisterOutputParams, so both methods must change together.
 */
using System;
using System.Drawing;
using System.Linq;
using ZenviNia.Ifc;
using Grasshopper.Kernel;


namespace ZenviNia.GH.IFC
{
    public class prireVikElementQuantity : prireVikImportComponent
    {
        public prireVikElementQuantity() : base(ComponentId.Prefix + "prireVikElementQuantity"
          , "IFC Element Quantity", "Find and import ElementQuantity", ComponentId.Category, ComponentId.prireVikVersion4 + "Property and Quantity")
        {
            Hidden = true;
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("ElementQuantity", "EQ", "IFC ElementQuantity to import", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            pManager.AddGenericParameter("Quantities", "[IFC↑Quantities]", "Quantities", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCElementQuantity prop = null;
            if (DA.GetData(0, ref prop))
            {
                IfcElementQuantity ddValue = prop?.Value as IfcElementQuantity;
                // An empty wrapper or one holding another IFC type ends the solve here, with every
                // output unset.
                if (ddValue == null)
                    return;
                DA.SetData(0, ddValue.Name);
                DA.SetData(1, ddValue.Description);
                // Each quantity is wrapped by GH_IFCPhysicalQuantity.translate, giving one output
                // item per entry of Quantities.Values in that collection's order.
                DA.SetDataList(2, ddValue.Quantities.Values.Select(p => GH_IFCPhysicalQuantity.translate(p)));
            }
        }

        /// <summary>
        /// Grasshopper identifies saved instances of the component by this Guid, so changing it
        /// breaks files that already use it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("2b0064f6-c4cc-4a30-89ee-245d08f3c72d");

        protected override Bitmap Icon => Properties.Resources.vgg;
    }
}
