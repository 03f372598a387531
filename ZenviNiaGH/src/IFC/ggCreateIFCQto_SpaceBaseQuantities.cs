/*
 * Builds a space base-quantities grouping from the first IFC space on the first input and sets
 * whichever of its thirteen optional height, perimeter, area and volume values are supplied. Every
 * later space in the list is related to that same grouping. The step ids of the grouping, its
 * quantities and its first occurrence relationship are passed with the first space's database to
 * setData. The grouping is then output as a property set definition. Exceptions are caught and
 * shown as an error message together with their stack trace.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
	public class ggCreateIFCQto_SpaceBaseQuantities : ggGuidCompIFC
	{
		public ggCreateIFCQto_SpaceBaseQuantities() : base("ggCreateIFCSpaceQuantities", "iSQ", "Create IFC Space Base Quantities grouping", ggHiveIFC.ModelTab, ggHiveIFC.QTOS) { }
		/// <summary>
		/// This component sits in the quarternary ribbon section, while the roof and slab quantity
		/// components use quinary.
		/// </summary>
		public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGeometryParameter("Geometry", "Geometry", "Input Geometry", GH_ParamAccess.list);
			pManager.AddNumberParameter("Height", "Height", "Height [feet or meter]", GH_ParamAccess.item);
			pManager.AddNumberParameter("FinishCeilingHeight", "FCHeight", "Height from finished floor level to finished ceiling level [feet or meter]", GH_ParamAccess.item);
			pManager.AddNumberParameter("FinishFloorHeight", "FFHeight", "Height from shell floor level to finished floor level [feet or meter]", GH_ParamAccess.item);
			pManager.AddNumberParameter("GrossPerimeter", "GrPerimeter", "Gross 2 dimensional perimeter of shell around area [feet or meter]", GH_ParamAccess.item);
			pManager.AddNumberParameter("NetPerimeter", "NetPerimeter", "Net 2 dimensional perimeter of shell around area [feet or meter]", GH_ParamAccess.item);
			pManager.AddNumberParameter("GrossFloorArea", "GrBaseArea", "Gross 2 dimensional planar floor area of shell [sqFeet or sqMeter]", GH_ParamAccess.item);
			pManager.AddNumberParameter("NetFloorArea", "NetFloorArea", "Net 2 dimensional planar floor area of shell [sqFeet or sqMeter]", GH_ParamAccess.item);
			pManager.AddNumberParameter("GrossWallArea", "GrWallArea", "Gross area of shell walls [sqFeet or sqMeter]", GH_ParamAccess.item);
			pManager.AddNumberParameter("NetWallArea", "NetWallArea", "Net area of shell walls (not inc windows, etc or below floor) [sqFeet or sqMeter]", GH_ParamAccess.item);
			pManager.AddNumberParameter("GrossCeilingArea", "GrCeilingArea", "Gross weight of shell ceiling [sqFeet or sqMeter]", GH_ParamAccess.item);
			pManager.AddNumberParameter("NetCeilingArea", "NetCeilingArea", "Net weight of shell ceiling (not inc openings) [sqFeet or sqMeter]", GH_ParamAccess.item);
			pManager.AddNumberParameter("GrossVolume", "GrVolume", "Gross 3 dimensional volume of opening [sqFeet or sqMeter]", GH_ParamAccess.item);
			pManager.AddNumberParameter("NetVolume", "NetVolume", "Net 3 dimensional volume of opening [sqFeet or sqMeter]", GH_ParamAccess.item);
			// Every input except the space list (1 to 13) is optional. A missing value makes
			// GetData return false, and the corresponding quantity setter is skipped.
			pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = pManager[10].Optional = pManager[11].Optional = pManager[12].Optional = pManager[13].Optional = true;
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Qto", "Qto", "IFC Qto", GH_ParamAccess.item); }
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			try
			{
				base.SolveInstance(DA);
				List<GH_IFCSpace> spaces = new List<GH_IFCSpace>();
				if (DA.GetDataList<GH_IFCSpace>(0, spaces) && spaces.Count > 0)
				{
					// Only the first space receives the grouping directly. If the wrapped value is
					// not an IfcSpace, the cast gives null and the resulting exception is reported
					// by the catch below.
					Ifc.IfcSpace space = spaces.First().Value as Ifc.IfcSpace;
					Qto_SpaceBaseQuantities qto = new Qto_SpaceBaseQuantities(space);
					// Values are grouped by kind: d for heights, p for perimeters, a for areas and
					// v for volumes. Each variable is overwritten by every successful read and
					// only assigned on success, so reuse never carries a stale value into a
					// quantity.
					double d = 0, p = 0, a = 0, v = 0;
					if (DA.GetData<double>(1, ref d)) qto.Height = d;
					if (DA.GetData<double>(2, ref d)) qto.FinishCeilingHeight = d;
					if (DA.GetData<double>(3, ref d)) qto.FinishFloorHeight = d;
					if (DA.GetData<double>(4, ref p)) qto.GrossPerimeter = p;
					if (DA.GetData<double>(5, ref p)) qto.NetPerimeter = p;
					
					if (DA.GetData<double>(6, ref a)) qto.GrossFloorArea = a;
					if (DA.GetData<double>(7, ref a)) qto.NetFloorArea = a;
					if (DA.GetData<double>(8, ref a)) qto.GrossWallArea = a;
					if (DA.GetData<double>(9, ref a)) qto.NetWallArea = a;
					if (DA.GetData<double>(10, ref a)) qto.GrossCeilingArea = a;
					if (DA.GetData<double>(11, ref a)) qto.NetCeilingArea = a;
					
					if (DA.GetData<double>(12, ref v)) qto.GrossVolume = v;
					if (DA.GetData<double>(13, ref v)) qto.NetVolume = v;
					// The ids are taken before the other spaces are related. The list holds the
					// grouping's id, one id per quantity created above, and the id of the first
					// DefinesOccurrence entry, where First() throws if there is none.
					List<int> steps = new List<int>() { qto.StepId };
					steps.AddRange(from q in qto.Quantities.Values select q.StepId);
					steps.Add(qto.DefinesOccurrence.First().StepId);

					// For a list of four spaces, the last three are each related to the grouping.
					// The order of related spaces follows the input list.
					if(spaces.Count > 1)
						foreach(GH_IFCSpace g in spaces.Skip(1))
							qto.RelateObjectDefinition((g.Value as Ifc.IfcSpace));
					// setData receives the first space's database even when later spaces were
					// related.
					setData(space.Database, steps);
					DA.SetData(0, new GH_IFCPropertySetDefinition(qto));
				}
			}
			catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception: " + e.Message + e.StackTrace); }
		}
		public override Guid ComponentGuid { get { return new Guid("1f4e0627-58ab-48ef-8cec-8d3548cffb6a"); } }
		protected override Bitmap Icon { get { return Properties.Resources.ifc_quantities; } }
	}
}
