/*
 * Hidden Grasshopper component that takes an IFC associates relationship and outputs the entity on
 * its relating side. The relating object is cast to BaseClassIfc and converted to a Grasshopper
 * entity wrapper. If the input is missing, the conversion returns null or the conversion throws,
 * the output stays empty.
 */
using System;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikRelAssociates : prireVikImportComponent
    {
        /// <inheritdoc />
        public prireVikRelAssociates() : base(ggResources.CATEGORY, ConstantsGG.IFC, ConstantsGG.IFCRELASSOCIATES, ggResources.SUBCATEGORYINFORMATION, ConstantsGG.PLUGIN)
        { Hidden = true; }
        /// <summary>
        /// Secondary exposure lists it in the second ribbon group, so it stays visible unlike the
        /// obsolete components.
        /// </summary>
        public override GH_Exposure Exposure
        { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Context", "C", "Context", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Relating", "R", "Relating", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRelAssociates gh = null;
            DA.GetData(0, ref gh);
            IfcRelAssociates rel = gh == null ? null : (IfcRelAssociates)gh.Value;
            if (rel == null)
                return;
            // The cast uses 'as', so a relating object that is not a BaseClassIfc reaches Convert
            // as null.
            BaseClassIfc parent = rel.Relating() as BaseClassIfc;
            // Any exception from the conversion is swallowed, which leaves output 0 unset instead
            // of putting the component in an error state.
            try
            {
                GH_IFCEntity ghParent = GH_IFCEntity.Convert(parent);
                if (ghParent != null)
                    DA.SetData(0, ghParent);
            }
            catch (Exception) { }
        }

        public override Guid ComponentGuid { get { return new Guid(ConstantsGH.IFCRELASSOCIATES); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgg; } }
    }
}
