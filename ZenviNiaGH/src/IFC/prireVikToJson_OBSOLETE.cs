/*
 * This is the earlier JSON export component. It unwraps an IFC entity from GH_IFCGEntity or
 * GH_IFCEntity and outputs getJson's text with SerializeAllGlobalIds turned off. It has no
 * owner-history input, so SerializeOwnerHistory stays at the SetJsonOptions default. Hidden
 * exposure keeps it off the toolbar, while its own GUID lets saved documents still load it.
 */
using System;
using Microsoft.VisualBasic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Newtonsoft.Json.Linq;
namespace ZenviNia.GH.IFC
{
    public class prireVikToJSON_OBSOLETE : GH.ggGHComp
    {
        public prireVikToJSON_OBSOLETE() : base(ComponentInfo.NamePrefix + "IFCToJSON", "prireVikToJSON", "Returns the JSON of the input entity or ModelView and has the option not to write the OwnerHistory or the GlobalIds of attached items for short form.", ComponentInfo.Category, ComponentInfo.SubCategoryPrefix + "Database") { Hidden = true; }
        /// <summary>
        /// Hidden exposure keeps it off the toolbar; prireVikToJSON is the listed component with
        /// the same display name.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Entity", "E", "Entity", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("JSON", "J", "JSON", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_Goo j = null;
            if (!DA.GetData(0, ref j))
                return;
            // The options start from the SetJsonOptions defaults, and only SerializeAllGlobalIds
            // is changed.
            Ifc.BaseClassIfc.SetJsonOptions opts = new Ifc.BaseClassIfc.SetJsonOptions();
            opts.SerializeAllGlobalIds = false;
            Ifc.BaseClassIfc ifcEntity = null;
            if (j is GH_IFCGEntity)
                ifcEntity = ((GH_IFCGEntity)j).Value;
            else if (j is GH_IFCEntity)
                ifcEntity = ((GH_IFCEntity)j).Value;
            else
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input must be Ifc Entity or DatabaseIfc");
            // This check catches the error branch above, where ifcEntity is still null, and
            // returns without output.
            if (ifcEntity == null)
                return;
            DA.SetData(0, ifcEntity.getJson(null, opts).ToString());
        }

        /// <summary>
        /// This GUID differs from prireVikToJSON's GUID, so the two are separate components despite
        /// sharing a name.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("19C6AC84-01DB-45B5-9A02-B3B2D8F7E24C"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.Json_Icon; } }
    }
}
