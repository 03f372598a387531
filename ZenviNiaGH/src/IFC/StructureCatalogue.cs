/*
 * Provides a floating Grasshopper parameter that outputs one profile definition taken from the
 * structure section catalogue, plus the canvas attributes that draw it. GetProfileDef resolves
 * region, collection and section in turn, falling back to the first entry of each when a name is
 * empty or unknown. It then builds the profile into the model from GetModel and records the ids of
 * the created entities, so ClearExisting can dispose them before the next build. The region,
 * collection and property names are static, so every instance shares them, and the last menu click
 * or file read seeds the defaults of the others.
 */
using ZenviNia.Ifc;
using ZenviNia.Structure.Props;
using ZenviNia.Structure;
using ZenviNia.SectionCatalogue;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenviNia.SolviFen;

namespace ZenviNia.GH.IFC
{
	public class GH_IFCCatalogueProfile : Grasshopper.Kernel.GH_Param<GH_IFCProfileDef>, Grasshopper.Kernel.IGH_StateAwareObject
	{
		/// <summary>
		/// Static, so shared by every instance: an instance with no region of its own starts from
		/// whatever any instance last chose or read.
		/// </summary>
		internal static string mRegion;
		internal static string mCollection;
		internal static string mStrProperty;
		internal static Guid mGuid;

		/// <summary>
		/// Set by menu clicks and Read. GetProfileDef looks a section up directly only through
		/// mSPC, so while mSPC is null it goes through the static names instead.
		/// </summary>
		private StructRegCollection mSRC;
		private StructPropCollection mSPC;
		internal GH_IFCProfileDef mProfileDef;
		private DatabaseIfc mSourceModel;

		/// <summary>
		/// Requested section title. GetProfileDef replaces it with the collection's first section
		/// when no lookup finds it.
		/// </summary>
		internal string mStrSection = "";

		/// <summary>
		/// Step ids of entities in mSourceModel recorded by the last build; ClearExisting disposes
		/// each one before the next build.
		/// </summary>
		private List<int> mDependInstances = new List<int>();

		/// <summary>
		/// Title the cached mProfileDef was resolved for.
		/// </summary>
		private string mName = "";

		static GH_IFCCatalogueProfile()
		{
			mRegion = "";
			mCollection = "";
			mStrProperty = "";
			mGuid = new Guid("c6b5ed13-cfed-4a84-a5c8-3f086d354497");
		}
		protected GH_IFCCatalogueProfile(Grasshopper.Kernel.IGH_InstanceDescription tag)
		  : base(tag)
		{
		}

		public GH_IFCCatalogueProfile()
		  : base(new Grasshopper.Kernel.GH_InstanceDescription(string.Concat(Global_Proc.IfcPrefix, "Catalogue Profile Definition"), "CatProfileDef", "Input a catalogue profile", Global_Proc.ProductName, string.Concat(Global_Proc.SubSectionPrefix, "Section")))
		{

		}

        /// <summary>
        /// Virtual, so a derived param can supply another database; both checkSchemaVersion and
        /// GetProfileDef get their model through it.
        /// </summary>
        internal virtual DatabaseIfc GetModel()
        {
            return belvaFenPriority.Instance.Database;
        }

        /// <summary>
        /// Reports an error when the model the param writes to is of a release that holds no form
        /// of the profile the param made (the model writes none of it there).
        /// </summary>
        internal void checkSchemaVersion()
        {
            DatabaseIfc model = GetModel();
            IfcProfileDef profile = mProfileDef?.Value as IfcProfileDef;
            if (model != null && profile != null && string.IsNullOrEmpty(profile.StringSTEP(model.Release)))
                AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, Messages.ErrorVersion);
        }

        /// <summary>
        /// Returns the cached profile when mName is non-empty and equals mStrSection, using a
        /// case-sensitive compare; otherwise disposes the previous build and resolves again. For
        /// example, after TOOL_CLICK sets mStrSection to a new title, the two differ and a rebuild
        /// follows.
        /// </summary>
        internal GH_IFCProfileDef GetProfileDef()
		{
			if (!string.IsNullOrEmpty(mName) && string.Compare(mName, mStrSection, false) == 0)
			{
				return mProfileDef;
			}
			ClearExisting();
			StructBaseProperties structBaseProperties = GetBaseProperties();
			if (structBaseProperties == null)
			{
				if (mSRC == null)
				{
					// An empty region name skips the lookup, so the first region of the catalogue
					// is taken below.
					mSRC = string.IsNullOrEmpty(mRegion) ? null : StructureModel.mCatalogue.getCatalogue(mRegion);
				}
				if (mSRC == null)
				{
					mSRC = StructureModel.mCatalogue.mRegions.First().Value;
				}
				// Writes the resolved titles back to the shared statics, so later instances
				// default to them.
				mRegion = mSRC.mStrTitle;
				StructPropCollection sPC = string.IsNullOrEmpty(mCollection) ? null : mSRC.getCollection(mCollection);
				if (sPC == null)
				{
					sPC = mSRC.profileList.First().Value;
				}
				mCollection = sPC.mStrTitle;
				// An empty section title takes the shared mStrProperty, the title last chosen or
				// read by any instance.
				mStrSection = (string.IsNullOrEmpty(mStrSection) ? mStrProperty : mStrSection);
				mName = mStrSection;
				structBaseProperties = sPC.getSection(mStrSection);
				if (structBaseProperties == null && !string.IsNullOrEmpty(mStrSection))
				{
					// Not in this collection, so the whole catalogue is searched by title before
					// falling back.
					structBaseProperties = StructureModel.mCatalogue.getSection(mStrSection);
				}
				if (structBaseProperties == null)
				{
					// Still nothing, so the first section of the collection is used and its title
					// adopted. mName keeps the requested title, so the next call rebuilds once
					// more before the cache holds.
					structBaseProperties = sPC.mSectLib.First().Value;
					mStrSection = structBaseProperties.Title;
				}
			}
			mSourceModel = GetModel();
			// mDependInstances is passed along with the scale so that the created entities can be
			// recorded for ClearExisting.
			double num = GGRhino.mScaleToCAD;
			// Any exception leaves mProfileDef null, as ClearExisting set it, so the param outputs
			// nothing.
			try
			{
				mProfileDef = CreateProfileDef(structBaseProperties.Create(mSourceModel, this.mStrSection, num, mDependInstances));
			}
			catch
			{
			}
			// Expires this param and requests a new solution so downstream objects receive the new
			// profile.
			this.ExpireSolution(true);
			return mProfileDef;
		}

        /// <summary>
        /// Virtual, so a derived param can wrap the built profile in its own goo type.
        /// </summary>
        internal virtual GH_IFCProfileDef CreateProfileDef(IfcProfileDef profileDef)
        {
            return new GH_IFCProfileDef(profileDef);
        }

		/// <summary>
		/// Disposes each entity the previous build recorded, then clears the stored and volatile
		/// data. It reads mSourceModel only inside the loop, so a first call with an empty list
		/// never touches it.
		/// </summary>
		public void ClearExisting()
		{

			foreach (int i in mDependInstances)
			{
				BaseClassIfc bci = mSourceModel[i];
				// An id that no longer resolves yields null and is skipped.
				bci?.Dispose(false);
			}

			mDependInstances.Clear();
			base.ClearData();
			mProfileDef = null;
			base.VolatileData.Clear();
		}

		/// <summary>
		/// Builds on demand when no profile is held, then outputs the single profile at path {0},
		/// index 0. If building failed, nothing is added.
		/// </summary>
		protected override void CollectVolatileData_Custom()
		{
			GH_IFCProfileDef profileDef = mProfileDef;
			if (profileDef == null)
			{
				GetProfileDef();
			}
			if (mProfileDef != null)
			{
				base.AddVolatileData(new Grasshopper.Kernel.Data.GH_Path(0), 0, mProfileDef);
			}
		}

		public override void CreateAttributes()
		{
			m_attributes = new GH_IFCCatProfSwitchAttributes(this);
		}

		/// <summary>
		/// The state string is not read; loading only expires the solution so the data is collected
		/// again.
		/// </summary>
		public void LoadState(string state)
		{
			ExpireSolution(false);
		}

		/// <summary>
		/// Adds the current section title as a label, then the collection and region submenus once
		/// a region is held, then an Editor submenu filled by the catalogue. Every item shares the
		/// TOOL_CLICK handler.
		/// </summary>
		public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
		{
			System.Windows.Forms.ToolStripSeparator toolStripSeparator = Menu_AppendSeparator(menu);
			EventHandler handler = new EventHandler(TOOL_CLICK);
			List<System.Windows.Forms.ToolStripItem> list = new List<System.Windows.Forms.ToolStripItem>();
			bool flag = string.IsNullOrEmpty(mStrSection);
			if (!flag)
			{
				list.Add(new System.Windows.Forms.ToolStripLabel(mStrSection));
			}
			if (mSRC != null)
			{
				if (mSPC != null)
				{
					list.Add(mSPC.CreateMenuItem(handler));
				}
				list.Add(mSRC.CreateMenuItem(handler));
			}
			System.Windows.Forms.ToolStripMenuItem toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem("Editor");
			list.Add(toolStripMenuItem);
			StructureModel.mCatalogue.editorWithTools(toolStripMenuItem, handler);
			menu.Items.AddRange(list.ToArray());
			base.AppendAdditionalMenuItems(menu);
		}

		/// <summary>
		/// Takes the clicked item's text as the section, then walks up the owning menus: the parent
		/// item's text gives the collection and the grandparent item's text gives the region. A
		/// click on an item outside a drop-down menu changes only the section and the shared
		/// mStrProperty.
		/// </summary>
		internal void TOOL_CLICK(object sender, EventArgs e)
		{
			System.Windows.Forms.ToolStripDropDownItem toolStripDropDownItem = sender as System.Windows.Forms.ToolStripDropDownItem;
			string text = toolStripDropDownItem.Text;
			mStrSection = text;
			mStrProperty = text;
			System.Windows.Forms.ToolStripDropDownMenu toolStripDropDownMenu = toolStripDropDownItem.Owner as System.Windows.Forms.ToolStripDropDownMenu;
			if (toolStripDropDownMenu != null)
			{
				mCollection = toolStripDropDownMenu.OwnerItem.Text;
				toolStripDropDownMenu = toolStripDropDownMenu.OwnerItem.Owner as System.Windows.Forms.ToolStripDropDownMenu;
				if (toolStripDropDownMenu != null)
				{
					if (toolStripDropDownMenu.OwnerItem != null)
					{
						mRegion = toolStripDropDownMenu.OwnerItem.Text;
					}
					mSRC = StructureModel.mCatalogue.getCatalogue(mRegion);
					mSPC = mSRC.getCollection(mCollection);
				}
			}
			// If the same title is clicked again, mName still matches and the cached profile is
			// returned without a rebuild.
			GetProfileDef();
		}

		/// <summary>
		/// Null when no collection is held or the title is not in it, which sends GetProfileDef
		/// through its fallback chain.
		/// </summary>
		private StructBaseProperties GetBaseProperties()
		{
			return mSPC?.getSection(mStrSection);
		}

		/// <summary>
		/// Catalogue and Collection are optional in stored files. When one is absent, the shared
		/// static region or collection is used.
		/// </summary>
		public override bool Read(GH_IO.Serialization.GH_IReader reader)
		{
			if (reader.ItemExists("Catalogue"))
			{
				string text = reader.GetString("Catalogue");
				mRegion = text;
			}
			// Looks up the region even when the file holds none, using the shared static name.
			mSRC = StructureModel.mCatalogue.getCatalogue(mRegion);
			if (reader.ItemExists("Collection"))
			{
				mCollection = reader.GetString("Collection");
			}
			mSPC = ((mSRC == null) ? null : mSRC.getCollection(mCollection));
			// Sets the shared mStrProperty as well as this instance's section.
			mStrSection = (mStrProperty = reader.GetString("Section"));
			return base.Read(reader);
		}

		public string SaveState()
		{
			return "v1.0.0";
		}

		/// <summary>
		/// Catalogue and Collection are written only while a region or collection reference is
		/// held.
		/// </summary>
		public override bool Write(GH_IO.Serialization.GH_IWriter writer)
		{
			if (mSRC != null)
			{
				writer.SetString("Catalogue", mSRC.mStrTitle);
			}
			if (mSPC != null)
			{
				writer.SetString("Collection", mSPC.mStrTitle);
			}
			writer.SetString("Section", mStrSection);
			return base.Write(writer);
		}

		public override Grasshopper.Kernel.GH_ParamData DataType
		{
			get
			{
				return Grasshopper.Kernel.GH_ParamData.remote;
			}
		}

		public override Grasshopper.Kernel.GH_ParamKind Kind
		{
			get
			{
				return Grasshopper.Kernel.GH_ParamKind.floating;
			}
		}

		public override Grasshopper.Kernel.GH_Exposure Exposure
		{
			get
			{
				return Grasshopper.Kernel.GH_Exposure.quarternary;
			}
		}

		public override Guid ComponentGuid
		{
			get
			{
				return mGuid;
			}
		}

		protected override System.Drawing.Bitmap Icon
		{
			get
			{
				return Properties.Resources.vgj;
			}
		}

		public override bool IconCapableUI
		{
			get
			{
				return false;
			}
		}
	}

	/// <summary>
	/// Draws the param as a name capsule on the left and a fixed-width switch capsule on the right.
	/// The switch capsule shows the current profile name and carries the output grip.
	/// </summary>
	public class GH_IFCCatProfSwitchAttributes : Grasshopper.Kernel.GH_Attributes<GH_IFCCatalogueProfile>
	{
		public GH_IFCCatProfSwitchAttributes(GH_IFCCatalogueProfile owner)
		  : base(owner)
		{
			this.PerformLayout();
		}

		/// <summary>
		/// Drops both cached capsules so PrepareForRender rebuilds them against the new Bounds.
		/// </summary>
		public override void ExpireLayout()
		{
			base.ExpireLayout();
			if (mObjectCapsule != null)
			{
				mObjectCapsule.Dispose();
				mObjectCapsule = null;
			}
			if (mSwithCapsule != null)
			{
				mSwithCapsule.Dispose();
				mSwithCapsule = null;
			}
		}

		protected override void Layout()
		{
			System.Drawing.Size size = Grasshopper.Kernel.GH_FontServer.MeasureString(base.Owner.NickName, Grasshopper.Kernel.GH_FontServer.Standard);
			// The width is the nickname width plus 10, at least 20, plus the switch width. For
			// example, a nickname 40 wide gives 50 + 130 = 180; the height is fixed at 20.
			Bounds = new System.Drawing.RectangleF(Pivot.X, Pivot.Y, Math.Max(20f, (float)(size.Width + 10f)) + mSwitchWidth, 20f);
		}

		protected override void PrepareForRender(Grasshopper.GUI.Canvas.GH_Canvas iCanvas)
		{
			if (mObjectCapsule == null)
			{
				System.Drawing.RectangleF bounds = Bounds;
				// The name capsule covers the bounds less the switch area on the right.
				bounds.Width = bounds.Width - mSwitchWidth;
				this.mObjectCapsule = Grasshopper.GUI.Canvas.GH_Capsule.CreateTextCapsule(bounds, bounds, Grasshopper.GUI.Canvas.GH_Palette.Hidden, base.Owner.NickName);
			}
			if (mSwithCapsule == null)
			{
				System.Drawing.RectangleF rectangleF = Bounds;
				rectangleF.X = rectangleF.Right - mSwitchWidth;
				rectangleF.Width = mSwitchWidth;
				this.mSwithCapsule = Grasshopper.GUI.Canvas.GH_Capsule.CreateCapsule(rectangleF, Grasshopper.GUI.Canvas.GH_Palette.Normal);
				mSwithCapsule.AddOutputGrip(OutputGrip.Y);
			}
		}

		private const float mSwitchWidth = 130f;

		protected override void Render(Grasshopper.GUI.Canvas.GH_Canvas canvas, System.Drawing.Graphics graphics, Grasshopper.GUI.Canvas.GH_CanvasChannel channel)
		{
			if (channel == Grasshopper.GUI.Canvas.GH_CanvasChannel.Objects)
			{
				System.Drawing.RectangleF rectangleF = Bounds;
				bool flag = canvas.Viewport.IsVisible(ref rectangleF, 10f);
				if (flag)
				{
					mObjectCapsule.Render(canvas.Graphics, Selected, base.Owner.Locked, true);
					mSwithCapsule.Render(canvas.Graphics, Selected, base.Owner.Locked, false);
					// The profile name is drawn only above zoom 0.4, offset 4 right and 3 down
					// from the switch box corner.
					if (canvas.Viewport.Zoom > 0.4)
					{
						System.Drawing.Rectangle box = mSwithCapsule.Box;
						if (base.Owner.mProfileDef != null)
						{
							IfcProfileDef ifcProfileDef = base.Owner.mProfileDef.Value as IfcProfileDef;
							canvas.Graphics.DrawString(ifcProfileDef.ProfileName, Grasshopper.Kernel.GH_FontServer.Standard, System.Drawing.Brushes.Black, (float)(box.X + 4), (float)(box.Y + 3));
						}
					}
				}
			}
		}

		public override Grasshopper.GUI.Canvas.GH_ObjectResponse RespondToKeyUp(Grasshopper.GUI.Canvas.GH_Canvas sender, System.Windows.Forms.KeyEventArgs e)
		{
			return base.RespondToKeyUp(sender, e);
		}

		/// <summary>
		/// A left double-click rebuilds the capsules and expires the owner's solution; any other
		/// button is ignored.
		/// </summary>
		public override Grasshopper.GUI.Canvas.GH_ObjectResponse RespondToMouseDoubleClick(Grasshopper.GUI.Canvas.GH_Canvas sender, Grasshopper.GUI.GH_CanvasMouseEvent e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				ExpireLayout();
				base.Owner.ExpireSolution(true);
				return Grasshopper.GUI.Canvas.GH_ObjectResponse.Handled;
			}
			return Grasshopper.GUI.Canvas.GH_ObjectResponse.Ignore;
		}

		public override bool HasInputGrip
		{
			get
			{
				return false;
			}
		}

		public override bool TooltipEnabled
		{
			get
			{
				return false;
			}
		}

		protected Grasshopper.GUI.Canvas.GH_Capsule mObjectCapsule;

		protected Grasshopper.GUI.Canvas.GH_Capsule mSwithCapsule;
	}
}
