/*
 * Records that a list of elements is referenced by a spatial element, producing an IFC
 * referenced-in-spatial-structure relation. The spatial element is read first, then the element
 * list as spatial reference selects. The relation is output and handed to setData directly, not as
 * a list of collected step ids. Missing inputs stop the solve with no output and no message, and
 * exceptions are shown as runtime errors.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using System.Windows.Forms;

namespace ZenviNia.GH.IFC
{
    public class prireVikReferencedInSpatialStructure : ggGHComp
    {
        public prireVikReferencedInSpatialStructure() : base(ggMeta.Category + DiscplineSubCategoryEnum.Spatial, "IFCStrucRefe", "Containment in Spatial Structure", ggMeta.Tab, ggMeta.SubCategory + AmbitSubCategoryEnum.RelateStructure) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Spatial Structure", "SS", "Spatial structure element referencing the elements", GH_ParamAccess.item);
            pManager.AddGenericParameter("Elements", "E", "Elements referenced in the spatial structure", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcRelReferencedInSpatialStructure", "Relation", "IfcRelReferencedInSpatialStructure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_IFCSpatialElement hp = null;
                // Without a spatial element the body is skipped, leaving the output empty.
                if (DA.GetData(0, ref hp))
                {
                    List<IGH_IFCSpatialReferenceSelect> items = new List<IGH_IFCSpatialReferenceSelect>();
                    // An element list that cannot be read ends the solve before any relation is
                    // created.
                    if (!DA.GetDataList(1, items)) { return; }
                   // A value that is not an IfcSpatialElement reaches the constructor as null.
                   IfcRelReferencedInSpatialStructure rel = new IfcRelReferencedInSpatialStructure(hp.Value as IfcSpatialElement);
                    // Each input is converted through its spatial reference form, so every item
                    // must be a spatial reference select; a null item throws and is reported as an error.
                    rel.RelatedElements.AddRange(items.ConvertAll((x) => x.IfcSpatialReferenceSelect));
                    DA.SetData(0, new GH_IFCEntity(rel)); setData(rel);
                }
            }
            catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ERROR \n" + e.Message + e.StackTrace); }
        }
        /// <summary>
        /// Grasshopper identifies this component type by its GUID in saved definitions, so it must
        /// stay fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("44389763-ed61-45fc-871b-9f881441a239"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.Icon_IFC; } }
    }
}
