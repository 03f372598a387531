/*
 * Builds a roof base-quantities grouping from the first IFC roof on the first input and fills in
 * whichever area values are supplied. It then relates the same grouping to each further roof in
 * the list. The step ids of the grouping, its quantities and its first occurrence relationship are
 * passed with the first roof's database to setData. The grouping is then output as a property set
 * definition.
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
	public class ggCreateIFCQto_RoofBaseQuantities : ggGuidCompIFC
	{
		public ggCreateIFCQto_RoofBaseQuantities() : base("ggCreateIFCRoofQuantities", "iRQ", "Create IFC Roof Base Quantities grouping", ggHiveIFC.ModelTab, ggHiveIFC.QTOS) { }
		public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGeometryParameter("Geometry", "Geometry", "Input Geometry", GH_ParamAccess.list);
			pManager.AddNumberParameter("GrossArea", "GrArea", "Gross projected bounding area of the roof (including setbacks, door paths, drips, equipment, etc) [SqFt or SqM]", GH_ParamAccess.item);
			pManager.AddNumberParameter("NetArea", "NetArea", "Net projected bounding area of roof (excluding setbacks, door paths, drips, equipment, etc.) [SqFt or SqM]", GH_ParamAccess.item);
			pManager.AddNumberParameter("ProjectedArea", "ProjArea", "Net projected area of the roof [SqFt or SqM]", GH_ParamAccess.item);
			// Only the element list is required. When an area input is unconnected, GetData
			// returns false and the matching quantity is never assigned.
			pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = true;
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Qto", "Qto", "IFC Qto", GH_ParamAccess.item); }
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			try
			{
				base.SolveInstance(DA);
				List<GH_IFCRoof> roofs = new List<GH_IFCRoof>();
				if (DA.GetDataList<GH_IFCRoof>(0, roofs) && roofs.Count > 0)
				{
					// The first roof owns the grouping. If its wrapped value is not an IfcRoof,
					// the cast yields null, and an exception reaches the catch at the latest when
					// roof.Database is read.
					Ifc.IfcRoof roof = roofs.First().Value as Ifc.IfcRoof;
					Qto_RoofBaseQuantities qto = new Qto_RoofBaseQuantities(roof);
					double d = 0;
					if (DA.GetData(1, ref d)) qto.GrossArea = d;
					if (DA.GetData(2, ref d)) qto.NetArea = d;
					if (DA.GetData(3, ref d)) qto.ProjectedArea = d;
					// The ids are collected before the other roofs are related, so the list holds
					// the grouping, each of its quantities and only the first occurrence
					// relationship. First() throws if DefinesOccurrence is empty.
					List<int> steps = new List<int>() { qto.StepId };
					steps.AddRange(from q in qto.Quantities.Values select q.StepId);
					steps.Add(qto.DefinesOccurrence.First().StepId);

					if(roofs.Count > 1)
						foreach(GH_IFCRoof g in roofs.Skip(1))
							qto.RelateObjectDefinition((g.Value as Ifc.IfcRoof));
					setData(roof.Database, steps);
					DA.SetData(0, new GH_IFCPropertySetDefinition(qto));
				}
			}
			catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception: " + e.Message + e.StackTrace); }
		}
		public override Guid ComponentGuid { get { return new Guid("se73aceb-793b-4e70-8ebf-28b0ebf90ee5"); } }
		protected override Bitmap Icon { get { return Properties.Resources.ifc_quantities; } }
	}
}
