/*
 * This is the earlier form of the duplicate-options component. It reads host, downstream,
 * properties and associations switches plus a precision value, and outputs them as an
 * Ifc.DuplicateOptions inside a GH_OptionsDuplicate wrapper. Hidden exposure keeps it off the
 * toolbar, while documents that already hold it still load through its GUID. Unlike
 * ggDuplicateOptions, precision sits at index 4 and no representation flag is applied.
 */
using System;
using Microsoft.VisualBasic;
using Grasshopper.Kernel;
namespace ZenviNia.GH.IFC
{
    public class ggDuplicateOptions_OBSOLETE : GH.ggGHComp
    {
        public ggDuplicateOptions_OBSOLETE() : base(ComponentInfo.NamePrefix + "DuplicateOptions", "ggDuplicateOptions", "Duplicate Options for Duplicating IFC entities", ComponentInfo.Category, ComponentInfo.SubCategoryPrefix + "Tools") { }
        /// <summary>
        /// Hidden exposure removes it from the toolbar; ggDuplicateOptions is the listed component
        /// with the same display name.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("Host", "H", "Duplicate Host", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Downstream", "D", "Duplicate Downstream", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Properties", "P", "Duplicate Properties", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Associations", "A", "Duplicate Associations", GH_ParamAccess.item, true);
            // Precision sits at index 4 here, ahead of the representation input, so the index
            // layout differs from ggDuplicateOptions.
            pManager.AddNumberParameter("Precision", "D", "Precision/Unit used for comparisons", GH_ParamAccess.item, 1e-5);
            pManager.AddBooleanParameter("Representation", "R", "Duplicate Body Representation", GH_ParamAccess.item);
            pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Options", "O", "Options for Duplicating IFC Entity", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            bool bH = false;
            bool bD = false;
            bool bP = true, bA = true;
            // The solve returns with no output at the first boolean that cannot be read.
            if(!DA.GetData(0, ref bH) || !DA.GetData(1, ref bD) || !DA.GetData(2, ref bP) || !DA.GetData(3, ref bA))
                return;
            double dTol = 1e-5;
            if (!DA.GetData(4, ref dTol))
                return;
            // DuplicateRepresentation is never assigned here, so it keeps whatever value the
            // DuplicateOptions constructor gives it.
            Ifc.DuplicateOptions opt = new Ifc.DuplicateOptions(dTol);
            opt.DuplicateHost = bH;
            opt.DuplicateDownstream = bD;
            opt.DuplicateProperties = bP;
            opt.DuplicateAssociations = bA;
            DA.SetData(0, new GH_OptionsDuplicate(opt));
        }

        /// <summary>
        /// This component keeps its own GUID so that definitions which already placed it still
        /// resolve to this class.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("19A172F6-7700-40CE-B0A3-DD979153076E"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.Duplicate_Icon; } }
    }
}
