/*
 * Builds a common pile property set as a Grasshopper component. The first pile in the input list
 * creates the set, the optional reference, status and load-bearing inputs fill it, and any further
 * piles are related to the same set. The step ids of the set, its properties and its first
 * occurrence relationship go to setData with the pile's database. The set is then output as a
 * GH_IFCPropertySet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPset_PileCommon : ggPsetBase
    {
        public ggCreateIFCPset_PileCommon()
          : base("ggCreateIFCPset_PileCommon", "Pset_PileCommon", "Text")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFC-Pile", "PILE", "GH_IFC Pile", GH_ParamAccess.list);
            pManager.AddTextParameter("Reference", "REF", "GlobalId Or Other General Reference", GH_ParamAccess.item);
            string[] names = Enum.GetNames(typeof(PEnum_Status));
            // Status defaults to 6, and its named values come from the PEnum_Status names, so the
            // integer is read as that enum's value.
            pManager.AddIntegerParameter("Status", "STAT", "Status\n" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 6);
            ggGHBasic.AddNamedValues(pManager[2] as Param_Integer, names);
            pManager.AddBooleanParameter("LoadBearing", "LOAD", "Is Factor Load Bearing?", GH_ParamAccess.item);
            // Inputs 1 to 3 are optional, and only the pile list is required.
            for (int i = 1; i <= 3; i++)
                pManager[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("PropertySet", "PSET", "ZenviNia PropertySet", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                List<GH_IFCPile> defs = new List<GH_IFCPile>();
                if (DA.GetDataList(0, defs) && defs.Count > 0)
                {
                    IfcPile ele = defs.First().Value as IfcPile;
                    ZenviNia.Ifc.Pset_PileCommon pset = new Pset_PileCommon(ele);
                    string t = "";
                    // A missing or empty reference leaves the property untouched.
                    if (DA.GetData(1, ref t) && !string.IsNullOrEmpty(t))
                        pset.Reference = t;
                    PEnum_Status status = PEnum_Status.UNSET;
                    Int32 intStatus = 0;
                    if (DA.GetData(2, ref intStatus))
                    {
                        try
                        {
                            status = (PEnum_Status)intStatus;
                        }
                        catch (Exception)
                        {
                            status = PEnum_Status.UNSET;
                        }
                    }
                    // UNSET, whether it came from the input or nothing was read, leaves Status
                    // unwritten.
                    if (status != PEnum_Status.UNSET)
                        pset.Status = status;
                    bool b = false;
                    // LoadBearing is written only when a value arrives, so an unconnected input
                    // leaves it unset instead of false.
                    if (DA.GetData(3, ref b))
                        pset.LoadBearing = b;
                    List<int> ids = new List<int>();
                    ids.Add(pset.StepId);
                    ids.AddRange(pset.HasProperties.Values.Select(a => a.StepId));
                    // First() throws if DefinesOccurrence is empty, and the outer catch then
                    // reports the exception.
                    ids.Add(pset.DefinesOccurrence.First().StepId);

                    if (defs.Count > 1)
                    {
                        // Extra piles join this same set instead of getting sets of their own.
                        foreach (GH_IFCPile d in defs.Skip(1))
                            pset.RelateObjectDefinition(d.Value as IfcPile);
                    }
                    setData(ele.Database, ids);
                    DA.SetData(0, new GH_IFCPropertySet(pset));
                }
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception: " + ex.Message + ex.StackTrace); }
        }

        /// <summary>
        /// Grasshopper identifies the component by this GUID in saved definitions, so it must stay
        /// fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("2F211BDF-BEB7-44D8-A9F4-6955A9799607");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgh;
    }
}
