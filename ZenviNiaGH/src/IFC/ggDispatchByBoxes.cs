/*
 * Splits one IFC object definition with a list of boxes and returns the resulting products as a
 * data tree. SolveInstance reads the inputs and converts boxes, planes and an optional user
 * tolerance by a single factor from CAD units into the database's units. It wraps each box in a
 * DispatchByBox and configures a DispatchManager with the flags and optional delegates. The
 * manager's result is a list of product lists, and each one becomes its own branch under the path
 * of the first input.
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
using Rhino.FileIO;

namespace ZenviNia.GH.IFC
{
    public class ggDispatchByBoxes : ggGHComp
    {
        public ggDispatchByBoxes() : base(string.Concat(global::ao.bla, global::awn.uzl(374675)), global::awn.uzl(373000), global::awn.uzl(373219), global::ao.bkx, string.Concat(global::ao.blc, global::awn.uzl(373150)))
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        /// <summary>
        /// Input order matters because SolveInstance reads by index: 0 object, 1 boxes, 2 and 3
        /// flags, 4 tolerance, 5 planes, 6 split delegate.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(global::awn.uzl(369096), global::awn.uzl(369114), global::awn.uzl(369096), GH_ParamAccess.item);
            pManager.AddBoxParameter(global::awn.uzl(369112), global::awn.uzl(369035), global::awn.uzl(369546), GH_ParamAccess.list);
            pManager.AddBooleanParameter(global::awn.uzl(369315), global::awn.uzl(369320), global::awn.uzl(369334), GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(global::awn.uzl(367946), global::awn.uzl(367957), global::awn.uzl(367955), GH_ParamAccess.item, true);
            pManager.AddNumberParameter(global::awn.uzl(367976), global::awn.uzl(367998), global::awn.uzl(367976), GH_ParamAccess.item);
            pManager.AddPlaneParameter(global::awn.uzl(367996), global::awn.uzl(367872), global::awn.uzl(367886), GH_ParamAccess.list);
            pManager.AddGenericParameter(global::awn.uzl(367035), global::awn.uzl(367957), global::awn.uzl(366676), GH_ParamAccess.item);
            // Only tolerance, planes and delegate may be left empty. Missing boxes or object stop
            // the solve.
            pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Tree access is needed because each dispatch group is written to its own branch.
            pManager.AddGenericParameter(global::awn.uzl(366640), global::awn.uzl(366803), global::awn.uzl(425122), GH_ParamAccess.tree);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCObjectDefinition goo = null;
            // Without an object definition on input 0 the component sets no output at all.
            if (DA.GetData<GH_IFCObjectDefinition>(0, ref goo))
            {
                IfcObjectDefinition od = goo.Value as IfcObjectDefinition;
                List<Box> boxes = new List<Box>();
                if (!DA.GetDataList(1, boxes))
                    return;
                // These locals stay at their defaults when the inputs are unconnected, and the
                // inputs themselves default to false and true.
                bool aggregate = false, recursive = true;
                DA.GetData(2, ref aggregate);
                DA.GetData(3, ref recursive);
                double tolerance = od.Database.Tolerance;
                // hasTolerance records whether the user supplied a value. Only such a value is in
                // CAD units and needs scaling, while the database tolerance fallback is already in
                // database units.
                bool hasTolerance = DA.GetData(4, ref tolerance);
                GH_IFCDelegate<IfcElement, bool> delegateEvaluate = null;
                List<Plane> planes = new List<Plane>();
                DA.GetDataList(5, planes);
                DA.GetData(6, ref delegateEvaluate);
                // Example: if this factor is 0.001, a 2000-long box edge becomes 2 and a user
                // tolerance of 5 becomes 0.005.
                double scale = od.Database.ScaleSI / SolviFen.GGRhino.mScaleFromCAD;
                List<DispatchDefinition> dispatches = new List<DispatchDefinition>();
                foreach (Box b in boxes)
                {
                    // The foreach variable is read-only, so a new Box is built from its plane and
                    // intervals and scaled about the world origin.
                    Box b2 = new Box(b.Plane, b.X, b.Y, b.Z);
                    b2.Transform(Transform.Scale(Point3d.Origin, scale));
                    dispatches.Add(new DispatchByBox(b2, hasTolerance ? tolerance * scale : tolerance));
                }
                // The manager always works with the database tolerance, independent of the per-box
                // tolerance above.
                DispatchManager dm = new DispatchManager(od.Database.Tolerance)
                {
                    BreakDownAggregatedElements = aggregate
                };
                // A null delegate leaves the split check unset on the manager.
                dm.DelegateEvaluateIsElementToSplit = delegateEvaluate == null ? null : delegateEvaluate.m_function;

                // When recursive is false this property is left untouched. When true, every
                // aggregated sub-element is accepted for dispatch.
                if (recursive)
					dm.DelegateEvaluateDispatchAggregatedSubElements = new Func<IfcElement, bool>(e => { return true; });
				
                // Only origins are scaled, since a uniform scale about the origin leaves axis
                // directions unchanged.
                List<Plane> planes2 = planes.ConvertAll(new Converter<Plane, Plane>(a => new Plane(a.Origin * scale, a.XAxis, a.YAxis)));
                var dispatched = dm.DispatchObject(od, dispatches, planes2);
                var path = DA.ParameterTargetPath(0);
                Grasshopper.Kernel.Data.GH_Structure<GH_IFCProduct> tree = new Grasshopper.Kernel.Data.GH_Structure<GH_IFCProduct>();
                for (int i = 0; i < dispatched.Count; i++)
                {
                    // Branch i is the first input's path with i appended. For example, path {0}
                    // gives branches {0;0}, {0;1} and so on, in the manager's output order.
                    tree.AppendRange(dispatched[i].Select(a => GH_IFCProduct.Convert(a)), path.AppendElement(i));
                }
                DA.SetDataTree(0, tree);
            }
        }
        public override Guid ComponentGuid { get { return new Guid(global::awn.uzl(425484)); } }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.vdh; } }
    }
}
