/*
 * Creates an IfcOpeningElement inside an IfcBuilding from a representation item, with identity
 * fields taken from optional element parameters, and outputs it as a GH_IFCElement. Nothing
 * happens unless input 2 yields a GH_IFCBuilding and input 0 yields a representation item. No
 * placement is given to the opening, and a remark saying so is raised each time an opening is
 * created.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCOpening : ggCreateIFCElementGeneric
    {
        public ggCreateIFCOpening() : base(ZenviNia.Properties.Resources.NamePrefix + "CreateIFCOpening", "Opening","Create IFC Opening",ZenviNia.Properties.Resources.ShortCode, ZenviNia.Properties.Resources.SubCategoryPrefix + "Element") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation", "R", "Representation", GH_ParamAccess.item);
            int oInt = pManager.AddGenericParameter("IfcElementParams", "EP", "IfcElementParams to assign to element", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Opening", "Opening", "Opening", GH_ParamAccess.item);
            // Only the element parameters are optional; the representation and the building are
            // required.
            pManager[oInt].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Opening", "Opening", "Opening", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            GH_IFCBuilding building = null;
            // All of the work depends on input 2 giving a GH_IFCBuilding; otherwise the solve ends
            // with no output and no message.
            if (DA.GetData<GH_IFCBuilding>(2, ref building))
            {
                GH_IFCElemParams ep = new GH_IFCElemParams();
                // With no parameters connected, the default GH_IFCElemParams is used and given a
                // fresh Guid from getGuid("").
                if (!DA.GetData<GH_IFCElemParams>(1, ref ep))
                    ep.Value.Guid = getGuid("");
                // An empty or null ObjectType is replaced by "Custom Object" before it is copied
                // onto the opening.
                if (string.IsNullOrEmpty(ep.Value.ObjectType))
                    ep.Value.ObjectType = "Custom Object";

                GH_IFCRepresentationItem ric = null;
                if (DA.GetData<GH_IFCRepresentationItem>(0, ref ric))
                {
                    List<int> lstItems = new List<int>();
                    // CreateFromItem fills lstItems while building the shape; the opening's StepId
                    // is appended after the opening is constructed.
                    IfcProductDefinitionShape pds = IfcProductDefinitionShape.CreateFromItem((IfcRepresentationItem)ric.Value, lstItems);
                    // The object initializer runs after the constructor, so PredefinedType ends as
                    // USERDEFINED, overriding the NOTDEFINED passed in; no placement argument is
                    // given.
                    IfcOpeningElement opening = new IfcOpeningElement((IfcBuilding)building.Value, pds, IfcOpeningElementTypeEnum.NOTDEFINED)
                    { GlobalId = ep.Value.GlobalId, Name = ep.Value.Name, Description = ep.Value.Description, PredefinedType = IfcOpeningElementTypeEnum.USERDEFINED, ObjectType = ep.Value.ObjectType, Tag = ep.Value.Tag };
                    lstItems.Add(opening.StepId);
                    // The opening is wrapped as a GH_IFCElement rather than a
                    // GH_IFCBuildingElement.
                    GH_IFCElement element = new GH_IFCElement(opening);
                    setData(belvaFenPriority.Instance.Database, lstItems);
                    DA.SetData(0, element);
                    base.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Placement disabled due to IfcBuilding not currently supported in 'this' viewer of choice");
                }
            }
        }

        public override System.Guid ComponentGuid { get { return new System.Guid("F39CCAA9-24A5-4E79-A388-62DC3F63E218"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.Opening;
            }
        }
    }
}
