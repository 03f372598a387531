/*
 * Grasshopper wrappers for IFC classification, document, library and external reference entities.
 * Several of them also implement IGH_ select interfaces. Each such interface property uses an `as`
 * cast to hand back the wrapped entity as the matching IFC select type, so it yields null when the
 * entity lacks that interface. Each copy constructor casts the source's Value to its own IFC type.
 * A copy of an empty wrapper therefore also wraps null.
 */
using GH_IO.Serialization;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class GH_IFCClassification : GH_IFCEntity, IGH_IFCClassificationSelect, IGH_IFCClassificationReferenceSelect
    {
        public GH_IFCClassification() { }
        internal GH_IFCClassification(IfcClassification m) : base(m) { }
        internal GH_IFCClassification(GH_IFCClassification a) : this((IfcClassification)a.Value) { }
        /// <summary>
        /// Reads m_value directly. The result is null for an empty wrapper or for an entity that is
        /// not an IfcClassificationSelect. The next property works the same way for the reference
        /// select type.
        /// </summary>
        public IfcClassificationSelect IfcClassification { get { return m_value as IfcClassificationSelect; } }
        public IfcClassificationReferenceSelect IfcClassificationReference { get { return m_value as IfcClassificationReferenceSelect; } }
    }
    /// <summary>
    /// Because it derives from GH_IFCExternalReference, this class also inherits the explicit
    /// ResourceObject implementation in addition to the two classification selects.
    /// </summary>
    public class GH_IFCClassificationReference : GH_IFCExternalReference, IGH_IFCClassificationSelect, IGH_IFCClassificationReferenceSelect
    {
        public GH_IFCClassificationReference() { }
        internal GH_IFCClassificationReference(IfcClassificationReference m) : base(m) { }
        internal GH_IFCClassificationReference(GH_IFCClassificationReference a) : this((IfcClassificationReference)a.Value) { }
        /// <summary>
        /// Same `as` pattern as in GH_IFCClassification, so either wrapper can feed inputs that
        /// accept a classification select or a classification reference select.
        /// </summary>
        public IfcClassificationSelect IfcClassification { get { return m_value as IfcClassificationSelect; } }
        public IfcClassificationReferenceSelect IfcClassificationReference { get { return m_value as IfcClassificationReferenceSelect; } }
    }
    public class GH_IFCDocumentInformation : GH_IFCEntity
    {
        public GH_IFCDocumentInformation() { }
        internal GH_IFCDocumentInformation(IfcDocumentInformation m) : base(m) { }
        internal GH_IFCDocumentInformation(GH_IFCDocumentInformation a) : this((IfcDocumentInformation)a.Value) { }
  }
    public class GH_IFCExternalReference : GH_IFCEntity, IGH_IFCResourceObjectSelect
    {
        public GH_IFCExternalReference() { }
        internal GH_IFCExternalReference(IfcExternalReference m) : base(m) { }
        internal GH_IFCExternalReference(GH_IFCExternalReference a) : this((IfcExternalReference)a.Value) { }

        /// <summary>
        /// This is an explicit interface implementation, so it is reachable only through an
        /// IGH_IFCResourceObjectSelect reference. It casts Value rather than m_value.
        /// </summary>
        IfcResourceObjectSelect IGH_IFCResourceObjectSelect.ResourceObject { get {return Value as IfcResourceObjectSelect;} }
    }
    public class GH_IFCDocumentReference : GH_IFCExternalReference
    {
        public GH_IFCDocumentReference() { }
        internal GH_IFCDocumentReference(IfcDocumentReference m) : base(m) { }
        internal GH_IFCDocumentReference(GH_IFCDocumentReference a) : this((IfcDocumentReference)a.Value) { }
   }
    public class GH_IFCLibraryInformation : GH_IFCEntity, IGH_IFCLibrarySelect
    {
        public GH_IFCLibraryInformation() { }
        internal GH_IFCLibraryInformation(IfcLibraryInformation m) : base(m) { }
        internal GH_IFCLibraryInformation(GH_IFCLibraryInformation a) : this((IfcLibraryInformation)a.Value) { }
        /// <summary>
        /// Explicit implementation shared in form with GH_IFCLibraryReference, so either wrapper
        /// can supply an IfcLibrarySelect. It is null if the entity does not implement it.
        /// </summary>
        IfcLibrarySelect IGH_IFCLibrarySelect.LibrarySelect { get { return Value as IfcLibrarySelect; } }
   }
    public class GH_IFCLibraryReference : GH_IFCExternalReference, IGH_IFCLibrarySelect
    {
        public GH_IFCLibraryReference() { }
        internal GH_IFCLibraryReference(IfcLibraryReference m) : base(m) { }
        internal GH_IFCLibraryReference(GH_IFCLibraryReference a) : this((IfcLibraryReference)a.Value) { }

        IfcLibrarySelect IGH_IFCLibrarySelect.LibrarySelect { get { return Value as IfcLibrarySelect; } }
    }
}
