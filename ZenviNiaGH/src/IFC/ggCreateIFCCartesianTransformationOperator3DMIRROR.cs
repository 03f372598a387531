/*
 * Produces a 3D Cartesian transformation operator from a single plane input, using
 * IfcCartesianTransformationOperator3D.XY. The input plane is reduced to its origin and normal
 * before the call. Step ids collected by XY are registered through setData with the shared
 * database, and the wrapped operator goes to the output. A missing or invalid plane gives no
 * output.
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
  public class ggCreateIFCCartesianTransformationOperator3DMIRROR : ggGHComp
  {
    /// <summary>
    /// Initializes a new instance of the ggCreateIFCCartesianTransformationOperator3DMIRROR class.
    /// </summary>
    public ggCreateIFCCartesianTransformationOperator3DMIRROR()
      : base("CREATE IfcCartesianTransformationOperator3D MIRROR", "ECTOp3DMirr",
          "Create IfcCartesianTransformationOperator3D MIRROR",
          CategoryName.Name(), "Geometry")
    { }

    public override GH_Exposure Exposure => GH_Exposure.hidden;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    { pManager.AddPlaneParameter("YZ Plane", "YZPl", "YZ Plane", GH_ParamAccess.item); }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    { pManager.AddGenericParameter("Operator", "IfcCTOp3D", "IfcCartesianTransformationOperator3D", GH_ParamAccess.item); }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      base.SolveInstance(DA);
      GH_Plane p = null;
      if (DA.GetData(0, ref p))
      {
        // An invalid plane is skipped silently, so nothing is registered and the output stays
        // empty.
        if (p.IsValid)
        {
          List<int> ids = new List<int>();
          // new Plane(origin, normal) keeps only the origin and ZAxis, so the input's X and Y axis
          // directions are not passed on. Example: a plane at (1, 2, 3) with ZAxis (1, 0, 0) gives
          // the same result whatever its in-plane rotation.
          GH_IFCCartesianTransformationOperator3D Operator = new GH_IFCCartesianTransformationOperator3D(IfcCartesianTransformationOperator3D.XY(belvaFenPriority.Instance.Database, new Plane(p.Value.Origin, p.Value.ZAxis), ids));
          // The ids list filled by XY is registered here, before the output is assigned.
          setData(belvaFenPriority.Instance.Database, ids);
          DA.SetData(0, Operator);
        }
      }
    }

    public override Guid ComponentGuid => new Guid("D77B348A-304D-45C0-AFA2-B7E444C63DFC");
    protected override System.Drawing.Bitmap Icon => Properties.Resources._374;
  }

}
