/*
 * Turns one valid Rhino line into a 2D Cartesian transformation operator through
 * IfcCartesianTransformationOperator2D.NoScale. The step ids that NoScale fills in are passed to
 * setData with the shared database. The wrapped operator is then written to the single output. A
 * missing or invalid line produces no output and no setData call.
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
  public class ggCreateIFCCartesianTransformationOperator2DMIRROR : ggGHComp
  {
    /// <summary>
    /// Initializes a new instance of the ggCreateIFCCartesianTransformationOperator2DMIRROR class.
    /// </summary>
    public ggCreateIFCCartesianTransformationOperator2DMIRROR()
      : base("CREATE IfcCartesianTransformationOperator2D MIRROR", "COperatorDMirror",
          "Create IfcCartesianTransformationOperator2D MIRROR",
          CategoryName.Name(), "Geometry")
    { }

    /// <summary>
    /// Hidden exposure keeps the component off the toolbar, though it can still be placed by
    /// search.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.hidden;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    { pManager.AddLineParameter("Line", "Line", "Line", GH_ParamAccess.item); }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    { pManager.AddGenericParameter("Operator", "IfcCTOp2D", "IfcCartesianTransformationOperator2D", GH_ParamAccess.item); }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      base.SolveInstance(DA);
      Line x = Line.Unset;
      if (DA.GetData(0, ref x))
      {
        // An invalid line, for example one with unset endpoints, is skipped silently with no
        // runtime message.
        if (x.IsValid)
        {
          List<int> ids = new List<int>();
          x = new Line(x.From, x.To);
          // The ids list is handed to NoScale, and afterwards it holds the step ids of the
          // entities NoScale created.
          GH_IFCCartesianTransformationOperator2D Operator = new GH_IFCCartesianTransformationOperator2D(IfcCartesianTransformationOperator2D.NoScale(belvaFenPriority.Instance.Database, x, ids));
          // Registration with setData happens before the output is set, and both use the same
          // database instance.
          setData(belvaFenPriority.Instance.Database, ids);
          DA.SetData(0, Operator);
        }
      }
    }

    public override Guid ComponentGuid => new Guid("717292BE-2EA3-411E-8F34-A45AD5C7FE96");
    protected override System.Drawing.Bitmap Icon => Properties.Resources._374;
  }

}
