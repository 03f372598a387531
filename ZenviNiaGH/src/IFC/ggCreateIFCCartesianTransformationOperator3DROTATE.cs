/*
 * Creates a 3D Cartesian transformation operator from a plane and an angle, using the
 * IfcCartesianTransformationOperator3D.XY overload that takes an angle. The plane is reduced to
 * its origin and normal, and the angle number is passed through unchanged. Step ids gathered
 * during creation are registered through setData with the shared database. The wrapped operator is
 * then output. Both inputs are required.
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
  public class ggCreateIFCCartesianTransformationOperator3DROTATE : ggGHComp
  {
    /// <summary>
    /// Initializes a new instance of the ggCreateIFCCartesianTransformationOperator3DROTATE class.
    /// </summary>
    public ggCreateIFCCartesianTransformationOperator3DROTATE()
      : base("CREATE IfcCartesianTransformationOperator3D ROTATE", "ECTOp3DRot",
          "Create IfcCartesianTransformationOperator3D ROTATE",
          CategoryName.Name(), "Geometry")
    { }

    public override GH_Exposure Exposure => GH_Exposure.hidden;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter("Plane", "Plane", "Plane", GH_ParamAccess.item);
      // No default value is registered, so the component produces nothing until an angle is
      // connected.
      pManager.AddNumberParameter("Angle", "ang", "Angle", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    { pManager.AddGenericParameter("Operator", "IfcCTOp3D", "IfcCartesianTransformationOperator3D", GH_ParamAccess.item); }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      base.SolveInstance(DA);
      GH_Plane p = null;
      GH_Number angle = null;
      // The angle is read only when the plane was obtained; if either input is missing, no
      // operator is built and nothing is registered.
      if (DA.GetData(0, ref p) && DA.GetData(1, ref angle))
      {
        List<int> ids = new List<int>();
        Point3d o = p.Value.Origin;
        // The input plane's own X axis direction is not passed on, because only its origin and Z
        // axis survive new Plane(o, normal); the angle value goes to XY as given.
        GH_IFCCartesianTransformationOperator3D Operator = new GH_IFCCartesianTransformationOperator3D(IfcCartesianTransformationOperator3D.XY(belvaFenPriority.Instance.Database, new Plane(o, p.Value.ZAxis), angle.Value, ids));
        setData(belvaFenPriority.Instance.Database, ids);
        DA.SetData(0, Operator);
      }
    }

    public override Guid ComponentGuid => new Guid("441CC962-4BE6-4A98-B887-CDC8FC958AF0");
    protected override System.Drawing.Bitmap Icon => Properties.Resources._376;
  }
}
