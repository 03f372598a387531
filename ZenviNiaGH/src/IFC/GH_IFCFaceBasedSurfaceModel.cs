/*
 * Wraps an IfcFaceBasedSurfaceModel as geometric goo and exposes it through the
 * surface-or-face-surface interface. Copying goes through a hard cast of the other wrapper's
 * Value.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class GH_IFCFaceBasedSurfaceModel : GH_IFCGeometricRepresentationItem, GH_IFCSurfaceOrFaceSurface
    {
        internal Plane plane = Plane.Unset;
        public GH_IFCFaceBasedSurfaceModel() : base() { }
        internal GH_IFCFaceBasedSurfaceModel(GH_IFCFaceBasedSurfaceModel a) : this((IfcFaceBasedSurfaceModel)a.Value) { }
        internal GH_IFCFaceBasedSurfaceModel(IfcFaceBasedSurfaceModel a) : base(a) { }
        /// <summary>
        /// Gives null, not an exception, when Value is not an IfcFaceBasedSurfaceModel.
        /// </summary>
        IfcSurfaceOrFaceSurface GH_IFCSurfaceOrFaceSurface.IfcSurfaceOrFaceSurface { get { return Value as IfcFaceBasedSurfaceModel; } }
    }
}
