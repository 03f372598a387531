/*
 * Grasshopper component that builds a Qto_WallBaseQuantities set for one or more IFC walls. The
 * first wall in the input list seeds the quantity set, and each number input that has a value
 * fills the matching quantity. Any further walls are attached to the same set through
 * RelateObjectDefinition. The step ids of the set, its quantities and its first occurrence
 * relationship are handed to setData with the first wall's database, and the set is then output
 * wrapped as a GH_IFCPropertySetDefinition.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Grasshopper.Kernel;
using System.Linq;
using ZenviNia.Ifc;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
  public class ggCreateIFCQto_WallBaseQuantities : ggGuidCompIFC
  {
    public ggCreateIFCQto_WallBaseQuantities()
        : base("IFC [40] Wall Quantities", "IfcQtoWall",
            "Creates an IfcQto_WallBaseQuantities Quantity Set Definition using the current geometry.",
            ggRhinoIFC.Version.LATEST, "Property Sets")
    {
    }
    public override GH_Exposure Exposure => GH_Exposure.quinary;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Wall", "Wall", "Wall Instance", GH_ParamAccess.list);
      pManager.AddNumberParameter("Length", "Length", "Wall length quantity", GH_ParamAccess.item);
      pManager.AddNumberParameter("Width", "Width", "Wall width quantity", GH_ParamAccess.item);
      pManager.AddNumberParameter("Height", "Height", "Wall height quantity", GH_ParamAccess.item);
      pManager.AddNumberParameter("GrossFootprintArea", "GFA", "Wall gross footprint area quantity", GH_ParamAccess.item);
      pManager.AddNumberParameter("NetFootprintArea", "NFA", "Wall net footprint area quantity", GH_ParamAccess.item);
      pManager.AddNumberParameter("GrossSideArea", "GSA", "Wall gross side area quantity", GH_ParamAccess.item);
      pManager.AddNumberParameter("NetSideArea", "NSA", "Wall net side area quantity", GH_ParamAccess.item);
      pManager.AddNumberParameter("GrossVolume", "GV", "Wall gross volume quantity", GH_ParamAccess.item);
      pManager.AddNumberParameter("NetVolume", "NV", "Wall net volume quantity", GH_ParamAccess.item);
      pManager.AddNumberParameter("GrossWeight", "GW", "Wall gross weight quantity", GH_ParamAccess.item);
      // Right after GrossWeight is added the params are indices 0 to 10, so ParamCount - 1 picks
      // index 10.
      IGH_Param pGW = pManager[pManager.ParamCount - 1];
      pManager.AddNumberParameter("NetWeight", "NW", "Wall net weight quantity", GH_ParamAccess.item);
      // Every input except the wall list becomes optional. With twelve params registered, the
      // final ParamCount - 1 is index 11, NetWeight.
      pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = pGW.Optional = pManager[pManager.ParamCount - 1].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Qto_WallBaseQuantities", "Qto", "IfcQto_WallBaseQuantities", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      try
      {
        base.SolveInstance(DA);
        List<GH_IFCWall> walls = new List<GH_IFCWall>();
        if(DA.GetDataList(0, walls)) 
        {
          // Only the first wall goes to the constructor, and its Database is the one passed to
          // setData below.
          IfcWall fw = walls.First().Value as IfcWall;
          Qto_WallBaseQuantities w = new Qto_WallBaseQuantities(fw);
          // The four locals are reused across inputs. A quantity is assigned only when GetData
          // returns true, so an unconnected input leaves that quantity unset.
          double d = 0, a = 0, v = 0, wt = 0;
          if(DA.GetData(1, ref d))
            w.Length = d;
          if (DA.GetData(2, ref d))
            w.Width = d;
          if (DA.GetData(3, ref d))
            w.Height = d;
          if (DA.GetData(4, ref a))
            w.GrossFootprintArea = a;
          if (DA.GetData(5, ref a))
            w.NetFootprintArea = a;
          if (DA.GetData(6, ref a))
            w.GrossSideArea = a;
          if (DA.GetData(7, ref a))
            w.NetSideArea = a;
          if (DA.GetData(8, ref v))
            w.GrossVolume = v;
          if (DA.GetData(9, ref v))
            w.NetVolume = v;
          if (DA.GetData(10, ref wt))
            w.GrossWeight = wt;
          if (DA.GetData(11, ref wt))
            w.NetWeight = wt;
          List<int> StepIds = new List<int>();
          StepIds.Add(w.StepId);
          StepIds.AddRange(w.Quantities.Values.Select(x => x.StepId));
          // First() throws when DefinesOccurrence is empty; the catch below turns that into an
          // error message.
          StepIds.Add(w.DefinesOccurrence.First().StepId);
          // The remaining walls share this one set rather than each getting their own. With a
          // single wall this step is skipped.
          if (walls.Count > 1)
          {
            foreach (IfcWall bw in walls.Skip(1).Select(x => x.Value as IfcWall))
              w.RelateObjectDefinition(bw);
          }
          setData(fw.Database, StepIds);
          DA.SetData(0, new GH_IFCPropertySetDefinition(w));
        }
      }
      catch (Exception ex)
      {
        // On failure no output is set, and the component shows the exception message followed by
        // its stack trace.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Component failed: " + ex.Message + ex.StackTrace);
      }
    }
    public override Guid ComponentGuid => new Guid("1f15bb2a-0a10-4948-b228-31ed71ab040e");
    protected override Bitmap Icon => ZenviNia.Properties.Resources.vgh;
  }
}
