/*
 * Creates an IFC Qto_ColumnBaseQuantities quantity set from a list of columns and optional
 * measured values. The first column is used to construct the set, the supplied numbers fill its
 * length, area, volume and weight quantities, and the other columns are related to the set
 * afterwards. After the base SolveInstance step, the step ids of the new set, its quantities and
 * its first occurrence relation are handed to setData with the first column's database. The set is
 * then output. Failures are caught and shown as an error on the component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCQto_ColumnBaseQuantities : ggGuidCompIFC
    {
        public ggCreateIFCQto_ColumnBaseQuantities() : base("ggCreateIFCQto_ColumnBaseQuantities", "Qto_ColumnBaseQuantities", "Creates an IFC Qto_ColumnBaseQuantities component.", "ggEngineering", "Quantities") { }
        /// <summary>
        /// Shares the quinary exposure group with the other quantity components.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.quinary; }
        }
        /// <summary>
        /// Parameter order fixes the GetData indices used in SolveInstance: 0 is the columns, then
        /// Length through NetWeight at 1 to 9.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Column", "C", "IfcColumn", GH_ParamAccess.list);
            pManager.AddNumberParameter("Length", "L", "Length of column", GH_ParamAccess.item);
            pManager.AddNumberParameter("CrossSectionArea", "CSA", "Cross section area", GH_ParamAccess.item);
            pManager.AddNumberParameter("OuterSurfaceArea", "OSA", "Extrust lateral surface area", GH_ParamAccess.item);
            pManager.AddNumberParameter("GrossSurfaceArea", "GSA", "Total surface area with no consideration of voids", GH_ParamAccess.item);
            pManager.AddNumberParameter("NetSurfaceArea", "NSA", "Total surface area with consideration of voids", GH_ParamAccess.item);
            pManager.AddNumberParameter("GrossVolume", "GV", "Total volume with no consideration of voids", GH_ParamAccess.item);
            pManager.AddNumberParameter("NetVolume", "NV", "Total volume with consideration of voids", GH_ParamAccess.item);
            pManager.AddNumberParameter("GrossWeight", "GW", "Total weight with no consideration of voids", GH_ParamAccess.item);
            pManager.AddNumberParameter("NetWeight", "NW", "Total weight with consideration of voids", GH_ParamAccess.item);
            // Every input except the column list is optional, so a set can be created with any
            // subset of quantities.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional =
                pManager[8].Optional = pManager[9].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Qto_ColumnBaseQuantities", "Q", "Qto_ColumnBaseQuantities", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                List<GH_IFCColumn> goos = new List<GH_IFCColumn>();
                // GetDataList fails or the list is empty when no column is connected; the
                // component then produces no output.
                if (DA.GetDataList(0, goos) && goos.Count > 0)
                {
                    // The set is constructed on the first column alone, and its Database is later
                    // used for setData.
                    IfcColumn ab = ((GH_IFCColumn)goos.First()).Value as IfcColumn;
                    IfcColumn b = ab;
                    Qto_ColumnBaseQuantities item = new Qto_ColumnBaseQuantities(b);
                    // Each shared variable is only read after a successful GetData, so a value
                    // from an earlier input never leaks into a later quantity.
                    double dbl = 0, area = 0, volume = 0, weight = 0;
                    if (DA.GetData(1, ref dbl))
                        item.Length = dbl;
                    if (DA.GetData(2, ref area))
                        item.CrossSectionArea = area;
                    if (DA.GetData(3, ref area))
                        item.OuterSurfaceArea = area;
                    if (DA.GetData(4, ref area))
                        item.GrossSurfaceArea = area;
                    if (DA.GetData(5, ref area))
                        item.NetSurfaceArea = area;
                    if (DA.GetData(6, ref volume))
                        item.GrossVolume = volume;
                    if (DA.GetData(7, ref volume))
                        item.NetVolume = volume;
                    if (DA.GetData(8, ref weight))
                        item.GrossWeight = weight;
                    if (DA.GetData(9, ref weight))
                        item.NetWeight = weight;
                    // The id list holds the set's step id, one id per entry in Quantities, and the
                    // id of the first DefinesOccurrence relation, in that order.
                    List<int> ids = new List<int>();
                    ids.Add(item.StepId);
                    ids.AddRange(item.Quantities.Values.Select(x => x.StepId));
                    ids.Add(item.DefinesOccurrence.First().StepId);
                    // A single column skips this loop. With n columns, columns 2 to n are related
                    // to the same set.
                    if (goos.Count > 1)
                    {
                        foreach (GH_IFCColumn gb in goos.Skip(1))
                            item.RelateObjectDefinition(((GH_IFCColumn)gb).Value as IfcColumn);
                    }
                    setData(b.Database, ids);
                    DA.SetData(0, new GH_IFCPropertySetDefinition(item));
                }
            }
            catch (Exception ex)
            {
                // Reports the exception message followed immediately by its stack trace.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception: " + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Saved Grasshopper files refer to the component by this GUID, so it must not change.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{e17be68a-815d-4501-940e-53efd30d7116}"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.ifcqtobasequantities; }
        }
    }
}
