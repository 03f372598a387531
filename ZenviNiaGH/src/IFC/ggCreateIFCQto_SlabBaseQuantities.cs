/*
 * Builds a slab base-quantities grouping from the first IFC slab on the first input and sets each
 * of the ten optional dimension, area, volume and weight values that is supplied. The same
 * grouping is then related to every later slab in the list. The grouping's step id, the ids of its
 * quantities and the id of its first occurrence relationship go, with the first slab's database,
 * to setData. The grouping is emitted as a property set definition. Any exception is turned into
 * an error message on the component.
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
	public class ggCreateIFCQto_SlabBaseQuantities : ggGuidCompIFC
	{
		public ggCreateIFCQto_SlabBaseQuantities() : base("ggCreateIFCSlabQuantities", "iSQ", "Create IFC Slab Base Quantities grouping", ggHiveIFC.ModelTab, ggHiveIFC.QTOS) { }
		public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGeometryParameter("Geometry", "Geometry", "Input Geometry", GH_ParamAccess.list);
			pManager.AddNumberParameter("Width", "Width", "Cross section along axis with smaller linear dimension, apex to base [feet or meter]", GH_ParamAccess.item);
			pManager.AddNumberParameter("Length", "Length", "Cross section along axis with smaller linear dimension, apex to base [feet or meter]", GH_ParamAccess.item);
			pManager.AddNumberParameter("Depth", "Depth", "Cross section normal to length and width axes, ie the axis with the largest linear dimension, apex to base [feet or meter]", GH_ParamAccess.item);
			pManager.AddNumberParameter("Perimeter", "Perimeter", "Cross section around entire rim of slab [feet or meter]", GH_ParamAccess.item);
			pManager.AddNumberParameter("GrossArea", "GrArea", "Gross 2 dimensional planar area of opening [sqFeet or sqMeter]", GH_ParamAccess.item);
			pManager.AddNumberParameter("NetArea", "NetArea", "Net 2 dimensional planar area of opening [sqFeet or sqMeter]", GH_ParamAccess.item);
			pManager.AddNumberParameter("GrossVolume", "GrVolume", "Gross 3 dimensional volume of opening [sqFeet or sqMeter]", GH_ParamAccess.item);
			pManager.AddNumberParameter("NetVolume", "NetVolume", "Net 3 dimensional volume of opening [sqFeet or sqMeter]", GH_ParamAccess.item);
			pManager.AddNumberParameter("GrossWeight", "GrWeight", "Gross weight [Kips or Newton]", GH_ParamAccess.item);
			pManager.AddNumberParameter("NetWeight", "NetWeight", "Net weight [Kips or Newton]", GH_ParamAccess.item);
			// Inputs 1 to 10 are optional, so a slab grouping can be built with no quantities at
			// all. An unconnected input makes its GetData call return false.
			pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = pManager[10].Optional = true;
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Qto", "Qto", "IFC Qto", GH_ParamAccess.item); }
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			try
			{
				base.SolveInstance(DA);
				List<GH_IFCSlab> slabs = new List<GH_IFCSlab>();
				if (DA.GetDataList<GH_IFCSlab>(0, slabs) && slabs.Count > 0)
				{
					// The grouping is created for the first slab only; further slabs are attached
					// to it below rather than getting their own grouping.
					Ifc.IfcSlab slab = slabs.First().Value as Ifc.IfcSlab;
					Qto_SlabBaseQuantities qto = new Qto_SlabBaseQuantities(slab);
					// Each variable is reused across several inputs. A value only reaches a
					// property when GetData returned true, so a value left over from the previous
					// input is never assigned.
					double d = 0, de = 0, v = 0, w = 0;
					if (DA.GetData<double>(1, ref d)) qto.Width = d;
					if (DA.GetData<double>(2, ref d)) qto.Length = d;
					if (DA.GetData<double>(3, ref d)) qto.Depth = d;
					if (DA.GetData<double>(4, ref d)) qto.Perimeter = d;
					if (DA.GetData<double>(5, ref de)) qto.GrossArea = de;
					if (DA.GetData<double>(6, ref de)) qto.NetArea = de;
					if (DA.GetData<double>(7, ref v)) qto.GrossVolume = v;
					if (DA.GetData<double>(8, ref v)) qto.NetVolume = v;
					if (DA.GetData<double>(9, ref w)) qto.GrossWeight = w;
					if (DA.GetData<double>(10, ref w)) qto.NetWeight = w;
					// This list is filled before the extra slabs are related, so it contains the
					// grouping, every quantity created by the setters above, and only the first
					// entry of DefinesOccurrence.
					List<int> steps = new List<int>() { qto.StepId };
					steps.AddRange(from q in qto.Quantities.Values select q.StepId);
					steps.Add(qto.DefinesOccurrence.First().StepId);

					// With a single slab this block is skipped. With three slabs, the second and
					// third each go through RelateObjectDefinition on the same grouping.
					if(slabs.Count > 1)
						foreach(GH_IFCSlab g in slabs.Skip(1))
							qto.RelateObjectDefinition((g.Value as Ifc.IfcSlab));
					setData(slab.Database, steps);
					DA.SetData(0, new GH_IFCPropertySetDefinition(qto));
				}
			}
			catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception: " + e.Message + e.StackTrace); }
		}
		public override Guid ComponentGuid { get { return new Guid("9c72ada8-af0f-4c44-a979-f5a5aa903eb7"); } }
		protected override Bitmap Icon { get { return Properties.Resources.ifc_quantities; } }
	}
}
