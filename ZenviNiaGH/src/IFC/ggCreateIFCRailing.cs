/*
 * Grasshopper component that builds an IfcRailing from a representation item, an optional name and
 * an optional predefined type index, inside a required spatial structure element. SolveInstance
 * reads the inputs by the indices that RegisterInputParams assigns. It creates the railing
 * relative to the container's placement and passes the ids of the new entities to setData. It then
 * adds the wrapped railing to the container before outputting it.
 */
using System;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCRailing : ggCreateIFCElementGeneric
    {
        /// <summary>
        /// Names offered on the PredefinedType input. A chosen index is mapped onto
        /// IfcRailingTypeEnum through the member name.
        /// </summary>
        public enum RailingTypeEnum
        {
            HANDRAIL,
            GUARDRAIL,
            BALUSTRADE,
            USERDEFINED,
            NOTDEFINED
        };
        public ggCreateIFCRailing()
            : base("Create IfcRailing", "IfcRailing", "Creates an IfcRailing", ggGHAttributes.IFCSUBCATEGORY, "Generic") { }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGeometryParameter("Representation", "Representation", "Representation (3D Profile)", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Name", "Name", "Name of element", GH_ParamAccess.item);
            pManager[index].Optional = true;
            index = pManager.AddGeometryParameter("Location", "Location", "Spatial structure element that contains the element", GH_ParamAccess.item);
            // Location is required. Without it, SolveInstance shows a warning and stops.
            pManager[index].Optional = false;
            // The PredefinedType input uses ParamIfcRailingType, which is given the enum names as
            // named values.
            ParamIfcRailingType x = new ParamIfcRailingType();
            ggGHBasic.AddNamedValues(x, Enum.GetNames(typeof(RailingTypeEnum)));
            index = pManager.AddParameter(x, "PredefinedType", "PredefinedType", "PredefinedType", GH_ParamAccess.item);
            pManager[index].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Railing", "Railing", "IfcRailing created", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationItem r = null;
            if (!DA.GetData(0, ref r))
                return;
            // The name falls back to the empty string when input 1 has no data.
            GH_String name = new GH_String("");
            DA.GetData(1, ref name);
            GH_IFCSpatialStructureElement l = null;
            if (!DA.GetData(2, ref l))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Location needs a spatial structure element");
                return;
            }
            IfcRailingTypeEnum pt = IfcRailingTypeEnum.NOTDEFINED;
            RailingTypeEnum prt = RailingTypeEnum.NOTDEFINED;
            int prti = 0;
            // Only a supplied value is converted, so with no input pt stays NOTDEFINED. For
            // example, 1 casts to GUARDRAIL and is parsed into the IfcRailingTypeEnum member of
            // that name.
            if (DA.GetData(3, ref prti))
            {
                try
                {
                    prt = (RailingTypeEnum)prti;
                    Enum.TryParse(prt.ToString(), out pt);
                }
                catch (Exception) { }
            }
            List<int> entities = new List<int>();
            IfcProduct loc = l.Value as IfcProduct;
            // No own placement is made when the container's placement is in the XY plane within
            // tolerance. Otherwise the railing gets a local placement at the origin.
            IfcObjectPlacement placement = (loc.ObjectPlacement.IsXYPlane(loc.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0))));
            // The Guid always comes from getGuid with an empty argument, because this component
            // has no input for it.
            IfcRailing railing = new IfcRailing(loc, placement, IfcProductDefinitionShape.CreateFromItem(r.Value as IfcRepresentationItem, entities)) { Guid = getGuid(""), Name = name.Value, PredefinedType = pt };
            entities.Add(railing.StepId);
            GH_IFCBuildingElement cp = new GH_IFCBuildingElement(railing);
            setData(belvaFenPriority.Instance.Database, entities);
            // Registers the wrapped railing with its containing spatial element. This happens
            // after the ids have been handed to setData.
            l.AddElement(cp);

            DA.SetData(0, cp);
        }

        public override Guid ComponentGuid { get { return new Guid("5338d49d-cd80-4d97-8006-3fdbd3e2f8c9"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.RailingType; } }
    }
}
