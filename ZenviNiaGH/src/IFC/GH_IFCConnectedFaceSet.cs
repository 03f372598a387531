/*
 * Wraps an IfcConnectedFaceSet as topological representation goo. Both duplicate methods build a
 * new wrapper from the current one, and ToString shows fixed descriptive text until Value is set.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class GH_IFCConnectedFaceSet : GH_IFCTopologicalRepresentationItem
    {
        public GH_IFCConnectedFaceSet() : base() { }
        internal GH_IFCConnectedFaceSet(GH_IFCConnectedFaceSet a) : this((IfcConnectedFaceSet)a.Value) { }
        internal GH_IFCConnectedFaceSet(IfcConnectedFaceSet a) : base(a) { }
        /// <summary>
        /// Goes through the copy constructor, which hard-casts Value back to IfcConnectedFaceSet.
        /// </summary>
        public override IGH_GeometricGoo DuplicateGeometry()
        {
            return new GH_IFCConnectedFaceSet(this);
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_IFCConnectedFaceSet(this);
        }
        public override string ToString()
        {
            // Shows the STEP class name of the wrapped entity, so wrappers holding a closed or
            // open shell display that class name instead.
            return Value == null ? "A set of connected contiguous faces which defines a connected portion of a surface" : Value.StepClassName;
        }
    }
}
