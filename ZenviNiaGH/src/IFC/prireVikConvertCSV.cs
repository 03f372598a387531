/*
 * Wraps a CSV-to-IFC alignment conversion as a Grasshopper component. SolveInstance checks that
 * the CSV path exists and gathers the alignment name, column indices and indent. It passes them,
 * with the incoming facility, to ConfigCSVToIfc.Convert and outputs the resulting alignment. Each
 * alignment created is also kept in mAligns, so ClearData can dispose of it before the next
 * solution; this ties the lifetime of generated alignments to one solve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
  public class prireVikConvertCSV : ggGHComp
  {
    /// <summary>
    /// Alignments built by SolveInstance since the last ClearData; they are held here so they can
    /// be disposed.
    /// </summary>
    internal List<Ifc.IfcAlignment> mAligns = new List<Ifc.IfcAlignment>();
    public prireVikConvertCSV() : base("[OBS]ReadCSVAlignment", "CSVAlign", "Convert from CSV to IFC", Strings.tabML, Strings.panEML) { }
    public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      int iParam = pManager.AddGeometryParameter("Facility", "F", "IfcFacility", GH_ParamAccess.item);
      pManager.AddTextParameter(Strings.FilePath + " to " + Strings.CSV + " File", "CSV", "Path to csv file containing name,x,y,z reflecting stations,Northings, Eastings, Elevation", GH_ParamAccess.item);
      pManager.AddTextParameter("Alignment Name(s)", "N", "name of any further alignments", GH_ParamAccess.item);
      pManager.AddTextParameter("Alignment Index(s)", "I", "column index of any further stations", GH_ParamAccess.item);
      pManager.AddNumberParameter("Align Indent", "M", "leading space before name", GH_ParamAccess.item);
      // Name and indices may be left unconnected; their GetData calls then fail and the variables
      // keep their empty-string defaults.
      pManager[2].Optional = pManager[3].Optional = true;
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Alignment", "A", Strings.A, GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      base.SolveInstance(DA);
      string sFilePath = "", name = "";
      // Nothing is read or produced unless a path arrives, so a missing path leaves the output
      // empty without an error.
      if (DA.GetData<string>(1, ref sFilePath))
      {
        if (!System.IO.File.Exists(sFilePath))
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Strings.csvInvalidFilePathDesc + sFilePath);
          return;
        }
        DA.GetData<string>(2, ref name);
        string sIndeces = "";
        DA.GetData<string>(3, ref sIndeces);
        double dIndent = 0;
        DA.GetData<double>(4, ref dIndent);
        List<string> meWarnings = new List<string>();
        GH_IFCSpatialStructureElement goo = null;
        // The facility is read last; without it no conversion runs, even when the file exists.
        if (DA.GetData<GH_IFCSpatialStructureElement>(0, ref goo))
        {
          // goo.Value is cast with as, so a spatial element that is not an IfcFacility reaches
          // Convert as null.
          Ifc.IfcAlignment align = new CSV.ConfigCSVToIfc().Convert(goo.Value as Ifc.IfcFacility, sFilePath, name, sIndeces, dIndent);

          mAligns.Add(align);
          DA.SetData(0, new GH_IFCAlignment(align));
          AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Input data updated to contain new objects");
        }
      }
    }

    /// <summary>
    /// Disposes every alignment from the previous solution before the base class clears its data,
    /// then empties the list so each one is disposed only once.
    /// </summary>
    public override void ClearData()
    {
      foreach (Ifc.IfcAlignment align in mAligns)
        align.Dispose(true);
      mAligns.Clear();
      base.ClearData();
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("faa1b6bc-a220-43cb-b756-b7fb946aa677"); }
    }

    protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.LandXML; } }
  }
}
