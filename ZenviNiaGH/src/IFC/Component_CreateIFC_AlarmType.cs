/*
 * Defines a Grasshopper component that builds an IfcAlarmType from a predefined-type choice, a
 * representation map, an optional material and text attributes, along with the integer-valued enum
 * parameter that feeds that choice. RegisterInputParams fixes eight inputs, and SolveInstance
 * reads them by position. SolveInstance converts the picked integer to the library enum by name
 * and constructs the type in the shared belvaFenPriority database. It then attaches the material
 * and map, passes the type to setData and outputs it wrapped as GH_IFCTypeProduct.
 */
using System;
using Grasshopper.Kernel;
using System.Linq;
using Rhino.Geometry;
using ZenviNia.Ifc;
using GH_IO.Serialization;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
	public class ggCreateIFCAlarmType : ggGuidCompIFC
	{
		public ggCreateIFCAlarmType()
			: base("Create IfcAlarm Type", "AlarmType", "Create a IfcAlarmType.", ggGHCatalogue.CatName, ggGHCatalogue.IFC_TypesSubCat)
		{
			Hidden = true;
		}
		public enum AlarmTypeEnum { BELL, BREAKGLASSBUTTON, LIGHT, MANUALPULLBOX, SIREN, WHISTLE, USERDEFINED, NOTDEFINED };
		public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			ParamIfcAlarmType pType = new ParamIfcAlarmType();
			// Each enum name becomes a selectable named value whose position is the integer the
			// input carries, so reordering AlarmTypeEnum changes what saved integers mean.
			ggGHBasic.AddNamedValues(pType, Enum.GetNames(typeof(AlarmTypeEnum)));
			pType.PersistentData.Append(new GH_Integer((int)AlarmTypeEnum.NOTDEFINED));
			pManager.AddParameter(pType, "PredefinedType", "Type", "Pre-defined type of alarm type", GH_ParamAccess.item);
			pManager.AddGenericParameter("RepresentationMap", "Map", "Representation map representing ", GH_ParamAccess.item);
			pManager.AddGenericParameter("Material", "Material", "Material of IFCTypeElement to create", GH_ParamAccess.item);
			pManager.AddTextParameter("GlobalId", "GUID", "Userdefined GlobalId of type.", GH_ParamAccess.item, "");
			pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
			pManager.AddTextParameter("Description", "D", "Userdefined description of type.", GH_ParamAccess.item, "");
			pManager.AddTextParameter("Tag", "Type", "Tag", GH_ParamAccess.item, "");
			pManager.AddTextParameter("ElementType", "EType", "Userdefined ElementType typically denoting a category.", GH_ParamAccess.item, "");
			// Inputs 0 (PredefinedType), 1 (RepresentationMap) and 4 (Name) stay required; input 0
			// still normally has data because of the NOTDEFINED persistent value set above.
			pManager[2].Optional = pManager[3].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("ggHvacTerminalType", "Type", "ggGH instance of type", GH_ParamAccess.item);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			base.SolveInstance(DA);
			
			int i = 0;
			IfcAlarmTypeEnum predefinedType = IfcAlarmTypeEnum.NOTDEFINED;
			AlarmTypeEnum ptype = AlarmTypeEnum.NOTDEFINED;
			if (!DA.GetData(0, ref i))
				return;
			try
			{ 
				// The integer becomes the local enum and is then parsed by name into
				// IfcAlarmTypeEnum; for example 4 gives SIREN, which parses to
				// IfcAlarmTypeEnum.SIREN.
				ptype = (AlarmTypeEnum)i;
				Enum.TryParse(ptype.ToString(), out predefinedType);
			}
			catch(Exception ) { }
			GH_IFCRepresentationMap grm = null;
			if(!DA.GetData(1, ref grm))
				return;
			GH_IFCMaterial ghmat=null;
			IfcMaterial mat =null;
			// With no material connected, mat stays null and is still passed to SetMaterial below.
			if (DA.GetData(2, ref ghmat))
				mat = (IfcMaterial)ghmat.Value;
			string guidin = "";
			string name = "";
			string description = "";
			string tag = "";
			string elementType = "";
			DA.GetData(3, ref guidin);
			if (!DA.GetData(4, ref name))
				return;
			DA.GetData(5, ref description);
			DA.GetData(6, ref tag);
			DA.GetData(7, ref elementType);
			
			IfcAlarmType at = new IfcAlarmType(belvaFenPriority.Instance.Database, name, predefinedType) { Guid = getGuid(guidin), Description = description, Tag = tag, ElementType = elementType };
			at.SetMaterial(mat);
			at.RepresentationMaps.Add((IfcRepresentationMap)grm.Value);
			GH_IFCTypeProduct ty = new GH_IFCTypeProduct(at);
			setData(at);
			DA.SetData(0, ty);
		}
		public override Guid ComponentGuid { get { return new Guid("A1BF9BF0-98C3-40C6-9F1E-0316D3C80114"); } }
		protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vfm; } }
	}
	/// <summary>
	/// Bound to the enum declared in ggCreateIFCAlarmElement, which lists the same names in the
	/// same order as AlarmTypeEnum here, so both components read the same integers the same way.
	/// </summary>
	public class ParamIfcAlarmType : ggEnumParam<ggCreateIFCAlarmElement.AlarmTypeEnum>
	{
		public ParamIfcAlarmType() : base()
		{ }
		public override Guid ComponentGuid { get { return new Guid("624DC611-8D58-446F-86A5-DCB381607CE3"); } }
	}
}
