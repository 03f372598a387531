using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using ZenviNia.BCF;

namespace ZenviNia.GH.BCF
{
  /// <summary>
  /// Builds a BCF markup from a topic only; the optional viewpoint input at index 0 is never read
  /// here.
  /// </summary>
  public class ggCreateBCF_Markup : ggGHComp
  {
    public override Guid ComponentGuid => new Guid("{193e6101-fefe-4f23-aaa8-8cb7fcbcbc4f}");
    protected override System.Drawing.Bitmap Icon => Properties.Resources.bcfmarkup;
    public ggCreateBCF_Markup() : base(ghn.ggSchema + ghn.ggBCF, "BCF Markup", ghn.ggBCF, GH_CompSubCategory.bimSem, GH_CompRibbonTab.tabSem) { }
    public override GH_Exposure Exposure => GH_Exposure.tertiary;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Viewpoint", "Vw", "Viewpoint", GH_ParamAccess.item);
      pManager.AddGenericParameter("BCF Topic", "T", "BCF Topic", GH_ParamAccess.item);
      pManager[0].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("BCF Markup", "M", "GH_BCFMarkup", GH_ParamAccess.item); }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      base.SolveInstance(DA);
      GH_BCFTopic topic = null;
      // Without a topic there is no markup and the output stays empty.
      if (DA.GetData(1, ref topic))
      {
        Bcf m = new Bcf(topic.Value as Topic);
        GH_BCFMarkUp ggm = new GH_BCFMarkUp(m);
        DA.SetData(0, ggm);
      }
    }
  }
  /// <summary>
  /// Hidden variant that attaches viewpoints and their snapshots to the topic before wrapping it in
  /// a markup.
  /// </summary>
  public class ggCreateBCF_Markup_OBSOLETE : ggGHComp
  {
    public override Guid ComponentGuid => new Guid("{48E095E9-4499-45E3-B978-5261F11F32D2}");
    protected override System.Drawing.Bitmap Icon => Properties.Resources.bcfmarkup;
    public ggCreateBCF_Markup_OBSOLETE() : base(ghn.ggSchema + ghn.ggBCF, "BCF Markup", ghn.ggBCF, GH_CompSubCategory.bimSem, GH_CompRibbonTab.tabSem) { }
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Vw1", "V1", "Vw1", GH_ParamAccess.item);
      pManager.AddGenericParameter("BCF Topic", "T", "BCF Topic", GH_ParamAccess.item);
      pManager.AddGenericParameter("Vw2", "V2", "Vw2", GH_ParamAccess.list);
      pManager.AddGenericParameter("Viewpoint", "Vw", "Viewpoint", GH_ParamAccess.list);
      // Only the topic is required; inputs 0 and 2 are registered but never read.
      pManager[0].Optional = pManager[2].Optional = pManager[3].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("BCF Markup", "M", "GH_BCF Markup", GH_ParamAccess.item); }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      base.SolveInstance(DA);
      GH_BCFTopic topic = null;
      if (DA.GetData(1, ref topic))
      {
        Topic t = topic.Value as Topic;
        Bcf m = new Bcf(t);
        GH_BCFMarkUp ggm = new GH_BCFMarkUp(m);
        List<GH_BCFViewpoint> viewpoints = new List<GH_BCFViewpoint>();
        // Viewpoints are added to the same topic object the markup was built from, so they show up
        // in the emitted markup.
        if (DA.GetDataList(3, viewpoints))
        {
          // A single viewpoint gets fixed default file names; with several, the names include the
          // viewpoint guid so entries do not collide.
          if(viewpoints.Count == 1)
          {
            GH_BCFViewpoint ggViewpoint1 = viewpoints[0];
            Viewpoint ipe1 = ggViewpoint1.Value as Viewpoint;
            t.Viewpoints.Add(ipe1);
            if(ggViewpoint1.BMP != null)
            {
              t.Bitmaps.Add(ggViewpoint1.BMP);
              // An empty bitmap file name is replaced before it is copied into the viewpoint, so
              // the snapshot reference is never empty.
              if (string.IsNullOrEmpty(ggViewpoint1.BMP.File))
                ggViewpoint1.BMP.File = "snapshot.png";
              ipe1.Snapshot = ggViewpoint1.BMP.File;
            }
            if(ggViewpoint1.Snapshot != null)
            {
              // The snapshot value is defaulted the same way before it becomes the viewpoint's
              // snapshot data.
              if (string.IsNullOrEmpty(ggViewpoint1.Snapshot.Value))
                ggViewpoint1.Snapshot.Value = "BCF_STEP1.png";
              ipe1.SnapshotData = ggViewpoint1.Snapshot.Value;
              ipe1.VisualizationInfo = ggViewpoint1.Snapshot;
            }
          }
          else
            foreach (GH_BCFViewpoint ggViewpoint in viewpoints)
            {
              Viewpoint ipe = ggViewpoint.Value as Viewpoint;
              t.Viewpoints.Add(ipe);
              if (ggViewpoint.BMP != null)
              {
                t.Bitmaps.Add(ggViewpoint.BMP);
                if (string.IsNullOrEmpty(ggViewpoint.BMP.File))
                  ggViewpoint.BMP.File = "Snapshot_BCF_STEP" + ipe.Guid.ToString("#,##0") + "_1.png";
                ipe.Snapshot = ggViewpoint.BMP.File;
              }
              if (ggViewpoint.Snapshot != null)
              {
                if (string.IsNullOrEmpty(ggViewpoint.Snapshot.Value))
                  ggViewpoint.Snapshot.Value = "BCF_STEP" + ipe.Guid.ToString("#,##0") + "_1.png";
                ipe.SnapshotData = ggViewpoint.Snapshot.Value;
                ipe.VisualizationInfo = ggViewpoint.Snapshot;
              }
            }
        }
        DA.SetData(0, ggm);
      }
    }
  }
}
