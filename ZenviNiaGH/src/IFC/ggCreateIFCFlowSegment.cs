/*
 * Places a flow segment along a Grasshopper curve inside a container object and outputs it wrapped
 * by GH_IFCFlowSegment.FromFlowSegment. SolveInstance needs a container, a flow segment type and a
 * curve. The optional element parameters supply Guid, Name, Description, ObjectType and Tag, and
 * the Position input picks the cardinal point. The curve is tested in a fixed order (straight
 * line, arc, polyline, then any curve), and the first match decides which overload of the type's
 * IfcFlowSegment factory builds the segment. The entity ids collected in ids are passed to setData
 * with the shared belvaFenPriority.Instance.Database.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Creates a flow segment from a curve in a container, through the segment type: a pipe segment
    /// of a pipe segment type, a duct segment of a duct segment type.
    /// </summary>
    public class ggCreateIFCFlowSegment : ggCreateIFCElementGeneric
    {
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary;  } }
        public ggCreateIFCFlowSegment() : base("CreateIFCFlowSegment", "IFCFS", "Create IfcFlowSegment", CategoryIFC.Distribution, "IFC4") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The input indexes are 0 Container, 1 PlacementRel_Base, 2 type, 3 Curve and 4
            // Position, and SolveInstance reads each input by these numbers.
            int container = pManager.AddGeometryParameter("Container", "Container", "Associate with Container", GH_ParamAccess.item);
            int placementparam = pManager.AddGenericParameter("PlacementRel_Base", "PlacementRel_Base", "Component PlacementRel_Base Parameters", GH_ParamAccess.item);
            pManager.AddGenericParameter("IFCFlowSegmentType", "IFCFlowSegmentType", "IFC Flow Segment Type", GH_ParamAccess.item);
            pManager.AddCurveParameter("Curve", "Curve", "Curve defining Segment", GH_ParamAccess.item);
            ParamIfcCardinalPointReference pr = new ParamIfcCardinalPointReference();
            ggGHBasic.AddNamedValues(pr, Enum.GetNames(typeof(IfcCardinalPointReference)));
            // MID is stored as persistent data, so an unconnected Position input reads as MID.
            pr.PersistentData.Append(new GH_Integer((int)IfcCardinalPointReference.MID));
            pManager.AddParameter(pr, "Position", "Position", "Locational representation of segment", GH_ParamAccess.item);

            // Only the element parameters are optional; if any other input is missing, the solve
            // ends.
            pManager[placementparam].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFC Object", "IFC Object", "Output Ifc Object", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCObject ghContainer = null;
            if (!DA.GetData(0, ref ghContainer))
                return;
            ZenviNia.Ifc.IfcObject cont = ghContainer.Value as IfcObject;
            // Tolerances come from the container's own database, and tol decides the line and arc
            // tests below.
            DatabaseIfc db = cont.Database;
            double tol = db.Tolerance, angleTolerance = db.ToleranceAngleRadians;

            // A distribution system container is replaced by the product that getIfcProduct
            // returns, while d is still passed to the factory alongside it.
            IfcProduct h = cont as IfcProduct;
            IfcDistributionSystem d = cont as IfcDistributionSystem;
            if (d != null)
                h = d.getIfcProduct();

            GH_IFCElemParams param = new GH_IFCElemParams();
            // Without element parameters a fresh default set is used, and only its Guid is filled,
            // from getGuid called with blank text.
            if (!DA.GetData(1, ref param))
                param.Value.Guid = getGuid("");

            GH_IFCFlowSegmentType type = null;
            if (!DA.GetData(2, ref type))
                return;
            IfcFlowSegmentType t = type.Value as IfcFlowSegmentType;
            GH_Curve cu = null;
            if (!DA.GetData(3, ref cu))
                return;
            IfcCardinalPointReference pt = IfcCardinalPointReference.MID;
            int i = 0;
            // The integer is cast straight to IfcCardinalPointReference, so its number selects the
            // cardinal point by enum value.
            DA.GetData(4, ref i);
            try
            {
                pt = (IfcCardinalPointReference)i;
            }
            catch (Exception) { }
            List<int> ids = new List<int>();
            // Order matters: because straightness is tested first, a straight curve from (0,0,0)
            // to (5,0,0) becomes a Line built from its two end points, and any interior points are
            // dropped.
            if (cu.Value.IsLinear(tol))
            {
                Line crv = new Line(cu.Value.PointAtStart, cu.Value.PointAtEnd);
                // The flow segment type's own factory gives the segment, in every branch. A null
                // result (a type of another kind) ends the solve with no output.
                IfcFlowSegment segment = t.IfcFlowSegment(h, d, crv, pt, ids);
                if (segment == null)
                    return;
                // The element parameters overwrite these five attributes on the segment the
                // factory returns, and every branch does the same.
                segment.Guid = param.Value.Guid;
                segment.Name = param.Value.Name;
                segment.Description = param.Value.Description;
                segment.ObjectType = param.Value.ObjectType;
                segment.Tag = param.Value.Tag;
                GH_IFCFlowSegment ghObj = GH_IFCFlowSegment.FromFlowSegment(segment);
                // setData receives the same list that was passed to the factory, and it is called
                // only after that call returns a segment.
                setData(belvaFenPriority.Instance.Database, ids);
                DA.SetData(0, ghObj);
            }
            else
            {
                Arc crv = Arc.Unset;
                // A non-straight curve that fits an arc within tol goes to the arc overload,
                // which, like the line overload, also takes the cardinal point.
                if (cu.Value.TryGetArc(out crv, tol))
                {
                    IfcFlowSegment segment = t.IfcFlowSegment(h, d, crv, pt, ids);
                    if (segment == null)
                        return;
                    segment.Guid = param.Value.Guid;
                    segment.Name = param.Value.Name;
                    segment.Description = param.Value.Description;
                    segment.ObjectType = param.Value.ObjectType;
                    segment.Tag = param.Value.Tag;
                    GH_IFCFlowSegment ghObj = GH_IFCFlowSegment.FromFlowSegment(segment);
                    setData(belvaFenPriority.Instance.Database, ids);
                    DA.SetData(0, ghObj);
                }
                else
                {
                    Polyline pline = new Polyline();
                    // A polyline goes to an overload that takes no cardinal point, so the Position
                    // input plays no part in this branch.
                    if (cu.Value.TryGetPolyline(out pline))
                    {
                        IfcFlowSegment segment = t.IfcFlowSegment(h, d, pline, ids);
                        if (segment == null)
                            return;
                        segment.Guid = param.Value.Guid;
                        segment.Name = param.Value.Name;
                        segment.Description = param.Value.Description;
                        segment.ObjectType = param.Value.ObjectType;
                        segment.Tag = param.Value.Tag;
                        GH_IFCFlowSegment ghObj = GH_IFCFlowSegment.FromFlowSegment(segment);
                        setData(belvaFenPriority.Instance.Database, ids);
                        DA.SetData(0, ghObj);
                    }
                    else
                    {
                        // Any other curve, such as a free-form one, is passed to the factory as
                        // the Curve itself together with the cardinal point.
                        Curve crv2 = cu.Value;
                        IfcFlowSegment segment = t.IfcFlowSegment(h, d, crv2, pt, ids);
                        if (segment == null)
                            return;
                        segment.Guid = param.Value.Guid;
                        segment.Name = param.Value.Name;
                        segment.Description = param.Value.Description;
                        segment.ObjectType = param.Value.ObjectType;
                        segment.Tag = param.Value.Tag;
                        GH_IFCFlowSegment ghObj = GH_IFCFlowSegment.FromFlowSegment(segment);
                        setData(belvaFenPriority.Instance.Database, ids);
                        DA.SetData(0, ghObj);
                    }
                }
            }
        }


        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this fixed value, so
        /// changing it breaks existing files.
        /// </summary>
        private static readonly Guid mGUID = new Guid("{0dd80655-17d2-4f5d-98d0-717e09ddc6e8}");
        public override Guid ComponentGuid { get { return mGUID; } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vfh; } }
    }
}
