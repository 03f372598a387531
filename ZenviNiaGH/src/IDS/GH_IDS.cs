/*
 * Wraps the IDS model's information, specification, applicability, entity, attribute and
 * schema-element objects as Grasshopper goo so they can travel along component wires. A generic
 * base derives validity and display text from the type argument. Each subclass adds only a typed
 * constructor and a Duplicate that rewraps the same object.
 */
using Grasshopper.Kernel.Types;
using ZenviNia.IDS;

namespace ZenviNia.GH.IDS
{
    /// <summary>
    /// Goo wrappers that carry the parts of an IDS specification between the IDS components; the
    /// wrapped part is shared, not copied, on duplication.
    /// </summary>
    internal abstract class GH_IDSGoo<T> : GH_Goo<T>
    {
        protected GH_IDSGoo(T value) : base(value) { }
        /// <summary>
        /// Validity rests only on the wrapped object being non-null; its contents are never
        /// inspected here.
        /// </summary>
        public override bool IsValid => Value != null;
        /// <summary>
        /// Built from the type argument's short name, so GH_IDSPropertyType reads "IDS Attribute"
        /// and GH_IDSValue reads "IDS SchemaElement".
        /// </summary>
        public override string TypeName => "IDS " + typeof(T).Name;
        public override string TypeDescription => "IDS " + typeof(T).Name;
        /// <summary>
        /// Shows the type label rather than anything from the wrapped object, so every item of one
        /// wrapper type prints the same text.
        /// </summary>
        public override string ToString() { return TypeName; }
    }
    internal class GH_IDSInfo : GH_IDSGoo<IDSInformation>
    {
        internal GH_IDSInfo(IDSInformation info) : base(info) { }
        public override IGH_Goo Duplicate() { return new GH_IDSInfo(Value); }
    }
    internal class GH_IDSSpecification : GH_IDSGoo<Specification>
    {
        internal GH_IDSSpecification(Specification specification) : base(specification) { }
        public override IGH_Goo Duplicate() { return new GH_IDSSpecification(Value); }
    }
    internal class GH_IDSApplicability : GH_IDSGoo<Applicability>
    {
        internal GH_IDSApplicability(Applicability applicability) : base(applicability) { }
        public override IGH_Goo Duplicate() { return new GH_IDSApplicability(Value); }
    }
    internal class GH_IDSEntity : GH_IDSGoo<Entity>
    {
        internal GH_IDSEntity(Entity entity) : base(entity) { }
        public override IGH_Goo Duplicate() { return new GH_IDSEntity(Value); }
    }
    internal class GH_IDSPropertyType : GH_IDSGoo<Attribute>
    {
        internal GH_IDSPropertyType(Attribute attribute) : base(attribute) { }
        public override IGH_Goo Duplicate() { return new GH_IDSPropertyType(Value); }
    }
    internal class GH_IDSValue : GH_IDSGoo<SchemaElement>
    {
        internal GH_IDSValue(SchemaElement value) : base(value) { }
        public override IGH_Goo Duplicate() { return new GH_IDSValue(Value); }
    }
}
