using System;
using System.Collections.Generic;
using System.Drawing;
using ZenviNia.Ifc;
using Grasshopper.Kernel;

namespace ZenviNia.GH.IFC
{
	/// <summary>
	/// Grasshopper component for defining surface type structural member parameters
	/// </summary>
	public class ggCreateSurfaceMembParameters : ggGHComp
	{
		/// <summary>Enumeration of StructuralSurfaceMemberType</summary>
		public enum StructuralSurfaceMemberTypeEnum : int
		{
			BENDING_ELEMENT = 0,
			MEMBRANE_ELEMENT = 1,
			SHELL = 2,
			USERDEFINED = 3,
			NOTDEFINED = 4
		}

		/// <summary>ggCreateSurfaceMembParameters Constructor</summary>
		public ggCreateSurfaceMembParameters() : base(ggGHStrings.NamePrefix + "Parameters.SurfaceMemb", "SurfaceMembParams", "Parameters to define IfcStructuralSurfaceMember", ggGHStrings.Category, ggGHStrings.SubcategoryPrefix + TABNAMECONSTRUCT) { }

		/// <summary>
		/// Gets the exposure.
		/// </summary>
		public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

		/// <summary>
		/// Clears the data.
		/// </summary>
		public override void ClearData()
		{
			base.ClearData();
		}

		/// <summary>
		/// Registers the input parameters.
		/// </summary>
		/// <param name="pManager">The p manager.</param>
		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			string[] names = Enum.GetNames(typeof(StructuralSurfaceMemberTypeEnum));
			// Default 2 selects SHELL in the enumeration above, so the integer values must stay in
			// step with the enum order.
			int i = pManager.AddIntegerParameter("Type", "T", "Type is one of " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 2);
			Grasshopper.Kernel.Parameters.Param_Integer i0 = pManager[i] as Grasshopper.Kernel.Parameters.Param_Integer;
			ggGHBasic.AddNamedValues(i0, names);
			pManager.AddGenericParameter("BoundaryCondition", "BC", "BoundaryCondition", GH_ParamAccess.list);
			pManager.AddBooleanParameter("IsExternal", "Xt", "If True this represents the entire element", GH_ParamAccess.item, true);
			pManager.AddIntegerParameter("Dimensions", "#D", "Dimensions", GH_ParamAccess.item, 1);
			int analytical = pManager.AddGenericParameter("Analytical", "A", "Analytical Model - stored in context of model don't move to separate branch", GH_ParamAccess.item);
			// Only BoundaryCondition and Analytical are optional; Type, IsExternal and Dimensions
			// have defaults instead.
			pManager[1].Optional = pManager[4].Optional = true;
		}

		/// <summary>
		/// Registers the output parameters.
		/// </summary>
		/// <param name="pManager">The p manager.</param>
		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("Open Structures Parameters", "OSparam", "Open Structures Parameters", GH_ParamAccess.item);
		}

		/// <summary>
		/// This is the method that actually does the work.
		/// </summary>
		/// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			// SHELL is the fallback if the cast or name lookup below fails.
			StructuralSurfaceMemberTypeEnum smEnum = StructuralSurfaceMemberTypeEnum.SHELL;
			int iParamTypeEnum = 0;
			DA.GetData(0, ref iParamTypeEnum);
			IfcStructuralSurfaceMemberTypeEnum type = IfcStructuralSurfaceMemberTypeEnum.SHELL;
			try
			{
				smEnum = (StructuralSurfaceMemberTypeEnum)iParamTypeEnum;
				// Mapping goes by name, so each local enum member must match an
				// IfcStructuralSurfaceMemberTypeEnum name; an integer outside 0 to 4 casts to a
				// number string, TryParse fails and type becomes the default value of that enum.
				Enum.TryParse<IfcStructuralSurfaceMemberTypeEnum>(smEnum.ToString(), out type);
			}
			catch (Exception)
			{ }
			bool isExternal = true;
			// No output is produced unless IsExternal yields a value.
			if (DA.GetData(2, ref isExternal))
			{
				int dimension = 1;
				DA.GetData(3, ref dimension);
				List<GH_IFCEntity> conditions = new List<GH_IFCEntity>();
				DA.GetDataList(1, conditions);
				// The Analytical input is registered but not read; no face condition is passed (null).
				DA.SetData(0, new GH_IFCSurfaceMembParams(new StructuralSurfaceMemberParams(type, isExternal, conditions.ConvertAll(c => new StructuralSurfaceMemberEdgeParams(c.Value as IfcBoundaryCondition, null, 0, null)), dimension, null)));
			}
		}

		/// <summary>
		/// Gets the unique ID for this component. Do not change this ID after release.
		/// </summary>
		public override Guid ComponentGuid { get { return new Guid("8EA38017-0EA4-4ECB-8086-4955EB10C2A6"); } }

		/// <summary>
		/// Icons
		/// </summary>
		protected override System.Drawing.Bitmap Icon
		{
			get
			{
				return Properties.Resources.DefineSurfaceMemb;
			}
		}
	}
}
