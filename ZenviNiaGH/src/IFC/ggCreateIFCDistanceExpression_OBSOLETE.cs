/*
 * A hidden Grasshopper component that builds an IfcPointByDistanceExpression in the shared
 * database from a distance along and three offsets, not tied to any curve. It reads the inputs,
 * sets the optional values on the new entity, registers the entity through setData and outputs it
 * wrapped for Grasshopper.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using System;
namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCDistanceExpression_OBSOLETE : ggGHComp
    {
     public ggCreateIFCDistanceExpression_OBSOLETE()
      : base(ao.bla + awn.uzl(345536), awn.uzl(345585), awn.uzl(345593), ao.bkx, ao.blc + awn.uzl(345498)) { }

    public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {pManager.AddNumberParameter(awn.uzl(345504), awn.uzl(345522), awn.uzl(345520), GH_ParamAccess.item);pManager.AddNumberParameter(awn.uzl(345965), awn.uzl(345983), awn.uzl(345981), GH_ParamAccess.item, 0);pManager.AddNumberParameter(awn.uzl(345821), awn.uzl(345836), awn.uzl(345834), GH_ParamAccess.item, 0);pManager.AddNumberParameter(awn.uzl(344354), awn.uzl(344369), awn.uzl(344383), GH_ParamAccess.item, 0);pManager.AddBooleanParameter(awn.uzl(344172), awn.uzl(344188), awn.uzl(344186), GH_ParamAccess.item, true);}
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    { pManager.AddGenericParameter(awn.uzl(344193), awn.uzl(344219), awn.uzl(344193), GH_ParamAccess.item); }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_DataAccess dA = DA;
      base.SolveInstance(dA);
      double distanceAlong = 0.0;
      double lat = 0.0;
      double num1 = 0.0;
      double ordinate = 0.0;
      bool alongHorizontal = true;
      // A failed read on any of the five inputs ends the solve with no output. Inputs 1 to 4 carry
      // defaults (0, 0, 0 and true), so normally only an empty first input stops it.
      if (!DA.GetData(0, ref distanceAlong) || !DA.GetData(1, ref lat) || !DA.GetData(2, ref num1) || !DA.GetData(3, ref ordinate) || !DA.GetData(4, ref alongHorizontal))
      return;
      // The expression is created in the singleton database with no basis curve, and the offsets
      // and the flag are assigned afterwards by the object initializer.
      IfcPointByDistanceExpression d = new IfcPointByDistanceExpression(belvaFenPriority.Instance.Database, distanceAlong)
      {OffsetLateral=lat,OffsetVertical=num1,OffsetLongitudinal=ordinate,mAlongHorizontal=alongHorizontal};setData((BaseClassIfc) d);
      DA.SetData(0, (object) new GH_IFCPointByDistanceExpression(d));
    }    public override Guid ComponentGuid { get { return new Guid(awn.uzl(344217)); } }
    protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vdj; } }
  }
}
