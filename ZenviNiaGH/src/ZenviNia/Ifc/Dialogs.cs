/*
 * Provides two pieces of Rhino IFC UI: an Eto modal dialog that shows the text of a file beside
 * the assembly and returns true only after the user ticks a confirmation box and presses Continue,
 * and a builder that fills a Windows Forms context menu with Add Ifc, asset-generation and
 * asset-type entries. The menu trees are built by reflection, recursing from a given IFC type
 * through every type in its assembly that derives directly from it. Any enum PredefinedType
 * property adds one leaf per enum name. The click handlers and prebuilt items come from private
 * fields, and some sections are left out when their field is null.
 */
using System.Linq;
using Eto.Drawing;
using Eto.Forms;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using ZenviNia.Ifc;
using Rhino;
using Rhino.DocObjects;
namespace ZenviNia.Ifc
{
    /// <summary>
    /// Confirmation dialog whose result is true only when the checkbox has been ticked and Continue
    /// pressed; Cancel or closing the window yields false.
    /// </summary>
    class ConfirmModelMatch : Dialog<Boolean>
    {
        public ConfirmModelMatch()
        {
            Padding = 5;
            // Preset so that closing the window by any route other than Continue makes ShowModal
            // return false.
            Result = false;
            Title = "Warning - Model Validation";
            Height = 600;
            Width = 1000;
            WindowStyle = WindowStyle.Default;
            Eto.Drawing.Padding padEdge = new Eto.Drawing.Padding(5, 10, 5, 5);
            Size spacing = new Size(5, 5);

            Eto.Forms.Button btnOK = new Eto.Forms.Button() { Text = "Continue" };
            // Continue is the default button but starts disabled; only Cbx_CheckedChanged enables
            // it, so the dialog cannot return true before the box is ticked.
            DefaultButton = btnOK;
            DefaultButton.Click += OkClick;
            DefaultButton.Enabled = false;
            Eto.Forms.Button btnCancel = new Eto.Forms.Button() { Text = "Cancel Import" };
            AbortButton = btnCancel;
            AbortButton.Click += CancelClick;
            TextArea textArea = new TextArea()
            {
                ReadOnly = true,
                Text = ""
            };
            String tfn = "";
            // Reads the warning text from a file in the executing assembly's folder; any exception
            // is swallowed, leaving the text area empty and the dialog still usable.
            try
            {
                tfn = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                tfn = System.IO.Path.Combine(tfn, "// test.txt");
                textArea.Text = System.IO.File.ReadAllText(tfn);
            }
            catch
            {
            }

            var layoutTextArea = new TableLayout()
            {
                Padding = padEdge,
                Spacing = spacing,
                Rows = { new TableRow(textArea) }
            };
            var cbx = new Eto.Forms.CheckBox { Text = "Yes I know what I am doing, continue Import", Checked = false };
            cbx.CheckedChanged += Cbx_CheckedChanged;
            TableLayout buttonLayout = new TableLayout()
            {
                Padding = padEdge,
                Spacing = spacing,
                Rows = { new TableRow(DefaultButton, AbortButton, cbx) }
            };
            // The buttons-and-checkbox row is stacked above the text area.
            Content = new TableLayout()
            {
                Padding = new Eto.Drawing.Padding(5),
                Spacing = new Size(5, 5),
                Rows = { new TableRow(buttonLayout) , new TableRow(layoutTextArea) }
            };
        }
        /// <summary>
        /// Enables Continue when the box becomes checked; unchecking does not disable it again, so
        /// once ticked the user may continue.
        /// </summary>
        private void Cbx_CheckedChanged(object sender, EventArgs e)
        {
            Eto.Forms.CheckBox cb = sender as Eto.Forms.CheckBox;
            if (cb != null && cb.Checked == true)
                DefaultButton.Enabled = true;
        }
        void OkClick(object sender, EventArgs e)
        {
            Close(true);
        }
        void CancelClick(object sender, EventArgs e)
        {
            Close(false);
        }
    }
    /// <summary>
    /// Adds IFC entries to a Windows Forms context menu, and builds the Eto and ToolStrip type
    /// trees those entries use.
    /// </summary>
    class ContextMenuStripExtensions
    {
        /// <summary>
        /// Optional item appended to the end of the Add Ifc submenu when not null.
        /// </summary>
        private ToolStripItem tsAddIfcNestedLayer;
        /// <summary>
        /// Appended under Generate Assets after the Multiple Asset Instances entry.
        /// </summary>
        private ToolStripItem tsiAssetInstanceGeneration;
        private EventHandler addBuildingElement;
        private EventHandler generateMultipleAssetInstances;
        private EventHandler generateMultiAssetTypes;
        private EventHandler changeMultipleAssetTypeInstances;
        private EventHandler addSpatialElement;
        private EventHandler additionalEvent;
        private ToolStripMenuItem tsmPrimary;
        private ToolStripMenuItem tsmSecondary;
        /// <summary>
        /// Prebuilt asset-type items; when this is null the whole asset-type section, including
        /// Type Existing Instances, is skipped.
        /// </summary>
        private ToolStripItem[] tsmAssetTypeGeneration;
        private ToolStripItem[] tsmAssetInstanceTypeChange;

        /// <summary>
        /// Static, so shared by all menus built in the process: records subtype names already
        /// accepted by the Eto Constructor, and a recorded name is accepted later without its
        /// Obsolete check.
        /// </summary>
        internal static HashSet<String> possibleBuilds = new HashSet<String>();

        /// <summary>
        /// Without a layer, mySplit stays false, so neither Generate Assets nor Type Existing
        /// Instances is added.
        /// </summary>
        internal void AddIfcItems(ContextMenuStrip menu, List<ToolStripItem> listTsi)
        {
            AddIfcItems(menu, listTsi, null);
        }
        /// <summary>
        /// Appends the items in listTsi followed by the IFC sections, choosing which to show from
        /// the layer's sublayer count and its Ifc user string.
        /// </summary>
        internal void AddIfcItems(ContextMenuStrip menu, List<ToolStripItem> listTsi, Layer layer)
        {
            // True only for a layer with two or more sublayers; it gates the multi-instance
            // sections.
            bool mySplit = false;
            // Stays true unless the layer's Ifc user string names a subclass of IfcElement; while
            // true, the whole-layer and spatial, grid and system entries are offered.
            bool mySplitHide = true;
            var myParentLayer = layer != null;
            if (myParentLayer == true)
            {
                Layer[] subLayers = layer.GetChildren();
                // One child, or a null array, leaves mySplit false; two or more children set it.
                if (subLayers != null && subLayers.Length > 1)
                    mySplit = true;
                string sType = layer.GetUserString("Ifc");
                if (!string.IsNullOrEmpty(sType))
                {
                    // When the lookup returns null, mySplitHide keeps its default of true.
                    Type baseType = ZenviNia.Ifc.BaseClassIfc.GetType(sType);
                    if (baseType != null)
                    {
                        // Element layers hide the single-layer entries; context and
                        // spatial-structure layers keep them, as do layers of any other type.
                        if (baseType.IsSubclassOf(typeof(ZenviNia.Ifc.IfcElement)))
                            mySplitHide = false;
                        else if (baseType.IsSubclassOf(typeof(ZenviNia.Ifc.IfcContext)) || baseType.IsSubclassOf(typeof(ZenviNia.Ifc.IfcSpatialStructureElement)))
                            mySplitHide = true;
                    }
                }
            }
            // Caller items come first, then a separator and the Add Ifc submenu, which in this
            // branch always holds Building Element.
            if (listTsi.Count > 0)
            {
                foreach (ToolStripItem tsi in listTsi)
                    menu.Items.Add(tsi);
                menu.Items.Add(new ToolStripSeparator());
                ToolStripMenuItem tsmAddIfc = new ToolStripMenuItem("Add Ifc");
                menu.Items.Add(tsmAddIfc);
                tsmAddIfc.DropDownItems.Add("Building Element", null, addBuildingElement);
                if (mySplitHide)
                    tsmAddIfc.DropDownItems.AddRange(SingleLayerObjects(addBuildingElement, addSpatialElement));
                if (tsAddIfcNestedLayer != null)
                    tsmAddIfc.DropDownItems.Add(tsAddIfcNestedLayer);
            }
            else
            {
                // With no caller items the submenu is titled with an ellipsis, and Building
                // Element is offered only when a layer was given.
                ToolStripMenuItem tsmAddIfc = new ToolStripMenuItem("Add Ifc...");
                menu.Items.Add(tsmAddIfc);
                if (layer != null)
                    tsmAddIfc.DropDownItems.Add("Building Element", null, addBuildingElement);
                if (mySplitHide)
                    tsmAddIfc.DropDownItems.AddRange(SingleLayerObjects(addBuildingElement, addSpatialElement));
                if (tsAddIfcNestedLayer != null)
                    tsmAddIfc.DropDownItems.Add(tsAddIfcNestedLayer);
            }
            // Needs both a handler and a layer with more than one sublayer.
            if (generateMultipleAssetInstances != null && mySplit)
            {
                menu.Items.Add(new ToolStripSeparator());
                ToolStripMenuItem tsmGenerateAssets = new ToolStripMenuItem("Generate Assets");
                menu.Items.Add(tsmGenerateAssets);
                tsmGenerateAssets.DropDownItems.Add("Multiple Asset Instances", null, generateMultipleAssetInstances);
                tsmGenerateAssets.DropDownItems.Add(tsiAssetInstanceGeneration);
            }
            if (tsmAssetTypeGeneration != null)
            {
                menu.Items.Add(new ToolStripSeparator());
                ToolStripMenuItem tsmToAssetType = new ToolStripMenuItem("BuildIfc - To Asset Type");
                menu.Items.Add(tsmToAssetType);
                tsmToAssetType.DropDownItems.Add("Generate Multiple Asset Types", null, generateMultiAssetTypes);
                tsmToAssetType.DropDownItems.AddRange(tsmAssetTypeGeneration);
                // Type Existing Instances is added to the top-level menu rather than under the
                // asset-type item, and needs the same multi-sublayer layer.
                if (changeMultipleAssetTypeInstances != null && mySplit)
                {
                    ToolStripMenuItem tsmExisting = new ToolStripMenuItem("Type Existing Instances");
                    menu.Items.Add(tsmExisting);
                    tsmExisting.DropDownItems.Add("Change Multiple Asset Type Instances", null, changeMultipleAssetTypeInstances);
                    tsmExisting.DropDownItems.AddRange(tsmAssetInstanceTypeChange);
                }
            }
        }

        /// <summary>
        /// Returns a whole-layer item, the spatial-structure, grid and system type trees, and a
        /// closing separator; eSpatial is reached only through USERDEFINED predefined values.
        /// </summary>
        private ToolStripItem[] SingleLayerObjects(EventHandler eDefault, EventHandler eSpatial)
        {
            return new List<ToolStripItem>()
            {
                new ToolStripMenuItem("Complete Layer (all other object inputs ignored)", null, eDefault),
                Constructor(typeof(IfcSpatialStructureElement), eDefault, eSpatial),
                Constructor(typeof(IfcGrid), eDefault, eSpatial),
                Constructor(typeof(IfcSystem), eDefault, eSpatial),
                new ToolStripSeparator(),
            }.ToArray();
        }

        /// <summary>
        /// Eto counterpart of SingleLayerObjects in which every item shares one handler.
        /// </summary>
        private List<Eto.Forms.MenuItem> Constructors(EventHandler<EventArgs> addEvent)
        {
            List<Eto.Forms.MenuItem> possibleConstructors = new List<Eto.Forms.MenuItem>();
            Eto.Forms.ButtonMenuItem tsmiEDe = new Eto.Forms.ButtonMenuItem() { Text = "Complete Layer (all other model inputs ignored)" };
            tsmiEDe.Click += addEvent;
            possibleConstructors.Add(tsmiEDe);
            possibleConstructors.Add(Constructor(typeof(IfcSpatialStructureElement), addEvent));
            possibleConstructors.Add(Constructor(typeof(IfcGrid), addEvent));
            possibleConstructors.Add(Constructor(typeof(IfcSystem), addEvent));
            possibleConstructors.Add(new Eto.Forms.SeparatorMenuItem());
            return possibleConstructors;
        }
        /// <summary>
        /// Builds an Eto menu item for the type. The item is clickable only when the type is not
        /// abstract. Non-obsolete direct subtypes are nested under it recursively, and the values
        /// of an enum PredefinedType are added as leaves.
        /// </summary>
        internal static Eto.Forms.ButtonMenuItem Constructor(Type type, EventHandler<EventArgs> addEvent)
        {
            Eto.Forms.ButtonMenuItem tsmi = new Eto.Forms.ButtonMenuItem { Text = type.Name };
            if (!type.IsAbstract)
                tsmi.Click += addEvent;
            List<Type> subTypes = new List<Type>();
            // Only direct subclasses in the same assembly are considered here; deeper descendants
            // appear through the recursion.
            foreach (var subType in type.Assembly.GetTypes().Where(L => L.BaseType == type))
            {
                string sName = subType.Name;
                // A name already in possibleBuilds is accepted at once; otherwise Obsolete types
                // are dropped, and the rest are accepted and recorded.
                if (possibleBuilds.Contains(sName))
                    subTypes.Add(subType);
                else if (subType.GetCustomAttribute<ObsoleteAttribute>() != null)
                    continue;
                else
                {
                    subTypes.Add(subType);
                    possibleBuilds.Add(sName);
                }
            }
            if (subTypes.Count > 0)
            {
                // Because the item now opens a submenu, a concrete type gets its own entry at the
                // top of it so it stays selectable.
                if(!type.IsAbstract)
                {
                    var tsmiDefault = new Eto.Forms.ButtonMenuItem { Text = type.Name };
                    tsmiDefault.Click += addEvent;
                    tsmi.Items.Add(tsmiDefault);
                }
                // Sorted by name so the order does not depend on the order reflection returns.
                foreach (Type subType in subTypes.OrderBy(L => L.Name))
                    tsmi.Items.Add(Constructor(subType, addEvent));
            }
            // For an enum PredefinedType, each enum name becomes a clickable child; for example,
            // an enum with the names A, USERDEFINED and NOTDEFINED adds three items.
            PropertyInfo pi = type.GetProperty("PredefinedType");
            if (pi != null)
            {
                Type pdt = pi.PropertyType;
                // At most one tuple is added, and its label is empty, so the names attach directly
                // to tsmi rather than to an intermediate item.
                List<Tuple<String, String[]>> names = new List<Tuple<String, String[]>>();
                if (pdt.IsEnum)
                    names.Add(new Tuple<string, string[]>("", Enum.GetNames(pdt)));
                foreach (Tuple<String, String[]> names2 in names)
                {
                    var tsmiType = tsmi;
                    if (!string.IsNullOrEmpty(names2.Item1))
                    {
                        tsmiType = new Eto.Forms.ButtonMenuItem() { Text = names2.Item1 };
                        tsmiType.Click += addEvent;
                        tsmi.Items.Add(tsmiType);
                    }
                    foreach (String name in names2.Item2)
                    {
                        if (string.Compare(name, "USERDEFINED", true) == 0)
                        {
                            var tsmiChild = new Eto.Forms.ButtonMenuItem { Text = name };
                            tsmiChild.Click += addEvent; tsmiType.Items.Add(tsmiChild);
                        }
                        else
                        {
                            var tsmiChild = new Eto.Forms.ButtonMenuItem { Text = name };
                            tsmiChild.Click += addEvent; tsmiType.Items.Add(tsmiChild);
                        }
                    }
                }
            }
            return tsmi;
        }

        /// <summary>
        /// ToolStrip version of the type tree. addEvent handles type picks and ordinary predefined
        /// values, while addEventDefault handles only USERDEFINED.
        /// </summary>
        internal static ToolStripMenuItem Constructor(Type type, EventHandler addEvent, EventHandler addEventDefault)
        {
            var tsmi = new ToolStripMenuItem(type.Name, null, addEvent);
            List<Type> subTypes = new List<Type>();
            foreach (var subType in type.Assembly.GetTypes().Where(L => L.BaseType == type))
            {
                // Names ending in TypeEnum are skipped here, whereas the Eto overload filters by
                // the Obsolete attribute instead.
                if (subType.Name.EndsWith("TypeEnum"))
                    continue;
                subTypes.Add(subType);
            }
            if (subTypes.Count > 0)
            {
                // A concrete type with subtypes repeats itself as the first child so that it can
                // still be picked from its own submenu.
                if (!type.IsAbstract)
                    tsmi.DropDownItems.Add(type.Name, null, addEvent);
                foreach (Type subType in subTypes.OrderBy(L => L.Name))
                    tsmi.DropDownItems.Add(Constructor(subType, addEvent, addEventDefault));
            }
            PropertyInfo pi = type.GetProperty("PredefinedType");
            if (pi != null)
            {
                Type pdt = pi.PropertyType;
                List<Tuple<String, String[]>> names = new List<Tuple<String, String[]>>();
                if (pdt.IsEnum)
                    names.Add(new Tuple<string, string[]>("", Enum.GetNames(pdt)));
                foreach (Tuple<String, String[]> names2 in names)
                {
                    var tsmiType = tsmi;
                    if (!string.IsNullOrEmpty(names2.Item1))
                    {
                        tsmiType = new ToolStripMenuItem(names2.Item1);
                        tsmi.DropDownItems.Add(tsmiType);
                    }
                    foreach (String name in names2.Item2)
                    {
                        // USERDEFINED, matched case-insensitively, fires addEventDefault, and
                        // every other name fires addEvent; called from SingleLayerObjects, this
                        // routes USERDEFINED to the spatial handler.
                        if (string.Compare(name, "USERDEFINED", true) == 0)
                            tsmiType.DropDownItems.Add(name, null, addEventDefault);
                        else
                            tsmiType.DropDownItems.Add(name, null, addEvent);
                    }
                }
            }
            return tsmi;
        }
        /// <summary>
        /// Builds a menu mirroring a classification-reference tree, labelled "Identification -
        /// Name", with switchClicked on every selectable entry.
        /// </summary>
        internal static ToolStripMenuItem Constructor(ZenviNia.Ifc.IfcClassificationReference iref, EventHandler switchClicked)
        {
            ToolStripMenuItem tsmi = new ToolStripMenuItem(iref.Identification + " - " + iref.Name);
            int count = iref.HasReferences.Count;
            // A reference with children gets a first sub-item carrying its own label and the
            // handler, because its parent item opens a submenu; a leaf is wired directly instead.
            if (count > 0)
            {
                ToolStripMenuItem tsmiR = new ToolStripMenuItem(iref.Identification + " - " + iref.Name);
                ToolStripMenuItem tsmiRef = tsmiR;
                EventHandler eventHandler = switchClicked;
                tsmiRef.Click += eventHandler;
                tsmi.DropDownItems.Add(tsmiR);
            }
            if (count <= 0)
                tsmi.Click += switchClicked;
            // Children are built recursively; for example, a reference with two leaf children
            // shows its own entry plus two clickable items.
            foreach (ZenviNia.Ifc.IfcClassificationReference iref2 in iref.HasReferences)
                tsmi.DropDownItems.Add(Constructor(iref2, switchClicked));
            return tsmi;
        }
    }
}
