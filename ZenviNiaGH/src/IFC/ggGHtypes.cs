//----------------------IFC----------------------
namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Grasshopper value that holds curve member extremity attributes. CastFrom always returns
    /// false, so no other data type converts into it. Read and Write return true without storing
    /// anything, so the value is not kept in a saved definition.
    /// </summary>
    public class GH_IFCCurveMembEndParams : Grasshopper.Kernel.Types.GH_Goo<Ifc.IfcStructuralCurveMember.ExtremityAttributes>
    {
        internal GH_IFCCurveMembEndParams() : base(new Ifc.IfcStructuralCurveMember.ExtremityAttributes()) { }
        /// <summary>
        /// Passes the other wrapper's Value on unchanged, and Duplicate relies on this. Whether the
        /// duplicate shares state with the original therefore depends on the wrapped type.
        /// </summary>
        internal GH_IFCCurveMembEndParams(GH_IFCCurveMembEndParams a) : base(a.Value) { }
        internal GH_IFCCurveMembEndParams(Ifc.IfcStructuralCurveMember.ExtremityAttributes a) : base(a) { }
        public override bool CastFrom(object source) { return false; }
        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate() { return new GH_IFCCurveMembEndParams(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "GG GH Storage of StructuralCurveMemberParams"; } }
        public override string TypeName { get { return "GG::Params"; } }
        public override bool Read(GH_IO.Serialization.GH_IReader reader) { return true; }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return true; }
        /// <summary>
        /// Returns fixed text; the wrapped value never appears in it.
        /// </summary>
        public override string ToString() { return "Params: Value = "; }
    }
    /// <summary>
    /// Follows the same pattern as the extremity wrapper but holds StructuralCurveMemberParams, and
    /// it returns the same TypeName text as that wrapper.
    /// </summary>
    public class GH_IFCCurveMembParams : Grasshopper.Kernel.Types.GH_Goo<Ifc.StructuralCurveMemberParams>
    {
        internal GH_IFCCurveMembParams() : base(new Ifc.StructuralCurveMemberParams()) { }
        internal GH_IFCCurveMembParams(GH_IFCCurveMembParams a) : base(a.Value) { }
        internal GH_IFCCurveMembParams(Ifc.StructuralCurveMemberParams a) : base(a) { }
        public override bool CastFrom(object source) { return false; }
        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate() { return new GH_IFCCurveMembParams(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "GG GH Storage of StructuralCurveMemberParams"; } }
        public override string TypeName { get { return "GG::Params"; } }
        public override bool Read(GH_IO.Serialization.GH_IReader reader) { return true; }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return true; }
        public override string ToString() { return "Params: Value = "; }
    }
    /// <summary>
    /// Follows the same no-cast, no-storage pattern for surface member parameters, with its own
    /// TypeName.
    /// </summary>
    public class GH_IFCSurfaceMembParams : Grasshopper.Kernel.Types.GH_Goo<Ifc.StructuralSurfaceMemberParams>
    {
        internal GH_IFCSurfaceMembParams() : base(new Ifc.StructuralSurfaceMemberParams()) { }
        internal GH_IFCSurfaceMembParams(GH_IFCSurfaceMembParams a) : base(a.Value) { }
        internal GH_IFCSurfaceMembParams(Ifc.StructuralSurfaceMemberParams a) : base(a) { }
        public override bool CastFrom(object source) { return false; }
        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate() { return new GH_IFCSurfaceMembParams(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "GG GH Storage of StructuralSurfaceMemberParams"; } }
        public override string TypeName { get { return "GG::SurfParams"; } }
        public override bool Read(GH_IO.Serialization.GH_IReader reader) { return true; }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return true; }
        public override string ToString() { return "Params: Value = "; }
    }
    /// <summary>
    /// Settings for one structural load case. Every string starts empty rather than null, and the
    /// self weight vector starts at the zero vector.
    /// </summary>
    public class LoadCaseParams
    {
        internal string Purpose = ""; internal string GlobalId = "";
        internal string ObjectType = ""; internal string Description = ""; 
        internal Rhino.Geometry.Vector3d SelfWeightVector = new Rhino.Geometry.Vector3d(0, 0, 0);
        internal LoadCaseParams() {}
        /// <summary>
        /// Stores the arguments by position: n to Purpose, d to GlobalId, gv to ObjectType, qk to
        /// Description and po to SelfWeightVector.
        /// </summary>
        internal LoadCaseParams(string n, string d, string gv, string qk, Rhino.Geometry.Vector3d po)
        { Purpose = n; GlobalId = d; ObjectType = gv; Description = qk; SelfWeightVector = po; }
    }
    /// <summary>
    /// Wraps LoadCaseParams with the same no-cast, no-storage pattern as the wrappers above.
    /// LoadCaseParams is a class, so the copy constructor and Duplicate create a second wrapper
    /// around the same object, and a field changed through one wrapper shows in the other.
    /// </summary>
    public class GH_IFCLoadCaseParams : Grasshopper.Kernel.Types.GH_Goo<LoadCaseParams>
    {
        /// <summary>
        /// Each wrapper built this way holds its own new LoadCaseParams instead of sharing one.
        /// </summary>
        internal GH_IFCLoadCaseParams() : base(new LoadCaseParams()) { }
        internal GH_IFCLoadCaseParams(GH_IFCLoadCaseParams a) : base(a.Value) { }
        internal GH_IFCLoadCaseParams(LoadCaseParams a) : base(a) { }
        public override bool CastFrom(object source) { return false; }
        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate() { return new GH_IFCLoadCaseParams(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "GG GH Storage of StructuralLoadCase"; } }
        public override string TypeName { get { return "GG::LoadCaseParams"; } }
        public override bool Read(GH_IO.Serialization.GH_IReader reader) { return true; }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return true; }
        public override string ToString() { return "LoadCaseParams: Value = "; }
    }
}
