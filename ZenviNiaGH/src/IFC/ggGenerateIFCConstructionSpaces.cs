/*
 * Reads an IFC model and distributes its elements among spatial elements that are defined by curve
 * segments, then writes one IFC file per spatial element plus a leftover copy of the source.
 * SolveInstance opens the model and builds a CompositionData, which holds one curve, start offset
 * and target database for each usable spatial element. When a filter is supplied, matching
 * elements with tessellated bodies are cut face by face into pieces that follow the nearest curve,
 * and each piece is tagged with length quantities by process. Every resulting element then goes
 * through CompositionData.Process, which copies it into the database of the curve closest to it.
 * Write runs last because it disposes those databases.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Grasshopper component with no outputs whose only effect is the IFC files written to disk
    /// while it solves.
    /// </summary>
    public class ggGenerateIFCConstructionSpaces : ggGuidCompIFC
    {
        /// <summary>
        /// Registers the component under the "01 Revit" subcategory of the general category.
        /// </summary>
        public ggGenerateIFCConstructionSpaces()
          : base("GenerateIFCConstructionSpaces", "IFCConstructionSpaces", "Generates Construction Spaces", Strings.General_Category, "01 Revit")
        {
            // Setting Hidden on a Grasshopper component turns its preview off, independently of
            // the toolbar exposure below.
            Hidden = true;
        }

        /// <summary>Exposure override for this component.</summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Read as a list of GH_IFCSpatialElement wrappers; only wrapped values that are
            // IfcSpatialElement with a curve segment representation end up as targets.
            pManager.AddGenericParameter("Spatial Elements", "SpatialElements", "Spatial Elements to use for generating construction spaces", GH_ParamAccess.list);
            // Path of the source IFC file; its base name and extension are reused for every output
            // file.
            pManager.AddTextParameter("File Location", "FileLoc", "File location of project", GH_ParamAccess.item);
            // This value drives DuplicateOptions and the tessellation deviation tolerance, while
            // curve generation uses the model's own tolerance.
            pManager.AddNumberParameter("Tolerance", "Tolerance", "Length tolerance for splitter detection.  Default is 0.002", GH_ParamAccess.item);
            // Name of the property set that is looked up on the matched spatial element and
            // attached to every element copied into its database.
            pManager.AddGenericParameter("Drawn Layer Name", "DrawnLayerName", "Quantity Set to use for drawn input elements during generation", GH_ParamAccess.item);
            // Holds a GH_IFCDelegate whose function decides which elements are split along the
            // curves, while rejected elements are still copied whole.
            pManager.AddGenericParameter("Extract Filter", "Filter", "Optionally only IfcElements that return true for this filter will be copied across.  Use something liek 'Item => item.IsDefinedByProperties(new string[]{ \"WallType\", \"CW\", \"Structural\", \"Wall\" })'.  'item' is of type IfcElement", GH_ParamAccess.item);
            // When true, each target database is set to the IFC2x3 release and coordination view
            // before elements are copied into it.
            pManager.AddBooleanParameter("IFC 2x3 files", "IFC 2x3 files", "Flag that 2x3 files are preferred", GH_ParamAccess.item, false);
            // Only the filter (input 4) is optional, and without it every element is copied whole
            // with no splitting.
            pManager[4].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
        }

        /// <summary>
        /// Holds the curves taken from the spatial elements and one target database per curve.
        /// Process sorts elements into those databases, and Write saves them. The lists mCurves,
        /// mTolerances, mComposites and mSpatialElements run in parallel, so entry j of each
        /// belongs to the same spatial element.
        /// </summary>
        internal class CompositionData
        {
            /// <summary>
            /// Separate database built from the source model, written to the RejectedElements
            /// folder.
            /// </summary>
            private DatabaseIfc mSrcDb = null;
            DuplicateOptions mOptions = null;
            /// <summary>
            /// Deviation tolerance used when generating the curves, overwritten by the constructor
            /// with the model tolerance.
            /// </summary>
            private double mTol = 0.00001;
            private double mAngTol = Math.PI / 180;
            string mLayerName = "";
            private List<IfcElement> mRejected = new List<IfcElement>();
            /// <summary>
            /// Exposed internally so SolveInstance can match vertices to the same curves used by
            /// Process.
            /// </summary>
            internal List<Curve> mCurves = new List<Curve>();
            /// <summary>
            /// Despite the name, holds each curve's start offset (its distance-along value, or 0),
            /// which is added to the lengths computed in process.
            /// </summary>
            internal List<double> mTolerances = new List<double>();
            private List<DatabaseIfc> mComposites = new List<DatabaseIfc>();
            private List<IfcSpatialElement> mSpatialElements = new List<IfcSpatialElement>();
            /// <summary>
            /// Only spatial elements whose representation's first item is an IfcCurveSegment are
            /// kept, so the lists can be shorter than the input and their indices need not match
            /// the input order.
            /// </summary>
            internal CompositionData(DatabaseIfc db, List<IfcSpatialElement> spatialElements, string layerName, double tol, double angTol, bool ifc2x3, DuplicateOptions options)
            {
                mTol = tol;
                mAngTol = angTol;
                mOptions = options;
                mLayerName = layerName;
                foreach (IfcSpatialElement se in spatialElements)
                {
                    IfcProductDefinitionShape shape = se.Representation;
                    // Spatial elements without a representation are skipped entirely and get no
                    // target database.
                    if (shape == null)
                        continue;
                    Curve curve = null;
                    // Only the first item across all representations is checked; any later items
                    // are ignored.
                    if (shape.Representations.SelectMany(x => x.Items).FirstOrDefault() is IfcCurveSegment cv)
                    {
                        IfcRepresentationItem.GeometryGenerateOptions opt = new IfcRepresentationItem.GeometryGenerateOptions(cv.Database);
                        opt.DeviationTolerance = tol;
                        curve = cv.GetCurve(opt, null);
                        double ht = 0;
                        // Only a linear placement carries an offset; for example, a segment placed
                        // 120 along its alignment gets an offset of 120, and all others get 0.
                        if (cv.Placement is IfcAxis2PlacementLinear axis2d)
                        {
                            if (axis2d.Location.DistanceAlong is double nnlm)
                                ht = nnlm;
                        }
                        // The four lists are appended together, which keeps index j aligned across
                        // curve, offset, spatial element and database.
                        mTolerances.Add(ht);
                        mCurves.Add(curve);
                        mSpatialElements.Add(se);
                        DatabaseIfc db2 = new DatabaseIfc(db);

                        // The release and model view are set on the intermediate database before
                        // the target database is built from it.
                        if(ifc2x3)
                        {
                            db2.Release = ReleaseVersion.IFC2x3;
                            db2.ModelView = ModelView.Ifc2x3Coordination;
                        }
                        mComposites.Add(new DatabaseIfc(db2));
                    }
                }
                // Built after the loop from the original model and kept apart from the per-curve
                // databases.
                mSrcDb = new DatabaseIfc(db);
            }

            /// <summary>
            /// Copies one element into the database of the curve whose closest point lies nearest
            /// to the centre of the element's bounding box. It then duplicates the spatial
            /// element's named property set into that database and relates it to the copy. Elements
            /// without a representation are not copied anywhere.
            /// </summary>
            internal void Process(IfcElement elem)
            {
                // Elements that are decomposed by or nest other elements are skipped, so only
                // elements without parts are copied.
                if (elem.mIsDecomposedBy.Count > 0)
                    return;
                if(elem.IsNestedBy.Count > 0)
                    return;
                double tol = mTol;
                IfcProductDefinitionShape shape = elem.Representation;
                if(shape != null)
                {
                    _ = shape.Representations[0].Items;
                    // The bounding-box centre stands in for the whole element when picking a
                    // curve.
                    BoundingBox bb = elem.GetBoundingBox(false);
                    Point3d pt = bb.Center;
                    double dist = double.MaxValue;
                    int index = 0;
                    double at = 0;
                    // Linear scan over all curves for the smallest closest-point distance; with
                    // equal distances the lower index wins, because the comparison is strict.
                    for (int j = 0; j < mCurves.Count; j++)
                    {
                        mCurves[j].ClosestPoint(pt, out at);
                        Point3d pp = mCurves[j].PointAt(at);
                        double d = pp.DistanceTo(pt);
                        if(d < dist)
                        {
                            dist = d;
                            index = j;
                        }
                    }
                    // The index found above selects the database, and the same index selects the
                    // spatial element below, because the lists are parallel.
                    DatabaseIfc db = mComposites[index];
                    // Duplicated with the shared options, so related downstream data is brought
                    // along as DuplicateOptions configures.
                    IfcElement elemC = db.Factory.Duplicate<IfcElement>(elem, mOptions);
                    // The property set is taken from the matched spatial element under the drawn
                    // layer name, and the same set is duplicated for every element sent to that
                    // space.
                    IfcPropertySet pset = mSpatialElements[index].FindPropertySet(mLayerName) as IfcPropertySet;
                    pset = db.Factory.Duplicate(pset, mOptions);
                    // The copied property set is attached to the copied element inside the target
                    // database.
                    pset.RelateObjectDefinition(elemC);
                }
            }
            /// <summary>
            /// Writes each target database to a subfolder named after its spatial element, as
            /// "&lt;name&gt; - &lt;space name&gt;&lt;ext&gt;", and then writes the source copy to
            /// "RejectedElements/&lt;name&gt;&lt;ext&gt;". After this call the target databases are
            /// disposed, so Process must not run again.
            /// </summary>
            internal void Write(string folderLoc, string name, string ext)
            {
                for (int i = 0; i < mSpatialElements.Count; i++)
                {
                    DatabaseIfc db = mComposites[i];
                    IfcSpatialElement se = mSpatialElements[i];
                    // A database with no context is not written, but it is still disposed below.
                    if(db.Context != null)
                    {
                        string dir = Path.Combine(folderLoc, se.Name);
                        Directory.CreateDirectory(dir);
                        db.WriteFile(Path.Combine(dir, name + " - " + se.Name + ext));
                    }
                    // Disposal happens whether or not the file was written, which ends the use of
                    // this composite.
                    db.Dispose();
                }
                if(mSrcDb.Context != null)
                {
                    string dir = Path.Combine(folderLoc, "RejectedElements");
                    Directory.CreateDirectory(dir);
                    mSrcDb.WriteFile(Path.Combine(dir, name + ext));
                }
            }
        }
        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Lets the base IFC component do its own setup before the inputs are read.
            base.SolveInstance(DA);
            List<GH_IFCSpatialElement> spatialElements = new List<GH_IFCSpatialElement>();
            string fileLoc = "";
            // Nothing happens unless both the spatial elements and the file location are supplied.
            if(DA.GetDataList(0, spatialElements) && DA.GetData(1, ref fileLoc))
            {
                // Default that is kept when the tolerance input gives no value.
                double tol = 0.002;
                DA.GetData(2, ref tol);
                ggBasic.printMessage("Opening " + fileLoc);
                // The whole source model is loaded from disk, and a new load happens on every
                // solve.
                DatabaseIfc db = new DatabaseIfc(fileLoc);
                // Model tolerances that are passed to CompositionData for curve generation,
                // separately from the user tolerance.
                double tolerance = db.Tolerance;
                double angleTolerance = db.ToleranceAngleRadians;
                {
                    ggBasic.printMessage("Opened " + fileLoc);
                    // Models without a root spatial element under the project stop the solve with
                    // an error and write nothing.
                    IfcSpatialElement se = db.Project.RootElement();
                    if (se == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No root spatial element defined in " + fileLoc);
                        return;
                    }
                    var u = se.Database.ScaleSI;
                    // Outputs go beside the saved Grasshopper document and not beside the IFC
                    // file.
                    string filename = OnPingDocument().FilePath;
                    string nakedFilename = System.IO.Path.GetFileNameWithoutExtension(fileLoc);
                    string fileExt = System.IO.Path.GetExtension(fileLoc);
                    string folderLoc = System.IO.Path.GetDirectoryName(filename);
                    // Every IfcElement under the project is gathered once, and both branches below
                    // iterate this list.
                    List<IfcElement> elements = db.Project.Extract<IfcElement>();
                    // Shared by element splitting, piece duplication and CompositionData.
                    // DuplicateDownstream is switched on for all of them.
                    DuplicateOptions options = new DuplicateOptions(tol) { DuplicateDownstream = true };
                    bool ifc2x3 = false;
                    // A missing flag means IFC4-style output, meaning the database default release
                    // is kept.
                    if (!DA.GetData(5, ref ifc2x3))
                        ifc2x3 = false;
                    string layerName = "";
                    // Without a layer name nothing is composed or written.
                    if (DA.GetData(3, ref layerName))
                    {
                        // Each wrapper value is cast to IfcSpatialElement, and the constructor
                        // then filters out those without curve geometry.
                        CompositionData cd = new CompositionData(db, spatialElements.ConvertAll(x => x.Value as IfcSpatialElement), layerName, tolerance, angleTolerance, ifc2x3, options);
                        GH_IFCDelegate<IfcElement, bool> gghb = null;
                        // With a filter, matching elements are split into per-curve pieces, while
                        // non-matching ones are copied whole.
                        if (DA.GetData(4, ref gghb))
                        {
                            Func<IfcElement, bool> d = gghb.m_function;
                            // Collects, for one matching element, every part or piece that must
                            // then be sent through Process.
                            foreach (IfcElement elem in elements)
                            {
                                // Matching elements never reach the cd.Process(elem) call below,
                                // because of the continue further down.
                                if (d(elem))
                                {
                                    List<IfcElement> duplicates = new List<IfcElement>();
                                    // Elements that do not break down into parts are handled as a
                                    // single part, namely the element itself.
                                    List<IfcElement> elems = elem.breakDownElement(options);
                                    if (elems == null || elems.Count < 1)
                                        elems = new List<IfcElement>() { elem };
                                    IfcRepresentationItem.GeometryGenerateOptions opt = new IfcRepresentationItem.GeometryGenerateOptions(db);
                                    // The tessellation options control how pieces are meshed and
                                    // converted back to IFC. Extrusion detection is off, so pieces
                                    // stay as face sets.
                                    opt.ConnectedFaceSetsAsMesh = true;
                                    IfcRepresentationItem.GeometryToIfcOptions toifco = new IfcRepresentationItem.GeometryToIfcOptions();
                                    toifco.DetectExtrusions = false;
                                    toifco.DeviationTolerance = tol;
                                    // Each part is cut independently, and uncut parts go into
                                    // duplicates unchanged.
                                    foreach (IfcElement e in elems)
                                    {
                                        if (e.Representation != null)
                                        {
                                            // Placement and body are read from the part e, so
                                            // each part is measured and rebuilt from its own body
                                            // item.
                                            Transform xform = e.ObjectPlacement.Transform();
                                            // Only the first item of the body shape is examined,
                                            // and that item decides how the part is handled.
                                            IfcShapeModel shape = e.Representation.bodyShape();
                                            IfcRepresentationItem ri = shape.Items.First();
                                            // Only tessellated bodies are split. Mapped items and
                                            // every other item type are passed on whole.
                                            if (ri is IfcTessellatedFaceSet ifctfs)
                                            {
                                                List<Point3d> ptsOrig = new List<Point3d>();
                                                List<Point3d> pts = ifctfs.Coordinates.Points();
                                                List<int> indexMap = new List<int>();
                                                // Builds indexMap, which for vertex k (0-based)
                                                // holds the index of the curve nearest to it, and
                                                // ptsOrig, which holds the matching positions for
                                                // the later curve-parameter lookups.
                                                foreach (Point3d pt in pts)
                                                {
                                                    pt.Transform(xform);
                                                    ptsOrig.Add(pt);
                                                    int index = 0;
                                                    double tVal = 0;
                                                    double dist = double.MaxValue;
                                                    // Same strict nearest-curve scan as in Process, so
                                                    // equal distances go to the lower curve index.
                                                    for (int i = 0; i < cd.mCurves.Count; i++)
                                                    {
                                                        Curve curve = cd.mCurves[i];
                                                        curve.ClosestPoint(pt, out tVal);
                                                        Point3d pp = curve.PointAt(tVal);
                                                        double dd = pp.DistanceTo(pt);
                                                        if (dd < dist)
                                                        {
                                                            dist = dd;
                                                            index = i;
                                                        }
                                                    }
                                                    indexMap.Add(index);
                                                }
                                                if (ifctfs is IfcPolygonalFaceSet ifcpfs)
                                                {
                                                    // One bucket of faces per curve, with bucket i
                                                    // collecting the faces assigned to curve i.
                                                    List < List<IfcIndexedPolygonalFace>> faces = new List<List<IfcIndexedPolygonalFace>>();
                                                    foreach (Curve curve in cd.mCurves)
                                                        faces.Add(new List<IfcIndexedPolygonalFace>());
                                                    // indexMap values lie between 0 and the curve count
                                                    // minus 1, so this extra bucket stays empty and is
                                                    // skipped by the Count check before the code reads
                                                    // mCurves[i].
                                                    faces.Add(new List<IfcIndexedPolygonalFace>());
                                                    foreach (IfcIndexedPolygonalFace face in ifcpfs.Faces)
                                                    {
                                                        // CoordIndex is 1-based, hence x - 1. A face goes to
                                                        // the curve most of its vertices are nearest to; for
                                                        // example, vertices mapped to 2, 0, 2, 1 give curve
                                                        // 2. On a tie the curve seen first in the face wins,
                                                        // because GroupBy keeps first-seen order and the
                                                        // sort is stable.
                                                        int index = face.CoordIndex.Select(x => indexMap[x - 1]).GroupBy(x => x).OrderByDescending(x => x.Count()).FirstOrDefault().Key;
                                                        faces[index].Add(face);
                                                    }
                                                    // The original body and its openings are removed
                                                    // once some bucket has faces. Each piece then
                                                    // supplies its own representation in process.
                                                    if (faces.Where(x => x.Count > 0).FirstOrDefault() != null)
                                                    {
                                                        e.Representation.ClearShapeRepresentations();
                                                        e.RemoveOpenings();
                                                    }
                                                    // Each non-empty bucket becomes one or more pieces
                                                    // tied to curve i.
                                                    for (int i = 0; i < faces.Count; i++)
                                                    {
                                                        List<IfcIndexedPolygonalFace> newFaces = faces[i];
                                                        if (newFaces.Count == 0)
                                                            continue;
                                                        Curve curve = cd.mCurves[i];
                                                        double tVal = cd.mTolerances[i];
                                                        if (duplicates.Count > 0)
                                                        {
                                                            IfcElement elemD = db.Factory.ForcedDuplicate(e, options, e.GlobalId) as IfcElement;
                                                            elemD.RemoveOpenings();
                                                        }
                                                        List<Point3d> nptsOrig = new List<Point3d>();
                                                        List<IfcIndexedPolygonalFace> nfaces = new List<IfcIndexedPolygonalFace>();
                                                        // Maps old 1-based vertex numbers to new ones that
                                                        // are numbered from 1 in first-seen order. For
                                                        // example, faces (7,3,9) and (3,9,12) become (1,2,3)
                                                        // and (2,3,4), so the new point list holds only the
                                                        // vertices this bucket uses.
                                                        Dictionary<int, int> remap = new Dictionary<int, int>();
                                                        int index = 0;
                                                        // The smallest and largest curve parameters of the
                                                        // bucket's vertices, which bound the stretch of
                                                        // curve the piece covers.
                                                        double maxT = double.MinValue;
                                                        double minT = double.MaxValue;
                                                        foreach (IfcIndexedPolygonalFace fu in newFaces)
                                                        {
                                                            List<int> indices = new List<int>();
                                                            foreach (int v in fu.CoordIndex)
                                                            {
                                                                if (!remap.TryGetValue(v, out index))
                                                                {
                                                                    remap[v] = index = remap.Count + 1;
                                                                    Point3d p = pts[v - 1];
                                                                    // The new point list takes the untouched body
                                                                    // coordinates, so the piece keeps the part's
                                                                    // placement.
                                                                    nptsOrig.Add(p);
                                                                    // The curve parameter is measured from the position
                                                                    // kept in ptsOrig, not from the body coordinate.
                                                                    p = ptsOrig[v - 1];
                                                                    double tv = 0;
                                                                    curve.ClosestPoint(p, out tv);
                                                                    maxT = Math.Max(maxT, tv);
                                                                    minT = Math.Min(minT, tv);
                                                                }
                                                                indices.Add(index);
                                                            }
                                                            nfaces.Add(new IfcIndexedPolygonalFace(db, indices));
                                                        }
                                                        
                                                        // Rebuilds the bucket's faces as a standalone face
                                                        // set that is then checked for disconnected regions.
                                                        IfcPolygonalFaceSet nGeo = new IfcPolygonalFaceSet(new IfcCartesianPointList3D(db, nptsOrig), nfaces);
                                                        Mesh nm = nGeo.getMesh();
                                                        // A bucket can hold faces that do not touch. Each
                                                        // connected region becomes its own piece with its
                                                        // own curve range.
                                                        if (nm.DisjointMeshCount > 1)
                                                        {
                                                            double t = 0;
                                                            foreach (Mesh mm in nm.SplitDisjointPieces())
                                                            {
                                                                IfcTessellatedFaceSet nGeo2 = IfcTessellatedFaceSet.convertToIfc(db, mm, toifco, new List<int>());
                                                                // The range is reset so that each disjoint piece
                                                                // measures only its own vertices.
                                                                minT = double.MaxValue;
                                                                maxT = double.MinValue;
                                                                foreach (Point3d pt in mm.Vertices.ToPoint3dArray())
                                                                {
                                                                    pt.Transform(xform);
                                                                    curve.ClosestPoint(pt, out t);
                                                                    minT = Math.Min(minT, t);
                                                                    maxT = Math.Max(maxT, t);
                                                                }
                                                                // Each piece becomes a separate element, tagged with
                                                                // the lengths for its own curve range.
                                                                process(e, duplicates, curve, nGeo2, ri, shape, maxT, minT, tVal, options, "");
                                                            }
                                                        }
                                                        else
                                                            process(e, duplicates, curve, nGeo, ri, shape, maxT, minT, tVal, options, "");
                                                    }
                                                }
                                                else if (ifctfs is IfcTriangulatedFaceSet ifctrfs)
                                                {
                                                    // Triangles are stored as 1-based vertex tuples and
                                                    // bucketed per curve in the same way as polygonal
                                                    // faces.
                                                    List<List<Tuple<int, int, int>>> faces = new List<List<Tuple<int, int, int>>>();
                                                    foreach (Curve curve in cd.mCurves)
                                                        faces.Add(new List<Tuple<int, int, int>>());
                                                    faces.Add(new List<Tuple<int, int, int>>());
                                                    foreach (Tuple<int, int, int> face in ifctrfs.CoordIndex)
                                                    {
                                                        int i1 = indexMap[face.Item1 - 1];
                                                        int i2 = indexMap[face.Item2 - 1];
                                                        int i3 = indexMap[face.Item3 - 1];
                                                        // Two vertices sharing a curve decide the bucket;
                                                        // otherwise the first vertex's curve is used. For
                                                        // example, (2,0,2) gives 2, and (0,1,2) gives 0.
                                                        int index = (i1 == i2 ? i1 : i1 == i3 ? i1 : i2 == i3 ? i2 : i1);
                                                        faces[index].Add(face);
                                                    }
                                                    if (faces.Where(x => x.Count > 0).FirstOrDefault() != null)
                                                    {
                                                        e.Representation.ClearShapeRepresentations();
                                                        e.RemoveOpenings();
                                                    }
                                                    // Same piece building as in the polygonal branch,
                                                    // but emitting triangle tuples with renumbered
                                                    // indices.
                                                    for (int i = 0; i < faces.Count; i++)
                                                    {
                                                        List<Tuple<int, int, int>> newFaces = faces[i];
                                                        if (newFaces.Count == 0)
                                                            continue;
                                                        Curve curve = cd.mCurves[i];
                                                        double tVal = cd.mTolerances[i];
                                                        List<Point3d> nptsOrig = new List<Point3d>();
                                                        List<Tuple<int, int, int>> nfaces = new List<Tuple<int, int, int>>();
                                                        Dictionary<int, int> remap = new Dictionary<int, int>();
                                                        int index = 0;
                                                        double maxT = double.MinValue;
                                                        double minT = double.MaxValue;
                                                        foreach (Tuple<int, int, int> fu in newFaces)
                                                        {
                                                            List<int> indices = new List<int>();
                                                            // Walks the three corners in order, so the
                                                            // renumbered triangle keeps its winding.
                                                            List<int> all = new List<int>();
                                                            all.Add(fu.Item1);
                                                            all.Add(fu.Item2);
                                                            all.Add(fu.Item3);
                                                            foreach (int v in all)
                                                            {
                                                                if (!remap.TryGetValue(v, out index))
                                                                {
                                                                    remap[v] = index = remap.Count + 1;
                                                                    Point3d p = pts[v - 1];
                                                                    nptsOrig.Add(p);
                                                                    p = ptsOrig[v - 1];
                                                                    double tv = 0;
                                                                    curve.ClosestPoint(p, out tv);
                                                                    maxT = Math.Max(maxT, tv);
                                                                    minT = Math.Min(minT, tv);
                                                                }
                                                                indices.Add(index);
                                                            }
                                                            nfaces.Add(new Tuple<int, int, int>(indices[0], indices[1], indices[2]));
                                                        }
                                                        {
                                                            // Standalone triangulated set built from the
                                                            // bucket's compact point list and renumbered
                                                            // triangles.
                                                            IfcTriangulatedFaceSet nGeo = new IfcTriangulatedFaceSet(new IfcCartesianPointList3D(db, nptsOrig), nfaces);
                                                            Mesh nm = nGeo.getMesh();
                                                            // Disconnected regions are split and each one is
                                                            // converted and measured separately, as in the
                                                            // polygonal branch.
                                                            if (nm.DisjointMeshCount > 1)
                                                            {
                                                                double t = 0;
                                                                foreach (Mesh mm in nm.SplitDisjointPieces())
                                                                {
                                                                    IfcTessellatedFaceSet nGeo2 = IfcTessellatedFaceSet.convertToIfc(db, mm, toifco, new List<int>());
                                                                    minT = double.MaxValue;
                                                                    maxT = double.MinValue;
                                                                    foreach (Point3d pt in mm.Vertices.ToPoint3dArray())
                                                                    {
                                                                        pt.Transform(xform);
                                                                        curve.ClosestPoint(pt, out t);
                                                                        minT = Math.Min(minT, t);
                                                                        maxT = Math.Max(maxT, t);
                                                                    }
                                                                    // One element per disjoint piece, each with
                                                                    // quantities from its own parameter range.
                                                                    process(e, duplicates, curve, nGeo2, ri, shape, maxT, minT, tVal, options, "");
                                                                }
                                                            }
                                                            else
                                                                process(e, duplicates, curve, nGeo, ri, shape, maxT, minT, tVal, options, "");
                                                        }
                                                    }
                                                }
                                            }
                                            else if (ri is IfcMappedItem ifcmi)
                                                duplicates.Add(e);
                                            else
                                                duplicates.Add(e);
                                        }
                                        else
                                            duplicates.Add(e);
                                    }
                                    // Parts and pieces are collected first and then distributed,
                                    // so every piece reaches a target database through the same
                                    // nearest-curve rule.
                                    foreach (IfcElement dup in duplicates)
                                        cd.Process(dup);
                                    // Skips the whole-element copy below, so a matching element is
                                    // represented only by its parts and pieces.
                                    continue;
                                }
                                // Elements rejected by the filter are copied unchanged.
                                cd.Process(elem);
                            }
                        }
                        else
                        {
                            // Without a filter, every element is copied whole with no geometry
                            // splitting.
                            foreach (IfcElement elem in elements)
                                cd.Process(elem);
                        }
                        // Runs after all Process calls, because Write disposes the target
                        // databases.
                        cd.Write(folderLoc, nakedFilename, fileExt);
                        // The source model is released only on this path, after the output has
                        // been written.
                        db.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Turns one piece of geometry into an element and adds it to duplicates. The first piece
        /// collected for a filtered element reuses the part itself, and later ones are forced
        /// duplicates of it with openings removed. The element gets the quantity set
        /// "Quant-Geometry" from its curve range, the original item's style, and the original layer
        /// assignment. Its representation is replaced by the piece alone.
        /// </summary>
        private void process(IfcElement ifcE, List<IfcElement> duplicates, Curve curve, IfcTessellatedFaceSet nGeo, IfcRepresentationItem ri, IfcShapeModel shape, double maxT, double minT, double tVal, DuplicateOptions options, string suffix)
        {
            DatabaseIfc db = ifcE.Database;
            IfcElement elemD = ifcE;
            // The duplicates count works as a flag: once anything has been collected for this
            // filtered element, every further piece needs its own copy.
            if (duplicates.Count > 0)
            {
                elemD = db.Factory.ForcedDuplicate(ifcE, options, suffix) as IfcElement;
                elemD.RemoveOpenings();
            }
            // Arc length from the start of the curve to the start of the piece, which is 0 when
            // minT equals the domain minimum.
            double len1 = curve.GetLength(new Interval(curve.Domain.Min, minT));
            // Arc length covered by the piece between its lowest and highest parameter.
            double len2 = curve.GetLength(new Interval(minT, maxT));
            // The offset is added to give positions along the alignment. For example, an offset of
            // 100, len1 of 3 and len2 of 2 give Length1 = 103, AccLength = 105 and Length2 = 2.
            IfcElementQuantity eqOut = new IfcElementQuantity("Quant-Geometry", new IfcPhysicalQuantity[] {
                new IfcQuantityLength(db, "Length1", tVal + len1),
                new IfcQuantityLength(db, "AccLength", tVal + len1 + len2),
                new IfcQuantityLength(db, "Length2", len2)});
            eqOut.RelateObjectDefinition(elemD);

            // The new geometry gets the styles of the original item, when that item was styled.
            if (ri.StyledByItem != null)
            {
                IfcStyledItem si = new IfcStyledItem(nGeo, ri.StyledByItem.Styles);
                si.Name = ri.StyledByItem.Name;
            }
            // Wraps the piece geometry as the single shape representation of the element.
            IfcShapeRepresentation isr = new IfcShapeRepresentation(nGeo);
            // The new representation is added to the same layer assignment as the original body
            // shape, when one exists.
            if (shape.mLayerAssignment != null)
                shape.mLayerAssignment.AssignedItems.Add(isr);
            // Replaces any representation the element still has, which leaves only this piece.
            elemD.Representation = new IfcProductDefinitionShape(isr);
            // Queued for CompositionData.Process once all parts of the element are handled.
            duplicates.Add(elemD);
        }
        
        /// <summary>
        /// Grasshopper identifies saved components by this GUID, so changing it would stop existing
        /// definitions from finding this component.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("4bc764c6-275a-4ade-945c-2fe3f192b865"); }
        }
        /// <summary>
        /// Toolbar icon taken from the project resources.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
		{
			get { return ZenviNia.Properties.Resources.ggGenerateIFCConstructionSpaces; }
		}
    }
}
