/*
 * Wraps IFC profile definitions as goo that previews the outline curve and can supply a planar
 * Brep. The curve is generated once in the constructor, while the Brep is built on demand from all
 * of the profile's curves. makeGoo gives open cross profiles their own subclass.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using Rhino.Geometry;
using Rhino.Collections;
using Rhino.DocObjects;

namespace ZenviNia.GH.IFC
{
  public class GH_IFCProfileDef : GH_IFCGEntity, IGH_IFCResourceObjectSelect
	{
    public GH_IFCProfileDef() : base() { }
    internal GH_IFCProfileDef(IfcProfileDef profile) : base(profile)
    {
      Curve cr = profile.GetCurve(new IfcRepresentationItem.GeometryGenerateOptions(profile.Database), null);
      if (cr != null)
        mCurves.Add(cr);
      // Set after the curve step, so a null curve still counts as validated, with an empty curve
      // list.
      mAreGeometriesValidated = true;
    }
    internal GH_IFCProfileDef(GH_IFCProfileDef profile) : this(profile.Value as IfcProfileDef) { }
    internal static GH_IFCProfileDef makeGoo(IfcProfileDef profile)
    {
      if (profile is IfcOpenCrossProfileDef ocp)
        return new GH_IFCOpenCrossProfileDef(ocp);
      else
        return new GH_IFCProfileDef(profile);
    }

    internal override Brep getBrep()
    {
      IfcProfileDef profile = Value as IfcProfileDef;
      IfcRepresentationItem.GeometryGenerateOptions geomOptions = new IfcRepresentationItem.GeometryGenerateOptions(profile.Database);
      Brep[] breps = Rhino.Geometry.Brep.CreatePlanarBreps(profile.GetCurves(geomOptions, null), geomOptions.Tolerance);
      // CreatePlanarBreps can return several Breps; only the first is kept, and null means none
      // could be made.
      return breps == null || breps.Length == 0 ? null : breps[0];
    }
    IfcResourceObjectSelect IGH_IFCResourceObjectSelect.ResourceObject { get { return Value as IfcResourceObjectSelect; } }
  }
  public class GH_IFCOpenCrossProfileDef : GH_IFCProfileDef
  {
    public GH_IFCOpenCrossProfileDef() : base() { }
    public GH_IFCOpenCrossProfileDef(IfcOpenCrossProfileDef p) : base(p) { }
  }
}
