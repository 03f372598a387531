/*
 * Four Grasshopper components that read an IFC space from a wrapped input and write its attributes
 * and related entities to outputs. Each SolveInstance first calls the base SolveInstance. It then
 * reads input 0 as a GH_IFCSpace and casts the wrapped value to IfcSpace, returning early when
 * either step fails. Otherwise it fills outputs by index, so each SetData index must match the
 * order the outputs were registered in. The classes differ only in which outputs they register,
 * and therefore where each value lands. They also differ in GUID suffix and exposure, and in how
 * the first class collects physical elements.
 */
using System;
using System.Linq;
using System.Text;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Current space component with ten outputs, including Virtual and Composition Type, which some
    /// of the classes below lack.
    /// </summary>
    public class prireVikSpace : prireVikImportComponent
    {
        /// <summary>
        /// Hidden = true turns off the component's viewport preview by default. Its sub-category
        /// string ends in "Imports", while the three _OBSOLETE classes use "Import".
        /// </summary>
        public prireVikSpace()
          : base(ComponentSettings.NamePrefix + "IFC Space", "Space", "Imports IFC space from provided spatial element or input string", ComponentSettings.Category, ComponentSettings.SubCategoryPrefix + "0" + "Imports")
        { Hidden = true;  }
        /// <summary>
        /// Tertiary exposure places the component in the third toolbar group, unlike the hidden
        /// exposure of the _OBSOLETE classes.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Registered as a geometry parameter, but SolveInstance reads it into a GH_IFCSpace.
            // Data that cannot convert to that wrapper makes GetData return false.
            pManager.AddGeometryParameter("Space", "S", "Space", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Outputs 0 to 9 are registered in the order SolveInstance addresses them. Inserting
            // or removing one shifts every later index and would feed values to the wrong sockets.
            pManager.AddTextParameter("GlobalId", "gid", "GlobalId of entity", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "n", "Name of entity", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "d", "Description", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Physical", "P", "Physically contained entities", GH_ParamAccess.list);
            pManager.AddGeometryParameter("Virtual", "V", "Virtual entities", GH_ParamAccess.list);
            pManager.AddTextParameter("Long Name", "n", "Long Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Composition Type", "P", "Composition Type", GH_ParamAccess.item);
            pManager.AddTextParameter("Predefined Type", "pT", "Predefined Type", GH_ParamAccess.item);
            pManager.AddTextParameter("Elevation With Flooring", "eF", "Elevation with flooring of space", GH_ParamAccess.item);
            // Generic rather than geometry, since boundaries are emitted as GH_IFCRelSpaceBoundary
            // wrappers around relationship objects.
            pManager.AddGenericParameter("Boundaries", "B", "Space boundaries", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Runs the shared import-component logic before any output of this class is set.
            base.SolveInstance(DA);
            GH_IFCSpace gs = null;
            // When the input is empty or fails to convert, the method returns before any SetData
            // call.
            if (!DA.GetData(0, ref gs))
                return;
            // The as-cast yields null when the wrapped value is not an IfcSpace, and the method
            // then returns without setting outputs.
            IfcSpace space = gs.Value as IfcSpace;
            if (space == null)
                return;
            DA.SetData(0, space.GlobalId);
            DA.SetData(1, space.Name);
            DA.SetData(2, space.Description);
            // Flattens every containment relationship into one list. For example, two
            // relationships holding 3 and 2 elements give 5 items, in relationship order, each
            // wrapped by GH_IFCProduct.Convert.
            DA.SetDataList(3, from x in space.ContainsElements from y in x.RelatedElements select GH_IFCProduct.Convert(y));
            // Same flattening over reference relationships, but wrapped with GH_IFCEntity.Convert
            // rather than the product converter.
            DA.SetDataList(4, from x in space.ReferencesElements from y in x.RelatedElements select GH_IFCEntity.Convert(y));
            DA.SetData(5, space.LongName);
            // Enum ToString gives the member name as text for the text output.
            DA.SetData(6, space.CompositionType.ToString());
            DA.SetData(7, space.PredefinedType.ToString());
            // The elevation is passed as it stands to a text output; Grasshopper converts it to
            // text when it stores the value.
            DA.SetData(8, space.mElevationWithFlooring);
            // One wrapper per boundary relationship, not flattened, so the list length equals the
            // count of BoundedBy.
            DA.SetDataList(9, from x in space.BoundedBy select new GH_IFCRelSpaceBoundary(x));
        }
        /// <summary>
        /// The GUID is built from the shared prefix plus a fixed suffix. Saved definitions locate
        /// the component by this value, so changing it leaves them pointing at a different or
        /// missing component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(ComponentSettings.GuidPrefix + "f5f5"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                // All four space components share this icon resource.
                return Properties.Resources.vgd;
            }
        }
    }
    /// <summary>
    /// Nine outputs. It matches the current class but has no Composition Type, so every output
    /// after Long Name sits one index lower.
    /// </summary>
    public class prireVikSpace3_OBSOLETE : prireVikImportComponent
    {
        public prireVikSpace3_OBSOLETE()
          : base(ComponentSettings.NamePrefix + "IFC Space", "Space", "Imports IFC space from provided spatial element or input string", ComponentSettings.Category, ComponentSettings.SubCategoryPrefix + "0" + "Import")
        { Hidden = true; }
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar, while its GUID still resolves to
        /// this class.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Same input as the current class except the nickname.
            pManager.AddGeometryParameter("Space", "IFC", "Space", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("GlobalId", "gid", "GlobalId of entity", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "nam", "Name of entity", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "dsc", "Description", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Physical", "Ph", "Physically contained entities", GH_ParamAccess.list);
            pManager.AddGeometryParameter("Virtual", "Vr", "Virtual entities", GH_ParamAccess.list);
            pManager.AddTextParameter("Long Name", "nam", "Long Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Predefined Type", "pT", "Predefined Type", GH_ParamAccess.item);
            pManager.AddTextParameter("Elevation With Flooring", "eF", "Elevation with flooring of space", GH_ParamAccess.item);
            pManager.AddGenericParameter("Boundaries", "bnd", "Space boundaries", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCSpace gs = null;
            if (!DA.GetData(0, ref gs))
                return;
            IfcSpace space = gs.Value as IfcSpace;
            if (space == null)
                return;
            DA.SetData(0, space.GlobalId);
            DA.SetData(1, space.Name);
            DA.SetData(2, space.Description);
            DA.SetDataList(3, from x in space.ContainsElements from y in x.RelatedElements select GH_IFCProduct.Convert(y));
            DA.SetDataList(4, from x in space.ReferencesElements from y in x.RelatedElements select GH_IFCEntity.Convert(y));
            DA.SetData(5, space.LongName);
            // Predefined Type goes to index 6 here, where the current class puts Composition Type.
            DA.SetData(6, space.PredefinedType.ToString());
            DA.SetData(7, space.mElevationWithFlooring);
            // Boundaries end at index 8, the last of nine outputs.
            DA.SetDataList(8, from x in space.BoundedBy select new GH_IFCRelSpaceBoundary(x));
        }
        /// <summary>
        /// Distinct suffix so this layout stays separately addressable from the other three.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(ComponentSettings.GuidPrefix + "54cb"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vgd;
            }
        }
    }
    /// <summary>
    /// Eight outputs. It has no Virtual output, so Long Name, Predefined Type, elevation and
    /// Boundaries sit at 4 to 7.
    /// </summary>
    public class prireVikSpace2_OBSOLETE : prireVikImportComponent
    {
        public prireVikSpace2_OBSOLETE()
          : base(ComponentSettings.NamePrefix + "IFC Space", "Space", "Imports IFC space from provided spatial element or input string", ComponentSettings.Category, ComponentSettings.SubCategoryPrefix + "0" + "Import")
        { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Space", "IFC", "Space", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("GlobalId", "gid", "GlobalId of entity", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "nam", "Name of entity", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "dsc", "Description", GH_ParamAccess.item);
            // Physical stays at index 3, the same as in the other layouts; only the outputs after
            // it shift.
            pManager.AddGeometryParameter("Physical", "opg", "Physically contained entities", GH_ParamAccess.list);
            pManager.AddTextParameter("Long Name", "nam", "Long Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Predefined Type", "ptp", "Predefined Type", GH_ParamAccess.item);
            pManager.AddTextParameter("Elevation With Flooring", "elf", "Elevation with flooring of space", GH_ParamAccess.item);
            pManager.AddGenericParameter("Boundaries", "bnd", "Space boundaries", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCSpace gs = null;
            if (!DA.GetData(0, ref gs))
                return;
            IfcSpace space = gs.Value as IfcSpace;
            if (space == null)
                return;
            DA.SetData(0, space.GlobalId);
            DA.SetData(1, space.Name);
            DA.SetData(2, space.Description);
            DA.SetDataList(3, from x in space.ContainsElements from y in x.RelatedElements select GH_IFCProduct.Convert(y));
            // Index 4 is Long Name because no Virtual list is registered in this class.
            DA.SetData(4, space.LongName);
            DA.SetData(5, space.PredefinedType.ToString());
            DA.SetData(6, space.mElevationWithFlooring);
            // Boundaries are last at index 7, still one wrapper per BoundedBy relationship.
            DA.SetDataList(7, from x in space.BoundedBy select new GH_IFCRelSpaceBoundary(x));
        }
        /// <summary>
        /// Suffix differs from the other three classes.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(ComponentSettings.GuidPrefix + "ab84"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vgd;
            }
        }
    }
    /// <summary>
    /// Seven outputs with no Boundaries. It is the only class that gathers physical elements
    /// through Extract instead of the containment relationships.
    /// </summary>
    public class prireVikSpace_OBSOLETE : prireVikImportComponent
    {
        public prireVikSpace_OBSOLETE()
          : base(ComponentSettings.NamePrefix + "IFC Space", "Space", "Imports IFC space from provided spatial element or input string", ComponentSettings.Category, ComponentSettings.SubCategoryPrefix + "0" +"Import")
        { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Space", "IFC", "Space", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("GlobalId", "gid", "GlobalId of entity", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "nam", "Name of entity", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "dsc", "Description", GH_ParamAccess.item);
            // Only this layout describes output 3 as just "Physical".
            pManager.AddGeometryParameter("Physical", "opg", "Physical", GH_ParamAccess.list);
            pManager.AddTextParameter("Long Name", "nam", "Long Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Predefined Type", "ptp", "Predefined Type", GH_ParamAccess.item);
            pManager.AddTextParameter("Elevation With Flooring", "elf", "Elevation with flooring of space", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCSpace gs = null;
            if (!DA.GetData(0, ref gs))
                return;
            IfcSpace space = gs.Value as IfcSpace;
            if (space == null)
                return;
            DA.SetData(0, space.GlobalId);
            DA.SetData(1, space.Name);
            DA.SetData(2, space.Description);
            // Extract<IfcProduct> supplies the products. ConvertAll maps each one through
            // GH_IFCProduct.Convert into a list of the same length and order.
            DA.SetDataList(3, space.Extract<IfcProduct>().ConvertAll(new Converter<IfcProduct, GH_IFCProduct>(x => GH_IFCProduct.Convert(x))));
            DA.SetData(4, space.LongName);
            DA.SetData(5, space.PredefinedType.ToString());
            // Index 6 is the last output here; nothing follows the elevation.
            DA.SetData(6, space.mElevationWithFlooring);
        }
        /// <summary>
        /// Suffix differs from the other three classes.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(ComponentSettings.GuidPrefix + "2224"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vgd;
            }
        }
    }
}
