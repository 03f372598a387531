using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System;
using Rhino.Geometry;
using System.Drawing;
using System.Linq;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Outdated component to import a PropertySet
    /// </summary>
    public class prireVikPropertySet : prireVikImportComponent
    {
        /// <summary>
        /// Component Constructor 
        /// </summary>
        public prireVikPropertySet() : base("PropertySet", "PropertySet", "Outdated component to import a PropertySet", "ZenviNia", "Import") { Hidden = true; }

        /// <summary>
        /// Component Exposure
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        /// <summary>
        /// Register Input Parameters
        /// </summary>
        /// <param name="pManager">Generic Pareameter Manager</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Item access; one property set is read per solve.
            pManager.AddGenericParameter("PropertySet", "PropertySet", "PropertySet", GH_ParamAccess.item);
        }
        
        /// <summary>
        /// Register Output Parameters
        /// </summary>
        /// <param name="pManager">Generic Pareameter Manager</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            pManager.AddGenericParameter("Properties", "Properties", "Properties", GH_ParamAccess.list);
        }
        
        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCPropertySet ghGoo = null;
            // Missing input or a value that is not an IfcPropertySet leaves all three outputs
            // empty.
            if (!DA.GetData(0, ref ghGoo) || ghGoo?.Value is not IfcPropertySet psGoo)
                return;
            DA.SetData(0, psGoo.Name);
            DA.SetData(1, psGoo.Description);
            // Only the dictionary values are used, so output follows the dictionary's enumeration
            // order, and every property goes through dqs, which picks the wrapper type.
            DA.SetDataList(2, psGoo.HasProperties.Values.Select(x => GH_IFCProperty.translate(x)));
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("f4e7b448-d1f0-4460-a9ab-735a025a0b1e"); } }
        
        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgg; } }
    }
}
