/*
 * Grasshopper component that builds an IfcRoof with an optional name and a predefined type chosen
 * by index, inside a spatial structure element. SolveInstance reads inputs in the order
 * RegisterInputParams adds them. It maps the index onto IfcRoofTypeEnum by name and creates the
 * roof relative to the container's placement. It passes the new ids to setData and adds the
 * wrapped roof to the container before outputting it.
 */
using System;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCRoofSS : ggCreateIFCElementGeneric
    {
        /// <summary>
        /// Index order of the PredefinedType input. NOTDEFINED comes before USERDEFINED, so 13 is
        /// NOTDEFINED and 14 is USERDEFINED. The mapping to IfcRoofTypeEnum goes by name.
        /// </summary>
        public enum RoofTypeEnum
        {
            FLAT_ROOF,
            SHED_ROOF,
            GABLE_ROOF,
            HIP_ROOF,
            HIPPED_GABLE_ROOF,
            GAMBREL_ROOF,
            MANSARD_ROOF,
            BARREL_ROOF,
            RAINBOW_ROOF,
            BUTTERFLY_ROOF,
            PAVILION_ROOF,
            DOME_ROOF,
            FREEFORM,
            NOTDEFINED,
            USERDEFINED
        };
        public ggCreateIFCRoofSS()
            : base("Create IfcRoof", "IfcRoof", "Creates an IfcRoof", ggGHAttributes.IFCSUBCATEGORY, "Generic") { }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGeometryParameter("Representation", "Representation", "Representation (3D Profile)", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Name", "Name", "Name of element", GH_ParamAccess.item);
            pManager[index].Optional = true;
            index = pManager.AddGeometryParameter("Location", "Location", "Location of Element (Point or Plane)", GH_ParamAccess.item);
            // Marked optional, but SolveInstance returns without output when it has no data.
            pManager[index].Optional = true;
            // The PredefinedType input uses ParamIfcRoofType with the enum names as named values.
            ParamIfcRoofType x = new ParamIfcRoofType();
            ggGHBasic.AddNamedValues(x, Enum.GetNames(typeof(RoofTypeEnum)));
            index = pManager.AddParameter(x, "PredefinedType", "PredefinedType", "PredefinedType", GH_ParamAccess.item);
            pManager[index].Optional = true;
            ggGHBasic.AddNamedValues(x, Enum.GetNames(typeof(RoofTypeEnum)));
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
            // The name stays empty when input 1 has no data.
            GH_String name = new GH_String("");
            DA.GetData(1, ref name);
            GH_IFCSpatialStructureElement l = null;
            if (!DA.GetData(2, ref l))
                return;
            IfcRoofTypeEnum pt = IfcRoofTypeEnum.NOTDEFINED;
            RoofTypeEnum prt = RoofTypeEnum.NOTDEFINED;
            int prti = 0;
            // Only a supplied value is converted, and otherwise pt stays NOTDEFINED. For example,
            // 2 casts to GABLE_ROOF and is parsed into the IfcRoofTypeEnum member with that name.
            if (DA.GetData(3, ref prti))
            {
                try
                {
                    prt = (RoofTypeEnum)prti;
                    Enum.TryParse(prt.ToString(), out pt);
                }
                catch (Exception) { }
            }
            List<int> entities = new List<int>();
            IfcProduct loc = l.Value as IfcProduct;
            // No own placement is made when the container's placement is in the XY plane within
            // tolerance. Otherwise a local placement at the origin is used.
            IfcObjectPlacement placement = (loc.ObjectPlacement.IsXYPlane(loc.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0))));
            // The Guid always comes from getGuid with an empty argument, since there is no input
            // for it.
            IfcRoof roof = new IfcRoof(loc, placement, IfcProductDefinitionShape.CreateFromItem(r.Value as IfcRepresentationItem, entities)) { Guid = getGuid(""), Name = name.Value, PredefinedType = pt };
            entities.Add(roof.StepId);
            GH_IFCBuildingElement cp = new GH_IFCBuildingElement(roof);
            setData(belvaFenPriority.Instance.Database, entities);
            // Registers the wrapped roof with the containing spatial element after setData has
            // received the ids.
            l.AddElement(cp);

            DA.SetData(0, cp);
        }

        public override Guid ComponentGuid { get { return new Guid("04a02d60-c1f4-406b-96c8-366abfd6215f"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.ggRoof; } }
    }
}
