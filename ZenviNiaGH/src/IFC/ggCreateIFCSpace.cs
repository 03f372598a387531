/*
 * Builds an IfcSpace from Grasshopper inputs and outputs it wrapped for downstream components.
 * RegisterInputParams fixes ten inputs by index, and SolveInstance reads them by those same
 * indices, so reordering one side without the other mixes up values. The solve reads the space
 * type first, then the optional attributes, and converts the composition choice. Only then does it
 * check the parent's kind to pick an IfcSpace constructor. The new space's step id, plus any ids
 * gathered while building its representation, go with the database held by
 * belvaFenPriority.Instance to setData before the wrapper is output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Component to create IFC Space.
    /// </summary>
    public class ggCreateIFCSpace : ggGuidCompIFC
    {
        /// <summary>
        /// Enumeration of predefined types Element Composition.
        /// </summary>
        public enum ElementCompositionEnum { COMPLEX, ELEMENT, PARTIAL, NOTDEFINED }

        /// <summary>
        /// Empty Constructor.
        /// </summary>
        public ggCreateIFCSpace()
          : base("PRIREVIK.createspace", "Space", "IFC Create Space", GH_IFC.BuildingElement, GH_IFC.Spaces)
        {
            // Turns off this component's viewport preview by default.
            Hidden = true;
        }

        /// <summary>
        /// Gets the Exposure on the Grasshopper Canvas.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }

        /// <summary>
        /// Registers the input parameters.
        /// </summary>
        /// <param name="pManager">Parameter</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // SolveInstance relies directly on these indices: 0 parent, 4 space type, 5 placement,
            // 6 representation, 7 elevation, 8 GUID, 9 composition.
            pManager.AddGenericParameter("Parent", "Parent", "IfcSite or IfcBuilding or IfcBuildingStorey or IfcSpace", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "N", GH_ParamAccess.item, "");
            pManager.AddTextParameter("LongName", "LN", "LN", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "D", "D", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("SpaceType", "SpaceType", "SpaceType", GH_ParamAccess.item);
            pManager.AddGenericParameter("IPlacement", "Placement", "IfcObjectPlacement.\nUse create component for more options.", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Representation", "Representation", "MappedItem or ShapeRepresentation or GeometricCurveSet", GH_ParamAccess.item);
            pManager.AddNumberParameter("Elevation w/ Flooring", "ElevFlooring", "Elevation with Flooring.  Optional", GH_ParamAccess.item, 0);
            pManager.AddTextParameter("GUID", "GUID", "Optional GUID if Space to be recreated with same GUID", GH_ParamAccess.item);
            ParamIfcElementCompositionEnum paramComposition = new ParamIfcElementCompositionEnum();
            // The named values come from the local enum's names in declaration order, so index 0
            // is COMPLEX, 1 ELEMENT, 2 PARTIAL and 3 NOTDEFINED; SolveInstance maps the chosen
            // integer back to a name using that same order.
            paramComposition.AddNamedValues(Enum.GetNames(typeof(ElementCompositionEnum)));
            // The persistent default 1 selects ELEMENT.
            paramComposition.PersistentData.Append(new GH_Integer(1));
            pManager.AddParameter(paramComposition, "CompositionType", "N", "CompositionType", GH_ParamAccess.item);
            // Parent (0), space type (4) and composition (9) stay required; composition always
            // has its persistent default, so in practice 0 and 4 gate the solve.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = true;
        }
        /// <summary>
        /// Registers the output parameters.
        /// </summary>
        /// <param name="pManager">Output Parameters manager</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcSpace", "IfcSpace", "IfcSpace", GH_ParamAccess.item);
        }
        /// <summary>
        /// Solution to component.
        /// </summary>
        /// <param name="DA"></param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string name = "", longName = "", description = "";
            GH_IFCSpaceType type = null;
            // Without a space type nothing else is read and no output is set, even when a parent
            // is connected.
            if (!DA.GetData(4, ref type))
                return;
            IfcRepresentationItem rep = null;
            DA.GetData(1, ref name);
            DA.GetData(2, ref longName);
            DA.GetData(3, ref description);
            GH_IFCObjectPlacement pl = null;
            DA.GetData(5, ref pl);
            GH_IFCRepresentationItem gRep = null;
            // The representation is taken only if supplied, and its wrapped value is cast to
            // IfcRepresentationItem; otherwise rep stays null and no shape is attached.
            if (DA.GetData(6, ref gRep))
                rep = (IfcRepresentationItem)gRep.Value;
            double elevationFlooring = 0;
            DA.GetData(7, ref elevationFlooring);
            string uuid = "";
            // uuid stays empty when no GUID is given, and it is passed to getGuid in every branch
            // below.
            DA.GetData(8, ref uuid);
            GH_IFCSpatialStructureElement gSite = null;
            IfcElementCompositionEnum composition = IfcElementCompositionEnum.ELEMENT;
            ElementCompositionEnum compositionType = ElementCompositionEnum.ELEMENT;
            int intComposition = 0;
            DA.GetData(9, ref intComposition);
            try
            {
                // The integer goes to the local enum and then by name to
                // IfcElementCompositionEnum. For the default 1 the local value is ELEMENT, whose
                // name parses to IfcElementCompositionEnum.ELEMENT, so the two enums are matched
                // by name rather than by numeric value.
                compositionType = (ElementCompositionEnum)intComposition;
                Enum.TryParse(compositionType.ToString(), out composition);
            }
            catch (Exception) { }
            // With no parent (input 0), nothing is output.
            if (DA.GetData(0, ref gSite))
            {
                List<int> allocationsWithRepresentation = new List<int>();
                IfcSpace space = null;
                // Only IfcSite, IfcBuildingStorey and IfcSpace parents are accepted. Each branch
                // sets the same attributes and relating type and differs only in which IfcSpace
                // constructor overload receives the parent.
                IfcSpatialStructureElement parent = (IfcSpatialStructureElement)gSite.Value;
                if (parent is IfcSite)
                {
                    space = new IfcSpace(parent as IfcSite, name) { Guid = getGuid(uuid), Description = description, LongName = longName, CompositionType = composition, mElevationWithFlooring = elevationFlooring };
                    space.setRelatingType((IfcSpaceType)type.Value);
                }
                else if (parent is IfcBuildingStorey)
                {
                    space = new IfcSpace(parent as IfcBuildingStorey, name) { Guid = getGuid(uuid), Description = description, LongName = longName, CompositionType = composition, mElevationWithFlooring = elevationFlooring };
                    space.setRelatingType((IfcSpaceType)type.Value);
                }
                else if (parent is IfcSpace)
                {
                    space = new IfcSpace(parent as IfcSpace, name) { Guid = getGuid(uuid), Description = description, LongName = longName, CompositionType = composition, mElevationWithFlooring = elevationFlooring };
                    space.setRelatingType((IfcSpaceType)type.Value);
                }
                else {
                    // Any other spatial element stops the solve here with an error and no output,
                    // before anything reaches setData.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Cannot create space other than from IfcSite, IfcBuildingStorey or IfcSpace");
                    return;
                }
                // Placement and representation are applied after construction and only when
                // provided, so a space without them keeps whatever the constructor gave it.
                if (pl != null)
                    space.ObjectPlacement = pl.Value as IfcObjectPlacement;
                if (rep != null)
                    space.Representation = IfcProductDefinitionShape.CreateFromItem(rep, allocationsWithRepresentation);
                allocationsWithRepresentation.Add(space.StepId);
                GH_IFCSpace site = new GH_IFCSpace(space);
                // setData gets the database from belvaFenPriority.Instance and the collected ids
                // before the wrapper is output.
                setData(belvaFenPriority.Instance.Database, allocationsWithRepresentation);
                DA.SetData(0, site);
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(ConstStrings.GuidCreateIFCSpace); }
        }

        /// <summary>
        /// Gets the Bitmap for this component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vgh;
            }
        }

    }
}
