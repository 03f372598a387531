/*
 * Base for the enum goo types. It stores a value of enum T, names itself after T, and saves the
 * value as text in a chunk named after T so the value survives a save and reload of the
 * definition.
 */
using ZenviNia.Ifc;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;

namespace ZenviNia.GH.IFC
{
    public abstract class GH_IFCEnum<T> : GH_Goo<T>
    {
        /// <summary>
        /// Overwritten in the constructor with typeof(T).Name, so "Enum" is never seen after
        /// construction.
        /// </summary>
        protected string mName = "Enum";
        public GH_IFCEnum(T t) : base(t)
        {
            mName = typeof(T).Name;
        }
        public override string ToString()
        {
            return Value.ToString();
        }
        public override IGH_Goo Duplicate()
        {
            // Returns this same instance rather than a copy, so the original and the duplicate are
            // one wrapper.
            return this;
        }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return mName; } }
        public override string TypeName { get { return mName; } }
        public override bool Read(GH_IReader reader)
        {
            // Example: GH_IFCBeamTypeEnum holding NOTDEFINED is written as chunk "IfcBeamTypeEnum"
            // with item "IfcBeamTypeEnum" = "NOTDEFINED", and Read parses that string back. When
            // the chunk is missing, the current value stays and true is still returned. Enum.Parse
            // throws on a name that T lacks.
            GH_IReader chunk = reader.FindChunk(mName);
            if (chunk != null)
                Value = (T)Enum.Parse(typeof(T), chunk.GetString(mName));
            return true;
        }
        public override bool Write(GH_IWriter writer)
        {
            writer.CreateChunk(mName).SetString(mName, Value.ToString());
            return true;
        }
    }
}
