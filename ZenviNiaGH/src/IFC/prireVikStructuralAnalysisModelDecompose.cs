/*
 * Breaks an IFC structural analysis model into its predefined type, name, load groups, result
 * groups and the structural members grouped under it. Members are found by walking every
 * group-assignment relation in IsGroupedBy and sorting each related object by its class into point
 * connections, curve members or surface members. Objects of any other class are dropped. Each
 * output is filled at the index registered in RegisterOutputParams.
 */
using System;
using System.Drawing;
using System.Linq;

using ZenviNia.Ifc;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;


namespace ZenviNia.GH.IFC
{
  public class prireVikStructuralAnalysisModelDecompose : prireVikImportComponent
  {
    public prireVikStructuralAnalysisModelDecompose() : base(ComponentId.Prefix + "prireVikStructuralAnalysisModelDecompose"
      , "IFC Decompose Structural Analysis Model", "Decompose an IFC StructuralAnalysisModel", ComponentId.Category, ComponentId.prireVikVersion4 + "IfcExamples")
    {
      Hidden = true;
    }

    /// <summary>
    /// senary puts the component in the sixth toolbar section of its subcategory.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.senary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // The input is a geometry parameter, but GetData must still convert its item to
      // GH_IFCStructuralAnalysisModel for the solve to go on.
      pManager.AddGeometryParameter("Analysis Model", "AM", "Analysis Model", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddTextParameter("Purpose", "IFC↑PredefinedType", "Purpose", GH_ParamAccess.item);
      pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
      pManager.AddGenericParameter("LoadGroups", "[IFC↑LoadedBy]", "Loaded by load groups", GH_ParamAccess.list);
      pManager.AddGenericParameter("Results", "[IFC↑Results]", "Results of analysis", GH_ParamAccess.item);
      pManager.AddGeometryParameter("Point Members", "[IFC↑StructuralPointConnection]", "Point Members", GH_ParamAccess.list);
      pManager.AddGeometryParameter("Curve Members", "[IFC↑StructuralCurveMember]", "Curve Members", GH_ParamAccess.list);
      pManager.AddGeometryParameter("Surface Members", "[IFC↑StructuralSurfaceMember]", "Surface Members", GH_ParamAccess.list);
    }


    protected override void SolveInstance(IGH_DataAccess DA)
    {
      base.SolveInstance(DA);
      GH_IFCStructuralAnalysisModel model = null;
      if (DA.GetData(0, ref model))
      {
        IfcStructuralAnalysisModel mod = (IfcStructuralAnalysisModel)model.Value;
        if (mod != null)
        {
          // PredefinedType is sent as the text its ToString gives.
          DA.SetData(0, new GH_String(mod.PredefinedType.ToString()));
          DA.SetData(1, new GH_String(mod.Name));
          // Each load group is wrapped as GH_IFCStructuralLoadGroup, the type the load group
          // decomposer takes as input.
          DA.SetDataList(2, mod.LoadedBy.ToList().ConvertAll(x => new GH_IFCStructuralLoadGroup(x)));
          DA.SetDataList(3, mod.HasResults.ToList().ConvertAll(x => new GH_IFCStructuralResultGroup(x)));
          System.Collections.Generic.List<GH_IFCStructuralPointConnection> points = new System.Collections.Generic.List<GH_IFCStructuralPointConnection>();
          System.Collections.Generic.List<GH_IFCStructuralCurveMember> curves = new System.Collections.Generic.List<GH_IFCStructuralCurveMember>();
          System.Collections.Generic.List<GH_IFCStructuralSurfaceMember> surfaces = new System.Collections.Generic.List<GH_IFCStructuralSurfaceMember>();
          foreach (IfcRelAssignsToGroup item in mod.IsGroupedBy)
          {
            // The if/else chain files each object under the first type it matches, and nothing
            // removes duplicates, so an object listed in two relations appears twice. For example,
            // a relation holding a point connection P, a curve member C and a surface member S
            // gives points [P], curves [C] and surfaces [S].
            foreach (var related in item.RelatedObjects)
            {
              if (related is IfcStructuralPointConnection)
                points.Add(new GH_IFCStructuralPointConnection((IfcStructuralPointConnection)related));
              else if (related is IfcStructuralCurveMember)
                curves.Add(new GH_IFCStructuralCurveMember((IfcStructuralCurveMember)related));
              else if (related is IfcStructuralSurfaceMember)
                surfaces.Add(new GH_IFCStructuralSurfaceMember((IfcStructuralSurfaceMember)related));
            }
          }
          // The lists keep the relation order, then the order of RelatedObjects within each
          // relation. A model with no matching members still sets all three lists, just empty.
          DA.SetDataList(4, points);
          DA.SetDataList(5, curves);
          DA.SetDataList(6, surfaces);
        }
      }
    }
    public override Guid ComponentGuid => new Guid("a64b5beb-f79c-4288-bf53-ec669243d49f");

    protected override Bitmap Icon => Properties.Resources.vgc;
  }

}
