/*
 * Places a view on a sheet as a viewport annotation in the shared database held by
 * belvaFenPriority.Instance. The sheet input must be a layout annotation without a viewport
 * assignment, and the view input must carry the view object type. The viewport is then built from
 * the view and assigned to the sheet. A type object named by the Description input is reused from
 * the context or created there. Optional centre coordinates and extra properties go into property
 * sets, and the collected step ids are passed to setData before the viewport is output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZenviNia.GH.IFC;
using ZenviNia.Ifc;

using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace ZenviNia.GH.Revit
{
    public class ggCreateRevitViewPort : ggCreateRevitElementGeneric
    {
        public ggCreateRevitViewPort()
          : base(Utilities.AssemblyPriority_Name + nameof(ggCreateRevitViewPort), "createFilledRegion", "Ifc ViewPort", Utilities.Category_Revit_Layouts, Utilities.SUBEX + "Layout")
        { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            int index = pManager.AddGeometryParameter("Sheet", "S", "Ifc Sheet with IfcClassification 'Layout.sheet'", GH_ParamAccess.item);
            index = pManager.AddGeometryParameter("View", "V", "Ifc View Annotation with IfcClassification 'IfcViewPort.view'", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Name", "N", "Name of ifc viewport", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Description", "D", "Description of ViewPort", GH_ParamAccess.item);
            index = pManager.AddNumberParameter("CenterX", "CX", "X Coordinate of sheet placement for ViewPort center", GH_ParamAccess.item);
            index = pManager.AddNumberParameter("CenterY", "CY", "Y Coordinate of sheet placement for ViewPort center", GH_ParamAccess.item);
            index = pManager.AddGenericParameter(IFCPropertyGoo.Name, IFCPropertyGoo.NickName, GH_ParamDescription.property, GH_ParamAccess.list);
            // Description, CenterX, CenterY and the property list are optional; Sheet, View and
            // Name are not marked optional.
            pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter("Output", "O", "Output", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess da)
        {
            try
            {
                base.SolveInstance(da);
                GH_IFCProduct gh_view = null, gh_sheet = null;
                string name ="", desc="";
                
                // Without a sheet the solve ends silently with no output.
                if (da.GetData(0, ref gh_sheet))
                {
                    IfcAnnotation sheet = gh_sheet.Value as IfcAnnotation;
                    // The sheet's ObjectType must start with "layout", ignoring case, and must not
                    // itself be the viewport type. A null ObjectType throws in ToLower and is
                    // reported through the catch block.
                    if ((sheet == null) || (!sheet.ObjectType.ToLower().StartsWith("layout")) || (string.Compare(sheet.ObjectType, Result.IFCVIEWPORT, true) == 0))
                    { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Sheet must be an IfcAnnotation with and ObjectType of 'Layout.SHEET'");return; }
                    // The sheet is refused if any of its product assignments has a viewport
                    // annotation as its relating product.
                    foreach (IfcRelAssignsToProduct relation in sheet.HasAssignments.OfType<IfcRelAssignsToProduct>())
                    {
                        IfcAnnotation related = relation.RelatingProduct as IfcAnnotation;
                        if ((related != null) && (string.Compare(related.ObjectType, Result.IFCVIEWPORT, true) == 0))
                        { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This sheet already has a viewport associated with it"); return; }
                    }
                    if(da.GetData(1, ref gh_view))
                    {
                        IfcAnnotation view = gh_view.Value as IfcAnnotation;
                        // The view is matched exactly against the view object type, ignoring case,
                        // unlike the prefix test used for the sheet.
                        if((view == null) || (string.Compare(view.ObjectType, Result.IFCVIEW, true) != 0))
                        { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "View must be an IfcAnnotation with and ObjectType of 'IfcViewPort.VIEW'"); return; }
                        da.GetData(2, ref name);
                        da.GetData(3, ref desc);
                        List<int> ids = new List<int>();
                        // The viewport is built from the view and gets a fresh Guid and the
                        // viewport object type. The step id of its assignment to the sheet is
                        // recorded first.
                        IfcAnnotation vp = new IfcAnnotation(view) { Guid = getGuid(""), Name = name, ObjectType = Result.IFCVIEWPORT };
                        ids.Add(new IfcRelAssignsToProduct(sheet, vp).StepId);

                        IfcTypeObject to = null;
                        // This is the same lookup as for sheets, but keyed by the Description
                        // input and by the viewport type. The last match wins, and a new type is
                        // declared on the context when nothing matches.
                        foreach (IfcRelDeclares declares in belvaFenPriority.Instance.Database.Context.mDeclares)
                            foreach (IfcDefinitionSelect defSel in declares.RelatedDefinitions)
                            {
                                IfcTypeObject tt = defSel as IfcTypeObject;
                                if ((tt != null) && (string.Compare(tt.Name, desc, true) == 0) && (string.Compare(tt.Description, Result.IFCVIEWPORT, true) == 0))
                                    to = tt;
                            }
                        if (to == null)
                        {
                            to = new IfcTypeObject(belvaFenPriority.Instance.Database) { Name = desc, Description = Result.IFCVIEWPORT, ApplicableOccurrence = Result.IFCVIEWPORT + ".VIEW" };
                            belvaFenPriority.Instance.Database.Context.AddDeclared(to);
                        }
                        vp.setRelatingType(to);
                        ids.Add(vp.StepId);
                        // Both coordinates default to zero when their inputs are empty.
                        double cx = 0, cy = 0;
                        da.GetData(4, ref cx);
                        da.GetData(5, ref cy);
                        // Only values whose magnitude exceeds 1e-06 are stored, so a centre at
                        // zero cannot be told apart from no input. For CX 2.5 and CY 0, only the
                        // centre X property is written; with both at zero, no property set is
                        // made.
                        if ((Math.Abs(cx) > 1e-06) || (Math.Abs(cy) > 1e-06))
                        {
                            List<IfcProperty> props = new List<IfcProperty>();

                            if (Math.Abs(cx) > 1e-06)
                                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, Result.IFCCENTERX, new IfcLengthMeasure(cx)));
                            if (Math.Abs(cy) > 1e-06)
                                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, Result.IFCCENTERY, new IfcLengthMeasure(cy)));
                            // The property step ids are recorded before the set is built from them
                            // together with the id list.
                            ids.AddRange(props.ConvertAll((x) => x.StepId));
                            new IfcPropertySet(Result.ArchiCADPset, props, ids).RelateObjectDefinition(vp);
                        }
                        List<GH_RvtParameter> props2 = new List<GH_RvtParameter>();
                        // User properties form a separate set under the same ArchiCAD set name. A
                        // viewport given both centre values and extra properties is therefore
                        // related to two sets with that name.
                        if (da.GetDataList(6, props2))
                            new IfcPropertySet(Result.ArchiCADPset, props2.ConvertAll<IfcProperty>((x) => x.Value as IfcProperty), ids).RelateObjectDefinition(vp);
                        GH_IFCProduct gh_vp = new GH_IFCProduct(vp);
                        setData(belvaFenPriority.Instance.Database, ids);
                        da.SetData(0, gh_vp);
                    }
                }
              
            }
            catch (Exception e)
            { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ggCreateViewPort has encountered the following error " + e.Message + e.StackTrace); }
        }
        public override Guid ComponentGuid { get { return new Guid("624292e1-b325-4e2b-af66-b599c8a9f8e1"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgd; } }
    }
}
