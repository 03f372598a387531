/*
 * Per-detail display state for scheduled IFC tasks. Each A3_DetView gathers the Rhino layers and
 * objects belonging to a task, optionally including its nested and decomposing subtasks. It then
 * sets per-viewport layer visibility, layer colour and object display-mode overrides for one
 * detail viewport id. A2_DetView keeps the document and each collected object with its attributes,
 * keyed by object id; overrides are added to those stored attribute objects, which
 * clearObjectAttributesOverrides writes back to the document. Layers matched to a task are main
 * layers, and the other collected layers are secondary.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZenviNia.Ifc;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using System.Drawing;
using Rhino.Display;
using prireVik = ZenviNia.GH.IFC;
using Grasshopper.Kernel.Parameters;

namespace ZenviNia.GH.IFC
{
    internal class A2_DetView
    {
        protected RhinoDoc mRhinoDoc;
        /// <summary>
        /// Both dictionaries are keyed by RhinoObject.Id and filled together, so every stored
        /// object has an attribute entry under the same key.
        /// </summary>
        protected Dictionary<Guid, RhinoObject> mRhinoObjects = new Dictionary<Guid, RhinoObject>();
        protected Dictionary<Guid, ObjectAttributes> mObjectAttributes = new Dictionary<Guid, ObjectAttributes>();
        internal A2_DetView(RhinoDoc rhinoDoc) { mRhinoDoc = rhinoDoc; }
        internal void clearObjectAttributesOverrides()
        {
            foreach (RhinoObject ro in mRhinoObjects.Values)
                mRhinoDoc.Objects.ModifyAttributes(ro, mObjectAttributes[ro.Id], true);
        }
        internal void setDetailVisibilityOverride(Guid id)
        {
            foreach(ObjectAttributes a in mObjectAttributes.Values)
                a.AddHideInDetailOverride(id);
        }
    }
    internal class A3_DetView : A2_DetView
    {
        internal Dictionary<Guid, Layer> mMainLayers = new Dictionary<Guid, Layer>();
        internal Dictionary<Guid, Layer> mSecondaryLayers = new Dictionary<Guid, Layer>();
        /// <summary>
        /// The supplied layers start out as secondary; any of them found to be a task layer is
        /// moved to main during collection.
        /// </summary>
        internal A3_DetView(IfcTask task, RhinoDoc rhinoDoc, bool recurse, IEnumerable<Layer> layers) : base(rhinoDoc)
        {
            foreach (Layer l in layers)
                mSecondaryLayers[l.Id] = l;
            setRhinoObjects(task, rhinoDoc, recurse);
        }
        private void setRhinoObjects(IfcTask task, RhinoDoc rhinoDoc, bool recurse)
        {
            // A task's layer is found by using the task GUID as the layer id. When none matches, a
            // message is printed, and when recursing, the child tasks are still visited.
            Layer layer = rhinoDoc.Layers.FindId(task.Guid);
            if (layer == null)
                ggBasic.printMessage("Did not find layer: " + task.ToString());
            else
            {

                mMainLayers[layer.Id] = layer;
                mSecondaryLayers.Remove(layer.Id);
                RhinoObject[] objs = rhinoDoc.Objects.FindByLayer(layer);
                if (objs != null)
                {
                    foreach (RhinoObject o in objs)
                    {
                        mRhinoObjects[o.Id] = o;
                        mObjectAttributes[o.Id] = o.Attributes;
                    }
                }
            }
            // Child tasks from both nesting and decomposition are visited before this layer's
            // child layers are examined. As a result, a child layer already claimed by a subtask
            // stays main and is not added as secondary.
            if (recurse)
            {
                List<IfcTask> childTasks = new List<IfcTask>();
                childTasks.AddRange(task.IsNestedBy.SelectMany(x => x.RelatedObjects).OfType<IfcTask>());
                childTasks.AddRange(task.IsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcTask>());
                if (childTasks.Count > 0)
                {
                    foreach (IfcTask ct in childTasks)
                        setRhinoObjects(ct, rhinoDoc, true);
                }
                if (layer != null)
                {
                    Layer[] childLayers = layer.GetChildren();
                    if (childLayers != null)
                    {
                        foreach (Layer l in childLayers)
                        {
                            if (!mMainLayers.ContainsKey(l.Id))
                                mSecondaryLayers[l.Id] = l;
                        }
                    }
                }
            }
        }
        internal void setLayerVisibilityOverride(bool mainvisisble, bool secondaryvisible, Color col, DisplayModeDescription displaymode, Guid id)
        {
            if (displaymode != null)
            {
                foreach (ObjectAttributes attr in mObjectAttributes.Values)
                    attr.SetDisplayModeOverride(displaymode, id);
            }
            foreach (Layer l in mMainLayers.Values)
            {
                l.SetPerViewportVisible(id, mainvisisble);
                // Color.Empty means no colour override, so the layer's per-viewport colour is left
                // as it was.
                if (col != Color.Empty)
                    l.SetPerViewportColor(id, col);
            }
            foreach (Layer l in mSecondaryLayers.Values)
                l.SetPerViewportVisible(id, secondaryvisible);
        }

        internal void setNothingVisible(Guid id)
        {
            foreach (Layer l in mMainLayers.Values)
                l.SetPerViewportVisible(id, false);
            foreach (Layer l in mSecondaryLayers.Values)
                l.SetPerViewportVisible(id, false);
        }
    }
}
