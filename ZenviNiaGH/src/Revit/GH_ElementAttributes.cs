/*
 * ElementAttributes holds an optional IfcGroup and, when applied to an element, assigns that
 * element to the group; GH_ElementAttributes carries it through Grasshopper as goo data.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;
using System;

namespace ZenviNia.GH.Revit
{
    public class ElementAttributes 
    {
        private IfcGroup mGroup;
        internal ElementAttributes(IfcGroup a)
        { mGroup = a; }
        /// <summary>
        /// A null group gives just the label "Element Attributes"; otherwise ", Type: " and the
        /// group name follow.
        /// </summary>
        public override string ToString()
        { return "Element Attributes" + (mGroup == null ? "" : ", Type: " + mGroup.Name); }
        /// <summary>
        /// Does nothing for a null element or when no group was given.
        /// </summary>
        internal void applyAttributes(IfcElement elem)
        {
            if (elem == null)
                return;
            if (mGroup != null)
                mGroup.AssignObject(elem);
        }
    }
    public class GH_ElementAttributes : GH_Goo<ElementAttributes>
    {
        public GH_ElementAttributes() : base() {}
        /// <summary>
        /// The copy wraps the same ElementAttributes object, so both goo instances share one group
        /// reference.
        /// </summary>
        internal GH_ElementAttributes(GH_ElementAttributes a) : base(a.Value) { }
        internal GH_ElementAttributes(ElementAttributes a) : base(a) { }
        public override IGH_Goo Duplicate()
        { return new GH_ElementAttributes(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "Element Attributes"; } }
        public override string TypeName { get { return "Revit.ElementAttributes"; } }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        { return true; }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        { return true; }
        public override string ToString()
        {
            if (Value != null)
                return Value.ToString();
            return "Null Element Attributes";
        }
    }
}
