/*
 * Splits one IFC object definition with a list of boxes and returns the pieces as a data tree, one
 * branch per dispatch group. Unlike the scaled variant, boxes, planes and tolerance are passed to
 * the dispatch classes exactly as received, with no CAD-to-database unit conversion. There is no
 * recursive flag, so the manager's sub-element delegate is never set here. Each box becomes a
 * DispatchByBox, and a DispatchManager built from the database tolerance performs the split.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;

using ZenviNia.Ifc;
using ZenviNia.Geometry;
using ZenviNia.Ifc.Utilities.Dispatch;
using ZenviNia.SolviFen;
using ZenviNia.Ifc.Utilities;

namespace ZenviNia.GH.IFC
{
    public class ggDispatchByBoxes_OBSOLETE : ggGHComp
    {
        public ggDispatchByBoxes_OBSOLETE() : base(string.Concat(global::ao.bla, global::awn.uzl(389281)), global::awn.uzl(386832), global::awn.uzl(387010), global::ao.bkx, string.Concat(global::ao.blc, global::awn.uzl(387033)))
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        /// <summary>
        /// SolveInstance reads by these indices: 0 object, 1 boxes, 2 flag, 3 tolerance, 4 planes,
        /// 5 delegate.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(global::awn.uzl(387040), global::awn.uzl(386958), global::awn.uzl(387040), GH_ParamAccess.item);
            pManager.AddBoxParameter(global::awn.uzl(386956), global::awn.uzl(386966), global::awn.uzl(386964), GH_ParamAccess.list);
            pManager.AddBooleanParameter(global::awn.uzl(386984), global::awn.uzl(386626), global::awn.uzl(385323), GH_ParamAccess.item, false);
            pManager.AddNumberParameter(global::awn.uzl(385487), global::awn.uzl(385493), global::awn.uzl(385487), GH_ParamAccess.item);
            pManager.AddPlaneParameter(global::awn.uzl(385491), global::awn.uzl(385192), global::awn.uzl(385206), GH_ParamAccess.list);
            pManager.AddGenericParameter(global::awn.uzl(385898), global::awn.uzl(385821), global::awn.uzl(385831), GH_ParamAccess.item);
            // Object and boxes are mandatory. The other three may stay empty.
            pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(global::awn.uzl(385999), global::awn.uzl(386001), global::awn.uzl(385965), GH_ParamAccess.tree);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCObjectDefinition goo = null;
            // If no object definition arrives, no output is set.
            if (DA.GetData<GH_IFCObjectDefinition>(0, ref goo))
            {
                IfcObjectDefinition od = goo.Value as IfcObjectDefinition;
                List<Box> boxes = new List<Box>();
                // An empty or missing box list ends the solve before any dispatch.
                if (!DA.GetDataList(1, boxes))
                    return;
                bool aggregate = false;
                DA.GetData(2, ref aggregate);
                // When input 3 is empty the database tolerance is used, and a supplied value is
                // taken unscaled.
                double tolerance = od.Database.Tolerance;
                DA.GetData(3, ref tolerance);
                GH_IFCDelegate<IfcElement, bool> delegateEvaluate = null;
                List<Plane> planes = new List<Plane>();
                DA.GetDataList(4, planes);
                DA.GetData(5, ref delegateEvaluate);
                List<DispatchDefinition> dispatches = new List<DispatchDefinition>();
                // Every box shares the same tolerance and is used as given, with no copy or
                // transform.
                dispatches.AddRange(boxes.ConvertAll(new Converter<Box, DispatchByBox>(a => new DispatchByBox(a, tolerance))));
				// The manager keeps the database tolerance regardless of the box tolerance. A null
				// delegate leaves the split check unset.
				DispatchManager dm = new DispatchManager(od.Database.Tolerance)
				{
					BreakDownAggregatedElements = aggregate,
					DelegateEvaluateIsElementToSplit = delegateEvaluate == null ? null : delegateEvaluate.m_function
				};
				// The plane list is passed unchanged and may be empty.
				var dispatched = dm.DispatchObject(od, dispatches, planes);
                var path = DA.ParameterTargetPath(0);
                Grasshopper.Kernel.Data.GH_Structure<GH_IFCProduct> tree = new Grasshopper.Kernel.Data.GH_Structure<GH_IFCProduct>();
                for (int i = 0; i < dispatched.Count; i++)
                {
                    // Group i goes to the first input's path with i appended. For example, {0}
                    // yields {0;0}, {0;1} and so on.
                    tree.AppendRange(dispatched[i].Select(a => GH_IFCProduct.Convert(a)), path.AppendElement(i));
                }
                DA.SetDataTree(0, tree);
            }
        }
        public override Guid ComponentGuid { get { return new Guid(global::awn.uzl(385977)); } }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.vdh; } }
    }
}
