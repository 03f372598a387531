/*
 * Grasshopper wrappers for structural-analysis entities. Curve, point and surface actions derive
 * from GH_IFCStructuralAction, a product wrapper, so they inherit its geometry, baking and cast
 * behaviour. Load cases and result groups are group wrappers instead. Every copy constructor
 * recasts the source's value to its own IFC type.
 */
namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// As a GH_IFCProduct, an action can be cast to Brep, mesh, transform or plane through the
    /// product's CastTo.
    /// </summary>
    public class GH_IFCStructuralAction : GH_IFCProduct
    {
        public GH_IFCStructuralAction() { }
        internal GH_IFCStructuralAction(Ifc.IfcStructuralAction a) : base(a) { }
        internal GH_IFCStructuralAction(GH_IFCStructuralAction a) : this((Ifc.IfcStructuralAction)a.Value) { }
    }
    /// <summary>
    /// The copy constructor throws InvalidCastException if the source holds a value that is not an
    /// IfcStructuralCurveAction.
    /// </summary>
    public class GH_IFCStructuralCurveAction : GH_IFCStructuralAction
    {
        public GH_IFCStructuralCurveAction() { }
        internal GH_IFCStructuralCurveAction(Ifc.IfcStructuralCurveAction a) : base(a) { }
        internal GH_IFCStructuralCurveAction(GH_IFCStructuralCurveAction a) : this((Ifc.IfcStructuralCurveAction)a.Value) { }
    }
    public class GH_IFCStructuralPointAction : GH_IFCStructuralAction
    {
        public GH_IFCStructuralPointAction() { }
        internal GH_IFCStructuralPointAction(Ifc.IfcStructuralPointAction a) : base(a) { }
        internal GH_IFCStructuralPointAction(GH_IFCStructuralPointAction a) : this((Ifc.IfcStructuralPointAction)a.Value) { }
    }
    public class GH_IFCStructuralSurfaceAction : GH_IFCStructuralAction
    {
        public GH_IFCStructuralSurfaceAction() { }
        internal GH_IFCStructuralSurfaceAction(Ifc.IfcStructuralSurfaceAction a) : base(a) { }
        internal GH_IFCStructuralSurfaceAction(GH_IFCStructuralSurfaceAction a) : this((Ifc.IfcStructuralSurfaceAction)a.Value) { }
    }
    /// <summary>
    /// A load case is a load group here, so it can be passed wherever GH_IFCStructuralLoadGroup is
    /// accepted.
    /// </summary>
    public class GH_IFCStructuralLoadCase : GH_IFCStructuralLoadGroup
    {
        public GH_IFCStructuralLoadCase() { }
        internal GH_IFCStructuralLoadCase(Ifc.IfcStructuralLoadCase a) : base(a) { }
        internal GH_IFCStructuralLoadCase(GH_IFCStructuralLoadCase a) : this((Ifc.IfcStructuralLoadCase)a.Value) { }
    }
    /// <summary>
    /// Derives directly from GH_IFCGroup, so a result group is not treated as a load group.
    /// </summary>
    public class GH_IFCStructuralResultGroup : GH_IFCGroup
    {
        public GH_IFCStructuralResultGroup() { }
        internal GH_IFCStructuralResultGroup(Ifc.IfcStructuralResultGroup a) : base(a) { }
        internal GH_IFCStructuralResultGroup(GH_IFCStructuralResultGroup a) : this((Ifc.IfcStructuralResultGroup)a.Value) { }
    }
}
