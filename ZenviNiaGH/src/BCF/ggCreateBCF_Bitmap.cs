/*
 * Two Grasshopper components build a BcfBitmap placed in model space and pass it on wrapped in
 * GH_BCFBitmap. The first takes a text location for the image. The second takes an in-memory
 * System.Drawing.Bitmap with a file name and uses a boolean to choose JPEG or PNG. Both read their
 * inputs in registration order, convert the Rhino point and vectors into BcfPoint and
 * DoubleVector3, and set the single output only when every input was read.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.BCF;
using ZenviNia.Ifc;
using Point = ZenviNia.BCF.BcfPoint;

namespace ZenviNia.GH.BCF
{
  /// <summary>
  /// Builds the bitmap from a string reference instead of image data; it shares its name, category
  /// and exposure with ggCreateBCF_Bitmap, so the two are told apart only by ComponentGuid.
  /// </summary>
  public class ggCreateBCF_BitmapFile : ggGHComp
  {
    /// <summary>
    /// Grasshopper stores this id in saved definitions to find the component again, so changing it
    /// breaks existing files.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{47C6BCB1-96FE-4844-9F3D-59D0A5FCF5DE}");
    protected override System.Drawing.Bitmap Icon => Properties.Resources.bcfmarkup;
    public ggCreateBCF_BitmapFile() : base(ghn.ggSchema + ghn.ggBCF, "BCF Bitmap", ghn.ggBCF, GH_CompSubCategory.bimSem, GH_CompRibbonTab.tabSem) { }
    public override GH_Exposure Exposure => GH_Exposure.quarternary;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddTextParameter("Location", "L", "Unique URL or file location", GH_ParamAccess.item);
      pManager.AddPointParameter("Location", "L", "Location in model", GH_ParamAccess.item);
      pManager.AddVectorParameter("Normal", "N", "Normal facing viewer", GH_ParamAccess.item);
      // The Z axis default lets the up vector be read even when nothing is wired in, so the
      // GetData chain below does not stop at this input.
      pManager.AddVectorParameter("Up", "U", "Up direction", GH_ParamAccess.item, Vector3d.ZAxis);
      pManager.AddNumberParameter("Height", "H", "Height", GH_ParamAccess.item);

    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("BCF Bitmap", "B", "BCF Bitmap", GH_ParamAccess.item); }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      string s = "";
      Point3d location = Point3d.Unset;
      Vector3d normal = Vector3d.Unset, up = Vector3d.Unset;
      double height = 0;
      // The && chain reads the inputs in index order and stops at the first one that yields
      // nothing, leaving the output unset; an unconnected Height, which has no default, therefore
      // suppresses the result.
      if (DA.GetData(0, ref s) &&
        DA.GetData(1, ref location) &&
        DA.GetData(2, ref normal) &&
        DA.GetData(3, ref up) &&
        DA.GetData(4, ref height))
      {
        Point bcfLocation = new Point(location);
        DoubleVector3 bcfNormal = new DoubleVector3(normal), bcfUp = new DoubleVector3(up);
        BcfBitmap bmp = new BcfBitmap(s, bcfLocation, bcfNormal, bcfUp, height);
        DA.SetData(0, new GH_BCFBitmap(bmp));
      }
    }
  }
  public class ggCreateBCF_Bitmap : ggGHComp
  {
    public override Guid ComponentGuid => new Guid("{614B856F-8E78-4301-9098-D3D6676932FB}");
    protected override System.Drawing.Bitmap Icon => Properties.Resources.bcfmarkup;
    public ggCreateBCF_Bitmap() : base(ghn.ggSchema + ghn.ggBCF, "BCF Bitmap", ghn.ggBCF, GH_CompSubCategory.bimSem, GH_CompRibbonTab.tabSem) { }
    public override GH_Exposure Exposure => GH_Exposure.quarternary;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Bitmap", "B", "System.Drawing.Bitmap", GH_ParamAccess.item);
      pManager.AddTextParameter("File", "B", "File", GH_ParamAccess.item);
      pManager.AddBooleanParameter("JPEG", "J", "Save as JPEG if true, otherwise saves as PNG", GH_ParamAccess.item);
      pManager.AddPointParameter("Location", "L", "Location in model", GH_ParamAccess.item);
      pManager.AddVectorParameter("Normal", "N", "Normal facing viewer", GH_ParamAccess.item);
      pManager.AddVectorParameter("Up", "U", "Up direction", GH_ParamAccess.item, Vector3d.ZAxis);
      pManager.AddNumberParameter("Height", "H", "Height", GH_ParamAccess.item);

    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("BCF Bitmap", "B", "BCF Bitmap", GH_ParamAccess.item); }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      string s = "";
      Point3d location = Point3d.Unset;
      Vector3d normal = Vector3d.Unset, up = Vector3d.Unset;
      double height = 0;
      bool jpg = true;
      System.Drawing.Bitmap bmp = null;
      if (DA.GetData(0, ref bmp) &&
        DA.GetData(1, ref s) &&
        DA.GetData(2, ref jpg) &&
        DA.GetData(3, ref location) &&
        DA.GetData(4, ref normal) &&
        DA.GetData(5, ref up) &&
        DA.GetData(6, ref height))
      {
        Point bcfLocation = new Point(location);
        DoubleVector3 bcfNormal = new DoubleVector3(normal), bcfUp = new DoubleVector3(up);
        // A true JPEG input maps to BitmapFormat.JPG and false to BitmapFormat.PNG; the initial
        // true on jpg has already been overwritten by the read above.
        BcfBitmap b = new BcfBitmap(bmp, s, jpg ? BitmapFormat.JPG : BitmapFormat.PNG, bcfLocation, bcfNormal, bcfUp, height);
        DA.SetData(0, new GH_BCFBitmap(b));
      }
    }
  }
}
