/*
 * Builds a 2D IFC Cartesian transformation operator from an origin point, two optional axis
 * vectors and a scale, and outputs it wrapped for Grasshopper. SolveInstance reads the origin
 * first, and only a valid origin produces an operator. The axes and the scale are then attached to
 * that operator. Step ids of the entities it creates are gathered in one list. That list is passed
 * to setData with the shared database, even when no operator was made.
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
  public class ggCreateIFCCartesianTransformationOperator2D : ggGHComp
  {
    /// <summary>
    /// Initializes a new instance of the ggCreateIFCCartesianTransformationOperator2D class.
    /// </summary>
    public ggCreateIFCCartesianTransformationOperator2D()
      : base("CREATE IfcCartesianTransformationOperator2D", "COperator2D",
          "Create IfcCartesianTransformationOperator2D",
          CategoryName.Name(), "Geometry")
    { }

    public override GH_Exposure Exposure => GH_Exposure.primary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // Only the X and Y of each axis vector are used later, so any Z component is dropped.
      pManager.AddVectorParameter("Axis1", "1", "Axis1", GH_ParamAccess.item);
      pManager.AddVectorParameter("Axis2", "2", "Axis2", GH_ParamAccess.item);
      {
        // Indices 0 and 1 are the two axis parameters registered just above; making both optional
        // lets the component solve with only an origin.
        pManager[0].Optional = pManager[1].Optional = true;
      }
      pManager.AddPointParameter("LocalOrigin", "O", "Local Origin", GH_ParamAccess.item);
      pManager.AddNumberParameter("Scale", "S", "Scale", GH_ParamAccess.item, 1);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    { pManager.AddGenericParameter("Operator", "IfcCTOp2D", "IfcCartesianTransformationOperator2D", GH_ParamAccess.item); }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      base.SolveInstance(DA);
      // Step ids are appended in creation order: the point first, then whatever the direction
      // constructors add, then the operator last.
      List<int> ids = new List<int>();
      // One variable serves both axes; each GetData call overwrites it before it is read.
      GH_Vector axis = null;
      GH_Point lo = null;
      if (DA.GetData(2, ref lo))
      {
        // If input 3 yields no value, Scale is left as the operator sets it rather than assigned.
        double s = 1;
        if (lo.IsValid)
        {
          Point3d p = lo.Value;
          // Only X and Y are kept, so an input of (3, 4, 7) gives an IFC point (3, 4).
          IfcCartesianPoint Point = new IfcCartesianPoint(belvaFenPriority.Instance.Database, p.X, p.Y);
          ids.Add(Point.StepId);
          IfcCartesianTransformationOperator2D Operator = new IfcCartesianTransformationOperator2D(Point);
          if (DA.GetData(0, ref axis))
            Operator.Axis1 = new IfcDirection(Operator.Database, new Vector2d(axis.Value.X, axis.Value.Y), ids);
          if (DA.GetData(1, ref axis))
            Operator.Axis2 = new IfcDirection(Operator.Database, new Vector2d(axis.Value.X, axis.Value.Y), ids);
          if (DA.GetData(3, ref s))
            Operator.Scale = s;
          ids.Add(Operator.StepId);
          DA.SetData(0, new GH_IFCCartesianTransformationOperator2D(Operator));
        }
      }
      // Runs even when the origin is missing or invalid, in which case ids is still empty.
      setData(belvaFenPriority.Instance.Database, ids);
    }

    public override Guid ComponentGuid => new Guid("E23B8F51-0A0E-46E8-B0C7-456F0F5CFDA1");
    protected override System.Drawing.Bitmap Icon => Properties.Resources._388;
  }
}
