/*
 * Grasshopper components that each take one IFC product wrapped in GH_IFCProduct and expose part
 * of it: Rhino geometry generated from its representations, a swept-solid profile, representation
 * items chosen by identifier, or its attributes, placement and shape. Every SolveInstance first
 * runs a base routine, then reads the product input and returns early, with outputs unset, when
 * the input is missing or its Value is not an IfcProduct. The two obsolete geometry classes derive
 * from prireVikProductGeometry and call SolveInstanceIFCImport, while the other classes derive
 * from prireVikImportComponent and call base.SolveInstance. Geometry is produced by
 * GenerateGeometry with options built from the product's own Database. The obsolete components
 * then duplicate and scale every piece, while ProductSS passes the result through unscaled.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Hidden variant that adds two optional text inputs, Identifier and Context Type, which become
    /// a regex style pattern in the generation options; it then scales the generated geometry like
    /// its sibling below.
    /// </summary>
    public class prireVikProductGeometry1_OBSOLETE : prireVikProductGeometry
    {
        public prireVikProductGeometry1_OBSOLETE()
          : base()
        {
            // Hidden turns off this component's viewport preview. The Exposure override below
            // separately keeps it off the toolbar, so it only appears in definitions that already
            // contain it.
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGeometryParameter("IfcItem", "Item", "IfcItem", GH_ParamAccess.item);

            pManager.AddTextParameter("Identifier", "Id", "The Representation Identifer of the IfcShapeModel in the IfcProductDefinitionShape of the IfcProduct to be used", GH_ParamAccess.item);
            pManager.AddTextParameter("Context Type", "Context", "The Representation Type of the IfcShapeModel in the IfcProductDefinitionShape of the IfcProduct to be used", GH_ParamAccess.item);
            // Only the product input at index 0 is required. Indices 1 and 2 are the two text
            // inputs added just above, so leaving both unconnected generates geometry with no
            // style pattern.
            pManager[1].Optional = pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "Geometry", "Geometry generated based on Geometric Representation of Product", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Runs the base import step on every solve, before any input is read, so it still
            // happens when the product input turns out to be missing.
            SolveInstanceIFCImport(DA);
            GH_IFCProduct prod = null;
            if (!DA.GetData(0, ref prod))
                return;
            // A wrapped value that is some other IFC entity ends the solve here and leaves the
            // Geometry output empty rather than raising an error.
            if (!(prod.Value is IfcProduct))
                return;
            IfcProduct ifc = prod.Value as IfcProduct;
            // The options are tied to the product's own database, so entities from different
            // models each use their own settings.
            IfcRepresentationItem.GeometryGenerateOptions rio = new IfcRepresentationItem.GeometryGenerateOptions(ifc.Database);
            // Starting from empty strings means an unconnected optional input fails the
            // IsNullOrEmpty checks below and sets no pattern.
            string identifier = "";
            string type = "";
            DA.GetData(1, ref identifier);
            DA.GetData(2, ref type);
            IfcStyledItem.StyleSettings style = new IfcStyledItem.StyleSettings();
            if (!string.IsNullOrEmpty(identifier))
            {
                // The input text is compiled as a .NET regular expression, not matched literally,
                // so characters such as '.', '*' or '(' act as pattern syntax, and an invalid
                // pattern makes the Regex constructor throw ArgumentException.
                style.Pattern = new System.Text.RegularExpressions.Regex(identifier);
                rio.StyleContext = style;
            }
            // Both inputs write to the same style object, so when both are supplied, the Context
            // Type pattern is the one left in style.Pattern.
            if (!string.IsNullOrEmpty(type))
            {
                style.Pattern = new System.Text.RegularExpressions.Regex(type);
               
                rio.StyleContext = style;
            }
            // mCache is the component's cache field, handed to GenerateGeometry on each solve.
            List<GeometryBase> geometry = ifc.GenerateGeometry(rio, mCache);
            
            // A null or empty result skips SetDataList entirely, so the output stays empty instead
            // of receiving an empty list.
            if (geometry != null && geometry.Count > 0)
            {
                // The factor multiplies the database's ScaleSI by the global mScaleToCAD. For
                // example, ScaleSI 0.001 with mScaleToCAD 1 gives 0.001, so a 2000-unit length
                // comes out as 2, and a factor of 1 leaves sizes unchanged.
                double scale = ifc.Database.ScaleSI * SolviFen.GGRhino.mScaleToCAD;
                List<GeometryBase> scaled = new List<GeometryBase>();
                foreach (GeometryBase gb in geometry)
                {
                    // RhinoCommon's Scale changes geometry in place. Duplicating first leaves the
                    // objects returned by GenerateGeometry untouched, so scaling happens on copies only.
                    GeometryBase dup = gb.Duplicate();
                    dup.Scale(scale);
                    scaled.Add(dup);
                }
                DA.SetDataList(0, scaled);
            }
        }
        /// <summary>
        /// Grasshopper matches saved definitions to component classes by this GUID, so it must stay
        /// fixed for existing files to load this obsolete component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{e422448b-fe96-489f-ad57-4b5cb7999b08}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgg; } }
    }

    /// <summary>
    /// Hidden single-input variant: it generates geometry with default options for the product's
    /// database, with no identifier or context filtering, then scales each piece the same way as
    /// the class above.
    /// </summary>
    public class prireVikProductGeometry_OBSOLETE : prireVikProductGeometry
    {
        public prireVikProductGeometry_OBSOLETE()
          : base()
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFC Representation Item", "RepItem", "IFC Representation Item", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "Geo", "Geometry generated based on Geometric Representation of Product", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Same order as the sibling class: the base import step runs before the product input
            // is read.
            SolveInstanceIFCImport(DA);
            GH_IFCProduct prod = null;
            if (!DA.GetData(0, ref prod))
                return;
            if (!(prod.Value is IfcProduct))
                return;
            IfcProduct ifc = prod.Value as IfcProduct;
            IfcRepresentationItem.GeometryGenerateOptions rio = new IfcRepresentationItem.GeometryGenerateOptions(ifc.Database);
            // No style pattern is set on these options, so generation uses whatever defaults
            // GenerateGeometryOptions carries for this database.
            List<GeometryBase> geometry = ifc.GenerateGeometry(rio, mCache);
            if (geometry != null && geometry.Count > 0)
            {
                // Same factor as the sibling class, for example 0.001 × 1 = 0.001 turns a
                // 2000-unit length into 2.
                double scale = ifc.Database.ScaleSI * SolviFen.GGRhino.mScaleToCAD;
                List<GeometryBase> scaled = new List<GeometryBase>();
                foreach (GeometryBase gb in geometry)
                {
                    // Scale acts in place, so each item is copied before scaling and the list
                    // returned by GenerateGeometry is not modified.
                    GeometryBase dup = gb.Duplicate();
                    dup.Scale(scale);
                    scaled.Add(dup);
                }
                DA.SetDataList(0, scaled);
            }
        }
        /// <summary>
        /// Fixed identifier that lets saved definitions keep resolving to this hidden component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{BAB11D37-B947-4F49-9229-C55B1A89ECBE}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgg; } }
    }
    /// <summary>
    /// Returns the swept-area solid that extractProfile finds on the product, or null when none is
    /// found; the placement and boolean operands it also collects are discarded.
    /// </summary>
    public class prireVikProductDetectSweep : prireVikImportComponent
    {
        public prireVikProductDetectSweep()
          : base("ifcProduct.DetectSweep", "DetectSweep", "If product representation is a single swept solid, its position, curve and depth are returned", ggComponentCategories.ROOT_PATH, "Geometry")
        {
            Hidden = true;
        }
        /// <summary>
        /// Listed on the primary toolbar tier, while Hidden in the constructor only turns off its
        /// viewport preview.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfC Product", "IfcProduct", "IfC Product", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Sweep Representation", "IfcSweptAreaSolid", "Sweep Representation", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The base import step runs before the input is read, as in the other
            // prireVikImportComponent classes.
            base.SolveInstance(DA);
            GH_IFCProduct prod = null;
            if (!DA.GetData(0, ref prod))
                return;
            if (!(prod.Value is IfcProduct))
                return;
            IfcProduct ifc = prod.Value as IfcProduct;

            // Plane.Unset marks the position as not yet assigned before extractProfile runs.
            Plane pos = Plane.Unset;
            IfcSweptAreaSolid profile = null;
            // The list has to exist before the call because extractProfile receives it by value
            // and adds to it, not by ref.
            List<IfcBooleanOperand> bools = new List<IfcBooleanOperand>();
            // extractProfile fills pos, profile and bools by reference. Only profile is passed on from this
            // component.
            ifc.extractProfile(ref pos, ref profile, bools);
            // When no profile was found the output is explicitly set to null, rather than left
            // untouched, so downstream components see a null item.
            DA.SetData(0, profile == null ? null : GH_IFCSweptAreaSolid.CastAs(profile));
        }
        public override Guid ComponentGuid { get { return new Guid("175b8c73-2b2f-40e2-be37-5fdbdbb564ef"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgg; } }
    }

    /// <summary>
    /// Filters the product's representations by identifier text and outputs the items of every
    /// matching representation as one flat list.
    /// </summary>
    public class prireVikProductRepresentationByIdentifier : prireVikImportComponent
    {
        public prireVikProductRepresentationByIdentifier()
        : base("ifcProduct.RepresentationByIdentifier", "RepresentationId", "Extract IfcShapeModel by Identifier from IfcProduct", ggComponentCategories.ROOT_PATH, "Geometry")
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure
        {

            get
            {
                return GH_Exposure.primary;
            }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Identifier comes first and defaults to "Body", so the component works with only the
            // product connected.
            pManager.AddTextParameter("Representation Identifier", "Identifier", "Representation Identifier", GH_ParamAccess.item, "Body");
            pManager.AddGeometryParameter("Product", "Product", "Product", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representations", "Representations", "Representations", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string identifier = null;
            GH_IFCProduct prod = null;
            // Returns without output if the identifier cannot be read, for example when it is fed
            // an empty data item.
            if (!DA.GetData(0, ref identifier))
                return;
            if (!DA.GetData(1, ref prod))
                return;
            // A product without an IfcProductDefinitionShape ends the solve here, so the
            // Representation.Representations chain below is only reached when Representation is
            // non-null.
            if (!(prod.Value is IfcProduct) || (prod.Value as IfcProduct).Representation == null)
                return;
            // string.Compare with ignoreCase false is case-sensitive, so "body" does not match
            // "Body". When several representations share the identifier, SelectMany joins their
            // items in order, each wrapped by makeGoo, and no match gives an empty list.
            DA.SetDataList(0, (prod.Value as IfcProduct).Representation.Representations.Where(a => string.Compare(a.RepresentationIdentifier, identifier, false) == 0).SelectMany(a => a.Items).Select(a => GH_IFCRepresentationItem.makeGoo(a)));
        }
        public override Guid ComponentGuid { get { return new Guid("2b79ef11-ac20-40f2-9d23-9f83d13ef74c"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgg; } }
    }
    /// <summary>
    /// Splits a product into eight outputs: GlobalId, Name, Description, ObjectType, defining type,
    /// property sets, placement and definition shape.
    /// </summary>
    public class prireVikProduct : prireVikImportComponent
    {
        public prireVikProduct()
          : base("ifcProduct", "Product", "Extract Relevant information from IFC Product", ggComponentCategories.ROOT_PATH, "Geometry")
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcProduct", "Product", "IfcProduct", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            int index = pManager.AddTextParameter("IfcGlobalId", "Id", "The GUID for the IFC Product", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Name", "Name", "The Name of the IFC Product", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Description", "Description", "The Description of the IFC Product", GH_ParamAccess.item);
            index = pManager.AddTextParameter("ObjectType", "Type", "The IFC Product Type", GH_ParamAccess.item);
            pManager.AddGenericParameter("Type", "Type", "The IFC Type Product which defines the Product", GH_ParamAccess.list);
            pManager.AddGeometryParameter("Property Set", "Type", "Property Sets for Product", GH_ParamAccess.item);
            pManager.AddGenericParameter("Object Placement", "Object Placement", "Object Placement of the Product", GH_ParamAccess.item);
            pManager.AddGeometryParameter("IfcProductDefinitionShape", "ProductDefinitionShape", "The IfcProductDefinitionShape", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct prod = null;
            if (!DA.GetData(0, ref prod))
                return;
            // mModel is taken from the wrapped value's database before the IfcProduct check, so it
            // is updated even when the solve then returns early.
            mModel = prod.Value.Database;
            if (!(prod.Value is IfcProduct))
                return;
            IfcProduct ifc = prod.Value as IfcProduct;
            DA.SetData(0, new GH_String(ifc.GlobalId));
            DA.SetData(1, new GH_String(ifc.Name));
            DA.SetData(2, new GH_String(ifc.Description));
            DA.SetData(3, new GH_String(ifc.mObjectType));
            // Output 4 is set only when a type relationship exists. The `as` cast yields null when
            // the relating type is not an IfcTypeProduct.
            if (ifc.IsTypedBy != null)
                DA.SetData(4, new GH_IFCTypeProduct(ifc.IsTypedBy.RelatingType as IfcTypeProduct));
            // Flattens the property definitions of every IsDefinedBy relationship into one list.
            // For example, two relationships holding 2 and 3 definitions give 5 entries.
            List<IfcPropertySetDefinition> psets = ifc.IsDefinedBy.SelectMany(a => a.RelatingPropertyDefinition).ToList();
            // With no property definitions, output 5 is left unset rather than given an empty
            // list.
            if (psets.Count > 0)
                DA.SetDataList(5, psets.ConvertAll(a => GH_IFCPropertySetDefinition.translate(a)));
            IfcObjectPlacement lp = ifc.ObjectPlacement;
            // Placement and definition shape, outputs 6 and 7, are each set only when present, so
            // a product without them leaves those outputs empty.
            if (lp != null)
                DA.SetData(6, GH_IFCObjectPlacement.makeGoo(lp));
            IfcProductDefinitionShape pds = ifc.Representation;
            if (pds != null)
                DA.SetData(7, new GH_IFCProductDefinitionShape(pds));
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{0CD299EE-3EB9-440D-A2D8-4C1A2F315DAA}"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vgg;
            }
        }
    }
    /// <summary>
    /// Same as prireVikProduct but without the property set output. Placement is wrapped with the
    /// constructor rather than dop.
    /// </summary>
    public class prireVikProductSS2 : prireVikImportComponent
    {
        /// <summary>
        /// Its seven outputs follow prireVikProduct's order with the property-set slot removed, so
        /// placement is index 5 and the definition shape is index 6.
        /// </summary>
        public prireVikProductSS2()
          : base("ifcProductSScd", "ProductSScd", "Extract Relevant information from IFC Product", ggComponentCategories.ROOT_PATH, "Geometry")
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Product", "Product", "Product", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            int index = pManager.AddTextParameter("GUID", "GUID", "The GUID for the IFC Product", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Name", "Name", "The Name of the IFC Product", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "The Description of the IFC Product", GH_ParamAccess.item);
            index = pManager.AddTextParameter("ObjectType", "Type", "The IFC Product Type", GH_ParamAccess.item);
            pManager.AddGenericParameter("Type", "Type", "The IFC Type Product which defines the Product", GH_ParamAccess.item);
            pManager.AddGenericParameter("ObjectPlacement", "Object Placement", "Object Placement of the Product", GH_ParamAccess.item);
            pManager.AddGeometryParameter("IfcProductDefinitionShape", "Product Definition Shape", "The IfcProductDefinitionShape", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct prod = null;
            if (!DA.GetData(0, ref prod))
                return;
            // As in prireVikProduct, mModel is set from the database before the value is confirmed
            // to be an IfcProduct.
            mModel = prod.Value.Database;
            if (!(prod.Value is IfcProduct))
                return;
            IfcProduct ifc = prod.Value as IfcProduct;
            DA.SetData(0, new GH_String(ifc.GlobalId));
            DA.SetData(1, new GH_String(ifc.Name));
            DA.SetData(2, new GH_String(ifc.Description));
            DA.SetData(3, new GH_String(ifc.mObjectType));
            // The type output is set only when the product has a typing relationship, otherwise
            // index 4 stays empty.
            if (ifc.IsTypedBy != null)
                DA.SetData(4, new GH_IFCTypeProduct(ifc.IsTypedBy.RelatingType as IfcTypeProduct));
            IfcObjectPlacement lp = ifc.ObjectPlacement;
            if (lp != null)
                DA.SetData(5, new GH_IFCObjectPlacement(lp));
            IfcProductDefinitionShape pds = ifc.Representation;
            if (pds != null)
                DA.SetData(6, new GH_IFCProductDefinitionShape(pds));
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("79ea3398-5d6a-4ec0-b2cf-49e35766f007"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vgg;
            }
        }
    }
    /// <summary>
    /// Outputs name, description, GlobalId and the product's generated geometry, with no scaling
    /// applied.
    /// </summary>
    public class prireVikProductSS : prireVikImportComponent
    {
        public prireVikProductSS()
          : base("ProductSS", "ProductSS", ".", ggComponentCategories.ROOT_PATH, "Geometry")
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Product", "Product", "Product", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            int index = pManager.AddTextParameter("Name", "Name", "The Name of the IFC Product", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Guid", "Guid", "Guid", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Sub elements", "SubItems", "Sub elements", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct prod = null;
            // A missing input or a non-product value both reach this branch, which sets the
            // geometry output to null explicitly before returning. The three text outputs are
            // simply not set.
            if (!DA.GetData(0, ref prod) || !(prod.Value is IfcProduct))
            {
                DA.SetDataList(3, null);
                return;
            }
            IfcProduct ifc = prod.Value as IfcProduct;
            // Name is passed as a plain string and left to Grasshopper's conversion, while the
            // next two values are wrapped in GH_String.
            DA.SetData(0, ifc.Name);
            DA.SetData(1, new GH_String(ifc.Description));
            DA.SetData(2, new GH_String(ifc.GlobalId));
            // Unlike the obsolete geometry components, this call passes null for the cache and
            // does not duplicate or scale the result, so the geometry goes out in the units
            // GenerateGeometry produces.
            List<GeometryBase> geom = ifc.GenerateGeometry(new IfcRepresentationItem.GeometryGenerateOptions(ifc.Database), null);
            DA.SetDataList(3, geom);
        }
        public override Guid ComponentGuid
        {
            // Saved definitions locate this component by this GUID, so changing it would break
            // files that already use it.
            get { return new Guid("00858729-38bd-4c61-A2DC-50B464F845FD"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vgg;
            }
        }
    }
}
