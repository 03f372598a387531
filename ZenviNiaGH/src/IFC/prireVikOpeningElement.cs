/*
 * A Grasshopper component that reads an IFC opening element. It outputs the opening's identity
 * strings, a type text, the building element the opening voids, and the elements filling it. The
 * type text is the predefined enum name unless that value is USERDEFINED, in which case
 * mObjectType is used instead. The host and filling outputs are written only when those
 * relationships exist, so an unconnected opening leaves them empty.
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
    public class prireVikOpeningElement : prireVikImportComponent
    {
        public prireVikOpeningElement()
          : base(GH_ggHIFC.main + "Opening Element", "OpeningElement", "Gets useful data of an IFC Opening Element", GH_ggHIFC.subject, GH_ggHIFC.exposure1 + ": File.AddOpeningElement() " + GH_ggHIFC.exposure2 + ": file.IfcOpeningElements") { Hidden = true; }
        /// <summary>
        /// Places the component in the fourth panel group of its subcategory.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager) { pManager.AddGeometryParameter("OpeningElement", "OpeningElement", "OpeningElement", GH_ParamAccess.item); }
        /// <summary>
        /// Outputs 4 and 5 share a name but differ in access: item for the voided host and list for
        /// the fillings.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddTextParameter("GlobalID", "GlobalID", "GlobalID", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "IFC OpeningElement Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            pManager.AddTextParameter("Type", "Type", "IFC OpeningElement Type", GH_ParamAccess.item);
            pManager.AddGeometryParameter("RelatedBuildingElement", "RelatedBuildingElement", "IFC OpeningElement RelatedBuildingElement", GH_ParamAccess.item);
            pManager.AddGeometryParameter("RelatedBuildingElement", "RelatedBuildingElement", "IFC OpeningElement RelatedBuildingElement", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA) {
            base.SolveInstance(DA);
            GH_IFCOpeningElement goo = null;
            if (!DA.GetData(0, ref goo))
                return;
            IfcOpeningElement product = goo.Value as IfcOpeningElement;
            if (product == null)
                return;
            DA.SetData(0, new GH_String(product.GlobalId));
            DA.SetData(1, new GH_String(product.Name));
            DA.SetData(2, new GH_String(product.Description));
            // Example: PredefinedType OPENING gives "OPENING", while USERDEFINED gives whatever
            // string mObjectType holds.
            DA.SetData(3, new GH_String(product.PredefinedType != IfcOpeningElementTypeEnum.USERDEFINED ? product.PredefinedType.ToString() : product.mObjectType));
            // mVoidsElement is the relationship linking the opening to its host; its
            // RelatingBuildingElement is the element that is cut.
            if(product.mVoidsElement != null)
                DA.SetData(4, GH_IFCElement.Convert(product.mVoidsElement.RelatingBuildingElement));
            // There is one filling relationship per filling element, such as a door or window.
            // Each RelatedBuildingElement is converted in order, so two fillings give a two-item
            // list.
            if (product.mHasFillings.Count > 0)
            {
                List<GH_IFCElement> goos = product.mHasFillings.Select(x => GH_IFCElement.Convert(x.RelatedBuildingElement)).ToList();
                DA.SetDataList(5, goos);
            }
        }
        /// <summary>
        /// Fixed GUID that saved definitions use to find this component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("42D6F9AF-943F-4CB2-B4DA-D55791F2C1FE"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources._14_GetIfcOpeningElement; } }
    }
}
