/*
 * Builds an IfcElementQuantity from up to four optional measures (area, length, width, volume),
 * relates it to an IFC object taken from the last input, and outputs it together with running
 * totals of each measure. The four Total fields are shared by every SolveInstance call of one
 * solution: each call adds the values it was given and writes the sums so far, and ClearData
 * zeroes them before the next solution. Name and the object are required; when either is missing
 * the call returns before any total changes or any output is set.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using ZenviNia.Ifc;


namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCElementQuantitySS_OBSOLETE : ggGHComp
    {
        /// <summary>
        /// Running sums kept between iterations; for area inputs 2 and 3 on two successive
        /// iterations, TotArea outputs 2 and then 5.
        /// </summary>
        double TotalArea; double TotalLength; double TotalWidth; double TotalVolume;
        public ggCreateIFCElementQuantitySS_OBSOLETE() : base("Create IFC ElementQuantity SS - OBSOLETE", "Create EleQty", "Create IfcElementQuantity for Area, Length, Width or Volume", "prireVik", "OBSOLETE") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Desc", "Optional Description of the ElementQuantity", GH_ParamAccess.item, "");
            pManager.AddNumberParameter("Area", "A", "Area", GH_ParamAccess.item);
            pManager.AddNumberParameter("Length", "L", "Length", GH_ParamAccess.item);
            pManager.AddNumberParameter("Width", "W", "Width", GH_ParamAccess.item);
            pManager.AddNumberParameter("Volume", "V", "Volume", GH_ParamAccess.item);
            // Description and the four measures are optional, so any combination of measures may
            // be supplied; Name and the object input stay required.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
            // Input 6 holds the IFC object the quantity set is attached to; its name, nickname and
            // description come from application settings.
            pManager.AddGeometryParameter(ZenviNia.Properties.Settings.Default.sPD, ZenviNia.Properties.Settings.Default.sID, ZenviNia.Properties.Settings.Default.sPD, GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("ElementQuantity", "EleQty", "IfcElementQuantity", GH_ParamAccess.item);
            pManager.AddNumberParameter("TotalArea", "TotArea", "TotalArea", GH_ParamAccess.item);
            pManager.AddNumberParameter("TotalLength", "TotLength", "TotalLength", GH_ParamAccess.item);
            pManager.AddNumberParameter("TotalWidth", "TotWidth", "TotalWidth", GH_ParamAccess.item);
            pManager.AddNumberParameter("TotalVolume", "TotVolume", "TotalVolume", GH_ParamAccess.item);
        }
        public override void ClearData()
        {
            // Resetting here, before base.ClearData, keeps totals from one solution from carrying
            // into the next.
            TotalArea = TotalLength = TotalWidth = TotalVolume = 0;
            base.ClearData();
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string name = "";
                if (!DA.GetData(0, ref name))
                    return;
                GH_IFCRoot ifcEntity = new GH_IFCRoot();
                // The object is read as a GH_IFCRoot and later cast to IfcObject, so a root entity
                // that is not an IfcObject throws and is reported by the catch below.
                if (!DA.GetData(6, ref ifcEntity))
                    return;

                string description = "";
                GH_Number area = new GH_Number(0);
                GH_Number length = new GH_Number(0);
                GH_Number width = new GH_Number(0);
                GH_Number volume = new GH_Number(0);
                DA.GetData(1, ref description);
                List<int> ids = new List<int>();
                List<IfcPhysicalQuantity> quants = new List<IfcPhysicalQuantity>();
                
                if (DA.GetData(2, ref area))
                {
                    TotalArea += area.Value;
                    // Each quantity is named after the Name input plus a suffix, so a name of Wall
                    // gives Wall-Area.
                    IfcQuantityArea ifcArea = new IfcQuantityArea(belvaFenPriority.Instance.Database, name + "-Area", area.Value);
                    quants.Add(ifcArea);
                }
                // The total is written even when no area was given on this iteration, so the
                // output shows the sum reached so far.
                DA.SetData(1, new GH_Number(TotalArea));
                if (DA.GetData(3, ref length))
                {
                    TotalLength += length.Value;
                    IfcQuantityLength ifcLength = new IfcQuantityLength(belvaFenPriority.Instance.Database, name + "-Length", length.Value);
                    quants.Add(ifcLength);
                }
                DA.SetData(2, new GH_Number(TotalLength));
                if (DA.GetData(4, ref width))
                {
                    TotalWidth += width.Value;
                    // Width is stored as a length quantity; only its name suffix tells it apart
                    // from Length.
                    IfcQuantityLength ifcWidth = new IfcQuantityLength(belvaFenPriority.Instance.Database, name + "-Width", width.Value);
                    quants.Add(ifcWidth);
                }
                DA.SetData(3, new GH_Number(TotalWidth));
                if (DA.GetData(5, ref volume))
                {
                    TotalVolume += volume.Value;
                    IfcQuantityVolume ifcVol = new IfcQuantityVolume(belvaFenPriority.Instance.Database, name + "-Volume", volume.Value);
                    quants.Add(ifcVol);
                }
                DA.SetData(4, new GH_Number(TotalVolume));
                // Step ids of the quantities are gathered first and the element quantity's id is
                // appended last; this list and the database are handed to setData.
                ids.AddRange(quants.ConvertAll(x => x.StepId));
                IfcElementQuantity ifc = new IfcElementQuantity(name, quants) { Description = description };
                ids.Add(ifc.StepId);

                ifc.RelateObjectDefinition((IfcObject)ifcEntity.Value);
                GH_IFCEntity goo = new GH_IFCEntity(ifc);
                setData(belvaFenPriority.Instance.Database, ids);
                DA.SetData(0, goo);
            }
            catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: " + e.Message + e.StackTrace); }
        }
        public override Guid ComponentGuid { get { return new Guid("09F2E97D-A9F1-40c5-9A9F-E77A0121E502"); } }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
}
