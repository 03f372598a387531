/*
 * Creates an IFC opening in a host element from a host, an IFC parameter bundle and a shape, in a
 * component kept off the toolbar. SolveInstance fills a parameter object and assigns a generated
 * Guid when none is given. It then runs the bounding-box overlap check and the placement choice,
 * and copies GlobalId, Name, Description, ObjectType and Tag from the bundle onto the new opening.
 * The predefined type input affects the result only through ObjectType under IFC2x3. Step ids go
 * to setData with the shared database, and ClearData resets the Used flag of each recorded host.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCOpeningElement2_OBSOLETE : ggCreateIFCElementGeneric
    {
        /// <summary>
        /// Hosts read since the last ClearData, whose Used flag is reset as a group.
        /// </summary>
        private List<GH_IFCElement> mUsedElements = new List<GH_IFCElement>();
        public ggCreateIFCOpeningElement2_OBSOLETE()
            : base("ggCreateIFCOpeningElement2", "OpeningElement2", "Element that describes opening in predefined (wall/floor) element", belvaFenPriority.Category, "11 Instance") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Element", "E", "Host Element", GH_ParamAccess.item);
            pManager.AddGenericParameter("IFC Parameters", "IP", "IFC Element Parameters", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Shape", "S", "Shape", GH_ParamAccess.item);

            string[] names = System.Enum.GetNames(typeof(IfcOpeningElementTypeEnum));
            pManager.AddIntegerParameter("PredefinedType", "PDT", "PredefinedType" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 2);
            ggGHBasic.AddNamedValues(pManager.Param(3) as Grasshopper.Kernel.Parameters.Param_Integer, names);

            pManager.AddBooleanParameter("Transform Shape", "IP", "If placement is local, transform shape including element placement\n" +
                                                  "If true - override global coordinates\n" +
                                                  "If false, bottom center of element will be positioned at opening location", GH_ParamAccess.item, false);
            // Only IFC Parameters is optional; PredefinedType and Transform Shape carry defaults,
            // so host and shape must be connected.
            pManager.Param(1).Optional = true;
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
            // A fresh parameter object stands in when input 1 is empty. In that case, or when the
            // supplied GlobalId is empty, it receives a Guid from getGuid.
            GH_IFCElemParams ghP = new GH_IFCElemParams();
            if (!DA.GetData(1, ref ghP) || string.IsNullOrEmpty(ghP.Value.GlobalId))
                ghP.Value.Guid = getGuid("");
            GH_IFCRepresentationItem ghShape = null;
            if (!DA.GetData(2, ref ghShape))
                return;
            int PredefinedType = 0;
            IfcOpeningElementTypeEnum ePredefined = IfcOpeningElementTypeEnum.OPENING;
            if (DA.GetData(3, ref PredefinedType))
            {
                try { ePredefined = (IfcOpeningElementTypeEnum)PredefinedType; } catch (Exception) { }
            }
            bool transformShape = false;
            if (!DA.GetData(4, ref transformShape))
                transformShape = false;
            List<int> ownerHistory = new List<int>();
            // Under IFC2x3 with no ObjectType supplied, the predefined type's enum name becomes
            // the ObjectType, so a value mapping to OPENING yields "OPENING". Under other releases
            // the predefined type is not written to the opening at all.
            if (belvaFenPriority.Instance.Database.Release == ReleaseVersion.IFC2x3 && string.IsNullOrEmpty(ghP.Value.ObjectType))
                ghP.Value.ObjectType = ePredefined.ToString();

            IfcRepresentationItem ifcShape = ghShape.Value as IfcRepresentationItem;
            IfcElement ifcElement = ghElement.Value as IfcElement;
            mUsedElements.Add(ghElement);
            BoundingBox bbItem = ifcShape.GetBoundingBox(false), bbElement = ifcElement.GetBoundingBox(false);
            // The shape's box is moved by the host's placement only when Transform Shape is on, so
            // both boxes are compared in one frame.
            if (transformShape)
                bbItem.Transform(ifcElement.PlacementTransform());

            // Non-overlapping boxes only produce a warning, and creation continues.
            if (!BoundingBox.Intersection(bbItem, bbElement).IsValid)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "IfcElement " + ifcElement.StepId.ToString() + " and " + ifcShape.StepId.ToString() + " shape doesn't intersect");
            IfcLocalPlacement localPlacement = null;
            IfcLocalPlacement origPlacement = ifcElement.ObjectPlacement as IfcLocalPlacement;
            // Either a transformed shape or a host placed in the XY plane within tolerance gets an
            // XY-plane placement relative to the host's placement. Otherwise the placement is
            // derived relative to world XY.
            if (transformShape || (origPlacement != null && origPlacement.IsXYPlane(origPlacement.Database.Tolerance)))
                localPlacement = new IfcLocalPlacement(origPlacement, ifcElement.Database.Factory.XYPlanePlacement);
            else
                localPlacement = ifcElement.RelativePlacement(Plane.WorldXY, ownerHistory);

            // All identity attributes come straight from the bundle, so any field left empty there
            // stays empty on the opening.
            IfcOpeningElement element = new IfcOpeningElement(ifcElement, localPlacement, IfcProductDefinitionShape.CreateFromItem(ifcShape, ownerHistory))
            {
                GlobalId = ghP.Value.GlobalId,
                Name = ghP.Value.Name,
                Description = ghP.Value.Description,
                ObjectType = ghP.Value.ObjectType,
                Tag = ghP.Value.Tag
            };


            // The opening's own step id joins the list after creation, so setData sees it together
            // with the ids from the placement and shape calls.
            ownerHistory.Add(element.StepId);
            GH_IFCOpeningElement ghElement2 = new GH_IFCOpeningElement(element);
            setData(belvaFenPriority.Instance.Database, ownerHistory);
            DA.SetData(0, (object)ghElement2);
        }
        /// <summary>
        /// Resets Used on every host recorded since the last clear, then empties the list.
        /// </summary>
        public override void ClearData()
        {
            base.ClearData();
            foreach (GH_IFCElement ghElement in mUsedElements)
                ghElement.Used = false;
            mUsedElements.Clear();
        }

        public override Guid ComponentGuid { get { return new Guid("71Fe8c9F-9ebe-4a22-9145-b6d1d40c7ef9"); } }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.ico_openingelement;
    }
}
