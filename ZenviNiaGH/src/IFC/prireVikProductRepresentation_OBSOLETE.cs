/*
 * Hidden Grasshopper component that unpacks an IFC product definition shape into its name, its
 * description and its shape model representations. SolveInstance runs the base solve first, then
 * reads the single input wrapper and unwraps it. It writes outputs by index, in the order
 * RegisterOutputParams declares them.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikProductRepresentation_OBSOLETE : prireVikImportComponent
    {
        /// <inheritdoc />
        public prireVikProductRepresentation_OBSOLETE() : base(ggResources.CATEGORY, ConstantsGG.IFC, ConstantsGG.IFCPRODUCTREPRESENTATION, ggResources.SUBCATEGORYINFORMATION, ConstantsGG.PLUGIN)
        {
            // Hidden turns off the viewport preview of this component by default, and the hidden
            // exposure below keeps it off the ribbon.
            Hidden = true;
        }
        public override GH_Exposure Exposure
        { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // SolveInstance reads this input back as a product definition shape wrapper, whatever
            // its label says.
            pManager.AddGeometryParameter("Context", "C", "Context", GH_ParamAccess.item); ;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Description", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Representations", "R", "Representations", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProductDefinitionShape ghProd = null;
            DA.GetData(0, ref ghProd);
            // A missing input leaves prod null, and the early return then leaves all three outputs
            // unset.
            IfcProductDefinitionShape prod = ghProd == null ? null : (IfcProductDefinitionShape)ghProd.Value;
            if (prod == null)
                return;
            DA.SetData(0, prod.Name);
            DA.SetData(1, prod.Description);
            var reps = prod.Representations;
            // Representations are written only when the list exists and has entries. Each
            // IfcShapeModel gets its own wrapper, in list order.
            if (reps != null && reps.Count > 0)
                DA.SetDataList(2, reps.Select(x => new GH_IFCShapeModel(x)));
        }

        public override Guid ComponentGuid { get { return new Guid(ConstantsGH.IFCPRODUCTREPRESENTATION); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgg; } }
    }
}
