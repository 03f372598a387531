/*
 * Splits a wrapped IFC local placement into the placement it is relative to and its own relative
 * placement. SolveInstance reads one input, casts its value and stops with empty outputs when the
 * input is absent or is not a local placement. The parent placement is output only when one is
 * referenced, while the relative placement is always passed through the placement cast.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using System;

namespace ZenviNia.GH.IFC
{
    public class prireVikLocalPlacement : prireVikImportComponent
    {
        public prireVikLocalPlacement() : base(ao.bla + awn.uzl(168539), awn.uzl(168560), awn.uzl(168569), ao.bkx, ao.blc + awn.uzl(168480)) { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(168500), awn.uzl(168642), awn.uzl(168500), GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Both outputs are registered with list access, but SolveInstance writes at most one
            // item to each.
            pManager.AddGeometryParameter(awn.uzl(168640), awn.uzl(168659), awn.uzl(168640), GH_ParamAccess.list);
            pManager.AddGeometryParameter(awn.uzl(168657), awn.uzl(168687), awn.uzl(168657), GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCLocalPlacement a = null;
            if (!DA.GetData(0, ref a))
                return;
            IfcLocalPlacement item = a.Value as IfcLocalPlacement;
            if (item == null)
                return;
            // A placement with no parent leaves output 0 empty, while output 1 is still written.
            if (item.PlacementRelTo != null)
                DA.SetData(0, GH_IFCObjectPlacement.makeGoo(item.PlacementRelTo));
            DA.SetData(1, GH_IFCPlacement.CastAs(item.RelativePlacement));
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(168685)); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vet; } }
    }
}
