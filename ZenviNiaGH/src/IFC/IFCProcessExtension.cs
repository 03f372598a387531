namespace ZenviNia.GH.IFC
{
    public class GH_IFCProcess : GH_IFCObject
    {
        public GH_IFCProcess() { }
        internal GH_IFCProcess(Ifc.IfcProcess a) : base(a) { }
        internal GH_IFCProcess(GH_IFCProcess a) : this((Ifc.IfcProcess)a.Value) { }
        internal const string sTypeName = nameof(Ifc.IfcProcess);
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
        internal new const string sTypeName = nameof(Ifc.IfcTask);
        // The abbreviation and description texts are not part of this source: each stands for its own name.
        internal const string sTypeAbbreviation = nameof(sTypeAbbreviation);
        internal const string sTypeDescription = nameof(sTypeDescription);
        /// <summary>
        /// The inputs every task component starts with: 0 the parent (a work control or a task),
        /// 1 the identification its GlobalId is made from, 2 the name.
        /// </summary>
        internal static void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager, bool parentOptional)
        {
            pManager.AddGenericParameter("Parent", "P", "IfcWorkControl or IfcTask the task belongs to", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter("Identification", "Id", "Identification the GlobalId is made from", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager[0].Optional = parentOptional;
        }
    }
}
