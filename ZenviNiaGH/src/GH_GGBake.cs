/*
 * Base Grasshopper input parameter for writing the shared IFC database to a file. In the subclass
 * shown, BakeToFile asks for a file name and ends in the static BakeFile. BakeFile may first call
 * IdentitifyObsolete to add deletion markers for ids that generic creation components have
 * recorded, then writes the file and disposes the markers it got back. The parameter itself
 * carries one integer zero and draws through switch attributes. Its protected handlers pass the
 * owning document to helper classes that act on the document's components.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZenviNia.Ifc;
using ZenviNia.Properties;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH
{
	public abstract class GH_GGBake : GH_Param<GH_Integer>, IGH_StateAwareObject
	{
		public override GH_ParamData DataType => GH_ParamData.remote;

		public override GH_ParamKind Kind => GH_ParamKind.input;

		public override GH_Exposure Exposure => GH_Exposure.hidden;

		public override Guid ComponentGuid => new Guid(awn.uzl(20289));

		protected override Bitmap Icon => Resources.vga;

		public override bool IconCapableUI => false;

		internal abstract void BakeToFile();

		public GH_GGBake(GH_InstanceDescription tag)
			: base(tag)
		{
		}

		public GH_GGBake()
			: base(new GH_InstanceDescription(ao.bla + awn.uzl(26559), awn.uzl(26199), awn.uzl(26206), ao.bkx, ao.blc))
		{
		}

		/// <summary>
		/// Adds one IfcBuildingElementProxy per recorded global id under the project's root spatial
		/// element, each stamped with an owner history whose change action is DELETED, so the
		/// written file lists those ids as deleted. A null project or a project without a root
		/// element returns an empty list and adds nothing.
		/// </summary>
		protected static List<int> IdentitifyObsolete(GH_Document doc, IfcProject project)
		{
			List<int> list = new List<int>();
			if (project == null)
			{
				return list;
			}
			IfcSpatialElement ifcSpatialElement = project.RootElement();
			if (ifcSpatialElement == null)
			{
				return list;
			}
			DatabaseIfc database = project.Database;
			// With the shared database only ggCreateRevitElementGeneric components count, and the
			// new proxies' step ids are returned for later disposal; with any other database only
			// ggCreateIFCElementGeneric components count and the returned list stays empty.
			if (project.Database == belvaFenPriority.Instance.Database)
			{
				foreach (IGH_DocumentObject obj in doc.Objects)
				{
					if (!(obj is ggGuidCompIFC ggGuidCompIFC2))
					{
						continue;
					}
					List<string> globalIds = ggGuidCompIFC2.ggResults();
					if (!(ggGuidCompIFC2 is IFC.ggCreateRevitElementGeneric))
					{
						continue;
					}
					// One DELETED owner history is requested per qualifying component and shared
					// by all proxies made for its ids.
					IfcOwnerHistory ifcOwnerHistory = database.Factory.OwnerHistory(IfcChangeActionEnum.DELETED);
					foreach (string item in globalIds)
					{
						IfcBuildingElementProxy ifcBuildingElementProxy = new IfcBuildingElementProxy(ifcSpatialElement, null, null);
						list.Add(ifcBuildingElementProxy.StepId);
						ifcBuildingElementProxy.GlobalId = item;
						ifcBuildingElementProxy.OwnerHistory = ifcOwnerHistory;
					}
				}
			}
			else
			{
				foreach (IGH_DocumentObject obj2 in doc.Objects)
				{
					if (!(obj2 is ggGuidCompIFC ggGuidCompIFC3))
					{
						continue;
					}
					List<string> globalIds = ggGuidCompIFC3.ggResults();
					if (!(ggGuidCompIFC3 is IFC.ggCreateIFCElementGeneric))
					{
						continue;
					}
					IfcOwnerHistory ifcOwnerHistory = database.Factory.OwnerHistory(IfcChangeActionEnum.DELETED);
					foreach (string item2 in globalIds)
					{
						new IfcBuildingElementProxy(ifcSpatialElement, null, null)
						{
							GlobalId = item2,
							OwnerHistory = ifcOwnerHistory
						};
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Returns true only when the file was written. A database without a context cannot be
		/// written: with verbose set the user sees a message box and gets false, otherwise an
		/// exception goes to the caller. Errors raised while writing are caught, reported through
		/// printMessage and turned into false.
		/// </summary>
		internal static bool BakeFile(string filename, bool verbose, DatabaseIfc database, bool writeOption, GH_Document doc, bool identifyObsolete)
		{
			IfcContext ifcContext = database.Context;
			if (ifcContext == null)
			{
				if (verbose)
				{
					MessageBox.Show(awn.uzl(26165), awn.uzl(26271), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
				throw new Exception(awn.uzl(26294));
			}
			try
			{
				GH_Canvas activeCanvas = Instances.ActiveCanvas;
				if (activeCanvas != null)
				{
					// Canvas modifiers are switched off during the write and switched back on once
					// it succeeds.
					activeCanvas.ModifiersEnabled = false;
				}
				database.FileName = filename;
				IfcProject project = database.Context as IfcProject;
				// Markers must exist before the write so they land in the file. The cast gives
				// null for a context that is not an IfcProject, which IdentitifyObsolete turns
				// into an empty list.
				List<int> list = (identifyObsolete ? IdentitifyObsolete(doc, project) : new List<int>());
				// A name ending in the given suffix is written as an archive along with the active
				// Rhino document; any other name goes through WriteFile.
				if (filename.EndsWith(awn.uzl(24872)))
				{
					database.WriteArchive(filename, Rhino.RhinoDoc.ActiveDoc);
				}
				else
				{
					database.WriteFile(filename);
				}
				// Proxies recorded for the shared database are disposed only after the write has
				// used them.
				foreach (int item in list)
				{
					database[item].Dispose(false);
				}
				if (activeCanvas != null)
				{
					activeCanvas.ModifiersEnabled = true;
				}
				return true;
			}
			catch (Exception ex)
			{
				ggBasic.printMessage(awn.uzl(24885) + ex.Message);
			}
			return false;
		}

		protected override void CollectVolatileData_Custom()
		{
			// With no wired sources the parameter's data is one integer, 0.
			m_data.Clear();
			m_data.Append(new GH_Integer(0));
		}

		protected override void CollectVolatileData_FromSources()
		{
			base.CollectVolatileData_FromSources();
		}

		public override void CreateAttributes()
		{
			m_attributes = new GH_GGBakeSwitchAttributes(this);
		}

		public void LoadState(string state)
		{
			// The saved state is not read; the object is only expired, without recomputing.
			ExpireSolution(recompute: false);
		}

		protected void SelectSSI(object sender, EventArgs e)
		{
			ggGHComp.SelectSSI(OnPingDocument());
		}

		protected void DisableSSI(object sender, EventArgs e)
		{
			ggGHComp.enableSSI(OnPingDocument(), false);
		}

		protected void EnableSSI(object sender, EventArgs e)
		{
			ggGHComp.enableSSI(OnPingDocument(), true);
		}

		protected void DisablePreviewSSI(object sender, EventArgs e)
		{
			ggGHComp.previewStatusSSI(OnPingDocument(), true);
		}

		protected void EnablePreviewSSI(object sender, EventArgs e)
		{
			ggGHComp.previewStatusSSI(OnPingDocument(), false);
		}

		protected void MinimizeUniqueIDs(object sender, EventArgs e)
		{
			ggGuidComp.MinimizeUniqueIds(OnPingDocument());
		}

		protected void MinimizeUniqueIDsExternal(object sender, EventArgs e)
		{
			ggGuidComp.MinimizeUniqueIdsExternal();
		}

		protected void SetRole(object sender, EventArgs e)
		{
			ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
			try
			{
				// The clicked item's text becomes the OwnerRole; any exception, including one from
				// a sender that is not a menu item, is swallowed.
				j.axf.axg.OwnerRole = toolStripMenuItem.Text;
			}
			catch (Exception)
			{
			}
		}

		public void UIKeyDownEventHandler(GH_MenuCustomControl sender, KeyEventArgs e)
		{
		}

		public string SaveState()
		{
			// Always returns the same fixed string, whatever the state.
			return awn.uzl(19618);
		}

		public override void DocumentContextChanged(GH_Document document, GH_DocumentContext context)
		{
			base.DocumentContextChanged(document, context);
			// Closing the document tells the document handler it was removed, with a null sender.
			if (context == GH_DocumentContext.Close)
			{
				GHDocumentHandler.Current.OnDocumentRemoved(null, document);
			}
		}
	}
}
