/*
 * Grasshopper component that subtracts a shape from an existing IFC element and picks the IFC
 * entity by schema release. Before IFC4 it creates an IfcOpeningElement; from IFC4 on it creates
 * an IfcVoidingFeature carrying the chosen predefined type. SolveInstance reads the element,
 * shape, optional parameters and integer type, fills a missing GlobalId and builds a placement. It
 * then creates the subtraction, collects the new step ids for setData and outputs the wrapped
 * result. The second class, ggCreateIFCFills, links another element into such an opening through
 * an IfcRelFillsElement, and consumed elements are tracked so ClearData can reset their Used flag.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Component to create IFC voids in an element
    /// </summary>
    public class ggCreateIFCVoidingFeature_OBSOLETE : ggCreateIFCElementGeneric
    {
        public ggCreateIFCVoidingFeature_OBSOLETE() : base(ggLibraryGHInfo.LIBRARY_NAME, "IfcVoidingFeature", "Add IFC Voids to an Element", ggLibraryGHInfo.TAB_NAME, ggLibraryGHInfo.PANEL_NAME_CONSTRUCTION)
        {
            Hidden = true;
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }      
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IFCElement", "E", "Element to void", GH_ParamAccess.item);
            pManager.AddGenericParameter("Param", "P", "IfcElement parameters", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Geometry", "G", "Geometry", GH_ParamAccess.item);            
            // Input 3 maps integers to these names by position, from 0 CUTOUT through 7
            // NOTDEFINED, so the default of 7 selects NOTDEFINED. Reordering the members changes
            // what stored integers mean.
            string[] names = Enum.GetNames(typeof(VoidingFeatureTypeEnum));
            pManager.AddIntegerParameter("Type", "T", "Type" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 7);
            ggGHBasic.AddNamedValues(pManager[3] as Param_Integer, names);
            // Only the parameters input is optional; without it a fresh GH_IFCElemParams is used.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFCVoidingFeature/IFCOpeningElement", "V/O", "Voiding feature", GH_ParamAccess.item);
        }

        public enum VoidingFeatureTypeEnum
        {
            CUTOUT, NOTCH, HOLE, MITER, CHAMFER, EDGE, USERDEFINED, NOTDEFINED
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationItem rep = null;
            GH_IFCElement element = null;
            if(DA.GetData<GH_IFCRepresentationItem>(2, ref rep) && DA.GetData<GH_IFCElement>(0, ref element))
            {
                // The incoming element is recorded and its Used flag cleared here. The local
                // variable is later replaced by the output wrapper, so usedElements keeps the
                // input one.
                usedElements.Add(element);
                element.Used = false;
                GH_IFCElemParams param = new GH_IFCElemParams();
                // A missing parameters input or an empty GlobalId leads to a newly assigned GUID.
                if (!DA.GetData<GH_IFCElemParams>(1, ref param) || string.IsNullOrEmpty(param.Value.GlobalId))
                    param.Value.Guid = getGuid("");
                int typeInt = 0;
                IfcVoidingFeatureTypeEnum ifcEnum = IfcVoidingFeatureTypeEnum.NOTDEFINED;
                VoidingFeatureTypeEnum userEnum = VoidingFeatureTypeEnum.NOTDEFINED;
                // Type parsing goes through the member name, e.g. 2 gives HOLE, which is then
                // parsed into IfcVoidingFeatureTypeEnum. With no input both values stay
                // NOTDEFINED.
                if (DA.GetData<int>(3, ref typeInt))
                    try
                    {
                    userEnum = (VoidingFeatureTypeEnum)typeInt;
                    Enum.TryParse<IfcVoidingFeatureTypeEnum>(userEnum.ToString(), out ifcEnum);
                    }
                    catch (Exception)
                    { }
                List<int> ids = new List<int>();
                IfcFeatureElementSubtraction subtraction = null;
                IfcElement ifcElement = element.Value as IfcElement;
                IfcLocalPlacement placement = null;
                // A local placement on the XY plane within its database tolerance becomes the
                // parent. Otherwise the element builds a placement for the world XY plane, with
                // ids passed along.
                if (ifcElement.ObjectPlacement is IfcLocalPlacement elemPlacement && elemPlacement.IsXYPlane(elemPlacement.Database.Tolerance))
                    placement = new IfcLocalPlacement(elemPlacement, ifcElement.Database.Factory.XYPlanePlacement);
                else
                    placement = ifcElement.RelativePlacement(Rhino.Geometry.Plane.WorldXY, ids);
                // Releases ordered before IFC4 get an IfcOpeningElement, and an empty ObjectType
                // is filled from the type name, e.g. "NOTDEFINED" by default. On this branch the
                // type reaches the entity only through ObjectType.
                if (belvaFenPriority.Instance.Database.mRelease < ReleaseVersion.IFC4)
                {
                    if (string.IsNullOrEmpty(param.Value.mObjectType))
                        param.Value.mObjectType = ifcEnum.ToString();
                    IfcOpeningElement op = new IfcOpeningElement(element.Value as IfcElement, placement, IfcProductDefinitionShape.CreateFromItem(rep.Value as IfcRepresentationItem, ids)) { GlobalId = param.Value.GlobalId, Name = param.Value.mName, Description = param.Value.mDescription, ObjectType = param.Value.mObjectType, Tag = param.Value.mTag };
                    element = new GH_IFCOpeningElement(op);                        
                    subtraction = op;
                }
                else
                {
                    // From IFC4 on, the predefined type is set directly and ObjectType is passed
                    // as given.
                    subtraction = new IfcVoidingFeature(element.Value as IfcElement, placement, IfcProductDefinitionShape.CreateFromItem(rep.Value as IfcRepresentationItem, ids)) { PredefinedType = ifcEnum, GlobalId = param.Value.GlobalId, Name = param.Value.mName, Description = param.Value.mDescription, ObjectType = param.Value.mObjectType, Tag = param.Value.mTag };
                    element = new GH_IFCElement(subtraction);
                }
                // Whichever branch ran, the subtraction's StepId is appended after any ids added
                // while its shape and placement were created.
                ids.Add(subtraction.StepId);
                setData(belvaFenPriority.Instance.Database, ids);
                DA.SetData(0, element);
            }
        }
        /// <summary>
        /// Clears Used on every element consumed since the last solve, then empties the list so
        /// each solve starts fresh.
        /// </summary>
        public override void ClearData()
        {            
            base.ClearData();
            for (int i = 0; i < usedElements.Count; i++)
                usedElements[i].Used = false;
            usedElements.Clear();
        }
        List<GH_IFCElement> usedElements = new List<GH_IFCElement>();

        public override Guid ComponentGuid { get { return new Guid("06A3F2DF-DD53-480A-8C9C-FAC0C3487AFC"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.north; } }
    }
    /// <summary>
    /// Component for creating IfcRelFillsElement
    /// </summary>
    public class ggCreateIFCFills : ggGHComp
    {
        public ggCreateIFCFills() : base(ggLibraryGHInfo.LIBRARY_NAME, "IfcRelFillsElement", "Create void filling", ggLibraryGHInfo.TAB_NAME, ggLibraryGHInfo.PANEL_NAME_UTILITIES)
        { }

        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }      
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcOpeningElement/IfcVoidingFeature", "O/V", "IfcOpeningElement/IfcVoidingFeature", GH_ParamAccess.item);
            pManager.AddGenericParameter("Element", "E", "Element", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Description", GH_ParamAccess.item);
            // Name and description are optional; the opening and the filling element are required.
            pManager[2].Optional = pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcRelFillsElement", "R", "IfcRelFillsElement", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_IFCOpeningElement opening = null;
                GH_IFCElement ifcElement = null;
                // The first input is read as a GH_IFCOpeningElement and the second as a
                // GH_IFCElement. Both reads must succeed before anything is created.
                if (DA.GetData<GH_IFCOpeningElement>(0, ref opening) && DA.GetData<GH_IFCElement>(1, ref ifcElement))
                {
                    // The default name joins both names, e.g. "Door fills Opening" for elements
                    // named Door and Opening. A supplied name or description replaces these
                    // defaults.
                    GH_String ghName = new GH_String(((IfcElement)ifcElement.Value).Name + " fills " + ((IfcOpeningElement)opening.Value).Name), ghDescription = new GH_String("");
                    DA.GetData<GH_String>(2, ref ghName);
                    DA.GetData<GH_String>(3, ref ghDescription);
                    IfcElement elem = ifcElement.Value as IfcElement;
                    // An element whose FillsVoids is not empty is refused with an error and no
                    // output, so this component never links an element into a second void.
                    if(elem.FillsVoids.Count > 0)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Element already fills voids: " + elem.ToString());
                        return;
                    }
                    // The new relationship is output wrapped as a generic GH_IFCEntity and also
                    // passed to setData.
                    IfcRelFillsElement rfe = new IfcRelFillsElement((IfcOpeningElement)opening.Value, elem) { Name = ghName.Value, Description = ghDescription.Value };
                    DA.SetData(0, new GH_IFCEntity(rfe));
                    setData(rfe);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed cast of an input value, is reported as an
                // error with its message and stack trace instead of propagating.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to create IfcRelFillsElement: " + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid{get { return new Guid("DC17D0A1-42D3-4B12-926E-910830D83509"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.north; } }
    }
}
