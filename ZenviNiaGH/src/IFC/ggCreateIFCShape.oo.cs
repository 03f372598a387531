/*
 * Three Grasshopper components turn Rhino geometry into IFC geometric representation items. The
 * two hidden legacy converters read tolerances and flags, then try one conversion after another. A
 * referenced Rhino Extrusion is tried first. After that, solid breps, open breps, closed meshes
 * and open meshes each go their own way, and the schema release picks between a tessellated face
 * set and a shell-based surface model. Each successful branch writes output 0, records what it
 * created and calls setData with the database and the id list the converters filled. The third
 * component sends a brep through an IfcPolygonalFaceSet in a throw-away database and back to a
 * Brep, so the result can be inspected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Hidden legacy converter. It adds an optional host IFC entity at input 9, and when one is
    /// connected the result is built in that entity's database instead of the shared one.
    /// </summary>
    public class ggCreateIFCShape2_OBSOLETE : ggGHComp
    {
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar, while saved definitions that
        /// already use it can still load it.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        public ggCreateIFCShape2_OBSOLETE() : base("DEPRECATED Create IFC Shape", "IFCShape2", "Generates IfcGeometricRepresentationItem from data. Optionally source IfcEntity may be provided to determine appropriate schema version for result", ZenviNia.ObjectGenerator.Instance.mCategory1, ZenviNia.ObjectGenerator.Instance.mCategory2 + belvaFenPriority.IFCSUB5) { }
        /// <summary>
        /// SolveInstance reads inputs by position, so this order is part of the contract: 0
        /// geometry, 1 to 3 numbers, 4 to 7 flags, 8 target depth, 9 host entity. Inserting or
        /// reordering a parameter shifts every DA.GetData index.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Geometry to use to create IfcGeometricRepresentationItem", GH_ParamAccess.item);
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // The default is the model absolute tolerance converted to millimetres. For example,
            // 0.01 in a metre model gives 0.01 × 1000 = 10. With no active document it falls back
            // to 0.001. The value is fixed once at registration.
            double currentUnit = doc != null ? doc.ModelAbsoluteTolerance * Rhino.RhinoMath.UnitScale(doc.ModelUnitSystem, UnitSystem.Millimeters) : 0.001;
            pManager.AddNumberParameter("Tolerance", "T", "IFC tolerance for geometric operations such as welding vertices. Defaults to larger of 1mm and Rhino's model tolerance", GH_ParamAccess.item, currentUnit);
            pManager.AddNumberParameter("Vertex Tolerance", "VT", "IFC tolerance for geometric vertices", GH_ParamAccess.item, currentUnit);
            pManager.AddNumberParameter("Geometry Tolerance", "GT", "IFC tolerance for geometric operations such as comparing points", GH_ParamAccess.item, currentUnit);

            pManager.AddBooleanParameter("Merge Coplanar", "MC", "Merge mesh faces that are co-planar", GH_ParamAccess.item,false);
            pManager.AddBooleanParameter("Detect Voiding Features", "Voids", "Where a closed polyline maps to a face then a new face with holes may be created", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Extrusions", "E", "Convert to IfcExtrudedAreaSolid where possible", GH_ParamAccess.item, true);

            pManager.AddBooleanParameter("Engineering Extrusion", "IfcE", "When converted to an IfcExtrudedAreaSolid treat it as Engineering (else Solid)", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("Target Extrusion Depth", "TED", "Specifications target depth when converting an IfcEntity to an IfcExtrudedAreaSolid", GH_ParamAccess.item);
            pManager.AddGenericParameter("IFCEntity", "E", "Database entity from which result will be derived", GH_ParamAccess.item);
            // Only Vertex Tolerance, Target Extrusion Depth and IFCEntity may be left unconnected.
            // Inputs 1 and 3 still supply their registered defaults, and geometry is required.
            pManager[2].Optional = pManager[8].Optional = pManager[9].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Every successful branch in SolveInstance writes its item to this single slot 0.
            pManager.AddGeometryParameter("Result", "E", "Result", GH_ParamAccess.item);
        }
        /// <summary>
        /// Tries the conversions in a fixed order and stops at the first success. If input 1 or the
        /// geometry has no data, or the geometry is invalid, nothing is output and no message is
        /// added.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_GeometricGoo goo = null;

            // The shared database is the default target unless a host entity replaces it below.
            DatabaseIfc db = belvaFenPriority.Instance.Database;
            GH_IFCEntity hostEntity = null;
            // A connected host entity switches db to that entity's database, where the result is
            // built.
            if (DA.GetData(9, ref hostEntity))
                db = hostEntity.Value.Database;

            // The first input, labelled Tolerance, is read into design. design is then the first
            // argument of every GeometryToIfcOptions built here, and if it can't be read the whole
            // conversion is skipped.
            double design = 0;
            double tol = db.Tolerance;
            // Both fallbacks come from db.Tolerance before any input is read. So shortLine falls
            // back to the database tolerance, not to the value that input 2 later puts in tol.
            double shortLine = tol;
            if (DA.GetData(1, ref design))
            {
                DA.GetData(2, ref tol);
                DA.GetData(3, ref shortLine);
                // All of inputs 4 to 7 have registered defaults, so these initial true values
                // apply only when a read fails.
                bool mergeFaces = true;
                bool voidPerimeters = true;
                bool extrusions = true;
                bool engineering = true;
                DA.GetData(4, ref mergeFaces);
                DA.GetData(5, ref voidPerimeters);
                DA.GetData(6, ref extrusions);
                DA.GetData(7, ref engineering);
                // NaN means no target depth. It is set again after a failed read so that an empty
                // optional input always ends as NaN.
                double targetDepth = double.NaN;
                if (!DA.GetData(8, ref targetDepth))
                    targetDepth = double.NaN;
                if (DA.GetData(0, ref goo) && goo.IsValid)
                {
                    // These options carry all the user inputs. The brep and mesh paths use them,
                    // but the extrusion shortcut and the open-brep shell fallback build their own.
                    IfcRepresentationItem.GeometryToIfcOptions options = new IfcRepresentationItem.GeometryToIfcOptions(design, null, db) { Tolerance = tol, ExtrusionFaceBased = engineering, DetectVoidingFeatures = voidPerimeters, MergeMeshCoPlanarFaces = mergeFaces, DetectExtrusions = extrusions, ShortLineLength = shortLine, TargetExtrusionDepth = targetDepth };
                    // The converters fill ids, and the same list goes to setData on each success
                    // path.
                    List<int> ids = new List<int>();
                    // For referenced geometry the Rhino object's own geometry is checked, not the
                    // goo. A stored Extrusion is then recognised even when the goo reaches this
                    // component as a different type.
                    if (goo.ReferenceID != Guid.Empty)
                    {
                        RhinoObject ro = RhinoDoc.ActiveDoc?.Objects.Find(goo.ReferenceID);
                        if(ro!=null)
                        {
                            Extrusion extrusion = ro.Geometry as Extrusion;
                            if(extrusion!=null)
                            {
                                // Options built only from design and db mean inputs 2 to 8 have no
                                // effect here. A null result falls through to the general brep and
                                // mesh conversion.
                                IfcGeometricRepresentationItem gri = IfcExtrudedAreaSolid.CreateFromExtrusion(db, extrusion, new IfcRepresentationItem.GeometryToIfcOptions(design, db), goo.ReferenceID, ids, mGeneratedObjects);
                                if(gri!=null)
                                {
                                    // Tags the item with the source Rhino object's id so it can be
                                    // traced back to that object.
                                    gri.mRhinoId = goo.ReferenceID;
                                    DA.SetData(0, GH_IFCGeometricRepresentationItem.makeGoo(gri));
                                    setData(db, ids);
                                    return;
                                }
                            }
                        }
                    }
                    // Any exception from the conversions becomes an error message, with the Rhino
                    // id added when the geometry was referenced.
                    try
                    {
                        Brep brep = null;
                        if (goo.CastTo(out brep))
                        {
                            // Breps that are not closed solids take a surface-based route and
                            // return before the solid-model conversion below.
                            if (!brep.IsSolid)
                            {
                                // After IFC2x3, a polygonal face set is tried first. Here the
                                // BuildMeshData result is only checked for null, and convert then
                                // works from the brep again.
                                if (db.Release > ReleaseVersion.IFC2x3 && IfcConnectedFaceSet.BuildMeshData(brep, options) != null)
                                {
                                    IfcPolygonalFaceSet pfs = IfcPolygonalFaceSet.convert(db, brep, ids);
                                    if (pfs != null)
                                    {
                                        DA.SetData(0, new GH_IFCTessellatedFaceSet(pfs));
                                        setData(db, ids);
                                        return;
                                    }
                                }
                                // Input 1 was read successfully to get this far, so it overwrites
                                // the scaled 0.001 start value. The minimum edge length is five
                                // times the tolerance: a tolerance of 1 gives 5.
                                double tolerance = 0.001 * SolviFen.GGRhino.mScaleToCAD;
                                DA.GetData(1, ref tolerance);
                                MeshingParameters mp = MeshingParameters.Minimal;
                                mp.Tolerance = tolerance;
                                mp.MinimumEdgeLength = 5 * mp.Tolerance;
                                // computeCFS gets db.Tolerance and these meshing parameters rather
                                // than options, so the user's flags do not reach this fallback.
                                // Its result is cast to IfcShell for the surface model.
                                IfcShellBasedSurfaceModel sbsm = new IfcShellBasedSurfaceModel(IfcConnectedFaceSet.computeCFS(db, brep, new Ifc.IfcRepresentationItem.GeometryToIfcOptions(db.Tolerance, mp, db)) as IfcShell);
                                // mGeneratedObjects collects the entities made during this solve,
                                // next to the ids handed to setData.
                                mGeneratedObjects.Add(sbsm);
                                DA.SetData(0, new GH_IFCGeometricRepresentationItem(sbsm));
                                setData(db, ids);
                                return;
                            }
                            // The solid is converted from a copy, so any change the converter
                            // makes affects the duplicate and not the brep held by Grasshopper.
                            Brep brep2 = brep.DuplicateBrep();
                            BoundingBox bb = brep2.GetBoundingBox(false);
                            // Unlike the legacy class below, the reference id and the full options
                            // go straight into the solid conversion.
                            IfcGeometricRepresentationItem gri = IfcSolidModel.ConvertBrepWithGuid(db, brep2, options, goo.ReferenceID, ids, mGeneratedObjects);
                            gri.mRhinoId = goo.ReferenceID;
                            DA.SetData(0, GH_IFCGeometricRepresentationItem.makeGoo(gri));
                            setData(db, ids);
                        }
                        else
                        {
                            Mesh mesh = null;
                            if (goo.CastTo(out mesh))
                            {
                                // Open meshes are welded first. Vertices within db.Tolerance of
                                // each other merge, which can close a mesh that was open only
                                // because seam vertices were duplicated.
                                if (!mesh.IsClosed)
                                {
                                    // The octree stores each welded vertex under its new index.
                                    // Find returns an existing node close enough to the point, or
                                    // null.
                                    Geometry.NodeOctree octree = new Geometry.NodeOctree(db.Tolerance);
                                    Dictionary<int, int> map = new Dictionary<int, int>();
                                    Mesh welded = new Mesh();
                                    // Every source index is mapped to a welded index. If vertices
                                    // 0 and 3 coincide, map[0] = 0 and map[3] = 0, and the welded
                                    // mesh has one vertex fewer.
                                    for (int a = 0; a < mesh.Vertices.Count; a++)
                                    {
                                        Point3f pt = mesh.Vertices[a];
                                        Point3d p0 = new Point3d(pt.X, pt.Y, pt.Z);
                                        Geometry.TreeNode<int, Geometry.PointLocation> tn = octree.Find(p0);
                                        if (tn != null)
                                            map[a] = tn.Index;
                                        else
                                        {
                                            int j = welded.Vertices.Count;
                                            octree.Add(j, p0);
                                            map[a] = j;
                                            welded.Vertices.Add(p0);
                                        }
                                    }
                                    // Faces are rebuilt through the map, and quads keep their
                                    // fourth index, so face count and order match the source mesh.
                                    for (int a = 0; a < mesh.Faces.Count; a++)
                                    {
                                        MeshFace mf = mesh.Faces[a];
                                        if (mf.IsTriangle)
                                            welded.Faces.AddFace(map[mf.A], map[mf.B], map[mf.C]);
                                        else
                                            welded.Faces.AddFace(map[mf.A], map[mf.B], map[mf.C], map[mf.D]);
                                    }
                                    // The welded copy is kept only if welding closes the mesh.
                                    // Otherwise the original, unwelded mesh goes on to the
                                    // open-surface outputs.
                                    if (welded.IsClosed)
                                        mesh = welded;
                                    else
                                    {
                                        // After IFC2x3 a tessellated face set is tried first. On
                                        // IFC2x3 or a null result, an IfcOpenShell wrapped in a
                                        // shell-based surface model is output instead.
                                        if (db.mRelease > ReleaseVersion.IFC2x3)
                                        {
                                            IfcTessellatedFaceSet tfc = IfcTessellatedFaceSet.convertToIfc(db, mesh, options, ids);
                                            if (tfc != null)
                                            {
                                                DA.SetData(0, new GH_IFCTessellatedFaceSet(tfc));
                                                setData(db, ids);
                                                return;
                                            }
                                        }
                                        IfcShellBasedSurfaceModel sbsm = new IfcShellBasedSurfaceModel(new IfcOpenShell(db,mesh, options));
                                        mGeneratedObjects.Add(sbsm);
                                        DA.SetData(0, new GH_IFCRepresentationItem(sbsm));
                                        setData(db, ids);
                                        return;
                                    }
                                }
                                // Closed meshes, whether closed already or closed by welding,
                                // become an IfcFacetedBrep built from a copy and tagged with the
                                // reference id.
                                Mesh mesh2 = mesh.DuplicateMesh();
                                IfcFacetedBrep brp = new IfcFacetedBrep(db, mesh2, options) { mRhinoId = goo.ReferenceID };
                                mGeneratedObjects.Add(brp);
                                DA.SetData(0, new GH_IFCFacetedBrep(brp));
                                setData(db, ids);
                            }
                            else
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unsupported geometry provided to Create IFCShape" + (goo.ReferenceID != Guid.Empty ? "(Rhino Id: " + goo.ReferenceID.ToString() : "") + ". Did you want to created a Reference?");
                        }
                    }
                    catch (Exception x) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, x.Message + (goo.ReferenceID != Guid.Empty ? ", Rhino Id: " + goo.ReferenceID.ToString() : "")); }
                }
            }
        }
        /// <summary>
        /// Saved Grasshopper files refer to the component by this id, so changing it would stop
        /// existing definitions from finding it.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("7b7bfc28-ef87-4cd0-b4f9-b0d00ed79273"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.IfcEntityGeometryEntity; } }
    }

    /// <summary>
    /// Legacy form of the converter above. It has no host-entity input, so it always builds into
    /// the shared belvaFenPriority database, and it converts solids through ConvertBrepCore.
    /// </summary>
    public class ggCreateIFCShape_OBSOLETE : ggGHComp
    {
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        public ggCreateIFCShape_OBSOLETE() : base("DEPRECATED Create IFCShape", "IFCShape", "Generates IfcGeometricRepresentationItem from data", ZenviNia.ObjectGenerator.Instance.mCategory1, ZenviNia.ObjectGenerator.Instance.mCategory2 + belvaFenPriority.IFCSUB5) { }
        /// <summary>
        /// Nine inputs with the same index layout as the class above, only without input 9.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Geometry to use to create IfcGeometricRepresentationItem", GH_ParamAccess.item);
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            double currentUnit = doc != null ? doc.ModelAbsoluteTolerance * Rhino.RhinoMath.UnitScale(doc.ModelUnitSystem, UnitSystem.Millimeters) : 0.001;
            pManager.AddNumberParameter("Tolerance", "T", "IFC tolerance for geometric operations such as welding vertices. Defaults to larger of 1mm and Rhino's model tolerance", GH_ParamAccess.item, currentUnit);
            pManager.AddNumberParameter("Vertex Tolerance", "VT", "IFC tolerance for geometric vertices", GH_ParamAccess.item, currentUnit);
            pManager.AddNumberParameter("Geometry Tolerance", "GT", "IFC tolerance for geometric operations such as comparing points", GH_ParamAccess.item, currentUnit);

            pManager.AddBooleanParameter("Merge Coplanar", "MC", "Merge mesh faces that are co-planar", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Detect Voiding Features", "Voids", "Where a closed polyline maps to a face then a new face with holes may be created", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Extrusions", "E", "Convert to IfcExtrudedAreaSolid where possible", GH_ParamAccess.item, true);

            pManager.AddBooleanParameter("Engineering Extrusion", "IfcE", "When converted to an IfcExtrudedAreaSolid treat it as Engineering (else Solid)", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("Target Extrusion Depth", "TED", "Specifications target depth when converting an IfcEntity to an IfcExtrudedAreaSolid", GH_ParamAccess.item);
            // Only Vertex Tolerance and Target Extrusion Depth may be left unconnected here.
            pManager[2].Optional = pManager[8].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Result", "E", "Result", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_GeometricGoo goo = null;
            // There is no host entity, so the target is always the shared instance's database.
            DatabaseIfc db = belvaFenPriority.Instance.Database;
            double design = 0;
            double tol = db.Tolerance;
            double shortLine = tol;
            // As above, a missing input 1 skips the conversion completely, and design becomes the
            // first argument of the options.
            if (DA.GetData(1, ref design))
            {
                DA.GetData(2, ref tol);
                DA.GetData(3, ref shortLine);
                bool mergeFaces = true;
                bool voidPerimeters = true;
                bool extrusions = true;
                bool engineering = true;
                DA.GetData(4, ref mergeFaces);
                DA.GetData(5, ref voidPerimeters);
                DA.GetData(6, ref extrusions);
                DA.GetData(7, ref engineering);
                double targetDepth = double.NaN;
                if (!DA.GetData(8, ref targetDepth))
                    targetDepth = double.NaN;
                if (DA.GetData(0, ref goo) && goo.IsValid)
                {
                    // The options are bound to the shared database, the same place every item in
                    // this component is created.
                    IfcRepresentationItem.GeometryToIfcOptions options = new IfcRepresentationItem.GeometryToIfcOptions(design, null, belvaFenPriority.Instance.Database) { Tolerance = tol, ExtrusionFaceBased = engineering, DetectVoidingFeatures = voidPerimeters, MergeMeshCoPlanarFaces = mergeFaces, DetectExtrusions = extrusions, ShortLineLength = shortLine, TargetExtrusionDepth = targetDepth };
                    List<int> ids = new List<int>();
                    if (goo.ReferenceID != Guid.Empty)
                    {
                        // A referenced native Extrusion gets a direct IfcExtrudedAreaSolid. Only
                        // design and the database shape its options, and a null result falls
                        // through.
                        RhinoObject ro = RhinoDoc.ActiveDoc?.Objects.Find(goo.ReferenceID);
                        if (ro != null)
                        {
                            Extrusion extrusion = ro.Geometry as Extrusion;
                            if (extrusion != null)
                            {
                                IfcGeometricRepresentationItem gri = IfcExtrudedAreaSolid.CreateFromExtrusion(belvaFenPriority.Instance.Database, extrusion, new IfcRepresentationItem.GeometryToIfcOptions(design, belvaFenPriority.Instance.Database), goo.ReferenceID, ids, mGeneratedObjects);
                                if (gri != null)
                                {
                                    gri.mRhinoId = goo.ReferenceID;
                                    DA.SetData(0, GH_IFCGeometricRepresentationItem.makeGoo(gri));
                                    setData(belvaFenPriority.Instance.Database, ids);
                                    return;
                                }
                            }
                        }
                    }
                    try
                    {
                        Brep brep = null;
                        if (goo.CastTo(out brep))
                        {
                            if (!brep.IsSolid)
                            {
                                if (db.Release > ReleaseVersion.IFC2x3 && IfcConnectedFaceSet.BuildMeshData(brep, options) != null)
                                {
                                    IfcPolygonalFaceSet pfs = IfcPolygonalFaceSet.convert(db, brep, ids);
                                    if (pfs != null)
                                    {
                                        DA.SetData(0, new GH_IFCTessellatedFaceSet(pfs));
                                        setData(db, ids);
                                        return;
                                    }
                                }
                                // Input 1 overwrites this start value, and the minimum edge length
                                // is again five times the meshing tolerance.
                                double tolerance = 0.001 * SolviFen.GGRhino.mScaleToCAD;
                                DA.GetData(1, ref tolerance);
                                MeshingParameters mp = MeshingParameters.Minimal;
                                mp.Tolerance = tolerance;
                                mp.MinimumEdgeLength = 5 * mp.Tolerance;
                                IfcShellBasedSurfaceModel sbsm = new IfcShellBasedSurfaceModel(IfcConnectedFaceSet.computeCFS(db, brep, new Ifc.IfcRepresentationItem.GeometryToIfcOptions(db.Tolerance, mp, db)) as IfcShell);
                                mGeneratedObjects.Add(sbsm);
                                DA.SetData(0, new GH_IFCGeometricRepresentationItem(sbsm));
                                setData(db, ids);
                                return;
                            }
                            Brep brep2 = brep.DuplicateBrep();
                            BoundingBox bb = brep2.GetBoundingBox(false);
                            // The solid is converted with false and Guid.Empty, so the reference
                            // id is not passed into the conversion. It is only stamped on mRhinoId
                            // afterwards.
                            IfcGeometricRepresentationItem gri = IfcSolidModel.ConvertBrepCore(belvaFenPriority.Instance.Database, brep2, options, false, Guid.Empty, ids, mGeneratedObjects);
                            gri.mRhinoId = goo.ReferenceID;
                            DA.SetData(0, GH_IFCGeometricRepresentationItem.makeGoo(gri));
                            setData(belvaFenPriority.Instance.Database, ids);
                        }
                        else
                        {
                            Mesh mesh = null;
                            if (goo.CastTo(out mesh))
                            {
                                // Vertices are welded within the shared database tolerance, and
                                // the welded copy replaces the mesh only if it comes out closed.
                                if (!mesh.IsClosed)
                                {
                                    Geometry.NodeOctree octree = new Geometry.NodeOctree(belvaFenPriority.Instance.Database.Tolerance);
                                    Dictionary<int, int> map = new Dictionary<int, int>();
                                    Mesh welded = new Mesh();
                                    for (int a = 0; a < mesh.Vertices.Count; a++)
                                    {
                                        Point3f pt = mesh.Vertices[a];
                                        Point3d p0 = new Point3d(pt.X, pt.Y, pt.Z);
                                        Geometry.TreeNode<int, Geometry.PointLocation> tn = octree.Find(p0);
                                        if (tn != null)
                                            map[a] = tn.Index;
                                        else
                                        {
                                            int j = welded.Vertices.Count;
                                            octree.Add(j, p0);
                                            map[a] = j;
                                            welded.Vertices.Add(p0);
                                        }
                                    }
                                    for (int a = 0; a < mesh.Faces.Count; a++)
                                    {
                                        MeshFace mf = mesh.Faces[a];
                                        if (mf.IsTriangle)
                                            welded.Faces.AddFace(map[mf.A], map[mf.B], map[mf.C]);
                                        else
                                            welded.Faces.AddFace(map[mf.A], map[mf.B], map[mf.C], map[mf.D]);
                                    }
                                    if (welded.IsClosed)
                                        mesh = welded;
                                    else
                                    {
                                        // After IFC2x3 a tessellated face set is preferred for a
                                        // mesh that stays open. Otherwise an open shell in a
                                        // shell-based surface model is output.
                                        if (db.mRelease > ReleaseVersion.IFC2x3)
                                        {
                                            IfcTessellatedFaceSet tfc = IfcTessellatedFaceSet.convertToIfc(db, mesh, options, ids);
                                            if (tfc != null)
                                            {
                                                DA.SetData(0, new GH_IFCTessellatedFaceSet(tfc));
                                                setData(belvaFenPriority.Instance.Database, ids);
                                                return;
                                            }
                                        }
                                        IfcShellBasedSurfaceModel sbsm = new IfcShellBasedSurfaceModel(new IfcOpenShell(db, mesh, options));
                                        mGeneratedObjects.Add(sbsm);
                                        DA.SetData(0, new GH_IFCRepresentationItem(sbsm));
                                        setData(db, ids);
                                        return;
                                    }
                                }
                                // Closed meshes become an IfcFacetedBrep from a duplicate, tagged
                                // with the source Rhino id.
                                Mesh mesh2 = mesh.DuplicateMesh();
                                IfcFacetedBrep brp = new IfcFacetedBrep(belvaFenPriority.Instance.Database, mesh2, options) { mRhinoId = goo.ReferenceID };
                                mGeneratedObjects.Add(brp);
                                DA.SetData(0, new GH_IFCFacetedBrep(brp));
                                setData(belvaFenPriority.Instance.Database, ids);
                            }
                            else
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unsupported geometry provided to Create IFCShape" + (goo.ReferenceID != Guid.Empty ? "(Rhino Id: " + goo.ReferenceID.ToString() : "") + ". Did you want to created a Reference?");
                        }
                    }
                    catch (Exception x) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, x.Message + (goo.ReferenceID != Guid.Empty ? ", Rhino Id: " + goo.ReferenceID.ToString() : "")); }
                }
            }
        }
        /// <summary>
        /// Must stay distinct from the other components' ids and unchanged so saved definitions
        /// still resolve.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("C59A6054-DAAF-4E48-9EAB-81F7319F3300"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.IfcEntityGeometryEntity; } }
    }
    /// <summary>
    /// Debug round trip: a brep becomes a polygonal face set in a private database and is rebuilt
    /// as a Brep, showing what the face-set conversion produces.
    /// </summary>
    public class ggFacetedBrep : ggGHComp
    {
        /// <summary>
        /// Septenary exposure places it in the seventh toolbar group, apart from the production
        /// components.
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.septenary; } }
        public ggFacetedBrep() : base("Plant Faceted Brep", "FBRep", "Plant IfcFacetedBrep from Brep for Debugging",ZenviNia.ObjectGenerator.Instance.mCategory1, ZenviNia.ObjectGenerator.Instance.mCategory2 + belvaFenPriority.IFCSUB5) { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Brep", "B", "Geometry to use to create IfcFacetedBrep", GH_ParamAccess.item);
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // Unlike the two converters above, this default is the model tolerance in model units,
            // not converted to millimetres.
            double currentUnit = doc != null ? doc.ModelAbsoluteTolerance : 0.001;
            pManager.AddNumberParameter("Tolerance", "T", "IFC tolerance for geometric operations such as welding vertices. Defaults to larger of 1mm and Rhino's model tolerance", GH_ParamAccess.item, currentUnit);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddBrepParameter("Brep", "B", "Result", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            Brep brep = null;
            double tol = 0.0001;
            // Both inputs must supply data, and 0.0001 is only an initial value. Otherwise no
            // output is set.
            if(DA.GetData(0,ref brep) && DA.GetData(1,ref tol))
            {
                // A new database is made on each solve, so nothing from this round trip enters the
                // shared database.
                ZenviNia.Ifc.DatabaseIfc db = new Ifc.DatabaseIfc(Ifc.ModelView.Ifc4X3NotAssigned);
                // Extrusion and voiding detection are off, so BuildMeshData maps the brep faces
                // directly rather than looking for extrusions or holes.
                ZenviNia.Ifc.IfcRepresentationItem.GeometryToIfcOptions gti = new Ifc.IfcRepresentationItem.GeometryToIfcOptions(tol, null, db) { ExtrusionFaceBased = true, DetectVoidingFeatures = false, DetectExtrusions = false };
                // A null face mapper ends the solve with an empty output and no message.
                ZenviNia.Geometry.BrepFaceMapper cfs = IfcConnectedFaceSet.BuildMeshData(brep, gti);
                if (cfs != null)
                {
                    // The id list is a throw-away here, because nothing is handed to setData.
                    IfcPolygonalFaceSet pfs = cfs.ToIfcPolygonalFaceSet(db, new List<int>());
                    if(pfs != null)
                    {
                        // The face set is turned back into a Brep with options built from the same
                        // gti. Only a non-null, valid Brep is output, and a failure leaves the
                        // output empty without a message.
                        Brep b = pfs.getBrep(new IfcRepresentationItem.GeometryGenerateOptions(gti, true), null);
                        if (b != null && b.IsValid)
                            DA.SetData(0, b);
                    }
                }
            }
        }
        /// <summary>
        /// Fixed id that saved definitions use to find this debug component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("AA2AE161-196A-45E2-B129-6FA39F9D80FC"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.IfcEntityGeometryEntity; } }
    }
}
