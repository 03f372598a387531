/*
 * Grasshopper component that bundles a named part: a non-empty name, a list of geometry and
 * optional sheet objects become one GH_PartContainer on the single output. Geometry items that can
 * bake themselves are kept as they are, and the rest are converted to plain Rhino geometry. Items
 * that fit neither case are dropped. Nothing is output when the name is missing or empty, or when
 * the geometry list cannot be read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;


namespace ZenviNia.GH.IFC
{
  public class ggAssemblePart : ggGHComp
  {
    public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.hidden; } }
    public ggAssemblePart() : base(Versioning.ggPrefix + ggNums.yab, ggT.yap, ggT.yaq, ggT.xgv, ggT.xsv) { }
    protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddTextParameter(ggT.yar, ggT.yas, ggT.yar, Grasshopper.Kernel.GH_ParamAccess.item);
      pManager.AddGenericParameter(ggT.yat, ggT.yap, ggT.yau, Grasshopper.Kernel.GH_ParamAccess.list);
      pManager.AddGenericParameter(ggT.yav, ggT.yaw, ggT.yav, Grasshopper.Kernel.GH_ParamAccess.list);
      // Only the sheet-object list may be left unconnected; the name and the geometry are
      // required.
      pManager[2].Optional = true;
    }
    protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager) { pManager.AddGenericParameter(ggT.yax, ggT.yay, ggT.yaz, Grasshopper.Kernel.GH_ParamAccess.item); }
    protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
    {
      string name = "";
      if (DA.GetData(0, ref name) && !string.IsNullOrEmpty(name))
      {
        List<IGH_Goo> geometry = new List<IGH_Goo>();
        if (DA.GetDataList(1, geometry))
        {
          List<GH_SheetObject> objects = new List<GH_SheetObject>();
          // The return value is ignored, so an unconnected input leaves the list empty and the
          // part is built without sheet objects.
          DA.GetDataList(2, objects);
          List<IGH_BakeAwareObject> bakeable = new List<IGH_BakeAwareObject>();
          List<GeometryBase> normalGeometry = new List<GeometryBase>();
          foreach (IGH_Goo goo in geometry)
          {
            // Bake-aware items are checked first, so a value that is both bakeable and convertible
            // goes into the bakeable list only.
            IGH_BakeAwareObject baw = goo as IGH_BakeAwareObject;
            if (baw != null)
              bakeable.Add(baw);
            else
            {
              // Anything that does not convert comes back null and is skipped by the check below.
              GeometryBase gb = Grasshopper.Kernel.GH_Convert.ToGeometryBase(goo);
              if(gb != null)
                normalGeometry.Add(gb);
            }
          }
          // Each GH_SheetObject is unwrapped to its SheetObject before being handed to the part.
          GH_PartContainer ghComp = new GH_PartContainer(name, normalGeometry, bakeable, objects.Select(x => x.Value));
          DA.SetData(0, ghComp);
        }
      }
    }
    public override Guid ComponentGuid { get { return new Guid(ggT.yba); } }
    protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
  }
}
