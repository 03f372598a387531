/*
 * TypeAttributes holds an optional IfcPropertySet and, when applied, adds it to a type product's
 * property sets; GH_TypeAttributes carries it through Grasshopper as goo data.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;
using System;
using System.Linq;

namespace ZenviNia.GH.Revit
{
    public class TypeAttributes 
    {
        private IfcPropertySet mPropertySet;
        internal TypeAttributes(IfcPropertySet a)
        { mPropertySet = a; }
        /// <summary>
        /// With a property set, the label shows the name of its first property; First throws
        /// InvalidOperationException if the set holds no properties.
        /// </summary>
        public override string ToString()
        { return "Type Attributes" + (mPropertySet == null ? "" : ", Type: " + mPropertySet.HasProperties.Values.First().Name); }
        /// <summary>
        /// Nothing happens for a null type or when no property set was given.
        /// </summary>
        internal void applyAttributes(IfcTypeProduct typ)
        {
            if (typ == null)
                return;
            if (mPropertySet != null)
                typ.HasPropertySets.Add(mPropertySet);
        }
    }
    public class GH_TypeAttributes : GH_Goo<TypeAttributes>
    {
        /// <summary>
        /// Constants on the goo type, reachable without an instance.
        /// </summary>
        internal const string Name = "TypeAttributes", NickName = "TA", Description = "TypeAttribute data";
        public GH_TypeAttributes() : base() {}
        /// <summary>
        /// The copy shares the same TypeAttributes object rather than making a new one.
        /// </summary>
        internal GH_TypeAttributes(GH_TypeAttributes a) : base(a.Value) { }
        internal GH_TypeAttributes(TypeAttributes a) : base(a) { }
        public override IGH_Goo Duplicate()
        { return new GH_TypeAttributes(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "Type Attributes"; } }
        public override string TypeName { get { return "Revit.TypeAttributes"; } }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        { return true; }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        { return true; }
        public override string ToString()
        {
            if (Value != null)
                return Value.ToString();
            return "Null Type Attributest";
        }
    }

}
