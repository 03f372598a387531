/*
 * Creates a void in a host element as a Grasshopper component, choosing the IFC entity by the host
 * database's release. SolveInstance reads the host and the shape, warns when their bounding boxes
 * don't overlap, and picks a placement relative to the host. It then builds an IfcVoidingFeature
 * for IFC4 and later, or an IfcOpeningElement before IFC4, and handles both as
 * IfcFeatureElementSubtraction. Guid, Name and Description are applied to whichever entity was
 * built, and its step id joins ownerHistory for setData with the element's own database. Hosts are
 * recorded so ClearData can reset their Used flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino.Geometry;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCVoidingFeature : ggCreateIFCElementGeneric
    {
        /// <summary>
        /// Hosts read since the last ClearData, whose Used flag is reset together.
        /// </summary>
        private List<GH_IFCElement> mUsedElements = new List<GH_IFCElement>();
        public ggCreateIFCVoidingFeature()
            : base("ggCreateIFCVoidingFeature", "VoidingFeature", "Feature that describes a discrete void in a solid object", belvaFenPriority.Category, "11 Instance") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int i = pManager.AddGenericParameter("Element", "E", "Host Element", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Shape", "S", "Shape", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Nm", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Short Description for element", GH_ParamAccess.item);
            string[] names = System.Enum.GetNames(typeof(IfcVoidingFeatureTypeEnum));
            pManager.AddIntegerParameter("PredefinedType", "PDT", "Predefined Type of Element\n" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager.Param(4) as Grasshopper.Kernel.Parameters.Param_Integer, names);
            pManager.AddTextParameter("Object Type", "OT", "Allows for custom names for all types of voids\nThe ObjectType attribute is required when the PredefinedType has the value .USERDEFINED.", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Transform Shape", "TS", "If placement is local, transform shape including element placement\n" +
                                                  "If true - override global coordinates\n" +
                                                  "If false, bottom center of element will be positioned at opening location", GH_ParamAccess.item, false);
            // Name, Description and Object Type are optional. PredefinedType defaults to 0, and
            // Transform Shape defaults to false.
            pManager.Param(2).Optional = pManager.Param(3).Optional = pManager.Param(5).Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFC Element", "IFC", "IFC Element", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCElement ghElement = null;
            if (!DA.GetData(0, ref ghElement))
                return;
            GH_IFCRepresentationItem ghShape = null;
            if (!DA.GetData(1, ref ghShape))
                return;
            int PredefinedType = 0;
            // NOTDEFINED is kept when no value can be read. The input's default of 0 maps to
            // whichever enum member has that value.
            IfcVoidingFeatureTypeEnum ePredefined = IfcVoidingFeatureTypeEnum.NOTDEFINED;
            if (DA.GetData(4, ref PredefinedType))
            {
                try { ePredefined = (IfcVoidingFeatureTypeEnum)PredefinedType; } catch (Exception) { }
            }
            bool transformShape = false;
            if (!DA.GetData(6, ref transformShape))
                transformShape = false;
            // Passed to the placement and shape calls, it later gets the new element's step id
            // before going to setData.
            List<int> ownerHistory = new List<int>();
            IfcRepresentationItem ifcShape = ghShape.Value as IfcRepresentationItem;
            IfcElement ifcElement = ghElement.Value as IfcElement;
            mUsedElements.Add(ghElement);
            // With Transform Shape on, the shape's box is moved by the host's placement, so both
            // boxes are compared in the same frame. A miss only warns.
            BoundingBox bbItem = ifcShape.GetBoundingBox(false), bbElement = ifcElement.GetBoundingBox(false);
            if (transformShape)
                bbItem.Transform(ifcElement.PlacementTransform());
            if (!BoundingBox.Intersection(bbItem, bbElement).IsValid)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "IfcElement " + ifcElement.StepId.ToString() + " and " + ifcShape.StepId.ToString() + " shape doesn't intersect");
            IfcLocalPlacement localPlacement = null;
            IfcLocalPlacement origPlacement = ifcElement.ObjectPlacement as IfcLocalPlacement;
            // A transformed shape, or a host whose local placement lies in the XY plane within
            // tolerance, gets an XY-plane placement relative to the host's placement. Other hosts
            // get one derived relative to world XY.
            if (transformShape || (origPlacement != null && origPlacement.IsXYPlane(origPlacement.Database.Tolerance)))
                localPlacement = new IfcLocalPlacement(origPlacement, ifcElement.Database.Factory.XYPlanePlacement);
            else
                localPlacement = ifcElement.RelativePlacement(Plane.WorldXY, ownerHistory);

            string Nm = "";
            string Description = "";
            string objType = "";
            IfcFeatureElementSubtraction element = null;
            // Before IFC4 an opening is built in place of the voiding feature, and the predefined
            // type survives only as ObjectType text.
            if (ifcElement.Database.Release < ReleaseVersion.IFC4)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "IfcVoidingFeature not valid in release prior to IFC4");
                IfcOpeningElement openingElement = new IfcOpeningElement(ifcElement, localPlacement, IfcProductDefinitionShape.CreateFromItem(ifcShape, ownerHistory));
                // The Object Type input wins. Otherwise the enum name is used unless it is
                // NOTDEFINED or USERDEFINED, so USERDEFINED with no Object Type leaves ObjectType
                // unset.
                if (DA.GetData(5, ref objType))
                    openingElement.ObjectType = objType;
                else if (ePredefined != IfcVoidingFeatureTypeEnum.NOTDEFINED && ePredefined != IfcVoidingFeatureTypeEnum.USERDEFINED)
                    openingElement.ObjectType = ePredefined.ToString();
                element = openingElement;
            }
            else
            {
                IfcVoidingFeature voidElement = new IfcVoidingFeature(ifcElement, localPlacement, IfcProductDefinitionShape.CreateFromItem(ifcShape, ownerHistory))
                {
                    PredefinedType = ePredefined
                };
                // Object Type is stored even when the type isn't USERDEFINED; the remark only
                // notes it.
                if (DA.GetData(5, ref objType))
                {
                    if (voidElement.PredefinedType != IfcVoidingFeatureTypeEnum.USERDEFINED)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "ObjectType unused");
                    voidElement.ObjectType = objType;
                }
                element = voidElement;
            }
            // Applied after the branch, so either entity gets its Guid, Name and Description in
            // the same way.
            element.Guid = getGuid("");

            if (DA.GetData(2, ref Nm))
                element.Name = Nm;
            if (DA.GetData(3, ref Description))
                element.Description = Description;
            // The new element's id is added after creation, so the list passed to setData includes
            // it.
            ownerHistory.Add(element.StepId);
            GH_IFCFeatureElementSubtraction ghElement2 = new GH_IFCFeatureElementSubtraction(element);
            // Uses the created element's own database, which follows the host's database rather
            // than the global instance used by the opening components.
            setData(element.Database, ownerHistory);
            DA.SetData(0, (object)ghElement2);
        }
        /// <summary>
        /// Sets Used to false on each host recorded since the last clear, then empties the list.
        /// </summary>
        public override void ClearData()
        {
            base.ClearData();
            foreach (GH_IFCElement ghElement in mUsedElements)
                ghElement.Used = false;
            mUsedElements.Clear();
        }
        public override Guid ComponentGuid { get { return new Guid("{7DEB4082-764B-405C-B333-3B812663DFBF}"); } }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.ico_openingelement;
    }
}
