/*
 * Dockable Rhino panel that shows one document's layers as a tree, where each row gets its context
 * menu through LayerTreeView. It remembers the serial number of the document it was last shown
 * for. Showing it for another document marks the tree stale, and the rebuild happens only on an
 * actual Show. A rebuild adds a node for each non-deleted top-level layer, walks the children
 * recursively, and expands nodes whose layers are expanded.
 */
using System;
using Eto.Drawing;
using Eto.Forms;
using System.Runtime.InteropServices;
using Rhino;
using Rhino.Commands;
using Rhino.Render;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Collections;
using Rhino.Input.Custom;
using Rhino.UI;
using Rhino.Geometry;
using Rhino.Input;
using ZenviNia.Ifc;

namespace ZenviNia.Forms
{
    /// <summary>
    /// The panel id is read from this attribute's GUID, so changing it gives Rhino a different
    /// panel.
    /// </summary>
    [System.Runtime.InteropServices.Guid("DED1E8A1-BCE5-44FB-B870-EBF126AB344E")]
    public class LayerIFCAttributes : Eto.Forms.Panel, Rhino.UI.IPanel
    {
        public static System.Guid PanelId { get { return typeof(LayerIFCAttributes).GUID; } }
        /// <summary>
        /// Holds the most recently constructed panel.
        /// </summary>
        internal static LayerIFCAttributes Instance;
        uint documentSerialNumber = 0;
        readonly LayerTreeView treeView = null;
        public LayerIFCAttributes()
        {
            treeView = new LayerTreeView();
            Instance = this;
            Eto.Forms.DynamicLayout verticalLayout = new Eto.Forms.DynamicLayout() { DefaultSpacing = new Eto.Drawing.Size(5, 5), Padding = new Padding(10) };
            verticalLayout.Add(treeView, true, true);
            base.Content = verticalLayout;
        }

        void Rhino.UI.IPanel.PanelShown(uint nDocSerialNumber, Rhino.UI.ShowPanelReason reason)
        {
            // A change of document forces a reload even if the pending flag had already been
            // cleared.
            if (nDocSerialNumber != documentSerialNumber)
            {
                ReloadPending = true;
                documentSerialNumber = nDocSerialNumber;
            }
            // Other show reasons only record the document; the rebuild waits for the next Show.
            if (reason != ShowPanelReason.Show)
                return;
            if (ReloadPending)
                ReloadLayers();
        }
        void Rhino.UI.IPanel.PanelHidden(uint documentSerialNumber, ShowPanelReason reason)
        {
        }
        void Rhino.UI.IPanel.PanelClosing(uint documentSerialNumber, bool onCloseDocument)
        {
        }

        internal bool ReloadPending = true;
        internal void ReloadLayers()
        {
            try
            {
                // Cleared first, so a failure or a missing document leaves no reload pending.
                ReloadPending = false;
                treeView.RootItems.Clear();
                RhinoDoc doc = RhinoDoc.FromRuntimeSerialNumber(documentSerialNumber);
                if (doc == null)
                    return;
                foreach (Layer lay in doc.Layers)
                {
                    // Only layers without a parent become roots; nested layers are added beneath
                    // them by addChildren.
                    if (!lay.IsDeleted && lay.ParentLayerId == Guid.Empty)
                    {
                        LayerNode item = new LayerNode(lay, treeView);
                        treeView.RootItems.Add(item);
                        addChildren(lay, item);
                        if (item.Children.Count > 0 && lay.IsExpanded)
                            item.Expanded = true;
                        treeView.ReloadItem(item);
                    }
                }
            }
            catch (Exception e)
            { ZenviNia.ggBasic.printMessage("refreshLayers" + e.Message); }
        }
        /// <summary>
        /// Recurses to the full depth of the layer nesting. A deleted child is skipped together
        /// with its whole subtree.
        /// </summary>
        private void addChildren(Layer parentLayer, LayerNode item)
        {
            Layer[] children = parentLayer.GetChildren();
            if (children == null)
                return;
            if (children.Length == 0)
                return;
            for (int i = 0; i < children.Length; i++)
            {
                Layer lay = children[i];
                if (lay.IsDeleted == false)
                {
                    LayerNode childItem = new LayerNode(lay, treeView);
                    item.Children.Add(childItem);
                    addChildren(lay, childItem);
                }
            }
            if (parentLayer.IsExpanded && item.Children.Count > 0)
                item.Expanded = true;
        }

    }
}
