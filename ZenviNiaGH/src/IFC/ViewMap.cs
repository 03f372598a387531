/*
 * Pairs a name with a view name so both can travel between Grasshopper components as one value.
 * The assignment component reads the two texts, stores them in a NameViewMap and outputs it
 * through a Goo wrapper that neither casts nor persists its value.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// ViewPort holds the first constructor argument and NameView the second; both default to empty
    /// strings.
    /// </summary>
    public class NameViewMap
    {
        public string ViewPort = "";
        public string NameView = "";
        public NameViewMap(string viewport, string nameview) { ViewPort = viewport;NameView=nameview; }
    }
    /// <summary>
    /// CastFrom refuses every source, and Read and Write store nothing. ToString shows
    /// NameViewMap's type name, because that class does not override ToString.
    /// </summary>
    public class GH_NameViewMap : GH_Goo<NameViewMap>
    {
        public GH_NameViewMap() : base() { }
        internal GH_NameViewMap(GH_NameViewMap gh) : base(gh.Value) { }
        internal GH_NameViewMap(NameViewMap a) : base(a) { }
        public override bool CastFrom(object source) { return false; }
        public override IGH_Goo Duplicate() { return new GH_NameViewMap(this); }
        public override bool IsValid => true;
        public override string TypeDescription => "Name and View";
        public override string TypeName => "Name and View";
        public override bool Read(GH_IO.Serialization.GH_IReader reader) { return true; }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return true; }
        public override string ToString() { return Value.ToString(); }
    }
    public class ggAssignNamedView : GH_Component
    {
        public ggAssignNamedView() : base(CategoryName.Prefix() + "Create Assignment", "V Nm", "Assigns a name to a page layout", CategoryName.Name(), SubCategoryName.Cat5() + SubCategoryName.Sheet()) { }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Nm", "Name of sheet", GH_ParamAccess.item);
            pManager.AddTextParameter("View", "View", "Name of the view", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("View Name and Map", "V Nm", "View Name and Map", GH_ParamAccess.item);
        }
        /// <summary>
        /// The view is read only after the name is read. A map is output even when neither read
        /// succeeds, and it then holds empty strings. The name goes into ViewPort and the view into
        /// NameView.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string n = "";
            string v = "";
            if(DA.GetData(0, ref n))
                DA.GetData(1, ref v);
            GH_NameViewMap nv = new GH_NameViewMap(new NameViewMap(n, v));
            DA.SetData(0, nv);
        }
        public override Guid ComponentGuid => new Guid("2358BF0F-7B6E-44C1-959B-A66EB10B4686");
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vgh;
    }
}
