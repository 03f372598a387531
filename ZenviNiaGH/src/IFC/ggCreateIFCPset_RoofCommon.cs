/*
 * Builds a common roof property set as a Grasshopper component. The first roof in the input list
 * creates the set. The optional reference, status, acoustic and fire ratings, thermal
 * transmittance, external and load-bearing inputs fill only those properties that receive data.
 * Further roofs are related to the same set. The step ids of the set, its properties and its first
 * occurrence relationship go to setData with the roof's database before the set is output.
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
    public class ggCreateIFCPset_RoofCommon : ggPsetBase
    {
        public ggCreateIFCPset_RoofCommon()
          : base("ggCreateIFCPset_RoofCommon", "Pset_RoofCommon", "Text")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFC-Roof", "ROOF", "GH_IFC Roof", GH_ParamAccess.list);
            pManager.AddTextParameter("Reference", "REF", "GlobalId Or Other General Reference", GH_ParamAccess.item);
            string[] names = Enum.GetNames(typeof(PEnum_Status));
            // Status defaults to 6, and its named values come from the PEnum_Status names, so the
            // integer is read as that enum's value.
            pManager.AddIntegerParameter("Status", "STAT", "Status\n" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 6);
            ggGHBasic.AddNamedValues(pManager[2] as Param_Integer, names);
            pManager.AddTextParameter("AcousticRating", "ACR", "Acoustic Rating", GH_ParamAccess.item);
            pManager.AddTextParameter("FireRating", "FR", "Fire Rating", GH_ParamAccess.item);            
            pManager.AddNumberParameter("ThermalTransmittance", "TT", "U-Value", GH_ParamAccess.item);
            pManager.AddBooleanParameter("IsExternal", "EXT", "Is the Roof External?", GH_ParamAccess.item);
            pManager.AddBooleanParameter("LoadBearing?", "LOAD", "Is the Roof Load Bearing?", GH_ParamAccess.item);
            // All seven property inputs are optional, and only the roof list at index 0 is
            // required.
            for (int i = 1; i <= 7; i++)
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
                List<GH_IFCRoof> defs = new List<GH_IFCRoof>();
                if (DA.GetDataList(0, defs) && defs.Count > 0)
                {
                    IfcRoof ele = defs.First().Value as IfcRoof;
                    ZenviNia.Ifc.Pset_RoofCommon pset = new Pset_RoofCommon(ele);

                    // A missing or empty text leaves its property untouched.
                    string t = "", a = "", f = "";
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
                    if (DA.GetData(3, ref a) && !string.IsNullOrEmpty(a))
                        pset.AcousticRating = a;
                    if (DA.GetData(4, ref f) && !string.IsNullOrEmpty(f))
                        pset.FireRating = f;
                    // Each value is written only when its input supplies one, so an unconnected
                    // input never writes the initial false or 0.
                    bool b1 = false, b2 = false;
                    Double d1 = 0;
                    if (DA.GetData(5, ref d1))
                        pset.ThermalTransmittance = d1;
                    if (DA.GetData(6, ref b1))
                        pset.IsExternal = b1;
                    if (DA.GetData(7, ref b2))
                        pset.LoadBearing = b2;
                    // These ids are collected before extra roofs are related, so they cover only
                    // the set, its properties and its first occurrence relationship.
                    List<int> ids = new List<int>();
                    ids.Add(pset.StepId);
                    ids.AddRange(pset.HasProperties.Values.Select(p => p.StepId));
                    // First() throws if DefinesOccurrence is empty, and the outer catch then
                    // reports the exception.
                    ids.Add(pset.DefinesOccurrence.First().StepId);

                    if (defs.Count > 1)
                    {
                        // Extra roofs join this same set instead of getting sets of their own.
                        foreach (GH_IFCRoof d in defs.Skip(1))
                            pset.RelateObjectDefinition(d.Value as IfcRoof);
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
        public override Guid ComponentGuid => new Guid("EC1F6F93-AAEE-462D-8EC0-95CC4A85DD65");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgh;
    }

}
