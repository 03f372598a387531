/*
 * Two hidden Grasshopper components turn user settings into IFC geometry conversion options: the
 * first only packages them as an options object, and the second also converts one Rhino Brep, Mesh
 * or Extrusion into an IFC representation item. Both take their numeric defaults from the active
 * Rhino document's tolerance when their inputs are registered, and build an
 * IfcRepresentationItem.GeometryToIfcOptions from the inputs while solving. The converter picks a
 * target database, then tries an extrusion solid, then Brep paths, then Mesh paths, and stops at
 * the first that yields an item. Each successful path sets the single output and calls setData
 * with the database and the colour list.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using ZenviNia.Geometry;
using Rhino.Geometry;
using Grasshopper.Kernel.Data;
using ZenviNia.SolviFen;
using Rhino;
using Rhino.DocObjects;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Produces a GH_GeometryToIfcOptions object from the user's tolerance and detection switches,
    /// so that other components can reuse one set of conversion settings.
    /// </summary>
    public class ggGeometryConvertOptions_OBSOLETE : ggGHComp
    {
        public ggGeometryConvertOptions_OBSOLETE() : base(ComponentStrings.NamePrefix + "wb|diG", "anyh", "ngcer", ComponentStrings.Category, ComponentStrings.SubCategoryPrefix + "uqf")
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The defaults are fixed when inputs are registered: they take the active document's
            // ModelAbsoluteTolerance if a document is open, otherwise 0.001, and do not follow
            // later changes to the document.
            double tolerance = 0.001;
            if (RhinoDoc.ActiveDoc != null)
                tolerance = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
            pManager.AddNumberParameter("hhk`je", "dpi", "hijkcq", GH_ParamAccess.item, tolerance);
            pManager.AddNumberParameter("iQh", "jm", "Xd`rno", GH_ParamAccess.item, tolerance);
            pManager.AddNumberParameter("adtfhhphhh", "oqh`fh", "gg`hh", GH_ParamAccess.item, tolerance);
            pManager.AddBooleanParameter("rhf|dkoh`qk", "qk`kehh", "Ji}s~", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("ppt`k", "nuzo", "f`uhcqh`kn", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("ddk`uth}`Z}r~", "}he|df", "v~|qwz|qh", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("omg|pth", "diG``osth", "bcmh}r", GH_ParamAccess.item, true);
            // This input has no default, so the extrusion depth is absent unless the user wires a
            // value in.
            pManager.AddNumberParameter("dpi", "dpi", "kjvfapk", GH_ParamAccess.item);

            // Marks inputs 1 and 7 as optional; every other input except 7 has a default, so a
            // bare component still solves.
            pManager[1].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("ibq~`rRpp", "}{qrwQs|p~dvp", "prwQ`ewozr}Pp", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            // The options are always tied to the shared database from belvaFenPriority.Instance,
            // whatever document the geometry later goes to.
            DatabaseIfc db = belvaFenPriority.Instance.Database;
            double tolerance = 0;
            // These start at the database tolerance and keep it only if reading inputs 1 and 2
            // fails; normally their defaults overwrite them.
            double minimumEdgeLength = db.Tolerance;
            double size = minimumEdgeLength;
            // Everything depends on input 0; with its default present this read normally succeeds,
            // so the options output is filled.
            if (DA.GetData(0, ref tolerance))
            {
                DA.GetData(1, ref minimumEdgeLength);
                DA.GetData(2, ref size);
                // All four switches start true, but the registered defaults make inputs 3 and 4
                // false and inputs 5 and 6 true, so these starting values matter only if a read
                // fails.
                bool mergeMesh = true;
                bool voidingFeatures = true;
                bool detectExtrusions = true;
                bool faceBasedExtrusions = true;
                DA.GetData(3, ref mergeMesh);
                DA.GetData(4, ref voidingFeatures);
                DA.GetData(5, ref detectExtrusions);
                DA.GetData(6, ref faceBasedExtrusions);
                // The depth stays NaN when input 7 is not supplied, and NaN is passed on as the
                // target depth.
                double extrusionDepth = double.NaN;
                if (!DA.GetData(7, ref extrusionDepth))
                    extrusionDepth = double.NaN;
                // Input 0 goes to the constructor, input 1 to the Tolerance property and input 2
                // to ShortLineLength; with a model tolerance of 0.01 and no edits, all three are
                // 0.01.
                IfcRepresentationItem.GeometryToIfcOptions options = new IfcRepresentationItem.GeometryToIfcOptions(tolerance, null, belvaFenPriority.Instance.Database) { Tolerance = minimumEdgeLength, ExtrusionFaceBased = faceBasedExtrusions, DetectVoidingFeatures = voidingFeatures, MergeMeshCoPlanarFaces = mergeMesh, DetectExtrusions = detectExtrusions, ShortLineLength = size, TargetExtrusionDepth = extrusionDepth, TriangulateAllFaces = false };
                DA.SetData(0, new GH_GeometryToIfcOptions(options));
            }
        }
        public override Guid ComponentGuid { get { return new Guid("SIR`pGp}huktkp~pEsnvrw"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vek; } }
    }
    /// <summary>
    /// Converts one geometry item into an IFC representation item, choosing the IFC form from the
    /// geometry type, whether it is closed, the database release and the advanced-Brep switch.
    /// </summary>
    public class ggCreateIFCShape3_OBSOLETE : ggGHComp
    {
        public ggCreateIFCShape3_OBSOLETE() : base(ComponentStrings.NamePrefix + "fku}}prD~rrpp", "RrQ_|qrr}~rp", "rrQ_uqp~", ComponentStrings.Category, ComponentStrings.SubCategoryPrefix + "Q{qpyo~q_whp~Q_")
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("OS|~5", "OOZs", "Oo|pErs}}Z}oqr~Z}rp }{ Z srop{|wuv ws ppur~ }Zh{r w~ qhsppro", GH_ParamAccess.item);
            double tolerance = 0.001;
            if (RhinoDoc.ActiveDoc != null)
                tolerance = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
            pManager.AddNumberParameter("uzo`", "npts~", "qzpi}sq|t", GH_ParamAccess.item, tolerance);
            pManager.AddNumberParameter("vmv}o", "uhprv", "yzo`}pzp}{", GH_ParamAccess.item, tolerance);
            pManager.AddNumberParameter("hpso|p", "}zo|oqo", "}|vzuy|z~||", GH_ParamAccess.item, tolerance);
            pManager.AddBooleanParameter("pts|o`s|tz~|", "~ssw~t|", "it|`||zo|", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("s|Z~s|}Zqppr", "pkzsr~p", "rs{sqo~", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("qps~h", "p}}~qo|pt~ifpk|", "khg~~p~ht|", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Zhd~||hh}~", "Eppp~{pp~s~p|", "ssqppy|s|ssp~{p", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("hrreh~c", "npts~", "r~~ti}s~|", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Zhyr~{", "ifp{uwK", "shxqzEE{ppzp{t", GH_ParamAccess.item, false);
            // Input 10 is optional and lets the result be built in another database than the
            // shared one.
            pManager.AddGenericParameter("IfcEntity", "Ent", "IFC entity whose database is used", GH_ParamAccess.item);
            // Inputs 2, 8 and 10 are optional; input 0 is required, so nothing is produced without
            // geometry.
            pManager[2].Optional = pManager[8].Optional = pManager[10].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Zzstwuqq|osw", "wurr{|||yozssy|Z}Ers{", "Zzstwuqq|osw", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            IGH_GeometricGoo geom = null;
            DatabaseIfc db = belvaFenPriority.Instance.Database;
            GH_IFCEntity gh = null;
            // A supplied IFC entity redirects the conversion into its database, whose tolerance
            // and release steer it.
            if (DA.GetData(10, ref gh))
                db = gh.Value.Database;
            double curveMaxDistBetweenArcAndSegment = 0;
            // Both fall back to the chosen database's tolerance, so a supplied entity changes
            // these fallbacks as well as the target.
            double minimumEdgeLength = db.Tolerance, size = db.Tolerance;
            // Input 1, the maximum distance between an arc and its segments, gates the whole
            // conversion; its default makes the read normally succeed.
            if (DA.GetData(1, ref curveMaxDistBetweenArcAndSegment))
            {
                DA.GetData(2, ref minimumEdgeLength);
                DA.GetData(3, ref size);
                bool mergeMesh = true;
                bool voidingFeatures = true;
                bool faceBasedExtrusions = true;
                bool detectExtrusions = true;
                DA.GetData(4, ref mergeMesh);
                DA.GetData(5, ref voidingFeatures);
                DA.GetData(6, ref detectExtrusions);
                DA.GetData(7, ref faceBasedExtrusions);
                // As in the options component, a missing depth is passed on as NaN.
                double extrusionDepth = double.NaN;
                if (!DA.GetData(8, ref extrusionDepth))
                    extrusionDepth = double.NaN;
                bool generateAdvancedBreps = false;
                DA.GetData(9, ref generateAdvancedBreps);
                // Invalid geometry is skipped silently, with no output and no message.
                if (DA.GetData(0, ref geom) && geom.IsValid)
                {
                    IfcRepresentationItem.GeometryToIfcOptions options = new IfcRepresentationItem.GeometryToIfcOptions(curveMaxDistBetweenArcAndSegment, null, db) { Tolerance = minimumEdgeLength, ExtrusionFaceBased = faceBasedExtrusions, DetectVoidingFeatures = voidingFeatures, MergeMeshCoPlanarFaces = mergeMesh, DetectExtrusions = detectExtrusions, ShortLineLength = size, TargetExtrusionDepth = extrusionDepth, GenerateAdvancedBreps = generateAdvancedBreps };
                    List<int> colourInts = new List<int>();
                    // Only geometry referenced from the Rhino document can take the extrusion
                    // path, because the Extrusion type is found on the document object, not on the
                    // goo.
                    if (geom.ReferenceID != Guid.Empty)
                    {
                        RhinoObject ro = RhinoDoc.ActiveDoc?.Objects.Find(geom.ReferenceID);
                        if (ro != null)
                        {
                            if (ro.Geometry is Extrusion extrusion)
                            {
                                // This call gets a fresh options object built only from the arc
                                // deviation and the database, so the edge, mesh and extrusion
                                // switches above do not reach it.
                                IfcGeometricRepresentationItem solid = IfcExtrudedAreaSolid.CreateFromExtrusion(db, extrusion, new IfcRepresentationItem.GeometryToIfcOptions(curveMaxDistBetweenArcAndSegment, db), geom.ReferenceID, colourInts, mGeneratedObjects);
                                // A null solid is not an error: control falls through to the Brep
                                // cast below, which can still convert the extrusion.
                                if (solid != null)
                                {
                                    solid.mRhinoId = geom.ReferenceID;
                                    DA.SetData(0, GH_IFCGeometricRepresentationItem.makeGoo(solid));
                                    setData(db, colourInts);
                                    return;
                                }
                            }
                        }
                    }
                    try 
                    { 
                        if (((IGH_Goo)geom).CastTo<Brep>(out Brep brep))
                    {
                        // Open Breps cannot become solids, so they go to surface or tessellated
                        // forms; closed ones go to the else branch.
                        if (!brep.IsSolid)
                        {
                            // The polygonal and face-based forms are tried only for releases later
                            // than IFC2x3; IFC2x3 goes straight to the shell model below.
                            if (db.Release > ReleaseVersion.IFC2x3)
                            {
                                    if (options.GenerateAdvancedBreps)
                                    {
                                        bool planar = true;
                                        // A single face that is not planar within
                                        // DeviationTolerance ends the scan; for example, a box
                                        // with one face bent into a cylinder makes planar false.
                                        foreach (BrepFace f in brep.Faces)
                                        {
                                            if (!f.IsPlanar(options.DeviationTolerance))
                                            {
                                                planar = false;
                                                break;
                                            }
                                        }
                                        if (!planar)
                                        {
                                            // Non-planar open Breps become a face-based surface
                                            // model over an open shell of advanced faces.
                                            List<IfcFace> faces = IfcConnectedFaceSet.CreateFacesFromBrep(db, brep, options);
                                            if (faces != null)
                                            {
                                                IfcFaceBasedSurfaceModel fbsm = new IfcFaceBasedSurfaceModel(new IfcOpenShell(faces));
                                                mGeneratedObjects.Add(fbsm);
                                                DA.SetData(0, new GH_IFCFaceBasedSurfaceModel(fbsm));
                                                setData(db, colourInts);
                                                return;
                                            }
                                        }
                                    }
                                    // Reached when advanced faces are off, when all faces are
                                    // planar, or when CreateFacesFromBrep returned null.
                                    BrepFaceMapper cfs = IfcConnectedFaceSet.BuildMeshData(brep, options);
                                // Both a null face mapper and a null face set drop through to the
                                // shell-based model, so later releases still get an output.
                                if (cfs != null)
                                {
                                    IfcPolygonalFaceSet pfs = cfs.ToIfcPolygonalFaceSet(db, colourInts);
                                    if (pfs != null)
                                    {
                                        DA.SetData(0, new GH_IFCTessellatedFaceSet(pfs));
                                        setData(db, colourInts);
                                        return;
                                    }
                                }
                            }
                            // The shell-based surface model is the last form tried for open Breps
                            // and is built for every release.
                            IfcShell shell = null;
                            if (options.GenerateAdvancedBreps)
                                    shell = IfcConnectedFaceSet.computeCFS(db, brep, options) as IfcShell;
                            else
                            {
                                // The starting tolerance is scaled by GGRhino.mScaleToCAD, but
                                // input 1 normally replaces it, so the arc deviation also drives
                                // the mesh tolerance.
                                double maximumTolerance = 0.001 * SolviFen.GGRhino.mScaleToCAD;
                                DA.GetData(1, ref maximumTolerance);
                                MeshingParameters mp = MeshingParameters.Minimal;
                                mp.Tolerance = maximumTolerance;
                                // The minimum edge length is five times the tolerance; a tolerance
                                // of 0.01 gives edges of at least 0.05.
                                mp.MinimumEdgeLength = 5 * mp.Tolerance;
                                    // This options object uses the database tolerance and the
                                    // meshing parameters only, so the user's switches do not apply
                                    // on this path.
                                    shell = IfcConnectedFaceSet.computeCFS(db, brep, new IfcRepresentationItem.GeometryToIfcOptions(db.Tolerance, mp, db)) as IfcShell;
                            }
                            IfcShellBasedSurfaceModel sbsm = new IfcShellBasedSurfaceModel(shell);
                            mGeneratedObjects.Add(sbsm);
                            DA.SetData(0, new GH_IFCGeometricRepresentationItem(sbsm));
                            setData(db, colourInts);
                        }
                        else
                        {
                            // The conversion works on a copy, so the Brep read from the input is
                            // not passed on to it.
                            Brep finalBrep = brep.DuplicateBrep();
                            finalBrep.GetBoundingBox(false);
                            IfcGeometricRepresentationItem solid = IfcSolidModel.ConvertBrep(db, finalBrep, options, colourInts, mGeneratedObjects);
                            solid.mRhinoId = geom.ReferenceID;
                            DA.SetData(0, GH_IFCGeometricRepresentationItem.makeGoo(solid));
                            setData(db, colourInts);
                        }
                    }
                    else if (((IGH_Goo)geom).CastTo<Mesh>(out Mesh m))
                    {
                        // Open meshes are welded first, in case they are closed once coincident
                        // vertices are merged.
                        if (!m.IsClosed)
                        {
                                // The octree, built with the database tolerance, maps each source
                                // vertex to a vertex in tempMesh.
                                NodeOctree nree = new NodeOctree(db.Tolerance);
                                Dictionary<int, int> dictionaryRMI = new Dictionary<int, int>();
                                Mesh tempMesh = new Mesh();
                                for (int i = 0; i < m.Vertices.Count; i++)
                                {
                                    Point3f p = m.Vertices[i];
                                    Point3d rmv = new Point3d(p.X, p.Y, p.Z);
                                    // A node returned by Find reuses that node's index; otherwise
                                    // the point is appended and registered under its new index.
                                    // For example, if vertex 3 resolves to the node of vertex 1,
                                    // then dictionaryRMI[3] is 1 and tempMesh has one vertex
                                    // fewer.
                                    TreeNode<int, PointLocation> node = nree.Find(rmv);
                                    if (node != null)
                                        dictionaryRMI[i] = node.Index;
                                    else
                                    {
                                        int index = tempMesh.Vertices.Count;
                                        nree.Add(index, rmv);
                                        dictionaryRMI[i] = index;
                                        tempMesh.Vertices.Add(rmv);
                                    }
                                }
                                for (int i = 0; i < m.Faces.Count; i++)
                                {
                                    MeshFace rmf = m.Faces[i];
                                    // Faces are rebuilt through the index map, keeping triangles
                                    // as triangles and quads as quads, so merged vertices join
                                    // adjacent faces.
                                    if (rmf.IsTriangle)
                                        tempMesh.Faces.AddFace(dictionaryRMI[rmf.A], dictionaryRMI[rmf.B], dictionaryRMI[rmf.C]);
                                    else
                                        tempMesh.Faces.AddFace(dictionaryRMI[rmf.A], dictionaryRMI[rmf.B], dictionaryRMI[rmf.C], dictionaryRMI[rmf.D]);
                                }
                                // If welding closes the mesh, the welded copy replaces m and goes
                                // on to the faceted Brep below.
                                if (tempMesh.IsClosed)
                                    m = tempMesh;
                                else
                                {
                                    // If the mesh is still open, the unwelded original m is
                                    // converted; a tessellated face set is tried for releases
                                    // after IFC2x3.
                                    if (db.mRelease > ReleaseVersion.IFC2x3)
                                    {
                                        IfcTessellatedFaceSet fs = IfcTessellatedFaceSet.convertToIfc(db, m, options, colourInts);
                                        if (fs != null)
                                        {
                                            DA.SetData(0, new GH_IFCTessellatedFaceSet(fs));
                                            setData(db, colourInts);
                                            return;
                                        }
                                    }
                                    // This open-shell surface model is the fallback for IFC2x3,
                                    // and for later releases when convertToIfc returns null.
                                    IfcShellBasedSurfaceModel sbsm = new IfcShellBasedSurfaceModel(new IfcOpenShell(db, m, options));
                                    mGeneratedObjects.Add(sbsm);
                                    DA.SetData(0, new GH_IFCRepresentationItem(sbsm));
                                    setData(db, colourInts);
                                    return;
                                }
                        }
                        // Closed meshes, whether closed on input or after welding, become a
                        // faceted Brep built from a copy and tagged with the document reference
                        // id.
                        Mesh mesh = m.DuplicateMesh();
                        IfcFacetedBrep rep = new IfcFacetedBrep(db, mesh, options) { mRhinoId = geom.ReferenceID };
                        mGeneratedObjects.Add(rep);
                        DA.SetData(0, new GH_IFCFacetedBrep(rep));
                        setData(db, colourInts);
                    }
                    else
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Item has not been recognised at GeometryBase " + (geom.ReferenceID != Guid.Empty ? "Id " + geom.ReferenceID.ToString() : "") + " - only Brep, Mesh or Extrusion can be converted to geometry");
                    }
                    catch (Exception e)
                    {
                        // Any exception from the conversions becomes an error message, with the
                        // document id appended when the geometry has one.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message + (geom.ReferenceID != Guid.Empty ? " at Id " + geom.ReferenceID.ToString() : ""));
                    }
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("Qhkwyuwwruwrwrwwuwuw"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vek; } }
    }
}
