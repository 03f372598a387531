/*
 * Creates an IFC relation that associates one document reference with a list of object
 * definitions. SolveInstance reads the document first and then the objects. It builds the
 * relation, outputs it, and passes the relation's step id to setData with the shared database.
 * Missing inputs end the solve silently, while exceptions become runtime error messages.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikAssociateDocument : ggGHComp
    {
        public prireVikAssociateDocument() : base(ggMeta.Category + DiscplineSubCategoryEnum.Assignment, "DO.C", "Associates Document", ggMeta.Tab, ggMeta.SubCategory + AmbitSubCategoryEnum.RelateAssociates) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Document", "Document", "Document", GH_ParamAccess.item);
            pManager.AddGenericParameter("Objects", "Objects", "Objects", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcRelAssociatesDocument", "IfcRelAssociatesDocument", "IfcRelAssociatesDocument", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_IFCDocumentReference document = null;
                // When no document is read, the whole body is skipped, so the output stays empty
                // and no message is added.
                if (DA.GetData(0, ref document))
                {
                    List<GH_IFCObjectDefinition> objects = new List<GH_IFCObjectDefinition>();
                    if (!DA.GetDataList(1, objects)) { return; }
                    List<int> joinWith = new List<int>();
                    // A document value that is not an IfcDocumentReference reaches the constructor
                    // as null.
                    IfcRelAssociatesDocument rel = new IfcRelAssociatesDocument(document.Value as IfcDocumentReference);
                    joinWith.Add(rel.StepId);
                    // A null goo in the list throws inside ConvertAll, and the catch reports it.
                    // Values that are not definition selects are added as null entries.
                    rel.RelatedObjects.AddRange(objects.ConvertAll((x) => x.Value as IfcDefinitionSelect));
                    DA.SetData(0, new GH_IFCEntity(rel));
                    setData(belvaFenPriority.Instance.Database, joinWith);
                }
            }
            catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ERROR \n" + e.Message + e.StackTrace); }
        }
        public override Guid ComponentGuid { get { return new Guid("02941373-49b0-4133-ae62-fd11262ba28d"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.Icon_IFC; } }
    }
}
