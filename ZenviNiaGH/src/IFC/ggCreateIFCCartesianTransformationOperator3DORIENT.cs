/*
 * Builds a 3D Cartesian transformation operator from a source plane and a target plane, using
 * IfcCartesianTransformationOperator3D.ZXPlanes. Each plane is reduced to its origin and normal
 * before the call. Both planes must be supplied. Unlike the single-plane components, no IsValid
 * check is made on either plane. The step ids collected during creation are registered through
 * setData, and the wrapped operator is output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
  public class ggCreateIFCCartesianTransformationOperator3DORIENT : ggGHComp
  {
    /// <summary>
    /// Initializes a new instance of the ggCreateIFCCartesianTransformationOperator3DORIENT class.
    /// </summary>
    public ggCreateIFCCartesianTransformationOperator3DORIENT()
      : base("CREATE IfcCartesianTransformationOperator3D ORIENT", "ECTOp3DOri",
          "Create IfcCartesianTransformationOperator3D ORIENT",
          CategoryName.Name(), "Geometry")
    { }

    public override GH_Exposure Exposure => GH_Exposure.hidden;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter("SourcePlane", "PlS", "SourcePlane", GH_ParamAccess.item);
      pManager.AddPlaneParameter("TargetPlane", "PlT", "TargetPlane", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    { pManager.AddGenericParameter("Operator", "IfcCTOp3D", "IfcCartesianTransformationOperator3D", GH_ParamAccess.item); }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      base.SolveInstance(DA);
      GH_Plane source = null, target = null;
      // Because of the && short-circuit, the target is read only when the source was obtained, and
      // nothing happens unless both are present.
      if (DA.GetData(0, ref source) && DA.GetData(1, ref target))
      {
        List<int> ids = new List<int>();
        // The origins are taken from the planes as given; only their orientation is simplified
        // below.
        Point3d o1 = source.Value.Origin, o2 = target.Value.Origin;
        // Each rebuilt plane keeps its origin and Z axis only, so the X axis directions of the
        // inputs have no effect on the call.
        GH_IFCCartesianTransformationOperator3D Operator = new GH_IFCCartesianTransformationOperator3D(IfcCartesianTransformationOperator3D.ZXPlanes(belvaFenPriority.Instance.Database, new Plane(o1, source.Value.ZAxis), new Plane(o2, target.Value.ZAxis), ids));
        // The ids list filled by ZXPlanes is registered with the shared database before the output
        // is set.
        setData(belvaFenPriority.Instance.Database, ids);
        DA.SetData(0, Operator);
      }
    }

    public override Guid ComponentGuid => new Guid("A9E674DC-6D5B-4406-A9D6-11BFA35371CB");
    protected override System.Drawing.Bitmap Icon => Properties.Resources._375;
  }
}
