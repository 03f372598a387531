/*
 * Creates a named IFC door type, registers it as declared in the database context, and emits it
 * wrapped as GH_RvtDoorType together with the overall width and height. The dimensions are not
 * passed to the IfcDoorType constructor; they travel only in the wrapper.
 */
using System;
using System.Drawing;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Eto.Forms;
using ZenviNia.Ifc;

namespace ZenviNia.GH.Revit
{
	public class ggCreateRevitDoorType : ggGuidCompIFC
	{
		public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
		public override Guid ComponentGuid { get { return new Guid("2AFF2838-4949-45C0-96DA-40CFB8C9C57F"); } }
		
		public ggCreateRevitDoorType() : base(ggHIFCAssembly.SubCategoryRevit, "Type", "DT", ggRevitSettings.SubCategoryRevitDoor, "")
		{ }

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddTextParameter("Name", "N", "Type Name", GH_ParamAccess.item);
			pManager.AddNumberParameter("OverallHeight", "H", "", GH_ParamAccess.item);
			pManager.AddNumberParameter("OverallWidth", "W", "", GH_ParamAccess.item);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("Type", "T", "Revit Content Type", GH_ParamAccess.item);
		}
		
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			try
			{
				base.SolveInstance(DA);
				string name = "";
				if(DA.GetData<string>(0, ref name))
				{
					// An empty name clears the output and raises a warning instead of creating an
					// unnamed type.
					if(string.IsNullOrEmpty(name))
					{
						DA.SetData(0, null);
						AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Name not set");
						return;
					}
					
					double w = 0, h = 0;
					// Height is read from input 1 and width from input 2, but the wrapper receives
					// width before height. Each value stays 0 when its input is unset.
					DA.GetData<double>(1, ref h); DA.GetData<double>(2, ref w); 
					ZenviNia.Ifc.IfcDoorType type = new ZenviNia.Ifc.IfcDoorType(belvaFenPriority.Instance.Database, name, IfcDoorTypeEnum.NOTDEFINED, IfcDoorTypeOperationEnum.NOTDEFINED, null, null) { Guid = getGuid("")};
					// The type is added to the declared set of the database context before it is
					// emitted.
					belvaFenPriority.Instance.Database.Context.AddDeclared(type);
					DA.SetData(0, new GH_RvtDoorType(type, w, h));
					setData(type);
					return;
				}
				// Reached when no name arrives at all, in which case the output is set to null.
				DA.SetData(0, null);
			}
			catch(Exception e)
			{
				// On any exception the output is also set to null, and the error is reported with
				// its stack trace.
				DA.SetData(0, null);
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Problem creating IfcDoorType\n" + e.Message + "\n" + e.StackTrace);
			}
		}
		protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.DCT;
            }
        }
	}
}
