/*
 * Wraps a list of styled items in a styled representation and ties it to a material as an IFC
 * material definition representation. The material and a non-empty styled item list are both
 * required, while name and description are optional labels. The step ids of both new entities are
 * collected and handed to setData with the shared database, and any exception is reported as a
 * runtime error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCMaterialDefinitionRepresentation : ggGHComp
    {
        public ggCreateIFCMaterialDefinitionRepresentation() : base(ggMeta.Category + DiscplineSubCategoryEnum.Geometry, "MatRepr", "Material Representation", ggMeta.Tab, ggMeta.SubCategory + AmbitSubCategoryEnum.RelateDefine) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Optional Name", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "D", "Optional Description", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Material", "M", "Material", GH_ParamAccess.item);
            pManager.AddGenericParameter("Styled Items", "SI", "Styled items representing the material", GH_ParamAccess.list);
            // Only name and description are optional; the material and the styled items must be
            // connected.
            pManager[0].Optional = pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Material Representation", "MR", "Material Representation", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                string name = "", description = "";
                GH_IFCMaterial material = null; List<GH_IFCStyledItem> src = new List<GH_IFCStyledItem>();
                base.SolveInstance(DA);
                DA.GetData(0, ref name);
                DA.GetData(1, ref description);
                // If either the material or the item list cannot be read, the solve ends with no
                // output.
                if (!DA.GetData(2, ref material)) { return; } if (!DA.GetDataList(3, src)) { return; }
                // The filter removes only null goo. A goo whose value is not an IfcStyledItem
                // still adds a null entry, which the count check below includes.
                List<IfcStyledItem> items = src.Where((GH_IFCStyledItem m) => m != null).Select((GH_IFCStyledItem m) => m.Value as IfcStyledItem).ToList();
                // Nothing is built when every styled item goo was null.
                if (items.Count <= 0)
                    return;
                List<int> joinWith = new List<int>();
                IfcStyledRepresentation rep = new IfcStyledRepresentation(items);
                // Both new step ids, representation first, are gathered for setData.
                joinWith.Add(rep.StepId);
                // A material value that is not an IfcMaterial is passed to the constructor as
                // null.
                IfcMaterialDefinitionRepresentation matRep = new IfcMaterialDefinitionRepresentation(rep, (material != null ? material.Value : null) as IfcMaterial) { Name = name, Description = description };
                joinWith.Add(matRep.StepId);
                DA.SetData(0, new GH_IFCEntity(matRep));
                setData(belvaFenPriority.Instance.Database, joinWith);
            }
            catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ERROR \n" + e.Message + e.StackTrace); }
        }
        public override Guid ComponentGuid { get { return new Guid("fb2d703d-80b8-4922-8562-ee724e61ea38"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.Icon_IFC; } }
    }
}
