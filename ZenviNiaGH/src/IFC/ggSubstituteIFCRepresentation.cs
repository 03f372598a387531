/*
 * Puts a new body representation onto an IFC product. The product must come in as GH_IFCProduct,
 * otherwise an error is raised. The second input is tried first as a geometric representation
 * item, which goes to SubstituteBodyRepresentation. Otherwise it is tried as a topological
 * representation item, which goes to SubstituteRepresentation together with the Body subcontext
 * from the product's database factory. Any other value, including an empty second input, ends with
 * an "Invalid representation type" error. Both substitute calls receive false as their last
 * argument, and no output is registered.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggSubstituteIFCRepresentation : ggGHComp
    {
        public ggSubstituteIFCRepresentation() : base(ComponentInfo.NamePrefix + "Substitute IFC Representation", "SubIFCRep", "Substitute IFC Representation", ComponentInfo.Category, ComponentInfo.SubCategoryPrefix + "Representation")
        { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Product", "P", "Product", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Representation", "R", "IFCTopologicalRepresentation or IFCGemoetricRepresentationItem", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_GeometricGoo goo = null;
            if (!DA.GetData(0, ref goo))
                return;
            // The geometry goo is cast with as, so anything that is not a GH_IFCProduct gives null
            // and is reported below.
            GH_IFCProduct product = goo as GH_IFCProduct;
            if (product == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid IFCProduct");
                return;
            }
            IfcProduct ifcProduct = ((GH_IFCProduct)goo).Value as IfcProduct;
            IGH_GeometricGoo representation = null;
            // The return of GetData is not checked, so an empty input leaves representation null,
            // both casts below give null, and the solve reaches the type error.
            DA.GetData(1, ref representation);
            GH_IFCGeometricRepresentationItem geomItem = representation as GH_IFCGeometricRepresentationItem;
            // Geometric items are checked first and return right after substitution, so the
            // topological branch runs only when this cast fails.
            if (geomItem != null)
            {
                ifcProduct.SubstituteBodyRepresentation((IfcGeometricRepresentationItem)geomItem.Value, false);
                return;
            }
            GH_IFCTopologicalRepresentationItem topoItem = representation as GH_IFCTopologicalRepresentationItem;
            if(topoItem == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid representation type");
                return;
            }
            // For a topological item, the Body subcontext is requested from the product's database
            // factory and passed in explicitly, alongside the item cast from the wrapper's Value.
            ifcProduct.SubstituteRepresentation(ifcProduct.Database.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Body), (IfcTopologicalRepresentationItem)topoItem.Value, false);
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("c45231d9-761e-44d3-9636-19154d3c823d"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vdh;
            }
        }

    }
}
