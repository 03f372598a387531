/*
 * Lists the spatial structures that reference one IfcSpatialReferenceSelect, whether that select
 * is an IfcGroup or an IfcProduct. The input is read through the IGH_IFCSpatialReferenceSelect
 * interface and the underlying select is taken from it. Each referencing relation is then turned
 * into a spatial-element wrapper.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;

namespace ZenviNia.GH.IFC
{
    public class prireVikSpatialReferenceSelect : prireVikImportComponent
    {
        public prireVikSpatialReferenceSelect() : base("prireVikSpatialReferenceSelect", "prireVikSpatialRefSelect", "Select Class IfcSpatialReferenceSelect with 1 Ref", LocalisationResources.Category_SIG, LocalisationResources.Subcategory_Instance) 
        {            Hidden = true;        }

        public override GH_Exposure Exposure     {            get            {                return GH_Exposure.tertiary;            }        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcSpatialReferenceSelect", "ID", "IfcSpatialReferenceSelect", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcSpatialElement", "IfcSpatialElement", "IfcSpatialElement", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            IGH_IFCSpatialReferenceSelect rel = null;
            // Without input the solve ends before anything is written.
            if (!DA.GetData(0, ref rel))
                return;

            ZenviNia.Ifc.IfcSpatialReferenceSelect ss = rel.IfcSpatialReferenceSelect;
            // Groups and products each expose ReferencedInStructures, and a select that is neither
            // gives null through the as-cast and ?. chain. Otherwise each relation's
            // RelatingStructure is converted by FromSpatialElement, giving one output item per
            // relation.
            if(ss != null)
                DA.SetDataList(0, (ss is ZenviNia.Ifc.IfcGroup g ? g.ReferencedInStructures : (ss as ZenviNia.Ifc.IfcProduct)?.ReferencedInStructures)?.Select(a => GH_IFCSpatialElement.FromSpatialElement(a.RelatingStructure)));
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("DA791873-BBB7-471E-A1B9-89F7E93674D6"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vfs; }
        }
    }
}
