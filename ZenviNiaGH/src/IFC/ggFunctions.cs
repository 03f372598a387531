/*
 * Grasshopper components that edit or create IFC data with the ZenviNia.Ifc library. The split
 * component walks every product under the project's root element. It can first move product
 * geometry into a chosen plane. It then regenerates each product's body items, breaks meshes made
 * of disjoint pieces into separate items, and gives every extra item its own duplicated product.
 * The normalize component loads an IFC file and writes it out under a chosen release. The
 * classification components build classifications and references in
 * belvaFenPriority.Instance.Database, or duplicate a Uniclass 2015 reference into it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Geometry;
using System;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using Grasshopper;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Component that splits body geometry made of disconnected pieces so each piece ends up on its
    /// own product. It edits the input project's database in place and returns the same project
    /// wrapper.
    /// </summary>
    public class ggSplitDisjoint : ggGuidCompIFC
    {
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        public ggSplitDisjoint() : base(string.Concat(ggGHConstants.NamePrefix, "Split Disjoint Parts"),"Split Disjoint", "Split disjoint parts within Products to separate IfcProduct", ggGHConstants.Category, string.Concat(ggGHConstants.SubCategoryPrefix, "0: IFC"))
        {
            Hidden = true;
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC Project", "Project", "IFC Project or an IfcSpatialElement to look for products", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "Plane", "World Placement", GH_ParamAccess.item);
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC Project", "Project", "IFC Project", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // The project wrapper read here is also the one returned at the end, so every change
            // below lands in the database the caller passed in.
            GH_IFCProject gh_p = null;
            if (DA.GetData(0, ref gh_p) == false)
                return;
            IfcProject project = gh_p.Value as IfcProject;
            DatabaseIfc db = project.Database;

            // Products are gathered from the project's root element, whatever spatial element was
            // wired in. The same list is used by both the optional plane pass and the split pass.
            IfcSpatialElement root = db.Project.RootElement();
            List<IfcProduct> products = root.Extract<IfcProduct>();
            // The plane input is optional, so the whole transform block runs only when a plane is
            // actually supplied.
            Plane plane = Plane.Unset;
            if (DA.GetData(1, ref plane))
            {
                // One change-of-basis transform between world XY and the given plane is applied to
                // every representation item of every product.
                IfcRepresentationItem.PointTransformer t = new IfcRepresentationItem.PointTransformer(Transform.ChangeBasis(Plane.WorldXY, plane));
                foreach (IfcProduct product in products)
                {
                    if (product.Representation != null)
                    {
                        foreach (IfcRepresentationItem item in product.Representation.Representations.SelectMany(x => x.Items))
                            item.TransformGeometry(t);
                    }
                }
                (root.ObjectPlacement as IfcLocalPlacement).RelativePlacement = new IfcAxis2Placement3D(project.Database, plane);
            }
            // A single geometry cache is created outside the loop and passed to every
            // GenerateGeometry call, so it is shared across all products.
            IfcProduct.GeometryCache cache = new IfcProduct.GeometryCache();
            foreach (IfcProduct product in products)
            {
                if (product.Representation != null)
                {
                    // Only the body shape representation is examined. Other representations of the
                    // product are left untouched.
                    IfcShapeModel model = product.Representation.bodyShape();
                    IfcRepresentationItem.GeometryGenerateOptions options = new IfcRepresentationItem.GeometryGenerateOptions(product.Database);
                    // Both option objects are built once per product and reused for every item of
                    // that product.
                    options.MaxFacesFacetedAsBrep = 100;
                    List<IfcGeometricRepresentationItem> items = new List<IfcGeometricRepresentationItem>();
                    IfcRepresentationItem.GeometryToIfcOptions opts = new IfcRepresentationItem.GeometryToIfcOptions();
                    // These conversion options are passed both to the solid conversion of closed
                    // pieces and to the face-set construction of open pieces.
                    opts.TriangulateNonPlanarQuads = false;
                    foreach (IfcRepresentationItem item in model.Items)
                    {
                        // Mapped items are skipped and never added to items. They are left out of
                        // the count test below and kept on the original product after the clear
                        // at the end.
                        if (!(item is IfcMappedItem))
                        {
                            IfcGeometricRepresentationItem igri = item as IfcGeometricRepresentationItem;
                            List<IfcRepresentationItem> dependent = new List<IfcRepresentationItem>();
                            // Each geometric item is regenerated into Rhino geometry so that mesh
                            // connectivity can be tested.
                            List<GeometryBase> geometries = igri.GenerateGeometry(options, cache, ref dependent);
                            // Only a single resulting geometry is examined further. A single
                            // non-mesh geometry, or a mesh with one piece, keeps the original item.
                            if (geometries.Count == 1)
                            {
                                // A non-mesh result makes the cast null. Such an item is kept as
                                // is, the same as a mesh that has only one connected part.
                                Mesh mesh = geometries[0] as Mesh;
                                if (mesh != null && mesh.DisjointMeshCount > 1)
                                {
                                    // Both the disjoint count and the split result are checked,
                                    // and a split that yields fewer than two meshes keeps the
                                    // original item.
                                    Mesh[] split = mesh.SplitDisjointPieces();
                                    if (split != null && split.Length > 1)
                                    {
                                        IfcRepresentationItem.GeometryOptimizeOptions opt = new IfcRepresentationItem.GeometryOptimizeOptions(project.Database);
                                        foreach(Mesh mMesh in split)
                                        {
                                            // Closed pieces become solid models. Open pieces are
                                            // wrapped in a face-based surface model built from a
                                            // connected face set.
                                            if(mMesh.IsClosed)
                                            {
                                                // A single closed mesh can yield more than one
                                                // solid, and every solid returned is appended to
                                                // items.
                                                IEnumerable<IfcGeometricRepresentationItem> solids = IfcSolidModel.ConvertMesh(project.Database, mMesh, opts, true);
                                                if (solids != null && solids.Count()>0)
                                                {
                                                    items.AddRange(solids);
                                                }
                                                else
                                                {
                                                    // Returning here stops the whole solve without
                                                    // setting the output. Products handled earlier in
                                                    // the loop keep the changes already made to them.
                                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Disjoint create invalid BREP");
                                                    return;
                                                }
                                            }
                                            else items.Add(new IfcFaceBasedSurfaceModel(new IfcConnectedFaceSet(product.Database, mMesh, opts)));
                                        }
                                    }
                                    else items.Add(igri);
                                }
                                else items.Add(igri);
                            }
                            else
                            {
                                // Any item whose generation gives zero or several geometries ends
                                // the solve in the same way.
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Geometry conversion to BREP failed");
                                return;
                            }
                        }
                    }
                    // Items only outnumber the original non-mapped items when some split produced
                    // extra pieces. Example: two body items A and B, with B splitting into three
                    // pieces, give items [A, p1, p2, p3]. The count is 4, which is more than 2, so
                    // the product is split.
                    if (items.Count > model.Items.Count(x => !(x is IfcMappedItem)))
                    {
                        // Removing the product from a relationship changes IsDefinedBy while it is
                        // being walked, which is why the filtered list is copied first. The
                        // original product is detached from its property-set relationships before
                        // any duplicate is made.
                        foreach (IfcRelDefinesByProperties pd in product.IsDefinedBy.Where(x => x.RelatingPropertyDefinition is IfcPropertySetDefinition).ToList()) //need to copy
                            pd.RelatedObjects.Remove(product);
                        ShapeRepresentationType t = ShapeRepresentationType.SolidModel;
                        // TryParse sets t to the default value when it fails, so SolidModel is
                        // assigned again explicitly. The new representations then reuse the
                        // original's type whenever its name parses.
                        if (!Enum.TryParse(model.RepresentationType, out t))
                            t = ShapeRepresentationType.SolidModel;
                        DuplicateOptions dupOptions = new DuplicateOptions(db.Tolerance);
                        IfcGeometricRepresentationContext context = model.ContextOfItems as IfcGeometricRepresentationContext;
                        // The counter supplies the suffixes "1", "2", and so on to the forced
                        // duplicates. In the example above, p1, p2 and p3 go to duplicates 1, 2
                        // and 3.
                        int i = 1;
                        // Every item after the first gets its own product, including items that
                        // were never split. In [A, B, p1] with B unsplit, B also moves to a
                        // duplicate.
                        foreach (IfcGeometricRepresentationItem item in items.Skip(1))
                        {
                            IfcElement e = db.Factory.ForcedDuplicate(product, dupOptions, (i++).ToString()) as IfcElement;
                            // Each duplicate's representation holds exactly one item, in the
                            // original model's context and with the parsed representation type.
                            e.Representation = new IfcProductDefinitionShape(new IfcShapeRepresentation(context, item, t));
                        }
                        // Clearing and re-adding only after the duplicates are made keeps items[0]
                        // on the original product. Any mapped items that were skipped above are
                        // added back to the original product.
                        List<IfcRepresentationItem> mapped = model.Items.Where(x => x is IfcMappedItem).ToList();
                        model.Items.Clear();
                        model.Items.Add(items[0]);
                        foreach (IfcRepresentationItem mappedItem in mapped)
                            model.Items.Add(mappedItem);
                    }
                }
            }
            DA.SetData(0, gh_p);
            return;
        }
        public override Guid ComponentGuid => new Guid("C2EF12A8-AC48-4abb-8CCB-E7EE0B394F63");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.ComponentIcon;
    }
    /// <summary>
    /// Component that rewrites an IFC file on disk under a selected release.
    /// </summary>
    public class ggNormalizeIFC : ggGuidCompIFC
    {
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        public ggNormalizeIFC() : base(string.Concat(ggGHConstants.NamePrefix, "Normalize IFC File"), "Normalize", "Normalize IFC file", ggGHConstants.Category, string.Concat(ggGHConstants.SubCategoryPrefix, "0: IFC"))
        {
            Hidden = true;
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Input", "Input", "Input file path", GH_ParamAccess.item);
            pManager.AddTextParameter("Output", "Output", "Output file path", GH_ParamAccess.item);
            // The enum member names are listed in the input description and attached as named
            // values, so the integer input can be chosen by name.
            Type t = typeof(ReleaseVersion);
            string[] values = Enum.GetNames(t);
            // The integer default of 9 is cast directly to ReleaseVersion when the input is read.
            int index = pManager.AddIntegerParameter("Version", "Version", "Version: " + ggGHBasic.ListPaths(values), GH_ParamAccess.item, 9);

            ggGHBasic.AddNamedValues(pManager[2] as Grasshopper.Kernel.Parameters.Param_Integer, values);
            pManager.AddGenericParameter("Transformation", "CoordinateOperation", "IFCCoordinateOperation to apply", GH_ParamAccess.item);
            pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Output", "Output", "Output file path", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string filePath = "";
            string outputPath = "";
            if (!DA.GetData(0, ref filePath) || !DA.GetData(1, ref outputPath))
                return;
            // This release is used only if the version input yields no value. Because the input
            // has a default, that case is uncommon.
            ReleaseVersion version = ReleaseVersion.IFC4X3_RC2;
            int iver = (int)version;
            if (DA.GetData(2, ref iver))
            {
                try
                {
                    version = (ReleaseVersion)iver;
                }
                catch (Exception)
                {
                }
            }

            // The input file is loaded into one database. A second database is constructed from it
            // with Release set, and only that second database is written.
            ZenviNia.Ifc.DatabaseIfc model = new ZenviNia.Ifc.DatabaseIfc(filePath);
            GH_IFCCoordinateOperation coordinateOp = null;
            DA.GetData(3, ref coordinateOp);
            // The output database is disposed of right after writing. Only the path string is
            // returned, so later components must reopen the file to use it.
            ZenviNia.Ifc.DatabaseIfc s = new ZenviNia.Ifc.DatabaseIfc(model) { Release = version };
            s.WriteFile(outputPath);
            s.Dispose();
            DA.SetData(0, outputPath);
        }
        public override Guid ComponentGuid => new Guid("A7A593E7-5EBD-4910-9AE7-F0C417488AD1");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.ComponentIcon;
    }
    /// <summary>
    /// Component that creates an IfcClassification in the shared database and outputs it wrapped
    /// for Grasshopper.
    /// </summary>
    public class ggCreateIfcClassification : ggGHComp
    {
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        public ggCreateIfcClassification() : base(string.Concat(ggGHConstants.NamePrefix, "Create IFC Classification"), "New Classificaiton", "Create an IfcClassification", ggGHConstants.Category, string.Concat(ggGHConstants.SubCategoryPrefix, "0: IFC"))
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Classification Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Classification Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Source", "Source", "Classification Source", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Edition", "Edition", "Classification Edition", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Date", "Date", "Classification Edition Date", GH_ParamAccess.item);
            pManager.AddTextParameter("Specification", "Specification", "Classification Specification", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Reference Tokens", "Tokens", "Classification Reference Tokens", GH_ParamAccess.list);
            Grasshopper.Kernel.IGH_Param iList = pManager[1];
            Grasshopper.Kernel.IGH_Param iProductType = pManager[2];
            Grasshopper.Kernel.IGH_Param iProductDefinition = pManager[3];
            Grasshopper.Kernel.IGH_Param iType = pManager[4];
            Grasshopper.Kernel.IGH_Param iUri = pManager[5];
            Boolean bool1, bool2, bool3, bool4;
            // The chained assignments make inputs 1 to 6 optional, which leaves only the name
            // required. The local variable names do not match the parameters they refer to.
            iUri.Optional = bool4 = pManager[6].Optional = true;
            iType.Optional = bool3 = bool4;
            iProductDefinition.Optional = bool2 = bool3;
            iProductType.Optional = bool1 = bool2;
            iList.Optional = bool1;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Classification", "Classification", "Classification", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string name = "";
            string source = "";
            string description = "";
            string edition = "";
            string specification = "";
            List<string> tokens = new List<string>();
            // DateTime.MinValue marks the absence of a date, so EditionDate is set only when a
            // different date value is received.
            GH_Time date = new GH_Time(DateTime.MinValue);
            // Nothing is created or output unless a name is supplied. The other inputs fall back
            // to their empty defaults.
            if (DA.GetData(0, ref name))
            {
                DA.GetData(1, ref description);
                DA.GetData(2, ref source);
                DA.GetData(3, ref edition);
                DA.GetData(4, ref date);
                DA.GetData(5, ref specification);
                DA.GetDataList(6, tokens);
                // The classification is created in belvaFenPriority.Instance.Database, not in any
                // project passed in. The token list read from input 6 is assigned directly as the
                // reference tokens.
                IfcClassification classification = new IfcClassification(belvaFenPriority.Instance.Database, name) { Source = source, Edition = edition, Description = description, Specification = specification, mReferenceTokens = tokens };
                if (date.Value != DateTime.MinValue)
                    (classification as IfcClassification).EditionDate = date.Value;
                setData(classification);
                DA.SetData(0, new GH_IFCClassification(classification));
            }
            return;
        }
        public override Guid ComponentGuid => new Guid("7DFD70F6-865D-4ba8-AEA1-BF199151A7C5");
        protected override Bitmap Icon => Properties.Resources.ComponentIcon;
    }
    /// <summary>
    /// Component that creates an IfcClassificationReference in the shared database, optionally
    /// linked to a parent classification.
    /// </summary>
    public class ggCreateIfcClassificationReference : ggGHComp
    {
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        public ggCreateIfcClassificationReference() : base(string.Concat(ggGHConstants.NamePrefix, "Create IFC Classification Reference"), "New Classification Reference", "Create an IfcClassificationReference", ggGHConstants.Category, string.Concat(ggGHConstants.SubCategoryPrefix, "0: IFC"))
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Location", "URI", "Classification reference Uri", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Identification", "Identification", "Classification reference Identification", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "Name", "Classification Name", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Classification", "Classification", "Parent classification", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Classification Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Sort", "Sort", "Classification Sort", GH_ParamAccess.item, "");
            Grasshopper.Kernel.IGH_Param iList = pManager[0];
            Grasshopper.Kernel.IGH_Param iProductType = pManager[1];
            Grasshopper.Kernel.IGH_Param iProductDefinition = pManager[2];
            Grasshopper.Kernel.IGH_Param iType = pManager[3];
            Boolean bool1, bool2, bool3, bool4;
            // The chain marks all six inputs optional, so a reference can be built with every text
            // value left empty.
            pManager[4].Optional = bool4 = pManager[5].Optional = true;
            iType.Optional = bool3 = bool4;
            iProductDefinition.Optional = bool2 = bool3;
            iProductType.Optional = bool1 = bool2;
            iList.Optional = bool1;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Classification Reference", "Reference", "Classification Reference", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string uri = "";
            string identification = "";
            string name = "";
            string description = "";
            string sort = "";
            // The return values are ignored here. Each text input keeps its default empty string
            // when it is not supplied.
            DA.GetData(0, ref uri);
            DA.GetData(1, ref identification);
            DA.GetData(2, ref name);
            DA.GetData(4, ref description);
            DA.GetData(5, ref sort);
            // The reference is created in belvaFenPriority.Instance.Database before the parent is
            // read, so it exists even when no parent is connected.
            IfcClassificationReference classificationReference = new IfcClassificationReference(belvaFenPriority.Instance.Database) { Location = uri, Identification = identification, Name = name, Description = description, Sort = sort };
            GH_IFCClassification classification = null;
            // The parent link is set from the wrapper's IfcClassificationReference property only
            // when input 3 supplies a classification.
            if (DA.GetData(3, ref classification))
                classificationReference.ReferencedSource = classification.IfcClassificationReference;
            setData(classificationReference);
            DA.SetData(0, new GH_IFCClassificationReference(classificationReference));
            return;
        }
        public override Guid ComponentGuid => new Guid("5F67213D-D5B7-44e2-94C3-4663CF0EB0A8");
        protected override Bitmap Icon => Properties.Resources.ComponentIcon;
    }
    /// <summary>
    /// Component that looks up a code in the Uniclass 2015 classification and outputs a copy of the
    /// matching reference.
    /// </summary>
    public class ggUniclass2015Classification : ggGHComp
    {
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        public ggUniclass2015Classification() : base(string.Concat(ggGHConstants.NamePrefix, "Uniclass 2015 Classification"), "CU-S", "Uniclass 2015 Classifications", ggGHConstants.Category, string.Concat(ggGHConstants.SubCategoryPrefix, "5: Classifications"))
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("CU-S Reference", "CU-S", "CU-S Reference", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Classification Reference", "Reference", "CU-S Reference as IFCClassification", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string item = "";
            if(DA.GetData(0, ref item))
            {
                // A null classification means the Uniclass data could not be obtained, and the
                // solve stops with an error and no output.
                IfcClassification classification = IfcClassification.Uniclass2015();
                if (classification == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to access IfcClassification Uniclass2015");
                    return;
                }
                // A code with no match produces an error naming the code, and no output is set.
                IfcClassificationReference reference = classification.FindItem(item, true);
                if(reference == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No item matching: " + item);
                    return;
                }
                // The matched reference is duplicated through the factory of
                // belvaFenPriority.Instance.Database. It is this copy, not the looked-up
                // reference, that is output and passed to setData.
                IfcClassificationReference refcopy = belvaFenPriority.Instance.Database.Factory.Duplicate<IfcClassificationReference>(reference);
                DA.SetData(0, new GH_IFCClassificationReference(refcopy));
                setData(refcopy);
            }
        }
        public override Guid ComponentGuid => new Guid("BB09509B-7469-4431-9AAA-F7EB731AB025");
        protected override Bitmap Icon => Properties.Resources.ComponentIcon;
    }
}
