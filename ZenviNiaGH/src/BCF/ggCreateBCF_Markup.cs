/*
 * Components that wrap a BCF topic in a BcfMarkUp and output it as GH_BCFMarkUp. The current
 * component reads only the topic, at input index 1. The hidden obsolete variant also pulls a list
 * of GH_BCFViewpoint items from index 3. It appends each viewpoint to the topic's Comments and
 * each snapshot to the topic's Snapshots, and fills in missing snapshot and camera file names
 * before copying them onto the viewpoint as references. These edits change the topic and the
 * incoming viewpoint objects in place before the markup is output.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using ZenviNia.BCF;

namespace ZenviNia.GH.BCF
{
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
      // Without a topic nothing is output.
      if (DA.GetData(1, ref topic))
      {
        BcfMarkUp m = new BcfMarkUp(topic.Value as BcfTopic);
        GH_BCFMarkUp ggm = new GH_BCFMarkUp(m);
        DA.SetData(0, ggm);
      }
    }
  }
  public class ggCreateBCF_Markup_OBSOLETE : ggGHComp
  {
    public override Guid ComponentGuid => new Guid("{48E095E9-4499-45E3-B978-5261F11F32D2}");
    protected override System.Drawing.Bitmap Icon => Properties.Resources.bcfmarkup;
    public ggCreateBCF_Markup_OBSOLETE() : base(ghn.ggSchema + ghn.ggBCF, "BCF Markup", ghn.ggBCF, GH_CompSubCategory.bimSem, GH_CompRibbonTab.tabSem) { }
    /// <summary>
    /// Hidden exposure keeps this off the ribbon, while its ComponentGuid still lets saved
    /// definitions that contain it load.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Vw1", "V1", "Vw1", GH_ParamAccess.item);
      pManager.AddGenericParameter("BCF Topic", "T", "BCF Topic", GH_ParamAccess.item);
      pManager.AddGenericParameter("Vw2", "V2", "Vw2", GH_ParamAccess.list);
      pManager.AddGenericParameter("Viewpoint", "Vw", "Viewpoint", GH_ParamAccess.list);
      pManager[0].Optional = pManager[2].Optional = pManager[3].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("BCF Markup", "M", "GH_BCF Markup", GH_ParamAccess.item); }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      base.SolveInstance(DA);
      GH_BCFTopic topic = null;
      if (DA.GetData(1, ref topic))
      {
        BcfTopic t = topic.Value as BcfTopic;
        BcfMarkUp m = new BcfMarkUp(t);
        GH_BCFMarkUp ggm = new GH_BCFMarkUp(m);
        List<GH_BCFViewpoint> viewpoints = new List<GH_BCFViewpoint>();
        // Only the list at index 3 feeds the topic; a single viewpoint gets fixed default names,
        // while several get names built from each viewpoint's Guid so they do not collide.
        if (DA.GetDataList(3, viewpoints))
        {
          if(viewpoints.Count == 1)
          {
            GH_BCFViewpoint ggViewpoint1 = viewpoints[0];
            BcfViewpoint ipe1 = ggViewpoint1.Value as BcfViewpoint;
            t.Comments.Add(ipe1);
            if(ggViewpoint1.snapshot != null)
            {
              t.Snapshots.Add(ggViewpoint1.snapshot);
              // The default name is written back to the snapshot object before it is copied to
              // SnapshotReference, so both hold the same name.
              if (string.IsNullOrEmpty(ggViewpoint1.snapshot.SnapshotName))
                ggViewpoint1.snapshot.SnapshotName = "snapshot.png";
              ipe1.SnapshotReference = ggViewpoint1.snapshot.SnapshotName;
            }
            if(ggViewpoint1.camera != null)
            {
              if (string.IsNullOrEmpty(ggViewpoint1.camera.FileName))
                ggViewpoint1.camera.FileName = "BCF_STEP1.png";
              ipe1.ViewpointReference = ggViewpoint1.camera.FileName;
              // Link keeps the camera visualization object on the viewpoint alongside its
              // file-name reference.
              ipe1.Link = ggViewpoint1.camera;
            }
          }
          else
            foreach (GH_BCFViewpoint ggViewpoint in viewpoints)
            {
              BcfViewpoint ipe = ggViewpoint.Value as BcfViewpoint;
              t.Comments.Add(ipe);
              if (ggViewpoint.snapshot != null)
              {
                t.Snapshots.Add(ggViewpoint.snapshot);
                if (string.IsNullOrEmpty(ggViewpoint.snapshot.SnapshotName))
                  ggViewpoint.snapshot.SnapshotName = "Snapshot_BCF_STEP" + ipe.Guid.ToString("N") + "_1.png";
                ipe.SnapshotReference = ggViewpoint.snapshot.SnapshotName;
              }
              if (ggViewpoint.camera != null)
              {
                if (string.IsNullOrEmpty(ggViewpoint.camera.FileName))
                  ggViewpoint.camera.FileName = "BCF_STEP" + ipe.Guid.ToString("N") + "_1.png";
                ipe.ViewpointReference = ggViewpoint.camera.FileName;
                ipe.Link = ggViewpoint.camera;
              }
            }
        }
        // The markup is output even when no viewpoint list was read.
        DA.SetData(0, ggm);
      }
    }
  }
}
