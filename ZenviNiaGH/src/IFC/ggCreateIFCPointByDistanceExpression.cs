/*
 * A Grasshopper component that places a point at a distance along an IFC curve, using
 * IfcPointByDistanceExpression. The curve comes from an IFC curve wrapper or from the layout curve
 * of a horizontal or vertical alignment. The release must be IFC4X3_RC3 or later. The distance is
 * required, the three offsets are applied when their inputs read, and the result is registered
 * through setData and output.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System;
namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPointByDistanceExpression : ggGHComp
    {
     public ggCreateIFCPointByDistanceExpression()
      : base(ao.bla + awn.uzl(347300), awn.uzl(347322), awn.uzl(347968), ao.bkx, ao.blc + awn.uzl(347935)) { }

    public override GH_Exposure Exposure {  get { return GH_Exposure.primary; } }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {pManager.AddGeometryParameter(awn.uzl(347941), awn.uzl(347951), awn.uzl(347949), GH_ParamAccess.item);pManager.AddNumberParameter(awn.uzl(348143), awn.uzl(348145), awn.uzl(348159), GH_ParamAccess.item);pManager.AddNumberParameter(awn.uzl(347742), awn.uzl(347769), awn.uzl(347655), GH_ParamAccess.item, 0);pManager.AddNumberParameter(awn.uzl(346940), awn.uzl(347087), awn.uzl(347085), GH_ParamAccess.item, 0);pManager.AddNumberParameter(awn.uzl(346624), awn.uzl(346655), awn.uzl(346653), GH_ParamAccess.item, 0);}
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    { pManager.AddGenericParameter(awn.uzl(345418), awn.uzl(345444), awn.uzl(345418), GH_ParamAccess.item); }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_DataAccess dA = DA;
      base.SolveInstance(dA);
      IfcCurve curve = null;
      GH_IFCGEntity data1 = null;
      if (!DA.GetData(0, ref data1))
      return;
      // Only these three wrapper types yield a curve. Any other IFC entity leaves curve null and
      // is caught by the warning below.
      if (data1 is GH_IFCCurve ghifcCurve)
      curve = ((GH_Goo<BaseClassIfc>) ghifcCurve).Value as IfcCurve;
      else if (data1 is GH_IFCAlignmentHorizontal ghifcAlignmentHorizontal)
      curve = (((GH_Goo<BaseClassIfc>) ghifcAlignmentHorizontal).Value as IfcAlignmentHorizontal).LayoutCurve();
      else if (data1 is GH_IFCAlignmentVertical ghifcAlignmentVertical)
      curve = (((GH_Goo<BaseClassIfc>) ghifcAlignmentVertical).Value as IfcAlignmentVertical).LayoutCurve();
      // With no curve the input is reported as a missing one is, and nothing is made.
      if (curve == null)
      {this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input parameter " + Params.Input[0].NickName + " holds no curve"); return;}
      // Releases older than IFC4X3_RC3 give an error with the release name appended, and nothing
      // is output.
      if (curve.Database.Release < ReleaseVersion.IFC4X3_RC3)
      {this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, awn.uzl(345442) + ((object) curve.Database.Release).ToString());}
      else
      {
      double distanceAlong = 0.0;
      double offsetLateral = 0.0;
      double num1 = 0.0;
      double longitudinal = 0.0;
      // The distance input is registered without a default, so an empty distance ends the solve
      // without creating an entity.
      if (!DA.GetData(1, ref distanceAlong))
        return;
      // The basis curve is passed to the constructor, so the entity belongs to the curve's
      // database and not to the singleton one.
      IfcPointByDistanceExpression d = new IfcPointByDistanceExpression(distanceAlong, curve);
      // Each offset is set only when its read succeeds. The registered defaults of 0 mean they are
      // normally assigned.
      if (DA.GetData(2, ref offsetLateral))
        d.OffsetLateral = offsetLateral;
      if (DA.GetData(3, ref num1))
        d.OffsetVertical = num1;
      if (DA.GetData(4, ref longitudinal))
        d.OffsetLongitudinal = longitudinal;
      setData((BaseClassIfc) d);
      DA.SetData(0, (object) new GH_IFCPointByDistanceExpression(d));
      }
    }    public override Guid ComponentGuid { get { return new Guid(awn.uzl(345371)); } }
    protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vdj; } }
  }
}
