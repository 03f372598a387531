using Grasshopper.Kernel;
using System;
using System.Drawing;
using ZenviNia.Ifc;
namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Component to create IFC Space Boundary.
    /// </summary>
    public class ggCreateIFCSpaceBoundary : ggGuidCompIFC
    {
        /// <summary>
        /// Empty Constructor.
        /// </summary>
        public ggCreateIFCSpaceBoundary()
          : base("PRIREVIK.createspaceboundary", "SpaceBoundary", "IFC Create Space Boundary", GH_IFC.BuildingElement, GH_IFC.Spaces)
        {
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
            pManager.AddGenericParameter("Space", "Space", "IFCSpace", GH_ParamAccess.item);
            // The description text lists the accepted kinds of element, but the code passes the
            // value on only as an IfcElement.
            pManager.AddGenericParameter("Element", "Element", "Element (element or site or building or element\nSee CreateIfcSpatialStructureElement to create this geometry all together", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Name", "N", "Automatic Generation of name. Default true", GH_ParamAccess.item, true);
            pManager.AddGenericParameter("GeomConnection", "GeometryConnection", "Geometry Connection if required.", GH_ParamAccess.item);
            pManager.AddBooleanParameter(Physical_Virtual, Physical_Virtual, Physical_VirtualDesc, GH_ParamAccess.item, true);
            pManager.AddBooleanParameter(Internal_External, Internal_External, Internal_ExternalDesc, GH_ParamAccess.item, true);
            // Index 3 is the connection geometry; it is the only optional input here, so a missing
            // geometry still produces a boundary.
            pManager[3].Optional = true;
        }
        /// <summary>
        /// Registers the output parameters.
        /// </summary>
        /// <param name="pManager">Output Parameters manager</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFCRelBoundary", "Boundary", "IFCRelBoundary", GH_ParamAccess.item);
        }
        /// <summary>
        /// Solution to component.
        /// </summary>
        /// <param name="DA"></param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The base solve runs before any input is read.
            base.SolveInstance(DA);
            GH_IFCSpace space = null;
            if (!DA.GetData(0, ref space))
                return;

            GH_IFCElement gElement = null;
            if (!DA.GetData(1, ref gElement))
                return;
            bool bAutoName = true;
            bool physical = true;
            bool internalOrExternal = true;
            DA.GetData(2, ref bAutoName);
            DA.GetData(4, ref physical);
            DA.GetData(5, ref internalOrExternal);
            IfcPhysicalOrVirtualEnum physicalOrVirtual = physical ? IfcPhysicalOrVirtualEnum.PHYSICAL : IfcPhysicalOrVirtualEnum.VIRTUAL;
            IfcInternalOrExternalEnum internalOrExternalEnum = internalOrExternal ? IfcInternalOrExternalEnum.INTERNAL : IfcInternalOrExternalEnum.EXTERNAL;
            // The "as" casts give null, not an exception, when the wrapped values are not an
            // IfcSpace or an IfcElement, so a wrong input type reaches the constructor as null.
            IfcRelSpaceBoundary boundary = new IfcRelSpaceBoundary(space.Value as IfcSpace, gElement.Value as IfcElement, physicalOrVirtual, internalOrExternalEnum);
            // Turning auto-naming off sets an empty name rather than leaving the name unset.
            if (bAutoName)
                boundary.Name = ConstStrings.NameRelSpaceBoundary;
            else
                boundary.Name = "";
            GH_IFCConnectionGeometry geom = null;
            // Connection geometry is attached only when input 3 holds data; otherwise the boundary
            // keeps none.
            if (DA.GetData(3, ref geom))
                boundary.ConnectionGeometry = geom.Value as IfcConnectionGeometry;
            GH_IFCEntity rel = new GH_IFCRelSpaceBoundary(boundary);
            // The boundary object is handed to setData, while the output carries its space boundary
            // wrapper.
            setData(boundary);
            DA.SetData(0, rel);
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(ConstStrings.GuidCreateIFCSpaceBoundary); }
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
