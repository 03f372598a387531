/*
 * Grasshopper component that adds layout content to an IFC task. Text dots, sheet objects, a name
 * override and view mappings are attached to a new GH_TaskContainer built from the incoming task.
 * Only the task input is required. Each list is read into a freshly created empty list and the
 * name into an empty string, so an unconnected input contributes nothing. The container's lists
 * are extended with AddRange after the override is assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Rhino.Geometry;
using Grasshopper.Kernel.Types;


namespace ZenviNia.GH.IFC
{
  public class ggAssembleTask : ggGHComp
  {
    public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.hidden; } }
    public ggAssembleTask() : base(Versioning.ggPrefix + ggNums.xfk, ggT.xox, ggT.xoy, ggT.xgv, ggT.xsv) { }
    protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter(ggT.xsi, ggT.yij, ggT.xsi, Grasshopper.Kernel.GH_ParamAccess.item);
      pManager.AddGenericParameter(ggT.xou, ggT.xpn, ggT.xou, Grasshopper.Kernel.GH_ParamAccess.list);
      pManager.AddGenericParameter("Sheet Objects", "SO", "Sheet Objects", Grasshopper.Kernel.GH_ParamAccess.list);
      pManager.AddTextParameter(ggT.xow, ggT.xpo, ggT.xpm, Grasshopper.Kernel.GH_ParamAccess.item);

      pManager.AddGenericParameter(ggT.yae, ggT.yad, ggT.yae, Grasshopper.Kernel.GH_ParamAccess.list);
      // Inputs 1 to 4 are optional; only the task at index 0 must be connected.
      pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
    }
    protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager) { pManager.AddGenericParameter(ggT.yaf, ggT.yah, ggT.yag, Grasshopper.Kernel.GH_ParamAccess.item); }
    protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
    {
      GH_IFCTask task = null;
      if (DA.GetData(0, ref task))
      {
        List<GH_TextDot> texts = new List<GH_TextDot>();
        DA.GetDataList(1, texts);
        List<GH_SheetObject> objects = new List<GH_SheetObject>();
        DA.GetDataList(2, objects);
        List<GH_NameViewMap> viewMaps = new List<GH_NameViewMap>();
        bool b = DA.GetDataList(4, viewMaps);
        GH_TaskContainer ghTask = new GH_TaskContainer((task.Value as ZenviNia.Ifc.IfcTask));
        string name = "";
        // When no name is supplied, name stays an empty string, and that empty string is still
        // assigned as the override.
        DA.GetData(3, ref name);
        ghTask.NameOverride = name;
        // Each wrapper is unwrapped before being added, so the container holds TextDotContainer,
        // SheetObject and view-map values rather than Grasshopper goo.
        ghTask.TextDots.AddRange(texts.Select(x => x.Value));
        ghTask.SheetObjects.AddRange(objects.Select(x => x.Value));
        ghTask.MappingViews.AddRange(viewMaps.Select(x => x.Value));
        DA.SetData(0, ghTask);
      }
    }
    public override Guid ComponentGuid { get { return new Guid(ggT.yxd); } }
    protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
  }
}
