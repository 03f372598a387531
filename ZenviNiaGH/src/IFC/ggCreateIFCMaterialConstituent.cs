/*
 * Creates an IFC material constituent from a name, a material and an optional description,
 * fraction and category. It stops with an error when the material's database release is older than
 * IFC4. The constituent is output wrapped in GH_IFCMaterialConstituent and then passed to the
 * inherited setData.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Display;
using Grasshopper;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCMaterialConstituent : ggGHComp
    {
        public ggCreateIFCMaterialConstituent()
          : base("Create Material Constituent", "Constituent", "Create IFC MaterialConstituent.", ggCPython.SUBCATMATERIAL, ggCPython.CATEGORY + " Material")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of constituent", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Description of constituent", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("IFCMateria", "M", "IFCMaterial providing constituent", GH_ParamAccess.item);
            // Fraction defaults to 0, so an unconnected input still gives the constituent a
            // fraction of 0.
            pManager.AddNumberParameter("IFCMateria", "F", "Fraction of total in system", GH_ParamAccess.item, 0);
            pManager.AddTextParameter("Category", "C", "Category in constituent set", GH_ParamAccess.item, "");
            // Name and material stay required; the optional inputs carry defaults, so their
            // GetData calls below normally succeed and assign those defaults.
            pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IFCMaterialConstituent", "C", "IFCMaterialConstituent", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string name = "";
                if (DA.GetData(0, ref name))
                {
                    GH_IFCMaterial material = null;
                    if (DA.GetData(2, ref material))
                    {
                        double fraction = 0;
                        // The release check uses the database of the supplied material, not a
                        // shared one. Older releases stop here with an error and no output, after
                        // name and material were already read.
                        if (material.Value.Database.Release < ReleaseVersion.IFC4)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IFC Release Version must be IFC4 or later");
                            return;
                        }
                        // Description, fraction and category are set after construction, and each
                        // only when its GetData call returns true.
                        IfcMaterialConstituent constituent = new IfcMaterialConstituent(name, material.Value as IfcMaterial);
                        string description = "";
                        if (DA.GetData(1, ref description))
                            constituent.Description = description;
                        if (DA.GetData(3, ref fraction))
                            constituent.Fraction = fraction;
                        string category = "";
                        if (DA.GetData(4, ref category))
                            constituent.Category = category;
                        DA.SetData(0, new GH_IFCMaterialConstituent(constituent));
                        setData(constituent);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions become an error message on the component that contains the message
                // and the stack trace.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "CRITICAL ERROR: " + ex.Message + ex.StackTrace);
            }
        }
        public override System.Guid ComponentGuid { get { return new Guid("FE26183F-8CE6-48B6-8FFA-8A5B8BC565A1"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vey; } }
    }
}
