/*
 * Breaks an IFC structural load group into its name, predefined type, action type, action source,
 * coefficient and purpose, plus the structural actions assigned to it. Actions are gathered by
 * walking each group-assignment relation in IsGroupedBy and sorting every related object into
 * point, curve or surface actions by class. Any other objects are skipped. The nine outputs are
 * written by the indices registered in RegisterOutputParams, so the two methods must change
 * together.
 */
using System;
using System.Drawing;

using ZenviNia.Ifc;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;


namespace ZenviNia.GH.IFC
{
  public class prireVikStructuralLoadGroup : prireVikImportComponent
  {
    public prireVikStructuralLoadGroup() : base(ComponentId.Prefix + "prireVikStructuralLoadGroup"
      , "IFC Decompose Structural Load Group", "Decompose an IFC Structural Load Group", ComponentId.Category, ComponentId.prireVikVersion4 + "IfcExamples")
    {
      Hidden = true;
    }

    public override GH_Exposure Exposure => GH_Exposure.senary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // Although declared as geometry, the input must convert to GH_IFCStructuralLoadGroup, which
      // is also the type the analysis model decomposer emits for its load groups.
      pManager.AddGeometryParameter("Load Group", "Group", "IFC Structural Load Group to decompose", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
      pManager.AddTextParameter("Predefined Type", "IFC↑PredefinedType", "Predefined Type", GH_ParamAccess.item);
      pManager.AddTextParameter("Action Type", "IFC↑ActionType", "Action Type", GH_ParamAccess.item);
      pManager.AddTextParameter("Action Source", "IFC↑ActionSource", "Action Source", GH_ParamAccess.item);
      pManager.AddNumberParameter("Coefficient", "Coefficient", "Coefficient", GH_ParamAccess.item);
      pManager.AddTextParameter("Purpose", "Purpose", "Purpose", GH_ParamAccess.item);
      pManager.AddGeometryParameter("Point Loads", "[IFC↑PointActionOnStructure]", "Point Loads", GH_ParamAccess.list);
      pManager.AddGeometryParameter("Curve Loads", "[IFC↑CurveActionOnStructure]", "Curve Loads", GH_ParamAccess.list);
      pManager.AddGeometryParameter("Surface Loads", "[IFC↑SurfaceActionOnStructure]", "Surface Loads", GH_ParamAccess.list);
    }


    protected override void SolveInstance(IGH_DataAccess DA)
    {
      base.SolveInstance(DA);
      GH_IFCStructuralLoadGroup model = null;
      // When the input is missing or won't convert, GetData returns false and nothing is output.
      if (DA.GetData(0, ref model))
      {
        IfcStructuralLoadGroup grp = (IfcStructuralLoadGroup)model.Value;
        // A null Value leaves all outputs empty.
        if (grp != null)
        {
          DA.SetData(0, new GH_String(grp.Name));
          DA.SetData(1, new GH_String(grp.PredefinedType.ToString()));
          // The action type and action source are read from the mActionType and mActionSource
          // fields and sent as the text their ToString gives.
          DA.SetData(2, new GH_String(grp.mActionType.ToString()));
          DA.SetData(3, new GH_String(grp.mActionSource.ToString()));
          // Coefficient goes out as a plain number, not wrapped like the text outputs.
          DA.SetData(4, grp.Coefficient);
          DA.SetData(5, new GH_String(grp.Purpose));

          System.Collections.Generic.List<GH_IFCStructuralPointAction> points = new System.Collections.Generic.List<GH_IFCStructuralPointAction>();
          System.Collections.Generic.List<GH_IFCStructuralCurveAction> curves = new System.Collections.Generic.List<GH_IFCStructuralCurveAction>();
          System.Collections.Generic.List<GH_IFCStructuralSurfaceAction> surfaces = new System.Collections.Generic.List<GH_IFCStructuralSurfaceAction>();
          foreach (IfcRelAssignsToGroup item in grp.IsGroupedBy)
          {
            foreach (var related in item.RelatedObjects)
            {
              // Each object lands in the first list whose type it matches, and the same action
              // listed in two relations is added twice. For example, one relation holding a point
              // action A and a surface action B, and a second relation holding a curve action C,
              // yields points [A], curves [C] and surfaces [B].
              if (related is IfcStructuralPointAction)
                points.Add(new GH_IFCStructuralPointAction((IfcStructuralPointAction)related));
              else if (related is IfcStructuralCurveAction)
                curves.Add(new GH_IFCStructuralCurveAction((IfcStructuralCurveAction)related));
              else if (related is IfcStructuralSurfaceAction)
                surfaces.Add(new GH_IFCStructuralSurfaceAction((IfcStructuralSurfaceAction)related));
            }
          }
          // Each list keeps the relation order and then the order within RelatedObjects. The lists
          // are set even when they are empty.
          DA.SetDataList(6, points);
          DA.SetDataList(7, curves);
          DA.SetDataList(8, surfaces);
        }
      }
    }
    public override Guid ComponentGuid => new Guid("27f5061c-cc72-45e9-b223-131233e397be");

    protected override Bitmap Icon => Properties.Resources.vgc;
  }

}
