/*
 * Defines Grasshopper components that build an IFC project or project library inside the single
 * database held by belvaFenPriority.Instance, then output the new entity wrapped for downstream
 * components. Each SolveInstance first stops with an error when that database already has a
 * context, then calls the base SolveInstance, reads inputs by index, builds the entity, passes it
 * to setData and finally sets output 0. The project component inherits from an abstract base. That
 * base's constructor makes sure the priority instance exists, and its createProject builds a unit
 * assignment from the supplied units, filling in missing length, area, volume and angle units.
 * Every component writes into that shared database, so file info, model view and tolerance set by
 * one solve stay on the database afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
	/// <summary>
	/// Builds an IfcProjectLibrary from text inputs plus a Units switch that chooses which
	/// IfcProjectLibrary constructor is used.
	/// </summary>
	public class ggCreateIFCProjectLibrary : ggGuidCompIFC
	{
		public ggCreateIFCProjectLibrary() : base("IFCCreateProjectLibrary", "PrjLib", "Create an IfcProjectLibrary object", ggAssemblyInfo.ggTabName, ggAssemblyInfo.prireVikSubCatName)
		{
			Hidden = true;
		}
		public override Grasshopper.Kernel.GH_Exposure Exposure
		{
			get { return Grasshopper.Kernel.GH_Exposure.secondary; }
		}
		protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
		{
			pManager.AddTextParameter("Guid", "Guid", "GlobalId of element as string.  If set to default or invalid then new GUID generated", Grasshopper.Kernel.GH_ParamAccess.item, "");
			pManager.AddTextParameter("Name", "Name", "Name of Project Library", Grasshopper.Kernel.GH_ParamAccess.item, "Project Library 1");
			pManager.AddTextParameter("Description", "Description", "Description of Project Library", Grasshopper.Kernel.GH_ParamAccess.item, "");
			pManager.AddTextParameter("Long name", "LN", "Long name of Project Library", Grasshopper.Kernel.GH_ParamAccess.item, "");
			pManager.AddTextParameter("Phase", "Phase", "Phase of Project Library", Grasshopper.Kernel.GH_ParamAccess.item, "");
			pManager.AddBooleanParameter("Units", "Units", "True will create IfcSIunits for Area, Volume, etc.  False will create IfcConversionBasedUnit for Area to match Length type ", Grasshopper.Kernel.GH_ParamAccess.item, true);
			// Name (index 1) and Units (index 5) stay required. Name still has a default, so
			// GetData on index 1 only fails when that input is emptied or given invalid data.
			pManager[0].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
		}
		protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddGeometryParameter("IfcProjectLibrary", "IfcPrjLib", "IfcProjectLibrary output", Grasshopper.Kernel.GH_ParamAccess.item);
		}
		protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
		{
			try
			{
				// The context check comes before base.SolveInstance, so when the shared database
				// already has a context, neither the base step nor any input read happens.
				IfcContext context = belvaFenPriority.Instance.Database.Context;
				if (context != null)
				{
					AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Project Library model do not use contexts");
					return;
				}
				base.SolveInstance(DA);

				string guid = "", name = "";
				string sDescr = "", sLongName = "", sPhase = "";
				// Without a name the solve ends with no output, and no project library is created
				// in the database.
				if (!DA.GetData(1, ref name))
					return;
				DA.GetData(0, ref guid);
				DA.GetData(2, ref sDescr);
				DA.GetData(3, ref sLongName);
				DA.GetData(4, ref sPhase);
				bool useUnits = true;
				DA.GetData(5, ref useUnits);
				IfcProjectLibrary prjLib;
				// With Units true, the length unit from the document settings is passed to the
				// constructor. With false, the constructor without a length argument is used. The
				// other properties are set identically in both branches.
				if (useUnits)
					prjLib = new IfcProjectLibrary(belvaFenPriority.Instance.Database, name, ggGHSettingsDocObject.EnsureSettings(this).vDev9Settings.myUnitsLength()) { Guid = getGuid(guid), Description = sDescr, LongName = sLongName, Phase = sPhase };
				else
					prjLib = new IfcProjectLibrary(belvaFenPriority.Instance.Database, name) { Guid = getGuid(guid), Description = sDescr, LongName = sLongName, Phase = sPhase };
				// The entity is handed to setData before being wrapped for output 0.
				setData(prjLib);
				DA.SetData(0, new GH_IFCProjectLibrary(prjLib));
			}
			catch (Exception ex)
			{
				// Any failure while building is reported as a component error with the message and
				// stack trace, and output 0 is left unset.
				AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, ex.Message + ex.StackTrace);
			}
		}

		public override Guid ComponentGuid
		{
			get { return new Guid("e5d58166-64d5-4c58-8148-ab3d62223a26"); }
		}
		protected override System.Drawing.Bitmap Icon
		{
			get
			{
				return ZenviNia.Properties.Resources.IcoPrjLib_24;
			}
		}
	}
	/// <summary>
	/// Same flow as the component above but with no Units input, so it always passes the length
	/// unit from the document settings. Its exposure is hidden, and it keeps its own ComponentGuid.
	/// </summary>
	public class ggCreateIFCProjectLibrary_OBSOLETE : ggGuidCompIFC
	{
		public ggCreateIFCProjectLibrary_OBSOLETE() : base("IFCCreateProjectLibrary", "PrjLib", "Create an IfcProjectLibrary object", ggAssemblyInfo.ggTabName, ggAssemblyInfo.prireVikSubCatName)
		{
			Hidden = true;
		}
		public override Grasshopper.Kernel.GH_Exposure Exposure
		{
			get { return Grasshopper.Kernel.GH_Exposure.hidden; }
		}
		protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
		{
			pManager.AddTextParameter("Guid", "Guid", "GlobalId of element as string.  If set to default or invalid then new GUID generated", Grasshopper.Kernel.GH_ParamAccess.item, "");
			pManager.AddTextParameter("Name", "Name", "Name of Project Library", Grasshopper.Kernel.GH_ParamAccess.item, "Project Library 1");
			pManager.AddTextParameter("Description", "Description", "Description of Project Library", Grasshopper.Kernel.GH_ParamAccess.item, "");
			pManager.AddTextParameter("Long name", "LN", "Long name of Project Library", Grasshopper.Kernel.GH_ParamAccess.item, "");
			pManager.AddTextParameter("Phase", "Phase", "Phase of Project Library", Grasshopper.Kernel.GH_ParamAccess.item, "");

			pManager[0].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
		}
		protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddGeometryParameter("IfcProjectLibrary", "IfcPrjLib", "IfcProjectLibrary output", Grasshopper.Kernel.GH_ParamAccess.item);
		}
		protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
		{
			try
			{
				IfcContext context = belvaFenPriority.Instance.Database.Context;
				if (context != null)
				{
					AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Project Library model do not use contexts");
					return;
				}
				base.SolveInstance(DA);

				string guid = "", name = "";
				string sDescr = "", sLongName = "", sPhase = "";
				if (!DA.GetData(1, ref name))
					return;
				DA.GetData(0, ref guid);
				DA.GetData(2, ref sDescr);
				DA.GetData(3, ref sLongName);
				DA.GetData(4, ref sPhase);
				IfcProjectLibrary prjLib = new IfcProjectLibrary(belvaFenPriority.Instance.Database, name, ggGHSettingsDocObject.EnsureSettings(this).vDev9Settings.myUnitsLength()) { Guid = getGuid(guid), Description = sDescr, LongName = sLongName, Phase = sPhase };
				setData(prjLib);
				DA.SetData(0, new GH_IFCProjectLibrary(prjLib));
			}
			catch (Exception ex)
			{
				AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, ex.Message + ex.StackTrace);
			}
		}

		public override Guid ComponentGuid
		{
			get { return new Guid("9b348142-5866-44cd-b3cc-630f132caf84"); }
		}
		protected override System.Drawing.Bitmap Icon
		{
			get
			{
				return ZenviNia.Properties.Resources.IcoPrjLib_24;
			}
		}
	}
	/// <summary>
	/// Shared base for project components. It guarantees the priority instance at construction and
	/// builds the project's unit assignment in createProject.
	/// </summary>
	public abstract class ggCreateIFCProjectAbstract : ggGuidComp
	{
		public ggCreateIFCProjectAbstract() : base("IFCCreateProject", "Project", "Create an IfcProject object", ggAssemblyInfo.ggTabName, ggAssemblyInfo.prireVikSubCatName)
		{
			Hidden = true;
            // Without the priority instance, every SolveInstance dereferences
            // belvaFenPriority.Instance and fails. So the Rhino plug-in is loaded first, from
            // the registered file or the .rhp next to this assembly, and then the priority load
            // runs.
            if (belvaFenPriority.Instance == null)
            {
                string errorMsg = "";
                Rhino.PlugIns.PlugInInfo pi = Rhino.PlugIns.PlugIn.GetPlugInInfo(AppConstants.ati);
                if (pi == null || !pi.IsLoaded)
                {
                    string fp = System.IO.Path.GetDirectoryName(GetType().Assembly.Location);
                    string rhPlugInPath = pi == null ? System.IO.Path.Combine(fp, ggBasic.ggRhinoName + ".rhp") : pi.FileName;
                    if (System.IO.File.Exists(rhPlugInPath))
                    {
                        Guid overridePlugInId;
                        Rhino.PlugIns.LoadPlugInResult pResult = Rhino.PlugIns.PlugIn.LoadPlugIn(rhPlugInPath, out overridePlugInId);
                        if (pResult == Rhino.PlugIns.LoadPlugInResult.ErrorUnknown)
                        {
                            // In this branch the constructor returns before the priority load
                            // below runs.
                            new GGRhinoUtil(null).init(ref errorMsg);
                            ggBasic.printMessage("GroposhellImporter loaded " + ggBasic.ggRhinoName + " " + ggBasic.ggVersion);
                            new ggLoader().Start();
                            return;
                        }
                        else
                            System.Reflection.Assembly.LoadFrom(rhPlugInPath);
                    }
                }
                // Reached when the plug-in was already loaded, when no plug-in file was found, or
                // after the assembly was loaded from that file.
                belvaFenPriority priority = new belvaFenPriority();
                priority.PriorityLoad();
            }
		}
		
		/// <summary>
		/// Returns a project carrying an explicit unit assignment when pUnits has entries. A null
		/// or empty list falls through to the constructor that takes only the length unit from the
		/// document settings.
		/// </summary>
		internal IfcProject createProject(DatabaseIfc project, string name, List<GH_IFCUnit> pUnits)
		{
			if (pUnits != null)
			{
				if (pUnits.Count > 0)
				{
					List<IfcUnit> loUnits = new List<IfcUnit>();
					IfcSIUnit lengthUnit = null, siArea = null, siVolume = null;
					IfcConversionBasedUnit convLength = null, convArea = null, convVolume = null;
					// OfType drops null entries from the list. Every unit that passes is kept in
					// loUnits, but only length, area and volume units are also tracked. If two
					// units share a type, the later one is tracked and both stay in the list.
					foreach (IfcUnit unit in pUnits.OfType<GH_IFCUnit>().Select(x => x.IfcUnit))
					{
						IfcSIUnit siUnit = unit as IfcSIUnit;
						if (siUnit != null)
						{
							if (siUnit.UnitType == IfcUnitEnum.LENGTHUNIT)
								lengthUnit = siUnit;
							else if (siUnit.UnitType == IfcUnitEnum.AREAUNIT)
								siArea = siUnit;
							else if (siUnit.UnitType == IfcUnitEnum.VOLUMEUNIT)
								siVolume = siUnit;
						}
						else
						{
							IfcConversionBasedUnit convUnit = unit as IfcConversionBasedUnit;
							if (convUnit != null)
							{
								if (convUnit.UnitType == IfcUnitEnum.LENGTHUNIT)
									convLength = convUnit;
								else if (convUnit.UnitType == IfcUnitEnum.AREAUNIT)
									convArea = convUnit;
								else if (convUnit.UnitType == IfcUnitEnum.VOLUMEUNIT)
									convVolume = convUnit;
							}
						}
						loUnits.Add(unit);
					}

					// With no length unit supplied, the settings length unit is inserted at the
					// front. convLength is set only if the factory returns a conversion-based
					// unit, so this choice steers the area and volume defaults below.
					if (lengthUnit == null && convLength == null)
					{
						IfcUnitAssignment.Length prjLength = ggGHSettingsDocObject.EnsureSettings(this).vDev9Settings.myUnitsLength();
						IfcUnit unit = project.Factory.LengthUnit(prjLength);
						loUnits.Insert(0, unit);
						convLength = unit as IfcConversionBasedUnit;
					}

					// The defaults follow the length kind. For example, a list holding only an SI
					// metre length unit leaves convLength null, so SIArea and SIVolume are added.
					// A conversion-based length instead adds square_foot and cubic_foot. A
					// supplied area or volume unit of either kind blocks its default.
					if (convLength != null)
					{
						if (convArea == null && siArea == null)
							loUnits.Add(project.Factory.ConversionUnit(IfcConversionBasedUnit.CommonUnitName.square_foot));
						if (convVolume == null && siVolume == null)
							loUnits.Add(project.Factory.ConversionUnit(IfcConversionBasedUnit.CommonUnitName.cubic_foot));
					}
					else
					{
						if (siArea == null && convArea == null)
							loUnits.Add(project.Factory.SIArea);
						if (siVolume == null && convVolume == null)
							loUnits.Add(project.Factory.SIVolume);
					}
					// An angle unit is appended only when the supplied list holds no plane-angle
					// unit, so a caller-supplied one is kept on its own.
					bool hasAngle = loUnits.OfType<IfcNamedUnit>().Any(x => x.UnitType == IfcUnitEnum.PLANEANGLEUNIT);
					// When no angle unit was supplied, the factory option picks the default: a
					// radian SI unit when AngleUnitsInRadians is set, otherwise a degree
					// conversion unit.
					if (!hasAngle && project.Factory.Options.AngleUnitsInRadians)
						loUnits.Add(new IfcSIUnit(project, IfcUnitEnum.PLANEANGLEUNIT, IfcSIPrefix.NONE, IfcSIUnitName.RADIAN));
					else if (!hasAngle)
						loUnits.Add(project.Factory.ConversionUnit(IfcConversionBasedUnit.CommonUnitName.degree));

					IfcUnitAssignment assignment = new IfcUnitAssignment(loUnits);
					// The assignment is set on UnitsInContext rather than passed to the
					// constructor, so the project gets exactly the list built above.
					return new IfcProject(project, name) { UnitsInContext = assignment };
				}
			}
			
			IfcUnitAssignment.Length lengthM = ggGHSettingsDocObject.EnsureSettings(this).vDev9Settings.myUnitsLength();
			return new IfcProject(project, name, lengthM);
		}
	}
	/// <summary>
	/// Project component whose indexed inputs feed the shared database, the unit assignment from
	/// createProject, an optional root context and a list of declared definitions.
	/// </summary>
	public class ggCreateIFCProject : ggCreateIFCProjectAbstract
	{
		public ggCreateIFCProject() : base()
		{ }
		public override Grasshopper.Kernel.GH_Exposure Exposure
		{
			get { return Grasshopper.Kernel.GH_Exposure.secondary; }
		}
		protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
		{
			pManager.AddTextParameter("Guid", "Guid", "GlobalId of element as string.  If set to default or invalid then new GUID generated", Grasshopper.Kernel.GH_ParamAccess.item, "");
			pManager.AddTextParameter("Name", "Name", "Name for project", Grasshopper.Kernel.GH_ParamAccess.item, "Building 1");
			pManager.AddTextParameter("Description", "Description", "Description of project", Grasshopper.Kernel.GH_ParamAccess.item, "");
			pManager.AddTextParameter("Object Type", "OT", "Object type of project", Grasshopper.Kernel.GH_ParamAccess.item, "");
			pManager.AddTextParameter("Long name", "LN", "Long name of project", Grasshopper.Kernel.GH_ParamAccess.item, "");
			pManager.AddTextParameter("Phase", "Phase", "Phase of project", Grasshopper.Kernel.GH_ParamAccess.item, "");
			string[] modelViewNames = Enum.GetNames(typeof(ModelView));
			// The integer is cast to the ModelView enum in SolveInstance, so its value must match
			// the enum's underlying numbering. AddNamedValues attaches the enum names to this
			// input.
			pManager.AddIntegerParameter("Model View", "View", "Model View selection scope of IFC Model (useful for settings import vs export): " + ggGHBasic.ListPaths(modelViewNames), Grasshopper.Kernel.GH_ParamAccess.item);
			ggGHBasic.AddNamedValues((pManager[6] as Param_Integer), modelViewNames);
			pManager.AddGenericParameter("RootObject", "RootObject", "Define context information and units for geometric representations", Grasshopper.Kernel.GH_ParamAccess.item);
			pManager.AddGenericParameter("Units", "Units", "IFC-compatible units to use", Grasshopper.Kernel.GH_ParamAccess.list);
			pManager.AddGenericParameter("Declared", "Description", "Geometric Representation Contexts", Grasshopper.Kernel.GH_ParamAccess.list);
			pManager.AddGenericParameter("File info", "Fi", "File information to output to top of IFC file", Grasshopper.Kernel.GH_ParamAccess.item);

			// Only Name (index 1) is required. Every other input, including units, root context,
			// declared items and file info, may be left empty.
			pManager[0].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = pManager[10].Optional = true;
		}
		protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddGeometryParameter("IfcProject", "IfcProject", "IfcProject output", Grasshopper.Kernel.GH_ParamAccess.item);
		}
		protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
		{
			try
			{
				IfcContext context = belvaFenPriority.Instance.Database.Context;
				if (context != null)
				{
					AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Project model do not use contexts");
					return;
				}
				base.SolveInstance(DA);

				DatabaseIfc project = belvaFenPriority.Instance.Database;
				FileInfoIFC info;
				GH_FileInfoIFC ghinfo = null;
				// File info is applied to the database factory before the name is read. A missing
				// name therefore still leaves these application, owner and serialization settings
				// on the shared database.
				if (DA.GetData(10, ref ghinfo))
				{
					info = ghinfo.Value;

					IfcApplication app = info.Application;
					if (app != null)
					{
						project.Factory.Application = app;
						project.Factory.ApplicationFullName = app.ApplicationFullName;
						project.Factory.ApplicationVersion = app.Version;
						// The existing owner history is updated too, so its owning application
						// matches the new factory application.
						if (project.Factory.mOwnerHistoryAdded != null)
							project.Factory.mOwnerHistoryAdded.OwningApplication = app;
					}
					IfcPersonAndOrganization poa = info.Organisation;
					if (poa != null)
					{
						project.Factory.mPersonAndOrganization = poa;
						project.Factory.Person = poa.ThePerson;
						project.Factory.Organization = poa.TheOrganization;
						// The existing owner history's owning user is updated the same way, so it
						// matches the new person and organisation.
						if (project.Factory.mOwnerHistoryAdded != null)
							project.Factory.mOwnerHistoryAdded.OwningUser = poa;
					}
					// An empty or null authorization leaves the database's current authorization
					// unchanged.
					if (!string.IsNullOrEmpty(info.authorization))
						project.Authorization = info.authorization;
					project.SerializationOptions.WriteHeaderComments = info.WriteComments;
					project.SerializationOptions.WriteFullFilePath = info.WriteFullPath;
				}

				string guid = "", name = "";
				string sDescr = "", sObjectType = "", sLongName = "", sPhase = "";
				// Without a name the solve ends here with no output. Any file info read above has
				// already been applied.
				if (!DA.GetData(1, ref name))
					return;
				DA.GetData(2, ref sDescr);
				DA.GetData(3, ref sObjectType);
				DA.GetData(4, ref sLongName);
				DA.GetData(5, ref sPhase);
				DA.GetData(0, ref guid);

				int view = 0;
				// The chosen view sets both ModelView and mRelease, which translateMV derives from
				// the view. Any exception thrown in this step is swallowed, so the project is
				// still built.
				if (DA.GetData(6, ref view))
				{
					try
					{
						ModelView mview = (ModelView)view;
						project.ModelView = mview;
						project.mRelease = DatabaseIfc.translateMV(mview);

					}
					catch { }
				}

				List<GH_IFCUnit> pUnits = new List<GH_IFCUnit>();
				// An empty or missing Units input leaves pUnits empty. createProject then uses the
				// settings length unit alone.
				DA.GetDataList(8, pUnits);

				IfcProject prj = createProject(project, name, pUnits);
				prj.Guid = getGuid(guid);
				prj.Description = sDescr;
				prj.LongName = sLongName;
				prj.Phase = sPhase;

				GH_IFCGeometricRepresentationContext prjContext = null;
				// A root context that is not a subcontext is added to the project's representation
				// contexts, and its precision becomes the database tolerance. A subcontext is
				// reported as an error but does not stop the project from being output.
				if (DA.GetData(7, ref prjContext))
				{
					IfcGeometricRepresentationContext ifcContext = (prjContext as GH_IFCGeometricRepresentationContext).Value as IfcGeometricRepresentationContext;
					if (ifcContext is IfcGeometricRepresentationSubContext)
						AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Root object cannot be a subcontext");
					else
					{
						prj.RepresentationContexts.Add(ifcContext);
						prj.Database.Tolerance = ifcContext.Precision;
					}
				}
				// setData receives the project before declared definitions are attached, so it
				// sees the project without them.
				setData(prj);
				List<GH_IFCDefinitionSelect> plo = new List<GH_IFCDefinitionSelect>();
				// Each item from the Declared list is attached to the project in input order
				// through AddDeclared.
				if (DA.GetDataList(9, plo))
				{
					foreach (GH_IFCDefinitionSelect obj in plo)
						prj.AddDeclared(obj.IfcDefinitionSelect);
				}

				DA.SetData(0, new GH_IFCProject(prj));
			}
			catch (Exception ex)
			{
				// Errors from any step are reported with message and stack trace. Changes already
				// made to the shared database before the failure remain.
				AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, ex.Message + ex.StackTrace);
			}
		}

		public override Guid ComponentGuid
		{
			get { return new Guid("9e1b74ad-390f-430d-9819-f77bb89e1809"); }
		}
		protected override System.Drawing.Bitmap Icon
		{
			get
			{
				return ZenviNia.Properties.Resources.IcoPrjLib_24;
			}
		}
	}
}
