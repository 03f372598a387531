/*
 * Grasshopper wrappers for IFC representation contexts, coordinate reference systems, connection
 * geometry and coordinate operations. The wrappers for geometric context, geometric sub-context
 * and base context form a chain of subclasses. The static Create factory picks between the
 * geometric and the base wrapper, based on the runtime type of the IFC context. Every wrapper
 * offers an empty constructor, a constructor from the IFC entity, and a copy constructor that
 * casts the source's Value.
 */
using GH_IO.Serialization;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class GH_IFCRepresentationContext : GH_IFCEntity
    {
        public GH_IFCRepresentationContext() { }
        public GH_IFCRepresentationContext(IfcRepresentationContext r) : base(r) { }
 
        internal GH_IFCRepresentationContext(GH_IFCRepresentationContext a) : this((IfcRepresentationContext)a.Value){ }
        /// <summary>
        /// Picks the wrapper from the entity's runtime type. An IfcGeometricRepresentationContext
        /// gets the geometric wrapper. Any other context gets the base wrapper, and so does null,
        /// since `as` then yields null. Only these two wrapper types come out of this method.
        /// </summary>
        internal static GH_IFCRepresentationContext Create(IfcRepresentationContext a)
        {
            IfcGeometricRepresentationContext grc = a as IfcGeometricRepresentationContext;
            if (grc != null)
                return new GH_IFCGeometricRepresentationContext(grc);
            return new GH_IFCRepresentationContext(a);
        }
    }
    public class GH_IFCGeometricRepresentationContext : GH_IFCRepresentationContext
    {
        public GH_IFCGeometricRepresentationContext() { }
        public GH_IFCGeometricRepresentationContext(IfcGeometricRepresentationContext r) : base(r) { }
 
        /// <summary>
        /// Casts the source's Value, so the copy wraps the same context object. An empty source
        /// gives an empty copy.
        /// </summary>
        internal GH_IFCGeometricRepresentationContext(GH_IFCGeometricRepresentationContext a) : this((IfcGeometricRepresentationContext)a.Value){ }
    }
    public class GH_IFCGeometricRepresentationSubContext : GH_IFCGeometricRepresentationContext
    {
        public GH_IFCGeometricRepresentationSubContext() { }
        public GH_IFCGeometricRepresentationSubContext(IfcGeometricRepresentationSubContext r) : base(r) { }

        /// <summary>
        /// Follows the same pattern one level further down, casting to
        /// IfcGeometricRepresentationSubContext.
        /// </summary>
        internal GH_IFCGeometricRepresentationSubContext(GH_IFCGeometricRepresentationSubContext a) : this((IfcGeometricRepresentationSubContext)a.Value) { }
    }

    public class GH_IFCProjectedCRS : GH_IFCEntity
    {
        public GH_IFCProjectedCRS() { }
        public GH_IFCProjectedCRS(IfcProjectedCRS r) : base(r) { }
        internal GH_IFCProjectedCRS(GH_IFCProjectedCRS a) : this((IfcProjectedCRS)a.Value) { }
    }

    public class GH_IFCConnectionGeometry : GH_IFCEntity
    {
        public GH_IFCConnectionGeometry() { }
        public GH_IFCConnectionGeometry(IfcConnectionGeometry r) : base(r) { }
        internal GH_IFCConnectionGeometry(GH_IFCConnectionGeometry a) : this((IfcConnectionGeometry)a.Value) { }
    }

    public class GH_IFCCoordinateOperation : GH_IFCEntity
    {
        public GH_IFCCoordinateOperation() { }
        public GH_IFCCoordinateOperation(IfcCoordinateOperation r) : base(r) { }
        internal GH_IFCCoordinateOperation(GH_IFCCoordinateOperation a) : this((IfcCoordinateOperation)a.Value) { }
    }
}
