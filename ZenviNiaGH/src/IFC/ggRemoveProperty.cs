/*
 * Removes one property, matched by its name, from an IFC property set and passes the set on. The
 * property set and the property both come in as GH_ wrapper goo. The property's Name is the key
 * for HasProperties.Remove on the set held in the first wrapper. When no property is supplied, the
 * set is output untouched; when no set is supplied, nothing is output at all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    public class ggRemoveProperty : ggGHComp
    {
        public ggRemoveProperty() : base(ComponentInfo.NamePrefix + "Remove Property", "RemProp", "Remove Property from IfcPropertySet", ComponentInfo.Category, ComponentInfo.SubCategoryPrefix + "Resource")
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
            // The property input does not stop the solve: if it yields nothing, the removal is
            // skipped but the set is still passed through below.
            if (DA.GetData(1, ref p))
            {
                IfcPropertySet possessor = goo.Value as IfcPropertySet;
                IfcProperty other = p.Value as IfcProperty;
                // Removal is asked for by the property's Name rather than by the property object
                // itself.
                possessor.HasProperties.Remove(other.Name);
            }
            // The same wrapper read from the first input is output, so downstream components
            // receive the set that was just edited.
            DA.SetData(0, goo);
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("6e05716e-7768-4116-9e7a-bc222a34fd83"); }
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
