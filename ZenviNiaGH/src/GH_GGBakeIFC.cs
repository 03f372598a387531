/*
 * Concrete bake parameter that lets the user write the shared IFC database to a chosen file and
 * adjust export settings from its context menu. Each setting lives in the per-document settings
 * object returned by EnsureSettings, and most handlers also copy the new value onto the shared
 * database or its factory options so both agree. Handlers that change how elements are built, the
 * schema and the angle units, expire the active document and schedule a new solution. Read
 * restores these settings from several saved keys before deferring to the base reader.
 */
using System;
using System.Windows.Forms;
using ZenviNia.Ifc;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.Kernel;

namespace ZenviNia.GH
{
	public class GH_GGBakeIFC : GH_GGBake
	{
		public override Guid ComponentGuid => new Guid(awn.uzl(26456));

		public GH_GGBakeIFC()
			: base(new GH_InstanceDescription(ao.bla + awn.uzl(25843), awn.uzl(25730), awn.uzl(25741), ao.bkx, ao.blc))
		{
		}

		/// <summary>
		/// The settings object is ensured before the dialog opens. On OK the chosen name, the
		/// shared database and the identify-obsolete setting go to BakeFile with verbose on, so a
		/// missing context appears in a message box instead of as an exception. Cancelling does
		/// nothing.
		/// </summary>
		internal override void BakeToFile()
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = ae.bak;
			ggGHSettingsDocObject ggGHSettingsDocObject2 = ggGHSettingsDocObject.EnsureSettings(this);
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				GH_Document document = base.OnPingDocument();
				GH_GGBake.BakeFile(saveFileDialog.FileName, verbose: true, belvaFenPriority.Instance.Database, true, document, ggGHSettingsDocObject2.vDev9Settings.identifyObsolete);
			}
		}

		public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
		{
			ggGHSettingsDocObject ggGHSettingsDocObject2 = ggGHSettingsDocObject.EnsureSettings(this);
			ToolStripSeparator toolStripSeparator = Menu_AppendSeparator(menu);
			ToolStripMenuItem toolStripMenuItem = Menu_AppendItem(menu, awn.uzl(26396));
			// Model view items are built from the enum names; an item is checked when its index
			// equals the current model view's numeric value, which lines up when ModelView values
			// start at 0 and have no gaps.
			string[] names = Enum.GetNames(typeof(ModelView));
			EventHandler clickHandler = SetSchema;
			int num = (int)belvaFenPriority.Instance.Database.ModelView;
			for (int i = 0; i < names.Length; i++)
			{
				Menu_AppendItem(toolStripMenuItem.DropDown, names[i], clickHandler, enabled: true, num == i);
			}
			// Each toggle and format item is checked according to the setting or database value at
			// the moment the menu opens.
			Menu_AppendItem(menu, awn.uzl(26421), SetIdentifyObsolete, enabled: true, ggGHSettingsDocObject2.vDev9Settings.identifyObsolete);
			Menu_AppendItem(menu, awn.uzl(26562), SetOwnerHistory, enabled: true, belvaFenPriority.Instance.Database.Factory.Options.GenerateOwnerHistory);
			Menu_AppendItem(menu, awn.uzl(26583), SetRadians, enabled: true, ggGHSettingsDocObject2.vDev9Settings.angleUnitsInRadians);
			ToolStripMenuItem toolStripMenuItem2 = Menu_AppendItem(menu, awn.uzl(26584));
			Menu_AppendItem(toolStripMenuItem2.DropDown, awn.uzl(26604), FormatSTEP, enabled: true, belvaFenPriority.Instance.Database.Format == FormatIfcSerialization.STEP);
			Menu_AppendItem(toolStripMenuItem2.DropDown, awn.uzl(26547), FormatXML, enabled: true, belvaFenPriority.Instance.Database.Format == FormatIfcSerialization.XML);
			Menu_AppendItem(toolStripMenuItem2.DropDown, awn.uzl(26178), FormatJSON, enabled: true, belvaFenPriority.Instance.Database.Format == FormatIfcSerialization.JSON);
			Menu_AppendSeparator(menu);
			Menu_AppendItem(menu, awn.uzl(24961), Menu_Clicked, enabled: true);
			// Submenu gathering the select, enable, disable and preview actions, which reach the
			// document's components through the base handlers.
			ToolStripMenuItem toolStripMenuItem3 = Menu_AppendItem(menu, ao.bla + awn.uzl(24980));
			Menu_AppendItem(menu, awn.uzl(25011), MinimizeUniqueIDs);
			Menu_AppendItem(menu, awn.uzl(24669), MinimizeUniqueIDsExternal);
			Menu_AppendItem(toolStripMenuItem3.DropDown, awn.uzl(24585) + ao.bla + awn.uzl(24980), SelectSSI);
			Menu_AppendItem(toolStripMenuItem3.DropDown, awn.uzl(24631) + ao.bla + awn.uzl(24980), EnableSSI);
			Menu_AppendItem(toolStripMenuItem3.DropDown, awn.uzl(19193) + ao.bla + awn.uzl(24980), DisableSSI);
			Menu_AppendItem(toolStripMenuItem3.DropDown, awn.uzl(19085) + ao.bla + awn.uzl(24980), EnablePreviewSSI);
			Menu_AppendItem(toolStripMenuItem3.DropDown, awn.uzl(19097) + ao.bla + awn.uzl(24980), DisablePreviewSSI);
		}

		protected void SetSchema(object sender, EventArgs e)
		{
			// The item text is parsed back into ModelView, so only text that is an enum name takes
			// effect; any other text leaves everything unchanged.
			if (Enum.TryParse<ModelView>((sender as ToolStripMenuItem).Text, out var result))
			{
				ggGHSettingsDocObject.ggGHNewObjectSettings bol = ggGHSettingsDocObject.EnsureSettings(this).vDev9Settings;
				bol.modelView = result;
				belvaFenPriority.Instance.Database.mModelView = result;
				// Release follows from the model view through translateMV; for Ifc4X3NotAssigned a
				// Rhino setting, false when absent, forces IFC4X3 instead.
				belvaFenPriority.Instance.Database.Release = DatabaseIfc.translateMV(result);
				if (result == ModelView.Ifc4X3NotAssigned && GGRhinoUtil.Instance.GetSetting(awn.uzl(19133), false))
				{
					belvaFenPriority.Instance.Database.Release = ReleaseVersion.IFC4X3;
				}
				// Components are expired and a new solution scheduled after 1 ms so they rebuild
				// under the new schema.
				Instances.ActiveCanvas.Document.ExpireSolution();
				Instances.ActiveCanvas.Document.ScheduleSolution(1);
			}
		}

		protected void SetRadians(object sender, EventArgs e)
		{
			ggGHSettingsDocObject settings = ggGHSettingsDocObject.EnsureSettings(this);
			// Flips the stored flag, for example false to true, and copies the new value to the
			// factory options before recomputing.
			settings.vDev9Settings.angleUnitsInRadians = !settings.vDev9Settings.angleUnitsInRadians;
			belvaFenPriority.Instance.Database.Factory.Options.AngleUnitsInRadians = settings.vDev9Settings.angleUnitsInRadians;
			Instances.ActiveCanvas.Document.ExpireSolution();
			Instances.ActiveCanvas.Document.ScheduleSolution(1);
		}

		public override bool Read(GH_IO.Serialization.GH_IReader reader)
		{
			// Settings are ensured only when at least one key is found. All boolean keys share
			// value and later keys overwrite earlier ones: the first key stores the inverse into
			// angle units, the second stores it directly, and both model view keys map true to
			// ModelView 1 and false to 3.
			ggGHSettingsDocObject ggGHSettingsDocObject2 = null;
			bool value = true;
			if (reader.TryGetBoolean(awn.uzl(17766), ref value))
			{
				if (ggGHSettingsDocObject2 == null)
				{
					ggGHSettingsDocObject2 = ggGHSettingsDocObject.EnsureSettings(this);
				}
				ggGHSettingsDocObject2.vDev9Settings.angleUnitsInRadians = !value;
			}
			if (reader.TryGetBoolean(awn.uzl(17774), ref value))
			{
				if (ggGHSettingsDocObject2 == null)
				{
					ggGHSettingsDocObject2 = ggGHSettingsDocObject.EnsureSettings(this);
				}
				ggGHSettingsDocObject2.vDev9Settings.angleUnitsInRadians = value;
			}
			if (reader.TryGetBoolean(awn.uzl(17782), ref value))
			{
				if (ggGHSettingsDocObject2 == null)
				{
					ggGHSettingsDocObject2 = ggGHSettingsDocObject.EnsureSettings(this);
				}
				ggGHSettingsDocObject2.vDev9Settings.modelView = (ModelView)(value ? 1 : 3);
			}
			if (reader.TryGetBoolean(awn.uzl(17777), ref value))
			{
				if (ggGHSettingsDocObject2 == null)
				{
					ggGHSettingsDocObject2 = ggGHSettingsDocObject.EnsureSettings(this);
				}
				ggGHSettingsDocObject2.vDev9Settings.modelView = (ModelView)(value ? 1 : 3);
			}
			if (reader.TryGetBoolean(awn.uzl(17666), ref value))
			{
				if (ggGHSettingsDocObject2 == null)
				{
					ggGHSettingsDocObject2 = ggGHSettingsDocObject.EnsureSettings(this);
				}
				ggGHSettingsDocObject2.vDev9Settings.identifyObsolete = value;
			}
			// If either the release string or the owner-history string parses, the model view is
			// recomputed by translateVersion from Release and result together, replacing any model
			// view set by the boolean keys.
			bool flag = false;
			ReleaseVersion Release = ReleaseVersion.IFC2x3;
			string text = "";
			if (reader.TryGetString(awn.uzl(17683), ref text) && Enum.TryParse<ReleaseVersion>(text, out Release))
			{
				flag = true;
			}
			FormatIfcSerialization Format = FormatIfcSerialization.STEP;
			if (reader.TryGetString(awn.uzl(17702), ref text) && Enum.TryParse<FormatIfcSerialization>(text, out Format))
			{
				if (ggGHSettingsDocObject2 == null)
				{
					ggGHSettingsDocObject2 = ggGHSettingsDocObject.EnsureSettings(this);
				}
				ggGHSettingsDocObject2.vDev9Settings.Format = Format;
			}
			ggGHSettingsDocObject.ggGHNewObjectSettings.ggEnumGenerateOwnerHistory result = default(ggGHSettingsDocObject.ggGHNewObjectSettings.ggEnumGenerateOwnerHistory);
			if (reader.TryGetString(awn.uzl(17697), ref text) && Enum.TryParse<ggGHSettingsDocObject.ggGHNewObjectSettings.ggEnumGenerateOwnerHistory>(text, out result))
			{
				flag = true;
			}
			if (flag)
			{
				if (ggGHSettingsDocObject2 == null)
				{
					ggGHSettingsDocObject2 = ggGHSettingsDocObject.EnsureSettings(this);
				}
				ggGHSettingsDocObject2.vDev9Settings.modelView = ggGHSettingsDocObject.ggGHNewObjectSettings.translateVersion(Release, result);
			}
			return base.Read(reader);
		}

		/// <summary>
		/// Overrides the base's hidden exposure so this parameter appears in the primary section of
		/// its toolbar.
		/// </summary>
		public override GH_Exposure Exposure => GH_Exposure.primary;

		protected void Menu_Clicked(object sender, EventArgs e)
		{
			BakeToFile();
		}

		protected void SetIdentifyObsolete(object sender, EventArgs e)
		{
			ggGHSettingsDocObject ggGHSettingsDocObject2 = ggGHSettingsDocObject.EnsureSettings(this);
			// Only the stored setting changes; BakeToFile reads it at the next bake.
			ggGHSettingsDocObject2.vDev9Settings.identifyObsolete = !ggGHSettingsDocObject2.vDev9Settings.identifyObsolete;
		}

		protected void SetOwnerHistory(object sender, EventArgs e)
		{
			// Flips the database's owner-history option and writes the same new value into the
			// settings in one chained assignment.
			ggGHSettingsDocObject.EnsureSettings(this).vDev9Settings.generateOwnerHistory = (belvaFenPriority.Instance.Database.Factory.Options.GenerateOwnerHistory = !belvaFenPriority.Instance.Database.Factory.Options.GenerateOwnerHistory);
		}

		protected void FormatSTEP(object sender, EventArgs e)
		{
			ggGHSettingsDocObject.ggGHNewObjectSettings bol = ggGHSettingsDocObject.EnsureSettings(this).vDev9Settings;
			// The format is set on the shared database and copied into the settings, as in the XML
			// and JSON handlers below; unlike the schema and angle handlers, no recompute is
			// scheduled.
			FormatIfcSerialization format = (belvaFenPriority.Instance.Database.Format = FormatIfcSerialization.STEP);
			bol.Format = format;
		}

		protected void FormatXML(object sender, EventArgs e)
		{
			ggGHSettingsDocObject.ggGHNewObjectSettings bol = ggGHSettingsDocObject.EnsureSettings(this).vDev9Settings;
			FormatIfcSerialization format = (belvaFenPriority.Instance.Database.Format = FormatIfcSerialization.XML);
			bol.Format = format;
		}

		protected void FormatJSON(object sender, EventArgs e)
		{
			ggGHSettingsDocObject.ggGHNewObjectSettings bol = ggGHSettingsDocObject.EnsureSettings(this).vDev9Settings;
			FormatIfcSerialization format = (belvaFenPriority.Instance.Database.Format = FormatIfcSerialization.JSON);
			bol.Format = format;
		}
	}
}
