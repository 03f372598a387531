/*
 * Turns an IFC product and a centreline into a run of IFC flow segments plus the fittings between
 * them, using the given pipe segment and pipe fitting types. All four inputs must arrive, and the
 * centreline must convert to a polyline. If either check fails, nothing is output. The polyline,
 * types and product go to IfcDistributionFlowElement.addFlowElements, which fills the segment and
 * fitting lists passed to it. The integers it adds to uOps are then handed to setData with the
 * shared database before the two lists are output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCFlowElements : ggCreateIFCElementGeneric
    {
        public ggCreateIFCFlowElements() : base(ggGHConstants.NamePrefix + "IfcFlowElements", "FlowElements", "Creates IfcFlowSegments from an IfcSystem and a curve, with segmentation of curve taking account of system and element layout", ggGHConstants.Category, ggGHConstants.SubCategoryPrefix + "1.9   General") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Overriden geometry representation (item200)", GH_ParamAccess.item);
            pManager.AddCurveParameter("Centreline", "C", "Centreline", GH_ParamAccess.item);
            pManager.AddGenericParameter("IfcPipeSegmentType", "PSE", "IfcPipeSegment", GH_ParamAccess.item);
            pManager.AddGenericParameter("IfcPipeFittingType", "PFE", "IfcPipeFitting", GH_ParamAccess.item);
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("FlowSegments", "FS", "FlowSegments", GH_ParamAccess.list);
            pManager.AddGeometryParameter("FlowFittings", "FF", "FlowFittings", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct hObj = null;
            // Inputs are read in the order 0, 2, 1, 3, and the first one that yields no data ends
            // the solve with no output. So although the centreline is flagged optional, a missing
            // centreline still produces nothing.
            if (!DA.GetData(0, ref hObj))
                return;
            GH_IFCPipeSegmentType hPE = null;
            if (!DA.GetData(2, ref hPE))
                return;
            GH_Curve hCurve = null;
            if (!DA.GetData(1, ref hCurve))
                return;
            GH_IFCPipeFittingType hPF = null;
            if (!DA.GetData(3, ref hPF))
                return;

            // These lists start empty and are handed to addFlowElements to fill. Only uOps, flows
            // and fittings are read afterwards, and the port lists go no further than that call.
            List<int> uOps = new List<int>();
            List<IfcRepresentationItem> fromPorts = new List<IfcRepresentationItem>();
            List<Rhino.Geometry.Transform> toPorts = new List<Rhino.Geometry.Transform>();
            Polyline pl = new Polyline();
            // Only curves that RhinoCommon can express exactly as a polyline are accepted. An arc
            // or a free-form curve gets this warning and stops the solve.
            if (!hCurve.Value.TryGetPolyline(out pl)) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Curve not a Polyline - no IfcPipeSegments created"); return; }
            List<IfcFlowSegment> flows = new List<IfcFlowSegment>();
            List<IfcDistributionElement> fittings = new List<IfcDistributionElement>();
            // The fifth argument is passed as null and the cardinal point is fixed at MID. Unlike
            // the single-segment component, this one has no input to choose the alignment.
            IfcDistributionFlowElement.addFlowElements(hObj.Value as IfcProduct, pl, hPE.Value as IfcPipeSegmentType, hPF.Value as IfcPipeFittingType, null, IfcCardinalPointReference.MID, uOps, flows, fittings, fromPorts, toPorts);

            // setData receives the operations collected during creation, together with the same
            // database instance the other IFC components use.
            setData(belvaFenPriority.Instance.Database, uOps);
            // Each output is set only when its list has entries, so an empty result leaves that
            // output unset rather than holding an empty list.
            if(flows.Count > 0)
                DA.SetDataList(0, flows.ConvertAll(x => new GH_IFCElement(x)));
            if(fittings.Count > 0)
                DA.SetDataList(1, fittings.ConvertAll(x => new GH_IFCElement(x)));
        }
        public override System.Guid ComponentGuid { get { return new Guid("faf7f951-192c-4e8f-ae85-c5100b5f1a9c"); } }
        protected override Bitmap Icon { get { return Properties.Resources.IfcComponentIcon; } }

    }
}
