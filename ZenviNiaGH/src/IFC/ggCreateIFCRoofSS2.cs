/*
 * Grasshopper component that creates an IfcRoof with an optional name and an optional roof type
 * object, inside a spatial structure element. SolveInstance reads the inputs in registration order
 * and creates the roof relative to the container's placement. It links the type when one is given
 * and passes the new ids to setData. It then adds the wrapped roof to the container and outputs
 * it.
 */
using System;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCRoofSS2 : ggCreateIFCElementGeneric
    {
        public ggCreateIFCRoofSS2()
            : base("Create IfcRoof", "IfcRoof", "Creates an IfcRoof", ggGHAttributes.IFCSUBCATEGORY, "Generic") { }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGeometryParameter("Representation", "Representation", "Representation (3D Profile)", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Name", "Name", "Name of element", GH_ParamAccess.item);
            pManager[index].Optional = true;
            // Marked optional, yet SolveInstance stops without output when it has no data.
            index = pManager.AddGeometryParameter("Location", "Location", "Location of Element (Point or Plane)", GH_ParamAccess.item);
            pManager[index].Optional = true;
            // The type is given as an object, not as an enum index.
            index = pManager.AddGenericParameter("RoofType", "RoofType", "Identifier for Type of Element", GH_ParamAccess.item);
            pManager[index].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Roof", "Roof", "IfcRoof created", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationItem r = null;
            if (!DA.GetData(0, ref r))
                return;
            // A plain string is used here, and it stays empty when input 1 has no data.
            String name = "";
            DA.GetData(1, ref name);
            GH_IFCSpatialStructureElement l = null;
            if (!DA.GetData(2, ref l))
                return;
            // The type input is read only after the roof exists, because setRelatingType is called
            // on the roof.
            GH_IFCRoofType t = null;

            List<int> entities = new List<int>();
            IfcProduct loc = l.Value as IfcProduct;
            IfcObjectPlacement placement = (loc.ObjectPlacement.IsXYPlane(loc.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0))));
            IfcRoof roof = new IfcRoof(loc, placement, IfcProductDefinitionShape.CreateFromItem(r.Value as IfcRepresentationItem, entities)) { Guid = getGuid(""), Name = name };
            entities.Add(roof.StepId);
            // A supplied value that is not an IfcRoofType reaches setRelatingType as null.
            if(DA.GetData(3, ref t))
                roof.setRelatingType(t.Value as IfcRoofType);
            GH_IFCBuildingElement cp = new GH_IFCBuildingElement(roof);
            setData(belvaFenPriority.Instance.Database, entities);
            // Adds the wrapped roof to the containing spatial element once its ids have been
            // passed to setData.
            l.AddElement(cp);

            DA.SetData(0, cp);
        }

        public override Guid ComponentGuid { get { return new Guid("fbd7c8a8-463f-4c09-9046-62a91c870739"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.ggRoof; } }
    }
}
