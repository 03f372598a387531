/*
 * Collects a list of IFC geometric representation items into a geometric set. It builds an
 * IfcGeometricCurveSet when every item is a point or a curve, and a plain IfcGeometricSet as soon
 * as any surface appears. An item of any other kind stops the solve with an error and no output.
 * An empty list does the same. The finished set is registered through setData and output wrapped
 * as a representation item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
  public class ggCreateIFCGeometricSet : ggGHComp
  {
    /// <summary>
    /// Initializes a new instance of the ggCreateIFCGeometricSet class.
    /// </summary>
    public ggCreateIFCGeometricSet()
      : base("CREATE IfcGeometricSet", "ifcGS",
          "Create IfcGeometricSet", CategoryName.Name(),
          "Geometry")
    { }

    public override GH_Exposure Exposure => GH_Exposure.secondary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    { pManager.AddGeometryParameter("GeometricItem", "item", "GeometricItem", GH_ParamAccess.list); }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    { pManager.AddGeometryParameter("GeometricSet", "geosetIFC", "GeometricSet", GH_ParamAccess.item); }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      base.SolveInstance(DA);
      List<GH_IFCGeometricRepresentationItem> ghitems = new List<GH_IFCGeometricRepresentationItem>();
      if (DA.GetDataList(0, ghitems))
      {
        List<IfcGeometricSetSelect> items = new List<IfcGeometricSetSelect>(ghitems.Count);
        // The flag starts true and is cleared by the first item that is neither a point nor a
        // curve; it is never set back to true.
        bool curves = true;
        foreach (GH_IFCGeometricRepresentationItem ghitem in ghitems)
        {
          IfcGeometricRepresentationItem item = ghitem.Value as IfcGeometricRepresentationItem;
          // This is reached when a wrapper's value is not an IfcGeometricRepresentationItem; the
          // whole solve aborts, and items gathered so far are discarded.
          if (item == null)
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "GeometrySettings input is not IfcPoint, IfcCurve or IfcSurface");
            return;
          }
          else
          {
            if (item is IfcPoint)
              items.Add((IfcPoint)item);
            else if (item is IfcCurve)
              items.Add((IfcCurve)item);
            else
            {
              // The flag is cleared before the surface test, but the non-surface path returns
              // straight away, so the cleared flag only matters for surfaces.
              curves = false;
              if (item is IfcSurface)
                items.Add((IfcSurface)item);
              else
              {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "GeometrySettings input is not IfcPoint, IfcCurve or IfcSurface");
                return;
              }
            }
          }
        }
        // This is reached only when the input list was empty, because each pass of the loop either
        // adds one item or returns.
        if (items.Count == 0)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Geometric set must contain one or more point, curve or surface");
          return;
        }
        else
        {
          IfcGeometricSet gs = null;
          // Example: a point and a curve give an IfcGeometricCurveSet; a point and a surface give
          // an IfcGeometricSet.
          if (curves)
            gs = new IfcGeometricCurveSet(items);
          else
            gs = new IfcGeometricSet(items);
          // The set is registered with the entity overload of setData before it is output.
          setData(gs);
          DA.SetData(0, new GH_IFCGeometricRepresentationItem(gs));
        }
      }
    }

    public override Guid ComponentGuid => new Guid("EAE330D5-624E-43B8-A210-6BE7052863BA");
    protected override Bitmap Icon => Properties.Resources._574;
  }
}
