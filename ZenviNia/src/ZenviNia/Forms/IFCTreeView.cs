using System;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.UI;
using System.Runtime.InteropServices;
using ZenviNia.Ifc;


namespace ZenviNia.Forms
{
   /// <summary>
   /// The fixed Guid is the panel identity Rhino uses to register and find this panel, so changing
   /// it makes Rhino treat the panel as a different one.
   /// </summary>
   [Guid("EEA12DB8-6BC1-4fbc-8452-B5A8F8E38614")]
   public class IFCTreeView : Eto.Forms.Panel, IPanel
   {
      internal TreeViewStrategyIfc treeStrategy;
      private readonly Eto.Forms.TreeGridView _panel;

      public static Guid PanelId
      {
         get { return typeof(IFCTreeView).GUID; }
      }

      /// <summary>
      /// documentSerialNumber is not used here; the tree content is created independently of any
      /// document.
      /// </summary>
      public IFCTreeView(uint documentSerialNumber)
      {
         Eto.Forms.DynamicLayout mainLayout = new Eto.Forms.DynamicLayout { DefaultSpacing = new Eto.Drawing.Size(5, 5), Padding = new Eto.Drawing.Padding(10) };
         Eto.Forms.Button btnLoad = new Eto.Forms.Button() { Text = "Load" };
         Eto.Forms.Button btnToggle = new Eto.Forms.Button() { Text = "Toggle Tree" };
         // Focus returns to the main window before loading, so prompts go to the Rhino command
         // line; errors print as messages instead of propagating out of the click handler.
         btnLoad.Click += delegate { try { RhinoApp.SetFocusToMainWindow(); GGRhinoUtil.Instance.LoadIFC(""); } catch (System.Exception ex) { ggBasic.printMessage(ex.Message); } };
         // The toggle runs as a Rhino command by name without echo, so the command must be
         // registered under exactly that name.
         btnToggle.Click += delegate { try{ RhinoApp.SetFocusToMainWindow(); RhinoApp.RunScript("prireVikToggleTreeView", false); } catch (System.Exception ex) { ggBasic.printMessage(ex.Message); } };

         mainLayout.AddSeparateRow(null, btnToggle, btnLoad, null);
         treeStrategy = new TreeViewStrategyIfc() ;
         // Both true flags let the tree fill the remaining width and height.
         mainLayout.Add(treeStrategy, true, true);

         Content = mainLayout ;
      }

      /// <summary>
      /// Called when the panel tab is clicked and before the panel becomes visible.  Because the panel object is cached and reused, events from a document other than
      /// the current active document could have occured since the last time this panel was shown.  Therefore, before a panel is shown, if you need a correct active 
      /// document, then you need to locate that document based its *documentSerialNumber* and then you need to set your panel's document to that ifc model.
      /// </summary>
      /// <param name="documentSerialNumber">The serial number of the document for which the panel is being shown.  This value will be the same as Rhino.RhinoDoc.RuntimeSerialNumber</param>
      /// http://developer.rhino3d.com/guides/opennurbs/active-document-events-for-panels/
      public void PanelShown(uint documentSerialNumber, ShowPanelReason reason)
      {
      }

      /// <summary>
      /// PanelShown, PanelHidden and PanelClosing are required by IPanel but keep no per-document
      /// state.
      /// </summary>
      public void PanelHidden(uint documentSerialNumber, ShowPanelReason reason)
      {
      }

      public void PanelClosing(uint documentSerialNumber, bool onCloseDocument)
      {
      }

   }
}
