/*
 * Builds one load-case parameter object from optional text fields and a self-weight coefficient
 * vector, and defines two Grasshopper parameter types for IFC action enumerations. The component
 * reads title, identifier, name, description and the vector, falling back to empty strings and the
 * zero vector. It passes them in that order to the LoadCaseParams constructor and wraps the result
 * for output.
 */
using System;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggLoadCaseParams : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the ggLoadCaseParams class.
        /// </summary>
		public ggLoadCaseParams()
            : base(Lab.Prefix + "LCParams", "LCParams", "LCParams", Lab.Category, Lab.SubCategoryPrefix + "Structure")
        {
        }
		public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }

        public override void ClearData()
        {
            base.ClearData();
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
			pManager.AddTextParameter("Title", "Title", "Title", GH_ParamAccess.item, "");
			pManager.AddTextParameter("Identifier", "Identifier", "Identifier", GH_ParamAccess.item, "");
			pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item, "");
			pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item, "");
			pManager.AddVectorParameter("Self Weight Coefficients", "S.Weight", "Self Weight Coefficients", GH_ParamAccess.item, new Vector3d(0, 0, 0));
			// All five inputs are optional and each has a default, so the component emits a
			// parameter object even when nothing is connected.
			pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
		}
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
			pManager.AddGenericParameter("LoadCaseParams", "LCParams", "LoadCaseParams", GH_ParamAccess.item);
		}

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
			// Each wrapper starts with an empty string, so a read that yields nothing still leaves
			// an empty string in Value.
			GH_String title = new GH_String("");
			GH_String id = new GH_String("");
			GH_String name = new GH_String("");
			GH_String description = new GH_String("");
			bool b = DA.GetData(0, ref title);
			b = DA.GetData(1, ref id);
			DA.GetData(2, ref name);
			DA.GetData(3, ref description);
			// The zero vector is the fallback for the coefficients and matches the registered
			// default.
			GH_Vector selfWeightCoefficients = new GH_Vector(new Vector3d(0,0,0));
			DA.GetData(4, ref selfWeightCoefficients);

			// Argument order must match the LoadCaseParams constructor: title, identifier, name,
			// description, then the coefficient vector.
			DA.SetData(0, new GH_IFCLoadCaseParams(new LoadCaseParams(title.Value, id.Value, name.Value, description.Value, selfWeightCoefficients.Value)));
		}
        /// <summary>
        /// Grasshopper identifies the component by this GUID in saved definitions, so changing it
        /// breaks files that reference it.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("1b7eb04b-8968-45c9-9821-bc4cabc357cc"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.IfcLoadCaseParams; } }
	} // Class

	/// <summary>
	/// Enum-backed parameter for IfcActionSourceTypeEnum; ggEnumParam supplies its behaviour and
	/// only the GUID is set here.
	/// </summary>
	public class ParamIfcActionSourceTypeEnum : ggEnumParam<IfcActionSourceTypeEnum> 
	{
		public ParamIfcActionSourceTypeEnum()
			: base()
		{
		}

		public override Guid ComponentGuid { get { return new Guid("{5D46E205-9417-4F21-BA0B-85A3212691FD}"); } }
	}
	/// <summary>
	/// Same pattern for IfcActionTypeEnum, with its own fixed GUID.
	/// </summary>
	public class ParamIfcActionTypeEnum : ggEnumParam<IfcActionTypeEnum> 
	{
		public ParamIfcActionTypeEnum()
			: base()
		{
		}

		public override Guid ComponentGuid { get { return new Guid("{5F23A212-46A0-40F6-9C53-470FFD2C16E3}"); } }
	}
} // Namespace
