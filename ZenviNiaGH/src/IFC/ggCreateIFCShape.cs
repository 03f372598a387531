/*
 * Converts one Rhino geometry into an IFC geometric representation item, choosing the entity type
 * by the kind of geometry, by whether it is closed or solid, by the target database's IFC release
 * and by the conversion options. The target database is the one owning a supplied style; otherwise
 * it is the shared singleton database. A referenced Rhino extrusion is tried first. Other input is
 * cast to a Brep, or failing that to a Mesh, and each successful branch sets the single output,
 * passes the database and collected step ids to setData, and returns. Exceptions raised during the
 * mesh and Brep conversion become error messages.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.DocObjects;
using ZenviNia.Ifc;
using ZenviNia.Geometry;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Ggcreateifcshape class.
    /// </summary>
    public class ggCreateIFCShape : ggGHComp
    {
        /// <summary>
        /// Initializes a new instance of the ggCreateIFCShape class.
        /// </summary>
        public ggCreateIFCShape()
          : base("IfcShape", "createShape",
              "Create a Geometry representation to include within an IfcRepresenatationXXX.\r\nIf no Rhino geometry input, then the parametric geometry based on IFC standards is created.",
              norteVio.categoryIFC, "Create")
        { }
        /// <summary>
        /// Handles exposure.
        /// </summary>
        /// <returns>The result.</returns>
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        /// <summary>
        /// Performs registerinputparams.
        /// </summary>
        /// <param name="pManager">The pManager.</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Geometry and conversion options are required; only the styled item at index 2 is
            // optional.
            pManager.AddGeometryParameter("Geometry", "geom", "Rhino 3d Geometry", GH_ParamAccess.item);
            pManager.AddGenericParameter(new ggGeometryToIfcOptionsParameter());
            {
                pManager.AddGenericParameter(new ParamIfcStyledItem { Description = "Styled Item defining style to be applied to shape.  Or IFCSURFACESTYLE which will apply without a set of NamedItems" });
            }
            pManager[2].Optional = true;
        }
        /// <summary>
        /// Performs registeroutputparams.
        /// </summary>
        /// <param name="pManager">The pManager.</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFC RepresentationItem", "item", "IFC RepresentationItem", GH_ParamAccess.item);
        }
        /// <summary>
        /// Performs solveinstance.
        /// </summary>
        /// <param name="DA">The DA.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            Grasshopper.Kernel.Types.IGH_GeometricGoo gg = null;
            DatabaseIfc db = belvaFenPriority.Instance.Database;
            GH_IFCEntity s = null;
            // When a style is supplied, its database becomes the target, so the shape is created
            // in the same database as the style.
            if (DA.GetData<GH_IFCEntity>(2, ref s))
                db = s.Value.Database;

            GH_GeometryToIfcOptions gHo = new GH_GeometryToIfcOptions();
            // Nothing is output unless options are obtained, even when geometry is connected.
            if (DA.GetData<GH_GeometryToIfcOptions>(1, ref gHo))
            {
                IfcRepresentationItem.GeometryToIfcOptions iO = gHo.Value;
                // The options are adjusted to the target database's model view before any
                // conversion reads them.
                iO.ApplyModelView(db.ModelView);
                if (DA.GetData<Grasshopper.Kernel.Types.IGH_GeometricGoo>(0, ref gg))
                {
                    if (gg != null && gg.IsValid)
                    {
                        List<int> ids = new List<int>();
                        // A nonempty ReferenceID means the geometry refers to a Rhino document
                        // object; it is looked up in the active document, and the ?. operator
                        // yields null when there is no active document.
                        if (gg.ReferenceID != Guid.Empty)
                        {
                            RhinoObject ro = Rhino.RhinoDoc.ActiveDoc?.Objects.Find(gg.ReferenceID);
                            if (ro != null && ro.Geometry is Extrusion)
                            {
                                // Only a referenced Extrusion takes this route; a null result
                                // falls through to the general Brep and Mesh conversion below.
                                IfcGeometricRepresentationItem ir = IfcExtrudedAreaSolid.CreateFromExtrusion(db, (Extrusion)ro.Geometry, iO, gg.ReferenceID, ids, mGeneratedObjects);
                                if (ir != null)
                                {
                                    ir.mRhinoId = gg.ReferenceID;
                                    DA.SetData(0, new GH_IFCGeometricRepresentationItem(ir));
                                    setData(db, ids);
                                    return;
                                }
                            }
                        }
                        try
                        {
                            Brep brep = null;
                            // The cast's success flag is discarded, and success is judged only by
                            // brep being non-null; a Mesh is tried only when the Brep cast gives
                            // nothing.
                            _ = gg.CastTo<Brep>(out brep);
                            if (brep == null)
                            {
                                Mesh m = null;
                                _ = gg.CastTo<Mesh>(out m);
                                if (m != null)
                                {
                                    // An open mesh is first welded: vertices that an octree built
                                    // with the database tolerance finds as coincident are merged,
                                    // so edges split by duplicate vertices can join and the mesh
                                    // may become closed.
                                    if (!m.IsClosed)
                                    {
                                        NodeOctree octree = new NodeOctree(db.Tolerance);
                                        Dictionary<int, int> dict = new Dictionary<int, int>();
                                        Mesh mo = new Mesh();
                                        for (int i = 0; i < m.Vertices.Count; i++)
                                        {
                                            Point3f p3f = m.Vertices[i];
                                            Point3d p = new Point3d(p3f.X, p3f.Y, p3f.Z);
                                            // dict maps each original vertex index to its index in
                                            // mo. For example, vertices 0, 1, 2 and 3, where 3 is
                                            // found at the position of 0, give 0→0, 1→1, 2→2 and
                                            // 3→0, and mo holds three vertices.
                                            TreeNode<int, PointLocation> tn = octree.Find(p);
                                            if (tn != null)
                                                dict[i] = tn.Index;
                                            else
                                            {
                                                int n = mo.Vertices.Count;
                                                octree.Add(n, p);
                                                dict[i] = n;
                                                mo.Vertices.Add(p);
                                            }
                                        }

                                        for (int i = 0; i < m.Faces.Count; i++)
                                        {
                                            MeshFace mf = m.Faces[i];
                                            // Faces are re-added through dict, so triangles stay
                                            // triangles and quads stay quads.
                                            if (mf.IsTriangle)
                                                mo.Faces.AddFace(dict[mf.A], dict[mf.B], dict[mf.C]);
                                            else
                                                mo.Faces.AddFace(dict[mf.A], dict[mf.B], dict[mf.C], dict[mf.D]);
                                        }
                                        // If welding closed the mesh, the welded mesh replaces m
                                        // and continues to the closed-mesh path; otherwise the
                                        // original, unwelded m is converted as an open surface.
                                        if (mo.IsClosed)
                                            m = mo;
                                        else
                                        {
                                            // Tessellated face sets are tried only for releases
                                            // after IFC2x3. A null result, or an IFC2x3 database,
                                            // falls back to a shell-based surface model over an
                                            // open shell.
                                            if (db.Release > ReleaseVersion.IFC2x3)
                                            {
                                                IfcTessellatedFaceSet itfs = IfcTessellatedFaceSet.convertToIfc(db, m, iO, ids);
                                                if (itfs != null)
                                                {
                                                    DA.SetData(0, new GH_IFCTessellatedFaceSet(itfs));
                                                    setData(db, ids);
                                                    return;
                                                }
                                            }
                                            IfcShellBasedSurfaceModel sb = new IfcShellBasedSurfaceModel(new IfcOpenShell(db, m, iO));
                                            mGeneratedObjects.Add(sb);
                                            DA.SetData(0, new GH_IFCRepresentationItem(sb));
                                            setData(db, ids);
                                            return;
                                        }
                                    }
                                    // The closed path works on a duplicate of the mesh. It tries a
                                    // tessellated face set for releases after IFC2x3 and otherwise
                                    // falls back to an IfcFacetedBrep, which also carries the
                                    // Rhino reference id.
                                    Mesh closed = m.DuplicateMesh();
                                    if (db.Release > ReleaseVersion.IFC2x3)
                                    {
                                        IfcTessellatedFaceSet itfs = IfcTessellatedFaceSet.convertToIfc(db, closed, iO, ids);
                                        if (itfs != null)
                                        {
                                            DA.SetData(0, new GH_IFCTessellatedFaceSet(itfs));
                                            setData(db, ids);
                                            return;
                                        }
                                    }
                                    IfcFacetedBrep ifb = new IfcFacetedBrep(db, closed, iO);
                                    ifb.mRhinoId = gg.ReferenceID;
                                    mGeneratedObjects.Add(ifb);
                                    DA.SetData(0, new GH_IFCFacetedBrep(ifb));
                                    setData(db, ids);
                                }
                                else this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Geometry: " + (gg.ReferenceID != Guid.Empty ? " " + gg.ReferenceID.ToString() : "") + " not recognized");
                                // Returns here whether or not a mesh was converted, so a failed
                                // Brep cast never reaches the Brep code.
                                return;
                            }
                            // Non-solid Breps are converted as surface models where possible; if
                            // every attempt below fails, they fall through to the solid conversion
                            // at the end.
                            if (!brep.IsSolid)
                            {
                                DatabaseIfc dbIfc = db;
                                if (db.Release > ReleaseVersion.IFC2x3)
                                {
                                    if (iO.GenerateAdvancedBreps)
                                    {
                                        // Advanced conversion is used only when at least one face
                                        // is not planar within DeviationTolerance; Breps whose
                                        // faces are all planar go straight to the polygonal face
                                        // set.
                                        bool planar = true;
                                        foreach (BrepFace bf in brep.Faces)
                                        {
                                            if (!bf.IsPlanar(iO.DeviationTolerance))
                                            {
                                                planar = false;
                                                break;
                                            }
                                        }
                                        if (!planar)
                                        {
                                            List<IfcFace> lf = IfcConnectedFaceSet.CreateFacesFromBrep(db, brep, iO);
                                            if (lf != null)
                                            {
                                                IfcFaceBasedSurfaceModel fbsm = new IfcFaceBasedSurfaceModel(new IfcOpenShell(lf));
                                                mGeneratedObjects.Add(fbsm);
                                                DA.SetData(0, new GH_IFCFaceBasedSurfaceModel(fbsm));
                                                setData(db, ids);
                                                return;
                                            }
                                        }
                                    }

                                    // For releases after IFC2x3, the Brep's face data becomes an
                                    // IfcPolygonalFaceSet when both BuildMeshData and
                                    // ToIfcPolygonalFaceSet return a result.
                                    BrepFaceMapper cfs = IfcConnectedFaceSet.BuildMeshData(brep, iO);
                                    if (cfs != null)
                                    {
                                        IfcPolygonalFaceSet ipfs = cfs.ToIfcPolygonalFaceSet(db, ids);
                                        if (ipfs != null)
                                        {
                                            DA.SetData(0, new GH_IFCTessellatedFaceSet(ipfs));
                                            setData(db, ids);
                                            return;
                                        }
                                    }
                                }
                                dbIfc = db;
                                // For releases after IFC2x3, the faces are built in a separate new
                                // database with the IFC2x3 Coordination model view, and only the
                                // tessellated face set made from them is created in db.
                                if (db.Release > ReleaseVersion.IFC2x3)
                                    dbIfc = new DatabaseIfc(ModelView.Ifc2x3Coordination);
                                IfcShellBasedSurfaceModel mb = null;
                                List<IfcFace> faces = IfcConnectedFaceSet.CreateFacesFromBrep(dbIfc, brep, iO);
                                // A null or empty face list skips both surface outputs and leads
                                // to the solid conversion.
                                if (faces != null && faces.Count > 0)
                                {
                                    // IFC2x3 databases wrap the faces in an open shell inside a
                                    // shell-based surface model.
                                    if (db.Release <= ReleaseVersion.IFC2x3)
                                    {
                                        IfcOpenShell os = new IfcOpenShell(faces);
                                        mb = new IfcShellBasedSurfaceModel(os);
                                        mGeneratedObjects.Add(mb);
                                        DA.SetData(0, new GH_IFCGeometricRepresentationItem(mb));
                                        setData(db, ids);
                                        return;
                                    }
                                    // Later releases turn the same faces into a tessellated face
                                    // set in db, passing IfcLogicalEnum.TRUE and the options'
                                    // Tolerance.
                                    IfcTessellatedFaceSet tfs = IfcRepresentationItem.CreateTessellatedFaceSet(db, faces, IfcLogicalEnum.TRUE, iO.Tolerance);
                                    mGeneratedObjects.Add(tfs);
                                    DA.SetData(0, new GH_IFCTessellatedFaceSet(tfs));
                                    setData(db, ids);
                                    return;
                                }
                            }
                            // Solid Breps, and open ones not handled above, are converted from a
                            // duplicate; ConvertBrep receives ids and mGeneratedObjects directly.
                            Brep b = brep.DuplicateBrep();
                            BoundingBox bBox = b.GetBoundingBox(false);
                            IfcGeometricRepresentationItem geom = IfcSolidModel.ConvertBrep(db, b, iO, ids, mGeneratedObjects);
                            // The Rhino reference id is stamped on the result, as on the extrusion
                            // and faceted Brep outputs.
                            geom.mRhinoId = gg.ReferenceID;
                            DA.SetData(0, new GH_IFCGeometricRepresentationItem(geom));
                            setData(db, ids);
                            return;
                        }
                        catch (Exception e)
                        {
                            // The error names the reference id when the geometry refers to a Rhino
                            // object, so the failing object can be found in the document.
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message + (gg.ReferenceID != Guid.Empty ? "  Id: " + gg.ReferenceID.ToString() : ""));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Gets the ComponentGuid.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("e884dcd5-8988-48be-bf8f-5411d38aa4e0"); } }
        /// <summary>
        /// Gets the Icon.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vek; } }
    }
}
