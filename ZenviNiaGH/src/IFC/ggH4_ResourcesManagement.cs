/*
 * Grasshopper components that each take one IFC object wrapper on input 0 and unpack its
 * attributes into output parameters. They cover a work control, any profile definition, an I-shape
 * profile, an open cross profile and a product definition shape. Each derives from
 * prireVikImportComponent and is hidden by default. Each SolveInstance calls the base first, reads
 * the single input item and casts its wrapped value to the expected IFC type, then stops when the
 * cast yields null. Optional attributes are written only when present, so those outputs stay empty
 * instead of carrying placeholder values, and output indices must follow the registration order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using ZenviNia.STEP;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Unpacks an IfcWorkControl into eleven outputs: identification, controlled objects, creators,
    /// purpose, timing values and the control type.
    /// </summary>
    public class prireVikWorkControl : prireVikImportComponent
	{
		/// <summary>
		/// Hidden = true turns off the component's preview by default, and the secondary exposure
		/// places it in the second group of its ribbon panel.
		/// </summary>
		public prireVikWorkControl() : base("prireVikWorkControl", "prireVikWorkControl", "GET prireVikWorkControl", ggHIfc.CAT1, ggHIfc.CAT2)    {  Hidden = true;  }
		public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }	
		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter("prireVikWorkControl", "prireVikWorkControl", "prireVikWorkControl", GH_ParamAccess.item );
		}
		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			// Outputs are addressed by position in SolveInstance, so indices 0 to 10 follow
			// exactly this order of registration; inserting a parameter here shifts every later
			// index.
			pManager.AddTextParameter("Identification", "ID", "Identification", GH_ParamAccess.item);
			pManager.AddGenericParameter("Controls", "IC", "Controls", GH_ParamAccess.list);
			pManager.AddTimeParameter("CreationDate", "Date", "CreationDate", GH_ParamAccess.item);
			pManager.AddGenericParameter("Creators", "IC", "Creators", GH_ParamAccess.list);
			pManager.AddTextParameter("Purpose", "Purpose", "Purpose", GH_ParamAccess.item);
			pManager.AddTextParameter("Duration", "Date", "Duration", GH_ParamAccess.item);
			pManager.AddTextParameter("TotalFloat", "Float", "TotalFloat", GH_ParamAccess.item);
			pManager.AddTimeParameter("StartTime", "Start", "StartTime", GH_ParamAccess.item);
			pManager.AddTimeParameter("FinishTime", "Float", "FinishTime", GH_ParamAccess.item);
			pManager.AddTextParameter("WorkControlType", "Type", "WorkControlType", GH_ParamAccess.item);
			pManager.AddTextParameter("UserDefinedControlType", "Custom", "UserDefinedControlType", GH_ParamAccess.item);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			base.SolveInstance(DA);
			GH_IFCWorkControl gh = null;
			// GetData returns false when the input is empty or cannot be converted, and every
			// output is then left empty.
			if(DA.GetData(0, ref gh))
			{
				// A wrapper whose value is not an IfcWorkControl gives null, and the component
				// returns without writing any output or message.
				IfcWorkControl wc = (gh as GH_IFCWorkControl).Value as IfcWorkControl;
				if (wc == null)
					return;
				DA.SetData(0, wc.Identification);
				// Flattens two levels: every control relationship contributes all of its related
				// objects, so relations holding 3 and 2 objects produce one list of 5 converted
				// items.
				DA.SetDataList(1, from x in wc.Controls from y in x.RelatedObjects select GH_IFCObjectDefinition.Convert(y));
				// DateTime.MinValue is the result that marks a missing date, so the creation date
				// is written only when the conversion gives a real value.
				if (IfcDateTime.ToDateTime(wc.mCreationDate) != System.DateTime.MinValue)
					DA.SetData(2, new GH_Time(IfcDateTime.ToDateTime(wc.mCreationDate)));
				// Each creator is wrapped separately, so the list has one item per person.
				DA.SetDataList(3, from x in wc.Creators select new GH_IFCPerson(x));
				DA.SetData(4, wc.Purpose);
				// Duration and total float are null, the user-defined type ggUtils.UNSET, when "not
				// given"; only real values reach the outputs.
				if (wc.mDuration != null)
					DA.SetData(5, wc.mDuration.ValueString);
				if (wc.mTotalFloat != null)
					DA.SetData(6, wc.mTotalFloat.ValueString);
				// Start and finish times use the same MinValue test as the creation date, so each
				// of them can be empty independently.
				if (IfcDateTime.ToDateTime(wc.mStartTime) != System.DateTime.MinValue)
					DA.SetData(7, new GH_Time(IfcDateTime.ToDateTime(wc.mStartTime)));
				if (IfcDateTime.ToDateTime(wc.mFinishTime) != System.DateTime.MinValue)
					DA.SetData(8, new GH_Time(IfcDateTime.ToDateTime(wc.mFinishTime)));
				// NOTDEFINED is treated as no type and leaves the output empty; any other value is
				// written as its enum name.
				if (wc.mWorkControlType != IfcWorkControlTypeEnum.NOTDEFINED)
					DA.SetData(9, wc.mWorkControlType.ToString());
				if (wc.mUserDefinedControlType != ggUtils.UNSET)
					DA.SetData(10, wc.mUserDefinedControlType);
			}
		}
		public override Guid ComponentGuid { get { return new Guid("ee2b814a-853a-49b2-9f2c-b90b959b64eb"); } }
		protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgg; } }
	}
	/// <summary>
	/// Reads any IfcProfileDef subtype and outputs its name, an area flag and a planar surface
	/// built from its curves.
	/// </summary>
	public class prireVikProfileDef : prireVikImportComponent
	{
		public prireVikProfileDef() : base("prireVikProfileDef", "prireVikProfileDef", "GET prireVikProfileDef", ggHIfc.CAT1, ggHIfc.CAT2) { Hidden = true; }
		public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			pManager.AddGeometryParameter("prireVikProfileDef", "prireVikProfileDef", "prireVikProfileDef", GH_ParamAccess.item );
		}
		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddTextParameter("Name", "N", "ProfileDef name", GH_ParamAccess.item);
			pManager.AddBooleanParameter("Area", "A", "Indicating IfcProfileType is area", GH_ParamAccess.item);
			pManager.AddBrepParameter("Profile", "P", "Profile", GH_ParamAccess.item);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			base.SolveInstance(DA);
			GH_IFCProfileDef gh = null;
			if(DA.GetData(0, ref gh))
			{
				IfcProfileDef profile = (IfcProfileDef)gh.Value;
				if (profile == null)
					return;
				DA.SetData(0, profile.ProfileName);
				// True only for an AREA profile; any other profile type gives false.
				DA.SetData(1, profile.mProfileType == IfcProfileTypeEnum.AREA);
				Rhino.Geometry.Brep brep = null;
				// The profile's curves are generated with options built from the profile's own
				// database.
				List<Rhino.Geometry.Curve> edges = profile.GetCurves(new IfcRepresentationItem.GeometryGenerateOptions(profile.Database), null);
				if (edges != null && edges.Count > 0)
				{
					// CreatePlanarBreps turns closed planar curves into faces, and only the first
					// result is kept. When no curves or no breps come back, brep stays null.
					Rhino.Geometry.Brep[] breps = Rhino.Geometry.Brep.CreatePlanarBreps(edges);
					if (breps != null && breps.Length > 0)
						brep = breps[0];
				}
				// The output is written even when brep is null, so the wrapper can hold no
				// geometry.
				DA.SetData(2, new Grasshopper.Kernel.Types.GH_Brep(brep));
			}
		}
		public override Guid ComponentGuid { get { return new Guid("65172781-5dfe-4cb8-a1f2-3a37c018ce15"); } }
		protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgj; } }
	}
	/// <summary>
	/// Reads the dimensions of an IfcIShapeProfileDef and reports an error for every other profile
	/// type.
	/// </summary>
	public class ggIFCIProfileDef : prireVikImportComponent
	{
		public ggIFCIProfileDef() : base("ggIFCIProfileDef", "ggIFCIProfileDef", "GET ggIFCIProfileDef", ggHIfc.CAT1, ggHIfc.CAT2) { Hidden = true; }
		public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			pManager.AddGeometryParameter("ggIFCIProfileDef", "ggIFCIProfileDef", "ggIFCIProfileDef", GH_ParamAccess.item );
		}
		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddTextParameter("Name", "N", "ProfileDef name", GH_ParamAccess.item);
			pManager.AddBooleanParameter("Area", "A", "Indicating IfcProfileType is area", GH_ParamAccess.item);
			pManager.AddGeometryParameter("Position", "P", "Position of shape, Plane for IfcUShapeProfileDef and Rectangle3d for IfcLShapeProfileDef", GH_ParamAccess.item);
			pManager.AddNumberParameter("Overall Width", "W", "Overall Width", GH_ParamAccess.item);
			pManager.AddNumberParameter("Overall Depth", "D", "Overall Depth", GH_ParamAccess.item);
			pManager.AddNumberParameter("Web Thickness", "W", "Web Thickness", GH_ParamAccess.item);
			pManager.AddNumberParameter("Flange Thickness", "FT", "Flange Thickness", GH_ParamAccess.item);
			pManager.AddNumberParameter("Fillet Radius", "FR", "Fillet Radius", GH_ParamAccess.item);
			pManager.AddNumberParameter("Flange Edge Radius", "FER", "Flange Edge Radius", GH_ParamAccess.item);
			pManager.AddNumberParameter("Flange Slope", "FS", "Slope of flanges", GH_ParamAccess.item);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			base.SolveInstance(DA);
			GH_IFCProfileDef gh = null;
			if(DA.GetData(0, ref gh))
			{
				// The soft cast lets other profile types reach the error message below rather than
				// throwing.
				IfcIShapeProfileDef ipro = gh.Value as IfcIShapeProfileDef;
				if (ipro == null)
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Only works with IFcIShapeProfileDef. Use prireVikProfileDef for any other type.");
					return;
				}
				DA.SetData(0, ipro.ProfileName);
				DA.SetData(1, ipro.mProfileType == IfcProfileTypeEnum.AREA);
				// The placement is written only when the profile has one, and it is wrapped as a
				// 2D axis placement.
				if (ipro.Position != null)
					DA.SetData(2, new GH_IFCAxis2Placement2D(ipro.mPosition));
				// Overall width, overall depth, web thickness and flange thickness are written
				// without a check.
				DA.SetData(3, ipro.OverallWidth);
				DA.SetData(4, ipro.OverallDepth);
				DA.SetData(5, ipro.WebThickness);
				DA.SetData(6, ipro.FlangeThickness);
				// Fillet radius, flange edge radius and flange slope are NaN when absent, and each
				// such output is then left empty.
				if (!double.IsNaN(ipro.FilletRadius))
					DA.SetData(7, ipro.FilletRadius);
				if (!double.IsNaN(ipro.FlangeEdgeRadius))
					DA.SetData(8, ipro.FlangeEdgeRadius);
				if (!double.IsNaN(ipro.FlangeSlope))
					DA.SetData(9, ipro.FlangeSlope);
			}
		}
		public override Guid ComponentGuid { get { return new Guid("c08a77d3-3fc8-4ab2-b9ec-7d68cf40df56"); } }
		protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgj; } }
	}
	/// <summary>
	/// Reads an IfcOpenCrossProfileDef and lists its widths, slopes, tags and the resulting profile
	/// points.
	/// </summary>
	public class prireVikOpenCrossProfileDef : prireVikImportComponent
	{
		/// <summary>
		/// The display name differs from the class name, so a search in Grasshopper finds it as
		/// IFCOpenCrossProfileDef.
		/// </summary>
		public prireVikOpenCrossProfileDef() : base("IFCOpenCrossProfileDef", "IFCOpenCrossProfileDef", "GET IFCOpenCrossProfileDef", ggHIfc.CAT1, ggHIfc.CAT2) { Hidden = true; }
		public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			pManager.AddGeometryParameter("IFCOpenCrossProfileDef", "IFCOpenCrossProfileDef", "IFCOpenCrossProfileDef", GH_ParamAccess.item );
		}
		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddTextParameter("Name", "N", "ProfileDef name", GH_ParamAccess.item);
			pManager.AddBooleanParameter("Area", "A", "Indicating IfcProfileType is area", GH_ParamAccess.item);
			pManager.AddBooleanParameter("Horizontal Widths", "B", "Indicating widths are horizontal or if slope is used to angle lines", GH_ParamAccess.item);
			pManager.AddNumberParameter("Widths", "W", "Widths", GH_ParamAccess.list);
			pManager.AddNumberParameter("Slopes", "S", "Slopes", GH_ParamAccess.list);
			pManager.AddTextParameter("Tags", "T", "Tags", GH_ParamAccess.list);
			pManager.AddPointParameter("Points", "P", "Points", GH_ParamAccess.list);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			base.SolveInstance(DA);
			GH_IFCOpenCrossProfileDef gh = null;
			if(DA.GetData(0, ref gh))
			{
				// Any other profile type gives null and produces an error that points to the
				// general profile component.
				IfcOpenCrossProfileDef ipro = gh.Value as IfcOpenCrossProfileDef;
				if (ipro == null)
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Only works with IFcOpenCrossProfileDef. Use prireVikProfileDef for any other type.");
					return;
				}
				DA.SetData(0, ipro.ProfileName);
				DA.SetData(1, ipro.mProfileType == IfcProfileTypeEnum.AREA);
				// The flag is copied as stored: true means widths are measured horizontally, false
				// means the slopes angle the lines.
				DA.SetData(2, ipro.HorizontalWidths);
				DA.SetDataList(3, ipro.Widths);
				DA.SetDataList(4, ipro.Slopes);
				DA.SetDataList(5, ipro.Tags);
				// ProfilePoints yields 2D points, and each is lifted to a Point3d at Z = 0, so a
				// point (2, 1) becomes (2, 1, 0) in the world XY plane.
				DA.SetDataList(6, (from x in ipro.ProfilePoints() select new Rhino.Geometry.Point3d(x.X, x.Y, 0)));
			}
		}
		public override Guid ComponentGuid { get { return new Guid("1347961b-1a86-428e-89c1-d1d20a6ecab1"); } }
		protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgj; } }
	}

	/// <summary>
	/// Unpacks an IfcProductDefinitionShape into its name, description, shape models, the products
	/// that use it and its shape aspects.
	/// </summary>
	public class prireVikProductRepresentation : prireVikImportComponent
	{
		/// <summary>
		/// The tertiary exposure places this component in the third group of the ribbon panel.
		/// </summary>
		public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
		public prireVikProductRepresentation() : base("prireVikProductRepresentation", "prireVikProductRepresentation", "GET prireVikProductRepresentation", ggHIfc.CAT1, ggHIfc.CAT2)    {  Hidden = true;  }
		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			pManager.AddGeometryParameter("prireVikProductRepresentation", "prireVikProductRepresentation", "prireVikProductRepresentation", GH_ParamAccess.item );
		}
		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddTextParameter("Name", "Name", "Name of Product Representation", GH_ParamAccess.item);
			pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
			pManager.AddGeometryParameter("Representations", "Representations", "Representation of Product", GH_ParamAccess.list);
			pManager.AddGenericParameter("ShapeOfProduct", "Product", "Product", GH_ParamAccess.list);
			// HideParameter(3) turns off preview for ShapeOfProduct and must follow that
			// parameter's registration, since index 3 exists only after the fourth Add.
			pManager.HideParameter(3);
			pManager.AddGeometryParameter("Aspects", "Representations", "Aspects", GH_ParamAccess.list);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			base.SolveInstance(DA);
			GH_IFCProductDefinitionShape gh = null;
			if(DA.GetData(0, ref gh))
			{
				IfcProductDefinitionShape pds = (gh as GH_IFCProductDefinitionShape).Value as IfcProductDefinitionShape;
				if (pds == null)
					return;
				DA.SetData(0, pds.Name);
				DA.SetData(1, pds.Description);
				LIST<IfcShapeModel> representations = pds.Representations;
				// An empty or null representation list leaves the Representations output empty,
				// and each shape model is otherwise wrapped on its own.
				if (representations != null && representations.Count > 0)
					DA.SetDataList(2, from x in representations select new GH_IFCShapeModel(x));
				IfcProductDefinitionShape ipds = pds;
				// Each product using this shape is cast to BaseClassIfc and handed to
				// GH_IFCEntity.Convert, which picks the wrapper for it.
				DA.SetDataList(3, from x in ipds.ShapeOfProduct select GH_IFCEntity.Convert((BaseClassIfc)x));
				// Every shape aspect is wrapped in GH_IFCGEntity, and the list is written even
				// when it has no items.
				DA.SetDataList(4, from x in ipds.HasShapeAspects select new GH_IFCGEntity( x));
				}
		}
		public override Guid ComponentGuid { get { return new Guid("03dee80f-9361-435d-badd-45b8c69f6da4"); } }
		protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgg; } }
	}
}
