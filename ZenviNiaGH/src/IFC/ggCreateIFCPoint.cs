/*
 * Converts a valid Rhino point into an IfcCartesianPoint, using the constructor overload that
 * takes the whole Point3d and an id list. It copies the Grasshopper reference id onto the new
 * point. It then registers the collected step ids with the shared database through setData and
 * outputs the point wrapped as GH_IFCPoint.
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
  public class ggCreateIFCPoint : ggGHComp
  {
    /// <summary>
    /// Initializes a new instance of the ggCreateIfcPoint class.
    /// </summary>
    public ggCreateIFCPoint()
      : base("CREATE IfcPoint", "IfcPnt",
          "Create IfcPoint", CategoryName.Name(), "Geometry")
    { }

    public override GH_Exposure Exposure => GH_Exposure.primary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    { pManager.AddPointParameter("Pt", "Pt", "Pt", GH_ParamAccess.item); }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    { pManager.AddGeometryParameter("IfcPoint", "ifcPt", "IfcPoint", GH_ParamAccess.item); }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      base.SolveInstance(DA);
      GH_Point pt = null;
      // IsValid is evaluated only after GetData succeeds; a missing or invalid point produces no
      // output and no registration.
      if (DA.GetData(0, ref pt) && pt.IsValid)
      {
        List<int> ids = new List<int>();
        Point3d p = pt.Value;
        // Unlike the 2D operator's origin, all three coordinates go in here, and the constructor
        // receives ids to record the step ids it creates.
        IfcCartesianPoint point = new IfcCartesianPoint(belvaFenPriority.Instance.Database, p, ids);
        // The Rhino object reference of the incoming point, if any, is carried onto the IFC point.
        point.mRhinoId = pt.ReferenceID;
        // Registration uses the same database instance the point was created in, before the output
        // is set.
        setData(belvaFenPriority.Instance.Database, ids);
        DA.SetData(0, new GH_IFCPoint(point));
      }
    }

    public override Guid ComponentGuid => new Guid("CF5CFEB9-3DDA-4B39-8C10-5BD007FFD381");
    protected override System.Drawing.Bitmap Icon => Properties.Resources._347;
  }
}
