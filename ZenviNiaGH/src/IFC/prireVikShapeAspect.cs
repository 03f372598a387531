/*
 * Exposes the parts of a wrapped IFC shape aspect: its shape representations, name, description,
 * product-definitional flag and the shape it belongs to. SolveInstance reads one input, casts it
 * and returns early when the input is absent or not a shape aspect. The flag and the owning shape
 * are written only when they carry a value, so those outputs can stay empty while the others are
 * filled.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using System;

namespace ZenviNia.GH.IFC
{
    public class prireVikShapeAspect : prireVikImportComponent
    {
        public prireVikShapeAspect() : base(ao.bla + awn.uzl(165976), awn.uzl(165891), awn.uzl(165896), ao.bkx, ao.blc + awn.uzl(165935)) { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(165944), awn.uzl(166091), awn.uzl(165944), GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(166089), awn.uzl(166114), awn.uzl(166027), GH_ParamAccess.list);
            pManager.AddTextParameter(awn.uzl(166045), awn.uzl(166054), awn.uzl(166045), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(166077), awn.uzl(166721), awn.uzl(166077), GH_ParamAccess.item);
            pManager.AddBooleanParameter(awn.uzl(166735), awn.uzl(166860), awn.uzl(166735), GH_ParamAccess.item);
            pManager.AddGeometryParameter(awn.uzl(166858), awn.uzl(166860), awn.uzl(166895), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCShapeAspect a = null;
            if (!DA.GetData(0, ref a))
                return;
            IfcShapeAspect shapeAspect = a.Value as IfcShapeAspect;
            if (shapeAspect == null)
                return;
            // ConvertAll builds a new list with one shape-model goo per representation, in the
            // same order.
            DA.SetDataList(0, shapeAspect.ShapeRepresentations.ConvertAll(x => new GH_IFCShapeModel(x)));
            DA.SetData(1, shapeAspect.Name);
            DA.SetData(2, shapeAspect.Description);
            // The logical is three-valued: UNKNOWN leaves output 3 empty, TRUE gives true and
            // FALSE gives false.
            if (shapeAspect.ProductDefinitional != IfcLogicalEnum.UNKNOWN)
                DA.SetData(3, shapeAspect.ProductDefinitional == IfcLogicalEnum.TRUE);
            // The owner can be either a product definition shape or a representation map, and each
            // gets its matching wrapper; a null owner or any other type leaves output 4 empty.
            if(shapeAspect.mPartOfProductDefinitionShape is IfcProductDefinitionShape pd)
                DA.SetData(4, new GH_IFCProductDefinitionShape(pd));
            else if (shapeAspect.mPartOfProductDefinitionShape is IfcRepresentationMap map)
                DA.SetData(4, new GH_IFCRepresentationMap(map));
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(166798)); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgg; } }
    }
}
