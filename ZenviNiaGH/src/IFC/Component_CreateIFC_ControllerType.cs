/*
 * Provides a Grasshopper component that creates an IfcControllerType, together with the enum
 * parameter it uses for the predefined type. The parameter shows ControllerTypeEnum names and
 * passes their positions as integers. SolveInstance reads the eight inputs by index and returns
 * without output if the predefined type, the representation map or the name is missing; otherwise
 * it builds the type in the belvaFenPriority database. Material, map and the GH wrapper are added
 * after construction, and setData receives the type before it is set on output 0.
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
	public class ggCreateIFCControllerType : ggGuidCompIFC
	{
		public ggCreateIFCControllerType()
			: base("Create IfcController Type", "ControllerType", "Create a IfcControllerType.", ggGHCatalogue.CatName, ggGHCatalogue.IFC_TypesSubCat)
		{
			Hidden = true;
		}
		public enum ControllerTypeEnum { FLOATING, PROPORTIONAL, PROPORTIONALINTEGRAL, PROPORTIONALINTEGRALDERIVATIVE, TIMEDTWOPOSITION, TWOPOSITION, USERDEFINED, NOTDEFINED };
		public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			ParamIfcControllerType pType = new ParamIfcControllerType();
			ggGHBasic.AddNamedValues(pType, Enum.GetNames(typeof(ControllerTypeEnum)));
			// The persistent NOTDEFINED value gives the required first input a value even when
			// nothing is wired to it.
			pType.PersistentData.Append(new GH_Integer((int)ggCreateIFCControllerType.ControllerTypeEnum.NOTDEFINED));
			pManager.AddParameter(pType, "PredefinedType", "Type", "Pre-defined type of Controller type", GH_ParamAccess.item);
			pManager.AddGenericParameter("RepresentationMap", "Map", "Representation map representing ", GH_ParamAccess.item);
			pManager.AddGenericParameter("Material", "Material", "Material", GH_ParamAccess.item);
			pManager.AddTextParameter("GlobalId", "GUID", "Userdefined GlobalId of type.", GH_ParamAccess.item, "");
			pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
			pManager.AddTextParameter("Description", "D", "Userdefined description of type.", GH_ParamAccess.item, "");
			pManager.AddTextParameter("Tag", "Type", "Tag", GH_ParamAccess.item, "");
			pManager.AddTextParameter("ElementType", "Type", "Userdefined ElementType typically denoting a category.", GH_ParamAccess.item, "");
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
			IfcControllerTypeEnum predefinedType = IfcControllerTypeEnum.NOTDEFINED;
			ControllerTypeEnum ptype = ControllerTypeEnum.NOTDEFINED;
			if (!DA.GetData(0, ref i))
				return;
			try
			{ 
				// Mapping goes through the name, so only the names must match
				// IfcControllerTypeEnum, not the numbering; for example 2 selects
				// PROPORTIONALINTEGRAL.
				ptype = (ControllerTypeEnum)i;
				Enum.TryParse(ptype.ToString(), out predefinedType);
			}
			catch(Exception ) { }
			GH_IFCRepresentationMap grm = null;
			if(!DA.GetData(1, ref grm))
				return;
			GH_IFCMaterial ghmat=null;
			IfcMaterial mat =null;
			if (DA.GetData(2, ref ghmat))
				mat = (IfcMaterial)ghmat.Value;
			string guidin = "";
			string name = "";
			string description = "";
			string tag = "";
			string elementType = "";
			// Optional text inputs keep their empty-string initial values when GetData finds
			// nothing.
			DA.GetData(3, ref guidin);
			if (!DA.GetData(4, ref name))
				return;
			DA.GetData(5, ref description);
			DA.GetData(6, ref tag);
			DA.GetData(7, ref elementType);
			
			// The creation priority is read from the shared belvaFenPriority instance at solve
			// time.
			IfcControllerType ct = new IfcControllerType(belvaFenPriority.Instance.Database, name, predefinedType) { Guid = getGuid(guidin), Description = description, Tag = tag, ElementType = elementType };
			ct.SetMaterial(mat);
			// Input 1 was checked above, so this runs only when a representation map was supplied;
			// its Value is cast to IfcRepresentationMap.
			ct.RepresentationMaps.Add((IfcRepresentationMap)grm.Value);
			GH_IFCTypeProduct ty = new GH_IFCTypeProduct(ct);
			setData(ct);
			DA.SetData(0, ty);
		}
		/// <summary>
		/// Grasshopper uses this fixed GUID to find the component when a saved definition is
		/// reopened, so it must not change.
		/// </summary>
		public override Guid ComponentGuid { get { return new Guid("70F50E20-E1F7-4A94-BA85-CC458926907E"); } }
		protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vfk; } }
	}
	public class ParamIfcControllerType : ggEnumParam<ggCreateIFCControllerType.ControllerTypeEnum>
	{
		public ParamIfcControllerType() : base()
		{ }
		public override Guid ComponentGuid { get { return new Guid("0588cd56-ea33-41ec-9b74-887a54042d9b"); } }
	}
}
