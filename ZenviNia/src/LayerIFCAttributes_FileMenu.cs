/*
 * Builds the right-click menu for a tree of document layers and runs its commands, most of which
 * read or write string key/value pairs stored on the chosen layer. A LayerNode keeps one layer's
 * index and caption. LayerTreeView caches the node under the cursor on an alternate-button press,
 * and when the context menu opens it asks that node for items and hands them to the menu. The
 * layer's GG_Type value decides what the menu contains.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Globalization;
using Eto.Drawing;
using Eto.Forms;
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
using ZenviNia;
using ZenviNia.Ifc;

/// <summary>
/// Tree row for one layer; it keeps the layer index rather than the layer itself.
/// </summary>
internal class LayerNode : TreeGridItem
{
    internal int LayerIndex;
    internal LayerContextMenu LayerPanel;
    internal LayerTreeView TreeView;
    /// <summary>
    /// The index is resolved against whichever document is active at call time.
    /// </summary>
    internal Layer GetLayer() { return Rhino.RhinoDoc.ActiveDoc.Layers[LayerIndex]; }
    internal string DisplayText { get { return displayText; } set { displayText = value; } }
    private string displayText = "";
    internal LayerNode(Layer layer, LayerTreeView treeView) : base(layer.Name)
    {
        LayerIndex = layer.LayerIndex;
        TreeView = treeView;
        UpdateDisplayText(layer);
    }
    public override string ToString()
    {
        return DisplayText;
    }
    /// <summary>
    /// The caption is the layer name alone, or, when IFCEntity is set, the name followed by a
    /// bracketed entity, predefined type and Predefined value, with empty parts left out. For
    /// example, name Beams with IFCEntity IfcBeam, IFCPredefinedType BEAM and no Predefined gives
    /// "Beams [IfcBeam:BEAM]".
    /// </summary>
    internal void UpdateDisplayText(Rhino.DocObjects.Layer layer)
    {
        string iE = layer.GetUserString("IFCEntity");
        if (string.IsNullOrEmpty(iE))
            DisplayText = layer.Name;
        else
        {
            string p = layer.GetUserString("Predefined");
            string e = layer.GetUserString("IFCPredefinedType");
            DisplayText = layer.Name + " [" + iE + (string.IsNullOrEmpty(e) ? "" : ":" + e) + (string.IsNullOrEmpty(p) ? "" : ":" + p) + "]";
        }
        base.Tag = DisplayText;
        if (TreeView != null)
            TreeView.ReloadItem(this);
    }

    /// <summary>
    /// Returns no items when GG_Type is missing. The upper-cased type is only the caption of a
    /// submenu and of the final Edit item, because every comparison below ignores case.
    /// </summary>
    internal List<MenuItem> BuildMenuItems(Rhino.DocObjects.Layer layer)
    {
        List<MenuItem> items = new List<MenuItem>();
        string layType = layer.GetUserString("GG_Type");
        if (string.IsNullOrEmpty(layType))
            return items;
        layType = layType.ToUpper();
        // Structural layers get two items at the top, each followed by a separator: the first runs
        // the IFC export for this layer and the second opens the model path dialog.
        if (string.Compare(layType, "Structural", true) == 0)
        {
            items.Add(new ButtonMenuItem { Text = "Create Structural Analysis Model" });
            items[items.Count - 1].Click += onClickExportIFC;
            items.Add(new SeparatorMenuItem());
            items.Add(new ButtonMenuItem { Text = "Create Analysis Model" });
            items[items.Count - 1].Click += onClickImportIFC;
            items.Add(new SeparatorMenuItem());
        }
        ButtonMenuItem itemType = new ButtonMenuItem { Text = layType };
        // Only these four types fill the submenu; any other type gets an empty submenu followed by
        // the Edit item.
        if (string.Compare(layType, "Structural", true) == 0 || string.Compare(layType, "Analysis", true) == 0 ||
            string.Compare(layType, "AnalysisResult", true) == 0 || string.Compare(layType, "AnalysisResults", true) == 0)
        {
            ButtonMenuItem itemAxes = new ButtonMenuItem { Text = StringTable.DecodeString(10123) };
            itemType.Items.Add(itemAxes);
            ButtonMenuItem itemGlobal = new ButtonMenuItem { Text = "Global Axes" };
            itemGlobal.Click += onClickGlobalAxesMenu;
            itemAxes.Items.Add(itemGlobal);
            ButtonMenuItem itemLocal = new ButtonMenuItem { Text = "Local Axes" };
            itemLocal.Click += onClickLocalAxesMenu;
            itemAxes.Items.Add(itemLocal);
            ButtonMenuItem itemTapered = new ButtonMenuItem { Text = "Tapered" };
            itemTapered.Click += onClickTaperedMenu;
            itemAxes.Items.Add(itemTapered);
            List<string> tosubmenu = new List<string>() { "Model Versions:", "Name:", "Comment:" };
            if (string.Compare(layType, "Structural", true) == 0)
                tosubmenu.Add("IFC Entity:");
            if (string.Compare(layType, "Analysis", true) == 0)
            {
                tosubmenu.Add(StringTable.DecodeString(54606));
                tosubmenu.Add("Contributor Entity:");
            }
            foreach (string key in tosubmenu)
                itemType.Items.Add(createStringMenu(key, layer));
            if (string.Compare(layType, "Analysis", true) == 0)
            {
                itemType.Items.Add(createDoubleMenu("Offset", layer));
                itemType.Items.Add(createStringMenu(StringTable.DecodeString(54975), layer));
            }
            // Only the plural AnalysisResults gets this numeric entry; AnalysisResult gets just
            // the axes and the shared keys.
            if (string.Compare(layType, "AnalysisResults", true) == 0)
                itemType.Items.Add(createDoubleMenu(StringTable.DecodeString(54927), layer));
        }
        items.Add(itemType);

        ButtonMenuItem itemEdit = new ButtonMenuItem { Text = "Edit " + layType };
        itemEdit.Click += onClickLinkURLMenu;
        items.Add(itemEdit);
        return items;
    }
    /// <summary>
    /// The caption is the key plus a space and the stored value, if there is one; the key also goes
    /// into Tag, so the handler never has to parse the caption.
    /// </summary>
    private ButtonMenuItem createStringMenu(string key, Rhino.DocObjects.Layer layer)
    {
        string t = key; 
        string us = layer.GetUserString(key);
        if (!string.IsNullOrEmpty(us))
            t = key + " " + us;
        ButtonMenuItem item = new ButtonMenuItem { Text = t, Tag = key };
        item.Click += onClickStringMenu;
        return item;
    }
    /// <summary>
    /// The caption reads "key = value" only when the stored text parses with ggBasic.niDOT. No Tag
    /// is set, so the handler recovers the key and the default from the caption.
    /// </summary>
    private ButtonMenuItem createDoubleMenu(string key, Rhino.DocObjects.Layer layer)
    {
        string t = key;
        string us = layer.GetUserString(key);
        double d;
        if (!string.IsNullOrEmpty(us) && double.TryParse(us, NumberStyles.Any, ggBasic.niDOT, out d))
            t = key + " = " + d.ToString(ggBasic.niDOT);
        ButtonMenuItem item = new ButtonMenuItem { Text = t };
        item.Click += onClickDoubleMenu;
        return item;
    }
    /// <summary>
    /// The caption is split at '='. For "Offset = 2.5" the '=' is at index 7, so Substring(0, 6)
    /// drops the space and gives "Offset", and the rest parses to 2.5, which becomes the default.
    /// Without '=' the whole caption is the key and no default is offered.
    /// </summary>
    private void onClickDoubleMenu(object sender, EventArgs e)
    {
        ButtonMenuItem b = sender as ButtonMenuItem;
        if (b == null)
            return;
        string k = b.Text;
        double def = double.NaN;
        int i = k.IndexOf('=');
        if (i > 0)
        {
            k = b.Text.Substring(0, i - 1);
            def = double.Parse(b.Text.Substring(i + 1), ggBasic.niDOT);
        }
        GetNumber gs = new GetNumber();
        gs.SetCommandPrompt(k);
        if (!double.IsNaN(def))
            gs.SetDefaultNumber(def);
        gs.AcceptNothing(true);
        if (gs.Get() != Rhino.Input.GetResult.Number)
            return;
        Layer curLay = GetLayer();
        double d = gs.Number();
        // The value is written with ggBasic.niDOT so createDoubleMenu parses it back in the same
        // format; the caption shows it only once the menu is built again.
        curLay.SetUserString(k, d.ToString(ggBasic.niDOT));
        ggBasic.printMessage(k + " set to " + d.ToString());
    }
    private void onClickStringMenu(object sender, EventArgs e)
    {
        ButtonMenuItem b = sender as ButtonMenuItem;
        if (b == null)
            return;
        // String captions are built as "key value" with no '=', so the key is taken from the tag
        // and the default from the stored value.
        string k = b.Tag as string ?? b.Text;
        string def = GetLayer().GetUserString(k) ?? "";
        int i = k.IndexOf('=');
        if (i > 0)
        {
            k = b.Text.Substring(0, i - 1);
            def = b.Text.Substring(i + 1);
        }
        GetString gs = new GetString();
        gs.SetCommandPrompt(k);
        gs.SetDefaultString(def);
        gs.AcceptNothing(true);
        if (gs.Get() != Rhino.Input.GetResult.String)
            return;
        Layer curLay = GetLayer();
        string s = gs.StringResult();
        curLay.SetUserString(k, s);
        ggBasic.printMessage(k + " set to " + s);
    }
    private void onClickLinkURLMenu(object sender, EventArgs e)
    {
        Layer curLay = GetLayer();
        string sURL = curLay.GetUserString("IFCURL");
        if (string.IsNullOrEmpty(sURL))
            return;
        string[] urls = sURL.Split(StringTable.DecodeString(54810).ToCharArray());
        if (urls != null && urls.Length > 0)
            sURL = urls[0];
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://" + sURL + "/") { UseShellExecute = true });
    }
    /// <summary>
    /// Turns the active construction plane into an IfcAxis2Placement3D inside a new IFC4X2 database
    /// set to XML. Its ToString text goes under IFCLocalPlacement and IFCPlacementOffset is
    /// blanked. An invalid plane changes nothing.
    /// </summary>
    private void onClickGlobalAxesMenu(object sender, EventArgs e)
    {
        Plane p = ConstructionPlaneSource.ActiveConstructionPlane();
        if (p.IsValid == false)
            return;
        Layer curLay = GetLayer();
        IfcAxis2Placement3D global = new IfcAxis2Placement3D(new DatabaseIfc(false, ReleaseVersion.IFC4X2) { Format = FormatIfcSerialization.XML }, p);
        curLay.SetUserString("IFCLocalPlacement", global.ToString());
        curLay.SetUserString("IFCPlacementOffset", "");
    }
    /// <summary>
    /// Only the two placement angle strings are blanked; IFCLocalPlacement is left as it is.
    /// </summary>
    private void onClickLocalAxesMenu(object sender, EventArgs e)
    {
        Layer curLay = GetLayer();
        curLay.SetUserString("IFCPlacementAngleX", "");
        curLay.SetUserString("IFCPlacementAngleY", "");
    }
    /// <summary>
    /// A placement string stored under a string-table key takes priority. Without one, the named
    /// construction plane given by DefaultCPlane is applied, and a message is printed if that name
    /// is not found.
    /// </summary>
    private void onClickTaperedMenu(object sender, EventArgs e)
    {
        Layer curLay = GetLayer();
        string g = curLay.GetUserString(StringTable.DecodeString(55074));
        Plane p = Plane.WorldXY;
        Rhino.RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
        if (string.IsNullOrEmpty(g))
        {
            g = curLay.GetUserString("DefaultCPlane");
            if (string.IsNullOrEmpty(g))
                return;
            int j = doc.NamedConstructionPlanes.Find(g);
            if (j < 0)
            {
                ggBasic.printMessage("Construction Plane not found:" + g);
                return;
            }
            doc.Views.ActiveView.ActiveViewport.SetConstructionPlane(doc.NamedConstructionPlanes[j]);
            return;
        }
        // The first IfcAxis2Placement3D parsed from the text supplies the plane; if none is found,
        // World XY is applied.
        IfcAxis2Placement3D a = ((System.Collections.IEnumerable)DatabaseIfc.ParseString(g)).OfType<IfcAxis2Placement3D>().FirstOrDefault();
        if (a != null)
            p = a.Plane();
        doc.Views.ActiveView.ActiveViewport.SetConstructionPlane(p);
    }

    /// <summary>
    /// Export exceptions are printed with their stack trace instead of escaping the click handler.
    /// </summary>
    private void onClickExportIFC(object sender, EventArgs e)
    {
        try
        {
            Layer lay = GetLayer();
            GGRhinoUtil.Instance.ExportIFC(false, RhinoDoc.ActiveDoc, lay);
        }
        catch (Exception ex)
        {
            ggBasic.printMessage(ex.Message + "Stack:\n" + ex.StackTrace);
        }
    }
    /// <summary>
    /// The dialog is prefilled with the stored model path. If none is stored, it shows the JSON of
    /// the IFC database loaded from the active document, and a serialization failure leaves it
    /// empty.
    /// </summary>
    private void onClickImportIFC(object sender, EventArgs e)
    {
        string path = "";
        string sp = GGRhinoUtil.Instance.GetStoredModelPath();
        if (string.IsNullOrEmpty(sp))
        {
            DatabaseIfc db = GGRhinoUtil.Instance.LoadDatabaseFromDocument(RhinoDoc.ActiveDoc);
            if (db != null)
            {
                try
                {
                    path = db.Json().ToString();
                }
                catch (Exception)
                { }
            }
        }
        else
            path = sp;
        MultilineTextDialog menu = new MultilineTextDialog("Import IFC", path);
        if (menu.ShowModal(Rhino.UI.RhinoEtoApp.MainWindow))
        {
            string s = menu.EnteredText;
            try
            {
                // Text naming an existing file is kept only as the selected model path. Any other
                // text, or an exception while checking, goes to StoreModelPath instead.
                if (File.Exists(s))
                {
                    GGRhinoUtil.Instance.StoreSelectedModelPath(s);
                    return;
                }
            }
            catch (Exception)
            { }
            GGRhinoUtil.Instance.StoreModelPath(s, RhinoDoc.ActiveDoc);
        }
    }
}

/// <summary>
/// Remembers which node was right-clicked so the context menu can be built for it when it opens.
/// </summary>
internal class LayerTreeView : Eto.Forms.TreeGridView
{
    internal TreeGridItemCollection RootItems;
    private LayerNode selectedItem = null;
    /// <summary>
    /// Set when a menu opens and cleared by a left press or any release, so right presses while a
    /// menu is showing keep the cached node.
    /// </summary>
    private bool ignoreRightMouseDown = false;
    private void onLeftMouseDown(object sender, EventArgs e)
    {
        ignoreRightMouseDown = false;
    }
    private void onMouseUp(object sender, EventArgs e)
    {
        ignoreRightMouseDown = false;
    }
    /// <summary>
    /// Cache item under mouse for when context menu is opening 
    /// </summary>
    private void onMouseDown(object sender, MouseEventArgs e)
    {
        MouseButtons buttons = e.Buttons;
        if (buttons == MouseButtons.Alternate && !ignoreRightMouseDown)
        {
            try
            {
                // An item that is not a LayerNode caches null; an exception, for example when
                // there is no cell, keeps the previously cached node.
                TreeGridCell cell = GetCellAt(e.Location);
                selectedItem = cell.Item as LayerNode;
            }
            catch
            { }
        }
    }
    private void onContextMenu(object sender, EventArgs e)
    {
        ignoreRightMouseDown = true;
        LayerContextMenu contextMenu = sender as LayerContextMenu;
        if (contextMenu == null)
            return;
        // Reset on every opening, even when no items follow.
        contextMenu.actionHandled = false;
        LayerNode item = selectedItem;
        if (item == null)
            return;
        Layer lay = item.GetLayer();
        if (lay == null)
            return;

        List<MenuItem> items = item.BuildMenuItems(lay);
        contextMenu.BuildMenuItems(item, items);
    }
}
