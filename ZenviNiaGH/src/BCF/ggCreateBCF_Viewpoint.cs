/*
 * Builds one BcfViewpoint, wrapped in GH_BCFViewpoint, from three optional inputs: a Guid, a
 * snapshot and an IFC step tag. The Guid comes from the input, or from the base class getGuid when
 * it is absent or empty. A connected snapshot is attached to the wrapper, and its visualization,
 * if present, takes the viewpoint's Guid and becomes the wrapper's camera.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using ZenviNia.BCF;
using Rhino.Geometry;

namespace ZenviNia.GH.BCF
{
  public class ggCreateBCF_Viewpoint : ggGuidCompBCF
  {
    public override Guid ComponentGuid => new Guid("{D795E537-49E0-4946-8781-C1EFBC1453B1}");
    protected override System.Drawing.Bitmap Icon => Properties.Resources.bcfmarkup;
    public ggCreateBCF_Viewpoint() : base(ghn.ggSchema + ghn.ggBCF, "BCF Viewpoint", ghn.ggBCF, GH_CompSubCategory.bimSem, GH_CompRibbonTab.tabSem) { }
    public override GH_Exposure Exposure => GH_Exposure.quarternary;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new Param_Guid(), "Guid", "G", "Guid", GH_ParamAccess.item);
      pManager.AddGenericParameter("Snapshot", "S", "GH_SnapShot", GH_ParamAccess.item);
      pManager.AddIntegerParameter("IfcStepTag", "I", "IfcStepTag", GH_ParamAccess.item);
      pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("BCF Viewpoint", "V", "BCF Viewpoint", GH_ParamAccess.item); }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      base.SolveInstance(DA);
      GH_Guid ghGuid = null;
      Guid guid = Guid.Empty;
      if (DA.GetData(0, ref ghGuid))
        guid = ghGuid.Value;
      // Guid.Empty covers both an unconnected input and an explicitly empty Guid.
      if (guid == Guid.Empty)
        guid = getGuid("");
      BcfViewpoint viewpoint = new BcfViewpoint();
      viewpoint.Guid = guid;
      GH_BCFViewpoint ggViewpoint = new GH_BCFViewpoint(viewpoint);

      int i = 0;
      // Index keeps its default unless a tag is supplied.
      if(DA.GetData(2, ref i))
        viewpoint.Index = i;

      GH_DefineSnapshot snapShot = null;
      if (DA.GetData(1, ref snapShot))
      {
        DefineSnapshot ss = snapShot.Value;
        BcfVisualizationInfo s = ss.Visualization;
        if(s != null)
        {
          // Sharing the Guid ties the camera visualization to this viewpoint.
          s.Guid = viewpoint.Guid;
          ggViewpoint.camera = s;
        }
        ggViewpoint.snapshot = ss;
      }
      DA.SetData(0, ggViewpoint);
    }
  }
}
