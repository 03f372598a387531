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
    /// Outdated component to import a PropertyListValue
    /// </summary>
    public class prireVikPropertyListValue : prireVikImportComponent
    {
        /// <summary>
        /// Component Constructor 
        /// </summary>
        public prireVikPropertyListValue() : base("PropertyListValue", "PropertyListValue", "Outdated component to import a PropertyListValue", "ZenviNia", "Import") { Hidden = true; }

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
            // Item access; a list on this input is solved once per item.
            pManager.AddGenericParameter("PropertyListValue", "PropertyListValue", "PropertyListValue", GH_ParamAccess.item);
        }
        
        /// <summary>
        /// Register Output Parameters
        /// </summary>
        /// <param name="pManager">Generic Pareameter Manager</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Specification", "Specification", "Specification", GH_ParamAccess.item);
            pManager.AddGenericParameter("ListValues", "ListValues", "ListValues", GH_ParamAccess.list);
            pManager.AddGenericParameter("Unit", "Unit", "Unit", GH_ParamAccess.item);
        }
        
        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCPropertyListValue ghGoo = null;
            // Missing input or a wrapped value of another type leaves all outputs empty.
            if (!DA.GetData(0, ref ghGoo) || ghGoo?.Value is not IfcPropertyListValue plvGoo)
                return;
            DA.SetData(0, plvGoo.Name);
            DA.SetData(1, plvGoo.Specification);
            List<object> values = new List<object>();
            // Null entries are dropped, so output positions do not match positions in the source
            // list.
            foreach (IfcValue val in plvGoo.ListValues)
                if (val != null)
                    values.Add(GH_IFCEntity.ConvertPlainValue(val.Value));
            // An empty list is still set, which clears output 2 for this iteration.
            DA.SetDataList(2, values);
            IfcUnit unit = plvGoo.Unit;
            // Without a unit output 3 is left unset; the unit goes through Convert rather than ConvertPlainValue
            // because it is an entity, not a plain value.
            if (unit != null)
                DA.SetData(3, GH_IFCEntity.Convert(unit));
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("87b6d8fd-8f36-4e41-b945-f9f62b1be6a4"); } }
        
        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgg; } }
    }
}
