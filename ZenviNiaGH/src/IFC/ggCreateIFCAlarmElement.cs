/*
 * Creates an IfcAlarm element under a given spatial structure element, shaped by a single
 * representation item and tagged with an optional predefined type. The item and parent inputs are
 * required, and the name comes from the ObjectType text. The picked integer is mapped by name to
 * IfcAlarmTypeEnum. setData then receives the shared database and the collected step ids.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;
using GH_IO.Serialization;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
	public class ggCreateIFCAlarmElement : ggGHComp
	{
		public ggCreateIFCAlarmElement()
			: base("Create IfcAlarm Element", "AlarmElement", "Create a IFCAlarm.", ggGHCatalogue.CatName, ggGHCatalogue.IFC_ElementsSubCat)
		{
			Hidden = true;
		}

		public enum AlarmTypeEnum { BELL, BREAKGLASSBUTTON, LIGHT, MANUALPULLBOX, SIREN, WHISTLE, USERDEFINED, NOTDEFINED };
		public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGeometryParameter("IFCRepresentationItem", "Item", "Representation of element shape.", GH_ParamAccess.item);
			pManager.AddTextParameter("ObjectType", "Type", "Enumerator specific to this type of alarming.", GH_ParamAccess.item);
			pManager.AddGeometryParameter("SpatialStructureElement", "Parent", "Spatial Structure Element that the Element belongs to, typically an IFCBuildingStorey.", GH_ParamAccess.item);
			// ParamIfcAlarmType is declared beside the alarm-type component but is bound to this
			// class's AlarmTypeEnum.
			ParamIfcAlarmType pIfcType = new ParamIfcAlarmType();
			ggGHBasic.AddNamedValues(pIfcType, Enum.GetNames(typeof(AlarmTypeEnum)));
			pManager.AddParameter(pIfcType, "PredefinedType", "Type", "PredefinedType", GH_ParamAccess.item);
			pManager[1].Optional = pManager[3].Optional = true;
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGeometryParameter("IFC Element", "Element", "IFC Element", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			base.SolveInstance(DA);
			GH_IFCRepresentationItem geom = null;
			if (!DA.GetData(0, ref geom))
				return;
			string name = "";
			DA.GetData(1, ref name);
			GH_IFCSpatialStructureElement parent = null;
			if (!DA.GetData(2, ref parent))
				return;
			IfcAlarmTypeEnum iate = IfcAlarmTypeEnum.NOTDEFINED;
			AlarmTypeEnum ate = AlarmTypeEnum.NOTDEFINED;
			int i = 0;
			// An integer such as 0 becomes BELL and is parsed by name to IfcAlarmTypeEnum.BELL;
			// with no input the value stays NOTDEFINED.
			if (DA.GetData(3, ref i))
			{
				try
				{
					ate = (AlarmTypeEnum)i;
					Enum.TryParse(ate.ToString(), out iate);
				}
				catch (Exception) { }
			}
			List<int> ids = new List<int>();
			// The initializer sets only Name and PredefinedType; no getGuid call is made here, and
			// this class derives from ggGHComp rather than ggGuidCompIFC.
			IfcAlarm element = new IfcAlarm((IfcSpatialStructureElement)parent.Value, null, IfcProductDefinitionShape.CreateFromItem((IfcRepresentationItem)geom.Value, ids), null) { Name = name, PredefinedType = iate };
			ids.Add(element.StepId);
			GH_IFCElement ele = new GH_IFCElement(element);
			// ids holds whatever CreateFromItem added, plus the alarm's StepId appended just
			// above.
			setData(belvaFenPriority.Instance.Database, ids);
			DA.SetData(0, ele);
		}

		public override Guid ComponentGuid { get { return new Guid("B5E185D2-A26F-414B-885A-1CE593968508"); } }
		protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vfm; } }
	}
}
