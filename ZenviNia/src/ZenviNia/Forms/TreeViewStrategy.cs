/*
 * Shows IFC entities as a tree in an Eto tree grid and carries out context-menu actions on
 * whichever node is selected. Each handler reads CurrentNode, checks the type of the node's
 * DataItem, and then either edits the IFC model or adds derived geometry to the active Rhino
 * document. Edits that need user input store their arguments in static fields of a Rhino command
 * before running that command through RhinoApp.RunScript, so the field has to be set before the
 * script runs. After a structural edit, ReloadNode rebuilds the affected branch from the model.
 * Geometry is scaled by the database's ScaleSI times GGRhino.mScaleToCAD before it is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eto.Forms;
using Rhino;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.UI;
using ZenviNia.Ifc;
using ZenviNia.STEP;
using ZenviNia.SolviFen;
using ZenviNia.SolviFen.Ifc;
using ZenviNia;

namespace ZenviNia.Forms
{
    /// <summary>
    /// Tree grid whose rows are of type T, a TreeNodeText subtype. The IFC actions below work only
    /// on rows that are TreeNodeBaseIfc and carry a DataItem.
    /// </summary>
    public class TreeViewStrategy<T> : TreeGridView where T : TreeNodeText
    {
        /// <summary>
        /// Top-level rows of the tree. The constructor sets this same collection as the DataStore,
        /// so rows added here appear in the grid.
        /// </summary>
        internal TreeGridItemCollection RootItems;
        internal T selectedNode;
        /// <summary>
        /// Set to true by DeleteSelectedNode and ReloadNode whenever the rows under a node have
        /// changed.
        /// </summary>
        internal bool needsRefresh;
        public EventHandler DataSourceChanged;
        internal T cachedNode;

        /// <summary>
        /// Builds a grid with one text column bound to each row's Text property and attaches the
        /// root collection as its data store.
        /// </summary>
        public TreeViewStrategy()
        {
            RootItems = new TreeGridItemCollection();
            // The binding reads T.Text, so each row displays the label of its node. The header
            // text is looked up by number in the string table.
            Columns.Add(new GridColumn { DataCell = new TextBoxCell { Binding = Binding.Property<T, string>(r => r.Text) }, HeaderText = StringTable.DecodeString(3940) });
            // Rows are added to RootItems after this point and do not need to be reassigned,
            // because DataStore refers to the same collection instance.
            DataStore = RootItems;
        }

        /// <summary>
        /// Alias used by every handler. It is null when nothing is selected or when the selected
        /// row is not of type T.
        /// </summary>
        internal T CurrentNode { get { return SelectedNode; } }
        /// <summary>
        /// The getter casts with `as`, so it returns null rather than throwing for a selection of
        /// another type. The setter passes the value straight to the grid's SelectedItem.
        /// </summary>
        internal T SelectedNode { get { return SelectedItem as T; } set { SelectedItem = value; } }

        /// <summary>
        /// Runs only when this view is a TreeViewStrategyIfc and the current node carries an IFC
        /// item. It asks the view to save the database that owns that item.
        /// </summary>
        internal void SyncDatabaseOnSelection(object sender, EventArgs e) { if (this as TreeViewStrategyIfc is TreeViewStrategyIfc tree && CurrentNode is TreeNodeBaseIfc node) tree.SaveDatabase(node.DataItem.Database); }
        /// <summary>
        /// Acts only when the selected node's item is an IfcProject. The box prompt and the file
        /// write happen in FilterBoundingBoxAndWrite.
        /// </summary>
        internal void OnProjectSelected(object sender, EventArgs e) { if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcProject ifcProject) FilterBoundingBoxAndWrite(ifcProject); }

        /// <summary>
        /// Asks the user to pick a box in Rhino. It then writes a copy of the project's database
        /// that keeps only the items GGRhinoUtil accepts for that box's bounding box.
        /// </summary>
        internal void FilterBoundingBoxAndWrite(IfcProject ifcProject)
        {
            // If the box prompt does not return Success, for example because the user cancels,
            // nothing is filtered or written.
            if (RhinoGet.GetBox(out Box accpeted) == Rhino.Commands.Result.Success)
            {
                // A null result means no IFC item passed the bounding-box filter. In that case a
                // message is printed instead of writing a file.
                DatabaseIfc db = GGRhinoUtil.Instance.FilterIFCBoundingBox(ifcProject.Database, accpeted.BoundingBox);
                if (db == null)
                    ggBasic.printMessage("No qualifying IFC items returned");
                else
                    db.WriteFile();
            }
        }

        /// <summary>
        /// Removes the selected node from the tree, deletes the Rhino object that matches its
        /// product, and disposes the IFC entity. The tree row is removed before the entity is
        /// disposed.
        /// </summary>
        internal void DeleteSelectedNode(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node)
            {
                // A node directly under the root has no TreeNodeBaseIfc parent, so its row is not
                // removed from any child collection here.
                if (node.Parent is TreeNodeBaseIfc parent)
                    parent.Children.Remove(node);
                BaseClassIfc entity = node.DataItem;
                if (entity != null)
                {
                    // Only products have a Rhino counterpart. The object is found by the product's
                    // GlobalId, so a product that was never baked into the document has nothing to
                    // delete.
                    if (entity is IfcProduct product)
                    {
                        RhinoDoc doc = RhinoDoc.ActiveDoc;
                        // The search runs against the active document. If the IFC file belongs to
                        // a different document, ro is null and only the IFC entity is disposed.
                        RhinoObject ro = IfcElement.FindRhinoObject(doc, product.GlobalId);
                        if (ro != null)
                        {
                            ggBasic.printMessage("Deleting Rhino object " + ro.Id.ToString() + StringTable.DecodeString(12401));
                            doc.Objects.Delete(ro.Id, true);
                        }
                    }
                    // Dispose(true) is called on the entity after the Rhino object has been
                    // deleted. Any further effect on related IFC entities is up to BaseClassIfc.
                    entity.Dispose(true);
                }
                // Flags the tree as changed. The node's row has already been removed above.
                needsRefresh = true;
            }
        }

        /// <summary>
        /// Rebuilds one branch. It refreshes the node's label, empties its children, and asks the
        /// node's IFC item to add fresh child nodes through this view. Any exception is swallowed,
        /// so a failure can leave the branch empty without any message.
        /// </summary>
        internal void ReloadNode(TreeNodeBaseIfc node, bool shouldExpand)
        {
            try
            {
                node.RefreshLabel();
                TreeGridItemCollection children = node.Children;
                // Clearing the children before RequestNodes means the regenerated rows replace the
                // old ones rather than being added after them.
                children.Clear();
                // The cast yields null when this view is not a TreeViewStrategyIfc. RequestNodes
                // receives that null view together with the node to fill.
                node.DataItem.RequestNodes(this as TreeViewStrategyIfc, node);
                needsRefresh = true;
                // Tells the grid to redraw only this item and its children, so the new child rows
                // become visible without reloading the whole tree.
                node.TreeGrid.ReloadItem(node);
            }
            catch(Exception ) { }
        }

        /// <summary>
        /// Passes the IFC root to the modify command through its static Object field, runs the
        /// command script, and then rebuilds the node so that edited names or attributes appear.
        /// </summary>
        internal void ModifyRootAndRefresh(IfcRoot ifcRoot, TreeNodeBaseIfc node)
        {
            // This static field is the command's input. It must be set before RunScript, otherwise
            // the command would edit whatever object was stored there last.
            CommandModifyIfcRoot.Object = ifcRoot;
            RhinoApp.RunScript(StringTable.DecodeString(12415), false);
            ReloadNode(node, true);
        }

        /// <summary>
        /// For a node whose item is an IfcContext, creates a work plan in that context's database,
        /// opens it in the modify command as a new object, and declares it in the context. Any
        /// other node is only reloaded.
        /// </summary>
        internal void AddWorkPlan()
        {
            if (CurrentNode is TreeNodeBaseIfc node)
            {
                if (node.DataItem is IfcContext context)
                {
                    // The plan is created in the context's own database, so it belongs to the same
                    // model as the context.
                    IfcWorkPlan nested = new IfcWorkPlan(context.Database);
                    CommandModifyIfcRoot.Object = nested;
                    CommandModifyIfcRoot.IsNew = true;
                    RhinoApp.RunScript(CommandModifyIfcRoot.EnglishName, false);
                    // The plan is declared in the context only after the modify command returns,
                    // so it is added with whatever attribute values the user entered.
                    context.AddDeclared(nested);
                }
                // The reload runs even when the node is not a context. In that case it simply
                // rebuilds the node's existing children.
                ReloadNode(node, true);
            }
        }
        /// <summary>
        /// Moves the selected object one place earlier in the ordered RelatedObjects list of the
        /// IfcRelNests that nests it, then rebuilds the tree around it.
        /// </summary>
        internal void MoveNodeUp(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcObjectDefinition obj && obj.Nests is IfcRelNests nests)
            {
                // Swaps this object with its neighbour in the nesting relationship. The first item
                // is not moved up, and MoveNodeDown does not move the last item down.
                int index = nests.RelatedObjects.IndexOf(obj);
                // An index of 0 (already first) or -1 (not found in the list) ends the method
                // without changing anything.
                if (index <= 0)
                    return;
                nests.RelatedObjects.Move(index, index - 1);
                // The node's parent row stands for the nesting relationship, and the grandparent
                // row for the object that owns it. The grandparent is reloaded so the reordered
                // list is read again.
                TreeNodeBaseIfc grandParent = node.Parent.Parent as TreeNodeBaseIfc;
                ReloadNode(grandParent, true);
                // The reload clears and recreates the grandparent's child rows, which closes them.
                // Rows for nesting relationships or nested references are expanded again so the
                // moved item stays visible.
                foreach (TreeNodeBaseIfc tnb in grandParent.ChildItems.OfType<TreeNodeBaseIfc>())
                {
                    if (tnb.DataItem is IfcRelNests || tnb.DataItem is NestedReference)
                        tnb.ExpandNode();
                }
            }
        }
        /// <summary>
        /// Mirror image of MoveNodeUp: moves the selected object one place later in the nesting
        /// list and rebuilds the grandparent branch.
        /// </summary>
        internal void MoveNodeDown(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcObjectDefinition obj && obj.Nests is IfcRelNests nests)
            {
                int index = nests.RelatedObjects.IndexOf(obj);
                // With three related objects, an item at index 2 gives 2 + 1 >= 3, so the last
                // item is left where it is.
                if (index + 1 >= nests.RelatedObjects.Count)
                    return;
                // Move takes the current and the target index. For the list [A,B,C] with B at
                // index 1, the result is [A,C,B].
                nests.RelatedObjects.Move(index, index + 1);
                TreeNodeBaseIfc grandParent = node.Parent.Parent as TreeNodeBaseIfc;
                ReloadNode(grandParent, true);
                foreach (TreeNodeBaseIfc tnb in grandParent.ChildItems.OfType<TreeNodeBaseIfc>())
                {
                    if (tnb.DataItem is IfcRelNests || tnb.DataItem is NestedReference)
                        tnb.ExpandNode();
                }
            }
        }

        /// <summary>
        /// Creates a new task, lets the user edit it in the modify command, and inserts it into the
        /// same nesting list directly before the selected object.
        /// </summary>
        internal void AddTaskBefore(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcObjectDefinition obj && obj.Nests is IfcRelNests decomposes)
            {
                int index = decomposes.RelatedObjects.IndexOf(obj);
                IfcTask task = new IfcTask(obj.mDatabase);
                CommandModifyIfcRoot.Object = task;
                CommandModifyIfcRoot.IsNew = true;
                RhinoApp.RunScript(CommandModifyIfcRoot.EnglishName, false);
                // Insert at the selected object's index places the new task in front of it. For
                // [A,B,C] with B selected, the list becomes [A,T,B,C].
                decomposes.RelatedObjects.Insert(index, task);
                ReloadNode(node.Parent.Parent as TreeNodeBaseIfc, true);
            }
        }
        /// <summary>
        /// Same as AddTaskBefore, except the new task is placed directly after the selected object.
        /// </summary>
        internal void AddTaskAfter(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcObjectDefinition obj && obj.Nests is IfcRelNests decomposes)
            {
                int index = decomposes.RelatedObjects.IndexOf(obj);
                IfcTask task = new IfcTask(obj.mDatabase);
                CommandModifyIfcRoot.Object = task;
                CommandModifyIfcRoot.IsNew = true;
                RhinoApp.RunScript(CommandModifyIfcRoot.EnglishName, false);
                // Insert at index + 1 places the task behind the selected object. For [A,B,C] with
                // B selected, the list becomes [A,B,T,C]. When C is selected, index + 1 equals
                // Count and the task is appended at the end.
                decomposes.RelatedObjects.Insert(index + 1, task);
                ReloadNode(node.Parent.Parent as TreeNodeBaseIfc, true);
            }
        }
        /// <summary>
        /// Creates a task under the selected item. A parent task receives it as a nested task, and
        /// a work control receives it through an IfcRelAssignsTasks relationship. The task is
        /// created and edited in the modify command before it is linked.
        /// </summary>
        internal void AssignSubTask(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node)
            {
                BaseClassIfc parent = node.DataItem;
                if (parent != null)
                {
                    IfcTask child = new IfcTask(parent.mDatabase);
                    CommandModifyIfcRoot.Object = child;
                    CommandModifyIfcRoot.IsNew = true;
                    RhinoApp.RunScript(CommandModifyIfcRoot.EnglishName, false);
                    // For a parent that is neither an IfcTask nor an IfcWorkControl, the new task
                    // stays in the database but is not attached to the parent here.
                    if (parent is IfcTask task)
                        task.AddNested(child);
                    else if (parent is IfcWorkControl control)
                    {
                        IfcRelAssignsTasks assign = new IfcRelAssignsTasks(control, child);
                    }
                }
                ReloadNode(node, true);
            }
        }
        /// <summary>
        /// Passes the selected IfcObject to the nested-task rename command and runs that command.
        /// Afterwards the node is reloaded so the new names appear in the tree.
        /// </summary>
        internal void RenameNestedTasks(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node)
            {
                BaseClassIfc parent = node.DataItem;
                if (parent is IfcObject ifcObject)
                {
                    CommandRenameNestedTasks.TaskParent = ifcObject;
                    RhinoApp.RunScript(CommandRenameNestedTasks.EnglishName, false);
                }
                ReloadNode(node, true);
            }
        }
        /// <summary>
        /// Runs the command that generates tasks from the current Rhino selection in the selected
        /// item's database. It then attaches the generated tasks to the selected task or work
        /// control in the same way as AssignSubTask.
        /// </summary>
        internal void GenerateTasksFromSelection(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node)
            {
                BaseClassIfc parent = node.DataItem;
                if (parent != null)
                {
                    // The database is given to the command through a static field before the
                    // script runs, so the generated tasks are created in the same model as the
                    // parent.
                    CommandGenerateTasksBySelection.DatabaseIfc = parent.Database;
                    RhinoApp.RunScript(CommandGenerateTasksBySelection.EnglishName, false);
                }
                // The results are read back from the command's static Tasks list. That list
                // therefore has to hold this run's output when the script returns.
                if (parent is IfcTask task)
                {
                    foreach (IfcTask child in CommandGenerateTasksBySelection.Tasks)
                        task.AddNested(child);
                }
                else if (parent is IfcWorkControl control)
                {
                    foreach (IfcTask child in CommandGenerateTasksBySelection.Tasks)
                    {
                        IfcRelAssignsTasks assign = new IfcRelAssignsTasks(control, child);
                    }
                }
                ReloadNode(node, true);
            }
        }
        /// <summary>
        /// Same flow as GenerateTasksFromSelection, but uses the task generation command that does
        /// not depend on the Rhino selection.
        /// </summary>
        internal void GenerateTasks(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node)
            {
                BaseClassIfc parent = node.DataItem;
                if (parent != null)
                {
                    CommandGenerateTasks.DatabaseIfc = parent.Database;
                    RhinoApp.RunScript(CommandGenerateTasks.EnglishName, false);
                }
                if (parent is IfcTask task)
                {
                    foreach (IfcTask child in CommandGenerateTasks.Tasks)
                        task.AddNested(child);
                }
                else if (parent is IfcWorkControl control)
                {
                    foreach (IfcTask child in CommandGenerateTasks.Tasks)
                    {
                        IfcRelAssignsTasks assign = new IfcRelAssignsTasks(control, child);
                    }
                }
                ReloadNode(node, true);
            }
        }

        /// <summary>
        /// Runs the contour command for the selected IfcPropertySingleValue, which is passed
        /// through a static field. If any other kind of node is selected, an error dialog is shown
        /// instead.
        /// </summary>
        internal void SetContourProperty(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node)
            {
                if (node.DataItem is IfcPropertySingleValue property)
                {
                    ggContourByProperty.Property = property;
                    RhinoApp.RunScript(ggContourByProperty.EnglishName, false);
                }
                else
                    Rhino.UI.Dialogs.ShowMessage("Node selected does not appear to be a simple property", "No Match", ShowMessageButton.OK, ShowMessageIcon.Error);
            }
        }
        /// <summary>
        /// Counterpart of SetContourProperty for an IfcPhysicalSimpleQuantity. The script text
        /// combines a fixed command word with the command's English name.
        /// </summary>
        internal void SetContourQuantity(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node)
            {
                if (node.DataItem is IfcPhysicalSimpleQuantity quantity)
                {
                    ggContourByQuantity.Quantity = quantity;
                    RhinoApp.RunScript("GenerateContourByQuantity " + ggContourByQuantity.EnglishName, false);
                }
                else
                    Rhino.UI.Dialogs.ShowMessage("Node selected does not appear to be a simple quantity", "No Match", ShowMessageButton.OK, ShowMessageIcon.Error);
            }
        }
        internal void ShowControlLayer(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcControl control)
                ShowControlOnLayer(control);
        }

        /// <summary>
        /// Asks the control to highlight its products in the active document on the layer that is
        /// currently active.
        /// </summary>
        internal void ShowControlOnLayer(IfcControl control)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            Layer highlightLayer = doc.Layers.CurrentLayer;
            control.HighlightProduct(doc, highlightLayer, 0, 1);
        }

        internal void RefreshProduct(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcProduct product)
                product.SwapVisible();
        }

        /// <summary>
        /// Runs ProcessAssignments for the selected object definition.
        /// </summary>
        internal void ProcessSelectedAssignments(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcObjectDefinition control)
                ProcessAssignments(control);
        }
        /// <summary>
        /// For each IfcRelAssignsToProduct among the object's assignments, calls SwapVisible(false)
        /// on the relating product. Assignments of any other kind are skipped by the OfType filter.
        /// </summary>
        internal void ProcessAssignments(IfcObjectDefinition control)
        {
            foreach (IfcProduct product in control.HasAssignments.OfType<IfcRelAssignsToProduct>().Select(r => r.RelatingProduct))
                product.SwapVisible(false);
        }
        internal void SetPlacementFromSelection(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcPlacement placement)
                SetConstructionPlane(placement);
        }
        /// <summary>
        /// Sets the active viewport's construction plane to the placement. It starts from world XY,
        /// applies the placement's transform, and then scales only the origin into document units.
        /// </summary>
        internal void SetConstructionPlane(IfcPlacement placement)
        {
            Transform t = placement.Transform();
            // Plane is a struct, so transforming this copy leaves Plane.WorldXY unchanged.
            Plane highlightPlane = Plane.WorldXY;
            highlightPlane.Transform(t);
            // The combined factor converts model coordinates to document units. With a product of
            // 0.001, an origin of (2500, 0, 0) becomes (2.5, 0, 0), while the axis directions are
            // kept as they are.
            double scale = placement.mDatabase.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
            RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.SetConstructionPlane(new Plane(scale * highlightPlane.Origin, highlightPlane.XAxis, highlightPlane.YAxis));
        }
        /// <summary>
        /// Copies the item's ToString text to the clipboard. The copy actions below do the same for
        /// the point, GlobalId, Guid, Name or Tag of the matching node types.
        /// </summary>
        internal void CopyNodeText(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem != null)
                ggBasic.SetClipboardText(node.DataItem.ToString());
        }
        internal void CopyPointCoordinates(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcCartesianPoint point)
            {
                Point3d p = point.Location;
                ggBasic.SetClipboardText(p.ToString());
            }
        }
        internal void CopyGlobalId(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcRoot root)
                ggBasic.SetClipboardText(root.GlobalId);
        }
        /// <summary>
        /// An empty Guid is not copied, so the clipboard keeps its previous content for roots
        /// without a Guid.
        /// </summary>
        internal void CopyGuid(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcRoot root && root.Guid != System.Guid.Empty)
                ggBasic.SetClipboardText(root.Guid.ToString());
        }
        internal void CopyName(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcRoot root)
                ggBasic.SetClipboardText(root.Name);
        }
        internal void CopyTag(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcElement element)
                ggBasic.SetClipboardText(element.Tag);
        }
        /// <summary>
        /// Generates Rhino curves for an IfcAlignmentCurve, scales each of them into document
        /// units, and adds them to the active document.
        /// </summary>
        internal void AddAlignmentCurves(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcAlignmentCurve curve)
            {
                RhinoDoc doc = RhinoDoc.ActiveDoc;
                // Two tolerances are passed: the database's own tolerance and the document's
                // absolute tolerance. The curves are created in model units, which is why they are
                // scaled afterwards.
                List<Rhino.Geometry.Curve> entities = curve.GenerateCurves(curve.Database.Tolerance, doc.ModelAbsoluteTolerance);
                double scale = ZenviNia.SolviFen.GGRhino.mScaleToCAD * curve.mDatabase.ScaleSI;
                foreach (Curve c in entities)
                {
                    c.Scale(scale);
                    RhinoDoc.ActiveDoc.Objects.AddCurve(c);
                }
            }
        }
        /// <summary>
        /// Adds the curve of each segment of a horizontal alignment. The alignment is taken either
        /// from the node directly or from the Horizontal of a selected IfcAlignmentCurve.
        /// </summary>
        internal void AddHorizontalSegments(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node)
            {
                // The `as` cast gives null for any other item type. That null is what sends an
                // IfcAlignmentCurve node to the fallback on the next line.
                IfcAlignment2DHorizontal x = node.DataItem as IfcAlignment2DHorizontal;
                if (x == null && node.DataItem is IfcAlignmentCurve curve)
                    x = curve.Horizontal;
                if (x != null)
                {
                    RhinoDoc doc = RhinoDoc.ActiveDoc;
                    ObjectAttributes attributes = doc.CreateDefaultAttributes();
                    IfcRepresentationItem.GeometryGenerateOptions answers = new IfcRepresentationItem.GeometryGenerateOptions(x.Database) { DeviationTolerance = doc.ModelAbsoluteTolerance };
                    IfcProduct.GeometryCache cache = new IfcProduct.GeometryCache();
                    double scale = ZenviNia.SolviFen.GGRhino.mScaleToCAD * x.mDatabase.ScaleSI;
                    foreach (IfcAlignment2DHorizontalSegment seg in x.Segments)
                    {
                        Rhino.Geometry.Curve crv = seg.CurveGeometry.GetCurve(answers, cache);
                        if (crv != null)
                        {
                            crv.Scale(scale);
                            attributes.Name = "Segment : " + seg.StepId.ToString();
                            doc.Objects.AddCurve(crv, attributes);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds one point at the start of each horizontal segment, named after the segment's STEP
        /// id. The horizontal alignment is found the same way as in AddHorizontalSegments.
        /// </summary>
        internal void AddSegmentPoints(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node)
            {
                IfcAlignment2DHorizontal x = node.DataItem as IfcAlignment2DHorizontal;
                if (x == null && node.DataItem is IfcAlignmentCurve curve)
                    x = curve.Horizontal;
                if (x != null)
                {
                    RhinoDoc doc = RhinoDoc.ActiveDoc;
                    ObjectAttributes attributes = doc.CreateDefaultAttributes();
                    double scale = ZenviNia.SolviFen.GGRhino.mScaleToCAD * x.mDatabase.ScaleSI;
                    foreach (IfcAlignment2DHorizontalSegment seg in x.Segments)
                    {
                        Point3d pt = seg.CurveGeometry.StartPoint.Location;
                        attributes.Name = "Segment : " + seg.StepId.ToString();
                        doc.Objects.AddPoint(pt * scale, attributes);
                    }
                }
            }
        }
        /// <summary>
        /// Adds a text dot with the start tag at the start of each horizontal segment. Unlike the
        /// two methods above, it accepts only an IfcAlignment2DHorizontal node and not an alignment
        /// curve.
        /// </summary>
        internal void AddSegmentTextDots(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node)
            {
                IfcAlignment2DHorizontal x = node.DataItem as IfcAlignment2DHorizontal;
                if (x != null)
                {
                    RhinoDoc doc = RhinoDoc.ActiveDoc;
                    ObjectAttributes attributes = doc.CreateDefaultAttributes();
                    double scale = ZenviNia.SolviFen.GGRhino.mScaleToCAD * x.mDatabase.ScaleSI;
                    foreach (IfcAlignment2DHorizontalSegment seg in x.Segments)
                    {
                        // Segments without a start tag get no dot, so the number of dots can be
                        // smaller than the number of segments.
                        if (!string.IsNullOrEmpty(seg.StartTag))
                        {
                            Point3d pt = seg.CurveGeometry.StartPoint.Location * scale;
                            doc.Objects.AddTextDot(seg.StartTag, pt, attributes);
                        }
                    }
                }
            }
        }

        internal void AddGeometryOfNode(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node)
                AddGeometryOf(node.DataItem);
        }

        /// <summary>
        /// Adds the control points of a B-spline surface or curve as named Rhino points. For any
        /// other item type, nothing is added.
        /// </summary>
        internal void AddGeometryOf(BaseClassIfc ifc)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            ObjectAttributes attributes = doc.CreateDefaultAttributes();
            double scale = ZenviNia.SolviFen.GGRhino.mScaleToCAD * ifc.mDatabase.ScaleSI;
            if (ifc is IfcBSplineSurface surface)
            {
                // SelectMany flattens the surface's grid of control points row by row. A 3 by 4
                // grid, for example, gives 12 points.
                foreach (IfcCartesianPoint point in surface.ControlPointsList.SelectMany(x => x))
                {
                    Point3d location = point.Location * scale;
                    attributes.Name = StringTable.DecodeString(55354) + point.StepId.ToString();
                    doc.Objects.AddPoint(location, attributes);
                }
            }
            else if (ifc is IfcBSplineCurve curve)
            {
                foreach (IfcCartesianPoint point in curve.ControlPointsList)
                {
                    Point3d location = point.Location * scale;
                    attributes.Name = StringTable.DecodeString(55354) + point.StepId.ToString();
                    doc.Objects.AddPoint(location, attributes);
                }
            }
        }

        internal void AddCurveGeometryFromNode(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node)
                AddCurveGeometry(node.DataItem);
        }

        /// <summary>
        /// Collects the IFC segments of a segmented curve or an alignment layout, turns each into a
        /// Rhino curve, and adds it to the document. A cant layout is drawn directly as colored
        /// lines instead.
        /// </summary>
        internal void AddCurveGeometry(BaseClassIfc ifc)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            ObjectAttributes attributes = doc.CreateDefaultAttributes();
            double tolerance = doc.ModelAbsoluteTolerance;
            IfcProduct.GeometryCache cache = new IfcProduct.GeometryCache();
            IfcRepresentationItem.GeometryGenerateOptions options = new IfcRepresentationItem.GeometryGenerateOptions(ifc.Database) { DeviationTolerance = tolerance };
            // This list is filled by the branches below and baked by the loop at the end. The cant
            // branch leaves it empty, so the loop adds nothing for a cant layout.
            List<IfcSegment> segments = new List<IfcSegment>();
            if (ifc is IfcGradientCurve gradientCurve)
                segments.AddRange(gradientCurve.Segments);
            else if (ifc is IfcCompositeCurve compositeCurve)
                segments.AddRange(compositeCurve.Segments);
            else if (ifc is IfcSegmentedReferenceCurve referenceCurve)
                segments.AddRange(referenceCurve.Segments);
            else if (ifc is IfcAlignmentHorizontal horizontal)
            {
                // The list is materialized so that each horizontal segment can look ahead to the
                // next one.
                List<IfcAlignmentHorizontalSegment> horizontalSegments = horizontal.HorizontalSegments.ToList();
                for (int i = 0; i < horizontalSegments.Count; i++)
                {
                    IfcAlignmentHorizontalSegment segment = horizontalSegments[i];
                    // Each curve segment is generated from its own segment and the following one.
                    // The last segment receives null because it has no follower.
                    segments.Add(segment.GenerateCurveSegment(i + 1 < horizontalSegments.Count ? horizontalSegments[i + 1] : null));
                }
            }
            else if (ifc is IfcAlignmentVertical vertical)
            {
                List<IfcAlignmentVerticalSegment> verticalSegments = vertical.VerticalSegments.ToList();
                for (int i = 0; i < verticalSegments.Count; i++)
                {
                    IfcAlignmentVerticalSegment segment = verticalSegments[i];
                    IfcCurveSegment curveSegment = null;
                    // An existing IfcCurveSegment in the representation of the alignment segment
                    // is preferred. A segment is generated from the vertical data only when no
                    // such representation exists.
                    IfcAlignmentSegment designer = segment.mDesignerOf;
                    if (designer != null && designer.Representation != null)
                        curveSegment = designer.Representation.Representations.SelectMany(x => x.Items).OfType<IfcCurveSegment>().FirstOrDefault();
                    // Generation uses the next vertical segment in the same way as the horizontal
                    // case, with null for the last one. A null result is left out of the list.
                    if (curveSegment == null)
                        curveSegment = segment.generateCurveSegment(i + 1 < verticalSegments.Count ? verticalSegments[i + 1] : null);
                    if (curveSegment != null)
                        segments.Add(curveSegment);
                }
            }
            else if (ifc is IfcAlignmentCant cant)
            {
                // Cant values are small compared with station distances, so they are multiplied by
                // this factor on Y. A cant of 0.1 at a station of 50 becomes the point (50, 1000,
                // 0).
                double factor = 10000;
                attributes.ColorSource = ObjectColorSource.ColorFromObject;
                IEnumerable<IfcAlignmentCantSegment> cantSegments = cant.CantSegments;
                IfcAlignment alignment = null;
                // The alignment is found by going up the nesting relationship. If the cant layout
                // is not nested in an IfcAlignment, the reference points are skipped.
                if (cant.Nests != null)
                    alignment = cant.Nests.RelatingObject as IfcAlignment;
                if (alignment != null)
                {
                    IfcAlignmentHorizontal alignmentHorizontal = alignment.IsNestedBy.SelectMany(x => x.RelatedObjects).OfType<IfcAlignmentHorizontal>().FirstOrDefault();
                    if (alignmentHorizontal != null)
                    {
                        // Two points mark the range of the plot, from station 0 to the total
                        // horizontal length on the X axis. This lets the cant lines be read
                        // against the full alignment.
                        doc.Objects.AddPoint(Point3d.Origin);
                        double length = alignmentHorizontal.ComputeLength();
                        doc.Objects.AddPoint(new Point3d(length, 0, 0));
                    }
                }
                foreach (IfcAlignmentCantSegment segment in cantSegments)
                {
                    // X is the distance along the alignment. A segment starting at 50 with a
                    // horizontal length of 20 runs from X = 50 to X = 70.
                    double start = segment.StartDistAlong;
                    double end = start + segment.HorizontalLength;
                    attributes.Name = StringTable.DecodeString(55694) + segment.StepId.ToString() + (string.IsNullOrEmpty(segment.StartTag) ? "" : StringTable.DecodeString(60678) + segment.StartTag) + (string.IsNullOrEmpty(segment.EndTag) ? "" : StringTable.DecodeString(60678) + segment.EndTag);
                    double startLeft = segment.StartCantLeft;
                    double startRight = segment.StartCantRight;
                    double endLeft = segment.EndCantLeft;
                    double endRight = segment.EndCantRight;
                    // When a segment has no end cant, the start value is reused so that the line
                    // is drawn level.
                    if (double.IsNaN(endLeft))
                        endLeft = startLeft;
                    if (double.IsNaN(endRight))
                        endRight = startRight;
                    attributes.ObjectColor = System.Drawing.Color.Blue;
                    // The left rail is drawn in blue and the right rail in red. The same
                    // attributes object gets a new color before each line is added.
                    Point3d startPoint = new Point3d(start, startLeft * factor, 0);
                    Point3d endPoint = new Point3d(end, endLeft * factor, 0);
                    doc.Objects.AddLine(startPoint, endPoint, attributes);
                    attributes.ObjectColor = System.Drawing.Color.Red;
                    // Only Y is replaced for the right rail. The X values from the left line are
                    // reused, so both lines cover the same station range.
                    startPoint.Y = startRight * factor;
                    endPoint.Y = endRight * factor;
                    doc.Objects.AddLine(startPoint, endPoint, attributes);
                }
            }
            // Null entries are skipped. The list can still contain null from the horizontal
            // branch, which does not check its result.
            foreach (IfcSegment segment in segments)
            {
                if (segment != null)
                {
                    // Any exception while building a segment's curve is swallowed. That segment is
                    // then missing from the output, and the loop continues with the next one.
                    try
                    {
                        Curve curve = segment.GetCurve(options, cache);
                        attributes.Name = StringTable.DecodeString(55694) + segment.StepId.ToString();
                        if (curve != null)
                            doc.Objects.AddCurve(curve, attributes);
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// For the selected segmented reference curve, draws two polylines through points offset
        /// 0.75 above and below the placement of each segment. Y is multiplied by 1000, while X and
        /// Z are kept.
        /// </summary>
        internal void AddCantPolylines(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcSegmentedReferenceCurve referenceCurve)
            {
                double zOffset = 0.75;
                IfcSegmentedReferenceCurve x = referenceCurve;
                IfcCurveSegment curveSegment = x.Segments[0] as IfcCurveSegment;
                List<Point3d> list = new List<Point3d>();
                List<Point3d> list2 = new List<Point3d>();
                // The first segment's plane is replaced inside the loop on the first pass. The
                // cast here throws if the first segment is not an IfcCurveSegment.
                Plane placement = curveSegment.Placement.Plane();
                foreach (IfcSegment item in x.Segments)
                {
                    placement = ((IfcCurveSegment)item).Placement.Plane();
                    // PointAt(0, 0, w) moves w along the plane's normal from its origin. Here the
                    // offset is 0.75 on one side and -0.75 on the other.
                    Point3d point3d = placement.PointAt(0.0, 0.0, zOffset);
                    list.Add(new Point3d(point3d.X, 1000.0 * point3d.Y, point3d.Z));
                    point3d = placement.PointAt(0.0, 0.0, 0.0 - zOffset);
                    list2.Add(new Point3d(point3d.X, 1000.0 * point3d.Y, point3d.Z));
                }
                RhinoDoc.ActiveDoc.Objects.AddPolyline(list);
                RhinoDoc.ActiveDoc.Objects.AddPolyline(list2);
            }
        }
        /// <summary>
        /// Bakes every shape model that refers to the selected geometric representation context
        /// into the current layer, scaled into document units. Items that cannot be placed with the
        /// identity transform are reported.
        /// </summary>
        internal void AddRepresentationItems(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcGeometricRepresentationContext context)
            {
                RhinoDoc doc = RhinoDoc.ActiveDoc;
                IfcObjectDefinition.RhinoFactory rhinoGeomentFactory = new IfcObjectDefinition.RhinoFactory(doc, doc.Layers.CurrentLayer);
                double scale = ZenviNia.SolviFen.GGRhino.mScaleToCAD * context.mDatabase.ScaleSI;
                ObjectAttributes attributes = doc.CreateDefaultAttributes();
                IfcRepresentationItem.GeometryGenerateOptions answers = new IfcRepresentationItem.GeometryGenerateOptions(context.Database);
                IfcObjectDefinition.RhinoGenerateOptions options = new IfcObjectDefinition.RhinoGenerateOptions(answers, GGRhinoUtil.Instance.GetFormatProvider());
                foreach (IfcShapeModel shape in context.RepresentationsInContext)
                {
                    Transform transform = Transform.Identity;
                    List<IfcRepresentationItem> remaining = new List<IfcRepresentationItem>();
                    // BakeGeometry adds the items it can handle and returns the others in
                    // remaining. Those remaining items are printed one by one below.
                    shape.BakeGeometry(rhinoGeomentFactory, transform, scale, attributes, options, ref remaining);
                    if (remaining.Count > 0)
                    {
                        foreach (IfcRepresentationItem item in remaining)
                            ggBasic.printMessage("Placement " + item.StepClassName + "(#" + item.StepId.ToString() + ") is not equal to identity!");
                    }
                }
            }
        }

        internal void AddGeometricItem(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcGeometricRepresentationItem curve)
                AddBrepOfItem(curve);
        }
        /// <summary>
        /// Adds the bounding box of the item as a box-shaped Brep scaled into document units. An
        /// invalid box, for example one from an item without geometry, adds nothing.
        /// </summary>
        internal void AddBrepOfItem(IfcRepresentationItem item)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            BoundingBox bbox = item.GetBoundingBox(true, doc.ModelAbsoluteTolerance);
            if (bbox.IsValid)
            {
                Brep brep = bbox.ToBrep();
                brep.Scale(ZenviNia.SolviFen.GGRhino.mScaleToCAD * item.mDatabase.ScaleSI);
                doc.Objects.AddBrep(brep);
            }
        }

        /// <summary>
        /// Sets the active viewport's construction plane from a plane, a placement, an object
        /// placement or a horizontal alignment segment. Any other node type leaves the plane Unset,
        /// and nothing happens.
        /// </summary>
        internal void SetPlacementPlane(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node)
            {
                // Plane.Unset is not valid, so the IsValid check below catches unmatched node
                // types.
                Plane plane = Plane.Unset;
                if (node.DataItem is IfcPlane p)
                    plane = p.Plane;
                else if (node.DataItem is IfcPlacement pl)
                    plane = pl.Plane();
                else if (node.DataItem is IfcObjectPlacement pt)
                    plane = pt.PlacementPlane();
                else if (node.DataItem is IfcAlignmentHorizontalSegment seg)
                    plane = seg.Plane();
                if (plane.IsValid)
                {
                    // Only the origin is scaled into document units. The axes are directions and
                    // keep their length.
                    plane.Origin = ZenviNia.SolviFen.GGRhino.mScaleToCAD * node.DataItem.mDatabase.ScaleSI * plane.Origin;
                    RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.SetConstructionPlane(plane);
                }
            }
        }

        /// <summary>
        /// Bakes each oriented edge of the selected edge loop as separate geometry on the current
        /// layer. Each edge gets its own attributes, named after its STEP id.
        /// </summary>
        internal void AddEdgeLoopCurves(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcEdgeLoop edgeLoop)
            {
                DatabaseIfc db = node.DataItem.Database;
                IfcObjectDefinition.RhinoGenerateOptions opts = new IfcObjectDefinition.RhinoGenerateOptions(new IfcRepresentationItem.GeometryGenerateOptions(db), GGRhinoUtil.Instance.GetFormatProvider());
                double scale = ZenviNia.SolviFen.GGRhino.mScaleToCAD * db.ScaleSI;
                RhinoDoc doc = RhinoDoc.ActiveDoc;
                IfcObjectDefinition.RhinoFactory rhinoGeomentFactory = new IfcObjectDefinition.RhinoFactory(doc, doc.Layers.CurrentLayer);

                foreach (IfcOrientedEdge edge in edgeLoop.EdgeList)
                {
                    ObjectAttributes attributes = doc.CreateDefaultAttributes();
                    attributes.Name = "Edge : " + edge.StepId.ToString();
                    edge.BakeGeometry(rhinoGeomentFactory, attributes, Rhino.Geometry.Transform.Identity, scale, opts, false);
                }
            }
        }
        /// <summary>
        /// Bakes the surface of each advanced face in the outer shell of the brep. Faces of other
        /// types are skipped by the OfType filter.
        /// </summary>
        internal void AddAdvancedBrepFaces(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcAdvancedBrep brep)
            {
                DatabaseIfc db = node.DataItem.Database;
                IfcObjectDefinition.RhinoGenerateOptions opts = new IfcObjectDefinition.RhinoGenerateOptions(new IfcRepresentationItem.GeometryGenerateOptions(db), GGRhinoUtil.Instance.GetFormatProvider());
                double scale = ZenviNia.SolviFen.GGRhino.mScaleToCAD * db.ScaleSI;
                RhinoDoc doc = RhinoDoc.ActiveDoc;
                IfcObjectDefinition.RhinoFactory rhinoGeomentFactory = new IfcObjectDefinition.RhinoFactory(doc, doc.Layers.CurrentLayer);

                foreach (IfcAdvancedFace face in brep.Outer.CfsFaces.OfType<IfcAdvancedFace>())
                {
                    ObjectAttributes attributes = RhinoDoc.ActiveDoc.CreateDefaultAttributes();
                    IfcSurface x = face.FaceSurface;
                    attributes.Name = "Face : " + x.StepId.ToString();
                    x.BakeGeometry(rhinoGeomentFactory, attributes, Rhino.Geometry.Transform.Identity, scale, opts, false);
                }
            }
        }
        internal void AddFaceSetGeometry(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node)
                AddFaceSet(node.DataItem);
        }
        /// <summary>
        /// Adds the faces of a face-based item. Tessellated face sets are converted to Breps
        /// directly. Other supported types are reduced to a list of IfcFace by TraceFaces, and each
        /// face is baked on the current layer.
        /// </summary>
        internal void AddFaceSet(BaseClassIfc ifc)
        {
            DatabaseIfc db = ifc.Database;
            IfcObjectDefinition.RhinoGenerateOptions opts = new IfcObjectDefinition.RhinoGenerateOptions(new IfcRepresentationItem.GeometryGenerateOptions(db), GGRhinoUtil.Instance.GetFormatProvider());
            double scale = ZenviNia.SolviFen.GGRhino.mScaleToCAD * db.ScaleSI;
            // The tessellated path returns early, so these items are never passed to TraceFaces.
            if (ifc is IfcTessellatedFaceSet tessellation)
            {
                List<Brep> breps = tessellation.GenerateGeometry(opts.GeometryOptions.DeviationTolerance);
                List<string> ids = new List<string>();
                if (tessellation is IfcPolygonalFaceSet pfs)
                    ids = pfs.Faces.Select(x => "Face : " + x.StepId.ToString()).ToList();
                // Breps are paired with face labels by position: the i-th Brep gets the i-th
                // label. When there are fewer labels than Breps, the rest are numbered from 1, so
                // index 4 becomes "Face : 5".
                for (int i = 0; i < breps.Count; i++)
                {
                    Brep brep = breps[i];
                    if (brep != null)
                    {
                        brep.Scale(scale);
                        ObjectAttributes attributes = RhinoDoc.ActiveDoc.CreateDefaultAttributes();
                        if (i < ids.Count)
                            attributes.Name = "Face ID : " + ids[i];
                        else
                            attributes.Name = "Face : " + (i + 1).ToString();
                        ggBasic.printMessage(i.ToString() + ".." + attributes.Name);
                        RhinoDoc.ActiveDoc.Objects.AddBrep(brep, attributes);
                    }
                }
                return;
            }
            // A null result means the item type is not handled by TraceFaces, and nothing is
            // added.
            List<IfcFace> faces = TraceFaces(ifc);
            if (faces == null) return;
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            IfcObjectDefinition.RhinoFactory rhinoGeomentFactory = new IfcObjectDefinition.RhinoFactory(doc, doc.Layers.CurrentLayer);

            foreach (IfcFace face in faces)
            {
                ObjectAttributes attributes = RhinoDoc.ActiveDoc.CreateDefaultAttributes();
                attributes.Name = "Face ID : " + face.StepId.ToString();
                face.BakeGeometry(rhinoGeomentFactory, attributes, Rhino.Geometry.Transform.Identity, scale, opts, false);
            }
        }

        /// <summary>
        /// Builds the mesh of the item, scales it about the world origin into document units, and
        /// adds it to the document.
        /// </summary>
        internal void AddMeshOf(IfcGeometricRepresentationItem item)
        {
            DatabaseIfc db = item.Database;
            IfcRepresentationItem.GeometryGenerateOptions options = new IfcRepresentationItem.GeometryGenerateOptions(db);
            // A uniform scale about the origin has the same effect as multiplying every vertex by
            // the unit factor.
            Transform scale = Rhino.Geometry.Transform.Scale(Rhino.Geometry.Point3d.Origin, ZenviNia.SolviFen.GGRhino.mScaleToCAD * db.ScaleSI);
            Mesh mesh = item.GetAdjustedMesh(options, null);
            if (mesh != null)
            {
                mesh.Transform(scale);
                RhinoDoc.ActiveDoc.Objects.AddMesh(mesh);
            }
        }

        /// <summary>
        /// For an indexed polygonal face, adds one named point for each vertex index it refers to,
        /// taken from the coordinate list of its face set. Each point is also printed with its
        /// position in the face.
        /// </summary>
        internal void AddIndexedFacePoints(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node)
            {
                RhinoDoc doc = RhinoDoc.ActiveDoc;
                if (node.DataItem is IfcIndexedPolygonalFace face)
                {
                    double scale = face.mDatabase.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
                    // Only the first face set that uses this face is used. A face that belongs to
                    // no face set adds nothing.
                    IfcPolygonalFaceSet faceSet = face.mToFaceSet.FirstOrDefault();
                    if (faceSet != null)
                    {
                        List<Point3d> points = faceSet.Coordinates.Points();
                        int i = 0;
                        foreach (int index in face.CoordIndex)
                        {
                            // Coordinate indices are 1-based. CoordIndex [1,4,3] therefore picks
                            // points[0], points[3] and points[2].
                            Point3d point = points[index - 1] * scale;
                            ObjectAttributes attributes = doc.CreateDefaultAttributes();
                            attributes.Name = StringTable.DecodeString(59498) + index.ToString();
                            RhinoDoc.ActiveDoc.Objects.AddPoint(point, attributes);
                            ggBasic.printMessage(i.ToString() + StringTable.DecodeString(59458) + index.ToString() + StringTable.DecodeString(59458) + point.ToString());
                            i++;
                        }
                    }
                }
            }
        }

        internal void AddPolygonalFaceSet(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node)
                AddManifoldFaces(node.DataItem);
        }

        /// <summary>
        /// Bakes a polygonal face set through BakeFaces. For types handled by TraceFaces, it also
        /// bakes the boundary loop of every face bound.
        /// </summary>
        internal void AddManifoldFaces(BaseClassIfc ifc)
        {
            IFormatProvider formatProvider = GGRhinoUtil.Instance.GetFormatProvider();
            DatabaseIfc db = ifc.Database;
            IfcObjectDefinition.RhinoGenerateOptions opts = new IfcObjectDefinition.RhinoGenerateOptions(new IfcRepresentationItem.GeometryGenerateOptions(db), formatProvider);
            double scale = ZenviNia.SolviFen.GGRhino.mScaleToCAD * db.ScaleSI;
            // This branch does not return, so the face-bound path below also runs whenever
            // TraceFaces accepts the same item.
            if (ifc is IfcPolygonalFaceSet faceSet)
                faceSet.BakeFaces(RhinoDoc.ActiveDoc, scale, opts.GeometryOptions.DeviationTolerance);
            List<IfcFace> faces = TraceFaces(ifc);
            if (faces == null)
                return;
            // All bounds of all faces are collected into one list, so inner and outer bounds are
            // baked alike.
            List<IfcFaceBound> bounds = faces.SelectMany(x => x.Bounds).ToList();
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            IfcObjectDefinition.RhinoFactory rhinoGeomentFactory = new IfcObjectDefinition.RhinoFactory(doc, doc.Layers.CurrentLayer);
            foreach (IfcFaceBound bound in bounds)
            {
                ObjectAttributes attributes = RhinoDoc.ActiveDoc.CreateDefaultAttributes();
                attributes.Name = "FaceBound : " + bound.StepId.ToString();
                bound.Bound.BakeGeometry(rhinoGeomentFactory, attributes, Rhino.Geometry.Transform.Identity, scale, opts, false);
            }
        }

        /// <summary>
        /// For an advanced brep, bakes each of its edge curves once, named after its STEP id. Other
        /// item types produce nothing.
        /// </summary>
        internal void AddEdgeCurves(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node)
            {
                BaseClassIfc ifc = node.DataItem;
                DatabaseIfc db = ifc.mDatabase;
                double scale = ZenviNia.SolviFen.GGRhino.mScaleToCAD * db.ScaleSI;
                IfcObjectDefinition.RhinoGenerateOptions opts = new IfcObjectDefinition.RhinoGenerateOptions(new IfcRepresentationItem.GeometryGenerateOptions(db), GGRhinoUtil.Instance.GetFormatProvider());
                RhinoDoc doc = RhinoDoc.ActiveDoc;
                IfcObjectDefinition.RhinoFactory rhinoGeomentFactory = new IfcObjectDefinition.RhinoFactory(doc, doc.Layers.CurrentLayer);

                if (ifc is IfcAdvancedBrep brep)
                {
                    // GetUniqueEdgeCurves is used so that an edge shared by two faces is added a
                    // single time.
                    foreach (IfcEdgeCurve edge in brep.GetUniqueEdgeCurves())
                    {
                        ObjectAttributes attributes = RhinoDoc.ActiveDoc.CreateDefaultAttributes();
                        attributes.Name = "Edge : " + edge.StepId.ToString();
                        edge.BakeGeometry(rhinoGeomentFactory, attributes, Rhino.Geometry.Transform.Identity, scale, opts, false);
                    }
                }
            }
        }

        /// <summary>
        /// Reduces a brep, a surface model, a connected face set or a single face to a flat list of
        /// IfcFace. For any other type it returns null, which callers treat as nothing to add.
        /// </summary>
        List<IfcFace> TraceFaces(BaseClassIfc ifc)
        {
            List<IfcFace> faces = new List<IfcFace>();
            // Only the outer shell of a manifold solid brep is read. Any voids of subtypes are not
            // part of this list.
            if (ifc is IfcManifoldSolidBrep brep)
            {
                faces.AddRange(brep.Outer.CfsFaces);
            }
            else if (ifc is IfcFaceBasedSurfaceModel f)
            {
                faces.AddRange(f.FbsmFaces.SelectMany(x => x.CfsFaces));
            }
            else if (ifc is IfcShellBasedSurfaceModel s)
            {
                faces.AddRange(s.SbsmBoundary.SelectMany(x => x.CfsFaces));
            }
            else if (ifc is IfcConnectedFaceSet c)
            {
                faces.AddRange(c.CfsFaces);
            }
            else if (ifc is IfcFace)
                faces.Add((IfcFace)ifc);
            else
                return null;
            return faces;
        }

        /// <summary>
        /// Collects the distinct Cartesian points used by the faces of an item, in the order in
        /// which they are first met. It returns null when TraceFaces does not handle the item.
        /// </summary>
        List<IfcCartesianPoint> TraceCoords(BaseClassIfc ifc)
        {
            List<IfcFace> faces = TraceFaces(ifc);
            if (faces == null)
                return null;
            // Points are read out of each face with Extract, so a vertex shared by several faces
            // appears once per face at this stage.
            List<IfcCartesianPoint> list = faces.SelectMany(x => x.Extract<IfcCartesianPoint>()).ToList();
            List<IfcCartesianPoint> retValue = new List<IfcCartesianPoint>();
            HashSet<int> ids = new HashSet<int>();
            foreach (IfcCartesianPoint pt in list)
            {
                // HashSet.Add returns false for a STEP id that has already been seen. If two faces
                // share point #15, only the first occurrence is kept.
                if (!ids.Add(pt.StepId))
                    continue;
                retValue.Add(pt);
            }
            return retValue;
        }

        /// <summary>
        /// Adds the vertices of a face-based item as named points, scaled into document units.
        /// Tessellated sets are named by 1-based position, and other items by the STEP id of each
        /// point.
        /// </summary>
        internal void AddFacePoints(BaseClassIfc ifc)
        {
            DatabaseIfc db = ifc.Database;
            Transform scale = Rhino.Geometry.Transform.Scale(Rhino.Geometry.Point3d.Origin, ZenviNia.SolviFen.GGRhino.mScaleToCAD * db.ScaleSI);
            // Tessellated sets store their coordinates in a list rather than as individual points,
            // so their points are numbered by position.
            if (ifc is IfcTessellatedFaceSet tessellation)
            {
                List<Point3d> points = tessellation.Coordinates.Points();
                for (int i = 0; i < points.Count; i++)
                {
                    ObjectAttributes attributes = RhinoDoc.ActiveDoc.CreateDefaultAttributes();
                    attributes.Name = "Cart. Point : " + (i + 1).ToString();
                    Point3d p = points[i];
                    p.Transform(scale);
                    RhinoDoc.ActiveDoc.Objects.AddPoint(p, attributes);
                }
                return;
            }
            // Unhandled item types return null here and add nothing.
            List<IfcCartesianPoint> unique = TraceCoords(ifc);
            if (unique == null)
                return;
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            foreach (IfcCartesianPoint face in unique)
            {
                ObjectAttributes attributes = RhinoDoc.ActiveDoc.CreateDefaultAttributes();
                attributes.Name = "Cart. Point : " + face.StepId.ToString();
                Point3d p = face.Location;
                p.Transform(scale);
                doc.Objects.AddPoint(p, attributes);
            }
        }
        /// <summary>
        /// Same traversal as AddFacePoints, but places a text dot carrying the label at each vertex
        /// instead of a point.
        /// </summary>
        internal void AddFaceTextDots(BaseClassIfc ifc)
        {
            DatabaseIfc db = ifc.Database;
            Transform scale = Rhino.Geometry.Transform.Scale(Rhino.Geometry.Point3d.Origin, ZenviNia.SolviFen.GGRhino.mScaleToCAD * db.ScaleSI);
            if (ifc is IfcTessellatedFaceSet tessellation)
            {
                List<Point3d> points = tessellation.Coordinates.Points();
                for (int i = 0; i < points.Count; i++)
                {
                    ObjectAttributes attributes = RhinoDoc.ActiveDoc.CreateDefaultAttributes();
                    string t = "Cart. Point : " + (i + 1).ToString();
                    Point3d p = points[i];
                    p.Transform(scale);
                    attributes.Name = t;
                    RhinoDoc.ActiveDoc.Objects.AddTextDot(t, p, attributes);
                }
                return;
            }
            List<IfcCartesianPoint> unique = TraceCoords(ifc);
            if (unique == null)
                return;
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            foreach (IfcCartesianPoint face in unique)
            {
                Point3d p = face.Location;
                p.Transform(scale);
                string t = "Cart. Point : " + face.StepId.ToString();
                ObjectAttributes attributes = RhinoDoc.ActiveDoc.CreateDefaultAttributes();
                attributes.Name = t;
                doc.Objects.AddTextDot(t, p);
            }
        }

        internal void AddProfileCurves(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node)
                AddProfileCurvesOf(node.DataItem);
        }

        /// <summary>
        /// Adds the outline curves of a profile, either given directly or taken from the swept area
        /// of a swept solid, scaled into document units.
        /// </summary>
        internal void AddProfileCurvesOf(BaseClassIfc ifc)
        {
            IfcProfileDef profile = null;
            if (ifc is IfcSweptAreaSolid swept)
                profile = swept.SweptArea;
            // This check runs after the swept-solid check. It only matters when the item is itself
            // a profile, and then the item is used directly.
            if (ifc is IfcProfileDef)
                profile = (IfcProfileDef)ifc;
            if (profile == null)
                return;
            double scale = profile.mDatabase.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
            IfcRepresentationItem.GeometryGenerateOptions answers = new IfcRepresentationItem.GeometryGenerateOptions(ifc.Database);
            foreach (Curve curve in profile.GetCurves(answers, null))
            {
                // The curves are duplicated before scaling, so the scale is applied to the copies
                // and not to the curves that GetCurves returned.
                Curve crv = curve.DuplicateCurve();
                crv.Scale(scale);
                RhinoDoc.ActiveDoc.Objects.AddCurve(crv);
            }
        }
        /// <summary>
        /// Builds the section curves of a sectioned horizontal solid or a sectioned surface and
        /// adds them, each named after the STEP id of its cross-section profile.
        /// </summary>
        internal void AddSectionedCurves(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node)
            {
                List<IfcProfileDef> profiles = new List<IfcProfileDef>();
                List<Curve> curves = new List<Curve>();
                IfcSectionedSolidHorizontal solid = node.DataItem as IfcSectionedSolidHorizontal;
                if (solid != null)
                {
                    // The curves and profiles are paired by index below. The i-th curve takes the
                    // name of the i-th cross-section.
                    curves = solid.BuildCurves(new IfcRepresentationItem.GeometryGenerateOptions(solid.Database), new IfcProduct.GeometryCache());
                    profiles = solid.CrossSections.ToList();
                }
                else
                {
                    IfcSectionedSurface surface = node.DataItem as IfcSectionedSurface;
                    if (surface != null)
                    {
                        curves = surface.GenerateCurvesGeometry(new IfcRepresentationItem.GeometryGenerateOptions(surface.Database), null);
                        profiles = surface.CrossSections.ToList();
                    }
                }
                double scale = node.DataItem.mDatabase.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
                int i = 0;
                foreach (Curve curve in curves)
                {
                    Curve crv = curve.DuplicateCurve();
                    crv.Scale(scale);
                    ObjectAttributes attributes = RhinoDoc.ActiveDoc.CreateDefaultAttributes();
                    // The counter advances once per curve. Three curves are therefore named after
                    // profiles[0], profiles[1] and profiles[2].
                    attributes.Name = profiles[i++].StepId.ToString();
                    RhinoDoc.ActiveDoc.Objects.AddCurve(crv, attributes);
                }
            }
        }

        /// <summary>
        /// Adds a text dot for each tagged point of a Cartesian point list. The tags and the points
        /// are matched by index.
        /// </summary>
        internal void AddPointListTextDots(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcCartesianPointList points)
            {
                double scale = points.mDatabase.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
                if (points != null)
                {
                    List<Point3d> list = points.Points();
                    List<string> ids = new List<string>();
                    if (points is IfcCartesianPointList2D points2d)
                        ids = points2d.TagList;
                    else if (points is IfcCartesianPointList3D points3d)
                        ids = points3d.TagList;
                    // The loop runs over the tags, not the points, so points beyond the end of the
                    // tag list get no dot. Empty tags are skipped.
                    for (int i = 0; i < ids.Count; i++)
                    {
                        string s = ids[i];
                        if (string.IsNullOrEmpty(s))
                            continue;
                        Point3d p = list[i];
                        RhinoDoc.ActiveDoc.Objects.AddTextDot(s, p * scale);
                    }
                }
            }
        }
        /// <summary>
        /// Places the point tags of each open cross-section profile of a sectioned surface onto
        /// that section's plane as text dots.
        /// </summary>
        internal void AddSectionedSurfaceText(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcSectionedSurface surface)
            {
                double scale = surface.mDatabase.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
                if (surface != null)
                {
                    LIST<IfcProfileDef> profiles = surface.CrossSections;
                    List<Plane> planes = surface.CrossSectionPositions.ConvertAll(x => x.Plane());
                    // When the current position list is empty, the positions are rebuilt from the
                    // obsolete list by wrapping each entry in an IfcAxis2PlacementLinear.
                    if (planes.Count == 0)
                        planes = surface.CrossSectionPositions_OBSOLETE.ConvertAll(x => new IfcAxis2PlacementLinear(x).Plane());
                    // Profiles and planes are matched by index, so the i-th profile is drawn on
                    // the i-th section plane.
                    for (int i = 0; i < profiles.Count; i++)
                    {
                        Plane plane = planes[i];
                        IfcArbitraryOpenProfileDef openArea = profiles[i] as IfcArbitraryOpenProfileDef;
                        if (openArea != null)
                        {
                            IfcIndexedPolyCurve poly = openArea.Curve as IfcIndexedPolyCurve;
                            if (poly != null)
                            {
                                List<Point3d> list = poly.Points.Points();
                                List<string> ids = new List<string>();
                                if (poly.Points is IfcCartesianPointList2D points2d)
                                    ids = points2d.TagList;
                                else if (poly.Points is IfcCartesianPointList3D points3d)
                                    ids = points3d.TagList;
                                for (int j = 0; j < ids.Count; j++)
                                {
                                    string s = ids[j];
                                    if (!string.IsNullOrEmpty(s))
                                    {
                                        Point3d p = list[j];
                                        // PointAt(0, x, y) lays the profile's X along the plane's
                                        // Y axis and the profile's Y along its normal. On a plane
                                        // at (100,0,0) with world axes, the profile point (2,3)
                                        // lands at (100,2,3) before scaling.
                                        Point3d location = plane.PointAt(0.0, p.X, p.Y);
                                        RhinoDoc.ActiveDoc.Objects.AddTextDot(s, location * scale);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same as AddSectionedSurfaceText for a sectioned horizontal solid. It reads the outer
        /// curve of each closed cross-section profile.
        /// </summary>
        internal void AddSectionedSolidText(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcSectionedSolidHorizontal solid)
            {
                double scale = solid.mDatabase.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
                if (solid != null)
                {
                    LIST<IfcProfileDef> profiles = solid.CrossSections;
                    List<Plane> planes = solid.CrossSectionPositions.ConvertAll(x => x.Plane());
                    // The same fallback to obsolete positions is used here, read from the solid's
                    // own obsolete field.
                    if (planes.Count == 0)
                        planes = solid.mCrossSectionPositions_OBSOLETE.ConvertAll(x => new IfcAxis2PlacementLinear(x).Plane());
                    for (int i = 0; i < profiles.Count; i++)
                    {
                        Plane plane = planes[i];
                        IfcArbitraryClosedProfileDef closedArea = profiles[i] as IfcArbitraryClosedProfileDef;
                        if (closedArea != null)
                        {
                            IfcIndexedPolyCurve poly = closedArea.OuterCurve as IfcIndexedPolyCurve;
                            if (poly != null)
                            {
                                List<Point3d> list = poly.Points.Points();
                                List<string> ids = new List<string>();
                                if (poly.Points is IfcCartesianPointList2D points2d)
                                    ids = points2d.TagList;
                                else if (poly.Points is IfcCartesianPointList3D points3d)
                                    ids = points3d.TagList;
                                for (int j = 0; j < ids.Count; j++)
                                {
                                    string s = ids[j];
                                    if (!string.IsNullOrEmpty(s))
                                    {
                                        Point3d p = list[j];
                                        Point3d location = plane.PointAt(0.0, p.X, p.Y);
                                        RhinoDoc.ActiveDoc.Objects.AddTextDot(s, location * scale);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds the curves of the end profile of a tapered revolved solid, duplicated and scaled
        /// into document units.
        /// </summary>
        internal void AddRevolvedCurves(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcRevolvedAreaSolidTapered revolved)
            {
                double scale = revolved.mDatabase.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
                IfcRepresentationItem.GeometryGenerateOptions answers = new IfcRepresentationItem.GeometryGenerateOptions(revolved.Database);
                foreach (Curve curve in revolved.EndSweptArea.GetCurves(answers, null))
                {
                    Curve crv = curve.DuplicateCurve();
                    crv.Scale(scale);
                    RhinoDoc.ActiveDoc.Objects.AddCurve(crv);
                }
            }
        }
        /// <summary>
        /// Adds the revolution axis of a revolved solid as a line, with both endpoints scaled into
        /// document units.
        /// </summary>
        internal void AddRevolutionAxis(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcRevolvedAreaSolid revolved)
            {
                double scale = ZenviNia.SolviFen.GGRhino.mScaleToCAD * revolved.Database.ScaleSI;
                if (revolved != null)
                {
                    Line axis = revolved.Axis.AxisLine;
                    RhinoDoc.ActiveDoc.Objects.AddLine(axis.From * scale, axis.To * scale);
                }
            }
        }

        internal void AddPolyline(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcPolyline curve)
                AddPolylinePoints(curve);
        }
        /// <summary>
        /// Adds the vertices of the polyline as points inside one undo record, so that a single
        /// undo removes them all. The points are added as returned, without any unit scaling.
        /// </summary>
        internal void AddPolylinePoints(IfcPolyline curve)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            if (doc != null)
            {
                // BeginUndoRecord returns 0 when no record was started. The check below closes the
                // record only when one was opened.
                uint historyRecord = doc.BeginUndoRecord("Add Edge Alignment");
                doc.Objects.AddPoints(curve.Polyline());
                if (historyRecord > 0)
                    doc.EndUndoRecord(historyRecord);
            }
        }
        /// <summary>
        /// Adds each point of a poly loop as a named point, scaled into document units.
        /// </summary>
        internal void AddPolyLoopPoints(IfcPolyLoop loop)
        {
            double scale = loop.mDatabase.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
            ObjectAttributes attributes = RhinoDoc.ActiveDoc.CreateDefaultAttributes();
            foreach (IfcCartesianPoint cpt in loop.Polygon)
            {
                attributes.Name = "Cartesian Point : " + cpt.StepId.ToString();
                Point3d pt = cpt.Location * scale;
                RhinoDoc.ActiveDoc.Objects.AddPoint(pt, attributes);
            }
        }

        /// <summary>
        /// Same as AddPolyLoopPoints, but adds text dots showing the label at each point.
        /// </summary>
        internal void AddPolyLoopTextDots(IfcPolyLoop loop)
        {
            double scale = loop.mDatabase.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
            ObjectAttributes attributes = RhinoDoc.ActiveDoc.CreateDefaultAttributes();
            foreach (IfcCartesianPoint cpt in loop.Polygon)
            {
                attributes.Name = "Cartesian Point : " + cpt.StepId.ToString();
                Point3d pt = cpt.Location * scale;
                RhinoDoc.ActiveDoc.Objects.AddTextDot("Cartesian Point : " + cpt.StepId.ToString(), pt, attributes);
            }
        }

        internal void AddSweptCurves(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node)
                AddFixedReferenceCurves(node.DataItem as IfcFixedReferenceSweptAreaSolid);
        }
        /// <summary>
        /// Adds the transformed curves of a fixed-reference swept solid, scaled in place. A null
        /// argument, for example from a failed `as` cast in AddSweptCurves, adds nothing.
        /// </summary>
        internal void AddFixedReferenceCurves(IfcFixedReferenceSweptAreaSolid revolved)
        {
            if (revolved != null)
            {
                double scale = revolved.mDatabase.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
                foreach (Curve curve in revolved.GetTransformedCurves(new IfcRepresentationItem.GeometryGenerateOptions(revolved.mDatabase), null))
                {
                    curve.Scale(scale);
                    RhinoDoc.ActiveDoc.Objects.AddCurve(curve);
                }
            }
        }
        internal void AddFixedReferenceLine(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcFixedReferenceSweptAreaSolid revolved)
            {
                double scale = revolved.mDatabase.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
                if (revolved != null)
                {
                    Line axis = revolved.GetAxisLine(new IfcRepresentationItem.GeometryGenerateOptions(revolved.mDatabase), null);
                    RhinoDoc.ActiveDoc.Objects.AddLine(axis.From * scale, axis.To * scale);
                }
            }
        }
        internal void AddSweptCurve(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcSweptAreaSolid revolved)
                AddSweptCurveOf(revolved);
        }
        /// <summary>
        /// Adds the directrix-based curve of a swept solid. The unit scale is passed in as a
        /// transform, so GetCurveWorker returns the curve already in document units.
        /// </summary>
        internal void AddSweptCurveOf(IfcSweptAreaSolid revolved)
        {
            double scale = revolved.mDatabase.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
            IfcRepresentationItem.GeometryGenerateOptions answers = new IfcRepresentationItem.GeometryGenerateOptions(revolved.mDatabase);
            // Scaling about the world origin matches the per-point multiplication used by the
            // other methods.
            Transform transform = Transform.Scale(Rhino.Geometry.Point3d.Origin, scale);
            Curve curve = revolved.GetCurveWorker(transform, answers, null);
            if (curve != null)
                RhinoDoc.ActiveDoc.Objects.AddCurve(curve);
        }
        /// <summary>
        /// These rebuild handlers first ask FileValidator to validate. They act only when the
        /// result is VALID and the node's item has the matching type.
        /// </summary>
        internal void RecomputeProduct(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && FileValidator.Validator.Validate() == FileValidator.VALIDATE.VALID && node.DataItem is IfcProduct product)
                product.AddPlacement();
        }
        internal void RecomputeElement(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && FileValidator.Validator.Validate() == FileValidator.VALIDATE.VALID && node.DataItem is IfcElement element)
                AddElementWithOpenings(element);
        }
        /// <summary>
        /// Bakes the geometry of each opening that voids the element into the current layer. A new
        /// RhinoFactory is created for each opening.
        /// </summary>
        internal void AddElementWithOpenings(IfcElement element)
        {
            Layer layer = RhinoDoc.ActiveDoc.Layers.CurrentLayer;
            IfcProduct.BrepByProduct ifcMethod = new IfcProduct.BrepByProduct(element.Database, RhinoDoc.ActiveDoc);
            IfcRepresentationItem.GeometryGenerateOptions answers = new IfcRepresentationItem.GeometryGenerateOptions(element.mDatabase);
            IfcObjectDefinition.RhinoGenerateOptions gen = new IfcObjectDefinition.RhinoGenerateOptions(answers, GGRhinoUtil.Instance.GetFormatProvider());
            // The counter is passed by reference to every BakeGeometry call, so its value carries
            // over from one opening to the next.
            int counter = 0;
            // Select projects each void relationship onto its opening element. An element without
            // openings bakes nothing.
            foreach (IfcFeatureElementSubtraction subtraction in element.HasOpenings.Select(x => x.RelatedOpeningElement))
                subtraction.BakeGeometry(new IfcObjectDefinition.RhinoFactory(RhinoDoc.ActiveDoc, layer), layer, ifcMethod, gen, ref counter);
        }

        internal void RebuildProduct(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && FileValidator.Validator.Validate() == FileValidator.VALIDATE.VALID && node.DataItem is IfcProduct product)
                product.AddRepresentation();
        }
        internal void ExportRepresentationItem(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && node.DataItem is IfcRepresentationItem item)
                AddRepresentationItem(item);
        }
        /// <summary>
        /// Adds an item's geometry after validation. A face bound becomes one curve, and a point
        /// list becomes numbered points. All other items are handed to GetGeometry with a bounded
        /// deviation tolerance.
        /// </summary>
        internal void AddRepresentationItem(IfcRepresentationItem item)
        {
            if (FileValidator.Validator.Validate() != FileValidator.VALIDATE.VALID)
                return;
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            double scale = item.mDatabase.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
            // This branch and the point-list branch both return, so the tolerance logic below
            // applies only to the remaining item types.
            if (item is IfcFaceBound faceBound)
            {
                Curve curve = faceBound.Bound.GetCurve(doc.ModelAbsoluteTolerance);
                if (curve != null)
                {
                    curve = curve.DuplicateCurve();
                    curve.Scale(scale);
                    doc.Objects.AddCurve(curve);
                }
                return;
            }
            else if (item is IfcCartesianPointList pts)
            {
                // Points are numbered from 1 and read with i - 1, so the first point is named
                // "Cartesian Point : 1".
                ObjectAttributes attributes = doc.CreateDefaultAttributes();
                List<Point3d> points = pts.Points();
                for (int i = 1; i <= points.Count; i++)
                {
                    attributes.Name = "Cartesian Point : " + i.ToString();
                    doc.Objects.AddPoint(points[i - 1] * scale, attributes);
                }
                return;
            }
            // The deviation tolerance is capped at 0.0001 in SI units. With ScaleSI 1 and a
            // document tolerance of 0.001, the product is greater than 0.0001, so the tolerance
            // becomes 0.0001.
            double tolerance = doc.ModelAbsoluteTolerance;
            // In model units the cap is 0.0001 / ScaleSI. With ScaleSI 0.001 the cap is 0.1, and a
            // document tolerance of 0.001 is kept as it is.
            if (tolerance * item.Database.ScaleSI > 0.0001)
                tolerance = 0.0001 / item.Database.ScaleSI;
            List<GeometryBase> values = item.GetGeometry(new IfcRepresentationItem.GeometryGenerateOptions(item.mDatabase) { DeviationTolerance = tolerance });
            if (values != null)
            {
                foreach (GeometryBase value in values)
                    doc.Objects.Add(value);
            }
        }

        /// <summary>
        /// Bakes the mapped representation of an IfcRepresentationMap, placed by the map's origin
        /// transform, and reports the items that could not be baked.
        /// </summary>
        internal void AddRepresentationMap(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && FileValidator.Validator.Validate() == FileValidator.VALIDATE.VALID && node.DataItem is IfcRepresentationMap map)
            {
                double scale = map.mDatabase.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
                IfcObjectDefinition.RhinoGenerateOptions answers = new IfcObjectDefinition.RhinoGenerateOptions(new IfcRepresentationItem.GeometryGenerateOptions(map.Database));
                RhinoDoc doc = RhinoDoc.ActiveDoc;
                IfcObjectDefinition.RhinoFactory rhinoGeomentFactory = new IfcObjectDefinition.RhinoFactory(doc, doc.Layers.CurrentLayer);
                List<IfcRepresentationItem> remaining = new List<IfcRepresentationItem>();
                // The mapping origin's transform is passed as the placement of every baked item.
                // The scale argument then converts the results into document units.
                map.MappedRepresentation.BakeGeometry(rhinoGeomentFactory, map.MappingOrigin.Transform(), scale, RhinoDoc.ActiveDoc.CreateDefaultAttributes(), answers, ref remaining);
                if (remaining.Count > 0)
                {
                    foreach (IfcRepresentationItem item in remaining)
                        ggBasic.printMessage("Mapped Placement " + item.StepClassName + "(#" + item.StepId.ToString() + ") not carried forward!");
                }
            }
        }
        internal void AddShapeModel(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && FileValidator.Validator.Validate() == FileValidator.VALIDATE.VALID && node.DataItem is IfcShapeModel shape)
                AddShapeItemGeometry(shape);
        }
        /// <summary>
        /// Adds a box Brep for the bounding box of each item of the shape, named after the item's
        /// STEP id, without unit scaling.
        /// </summary>
        internal void AddShapeItemBoxes(IfcShapeModel shape)
        {
            foreach (IfcRepresentationItem item in shape.Items)
            {
                BoundingBox bbox = item.GetBoundingBox(false);
                ObjectAttributes attributes = RhinoDoc.ActiveDoc.CreateDefaultAttributes();
                attributes.Name = "Geometry Item : " + item.StepId.ToString();
                RhinoDoc.ActiveDoc.Objects.AddBrep(bbox.ToBrep(), attributes);
            }
        }
        /// <summary>
        /// Generates the geometry of each item of the shape with the document tolerance and adds
        /// it, named after the item's STEP id.
        /// </summary>
        internal void AddShapeItemGeometry(IfcShapeModel shape)
        {
            IfcRepresentationItem.GeometryGenerateOptions options = new IfcRepresentationItem.GeometryGenerateOptions(shape.mDatabase);
            options.DeviationTolerance = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
            foreach (IfcRepresentationItem item in shape.Items)
            {
                List<GeometryBase> entities = item.GetGeometry(options);
                ObjectAttributes attributes = RhinoDoc.ActiveDoc.CreateDefaultAttributes();
                attributes.Name = "Geometry Item : " + item.StepId.ToString();
                if (entities != null)
                {
                    foreach (GeometryBase mesh in entities)
                        RhinoDoc.ActiveDoc.Objects.Add(mesh, attributes);
                }
            }
        }
        /// <summary>
        /// Replaces every item of the selected shape model with items converted from the Rhino
        /// objects currently selected. Conversion runs only when validation passes.
        /// </summary>
        internal void ReplaceShapeItems(object sender, EventArgs e)
        {
            if (CurrentNode is TreeNodeBaseIfc node && FileValidator.Validator.Validate() == FileValidator.VALIDATE.VALID && node.DataItem is IfcShapeModel shape)
            {
                // The old items are removed first. If no Rhino object is selected, the shape is
                // left with no items.
                shape.Items.Clear();
                // One GenerationFactory is shared by all the conversions in this call.
                GenerationFactory generationCache = new GenerationFactory(false);
                IfcRepresentationItem.GeometryToIfcOptions options = new IfcRepresentationItem.GeometryToIfcOptions(shape.mDatabase.Tolerance, shape.Database);
                // Each selected object is converted relative to world XY, and the resulting items
                // are appended in the order of selection.
                foreach (RhinoObject rObj in RhinoDoc.ActiveDoc.Objects.GetSelectedObjects(false, false))
                {
                    List<IfcRepresentationItem> items = shape.Database.add(rObj, Rhino.Geometry.Plane.WorldXY, options, true, generationCache);
                    shape.Items.AddRange(items);
                }
            }
        }
    }
}
