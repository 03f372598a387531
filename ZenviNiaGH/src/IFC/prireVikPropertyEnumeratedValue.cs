using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System.Collections.Generic;
using System;
using Rhino.Geometry;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Outdated component to import a PropertyEnumeratedValue
    /// </summary>
    public class prireVikPropertyEnumeratedValue : prireVikImportComponent
    {
        /// <summary>
        /// Component Constructor 
        /// </summary>
        public prireVikPropertyEnumeratedValue() : base("PropertyEnumeratedValue", "PropertyEnumeratedValue", "Outdated component to import a PropertyEnumeratedValue", "ZenviNia", "Import") { Hidden = true; }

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
            // Item access means each input is solved on its own; a list of entities on this input
            // runs the component once per item.
            pManager.AddGenericParameter("PropertyEnumeratedValue", "PropertyEnumeratedValue", "PropertyEnumeratedValue", GH_ParamAccess.item);
        }
        
        /// <summary>
        /// Register Output Parameters
        /// </summary>
        /// <param name="pManager">Generic Pareameter Manager</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Specification", "Specification", "Specification", GH_ParamAccess.item);
            pManager.AddGenericParameter("EnumerationValues", "EnumerationValues", "EnumerationValues", GH_ParamAccess.list);
            pManager.AddGenericParameter("EnumerationReference", "EnumerationReference", "EnumerationReference", GH_ParamAccess.item);
        }
        
        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCPropertyEnumeratedValue ghGoo = null;
            // Input that is missing, or whose wrapped value is not an IfcPropertyEnumeratedValue,
            // leaves every output empty rather than raising an error.
            if (!DA.GetData(0, ref ghGoo) || ghGoo?.Value is not IfcPropertyEnumeratedValue pseGoo)
                return;
            DA.SetData(0, pseGoo.Name);
            DA.SetData(1, pseGoo.Specification);
            List<object> values = new List<object>();
            // Null entries are skipped, so the output list can be shorter than the source list and
            // indices do not line up with it.
            foreach (IfcValue val in pseGoo.EnumerationValues)
                if (val != null)
                    values.Add(GH_IFCEntity.ConvertPlainValue(val.Value));
            // An empty enumeration still sets an empty list on output 2, so that output is cleared
            // rather than left unset.
            DA.SetDataList(2, values);

            IfcPropertyEnumeration enumRef = pseGoo.EnumerationReference;
            // With no reference the output stays empty; only a present reference is wrapped as a
            // generic entity.
            if (enumRef != null)
                DA.SetData(3, new GH_IFCEntity(enumRef));
        }
        
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("e26a784b-49ad-453d-9073-12d6cb76e066"); } }
        
        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgg; } }
    }
}
