/*
 * Builds an IfcSpace from nine indexed inputs and outputs it wrapped for downstream components.
 * Input 0 is registered as IPlacement, but SolveInstance reads it as the parent spatial element,
 * and no object placement is ever assigned to the space. The solve reads the space type, optional
 * text, representation, elevation and GUID, and converts the composition index by name to the IFC
 * enum. It then picks an IfcSpace constructor from the parent's kind. The space's step id and any
 * representation ids go with the database to setData before the output is set.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;
namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Component to create IFC Space.
    /// </summary>
    public class ggCreateIFCSpaceSS3_OBSOLETE : ggGuidCompIFC
    {
        /// <summary>
        /// Enumeration of Element Composition
        /// </summary>
        public enum ElementCompositionEnum { COMPLEX, ELEMENT, PARTIAL, NOTDEFINED }

        /// <summary>
        /// Empty Constructor.
        /// </summary>
        public ggCreateIFCSpaceSS3_OBSOLETE()
          : base("PRIREVIK.createspaceSS3", "SpaceSS3", "IFC Create Space SS3", GH_IFC.BuildingElement, GH_IFC.Spaces)
        {
            // Starts with the viewport preview hidden.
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
            // Index 0 is fetched as a GH_IFCSpatialStructureElement, not a placement, so what is
            // wired here must be a site, storey or space for output to appear.
            pManager.AddGenericParameter("IPlacement", "Placement", "IfcObjectPlacement.\nUse create component for more options.", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item, "");
            pManager.AddTextParameter("LongName", "LongName", "LongName", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("SpaceType", "SpaceType", "SpaceType", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Representation", "Rep", "MappedItem or ShapeRepresentation or GeometricCurveSet", GH_ParamAccess.item);
            pManager.AddNumberParameter("Elevation w/ Flooring", "ElevFlooring", "Elevation with Flooring.  Optional", GH_ParamAccess.item, 0);
            pManager.AddTextParameter("GUID", "GUID", "Optional GUID if Space to be recreated with same GUID", GH_ParamAccess.item);
            ParamIfcElementCompositionEnum paramComposition = new ParamIfcElementCompositionEnum();
            // Named values follow the local enum's declaration order, 0 COMPLEX to 3 NOTDEFINED,
            // and the persistent 1 below defaults to ELEMENT.
            paramComposition.AddNamedValues(Enum.GetNames(typeof(ElementCompositionEnum)));
            paramComposition.PersistentData.Append(new GH_Integer(1));
            pManager.AddParameter(paramComposition, "CompositionType", "CompositionType", "CompositionType", GH_ParamAccess.item);
            // Inputs 0, 4 and 8 stay required. Input 8 has a persistent value, so the parent at 0
            // and the space type at 4 decide whether SolveInstance runs.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        /// <summary>
        /// Registers the output parameters.
        /// </summary>
        /// <param name="pManager">Output Parameters manager</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Space", "Space", "Space", GH_ParamAccess.item);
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
            // Returning here skips reading the parent, so a missing space type yields no output
            // and no setData call.
            if (!DA.GetData(4, ref type))
                return;
            IfcRepresentationItem rep = null;
            DA.GetData(1, ref name);
            DA.GetData(2, ref longName);
            DA.GetData(3, ref description);
            GH_IFCRepresentationItem gRep = null;
            // Only a supplied representation is cast and later attached; otherwise rep stays null.
            if (DA.GetData(5, ref gRep))
                rep = (IfcRepresentationItem)gRep.Value;
            double elevationFlooring = 0;
            DA.GetData(6, ref elevationFlooring);
            string uuid = "";
            // When no GUID is wired, getGuid receives an empty uuid.
            DA.GetData(7, ref uuid);
            GH_IFCSpatialStructureElement gSite = null;
            IfcElementCompositionEnum composition = IfcElementCompositionEnum.ELEMENT;
            ElementCompositionEnum compositionType = ElementCompositionEnum.ELEMENT;
            int intComposition = 0;
            DA.GetData(8, ref intComposition);
            try
            {
                // Index 2, for example, becomes PARTIAL, and that name parses to
                // IfcElementCompositionEnum.PARTIAL; the match is by name, not by numeric value.
                compositionType = (ElementCompositionEnum)intComposition;
                Enum.TryParse(compositionType.ToString(), out composition);
            }
            catch (Exception) { }
            if (DA.GetData(0, ref gSite))
            {
                List<int> allocationsWithRepresentation = new List<int>();
                IfcSpace space = null;
                // Each accepted parent kind builds the space with the same name, GUID,
                // description, long name, composition and elevation, then links it to the space
                // type; only the constructor overload differs.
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
                    // Other spatial element kinds end the solve with an error and leave the output
                    // empty.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Cannot create space other than from IfcSite, IfcBuildingStorey or IfcSpace");
                    return;
                }
                if (rep != null)
                    space.Representation = IfcProductDefinitionShape.CreateFromItem(rep, allocationsWithRepresentation);
                allocationsWithRepresentation.Add(space.StepId);
                GH_IFCSpace site = new GH_IFCSpace(space);
                // The database comes from belvaFenPriority.Instance, and setData runs before the
                // wrapper is set as output.
                setData(belvaFenPriority.Instance.Database, allocationsWithRepresentation);
                DA.SetData(0, site);
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("194f70b5-0813-47ba-aa37-82971b3d15c9"); }
        }

        /// <summary>
        /// Gets the Bitmap for this component.
        /// </summary>
        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.vgh;
            }
        }

    }
}
