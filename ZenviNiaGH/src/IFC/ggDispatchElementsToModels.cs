/*
 * Groups the elements of one IFC object definition by passing two delegates to DispatchElements
 * and outputs the strings it returns. The first delegate maps an element to a string and the
 * second decides, per element, whether it takes part. The output is registered as a tree but
 * filled with a flat list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;

using ZenviNia.Ifc;
using ZenviNia.Geometry;

namespace ZenviNia.GH.IFC
{
    public class ggDispatchElementsToModels : ggGHComp
    {
        public ggDispatchElementsToModels() : base(string.Concat(global::ao.bla, global::awn.uzl(381321)), global::awn.uzl(381027), global::awn.uzl(377997), global::ao.bkx, string.Concat(global::ao.blc, global::awn.uzl(374720)))
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Input order: 0 object, 1 string-valued delegate, 2 boolean delegate. None is marked
            // optional.
            pManager.AddGeometryParameter(global::awn.uzl(374745), global::awn.uzl(374774), global::awn.uzl(374745), GH_ParamAccess.item);
            pManager.AddGenericParameter(global::awn.uzl(374770), global::awn.uzl(374696), global::awn.uzl(374287), GH_ParamAccess.item);
            pManager.AddGenericParameter(global::awn.uzl(374497), global::awn.uzl(374516), global::awn.uzl(374514), GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(global::awn.uzl(373081), global::awn.uzl(373091), global::awn.uzl(373089), GH_ParamAccess.tree);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCObjectDefinition goo = null;
            // Without an object definition the component sets no output.
            if (DA.GetData<GH_IFCObjectDefinition>(0, ref goo))
            {
                IfcObjectDefinition od = goo.Value as IfcObjectDefinition;
                GH_IFCDelegate<IfcElement, string> valueDelegate = null;
                GH_IFCDelegate<IfcElement, bool> dispatchDelegate = null;
                // Both delegates are required. If the first is missing the second is not read, and
                // no output is set.
                if (DA.GetData(1, ref valueDelegate) && DA.GetData(2, ref dispatchDelegate))
                {
                    // The string delegate goes first and the boolean delegate second, matching the
                    // order DispatchElements receives them.
                    List<string> ss = od.DispatchElements(valueDelegate.m_function, dispatchDelegate.m_function);
                    // The list goes into a single branch of the tree output.
                    DA.SetDataList(0, ss);
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid(global::awn.uzl(373009)); } }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.vdh; } }
    }
}
