/*
 * Defines Grasshopper unit parameter types and two components that output the shared IFC database
 * held by belvaFenPriority.Instance. Each unit type is a GH_SSIEnum with a fixed default unit. The
 * direct component runs only inside a host process: it finds the loaded ggRhinoIFC assembly by
 * name and, through reflection, passes an assembly priority list to a static method on its
 * DatabaseIFC type. The file component asks for a save path and hands the database to
 * GH_GGBake.BakeFile. Both components take options from saved documents and from context menu
 * toggles, which change per-document settings, the shared database, or both.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ZenviNia.Ifc;
using GH_IO.Serialization;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino;
using Rhino.Geometry;
using Rhino.Runtime;

namespace ZenviNia.GH
{
	/// <summary>
	/// Parameter wrapping a force-per-length unit, defaulting to kilonewtons per metre when built
	/// without an argument.
	/// </summary>
	public class GH_ForcePerLength : GH_SSIEnum<Units.ForcePerLength>
	{
		public GH_ForcePerLength() : base(Units.ForcePerLength.KiloNewtonPerMetre) { }
		public GH_ForcePerLength(Units.ForcePerLength a) : base(a) { }
	}
	public class GH_Stress : GH_SSIEnum<Units.Stress>
	{
		public GH_Stress() : base(Units.Stress.kPa) { }
		public GH_Stress(Units.Stress a) : base(a) { }
	}
	/// <summary>
	/// Uses the same Units.Stress enum and kPa default as GH_Stress, so the two differ only by
	/// type.
	/// </summary>
	public class GH_Pressure : GH_SSIEnum<Units.Stress>
	{
		public GH_Pressure() : base(Units.Stress.kPa) { }
		public GH_Pressure(Units.Stress a) : base(a) { }
	}
	public class GH_ForceUnit : GH_SSIEnum<Units.Force>
	{
		public GH_ForceUnit() : base(Units.Force.kN) { }
		public GH_ForceUnit(Units.Force a) : base(a) { }
	}
	public class GH_MomentUnit : GH_SSIEnum<Units.Moment>
	{
		public GH_MomentUnit() : base(Units.Moment.kNm) { }
		public GH_MomentUnit(Units.Moment a) : base(a) { }
	}
	public class GH_MassUnit : GH_SSIEnum<Units.Mass>
	{
		public GH_MassUnit() : base(Units.Mass.kg) { }
		public GH_MassUnit(Units.Mass a) : base(a) { }
	}

	/// <summary>
	/// Component whose bake hands the database to ggRhinoIFC through reflection instead of writing
	/// a file.
	/// </summary>
	public class GH_GGBakeRevitDirect : GH_GGBake
	{
		public GH_GGBakeRevitDirect() : base(new GH_InstanceDescription(ggHMGlobal.CategoryDETAIL + "Bake in Revit", "Bake In Revit", "Bake directly in Revit", ggHMGlobal.CategoryRvt, ggHMGlobal.SubCategoryRvt)) { }
		public override GH_Exposure Exposure
		{
			get { return GH_Exposure.primary; }
		}
		public override Guid ComponentGuid
		{
			get { return new Guid("b0bafd82-d465-4309-bd03-35b0d4c05f57");  }
		}
		/// <summary>
		/// Selects the release applied to the database in Read: true gives IFC4A1, false gives
		/// IFC2x3.
		/// </summary>
		bool mSchema = false;
		internal bool Schema
		{
			get { return mSchema; }
			set { mSchema = value; }
		}
		
		/// <summary>
		/// Holds the database indices found obsolete by the last bake; each of them is disposed in
		/// BakeToFile.
		/// </summary>
		internal List<int> vRemoved = new List<int>();
		internal override void BakeToFile()
		{
			// Outside a host process the operation stops with an error box before any assembly is
			// searched.
			if (!belvaFenPriority.Instance.InHostProcess)
			{
				System.Windows.Forms.MessageBox.Show("This operation is not permitted in the current mode", "Not permitted", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				return;
			}
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly assembly in assemblies)
			{
				// The name match ignores case. An assembly that matches but lacks the DatabaseIFC
				// type is skipped, and the error box below appears unless a later assembly
				// succeeds.
				if (string.Compare(assembly.GetName().Name, "ggRhinoIFC", true)==0)
				{
					Type t = assembly.GetType("ZenviNia.Ifc.DatabaseIFC");
					if (t != null)
					{
						GH_Document doc = OnPingDocument();
						vRemoved = IdentitifyObsolete(doc, belvaFenPriority.Instance.Database.Project);
						// The document stays disabled from the reflection call through the
						// disposal loop and is enabled again just before returning.
						OnPingDocument().Enabled = false;
						List<string> list = new ggDBAssemblyLoadPriority(belvaFenPriority.Instance.Database).PriorityList();
						Type l = typeof(List<string>);
						// SetAssemblyManager is looked up as a method taking one List<string> and
						// invoked with a null target, so it must be static.
						t.GetMethod("SetAssemblyManager", new Type[] { l }).Invoke(null, new object[] { list });
						foreach (int i in vRemoved)
							belvaFenPriority.Instance.Database[i].Dispose(false);
						OnPingDocument().Enabled = true;
						return;
					}
				}
			}
			// Reached only when no loaded assembly both matches the name and exposes the type.
			System.Windows.Forms.MessageBox.Show("ggRhinoIFC not Installed", "Not permitted", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
		}
		public override bool Read(GH_IO.Serialization.GH_IReader reader)
		{
			bool b = false;
			if (reader.TryGetBoolean("Schema", ref b))
				Schema = b;
			string format = "";
			FormatIfcSerialization f = FormatIfcSerialization.STEP;
			if (reader.TryGetString("Format", ref format))
				Enum.TryParse<FormatIfcSerialization>(format, out f);
			if (belvaFenPriority.Instance.Database != null)
			{
				// A missing Schema key leaves b false, so the release becomes IFC2x3. The release
				// and format are applied only when a database exists, while the Schema property is
				// set regardless.
				belvaFenPriority.Instance.Database.mRelease = b ? ReleaseVersion.IFC4A1 : ReleaseVersion.IFC2x3;
				belvaFenPriority.Instance.Database.Format = f;
			}

			return base.Read(reader);
		}
		/// <summary>
		/// Only the Schema flag is stored here; Format is read in Read but not written back.
		/// </summary>
		public override bool Write(GH_IO.Serialization.GH_IWriter writer)
		{
			writer.SetBoolean("Schema", mSchema);
			return base.Write(writer);
		}

		public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
		{
			Menu_AppendItem(menu, "Bake in Revit", BakeClicked, true);
			Menu_AppendItem(menu, "Minimize IDs", MinimizeUniqueIDs);
			// The check mark follows Schema. SetSchema flips only the field, and the database
			// release is set from it only in Read.
			Menu_AppendItem(menu, "ModelView 2x3", SetSchema, true, Schema);
		}
		protected void SetSchema(Object sender, EventArgs e)
		{
			mSchema = !mSchema;
		}
		protected void FormatSTEP(Object sender, EventArgs e)
		{
			belvaFenPriority.Instance.Database.Format = FormatIfcSerialization.STEP;
		}
		protected void FormatXML(Object sender, EventArgs e)
		{
			belvaFenPriority.Instance.Database.Format = FormatIfcSerialization.XML;
		}
		protected void FormatJSON(Object sender, EventArgs e)
		{
			belvaFenPriority.Instance.Database.Format = FormatIfcSerialization.JSON;
		}

		protected void BakeClicked(Object sender, EventArgs e)
		{
			BakeToFile();
		}
	}

	/// <summary>
	/// Component that writes the database to a file chosen by the user, keeping its options in the
	/// document's settings object.
	/// </summary>
	public class GH_GGBakeRevit : GH_GGBake
	{
		public GH_GGBakeRevit() : base(new GH_InstanceDescription(ggHMGlobal.CategoryDETAIL + "Write .ifc Revit", "Write ifc", "Write ifc file for Revit", ggHMGlobal.CategoryRvt, ggHMGlobal.SubCategoryRvt)) { }
		public override Guid ComponentGuid
		{
			get { return new Guid("df6f880e-7543-40c7-a23e-ca0622dc125e"); }
		}

		internal override void BakeToFile()
		{
			// An empty or null path, for example from a cancelled dialog, skips the bake entirely.
			string directory = UtilityIFC.SeekSavePath();
			if (!string.IsNullOrEmpty(directory))
			{
				ggGHSettingsDocObject settings = ggGHSettingsDocObject.EnsureSettings(this);
				GH_GGBake.BakeFile(directory, true, belvaFenPriority.Instance.Database, true, OnPingDocument(), settings.vDev9Settings.identifyObsolete);
			}
		}

		public override bool Read(GH_IO.Serialization.GH_IReader reader)
		{
			ggGHSettingsDocObject settings = ggGHSettingsDocObject.EnsureSettings(this);
			bool b = false;
			// SchemaIfc4 true gives (ModelView)3 and false gives (ModelView)1. SchemaIfc2X3 maps
			// the opposite way, so the two keys agree whenever they describe the same schema.
			if (reader.TryGetBoolean("SchemaIfc4", ref b))
				settings.vDev9Settings.modelView = (ModelView)(!b ? 1 : 3);
			// This is read after "SchemaIfc4", so when a file holds both keys, "SchemaIfc2X3"
			// decides the model view.
			if (reader.TryGetBoolean("SchemaIfc2X3", ref b))
				settings.vDev9Settings.modelView = (ModelView)(b ? 1 : 3);
			// When a 3dView key exists it overrides both schema keys: true gives
			// Ifc4DesignTransfer and false gives Ifc2x3Coordination.
			b = false;
			if (reader.TryGetBoolean("3dView", ref b))
				settings.vDev9Settings.modelView = b ? ModelView.Ifc4DesignTransfer : ModelView.Ifc2x3Coordination;
			if (reader.TryGetBoolean("IdentifyObsolete", ref b))
				settings.vDev9Settings.identifyObsolete = b;
			string format = "";
			FormatIfcSerialization f = FormatIfcSerialization.STEP;
			// The setting changes only when the key exists and parses, so an unknown string leaves
			// the previous format in place.
			if (reader.TryGetString("Format", ref format) && Enum.TryParse<FormatIfcSerialization>(format, out f))
				settings.vDev9Settings.Format = f;
			return base.Read(reader);
		}

		public override GH_Exposure Exposure
		{
			get { return GH_Exposure.primary; }
		}

		public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
		{
			ggGHSettingsDocObject settings = ggGHSettingsDocObject.EnsureSettings(this);
			// Checked whenever mRelease is not IFC2x3, so every IFC4 release shows as checked.
			Menu_AppendItem(menu, "IFC 4", SetSchema, true, belvaFenPriority.Instance.Database.mRelease != ReleaseVersion.IFC2x3);

			Menu_AppendItem(menu, "Identify Obsolete", SetIdentifyObsolete, true, settings.vDev9Settings.identifyObsolete);
			Menu_AppendItem(menu, "Write Owner History", SetOwnerHistory, true, belvaFenPriority.Instance.Database.Factory.Options.GenerateOwnerHistory);
			System.Windows.Forms.ToolStripMenuItem item = Menu_AppendItem(menu, "Format");
			Menu_AppendItem(item.DropDown, "STEP .ifc", FormatSTEP, true, belvaFenPriority.Instance.Database.Format == FormatIfcSerialization.STEP);
			Menu_AppendItem(item.DropDown, "Serialized .xml", FormatXML, true, belvaFenPriority.Instance.Database.Format == FormatIfcSerialization.XML);
			Menu_AppendItem(item.DropDown, "Serialized .json", FormatJSON, true, belvaFenPriority.Instance.Database.Format == FormatIfcSerialization.JSON);

			Menu_AppendSeparator(menu);

			// Calls this class's own BakeToFile, the same path as the component's file bake.
			Menu_AppendItem(menu, "Bake in Revit (Direct)", BakeClicked, true);
			Menu_AppendItem(menu, "Minimize IDs", MinimizeUniqueIDs);
		}
		protected void SetIdentifyObsolete(Object sender, EventArgs e)
		{
			ggGHSettingsDocObject settings = ggGHSettingsDocObject.EnsureSettings(this);
			settings.vDev9Settings.identifyObsolete = !settings.vDev9Settings.identifyObsolete;
		}
		protected void SetOwnerHistory(Object sender, EventArgs e)
		{
			ggGHSettingsDocObject settings = ggGHSettingsDocObject.EnsureSettings(this);
			// The chained assignment negates the factory option and stores the result in both
			// places, so they match after every toggle even if they differed before.
			belvaFenPriority.Instance.Database.Factory.Options.GenerateOwnerHistory = settings.vDev9Settings.generateOwnerHistory = !belvaFenPriority.Instance.Database.Factory.Options.GenerateOwnerHistory;
		}

		protected void SetSchema(Object sender, EventArgs e)
		{
			ggGHSettingsDocObject settings = ggGHSettingsDocObject.EnsureSettings(this);
			// Toggles by release: an IFC2x3 database switches to Ifc4Reference, and any other
			// release switches to Ifc2x3Coordination.
			ModelView SCHEMA_ID = belvaFenPriority.Instance.Database.Release == ReleaseVersion.IFC2x3 ? ModelView.Ifc4Reference : ModelView.Ifc2x3Coordination;
			settings.vDev9Settings.modelView = SCHEMA_ID;
			belvaFenPriority.Instance.Database.ModelView = SCHEMA_ID;
			belvaFenPriority.Instance.Database.Release = DatabaseIfc.translateMV(SCHEMA_ID);
			// Reads mRelease after Release has been set from translateMV, so the NotAssigned view
			// chosen matches the new release.
			belvaFenPriority.Instance.Database.mModelView = belvaFenPriority.Instance.Database.mRelease == ReleaseVersion.IFC2x3 ? ModelView.Ifc2x3NotAssigned : ModelView.Ifc4NotAssigned;
			// Expiring and then scheduling a solve after 1 ms lets downstream components recompute
			// with the new schema.
			Grasshopper.Instances.ActiveCanvas.Document.ExpireSolution();
			Grasshopper.Instances.ActiveCanvas.Document.ScheduleSolution(1);
		}
		protected void FormatSTEP(Object sender, EventArgs e)
		{
			ggGHSettingsDocObject settings = ggGHSettingsDocObject.EnsureSettings(this);
			// The chained assignment keeps the stored setting and the live database format equal.
			settings.vDev9Settings.Format = belvaFenPriority.Instance.Database.Format = FormatIfcSerialization.STEP;
		}
		protected void FormatXML(Object sender, EventArgs e)
		{
			ggGHSettingsDocObject settings = ggGHSettingsDocObject.EnsureSettings(this);
			settings.vDev9Settings.Format = belvaFenPriority.Instance.Database.Format = FormatIfcSerialization.XML;
		}
		protected void FormatJSON(Object sender, EventArgs e)
		{
			ggGHSettingsDocObject settings = ggGHSettingsDocObject.EnsureSettings(this);
			settings.vDev9Settings.Format = belvaFenPriority.Instance.Database.Format = FormatIfcSerialization.JSON;
		}

		protected void BakeClicked(Object sender, EventArgs e)
		{
			BakeToFile();
		}
	}
}
