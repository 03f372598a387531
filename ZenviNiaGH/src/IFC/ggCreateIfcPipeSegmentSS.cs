/*
 * Creates a single IfcPipeSegment from a container object, a pipe segment type, a centreline curve
 * and a cardinal point. When the container is an IfcDistributionSystem, the segment is placed on
 * the product that system returns and is given the system too; otherwise the container is used
 * directly as the host. The curve is tested against the container database's tolerance and routed
 * to one of four constructors: straight line, arc, polyline or general curve. Name, Description,
 * ObjectType, Tag and Guid always come from the optional element parameters. Each successful
 * branch passes the collected operations to setData and outputs the wrapped segment.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{ 
    public class ggCreateIFCPipeSegmentSS : ggCreateIFCElementGeneric
    {
        /// <summary>
        /// Initializes a new instance of the ggCreateIFCPipeSegmentSS class.
        /// </summary>
        public ggCreateIFCPipeSegmentSS()
          : base(ggGHConstants.NamePrefix + "IfcPipeSegmentSS", "Pipe", "Creates IfcPipeSegment by specifying connection points", ggGHConstants.Category, ggGHConstants.SubCategoryPrefix + "1.9   General")
        {
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Container", "Container", "Associate with Container", GH_ParamAccess.item);
            pManager.AddGenericParameter("Parameters", "P", "Additional parameters", GH_ParamAccess.item);
            pManager.AddGenericParameter("IfcPipeSegmentType", "PE", "IfcPipeSegmentType", GH_ParamAccess.item);
            pManager.AddCurveParameter("Curve", "C", "Centre line", GH_ParamAccess.item);
            // The cardinal point input lists every IfcCardinalPointReference name and defaults to
            // MID. Despite its "TopRight" label, its integer value is cast straight to that enum.
            ParamIfcCardinalPointReference p = new ParamIfcCardinalPointReference();
            ggGHBasic.AddNamedValues(p, Enum.GetNames(typeof(IfcCardinalPointReference)));
            p.PersistentData.Append(new GH_Integer((int)IfcCardinalPointReference.MID));
            pManager.AddParameter(p, "TopRight", "TR", "TopRight", GH_ParamAccess.item);
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) 
        {
            pManager.AddGeometryParameter("IfcPipeSegment", "P", "IfcPipeSegment", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCObject hObj = null;
            if (!DA.GetData(0, ref hObj))
                return;
            IfcObject obj = hObj.Value as Ifc.IfcObject;
            IfcProduct result = obj as Ifc.IfcProduct;

            // The container's database supplies the length tolerance used below for both the
            // straight-line test and the arc fit. tolAngle is read here but not used afterwards.
            DatabaseIfc m = obj.Database;
            double dL = m.Tolerance;
            double tolAngle = m.ToleranceAngleRadians;
            // ps stays null unless the container is a distribution system. In that case the host
            // product becomes the system's own product, and the system itself is also passed to
            // the segment constructor.
            IfcDistributionSystem ps = obj as IfcDistributionSystem;
            if (ps != null)
                result = ps.getIfcProduct();

            GH_IFCElemParams ep = new GH_IFCElemParams();
            // When no element parameters are supplied, the freshly made holder is used, and its
            // Guid is set from getGuid("A"). Every branch copies Guid, Name, Description,
            // ObjectType and Tag from it.
            if(!DA.GetData(1, ref ep))
                ep.Value.Guid = getGuid("A");

            GH_IFCPipeSegmentType hPE = null;
            if (!DA.GetData(2, ref hPE))
                return;
            GH_Curve hCurve = null;
            if (!DA.GetData(3, ref hCurve))
                return;
            IfcCardinalPointReference tr = IfcCardinalPointReference.MID;
            int itr = 0;
            // When the input yields nothing, itr stays 0, so the cast gives the enum member whose
            // value is 0, not the MID default shown on the parameter.
            DA.GetData(4, ref itr);
            try
            {
                tr = (IfcCardinalPointReference)itr;
            }
            catch (Exception ) { }

            List<int> uOps = new List<int>();
            // Shapes are checked from most specific to most general, so the order matters. A curve
            // that is straight within tolerance becomes a Line from its start to its end point,
            // and any interior vertices are dropped. Testing polyline first would send such curves
            // to the multi-vertex constructor instead.
            if (hCurve.Value.IsLinear(dL)) // _PipeSegment
            {
                Rhino.Geometry.Line ln = new Rhino.Geometry.Line(hCurve.Value.PointAtStart, hCurve.Value.PointAtEnd);
                IfcPipeSegment seg = new IfcPipeSegment(result, hPE.Value as IfcPipeSegmentType, ps, ln, tr, uOps) { Guid = ep.Value.Guid, Name = ep.Value.Name, Description = ep.Value.Description, ObjectType = ep.Value.ObjectType, Tag = ep.Value.Tag };
                if (seg == null)
                    return;
                GH_IFCPipeSegment res = new GH_IFCPipeSegment(seg);
                setData(belvaFenPriority.Instance.Database, uOps);
                DA.SetData(0, res);
                return;
            }
            Rhino.Geometry.Arc arc = Rhino.Geometry.Arc.Unset;
            // Arcs are fitted within the same length tolerance and take the arc constructor along
            // with the chosen cardinal point.
            if (hCurve.Value.TryGetArc(out arc, dL))
            {
                IfcPipeSegment seg = new IfcPipeSegment(result, hPE.Value as IfcPipeSegmentType, ps, arc, tr, uOps) { Guid = ep.Value.Guid, Name = ep.Value.Name, Description = ep.Value.Description, ObjectType = ep.Value.ObjectType, Tag = ep.Value.Tag };
                if (seg == null)
                    return;
                GH_IFCPipeSegment res = new GH_IFCPipeSegment(seg);
                setData(belvaFenPriority.Instance.Database, uOps);
                DA.SetData(0, res);
                return;
            }
            Polyline pl = new Polyline();
            // A polyline reaching this point has a bend, since straight ones were caught earlier.
            // This constructor takes no cardinal point, so the TopRight input has no effect here.
            if (hCurve.Value.TryGetPolyline(out pl))
            {
                IfcPipeSegment seg = new IfcPipeSegment(result, hPE.Value as IfcPipeSegmentType, ps, pl, uOps) { Guid = ep.Value.Guid, Name = ep.Value.Name, Description = ep.Value.Description, ObjectType = ep.Value.ObjectType, Tag = ep.Value.Tag };
                if (seg == null)
                    return;
                GH_IFCPipeSegment res = new GH_IFCPipeSegment(seg);
                setData(belvaFenPriority.Instance.Database, uOps);
                DA.SetData(0, res);
                return;
            }
            // Any other curve is duplicated before use, so the segment is built on a RhinoCommon
            // copy rather than on the input's own curve object.
            Curve c = hCurve.Value.DuplicateCurve();
            IfcPipeSegment b = new IfcPipeSegment(result, hPE.Value as IfcPipeSegmentType, ps, c, tr, uOps) { Guid = ep.Value.Guid, Name = ep.Value.Name, Description = ep.Value.Description, ObjectType = ep.Value.ObjectType, Tag = ep.Value.Tag };
            if (b != null)
            {
                GH_IFCPipeSegment res = new GH_IFCPipeSegment(b);
                setData(belvaFenPriority.Instance.Database, uOps);
                DA.SetData(0, res);
            }
        }
        public override System.Guid ComponentGuid { get { return new Guid("c3e9c688-7a5e-4356-9441-b263f190678b"); } }
        protected override Bitmap Icon { get { return Properties.Resources.IfcComponentIcon; } }
    }
}
