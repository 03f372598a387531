/*
 * Lets a C# function over an IFC entity travel through Grasshopper as data, paired with a
 * description. The IGH_Goo members are implemented explicitly, and all report the value as valid.
 * The wrapper refuses casts, offers no proxy or script value, and saves nothing.
 */
using System;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class GH_IFCDelegate<T, TResult> : IGH_Goo where T : BaseClassIfc
    {
        /// <summary>
        /// This is the function being carried. It stays null when the parameterless constructor is
        /// used.
        /// </summary>
        internal Func<T, TResult> m_function;
        private string m_description;
        public string Description { get { return m_description; } set { m_description = value; } }
        public GH_IFCDelegate() { }
        public GH_IFCDelegate(string description, Func<T, TResult> function) 
        {
            Description = description;
            m_function = function;
        }

        /// <summary>
        /// Copies the description and reuses the same function reference. No new delegate is built.
        /// </summary>
        public GH_IFCDelegate(GH_IFCDelegate<T, TResult> delegateElement)
        {
            Description = delegateElement.Description;
            m_function = delegateElement.m_function;
        }

        // Instance methods.
        bool IGH_Goo.IsValid { get { return true; } }
        string IGH_Goo.IsValidWhyNot { get { return ""; } }
        string IGH_Goo.TypeName { get { return "IFCDelegate"; } }
        string IGH_Goo.TypeDescription { get { return "Grasshopper wrapper for a c# delegate method"; } }

        bool IGH_Goo.CastFrom(Object source)
        { return false; }
        bool IGH_Goo.CastTo<Q>(out Q target)
        { target = default(Q); return false; }

        /// <summary>
        /// Duplicating goes through the copy constructor, so both copies call the same function.
        /// </summary>
        IGH_Goo IGH_Goo.Duplicate() { return new GH_IFCDelegate<T, TResult>(this); }
        IGH_GooProxy IGH_Goo.EmitProxy() { return null; }

        bool GH_IO.GH_ISerializable.Read(GH_IO.Serialization.GH_IReader reader) { return true; }
        /// <summary>
        /// Scripts receive null rather than the function.
        /// </summary>
        object IGH_Goo.ScriptVariable() { return null; }
        /// <summary>
        /// Combines the description with the delegate's own ToString, separated by " : ".
        /// </summary>
        string IGH_Goo.ToString() { return Description + " : " + m_function.ToString(); }
        /// <summary>
        /// Both serialisation methods report success without storing anything, so the function is
        /// gone after a file reload.
        /// </summary>
        bool GH_IO.GH_ISerializable.Write(GH_IO.Serialization.GH_IWriter writer) { return true; }

    }
}
