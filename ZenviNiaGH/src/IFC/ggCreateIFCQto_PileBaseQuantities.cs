/*
 * Produces an IFC Qto_PileBaseQuantities quantity set from piles and optional measurements. The
 * set is created on the first pile, and each connected number input sets one quantity. Remaining
 * piles are related to the set. Unlike the beam and column variants, there is no NetSurfaceArea
 * input, so volume and weight sit one index lower. The ids of the set, its quantities and its
 * first occurrence relation are passed with the pile's database to setData before the set is
 * output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCQto_PileBaseQuantities : ggGuidCompIFC
    {
        public ggCreateIFCQto_PileBaseQuantities() : base("ggCreateIFCQto_PileBaseQuantities", "Qto_PileBaseQuantities", "Creates an IFC Qto_PileBaseQuantities component.", "ggEngineering", "Quantities") { }
        /// <summary>
        /// Grouped in the quinary exposure level with the other quantity components.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.quinary; }
        }
        /// <summary>
        /// Nine inputs: the pile list at 0, then Length, CrossSectionArea, OuterSurfaceArea,
        /// GrossSurfaceArea, GrossVolume, NetVolume, GrossWeight and NetWeight at 1 to 8.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Pile", "P", "IfcPile", GH_ParamAccess.list);
            pManager.AddNumberParameter("Length", "L", "Length of pile", GH_ParamAccess.item);
            pManager.AddNumberParameter("CrossSectionArea", "CSA", "Cross section area", GH_ParamAccess.item);
            pManager.AddNumberParameter("OuterSurfaceArea", "OSA", "Extrust lateral surface area", GH_ParamAccess.item);
            pManager.AddNumberParameter("GrossSurfaceArea", "GSA", "Total surface area with no consideration of voids", GH_ParamAccess.item);
            pManager.AddNumberParameter("GrossVolume", "GV", "Total volume with no consideration of voids", GH_ParamAccess.item);
            pManager.AddNumberParameter("NetVolume", "NV", "Total volume with consideration of voids", GH_ParamAccess.item);
            pManager.AddNumberParameter("GrossWeight", "GW", "Total weight with no consideration of voids", GH_ParamAccess.item);
            pManager.AddNumberParameter("NetWeight", "NW", "Total weight with consideration of voids", GH_ParamAccess.item);
            // Indices 1 to 8 are optional, so only the pile list must be supplied.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional =
                pManager[8].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Qto_pileBaseQuantities", "Q", "Qto_pileBaseQuantities", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                List<GH_IFCPile> goos = new List<GH_IFCPile>();
                // Without at least one pile, nothing is created and the output stays empty.
                if (DA.GetDataList(0, goos) && goos.Count > 0)
                {
                    // The first pile alone builds the set. A Value that is not an IfcPile gives
                    // null here.
                    IfcPile ab = ((GH_IFCPile)goos.First()).Value as IfcPile;
                    IfcPile b = ab;
                    Qto_PileBaseQuantities item = new Qto_PileBaseQuantities(b);
                    double dbl = 0, area = 0, volume = 0, weight = 0;
                    if (DA.GetData(1, ref dbl))
                        item.Length = dbl;
                    if (DA.GetData(2, ref area))
                        item.CrossSectionArea = area;
                    if (DA.GetData(3, ref area))
                        item.OuterSurfaceArea = area;
                    if (DA.GetData(4, ref area))
                        item.GrossSurfaceArea = area;
                    // Index 5 is GrossVolume here, not NetSurfaceArea as in the beam and column
                    // components, because that input is absent.
                    if (DA.GetData(5, ref volume))
                        item.GrossVolume = volume;
                    if (DA.GetData(6, ref volume))
                        item.NetVolume = volume;
                    if (DA.GetData(7, ref weight))
                        item.GrossWeight = weight;
                    if (DA.GetData(8, ref weight))
                        item.NetWeight = weight;
                    // The ids are taken before any extra pile is related, so they cover only what
                    // exists for the first pile.
                    List<int> ids = new List<int>();
                    ids.Add(item.StepId);
                    ids.AddRange(item.Quantities.Values.Select(x => x.StepId));
                    // An empty DefinesOccurrence makes First() throw, which the catch turns into
                    // an error message.
                    ids.Add(item.DefinesOccurrence.First().StepId);
                    if (goos.Count > 1)
                    {
                        // Extra piles are cast to IfcObjectDefinition for RelateObjectDefinition,
                        // whereas the beam and column components cast to their element types.
                        foreach (GH_IFCPile gb in goos.Skip(1))
                            item.RelateObjectDefinition(((GH_IFCPile)gb).Value as IfcObjectDefinition );
                    }
                    setData(b.Database, ids);
                    DA.SetData(0, new GH_IFCPropertySetDefinition(item));
                }
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception: " + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// The component's identity in saved definitions, which must stay constant.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{dddb6ab3-1659-4d22-8d8b-738cbb7ca18f}"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.ifcqtobasequantities; }
        }
    }
}
