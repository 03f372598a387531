/*
 * Adds a property to an IFC property set, or replaces the one it matches, and outputs the set.
 * Both inputs must be present for anything to happen. A property from a different database than
 * the set is first duplicated into the set's database, using a DuplicateOptions built from that
 * database's tolerance. That copy, rather than the original, is handed to ReplaceOrAddProperty.
 * The wrapper read from the first input is then passed out as the same object.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggReplaceOrAddProperty : ggGHComp
    {
        public ggReplaceOrAddProperty() : base(ComponentInfo.NamePrefix + "Replace / Add Property", "Replace/AddProp", "Replace or add and replace one IFC Property/PropertySet with another", ComponentInfo.Category, ComponentInfo.SubCategoryPrefix + "Resource")
        { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Property Set", "PS", "Property Set", GH_ParamAccess.item);
            pManager.AddGenericParameter("Property", "P", "Property", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Property Set", "PS", "Property Set", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCPropertySet goo = null;
            if (!DA.GetData(0, ref goo))
                return;
            GH_IFCProperty p = null;
            if (!DA.GetData(1, ref p))
                return;
            IfcPropertySet possessor = goo.Value as IfcPropertySet;
            IfcProperty other = p.Value as IfcProperty;
            // Databases are compared by DatabaseId. When the ids differ, the local variable is
            // swapped for a duplicate made by the set's own factory, so the call below gets an
            // object from the set's database.
            if (other.Database.DatabaseId != possessor.Database.DatabaseId)
                other = possessor.Database.Factory.Duplicate(other, new DuplicateOptions(possessor.Database.Tolerance));
            // Whether this replaces or adds is decided inside ReplaceOrAddProperty; this component
            // does not look for an existing property itself.
            possessor.ReplaceOrAddProperty(other);
            DA.SetData(0, goo);
        }
        public override Guid ComponentGuid
        {
            // Grasshopper identifies the component in saved definitions by this Guid, so changing
            // it would break files that already use it.
            get { return new Guid("78544421-8a54-4b72-8eff-aec8c93ceccd"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vdh;
            }
        }

    }
}
