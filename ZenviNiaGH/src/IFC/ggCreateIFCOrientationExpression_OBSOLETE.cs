/*
 * A hidden Grasshopper component that turns two vectors into an IfcOrientationExpression in the
 * shared database. Each vector becomes an IfcDirection. The step IDs of the new entities are
 * gathered in one list, and that list goes to setData with the database before the expression is
 * output.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCOrientationExpression_OBSOLETE : ggGHComp
    {
     public ggCreateIFCOrientationExpression_OBSOLETE()
      : base(ao.bla + awn.uzl(344896), awn.uzl(344922), awn.uzl(344930), ao.bkx, ao.blc + awn.uzl(344834)) { }

    public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {pManager.AddVectorParameter(awn.uzl(389412), awn.uzl(389437), awn.uzl(389262), GH_ParamAccess.item, Vector3d.XAxis);pManager.AddVectorParameter(awn.uzl(389311), awn.uzl(389961), awn.uzl(389975), GH_ParamAccess.item, Vector3d.ZAxis);}
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    { pManager.AddGenericParameter(awn.uzl(390007), awn.uzl(389900), awn.uzl(390007), GH_ParamAccess.item); }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_DataAccess dA = DA;
      base.SolveInstance(dA);
      // These starting values are the same X and Z axes that are registered as the input defaults.
      Vector3d vec1 = Vector3d.XAxis;
      Vector3d vec2 = Vector3d.ZAxis;
      if (!DA.GetData(0, ref vec1) || !DA.GetData(1, ref vec2))
      return;
      // The list is passed into both IfcDirection constructors so they can add their step IDs to
      // it.
      List<int> stepIDs = new List<int>();
      DatabaseIfc database = belvaFenPriority.Instance.Database;
      IfcOrientationExpression orientation = new IfcOrientationExpression(new IfcDirection(database, vec1, stepIDs), new IfcDirection(database, vec2, stepIDs));
      // The expression's own ID is appended after the directions are built, so setData gets every
      // entity this solve created.
      stepIDs.Add(orientation.StepId);setData(database, stepIDs);
      DA.SetData(0, (object) new GH_IFCOrientationExpression(orientation));
    }    public override Guid ComponentGuid { get { return new Guid(awn.uzl(389898)); } }
    protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vdj; } }
  }
}
