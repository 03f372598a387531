/*
 * Builds an IfcFooting from a representation item, an optional name and an optional footing type,
 * places it inside a spatial element and outputs it as a GH_IFCBuildingElement. The type arrives
 * as an integer, which is cast to the local FootingTypeEnum and then matched by name to
 * IfcFootingTypeEnum. Placement follows the container's placement: none when it lies in the XY
 * plane, otherwise a new one at the origin. The collected step ids go to setData, and the footing
 * is also registered with the spatial element through AddElement.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCFooting : ggCreateIFCElementGeneric
    {
        /// <summary>
        /// SolveInstance casts the integer from the FootingType input straight to this enum, so
        /// member order fixes the meaning of each number, e.g. 3 is PILE_CAP and 6 is NOTDEFINED.
        /// </summary>
        public enum FootingTypeEnum { CAISSON_FOUNDATION, FOOTING_BEAM, PAD_FOOTING, PILE_CAP, STRIP_FOOTING, USERDEFINED, NOTDEFINED }
        public ggCreateIFCFooting() : base(ZenviNia.Properties.Resources.NamePrefix + "Footing", "Footing","Create IFC Footing",ZenviNia.Properties.Resources.ShortCode, ZenviNia.Properties.Resources.SubCategoryPrefix + "Element") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int mesh = pManager.AddGeometryParameter("Footing Representation", "R", "Representation for IfcFooting", GH_ParamAccess.item);
            int name = pManager.AddTextParameter("Footing Name", "FootingName", "Custom name of Footing", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Location", "L", "Spatial structure element containing the footing", GH_ParamAccess.item);
            ParamIfcFootingType mParamTyoe = new ParamIfcFootingType();
            // The input offers the enum's member names as its named values.
            ggGHBasic.AddNamedValues(mParamTyoe, Enum.GetNames(typeof(FootingTypeEnum)));
            pManager.AddParameter(mParamTyoe, "FootingType", "FootingType", "FootingType", GH_ParamAccess.item);
            // Makes the name and the footing type (the last input registered) optional; the
            // representation and the location stay required.
            pManager[name].Optional = pManager[pManager.ParamCount - 1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Footing", "Footing", "Footing", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationItem ric = null;
            if (!DA.GetData<GH_IFCRepresentationItem>(0, ref ric))
                return;
            GH_String strName = new GH_String("");
            // When no name is connected, strName keeps its empty default and the footing's Name is
            // empty.
            DA.GetData<GH_String>(1, ref strName);
            GH_IFCSpatialStructureElement spatial = null;
            if (!DA.GetData<GH_IFCSpatialStructureElement>(2, ref spatial))
                return;
            // Both type values start at NOTDEFINED, which is what the footing gets when input 3
            // holds nothing.
            IfcFootingTypeEnum eFooting = IfcFootingTypeEnum.NOTDEFINED;
            FootingTypeEnum eType = FootingTypeEnum.NOTDEFINED;
            int dataType = 0;
            if (DA.GetData(3, ref dataType))
            {
                try
                {
                    // The conversion goes through the member name: 2 casts to PAD_FOOTING, and the
                    // text "PAD_FOOTING" is parsed into IfcFootingTypeEnum. The two enums are
                    // therefore linked by names, not by numeric values; the result of TryParse is
                    // discarded.
                    eType = (FootingTypeEnum)dataType;
                    _ = Enum.TryParse(eType.ToString(), out eFooting);
                }
                catch (Exception) { }
            }
            List<int> lstItems = new List<int>();
            IfcProduct product = spatial.Value as IfcProduct;
            // The placement is omitted when the container's placement lies in the XY plane within
            // tolerance; otherwise a local placement at 0,0,0 is created.
            IfcObjectPlacement oph = product.ObjectPlacement.IsXYPlane(product.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0)));
            IfcFooting footing = new IfcFooting(product, oph, IfcProductDefinitionShape.CreateFromItem((IfcRepresentationItem)ric.Value, lstItems)) { Guid = getGuid(""), Name = strName.Value, PredefinedType = eFooting };
            // The footing's StepId is appended after the ids that CreateFromItem put into
            // lstItems.
            lstItems.Add(footing.StepId);
            GH_IFCBuildingElement element = new GH_IFCBuildingElement(footing);
            setData(belvaFenPriority.Instance.Database, lstItems);
            // Besides being output, the footing is added to the incoming spatial element.
            spatial.AddElement(element);
            DA.SetData(0, element);
        }

        public override Guid ComponentGuid { get { return new Guid("682ef665-7c98-4f39-92d8-a4af5d94f8c9"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.Footing;
            }
        }
    }
}
