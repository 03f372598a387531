/*
 * Builds an IFC duct fitting occurrence from a representation item, a spatial parent and an
 * optional predefined type, and outputs it wrapped for Grasshopper. SolveInstance reads the body
 * item and the parent first, and stops with no output if either is missing. It then maps the
 * chosen enum index to the IFC enum by member name. The representation item is turned into a
 * product definition shape and the fitting is created under the parent. The step ids of everything
 * made in the solve go to setData along with the database.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCDuctFittingElement : ggGuidCompIFC
    {
        public ggCreateIFCDuctFittingElement() : base(belvaFenPriority.Instance.Database + ".UI.IFC.Product", "IfcDuctFitting", "Creates 'IfcDuctFitting' object.", ggRhinoIFC.CATEGORY_SCHEMA_PRODUCT, ggRhinoIFC.SUBCATEGORY_ELEMENT)
        {
            Hidden = true;
        }
        /// <summary>
        /// Predefined types offered in the PredefinedType input's value list. Their member names,
        /// not their numeric order, are what carry over to IfcDuctFittingTypeEnum.
        /// </summary>
        public enum DuctFittingTypeEnum { BEND, CONNECTOR, ENTRY, EXIT, JUNCTION, OBSTRUCTION, TRANSITION, USERDEFINED, NOTDEFINED };
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Body Representations", "R", "Body Representations", GH_ParamAccess.item);//0
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);//1
            pManager.AddGeometryParameter("Placement", "P", "Placement", GH_ParamAccess.item);
            ParamIfcDuctFittingType iPreDefinedType = new ParamIfcDuctFittingType();
            iPreDefinedType.AddNamedValues(Enum.GetNames(typeof(DuctFittingTypeEnum)));
            pManager.AddParameter(iPreDefinedType, "PredefinedType", "T", "PredefinedType", GH_ParamAccess.item);
            // Only Name and PredefinedType may be left unconnected. A missing body item or
            // placement makes SolveInstance return before anything is created.
            pManager[1].Optional = pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Duct Fitting", "E", "Duct Fitting", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationItem gh_types = null;
            if (!DA.GetData(0, ref gh_types))
                return;
            // Starts as an empty GH_String, so an unconnected Name gives the fitting an empty name
            // rather than a null one.
            GH_String name = new GH_String("");
            DA.GetData(1, ref name);
            GH_IFCSpatialStructureElement parent = null;
            // The input is registered as geometry labelled Placement, but it is read as the
            // spatial structure element that becomes the fitting's container.
            if (!DA.GetData(2, ref parent))
                return;
            IfcDuctFittingTypeEnum preDefinedType = IfcDuctFittingTypeEnum.NOTDEFINED;
            DuctFittingTypeEnum iprivateType = DuctFittingTypeEnum.NOTDEFINED;
            int i = 0;
            if (DA.GetData(3, ref i))
            {
                try
                {
                    // The value-list integer is cast to the local enum, and that member's name is
                    // parsed into the IFC enum. For example, 4 gives JUNCTION, which becomes
                    // IfcDuctFittingTypeEnum.JUNCTION.
                    iprivateType = (DuctFittingTypeEnum)i;
                    Enum.TryParse(iprivateType.ToString(), out preDefinedType);
                }
                catch (Exception)
                { }
            }

            // CreateFromItem fills this list with the step ids it creates. The fitting's own id is
            // added next, so setData receives every entity made in this solve.
            List<int> ids = new List<int>();
            // The parent and the representation item are unwrapped from their Grasshopper wrappers
            // by casting Value, so each must hold the matching IFC type.
            IfcDuctFitting new_element = new IfcDuctFitting((IfcSpatialStructureElement)parent.Value, null, IfcProductDefinitionShape.CreateFromItem((IfcRepresentationItem)gh_types.Value, ids), null)
            { Guid = getGuid(""), Name = name.Value, PredefinedType = preDefinedType };
            ids.Add(new_element.StepId);
            GH_IFCElement gh_element = new GH_IFCElement(new_element);
            setData(belvaFenPriority.Instance.Database, ids);
            DA.SetData(0, gh_element);
        }
        public override Guid ComponentGuid { get { return new Guid("{ec59c038-e8b6-4c57-9a85-65dc644fa33a}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.ggDIctFittingType; } }
    }
}
