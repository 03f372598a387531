namespace ZenviNia.GH.IFC
{
    public class GH_IFCProcess : GH_IFCObject
    {
        public GH_IFCProcess() { }
        internal GH_IFCProcess(Ifc.IfcProcess a) : base(a) { }
        internal GH_IFCProcess(GH_IFCProcess a) : this((Ifc.IfcProcess)a.Value) { }
        /// <summary>
        /// Returns null for null input; tasks get their own wrapper and every other process gets
        /// the plain one.
        /// </summary>
        internal static GH_IFCProcess Convert(Ifc.IfcProcess a)
        {
            if (a == null)
                return null;
            switch (a)
            {
                case Ifc.IfcTask b: return new GH_IFCTask(b);
                default: return new GH_IFCProcess(a);
            }
        }
    }
    /// <summary>
    /// Wrapper for tasks, produced by GH_IFCProcess.Convert.
    /// </summary>
    public class GH_IFCTask : GH_IFCProcess
    {
        public GH_IFCTask() { }
        internal GH_IFCTask(Ifc.IfcTask a) : base(a) { }
        internal GH_IFCTask(GH_IFCTask a) : this((Ifc.IfcTask)a.Value) { }
    }
}
