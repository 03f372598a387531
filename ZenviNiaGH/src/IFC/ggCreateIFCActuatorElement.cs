/*
 * Creates an IfcActuator from a representation item, an optional name, a parent spatial structure
 * element and an optional predefined type. SolveInstance builds the product shape from the item
 * and places the element under the parent. It collects the step ids of what it created and passes
 * them, with the shared belvaFenPriority database, to setData. It then outputs the element wrapped
 * as GH_IFCElement.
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
	public class ggCreateIFCActuatorElement : ggGuidCompIFC
	{
		public ggCreateIFCActuatorElement()
			: base("Create IfcActuator Element", "ActuatorElement", "CreateActuator.", ggGHCatalogue.CatName, ggGHCatalogue.IFC_ElementsSubCat)
		{
			Hidden = true;
		}

		public enum ActuatorTypeEnum { ELECTRICACTUATOR, HANDOPERATEDACTUATOR, HYDRAULICACTUATOR, PNEUMATICACTUATOR, THERMOSTATICACTUATOR, USERDEFINED, NOTDEFINED };
		public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGeometryParameter("IFCRepresentationItem", "Item", "Representation of element shape.", GH_ParamAccess.item);
			pManager.AddTextParameter("ObjectType", "Type", "Enumerator specific to this type of Actuatoring.", GH_ParamAccess.item);
			pManager.AddGeometryParameter("SpatialStructureElement", "Parent", "Spatial Structure Element that the Element belongs to, typically an IFCBuildingStorey.", GH_ParamAccess.item);
			ParamIfcActuatorType pIfcType = new ParamIfcActuatorType();
			ggGHBasic.AddNamedValues(pIfcType, Enum.GetNames(typeof(ActuatorTypeEnum)));
			pManager.AddParameter(pIfcType, "PredefinedType", "Type", "Enumerator value for PredefinedType", GH_ParamAccess.item);
			// ObjectType (1) and PredefinedType (3) may be left empty; the item and parent inputs
			// are required, and an empty one ends SolveInstance without output.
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
			GH_String name = new GH_String("");
			// The ObjectType text is used as the element's Name and stays empty when not supplied.
			DA.GetData(1, ref name);
			GH_IFCSpatialStructureElement parent = null;
			if (!DA.GetData(2, ref parent))
				return;
			IfcActuatorTypeEnum iate = IfcActuatorTypeEnum.NOTDEFINED;
			ActuatorTypeEnum ate = ActuatorTypeEnum.NOTDEFINED;
			int i = 0;
			// Without input 3 the element keeps IfcActuatorTypeEnum.NOTDEFINED, since this
			// parameter has no persistent default.
			if (DA.GetData(3, ref i))
			{
				try
				{
					ate = (ActuatorTypeEnum)i;
					Enum.TryParse(ate.ToString(), out iate);
				}
				catch (Exception) { }
			}
			// The same list is handed to CreateFromItem and then gets the element's StepId
			// appended, so setData receives any ids CreateFromItem added followed by the
			// actuator's own.
			List<int> ids = new List<int>();
			IfcActuator element = new IfcActuator((IfcSpatialStructureElement)parent.Value, null, IfcProductDefinitionShape.CreateFromItem((IfcRepresentationItem)geom.Value, ids), null) { Guid = getGuid(""), Name = name.Value, PredefinedType = iate };
			ids.Add(element.StepId);
			GH_IFCElement ele = new GH_IFCElement(element);
			setData(belvaFenPriority.Instance.Database, ids);
			DA.SetData(0, ele);
		}

		public override Guid ComponentGuid { get { return new Guid("34C12CE6-14F4-445C-AB23-54B7F7038589"); } }
		protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vfk; } }
	}
}
