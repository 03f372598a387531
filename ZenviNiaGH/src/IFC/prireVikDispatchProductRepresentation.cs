/*
 * Splits a list of IFC products into two outputs by whether each product carries a Representation.
 * SolveInstance reads the whole list at once, sorts each item into one of two lists while keeping
 * input order, and writes both lists together.
 */
using Eto.Forms;
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZenviNia.GH.IFC
{
    public class prireVikDispatchProductRepresentation : prireVikImportComponent
    {
        /// <summary>
        /// Hidden is set to true, which turns off the component's viewport preview by default.
        /// </summary>
        public prireVikDispatchProductRepresentation() : base("prireVikDispatch", "prireVikDispatchProductRepresentation", "Attempt to dispatch element Representation depending on Representation Exitance for import into Rhino", ggGH.CategoryIfcElement, "Hosting") { Hidden = true; }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Products", "Products", "List of IFC Products", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("GH_IFCProduct", "Representations", "List of IFC Products with Representation", GH_ParamAccess.list);
            pManager.AddGeometryParameter("GH_IfcProduct", "No Representations", "List of IFC Products without Representation", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<GH_IFCProduct> ls = new List<GH_IFCProduct>();
            // When the input list cannot be read, neither output is set.
            if (DA.GetDataList(0, ls))
            {
                // Each item's Value is cast to IfcProduct, so every input is expected to wrap a
                // non-null IfcProduct. Example: products A with a Representation, B without and C
                // with give Representations [A, C] and No Representations [B].
                List<GH_IFCProduct> rep = new List<GH_IFCProduct>(), norep = new List<GH_IFCProduct>();
                foreach (GH_IFCProduct ghf2 in ls)
                {
                    IfcProduct prod = (IfcProduct)ghf2.Value;
                    if (prod.Representation != null)
                        rep.Add(ghf2);
                    else
                        norep.Add(ghf2);
                }
                DA.SetDataList(0, rep);
                DA.SetDataList(1, norep);
            }
        }
        public override Guid ComponentGuid => new Guid("1706f7ec-eca9-4686-aa62-8c9f3c85ab42");
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vgg;
    }
}
