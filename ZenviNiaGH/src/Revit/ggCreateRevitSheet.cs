/*
 * Creates a sheet as an IFC annotation with the layout object type in the shared database held by
 * belvaFenPriority.Instance. The sheet is declared on the project and linked to a type object,
 * matched by the Type input name. That type object is found in the database context, or else
 * created and declared there. A non-empty description goes into a shared property set, and
 * optional extra properties go into a second set. Step ids of the sheet and its property entities
 * are gathered and passed to setData before the wrapped sheet is output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenviNia.GH.IFC;
using ZenviNia.Ifc;

using Grasshopper.Kernel;

namespace ZenviNia.GH.Revit
{
    public class ggCreateRevitSheet : ggCreateRevitElementGeneric
    {
        public ggCreateRevitSheet()
          : base(Utilities.AssemblyPriority_Name + nameof(ggCreateRevitSheet), "createWallStand", "Ifc Sheet", Utilities.Category_Revit_Layouts, Utilities.SUBEX + "Layout")
        { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            int index = pManager.AddTextParameter("Name", "N", "Name of ifc annotation", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Type", "T", "Type of ifc annotation", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Description", "D", "Design control: Description", GH_ParamAccess.item);
            index = pManager.AddGenericParameter(IFCPropertyGoo.Name, IFCPropertyGoo.NickName, GH_ParamDescription.property, GH_ParamAccess.list);
            // Type and the property list may be left unconnected; Name and Description must both
            // be read for anything to be built.
            pManager[1].Optional = pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddGeometryParameter("Output","O","Output", GH_ParamAccess.item);
        } 
        protected override void SolveInstance(IGH_DataAccess da)
        {
            try
            {
                base.SolveInstance(da);
                string name = "", desc = "", type = "";
                if (da.GetData(0, ref name))
                {
                    // The return value is ignored, so a missing Type leaves an empty string, which
                    // is then used as the type name to look up or create.
                    da.GetData(1, ref type);
                    if (da.GetData(2, ref desc))
                    {
                        List<int> ids = new List<int>();
                        IfcAnnotation anno = new IfcAnnotation(belvaFenPriority.Instance.Database) { Guid = getGuid(""), Name = name, ObjectType = Result.IFCLAYOUT };
                        IfcTypeObject to = null;
                        belvaFenPriority.Instance.Database.Project.AddDeclared(anno);
                        // Scans each declared definition in the context for a type object whose
                        // Name matches Type and whose Description is the layout type, both
                        // compared ignoring case. The loop does not stop at a hit, so the last
                        // match wins. A found type is reused, so sheets with the same type name
                        // share one type object.
                        foreach (IfcRelDeclares declares in belvaFenPriority.Instance.Database.Context.mDeclares)
                            foreach (IfcDefinitionSelect defSel in declares.RelatedDefinitions)
                            {
                                IfcTypeObject tt = defSel as IfcTypeObject;
                                if ((tt != null) && (string.Compare(tt.Name, type, true) == 0) && (string.Compare(tt.Description, Result.IFCLAYOUT, true) == 0))
                                    to = tt;
                            }
                        // The new type object is declared on the context, so a later sheet with
                        // the same Type finds it in the scan above.
                        if (to == null)
                        {
                            to = new IfcTypeObject(belvaFenPriority.Instance.Database) { Name = type, Description = Result.IFCLAYOUT, ApplicableOccurrence = Result.IFCLAYOUT + ".SHEET" };
                            belvaFenPriority.Instance.Database.Context.AddDeclared(to);
                        }
                        // An empty description adds no property set; otherwise the set and its
                        // single description value both have their step ids recorded.
                        if (!string.IsNullOrEmpty(desc))
                        {
                            IfcPropertySet id = new IfcPropertySet(belvaFenPriority.Instance.Database, Result.PsetShared);
                            ids.Add(id.StepId);
                            IfcPropertySingleValue desc2 = new IfcPropertySingleValue(belvaFenPriority.Instance.Database, Result.IFCDESCRIPTION, new IfcLabel(desc));
                            ids.Add(desc2.StepId);
                            id.AddProperty(desc2);
                            id.RelateObjectDefinition(anno);
                        }
                        ids.Add(anno.StepId);
                        anno.setRelatingType(to);
                        List<GH_RvtParameter> props = new List<GH_RvtParameter>();
                        // Extra properties are optional and go into their own set under the
                        // ArchiCAD set name, related to the sheet.
                        if (da.GetDataList(3, props))
                            new IfcPropertySet(Result.ArchiCADPset, props.ConvertAll<IfcProperty>((x) => x.Value as IfcProperty), ids).RelateObjectDefinition(anno);
                        GH_IFCProduct gh_anno = new GH_IFCProduct(anno);
                        setData(belvaFenPriority.Instance.Database, ids);
                        da.SetData(0, gh_anno);
                    }
                }
            }
            catch (Exception e)
            { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ggCreateViewPort has encountered the following error " + e.Message + e.StackTrace); }
        }
        public override Guid ComponentGuid { get { return new Guid("fbc3be45-98db-47cc-98fb-1ef91f144898"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgd; } }
       }
}
