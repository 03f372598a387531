/*
 * Builds an IfcAxis2PlacementLinear whose location is a point-by-distance expression from the
 * first input, then attaches an axis and a reference direction when they are supplied. Each
 * direction is created in the placement's own database and its step id is collected. That database
 * and the id list go to setData after the output is set.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCAxis2PlacementLinear : ggGHComp
    {
        public ggCreateIFCAxis2PlacementLinear()
          : base("IfcAxis2PlacementLinear", "createLinPlace",
              "Create IfcAxis2PlacementLinear which is used to position IfcLinearPlacement objects\r\nAdditionally can define offset as an IfcPointByDistanceExpression",
              norteVio.categoryIFC, "Utility")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Reference", "ref", "Reference: Location, Cartesian Point, or Distance Expression", GH_ParamAccess.item);
            pManager.AddVectorParameter("Axis", "axis", "Axis", GH_ParamAccess.item);
            pManager.AddVectorParameter("Reference Direction", "refdir", "Reference Direction", GH_ParamAccess.item);
            // Both direction inputs may stay empty; the reference input is required.
            pManager[1].Optional = pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Axis2PlacementLinear", "ap2l", "Axis2PlacementLinear", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCPointByDistanceExpression tt = null;
            // The reference input is generic but is read as a distance-expression goo; when that
            // read fails, no output is produced.
            if (DA.GetData<GH_IFCPointByDistanceExpression>(0, ref tt))
            {
                List<int> ids = new List<int>();
                // The as cast yields null when the wrapped value is not an
                // IfcPointByDistanceExpression.
                IfcAxis2PlacementLinear aL = new IfcAxis2PlacementLinear(tt.Value as IfcPointByDistanceExpression);
                Vector3d axis = Vector3d.Unset;
                // A connected vector replaces Vector3d.Unset and becomes the placement's Axis; an
                // empty input leaves Axis as the constructor set it.
                if (DA.GetData<Vector3d>(1, ref axis))
                {
                    aL.Axis = new IfcDirection(aL.Database, axis);
                    ids.Add(aL.Axis.StepId);
                }
                Vector3d refDir = Vector3d.Unset;
                // Follows the same pattern as the axis: only a supplied vector sets RefDirection.
                if ( DA.GetData<Vector3d>(2, ref refDir))
                {
                    aL.RefDirection = new IfcDirection(aL.Database, refDir);
                    ids.Add(aL.RefDirection.StepId);
                }
                // ids holds only the step ids of the directions made here, so with no vectors
                // setData receives an empty list.
                DA.SetData(0, new GH_IFCAxis2PlacementLinear(aL));
                setData(aL.Database, ids);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("d2ec80ab-9200-4e36-a9e7-c67981e789bc"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.ven; } }
    }
}
