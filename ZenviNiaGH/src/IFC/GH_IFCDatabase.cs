/*
 * Wraps a whole DatabaseIfc model as a Grasshopper value so it can pass between components. The
 * wrapper does not cast from other data and does not save the model into the Grasshopper document.
 */
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using GH_IO.Serialization;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class GH_IFCDatabase : GH_Goo<DatabaseIfc>
    {
        public GH_IFCDatabase() { }
        /// <summary>
        /// Shares the source's DatabaseIfc reference, so Duplicate gives a second wrapper over the
        /// same model.
        /// </summary>
        internal GH_IFCDatabase(GH_IFCDatabase a) : base(a.Value) { }

        internal GH_IFCDatabase(DatabaseIfc model):base(model) { }

        /// <summary>
        /// Refuses every incoming type. Only code that builds the wrapper directly can supply a
        /// database.
        /// </summary>
        public override bool CastFrom(object source){ return false; }
        public override IGH_Goo Duplicate() { return new GH_IFCDatabase(this); }
        public override bool IsValid { get { return true; } } 
        /// <summary>
        /// An empty wrapper reports blank type text. A filled one reports "IFC".
        /// </summary>
        public override string TypeDescription { get { return Value == null ? "" : "IFC"; } }
        public override string TypeName { get { return Value == null ? "" : "IFC"; } }

        /// <summary>
        /// Returns success without reading or writing anything, so the model is not stored in the
        /// saved document.
        /// </summary>
        public override bool Read(GH_IReader reader) { return true; }
        public override bool Write(GH_IWriter writer) { return true; }
        public override string ToString() { return "IFC"; }
    }
}
