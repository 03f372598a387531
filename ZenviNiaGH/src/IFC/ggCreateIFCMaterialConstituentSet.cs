/*
 * Groups a list of material constituents, under a name and an optional description, into an
 * IfcMaterialConstituentSet. The set is output wrapped in GH_IFCMaterialConstituentSet and then
 * passed to the inherited setData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Display;
using Grasshopper;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCMaterialConstituentSet : ggGHComp
    {
        public ggCreateIFCMaterialConstituentSet()
          : base("Create Material Constituent Set", "ConstituentSet", "Create IfcMaterialProperties", ggCPython.SUBCATMATERIAL, ggCPython.CATEGORY + " Material")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of Property", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Description of Property", GH_ParamAccess.item, "");
            // This is a list input, so every constituent wired in goes into one set.
            pManager.AddGenericParameter("Constituents", "C", "Constituents", GH_ParamAccess.list);
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IFCMaterialConstituentSet", "C", "IFCMaterialConstituentSet", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string name = "";
                if (DA.GetData(0, ref name))
                {
                    List<GH_IFCMaterialConstituent> material = new List<GH_IFCMaterialConstituent>();
                    // GetDataList returns false when no constituents are supplied, and then no set
                    // is created.
                    if (DA.GetDataList(2, material))
                    {
                        // Each wrapper is unwrapped with an as cast, keeping the input order,
                        // before the list reaches the set constructor.
                        IfcMaterialConstituentSet constituent = new IfcMaterialConstituentSet(name, material.ConvertAll(x => x.Value as IfcMaterialConstituent));
                        string description = "";
                        // The description input defaults to an empty string, so it is normally
                        // assigned even when left unconnected.
                        if (DA.GetData(1, ref description))
                            constituent.Description = description;
                        DA.SetData(0, new GH_IFCMaterialConstituentSet(constituent));
                        setData(constituent);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors thrown while building the set are shown on the component with the message
                // and stack trace.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "CRITICAL ERROR: " + ex.Message + ex.StackTrace);
            }
        }
        public override System.Guid ComponentGuid { get { return new Guid("F6035711-C48E-4C36-B040-4E645386C5FE"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vey; } }
    }
}
