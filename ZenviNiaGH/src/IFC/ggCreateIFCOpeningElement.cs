/*
 * Builds an IFC opening that voids a host element, as a Grasshopper component. SolveInstance reads
 * the host and the shape, and warns when their bounding boxes don't overlap. It then picks a
 * placement relative to the host and creates the opening with the chosen predefined type, name,
 * description and object type. Step ids gathered in ownerHistory go to setData with the shared
 * database, and the wrapped opening is the single output. Each host that is read is recorded, so
 * ClearData can reset its Used flag before the next solution.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino.Geometry;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCOpeningElement : ggCreateIFCElementGeneric
    {
        /// <summary>
        /// Hosts read by SolveInstance since the last ClearData, kept so that their Used flag can
        /// be reset together.
        /// </summary>
        private List<GH_IFCElement> mUsedElements = new List<GH_IFCElement>();
        public ggCreateIFCOpeningElement()
            : base("ggCreateIFCOpeningElement", "OpeningElement", "Element that describes opening in predefined (wall/floor) element", belvaFenPriority.Category, "11 Instance") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Element", "E", "Host Element", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Shape", "S", "Shape", GH_ParamAccess.item);
            int i = pManager.AddTextParameter("Name", "Nm", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Short Description for element", GH_ParamAccess.item);
            // The enum member names feed both the help text and the named values on input 4, so
            // the integer entered there is read as the enum member with that underlying number.
            string[] names = System.Enum.GetNames(typeof(IfcOpeningElementTypeEnum));
            pManager.AddIntegerParameter("PredefinedType", "PDT", "Predefined Type of Element\n" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 2);
            ggGHBasic.AddNamedValues(pManager.Param(4) as Grasshopper.Kernel.Parameters.Param_Integer, names);
            pManager.AddTextParameter("Object Type", "OT", "The ObjectType attribute is required when the PredefinedType has the value .USERDEFINED.", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Transform Shape", "TH", "If placement is local, transform shape including element placement\n" +
                                                  "If true - override global coordinates\n" +
                                                  "If false, bottom center of element will be positioned at opening location", GH_ParamAccess.item, false);
            // Name, Description and Object Type may be left empty. PredefinedType and Transform
            // Shape have defaults, so only Element and Shape must be connected.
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
            // Without a host or a shape nothing is built, and the output stays empty.
            if (!DA.GetData(0, ref ghElement))
                return;
            GH_IFCRepresentationItem ghShape = null;
            if (!DA.GetData(1, ref ghShape))
                return;
            int PredefinedType = 0;
            IfcOpeningElementTypeEnum ePredefined = IfcOpeningElementTypeEnum.OPENING;
            if (DA.GetData(4, ref PredefinedType))
            {
                try { ePredefined = (IfcOpeningElementTypeEnum)PredefinedType; } catch (Exception) { }
            }
            bool transformShape = false;
            if (!DA.GetData(6, ref transformShape))
                transformShape = false;
            // Passed to the shape and placement calls below, it then gets the new opening's step
            // id and is handed to setData at the end.
            List<int> ownerHistory = new List<int>();

            IfcRepresentationItem ifcShape = ghShape.Value as IfcRepresentationItem;
            IfcElement ifcElement = ghElement.Value as IfcElement;
            mUsedElements.Add(ghElement);
            // With Transform Shape on, the shape's box is first moved by the host's placement
            // transform, so both boxes are compared in the same frame.
            BoundingBox bbItem = ifcShape.GetBoundingBox(false), bbElement = ifcElement.GetBoundingBox(false);
            if (transformShape)
                bbItem.Transform(ifcElement.PlacementTransform());

            // A miss only raises a warning, and the opening is still created.
            if (!BoundingBox.Intersection(bbItem, bbElement).IsValid)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "IfcElement " + ifcElement.StepId.ToString() + " and " + ifcShape.StepId.ToString() + " shape doesn't intersect");
            IfcLocalPlacement localPlacement = null;
            IfcLocalPlacement origPlacement = ifcElement.ObjectPlacement as IfcLocalPlacement;
            // A transformed shape, or a host whose local placement lies in the XY plane within the
            // database tolerance, gets an XY-plane placement relative to the host's own placement.
            // Any other host gets a placement from RelativePlacement against world XY.
            if (transformShape || (origPlacement != null && origPlacement.IsXYPlane(origPlacement.Database.Tolerance)))
                localPlacement = new IfcLocalPlacement(origPlacement, ifcElement.Database.Factory.XYPlanePlacement);
            else
                localPlacement = ifcElement.RelativePlacement(Plane.WorldXY, ownerHistory);

            IfcOpeningElement element = new IfcOpeningElement(ifcElement, localPlacement, IfcProductDefinitionShape.CreateFromItem(ifcShape, ownerHistory))
            {
                PredefinedType = ePredefined
            };
            element.Guid = getGuid("");

            string Nm = "";
            if (DA.GetData(2, ref Nm))
                element.Name = Nm;
            string Description = "";
            if (DA.GetData(3, ref Description))
                element.Description = Description;
            string objType = "";
            if (DA.GetData(5, ref objType))
            {
                // Object Type is stored even when the predefined type isn't USERDEFINED; the
                // remark only notes it.
                if (element.PredefinedType != IfcOpeningElementTypeEnum.USERDEFINED)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "ObjectType unused");
                element.ObjectType = objType;
            }
            // Added last, once the opening exists, so the list handed to setData includes the
            // opening itself.
            ownerHistory.Add(element.StepId);
            GH_IFCOpeningElement ghElement2 = new GH_IFCOpeningElement(element);
            setData(belvaFenPriority.Instance.Database, ownerHistory);
            DA.SetData(0, (object)ghElement2);
        }
        /// <summary>
        /// Sets Used to false on every host recorded since the last clear, then empties the list,
        /// so hosts aren't carried across solutions.
        /// </summary>
        public override void ClearData()
        {
            base.ClearData();
            foreach (GH_IFCElement ghElement in mUsedElements)
                ghElement.Used = false;
            mUsedElements.Clear();
        }

        public override Guid ComponentGuid { get { return new Guid("{9C4E7B98-1110-487D-8DBB-0E76C33F76BA}"); } }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.ico_openingelement;
    }
}
