/*
 * Wraps an IfcProductDefinitionShape and turns it into Rhino geometry. bake builds generation
 * options from the meshing tolerance and the database's tolerances, asks the shape to build its
 * geometries through the caller's geometry cache, and hands the resulting list to processGeometry.
 * When a shape is wrapped, the shape computes its own bounding box.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class GH_IFCProductDefinitionShape : GH_IFCProductRepresentation<IfcShapeModel, IfcRepresentationItem>, GH_IFCProductRepresentationSelect
    {
        public GH_IFCProductDefinitionShape() : base() { }
        internal GH_IFCProductDefinitionShape(IfcProductDefinitionShape a) : base(a) { }
        internal GH_IFCProductDefinitionShape(GH_IFCProductDefinitionShape a) : this((IfcProductDefinitionShape)a.Value) { }
        internal override void bake(MeshingParameters mp, IfcProduct.GeometryCache pc)
        {
            IfcProductDefinitionShape pds = Value as IfcProductDefinitionShape;
            // Combines the caller's meshing tolerance with the database's linear and angular
            // tolerances, and sets MaxFacesFacetedAsBrep to 200 on every bake.
            IfcRepresentationItem.GeometryGenerateOptions options = new IfcRepresentationItem.GeometryGenerateOptions(mp.Tolerance, pds.Database.Tolerance, pds.Database.ToleranceAngleRadians) { MaxFacesFacetedAsBrep = 200 };
            // The cache comes from the caller and is passed straight through to BuildGeometries,
            // with null as the first argument.
            List<GeometryBase> temp = pds.BuildGeometries(null, options, pc);
            processGeometry(temp, mp);
        }
        protected override BoundingBox calcBoundingBox()
        {
            // Uses the shape's own computation, with false and 0.001 as arguments. When Value is
            // null or another type, the base class computes the box instead.
            if (Value is IfcProductDefinitionShape pds)
                return pds.ComputeBoundingBox(false, 0.001);
            return base.calcBoundingBox();
        }
        /// <summary>
        /// Null when Value is not an IfcProductRepresentationSelect.
        /// </summary>
        public IfcProductRepresentationSelect IfcProductRepresentationSelect { get { return Value as IfcProductRepresentationSelect; } }
    }
}
