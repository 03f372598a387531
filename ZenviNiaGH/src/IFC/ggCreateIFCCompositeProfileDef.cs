using ZenviNia.Ifc;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ZenviNia.GH.IFC
{
	/// <summary>
	/// Component to define composite profile from multiple IfcProfiles.
	/// </summary>
	public class ggCreateIFCCompositeProfileDef : ggGHComp
	{

		/// <summary>
		/// Returns the unique ID for this object.
		/// </summary>
		public override Guid ComponentGuid
		{
			get
			{
				return new Guid("767e7659-8b02-4137-8091-4e9eec75c2ec");
			}
		}

		/// <summary>
		/// Returns the icon displayed in the graphical user interface for this component.
		/// </summary>
		protected override Bitmap Icon
		{
			get
			{
				return Properties.Resources.vgj;
			}
		}
		public override GH_Exposure Exposure
		{
			get
			{
				return GH_Exposure.quarternary;
			}
		}

		/// <summary>
		/// Initializes an IfcCompositeProfile input node instance.
		/// </summary>
		public ggCreateIFCCompositeProfileDef()
		  : base(string.Concat(Global_Proc.IfcPrefix, "Composite Profile Def"), "CompositeProfileDef",
			  "Create IfcCompositeProfileDef",
			  Global_Proc.ProductName,
			  string.Concat(Global_Proc.SubSectionPrefix, "Profile"))
		{
		}

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			int index = pManager.AddTextParameter("Name", "Name", "Optional Name of this section [if Nothing is supplied Name is used]", GH_ParamAccess.item);

			pManager.AddGenericParameter("Profiles", "Profiles", "IfcProfileDef objects", GH_ParamAccess.list);

			pManager.AddTextParameter("Label", "L", "Label", GH_ParamAccess.item, "");
		}

		/// <summary>
		/// Registers all the output parameters for this component.
		/// </summary>
		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddGeometryParameter("CompositeProfileDef", "CPD", "These are the CompositeProfiles that make up this composite", GH_ParamAccess.item);
		}

		/// <summary>
		/// This is the method that actually does the work.
		/// </summary>
		/// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			base.SolveInstance(DA);

			List<GH_IFCProfileDef> profiles = new List<GH_IFCProfileDef>();
			GH_String name = null;
			GH_String label = new GH_String("");
			// Name is required here even though the description calls it optional. Without it
			// nothing is output.
			if (!DA.GetData(0, ref name))
				return;

			if (!DA.GetDataList(1, profiles))
				return;

			// Label is optional. If it is not supplied, the empty default stays.
			DA.GetData(2, ref label);

			// Every input must wrap an IfcProfileDef. The cast throws on any other value.
			IfcCompositeProfileDef comp = new IfcCompositeProfileDef(name.Value, profiles.ConvertAll(m => (IfcProfileDef)m.Value)) { Label = label.Value };
			DA.SetData(0, new GH_IFCProfileDef(comp));
			setData(comp);
		}
	}
}
