/*
 * Builds an IfcGrid from grid axes that already exist as IFC objects, instead of from curves. U
 * and V axis lists are required, and the solve ends without output if either yields no data; other
 * axes, a name and a hosting storey are optional. Each wrapped axis value is cast to IfcGridAxis.
 * The three lists go to the IfcGrid constructor with no placement. The grid is output, then the
 * database and the step-id list are passed to setData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
  public class ggCreateIFCGridSS : ggGuidCompIFC
  {
    public override GH_Exposure Exposure => GH_Exposure.hidden;

    public ggCreateIFCGridSS() : base("IfcGrid ", "GRIDSS", "Create IFC Grid Stateless", ggCommonText.prireVik, ggCommonText.ggIFCALIGN)
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("U", "AxesU", "Grid Axes in U Direction", GH_ParamAccess.list);
      pManager.AddGeometryParameter("V", "AxesV", "Grid Axes in V Direction", GH_ParamAccess.list);
      pManager.AddGeometryParameter("Axes", "Axes", "Other Grid Axes", GH_ParamAccess.list);
      pManager.AddTextParameter("Name", "Name", "Name of Grid", GH_ParamAccess.item);
      pManager.AddGeometryParameter("Level", "Level", "Optional IfcBuildingStorey to host Grid", GH_ParamAccess.item);
      // Indices 2 to 4 are the other axes, name and level, so only U and V must be connected.
      pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("IfcGrid", "Grid", "default IfcGrid geometry parameter", GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      base.SolveInstance(DA);
      List<GH_IFCGridAxis> gU = new List<GH_IFCGridAxis>(), gV = new List<GH_IFCGridAxis>(), gA = new List<GH_IFCGridAxis>();
      // GetDataList returns false when an input has no data, so a missing U or V list ends the
      // solve with nothing set on the output.
      if (!DA.GetDataList(0, gU)) return;
      if (!DA.GetDataList(1, gV)) return;
      DA.GetDataList(2, gA);
      GH_String ghName = new GH_String();
      DA.GetData(3, ref ghName);
      GH_IFCBuildingStorey ghLevel = null;
      IfcBuildingStorey storey = null;
      // Without a level, storey stays null and null is passed as the grid's host.
      if (DA.GetData(4, ref ghLevel))
        storey = (IfcBuildingStorey)ghLevel.Value;

      List<int> styleIndex = new List<int>();
      List<IfcGridAxis> uAxes = new List<IfcGridAxis>(gU.Count), vAxes = new List<IfcGridAxis>(gV.Count), aAxes = new List<IfcGridAxis>(gA.Count);
      for (int i = 0; i < gU.Count; i++)
        uAxes.Add((IfcGridAxis)gU[i].Value);
      for (int i = 0; i < gV.Count; i++)
        vAxes.Add((IfcGridAxis)gV[i].Value);
      for (int i = 0; i < gA.Count; i++)
        aAxes.Add((IfcGridAxis)gA[i].Value);
      // The second argument is null here, where ggCreateIFCGrid passes a placement made from its
      // plane; styleIndex starts empty and is the same list later given to setData.
      IfcGrid grd = new IfcGrid(storey, null, uAxes, vAxes, aAxes, styleIndex)
      {
        Guid = getGuid(""),
        Name = ghName.Value
      };
      DA.SetData(0, new GH_IFCGrid(grd));
      setData(belvaFenPriority.Instance.Database, styleIndex);
    }
    public override Guid ComponentGuid { get { return new Guid("52BC71FD-B3D1-4470-8F69-1F0161E42844"); } }
    protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vdc; } }
    protected override string HelpDescription => ggCommonText.ggHelp_description + base.HelpDescription;
  }
}
