/*
 * Splits one IFC object definition by a list of planes and returns the pieces as a data tree, one
 * branch per dispatch group. Each plane becomes a DispatchHalfSpaced with one shared tolerance.
 * The same plane list is also passed as the manager's plane argument, so planes serve both as
 * dispatch definitions and as that extra input. No unit conversion is applied to planes or
 * tolerance.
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
    public class ggDispatchByPlanes : ggGHComp
    {
        public ggDispatchByPlanes() : base(string.Concat(global::ao.bla, global::awn.uzl(385564)), global::awn.uzl(385750), global::awn.uzl(385760), global::ao.bkx, string.Concat(global::ao.blc, global::awn.uzl(385668)))
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        /// <summary>
        /// Indices used in SolveInstance: 0 object, 1 planes, 2 tolerance, 3 flag, 4 delegate.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(global::awn.uzl(385691), global::awn.uzl(385697), global::awn.uzl(385691), GH_ParamAccess.item);
            pManager.AddPlaneParameter(global::awn.uzl(385704), global::awn.uzl(385713), global::awn.uzl(385727), GH_ParamAccess.list);
            // The default tolerance is 0.001 multiplied by the CAD scale factor, so it follows the
            // document's units.
            pManager.AddNumberParameter(global::awn.uzl(384336), global::awn.uzl(384358), global::awn.uzl(384385), GH_ParamAccess.item, 0.001 * SolviFen.GGRhino.mScaleToCAD);
            pManager.AddBooleanParameter(global::awn.uzl(384942), global::awn.uzl(382509), global::awn.uzl(381280), GH_ParamAccess.item, false);
            pManager.AddGenericParameter(global::awn.uzl(381188), global::awn.uzl(381197), global::awn.uzl(381195), GH_ParamAccess.item);
            // Only the delegate is optional. The tolerance and flag fall back to their registered
            // defaults.
            pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(global::awn.uzl(381233), global::awn.uzl(381396), global::awn.uzl(381394), GH_ParamAccess.tree);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCObjectDefinition goo = null;
            // Nothing is output unless an object definition is supplied.
            if (DA.GetData<GH_IFCObjectDefinition>(0, ref goo))
            {
                IfcObjectDefinition od = goo.Value as IfcObjectDefinition;
                List<Plane> planes = new List<Plane>();
                // Without planes the solve stops before any dispatch.
                if (!DA.GetDataList(1, planes))
                    return;
                // This local 0.001 applies only if reading input 2 fails. Otherwise the registered
                // default or the user value replaces it.
                double tolerance = 0.001;
                DA.GetData(2, ref tolerance);
                bool aggregate = false;
                DA.GetData(3, ref aggregate);
                GH_IFCDelegate<IfcElement, bool> delegateEvaluate = null;
                DA.GetData(4, ref delegateEvaluate);
                List<DispatchDefinition> dispatches = new List<DispatchDefinition>();
                // Each plane yields one half-space definition with the same tolerance, in list
                // order.
                dispatches.AddRange(planes.ConvertAll(new Converter<Plane, DispatchHalfSpaced>(a => new DispatchHalfSpaced(a, tolerance))));
				// The manager uses the database tolerance, separate from the half-space tolerance.
				// A null delegate leaves the split check unset.
				DispatchManager dm = new DispatchManager(od.Database.Tolerance)
				{
					BreakDownAggregatedElements = aggregate,
					DelegateEvaluateIsElementToSplit = delegateEvaluate == null ? null : delegateEvaluate.m_function
				};
				// The planes go in twice, once wrapped as dispatch definitions and once as the raw
				// plane list.
				var dispatched = dm.DispatchObject(od, dispatches, planes);
                var path = DA.ParameterTargetPath(0);
                Grasshopper.Kernel.Data.GH_Structure<GH_IFCProduct> tree = new Grasshopper.Kernel.Data.GH_Structure<GH_IFCProduct>();
                for (int i = 0; i < dispatched.Count; i++)
                {
                    // Group i lands on the first input's path plus i, e.g. {0} gives {0;0}, {0;1}.
                    tree.AppendRange(dispatched[i].Select(a => GH_IFCProduct.Convert(a)), path.AppendElement(i));
                }
                DA.SetDataTree(0, tree);
            }
        }
        public override Guid ComponentGuid { get { return new Guid(global::awn.uzl(381422)); } }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.vdh; } }
    }
}
