/*
 * Runs the same replace-or-add step as ggReplaceOrAddProperty but registers no output, so its
 * effect is only on the property set held by the first input. Both inputs are required. A property
 * from another database is duplicated into the set's database before ReplaceOrAddProperty is
 * called. The component is hidden from the toolbar.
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
    public class ggReplaceOrAddProperty_OBSOLETE : ggGHComp
    {
        public ggReplaceOrAddProperty_OBSOLETE() : base(ComponentInfo.NamePrefix + "Replace / Add Property", "Replace/AddProp", "Replace or add and replace one IFC Property/PropertySet with another", ComponentInfo.Category, ComponentInfo.SubCategoryPrefix + "Resource")
        { }
        /// <summary>
        /// Hidden exposure keeps the component off the ribbon, while it still runs wherever it is
        /// already placed in a definition.
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Property Set", "PS", "Property Set", GH_ParamAccess.item);
            pManager.AddGenericParameter("Property", "P", "Property", GH_ParamAccess.item);
        }

        /// <summary>
        /// No output is registered, so SolveInstance below never calls SetData.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {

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
            if (other.Database.DatabaseId != possessor.Database.DatabaseId)
                other = possessor.Database.Factory.Duplicate(other, new DuplicateOptions(possessor.Database.Tolerance));
            // Unlike ggReplaceOrAddProperty, nothing is passed on after this call; the edited set
            // is only reachable through the wrapper given to the first input.
            possessor.ReplaceOrAddProperty(other);
        }
        public override Guid ComponentGuid
        {
            // Grasshopper finds components in saved definitions by this Guid, so it keeps existing
            // placements of this hidden component loadable.
            get { return new Guid("3ebd5efe-c1da-4222-9b7a-33448a34955f"); }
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
