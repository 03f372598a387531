/*
 * Builds a Pset_Stationing property set for a single referent in a Grasshopper component. The
 * optional station inputs that are supplied set the matching properties. The step ids of the set,
 * its values and its occurrence relationship are then passed to setData with the referent's
 * database, and the set is output. Unlike the list-based property-set components, no further
 * objects are related.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPset_Stationing : ggGuidCompIFC
    {
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        public ggCreateIFCPset_Stationing() : base("ggCreateIFCPset_Stationing", "Pset_Stationing",
            "Create IFC Property Set: Pset_Stationing (Referent)", CategoryIFC.ggAddPset, "Road Region")
        { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The referent is read as a single item and is the only required input.
            pManager.AddGeometryParameter("Referent", "Referent", "prireVikReferent to assign property set", GH_ParamAccess.item);
            pManager.AddNumberParameter("IncomingStation", "IncomingStation", "Incoming linear distance along alignment", GH_ParamAccess.item);
            pManager.AddNumberParameter("Station", "Station", "The current station position along the alignment", GH_ParamAccess.item);
            pManager.AddBooleanParameter("HasIncreasingStation", "HasIncreasingStation", "Indicates the stationing direction along the alignment", GH_ParamAccess.item);
            // The three station inputs are optional; an unconnected one leaves its property unset.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("IfcPropertySet", "IfcPropertySet", "GH IFC Property Set with contents of Pset_Stationing", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_IFCReferent s = null;
                if (DA.GetData<GH_IFCReferent>(0, ref s))
                {
                    // A null item produces no set and no output.
                    if (s != null)
                    {
                        IfcReferent referent = s.Value as IfcReferent;
                        Pset_Stationing pset = new Pset_Stationing(referent);
                        double dIS = 0, dS = 0;
                        bool bIncr = false;
                        // Values are written as given, including 0 or false, without checking
                        // station order or direction.
                        if (DA.GetData<double>(1, ref dIS))
                            pset.IncomingStation = dIS;
                        if (DA.GetData<double>(2, ref dS))
                            pset.Station = dS;
                        if (DA.GetData<bool>(3, ref bIncr))
                            pset.HasIncreasingStation = bIncr;
                        List<int> ids = new List<int>();
                        // Only the one referent is related, so these ids are complete once
                        // collected.
                        ids.Add(pset.StepId); ids.AddRange(pset.HasProperties.Values.Select(x => x.StepId)); ids.Add(pset.DefinesOccurrence.First().StepId);
                        setData(referent.Database, ids);
                        DA.SetData(0, new GH_IFCPropertySet(pset));
                    }
                }
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ggCreateIFCPset_Stationing Exception:\n" + ex.Message + ex.StackTrace); }
        }
        /// <summary>
        /// Saved definitions find this component by this fixed GUID, so it must not change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("3709755c-6426-41ac-b41e-0e9d3e4f6d9a"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.ggCreateIFCPset_SlabCommon; } }
    }
}
