/*
 * Outputs the parent of an IFC object definition as a Grasshopper component. The input is read as
 * a GH_IFCObjectDefinition, its Decomposes aggregation is followed to RelatingObject, and that
 * object is wrapped by GH_IFCEntity.Convert. A missing input or a missing Decomposes relation
 * leaves the output empty.
 */
using System;
using System.Drawing;
using System.Linq;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class prireVikDecomposes : prireVikImportComponent
    {
        /// <summary>
        /// Every '0' in the shared subcategory name becomes '2', which places this component in the
        /// same group as the object-definition component.
        /// </summary>
        public prireVikDecomposes()
          : base("IfcDecomposes", "Parent Decomposes", "prireVikDecomposes\nThis component retrieves the parent of the input data", CategoryName.Name(), SubCategoryName.Name().Replace("0", "2"))
        { }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(global::System.String.Concat(global::strings.cs.dto), global::System.String.Concat(global::strings.cs.dtu), global::System.String.Concat(global::strings.cs.dto), GH_ParamAccess.item);

        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(global::System.String.Concat(global::strings.cs.dtv), global::System.String.Concat(global::strings.cs.dgp), global::System.String.Concat(global::strings.cs.dgn), GH_ParamAccess.item);

        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCObjectDefinition goo = null;
            if (DA.GetData(0, ref goo))
            {
                ZenviNia.Ifc.IfcRelAggregates rc = ((ZenviNia.Ifc.IfcObjectDefinition)goo.Value).Decomposes;
                if (rc != null)
                    DA.SetData(0, ZenviNia.GH.IFC.GH_IFCEntity.Convert(rc.RelatingObject));
            }
        }

        /// <summary>
        /// Grasshopper matches saved definitions to this component by its GUID, so the string it is
        /// parsed from must not change.
        /// </summary>
        public override Guid ComponentGuid => new Guid(global::strings.cs.dgk);

        protected override Bitmap Icon => global::ZenviNia.Properties.Resources.vdh;
    }
}
