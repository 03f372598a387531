/*
 * Marks an IFC product as deleted when the Delete toggle is true. It does this by replacing the
 * product's owner history with one whose change action is DELETED, built by the factory of the
 * product's database. The product itself stays in its database and nothing is output, so the
 * change shows only where that owner history is read later.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggDeleteIFCProduct : ggGHComp
    {
        public ggDeleteIFCProduct()
          : base("IFCDelete", "IFCDelete", "Delete an IFC entity", "ZenviNia", "IFC") { }

        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFC", "IFC", "IFC", GH_ParamAccess.item);
            // Delete defaults to false, so an unconnected toggle never marks anything.
            pManager.AddBooleanParameter("Delete", "Delete", "Set to True to activate Delete", GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct product = null;
            if (!DA.GetData(0, ref product))
                return;
            GH_Boolean b = null;
            if (!DA.GetData(1, ref b))
                return;
            // With Delete off, the product is left untouched and no owner history is written.
            if (!b.Value)
                return;
            // Input that does not wrap an IfcProduct gives null here and is ignored without any
            // message.
            Ifc.IfcProduct p = product.Value as Ifc.IfcProduct;
            if(p!=null)
                p.OwnerHistory = p.Database.Factory.OwnerHistory(Ifc.IfcChangeActionEnum.DELETED);
        }
        public override Guid ComponentGuid { get { return new Guid("DD59A6DA-780A-46BC-B3DF-4433757CDCB8"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.IFCProduct; } }
    }
}
