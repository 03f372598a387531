/*
 * Wraps an IfcShapeModel as a representation of general items. bake turns it into Rhino geometry
 * through GetRhinoGeometry, using the same option recipe as the product definition shape wrapper,
 * and the bounding box comes from the model at the database tolerance.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class GH_IFCShapeModel : GH_IFCRepresentation<IfcRepresentationItem>
    {
        public GH_IFCShapeModel() : base() { }
        internal GH_IFCShapeModel(IfcShapeModel a) : base(a) { }
        internal GH_IFCShapeModel(GH_IFCShapeModel a) : this((IfcShapeModel)a.Value) { }
        internal override void bake(MeshingParameters mp, IfcProduct.GeometryCache pc)
        {
            IfcShapeModel sm = Value as IfcShapeModel;
            // GetRhinoGeometry takes this counter by ref; it starts at zero on each bake.
            int unplaced = 0;
            // Uses the meshing tolerance plus the database's linear and angular tolerances, with
            // MaxFacesFacetedAsBrep at 200, as in GH_IFCProductDefinitionShape.
            IfcRepresentationItem.GeometryGenerateOptions options = new IfcRepresentationItem.GeometryGenerateOptions(mp.Tolerance, sm.Database.Tolerance, sm.Database.ToleranceAngleRadians) { MaxFacesFacetedAsBrep = 200 };
            List<GeometryBase> temp = sm.GetRhinoGeometry(null, options, pc, ref unplaced);
            processGeometry(temp, mp);
        }
        protected override BoundingBox calcBoundingBox()
        {
            // Value is read with as and used without a null check, so this method expects an
            // IfcShapeModel to be wrapped.
            IfcShapeModel sm = Value as IfcShapeModel;
            return sm.GetBoundingBox(false, sm.Database.Tolerance);
        }
    }
}
