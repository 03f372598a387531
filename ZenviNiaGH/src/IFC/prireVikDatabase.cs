/*
 * Outputs the database that holds an IFC entity. The input is read as generic goo and tested
 * against the two wrapper types, GH_IFCGEntity and GH_IFCEntity. For either one, the Database of
 * the wrapped value is output inside a GH_IFCDatabase; any other input type gives an error message
 * and no output.
 */
using System;
using Microsoft.VisualBasic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
namespace ZenviNia.GH.IFC
{
    public class prireVikDatabase : GH.ggGHComp
    {
        /// <summary>
        /// Setting Hidden to true turns off the component's viewport preview, and senary exposure
        /// places it in the sixth toolbar section.
        /// </summary>
        public prireVikDatabase() : base(ComponentInfo.NamePrefix + "IFCDatabase", "prireVikDatabase", "Returns the database containing an IFC Entity", ComponentInfo.Category, ComponentInfo.SubCategoryPrefix + "Database") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Entity", "I", "Entity", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Database", "D", "Database containing IFC Entity", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_Goo j = null;
            if (!DA.GetData(0, ref j))
                return;
            // Both branches do the same work and differ only in the cast needed to reach Value.
            if (j is GH_IFCGEntity)
                DA.SetData(0, new GH_IFCDatabase(((GH_IFCGEntity)j).Value.Database));
            else if (j is GH_IFCEntity)
                DA.SetData(0, new GH_IFCDatabase(((GH_IFCEntity)j).Value.Database));
            else
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input was not an IFC Entity");
        }

        /// <summary>
        /// This GUID ties saved definitions to this component, so it must not change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("44B933DD-43AC-4C32-AE1F-FA419F4C03C8"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.Json_Icon; } }
    }
}
