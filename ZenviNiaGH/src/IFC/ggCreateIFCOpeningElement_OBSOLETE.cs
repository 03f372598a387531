/*
 * Grasshopper component that cuts an opening into an existing IFC element. It takes the element, a
 * representation item for the cut shape, optional entity parameters and an integer type, and
 * outputs a new IfcOpeningElement wrapper. SolveInstance reads the inputs, fills a missing
 * GlobalId and maps the type index by name onto the IFC enum. It then warns if the shape's box
 * misses the element's, places the opening relative to the element where it can, and hands the
 * created step ids to setData. Each consumed element is recorded so ClearData can reset its Used
 * flag.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Component to create IFC openings in an element
    /// </summary>
    public class ggCreateIFCOpeningElement_OBSOLETE : ggCreateIFCElementGeneric
    {
        public ggCreateIFCOpeningElement_OBSOLETE() : base(ggLibraryGHInfo.LIBRARY_NAME, "IfcOpeningElement", "Add IFC Opening to an Element", ggLibraryGHInfo.TAB_NAME, ggLibraryGHInfo.PANEL_NAME_CONSTRUCTION)
        {
            // Hidden switches off this component's preview; with the hidden Exposure below it also
            // stays off the toolbar.
            Hidden = true;
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }      
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IFCElement", "E", "Element to open", GH_ParamAccess.item);
            pManager.AddGenericParameter("Param", "P", "IfcElement parameters", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Geometry", "G", "Geometry", GH_ParamAccess.item);            
            // The enum's member names feed both the description and the named values on input 3,
            // so member order sets the integer mapping: 0 is OPENING, 1 RECESS, 2 USERDEFINED and
            // 3 NOTDEFINED. Reordering the members changes what stored integers mean.
            string[] names = Enum.GetNames(typeof(OpeningElementTypeEnum));
            pManager.AddIntegerParameter("Type", "T", "Type" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[3] as Param_Integer, names);
            // Only the parameters input is optional; without it SolveInstance falls back to a new
            // GH_IFCElemParams.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFCOpeningElement", "O", "IFCOpeningElement", GH_ParamAccess.item);
        }

        public enum OpeningElementTypeEnum
        {
            OPENING, RECESS, USERDEFINED, NOTDEFINED
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationItem rep = null;
            GH_IFCElement element = null;
            // Both the geometry (input 2) and the element (input 0) must be read successfully,
            // otherwise nothing is output.
            if(DA.GetData<GH_IFCRepresentationItem>(2, ref rep) && DA.GetData<GH_IFCElement>(0, ref element))
            {
                GH_IFCElemParams param = new GH_IFCElemParams();
                // A new GUID is assigned when no parameters arrive or their GlobalId is null or
                // empty, so the opening takes its GlobalId from param either way.
                if (!DA.GetData<GH_IFCElemParams>(1, ref param) || string.IsNullOrEmpty(param.Value.GlobalId))
                    param.Value.Guid = getGuid("");
                int typeInt = 0;
                IfcOpeningElementTypeEnum openEnum = IfcOpeningElementTypeEnum.OPENING;
                OpeningElementTypeEnum userEnum = OpeningElementTypeEnum.OPENING;
                // The type is converted by name: 1 becomes RECESS, and that string is parsed into
                // the IFC enum. If input 3 yields nothing, both values stay OPENING.
                if (DA.GetData<int>(3, ref typeInt))
                    try
                    {
                    userEnum = (OpeningElementTypeEnum)typeInt;
                    Enum.TryParse<IfcOpeningElementTypeEnum>(userEnum.ToString(), out openEnum);
                    }
                    catch (Exception)
                    { }
                List<int> ids = new List<int>();
                // Only under IFC2x3 is an empty ObjectType filled with the type name, e.g.
                // "OPENING" with the default input.
                if (belvaFenPriority.Instance.Database.mRelease == ReleaseVersion.IFC2x3 && string.IsNullOrEmpty(param.Value.mObjectType))
                    param.Value.mObjectType = openEnum.ToString();

                IfcRepresentationItem rib = rep.Value as IfcRepresentationItem;
                IfcElement ifcElement = element.Value as IfcElement;                    
                // Recorded so ClearData can reset Used on every element this component
                // consumed.
                usedElements.Add(element);
                // The intersection of the two boxes is invalid when they do not overlap. The
                // warning names both step ids, but the opening is still created.
                Rhino.Geometry.BoundingBox bbRep = rib.GetBoundingBox(false);
                Rhino.Geometry.BoundingBox bbElem = ifcElement.GetBoundingBox(false);
                Rhino.Geometry.BoundingBox bb = Rhino.Geometry.BoundingBox.Intersection(bbRep, bbElem);
                if(!bb.IsValid)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Representation does not intersect element: #" + ifcElement.StepId + ", #" + rib.StepId);
                }

                IfcLocalPlacement placement = null;
                // If the element has a local placement lying on the XY plane within the database
                // tolerance, the opening is placed relative to it. Otherwise it gets a placement
                // built only from the factory's XY plane placement.
                if (ifcElement.ObjectPlacement is IfcLocalPlacement elemPlacement && elemPlacement.IsXYPlane(ifcElement.Database.Tolerance))
                    placement = new IfcLocalPlacement(elemPlacement, ifcElement.Database.Factory.XYPlanePlacement);
                else
                    placement = new IfcLocalPlacement(ifcElement.Database.Factory.XYPlanePlacement);
                // CreateFromItem receives ids before the opening exists, so the list fills in
                // creation order and the opening's own StepId is appended last, before setData
                // gets it.
                IfcOpeningElement op = new IfcOpeningElement(ifcElement, placement, IfcProductDefinitionShape.CreateFromItem(rib, ids)) { GlobalId = param.Value.GlobalId, Name = param.Value.mName, Description = param.Value.mDescription, ObjectType = param.Value.mObjectType, Tag = param.Value.mTag };
                ids.Add(op.StepId);
                GH_IFCOpeningElement open = new GH_IFCOpeningElement(op);
                setData(belvaFenPriority.Instance.Database, ids);
                DA.SetData(0, open);
            }
        }
        /// <summary>
        /// Resets Used on every element used since the last solve, then forgets them.
        /// </summary>
        public override void ClearData()
        {            
            base.ClearData();
            for (int i = 0; i < usedElements.Count; i++)
                usedElements[i].Used = false;
            usedElements.Clear();
        }
        List<GH_IFCElement> usedElements = new List<GH_IFCElement>();

        public override Guid ComponentGuid { get { return new Guid("3FA2D831-F533-4802-9137-F6CB04E139B9"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.north; } }
    }
}
