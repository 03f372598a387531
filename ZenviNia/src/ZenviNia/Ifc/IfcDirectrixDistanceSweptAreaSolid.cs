/*
 * GetSweptPlane is overridden so that every solid of this kind throws an exception with a
 * string-table message instead of returning a plane.
 */
namespace ZenviNia.Ifc
{
    public abstract class IfcDirectrixDistanceSweptAreaSolid : IfcSweptAreaSolid
    {
        internal override Rhino.Geometry.Plane GetSweptPlane(Rhino.Geometry.Transform transform, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            throw new System.Exception(StringTable.DecodeString(99947));
        }
    }

}
