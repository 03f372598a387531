/*
 * Grasshopper component that builds an IfcElementQuantity from a name, an optional description,
 * optional guid text and a list of physical quantities. It outputs the result wrapped in
 * GH_IFCElementQuantity. Unlike the property-set component, there is no path for an empty list.
 * Without quantities it reports a blank-level message and outputs nothing. The guid text goes
 * through getGuid, and setData receives the new object before output.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCElementQuantity : ggGuidCompIFC
    {
        public ggCreateIFCElementQuantity() : base(ggAssemblyInfo.NamePrefix + "Quantity", "PhysicalQuantity", "Create IfcElementQuantity", ggAssemblyInfo.SubCategory, ggAssemblyInfo.HelpUrl + "/ifc-syntax-elements/ifcelementquantity") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Element Quantity Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Desc", "Element Quantity Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Guid", "Guid", "Element Quantity Guid", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("IFC Calculations", "Calcs", "Element Quantity Property Set Name", GH_ParamAccess.list);
            // The quantity list (index 3) is not marked optional, so it is required alongside the
            // name.
            pManager[1].Optional = pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Element Quantity", "EQ", "Element Quantity", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string name = "";
                if (DA.GetData(0, ref name))
                {
                    string descr = "";
                    DA.GetData(1, ref descr);
                    string guid = "";
                    DA.GetData(2, ref guid);
                    List<GH_IFCPhysicalQuantity> pqs = new List<GH_IFCPhysicalQuantity>();
                    // If the list cannot be read at all, the solve ends with no output and no
                    // message of its own.
                    if (DA.GetDataList(3, pqs))
                    {
                        // A list that reads but holds nothing is reported and ends the solve
                        // early.
                        if (pqs.Count == 0)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, "No PhysicalQuantities defined");
                            return;
                        }
                        // Each wrapper's Value is cast to IfcPhysicalQuantity. A non-null value of
                        // another type throws, and the catch below handles it.
                        IfcElementQuantity eq = new IfcElementQuantity(name, pqs.ConvertAll(x => (IfcPhysicalQuantity)(x.Value))) { Guid = getGuid(guid), Description = descr };
                        setData(eq);

                        DA.SetData(0, new GH_IFCElementQuantity(eq));
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions become a blank-level message with message and stack trace instead of
                // escaping the solve.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, "Exception: " + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("2c5c6a02-0f5e-4535-a528-0ec987eff3d6"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgh; } }
    }
}
