/*
 * Grasshopper component that creates an IfcRoof from a representation item and a containing
 * product, with optional element parameters, roof type object and material. Inputs are read by the
 * indices set in RegisterInputParams. The roof is placed relative to the containing product and
 * linked to the material and the type. Its id and the ids of its shape are handed to setData
 * before the wrapped roof is output.
 */
using System;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCRoof : ggCreateIFCElementGeneric
    {
        public ggCreateIFCRoof()
            : base("Create IfcRoof", "IfcRoof", "Creates an IfcRoof", ggGHAttributes.IFCSUBCATEGORY, "Generic") { }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGeometryParameter("Representation", "Representation", "Representation (3D Profile)", GH_ParamAccess.item);
            index = pManager.AddGenericParameter("ElemParams", "ElemParams", "Element Parameters such as Name or Guid", GH_ParamAccess.item);
            pManager[index].Optional = true;
            index = pManager.AddGeometryParameter("Location", "Location", "Location of Element (Point or Plane)", GH_ParamAccess.item);
            // Marked optional, yet SolveInstance produces no output without it.
            pManager[index].Optional = true;
            // Takes a roof type object rather than an enum index.
            index = pManager.AddGenericParameter("ElementType", "ElemType", "Identifier for Type of Element", GH_ParamAccess.item);
            pManager[index].Optional = true;
            index = pManager.AddGenericParameter("Material", "Material", "Material of Element", GH_ParamAccess.item);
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
            // The geometry (input 0) and the containing product (input 2) are both required or
            // nothing is output.
            if (!DA.GetData(0, ref r))
                return;
            GH_IFCElemParams p = new GH_IFCElemParams();
            // Without ElemParams, only a Guid from getGuid is filled in, and the other element
            // fields keep their defaults.
            if (!DA.GetData(1, ref p))
                p.Value.mGuid = getGuid("");
            // Unlike the spatial-structure variants, the container here is read as a
            // GH_IFCProduct.
            GH_IFCProduct l = null;
            if (!DA.GetData(2, ref l))
                return;
            GH_IFCRoofType t = null;
            IfcRoofType type = null;
            // A supplied value that is not an IfcRoofType leaves type null through the as-cast,
            // the same as having no input.
            if (DA.GetData(3, ref t))
                type = t.Value as IfcRoofType;
            GH_IFCMaterial m = null;
            IfcMaterial mat = null;
            // Only a value that is an IfcMaterial is taken. Any other material value gives null.
            if (DA.GetData(4, ref m))
                mat = m.Value as IfcMaterial;

            List<int> entities = new List<int>();
            IfcProduct loc = l.Value as IfcProduct;
            // The roof gets no own placement when the container's placement is in the XY plane
            // within tolerance. Otherwise it gets a local placement at the origin.
            IfcObjectPlacement placement = (loc.ObjectPlacement.IsXYPlane(loc.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0))));
            IfcRoof roof = new IfcRoof(loc, placement, IfcProductDefinitionShape.CreateFromItem(r.Value as IfcRepresentationItem, entities)) { Guid = p.Value.mGuid, Name = p.Value.mName, Description = p.Value.mDescription, ObjectType = p.Value.mObjectType, Tag = p.Value.mTag };
            // Material and type are attached after construction. Either may be null when it was
            // not supplied.
            roof.SetMaterial(mat);
            roof.setRelatingType(type);
            // The roof's id is added to the ids from CreateFromItem, and setData then receives the
            // whole list.
            entities.Add(roof.StepId);
            GH_IFCBuildingElement cp = new GH_IFCBuildingElement(roof);
            setData(belvaFenPriority.Instance.Database, entities);

            DA.SetData(0, cp);
        }

        public override Guid ComponentGuid { get { return new Guid("6966F598-BB83-4F5E-9C73-681F19F5A658"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.ggRoof; } }
    }
}
