/*
 * A Grasshopper component that lists the objects an IFC type object is assigned to. It follows the
 * type object's Types relationship and wraps each related object with GH_IFCObject.Convert. It
 * stops without output when the input is missing, is not an IfcTypeObject, or has no Types
 * relationship.
 */
using Eto.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System;
using System.Linq;
using System.Windows.Forms;


namespace ZenviNia.GH.IFC
{
    public class prireVikObjectTypeOf : prireVikImportComponent
    {
        public prireVikObjectTypeOf()
          : base(GH_ggHIFC.main + "Object Type Of", "ObjectTypeOf", "Gets useful data of an IFC Object Type Of", GH_ggHIFC.subject, GH_ggHIFC.exposure1 + ": File.AddObjectTypeOf() " + GH_ggHIFC.exposure2 + ": file.IfcObjectTypeOfss") {  Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        /// <summary>
        /// The generic input accepts any goo; GetData into GH_IFCTypeObject and the cast below
        /// decide what is used.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager) { pManager.AddGenericParameter("TypeObject", "TypeObject", "TypeObject", GH_ParamAccess.item); }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("RelatedObject", "RelatedObject", "IFCRelatedObject", GH_ParamAccess.list); }
        protected override void SolveInstance(IGH_DataAccess DA) {
            base.SolveInstance(DA);
            GH_IFCTypeObject ghType = null;
            if (!DA.GetData(0, ref ghType))
                return;
            IfcTypeObject typeObject = ghType.Value as IfcTypeObject;
            if (typeObject == null)
                return;
            // A null relationship means the type is assigned to nothing, and the output stays
            // unset rather than getting an empty list.
            if (typeObject.Types == null)
                return;
            // The order of RelatedObjects is kept, one converted item per related object.
            var goos = typeObject.Types.RelatedObjects.ConvertAll(x => GH_IFCObject.Convert(x)).ToList();
            DA.SetDataList(0, goos);
        }
        /// <summary>
        /// Fixed GUID that saved definitions use to find this component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("b774f628-f29d-4b46-bfcb-3bc093ce8bcd"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources._12_GetIfcTypeProduct; } }
    }
}
