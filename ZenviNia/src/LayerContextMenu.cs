/*
 * Builds an Eto context menu for a layer node and writes the entry the user picks into a user
 * string on that node's layer, or on each of its child layers. BuildMenuItems fills the menu from
 * three sources: the caller's items, type trees that BuildTypeMenuItem builds by reflection
 * (direct subclasses plus PredefinedType enum names), and a static list of recently used "By"
 * names. Each click goes through OnItemClicked or OnItemClickedRecursive into ApplyLayerEntity,
 * which builds the entry from the clicked item's text and its parent item's text. The static
 * fields recentNames, recentOrder and seenTypeNames are shared by every instance. The static
 * ToolStrip builders make similar WinForms trees for types and classification references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Windows.Forms;

class LayerContextMenu : Eto.Forms.ContextMenu {
    /// <summary>
    /// recentNames and recentOrder together hold at most 10 recent names for all instances. The set
    /// answers lookups, and the list keeps the order of use with the oldest name at index 0, so the
    /// two must always be changed together.
    /// </summary>
    private static HashSet<string> recentNames = new HashSet<string>();
    private static List<string> recentOrder = new List<string>();
    /// <summary>
    /// BuildMenuItems sets this field and ApplyLayerEntity reads it, so BuildMenuItems must run
    /// before any click reaches the handlers.
    /// </summary>
    private LayerNode node;
    /// <summary>
    /// Once this is true, OnItemClicked and OnItemClickedRecursive do nothing, so a menu instance
    /// applies at most one click. Nothing in this class sets it back to false.
    /// </summary>
    internal bool actionHandled = false;

    /// <summary>
    /// The constructor creates both delegates once, so every item built by BuildMenuItems shares
    /// the same two handler instances.
    /// </summary>
    private EventHandler<EventArgs> clickHandler;
    private EventHandler<EventArgs> recursiveClickHandler;

    internal LayerContextMenu() {
        clickHandler = new EventHandler<EventArgs>(OnItemClicked);
        recursiveClickHandler = new EventHandler<EventArgs>(OnItemClickedRecursive);
    }
    internal static void AddRecentLayerName(String name) {
        // The "by" test ignores case here, while ApplyLayerEntity calls this only for entries
        // starting with an exact "By". A name that does not start with "by" returns at this check.
        if (!name.ToLower().StartsWith("by"))
            return;
        // A name that is already present moves to the end of recentOrder, and the count does not
        // change.
        if (recentNames.Contains(name)) {
            recentOrder.Remove(name);
            recentOrder.Add(name);
            return;
        }
        // At 10 names the oldest is evicted before the new one is added, so the count stays at 10.
        // For example, after names A through J, adding K drops A.
        if (recentNames.Count >= 10) {
            recentNames.Remove(recentOrder[0]);
            recentOrder.RemoveAt(0);
        }
        recentNames.Add(name);
        recentOrder.Add(name);
    }

    /// <summary>
    /// BuildMenuItems clears the menu first, so calling it again rebuilds the menu and does not
    /// append to the old one.
    /// </summary>
    internal void BuildMenuItems(LayerNode layerNode, List<Eto.Forms.MenuItem> items) {
        base.Items.Clear();
        node = layerNode;
        Rhino.DocObjects.Layer nodeLayer = layerNode.GetLayer();
        Rhino.DocObjects.Layer layer = nodeLayer;
        // hasChildren decides whether the "Select All in same Layer" submenu is added.
        // allowNonElement is false only when the layer declares a type derived from IfcElement,
        // and in that case the Use Layer, spatial, grid and system entries are left out.
        bool hasChildren = false, allowNonElement = true;
        Rhino.DocObjects.Layer[] childs = layer.GetChildren();
        if (childs != null && childs.Length > 1)
            hasChildren = true;
        // The declared value is looked up as a type name through BaseClassIfc.GetType. An empty
        // value, or one that resolves to no type, leaves allowNonElement true.
        string declared = layer.GetUserString(StringTable.DecodeString(2162));
        if (!string.IsNullOrEmpty(declared)) {
            Type declaredType = ZenviNia.Ifc.BaseClassIfc.GetType(declared);
            if (declaredType != null) {
                if (declaredType.IsSubclassOf(typeof(ZenviNia.Ifc.IfcElement)))
                    allowNonElement = false;
            }
        }
        // When the caller passes items, they come first, followed by the "IfcEntity Layer" submenu
        // with Custom, the IfcElement tree and the recent names. In this branch the non-element
        // type items go at the top level of the menu.
        if (items != null && items.Count > 0) {
            foreach (Eto.Forms.MenuItem mi in items)
                base.Items.Add(mi);
            Eto.Forms.ButtonMenuItem entityItem;
            base.Items.Add(new Eto.Forms.SeparatorMenuItem());
            entityItem = new Eto.Forms.ButtonMenuItem() { Text = "IfcEntity Layer" };
            base.Items.Add(new Eto.Forms.SeparatorMenuItem());
            Eto.Forms.ButtonMenuItem customItem = new Eto.Forms.ButtonMenuItem() { Text = "Custom" };
            customItem.Click += clickHandler;
            entityItem.Items.Add(customItem);
            entityItem.Items.Add(new Eto.Forms.SeparatorMenuItem());
            if (allowNonElement) {
                List<Eto.Forms.MenuItem> typeItems = BuildLayerTypeItems(clickHandler);
                base.Items.AddRange(typeItems);
            }
            entityItem.Items.Add(BuildTypeMenuItem(typeof(ZenviNia.Ifc.IfcElement), clickHandler));
            base.Items.Add(entityItem);
            if (recentNames.Count > 0) {
                entityItem.Items.Add(new Eto.Forms.SeparatorMenuItem());
                // Recent names are listed in alphabetical order, not in order of use, because the
                // set is sorted by OrderBy.
                foreach (string recent in recentNames.OrderBy(x => x).ToList()) {
                    Eto.Forms.ButtonMenuItem recentItem = new Eto.Forms.ButtonMenuItem() { Text = recent };
                    entityItem.Items.Add(recentItem);
                    recentItem.Click += clickHandler;
                }
            }
        }
        else {
            // Without caller items, every choice goes under "IfcEntity Type", with "Same as Layer"
            // first when the node has a layer.
            Eto.Forms.ButtonMenuItem typeItem = new Eto.Forms.ButtonMenuItem() { Text = "IfcEntity Type" };
            base.Items.Add(typeItem);
            if (nodeLayer != null) {
                Eto.Forms.ButtonMenuItem sameItem = new Eto.Forms.ButtonMenuItem() { Text = "Same as Layer" };
                sameItem.Click += clickHandler;
                typeItem.Items.Add(sameItem);
            }
            if (allowNonElement) {
                List<Eto.Forms.MenuItem> typeItems = BuildLayerTypeItems(clickHandler);
                typeItem.Items.AddRange(typeItems);
            }
            typeItem.Items.Add(BuildTypeMenuItem(typeof(ZenviNia.Ifc.IfcElement), clickHandler));
            if (recentNames.Count > 0) {
                typeItem.Items.Add(new Eto.Forms.SeparatorMenuItem());
                foreach (string recent in recentNames.OrderBy(x => x).ToList()) {
                    Eto.Forms.ButtonMenuItem recentItem = new Eto.Forms.ButtonMenuItem() { Text = recent };
                    typeItem.Items.Add(recentItem);
                    recentItem.Click += clickHandler;
                }
            }
        }
        // Items in this submenu use recursiveClickHandler, so ApplyLayerEntity writes the entry to
        // every child layer node and not to this node.
        if (this.recursiveClickHandler != null & hasChildren) {
            base.Items.Add(new Eto.Forms.SeparatorMenuItem());
            var selectAllItem = new Eto.Forms.ButtonMenuItem() { Text = "Select All in same Layer" };
            base.Items.Add(selectAllItem);
            Eto.Forms.ButtonMenuItem customItem = new Eto.Forms.ButtonMenuItem() { Text = "Custom" };
            customItem.Click += this.recursiveClickHandler;
            selectAllItem.Items.Add(customItem);
            selectAllItem.Items.Add(BuildTypeMenuItem(typeof(ZenviNia.Ifc.IfcElement), this.recursiveClickHandler));
            if (recentNames.Count > 0) {
                selectAllItem.Items.Add(new Eto.Forms.SeparatorMenuItem());
                foreach (string recent in recentNames.OrderBy(x => x).ToList()) {
                    Eto.Forms.ButtonMenuItem recentItem = new Eto.Forms.ButtonMenuItem() { Text = recent };
                    selectAllItem.Items.Add(recentItem);
                    recentItem.Click += this.recursiveClickHandler;
                }
            }
        }
    }

    /// <summary>
    /// This handler works like OnItemClicked but has no actionHandled guard, so it applies every
    /// time it fires.
    /// </summary>
    internal void OnMenuItemSelected(object sender, EventArgs e) {
        Eto.Forms.ButtonMenuItem senderItem = sender as Eto.Forms.ButtonMenuItem;
        if (senderItem != null) {
            Eto.Forms.ButtonMenuItem item = senderItem;
            string parentText = "";
            // The parent's text, usually a type name, becomes the prefix in ApplyLayerEntity.
            // Clicking item X inside submenu P produces the entry "P X".
            Eto.Forms.ButtonMenuItem parent = senderItem.Parent as Eto.Forms.ButtonMenuItem;
            if (parent != null)
                parentText = parent.Text;
            ApplyLayerEntity(item.Text, parentText, false);
        }
    }
    internal void OnItemClicked(object sender, EventArgs e) {
        if (this.actionHandled == false) {
            Eto.Forms.ButtonMenuItem senderItem = sender as Eto.Forms.ButtonMenuItem;
            if (senderItem != null)
            {
                Eto.Forms.ButtonMenuItem item = senderItem;
                string parentText = "";
                Eto.Forms.ButtonMenuItem parent = senderItem.Parent as Eto.Forms.ButtonMenuItem;
                if (parent != null)
                    parentText = parent.Text;
                ApplyLayerEntity(item.Text, parentText, false);
                this.actionHandled = true;
            }
        }
    }
    internal void OnItemClickedRecursive(object sender, EventArgs e) {
        if (this.actionHandled == false) {
            Eto.Forms.ButtonMenuItem senderItem = sender as Eto.Forms.ButtonMenuItem;
            if (senderItem != null)
            {
                Eto.Forms.ButtonMenuItem item = senderItem;
                string parentText = "";
                Eto.Forms.ButtonMenuItem parent = senderItem.Parent as Eto.Forms.ButtonMenuItem;
                if (parent != null)
                    parentText = parent.Text;
                ApplyLayerEntity(item.Text, parentText, true);
                this.actionHandled = true;
            }
        }
    }
    /// <summary>
    /// The eventWatcher Suspend/Enable pair wraps the layer edits. The early return when the Custom prompt
    /// is cancelled calls Enable first, so the state saved from Suspend is passed back.
    /// </summary>
    private void ApplyLayerEntity(string entity, string parentText, bool recursive) {
        bool watcherState = ZenviNia.GGRhinoUtil.Instance.eventWatcher.Suspend();
        // The Custom label is compared without regard to case. The typed text then replaces entity
        // and goes through the same mapping below as a menu label would.
        if (string.Compare(entity, "Custom", true) == 0)
        {
            Rhino.RhinoApp.SetFocusToMainWindow();
            Rhino.Input.Custom.GetString getString = new Rhino.Input.Custom.GetString();
            getString.SetCommandPrompt("Enter " + parentText + " entry (BY prefix for ‘By’ redefinition):");
            if (getString.Get() != Rhino.Input.GetResult.String)
            {
                ZenviNia.GGRhinoUtil.Instance.eventWatcher.Enable(watcherState);
                return;
            }
            entity = getString.StringResult();
        }
        // Mapping: "Remove" becomes an empty entry, "Use Layer" and "Same as Layer" both become
        // "Same as Layer", and "Keep Direction" becomes the parent text alone. These label checks
        // ignore case, but the "By" prefix checks are case-sensitive. For example, "By Foo" is
        // kept as it is, while "Foo" under "Bar" becomes "Bar Foo".
        if (string.Compare(entity, "Remove", true) == 0)
            entity = "";
        else if (string.Compare(entity, "Use Layer", true) == 0 || string.Compare(entity, "Same as Layer", true) == 0)
            entity = "Same as Layer";
        else if (string.Compare("Keep Direction", entity, true) == 0)
            entity = parentText;
        else if (!entity.StartsWith("By"))
            entity = parentText + " " + entity;
        // Only entries that start with "By" are added to the recent list.
        if (entity.StartsWith("By"))
            AddRecentLayerName(entity);
        if (recursive)
        {
            // Only the direct children of node that are LayerNode instances are changed. Each
            // child gets the same entry, the layer is modified with quiet set to true, and the
            // child's display text is refreshed.
            foreach (LayerNode child in node.Children.OfType<LayerNode>()) {
                Rhino.DocObjects.Layer layer = child.GetLayer();
                layer.SetUserString(StringTable.DecodeString(2909), entity);
                Rhino.RhinoDoc.ActiveDoc.Layers.Modify(layer, layer.LayerIndex, true);
                child.UpdateDisplayText(layer);
            }
        }
        else {
            Rhino.DocObjects.Layer layer = node.GetLayer();
            layer.SetUserString(StringTable.DecodeString(2909), entity);
            Rhino.RhinoDoc.ActiveDoc.Layers.Modify(layer, layer.Index, true);
            node.UpdateDisplayText(layer);
        }
        ZenviNia.GGRhinoUtil.Instance.eventWatcher.Enable(watcherState);
    }
    /// <summary>
    /// Returns Use Layer, the spatial-structure, grid and system type trees, and a closing
    /// separator; the caller decides where they go.
    /// </summary>
    private List<Eto.Forms.MenuItem> BuildLayerTypeItems(EventHandler<EventArgs> handler) {
        List<Eto.Forms.MenuItem> items = new List<Eto.Forms.MenuItem>();
        Eto.Forms.ButtonMenuItem useLayerItem = new Eto.Forms.ButtonMenuItem() { Text = "Use Layer" };
        useLayerItem.Click += handler;
        items.Add(useLayerItem);
        items.Add(BuildTypeMenuItem(typeof(ZenviNia.Ifc.IfcSpatialStructureElement), handler));
        items.Add(BuildTypeMenuItem(typeof(ZenviNia.Ifc.IfcGrid), handler));
        items.Add(BuildTypeMenuItem(typeof(ZenviNia.Ifc.IfcSystem), handler));
        items.Add(new Eto.Forms.SeparatorMenuItem());
        return items;
    }
    /// <summary>
    /// Recursive. The children of a type item are the direct subclasses of T (BaseType equal to T)
    /// in T's assembly, sorted by name. A non-abstract T that has subclasses also gets an entry for
    /// itself first, so T stays selectable, and the PredefinedType enum names are added as leaves
    /// after the subclasses.
    /// </summary>
    internal static Eto.Forms.ButtonMenuItem BuildTypeMenuItem(Type T, EventHandler<EventArgs> handler) {
        Eto.Forms.ButtonMenuItem typeItem = new Eto.Forms.ButtonMenuItem() { Text = T.Name };
        if (T.IsAbstract == false)
            typeItem.Click += handler;
        List<Type> subTypes = new List<Type>();
        // Every call, at every level of the recursion, scans all types in the assembly.
        foreach (var subType in T.Assembly.GetTypes().Where(x => x.BaseType == T)) {
            // A name already in seenTypeNames is included without checking ObsoleteAttribute. Any
            // other subclass is included only if it is not marked obsolete, and its name is then
            // recorded.
            if (seenTypeNames.Contains(subType.Name))
                subTypes.Add(subType);
            else if (subType.GetCustomAttribute<ObsoleteAttribute>() == null) {
                subTypes.Add(subType);
                seenTypeNames.Add(subType.Name);
            }
        }
        if (subTypes.Count > 0) {
            if (T.IsAbstract == false) {
                Eto.Forms.ButtonMenuItem selfItem = new Eto.Forms.ButtonMenuItem() { Text = T.Name };
                selfItem.Click += handler;
                typeItem.Items.Add(selfItem);
            }
            foreach (Type subType in subTypes.OrderBy(x => x.Name))
                typeItem.Items.Add(BuildTypeMenuItem(subType, handler));
        }
        PropertyInfo predefinedProperty = T.GetProperty("PredefinedType");
        // Only an enum-typed PredefinedType adds entries. The group name here is always empty, so
        // the enum names go directly under typeItem, and USERDEFINED gets the same handler as the
        // other values.
        if (predefinedProperty != null) {
            Type predefinedType = predefinedProperty.PropertyType;
            List<Tuple<string, string[]>> groups = new List<Tuple<string, string[]>>();
            if (predefinedType.IsEnum)
                groups.Add(new Tuple<string, string[]>("", Enum.GetNames(predefinedType)));
            foreach (var group in groups) {
                Eto.Forms.ButtonMenuItem groupItem = typeItem;
                if (string.IsNullOrEmpty(group.Item1) == false) {
                    groupItem = new Eto.Forms.ButtonMenuItem() { Text = group.Item1 };
                    groupItem.Click += handler;
                    typeItem.Items.Add(groupItem);
                }
                foreach (string value in group.Item2) {
                    if (string.Compare(value, "USERDEFINED", true) == 0) {
                        Eto.Forms.ButtonMenuItem userDefinedItem = new Eto.Forms.ButtonMenuItem() { Text = value };
                        userDefinedItem.Click += handler;
                        groupItem.Items.Add(userDefinedItem);
                    }
                    else {
                        Eto.Forms.ButtonMenuItem valueItem = new Eto.Forms.ButtonMenuItem() { Text = value };
                        valueItem.Click += handler;
                        groupItem.Items.Add(valueItem);
                    }
                }
            }
        }
        else
            typeItem.Click += handler;
        return typeItem;
    }
    /// <summary>
    /// WinForms version of BuildTypeMenuItem. It skips subclasses whose names end in "Type" instead
    /// of filtering obsolete ones, does not use seenTypeNames, and sends USERDEFINED entries to b
    /// while every other entry goes to a.
    /// </summary>
    internal static ToolStripMenuItem BuildToolStripTypeItem(Type T, EventHandler a, EventHandler b) {
        ToolStripMenuItem stdTool = new ToolStripMenuItem(T.Name, null, a);
        List<Type> std = new List<Type>();
        foreach (var subType in T.Assembly.GetTypes().Where(x => x.BaseType == T)) {
            if (subType.Name.EndsWith("Type"))
                continue;
            std.Add(subType);
        }
        if (std.Count > 0) {
            if (T.IsAbstract == false)
                stdTool.DropDownItems.Add(T.Name, null, a);
            foreach (Type subType in std.OrderBy(x => x.Name))
                stdTool.DropDownItems.Add(BuildToolStripTypeItem(subType, a, b));
        }
        PropertyInfo p = T.GetProperty("PredefinedType");
        if (p != null) {
            Type t = p.PropertyType;
            List<Tuple<string, string[]>> items = new List<Tuple<string, string[]>>();
            if(t.IsEnum)
                items.Add(new Tuple<string, string[]>("",Enum.GetNames(t)));
            foreach (Tuple<string, string[]> ts in items) {
                var menu = stdTool;
                if (string.IsNullOrEmpty(ts.Item1) == false) {
                    menu = new ToolStripMenuItem(ts.Item1);
                    stdTool.DropDownItems.Add(menu);
                }
                foreach (string str in ts.Item2) {
                    if (string.Compare(str, "USERDEFINED", true) == 0)
                        menu.DropDownItems.Add(str, null, b);
                    else
                        menu.DropDownItems.Add(str, null, a);
                }
            }
        }
        else
            stdTool.Click += a;
        return stdTool;
    }

    /// <summary>
    /// Recursive over HasReferences, with labels in the form "Identification - Name". A reference
    /// with no children gets ss directly. One with children gets a clickable entry for itself
    /// first, then a subtree for each child.
    /// </summary>
    internal static ToolStripMenuItem BuildClassificationItem(ZenviNia.Ifc.IfcClassificationReference cr, EventHandler ss) {
        ToolStripMenuItem referenceItem = new ToolStripMenuItem(cr.Identification + " - " + cr.Name);
        if (cr.HasReferences.Count <= 0)
            referenceItem.Click += ss;
        else {
            ToolStripMenuItem selfItem = new ToolStripMenuItem(cr.Identification + " - " + cr.Name);
            selfItem.Click += ss;
            referenceItem.DropDownItems.Add(selfItem);
            foreach (var childReference in cr.HasReferences)
                referenceItem.DropDownItems.Add(BuildClassificationItem(childReference, ss));
        }
        return referenceItem;
    }
    /// <summary>
    /// This set is static and only grows, so it affects every later BuildTypeMenuItem call in the
    /// process.
    /// </summary>
    internal static HashSet<string> seenTypeNames = new HashSet<string>();
}
