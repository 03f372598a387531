/*
 * A Grasshopper component that takes one IFC element type and spreads its data over eight outputs:
 * identity strings, materials, predefined type, property sets and owner history. The material
 * output takes the first source that yields anything. That is the direct material list, then the
 * profile of the material profile set, then the layers of the material layer set. If none of the
 * three exists, the output gets nothing. Property sets and owner history are also written only
 * when present, so outputs that are not set stay empty for that solution.
 */
using Eto.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ZenviNia.GH.IFC
{
    public class prireVikElementType : prireVikImportComponent
    {
        /// <summary>
        /// The name, category and description come from GH_ggHIFC constants, and the description
        /// joins the two exposure strings around the method and collection names. Hidden = true
        /// turns off viewport preview for the component.
        /// </summary>
        public prireVikElementType()
          : base(GH_ggHIFC.main + "Element Type", "ElementType", "Gets useful data of an IFC Element Type", GH_ggHIFC.subject, GH_ggHIFC.exposure1 + ": File.AddElementType() " + GH_ggHIFC.exposure2 + ": theFile.IfcElementTypes") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
		/// <summary>
		/// A generic parameter accepts any goo; SolveInstance does the real type filtering through
		/// GetData and the later cast.
		/// </summary>
		protected override void RegisterInputParams(GH_InputParamManager pManager) { pManager.AddGenericParameter("ElementType", "EType", "ElementType", GH_ParamAccess.item); }
        /// <summary>
        /// Output order here fixes the indices 0 to 7 that SolveInstance writes to, so adding or
        /// reordering outputs means renumbering every SetData call.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddTextParameter("GlobalID", "GlobalID", "GlobalID", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "IFC Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "Tag", "Tag", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "Material", "IFC Material", GH_ParamAccess.list);
            pManager.AddTextParameter("PredefinedType", "Tag", "PredefinedType", GH_ParamAccess.item);
            pManager.AddGenericParameter("PropertySet", "PropertySet", "IFC PropertySet", GH_ParamAccess.list);
            pManager.AddTextParameter("OwnerHistory", "OwnerHistory", "OwnerHistory", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            base.SolveInstance(DA);
            GH_IFCElementType ghType = null;
            // GetData returns false when nothing is connected or the value cannot become a
            // GH_IFCElementType, and then every output stays empty.
            if (!DA.GetData(0, ref ghType))
                return;
            IfcElementType product = ghType.Value as IfcElementType;
            if (product == null)
                return;
            DA.SetData(0, new GH_String(product.GlobalId));
            DA.SetData(1, new GH_String(product.Name));
            DA.SetData(2, new GH_String(product.Description));
            DA.SetData(3, new GH_String(product.Tag));
            // Example: a type with no direct materials but a layer set of three layers falls
            // through both checks and sends three GH_IFCMaterialLayer items to output 4.
            var materials = product.Materials();
            if (materials.Count > 0)
                DA.SetDataList(4, materials.ConvertAll(x => new GH_IFCEntity(x)));
            else
            {
                var ms = product.getMaterialProfileSet();
                if(ms != null)
                {
                    List<GH_IFCMaterialProfile> goos = new List<GH_IFCMaterialProfile>();
                    // The single profile is wrapped in a one-item list because output 4 uses list
                    // access.
                    goos.Add(new GH_IFCMaterialProfile(ms.MaterialProfile()));
                    DA.SetDataList(4, goos);
                }
                else
                {
                    IfcMaterialLayerSet mls = product.MaterialLayerSet();
                    if (mls != null)
                        DA.SetDataList(4, mls.MaterialLayers.ToList().ConvertAll(x => new GH_IFCMaterialLayer(x)));
                }
            }
            // The raw return value is set on a text output, which leaves its conversion to text to
            // Grasshopper.
            DA.SetData(5, product.GetPredefinedType(false));
            var goos2 = product.Extract<IfcPropertySetDefinition>();
            if (goos2.Count > 0)
                DA.SetDataList(6, goos2.ConvertAll(x => GH_IFCPropertySetDefinition.translate(x)));
            IfcOwnerHistory oh = product.OwnerHistory;
            if (oh != null)
                DA.SetData(7, new GH_IFCEntity(oh));
        }
		/// <summary>
		/// The GUID must stay fixed so that saved definitions still find this component.
		/// </summary>
		public override Guid ComponentGuid { get { return new Guid("F07FFAF3-3D72-46c0-B9FF-E46B36E7CC5E"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources._12_GetIfcTypeProduct; } }
    }
}
