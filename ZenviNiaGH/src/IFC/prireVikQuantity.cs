/*
 * Takes one IFC physical simple quantity and outputs its name, description, numeric value and
 * unit. The value comes straight from the mValue field. The unit is passed on as a generic IFC
 * entity, so any kind of unit fits the one output.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using System;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    public class prireVikQuantity : prireVikImportComponent
    {
        public prireVikQuantity() : base(ComponentId.Prefix + "prireVikQuantity"
          , "IFC Quantity", "Find and import Quantity", ComponentId.Category, ComponentId.prireVikVersion4 + "Property and Quantity")
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Quantity", "IFCQuantity", "IFC Quantity to import", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            pManager.AddNumberParameter("Value", "Value", "Value", GH_ParamAccess.item);
            pManager.AddGenericParameter("Unit", "IFC↑Unit", "Unit", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCPhysicalSimpleQuantity prop = null;
            // GetData fails, and all outputs stay empty, when nothing is connected or the item
            // can't be cast to GH_IFCPhysicalSimpleQuantity.
            if (DA.GetData(0, ref prop))
            {
                IfcPhysicalSimpleQuantity ddValue = prop?.Value as IfcPhysicalSimpleQuantity;
                // A null wrapper value or one that isn't a simple quantity ends the solve before
                // any output is written.
                if (ddValue == null)
                    return;
                DA.SetData(0, ddValue.Name);
                DA.SetData(1, ddValue.Description);
                DA.SetData(2, ddValue.mValue);
                IfcUnit unit = ddValue.Unit;
                // A missing unit yields a null output. Otherwise the unit is cast to BaseClassIfc,
                // where the as-cast gives null if it isn't one, and then GH_IFCEntity wraps it.
                DA.SetData(3, unit == null ? null : new GH_IFCEntity(unit as BaseClassIfc));
            }
        }

        public override Guid ComponentGuid => new Guid("5d366a22-f885-48f1-9e26-822c47fe6425");

        protected override Bitmap Icon => Properties.Resources.vgg;
    }
}
