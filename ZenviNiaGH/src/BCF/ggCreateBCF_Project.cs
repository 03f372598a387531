/*
 * A Grasshopper component that builds a BCF project extension from a required project ID, an
 * optional name and an optional extension schema path, and outputs it wrapped for Grasshopper. The
 * ID and name go into a Comment, which becomes the extension's Reference. The schema path goes
 * into the extension's own Text.
 */
using System;
using System.Drawing;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.BCF;

namespace ZenviNia.GH.BCF
{
    public class ggCreateBCF_Project : ggGHComp
    {
        /// <summary>
        /// The returned GUID identifies this component type in saved Grasshopper definitions, so it
        /// must stay fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("7e1b00bc-ba4f-4e2f-8a13-8aa8432fb3b8"); } }
        protected override Bitmap Icon { get { return Properties.Resources.gg; } }
        public ggCreateBCF_Project() : base(COMPONENT_PREFIX + "Append or Create a BCF Projectinfo", "BCFProject", "Append or Create a BCF Projectinfo", SUBCATEGORY_BUILDINGCODECHECKING, SUBCATEGORY_PLANNING_RESPONSE)
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("ProjectID", "ID", "Project ID", GH_ParamAccess.item);
            pManager.AddTextParameter("ProjectName", "Name", "Project Name", GH_ParamAccess.item);
            // This input is marked optional, so the component solves without a schema path,
            // as its description says.
            pManager.AddTextParameter("ExtensionSchema", "XSD", "Optional path to Extensions Schema", GH_ParamAccess.item);
            // With no name supplied, the Comment's Text is simply left unset.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Project", "P", "Project", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            #region Inputs
            string id = "";
            // GetData returns false when no ID arrives, so the component ends here and sets no
            // output.
            if (!DA.GetData(0, ref id))
                return;
            BcfProjectExtension p = new BcfProjectExtension();
            Comment pi = new Comment() { Guid = id };
            p.Reference = pi;
            string s = "";
            if (DA.GetData(1, ref s))
                pi.Text = s;
            string xsdPath = "";
            if (DA.GetData(2, ref xsdPath))
                p.Text = xsdPath;
            #endregion
            DA.SetData(0, new GH_BCFProjectExtension(p));
        }
    }
}
