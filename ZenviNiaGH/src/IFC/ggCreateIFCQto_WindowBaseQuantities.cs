/*
 * Grasshopper component that builds a Qto_WindowBaseQuantities set from a single window type. The
 * input is read as a GH_IFCWindowType, and its value seeds the quantity set. Each number input
 * that has a value sets width, height, perimeter or area. The step ids of the set and its
 * quantities are passed to setData with the window type's database, and the set is then output
 * wrapped as a GH_IFCPropertySetDefinition.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Grasshopper.Kernel;
using System.Linq;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
  public class ggCreateIFCQto_WindowBaseQuantities : ggGuidCompIFC
  {
    public ggCreateIFCQto_WindowBaseQuantities()
        : base("IFC [40] Widnow Quantities", "IfcQtoWindow",
            "Creates an IfcQto_WindowBaseQuantities Quantity Set Definition using the current geometry.",
            ggRhinoIFC.Version.LATEST, "Property Sets")
    {
    }
    public override GH_Exposure Exposure => GH_Exposure.quinary;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Window", "Window", "Window Instance or Window Type Instance", GH_ParamAccess.item);
      pManager.AddNumberParameter("Width", "Width", "Window width quantity", GH_ParamAccess.item);
      pManager.AddNumberParameter("Height", "Height", "Window height quantity", GH_ParamAccess.item);
      pManager.AddNumberParameter("Perimeter", "Perimeter", "Window perimeter quantity", GH_ParamAccess.item);
      pManager.AddNumberParameter("Area", "Area", "Window area quantity", GH_ParamAccess.item);

      // With five params registered, ParamCount - 3, - 2 and - 1 resolve to indices 2, 3 and 4, so
      // pHeight is the same parameter as pManager[2].
      IGH_Param pHeight = pManager[pManager.ParamCount - 3], pPerimeter = pManager[pManager.ParamCount - 2], pArea = pManager[pManager.ParamCount - 1];
      // All four number inputs end up optional; only the window input is required.
      pManager[1].Optional = pManager[2].Optional = pHeight.Optional = pPerimeter.Optional = pArea.Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Qto_WindowBaseQuantities", "Qto", "IfcQto_WindowBaseQuantities", GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      try
      {
        base.SolveInstance(DA);
        GH_IFCWindowType w = null;
        if (DA.GetData(0, ref w))
        {
          IfcWindowType iw = w.Value as IfcWindowType;
          Qto_WindowBaseQuantities q = new Qto_WindowBaseQuantities(iw);
          double d = 0, a = 0;
          // A quantity is assigned only when its input yields a value. d is reused for width,
          // height and perimeter.
          if (DA.GetData(1, ref d))
            q.Width = d;
          if (DA.GetData(2, ref d))
            q.Height = d;
          if (DA.GetData(3, ref d))
            q.Perimeter = d;
          if (DA.GetData(4, ref a))
            q.Area = a;
          List<int> StepIds = new List<int>();
          StepIds.Add(q.StepId);
          // Only the set and its quantities are collected here; no relationship step id is
          // gathered for the window.
          StepIds.AddRange(q.Quantities.Values.Select(x => x.StepId));
          setData(iw.Database, StepIds);
          DA.SetData(0, new GH_IFCPropertySetDefinition(q));
        }
      }
      catch (Exception ex)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Component failed: " + ex.Message + ex.StackTrace);
      }
    }
    public override Guid ComponentGuid => new Guid("0b4097a8-fe15-40ef-8f5e-c36f13d6a64e");
    protected override Bitmap Icon => ZenviNia.Properties.Resources.vgh;
  }
}
