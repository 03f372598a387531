/*
 * Assembles a BcfVisualizationInfo from five optional inputs (components, a camera, clipping
 * lines, clipping planes and bitmaps) and outputs it wrapped in GH_BCFVisualizationInfo. Each
 * input is read independently, so any subset may be wired, and the rest stay at whatever the new
 * object holds. Rhino lines and planes are converted one by one into BcfLine and ViewPoint
 * entries.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;
using ZenviNia.BCF;

namespace ZenviNia.GH.BCF
{
  public class ggCreateBCF_VisInfo : ggGHComp
  {
    public override Guid ComponentGuid => new Guid("{DBFB1902-E9FC-49DA-B858-0F1E40240BAF}");
    protected override System.Drawing.Bitmap Icon => Properties.Resources.bcfmarkup;
    public ggCreateBCF_VisInfo() : base(ghn.ggSchema + ghn.ggBCF, "BCF VisInfo", ghn.ggBCF, GH_CompSubCategory.bimSem, GH_CompRibbonTab.tabSem) { }
    public override GH_Exposure Exposure => GH_Exposure.quarternary;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Components", "C", "GH_BCFComponents", GH_ParamAccess.item);
      pManager.AddGenericParameter("Camera", "C", "GH_BCFCamera", GH_ParamAccess.item);
      pManager.AddLineParameter("Clipping Line", "CL", "Clipping Line", GH_ParamAccess.list);
      pManager.AddPlaneParameter("Clipping Plane", "CP", "Clipping Plane", GH_ParamAccess.list);
      pManager.AddGenericParameter("Bitmap", "B", "Bitmaps", GH_ParamAccess.list);
      pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("BCF VisInfo", "V", "BCF VisInfo", GH_ParamAccess.item); }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      base.SolveInstance(DA);
      BcfVisualizationInfo visInfo = new BcfVisualizationInfo();

      GH_BCFComponents ggComponents = null;
      if (DA.GetData(0, ref ggComponents))
      {
        BcfComponents c = ggComponents.Value as BcfComponents;
        // A components value of another type stops the solve with a warning and no output at all.
        if (c == null)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Component is null");
          return;
        }
        visInfo.Components = c;
      }

      GH_BCFCamera ggCamera = null;
      if (DA.GetData(1, ref ggCamera))
      {
        // The camera goes into the slot that matches its runtime type; a value that is neither
        // orthogonal nor perspective is ignored without a message.
        if (ggCamera.Value is OrthogonalCamera orthog)
          visInfo.OrthogonalCamera = orthog;
        else if (ggCamera.Value is BcfPerspectiveCamera persp)
          visInfo.PerspectiveCamera = persp;
      }

      // Lines and planes are appended to the existing collections in the order the lists arrive.
      List<Line> lLines = new List<Line>();
      if (DA.GetDataList(2, lLines))
        visInfo.Lines.AddRange(lLines.ConvertAll(x => new BcfLine(x)));
      List<Plane> lPlanes = new List<Plane>();
      if (DA.GetDataList(3, lPlanes))
        visInfo.ClippingPlanes.AddRange(lPlanes.ConvertAll(x => new ViewPoint(x)));
      List <GH_BCFBitmap> lBitmaps = new List<GH_BCFBitmap> ();
      if (DA.GetDataList(4, lBitmaps))
        visInfo.Bitmaps.AddRange(lBitmaps.ConvertAll(x => x.Value as BcfBitmap));

      DA.SetData(0, new GH_BCFVisualizationInfo(visInfo));
    }
  }
}
