/*
 * Converts one Rhino geometry input into an IFC representation item, and lets the user set the
 * conversion options. SolveInstance stops when the shared database is missing or TOL cannot be
 * read. It then reads the short-line length and the merge, voids and extrusion flags, each of
 * which keeps its starting value when its read fails, and reads the geometry last. A single
 * GeometryToIfcOptions object built from these inputs drives both paths. The Brep path goes
 * through IfcSolidModel.ConvertBrepWithGuid. The Mesh path first welds an open mesh by vertex
 * position through a NodeOctree and then creates an IfcFacetedBrep. Both paths call setData with
 * the database and a display list after setting the output.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// This class is an example of inheriting from GH_Component
    /// </summary>
    public class ggCreateIFCSolidModelSS4_OBSOLETE : ggGHComp
    {
        #region Constructor
        /// <summary>
        /// Name and nickname match the other SS components, so ComponentGuid is what keeps saved
        /// definitions bound to this version.
        /// </summary>
        public ggCreateIFCSolidModelSS4_OBSOLETE() : base("Create IfcRepresentationItem", "IfcRepresentationItem", "Create GeometG", ggRhinoIFC.TabPriority.TabName, ggRhinoIFC.Priority.IfcModelCompSubCat) { }
        /// <summary>
        /// Hidden exposure removes the component from the toolbar without breaking definitions that
        /// already use it.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {  
            pManager.AddGeometryParameter("Geometry", "G", "Input Rhino Geometry", GH_ParamAccess.item);
            // The default comes from the active document at registration, and is 0.001 when no
            // document is open.
            double tol = RhinoDoc.ActiveDoc == null ? 0.001 : RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
            pManager.AddNumberParameter("Length Tolerance", "TOL", "Minimum length in IfcProject units", GH_ParamAccess.item, tol);
            // SL is registered with the same default value as TOL.
            pManager.AddNumberParameter("ShortLineLength", "SL", "Ignore Triangles with edge of length less than SL times length of diagonal (if SL is non-zero)", GH_ParamAccess.item, tol);
            // Merging defaults to false, and the description ties this to keeping extrusion
            // detection working on extruded shapes.
            pManager.AddBooleanParameter("MergeMeshCoPlanarFaces", "MergeFaces", "Merge coplanar mesh faces. If input is outer surface of extruded solid, keep False so extrusion detection works.", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Voids", "V", "Detect vertical voids through solid and void square holes as openings", GH_ParamAccess.item, false);
            // Extrusion detection is the only flag that defaults to true.
            pManager.AddBooleanParameter("Extrusions", "E", "If input is closed mesh try to detect parallel extrusion", GH_ParamAccess.item, true);
            // Index 2 is SL. Making it optional means an empty SL leaves shortLnLength at
            // db.Tolerance instead of stopping the solve.
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Solid", "Solid", "Represents a sense of enclosed T3 having an exterior skin composed of surfaces and interior region.", GH_ParamAccess.item);
        }        
        #endregion

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_GeometricGoo geom = null;
            DatabaseIfc db = belvaFenPriority.Instance.Database;
            // A missing database ends the solve with no output and no message.
            if (db == null)
                return;
                        
            // tol starts at 0, but that value is never used, because a failed read returns at
            // once.
            double tol = 0;
            if (!DA.GetData(1, ref tol))
                return;
            double shortLnLength = db.Tolerance;
            // The return value is ignored, so an empty SL never stops the solve; it only keeps
            // db.Tolerance.
            DA.GetData(2, ref shortLnLength);
            // These starting values survive only when a read fails. Otherwise the inputs,
            // registered with defaults false, false and true, replace them.
            bool mergeFaces = true, detectVoids = true, extrusions = true;
            DA.GetData(3, ref mergeFaces);
            DA.GetData(4, ref detectVoids);
            DA.GetData(5, ref extrusions);
            // Geometry is read last, and both a missing value and an invalid value end the solve
            // silently.
            if (!DA.GetData(0, ref geom) || !geom.IsValid)
                return;

            // tol goes into the constructor, and the initializer then sets Tolerance to the SL
            // value. With TOL 0.001 and SL 0.01, for example, the options get Tolerance 0.01. This
            // one opts object serves both the Brep and the Mesh branch.
            IfcRepresentationItem.GeometryToIfcOptions opts = new IfcRepresentationItem.GeometryToIfcOptions(tol, null, belvaFenPriority.Instance.Database) { Tolerance = shortLnLength, ExtrusionFaceBased = true, DetectVoidingFeatures = detectVoids, MergeMeshCoPlanarFaces = mergeFaces, DetectExtrusions = extrusions };
            try
            {
                // The Brep cast comes first, so goo that converts to both types is handled as a
                // Brep.
                if (geom.CastTo(out Brep br))
                {
                    // A non-solid brep stops here with an error and never reaches the mesh branch.
                    if (!br.IsSolid)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input brep must be a solid");
                        return;
                    }
                    List<int> solidDisplays = new List<int>();
                    Brep b = br.DuplicateBrep();
                    b.GetBoundingBox(false);                    
                    // ConvertBrepWithGuid receives the reference id, the display list and
                    // mGeneratedObjects, and the result is output as goo.
                    IfcGeometricRepresentationItem geo = IfcSolidModel.ConvertBrepWithGuid(db, b, opts, geom.ReferenceID, solidDisplays, mGeneratedObjects);
                    geo.mRhinoId = geom.ReferenceID;
                    DA.SetData(0, GH_IFCGeometricRepresentationItem.makeGoo(geo));
                    setData(belvaFenPriority.Instance.Database, solidDisplays);
                }
                else if (geom.CastTo(out Mesh mesh))
                {
                    if(!mesh.IsClosed)
                    {                        
                        // An open mesh is rebuilt so that vertices the octree finds at an existing
                        // point, with the tree built with the database tolerance, share one index.
                        // Closure is then checked again.
                        Geometry.NodeOctree tree = new Geometry.NodeOctree(belvaFenPriority.Instance.Database.Tolerance);
                        Dictionary<int, int> map = new Dictionary<int, int>();
                        Mesh m = new Mesh();
                        for (int i = 0; i < mesh.Vertices.Count; i++)
                        {
                            Point3f pti=  mesh.Vertices[i];
                            Point3d pt = new Point3d(pti.X, pti.Y, pti.Z);
                            // For example, with four input vertices where vertex 2 coincides with
                            // vertex 0, map becomes {0:0, 1:1, 2:0, 3:2} and m holds three
                            // vertices.
                            var node = tree.Find(pt);
                            if (node != null)
                                map[i] = node.Index;
                            else
                            {
                                // The new index is taken before the point is added, so it always
                                // equals that point's position in m.
                                int index = m.Vertices.Count;
                                tree.Add(index, pt);
                                map[i] = index;
                                m.Vertices.Add(pt);
                            }
                        }
                        // Faces are copied with remapped indices, and triangles and quads keep
                        // their original corner count and order.
                        for(int i = 0; i < mesh.Faces.Count; i++)
                        {
                            MeshFace face = mesh.Faces[i];
                            if (face.IsTriangle)
                                m.Faces.AddFace(map[face.A], map[face.B], map[face.C]);
                            else
                                m.Faces.AddFace(map[face.A], map[face.B], map[face.C], map[face.D]);
                        }
                        // Only a mesh that merging actually closed replaces the input. Otherwise
                        // the solve reports an error and stops.
                        if (m.IsClosed)
                            mesh = m;
                        else
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input mesh was not closed");
                            return;
                        }
                    }
                    // meshDisplays is created empty, and nothing in this branch adds to it before
                    // it reaches setData.
                    List<int> meshDisplays = new List<int>();
                    var mb = mesh.DuplicateMesh();                    
                    // The faceted brep is built from a copy, with the same opts as the Brep path,
                    // so the merge, voids and extrusion flags apply here too.
                    IfcFacetedBrep fb = new IfcFacetedBrep(db, mb, opts) { mRhinoId = geom.ReferenceID };
                    mGeneratedObjects.Add(fb);
                    DA.SetData(0, new GH_IFCFacetedBrep(fb));
                    setData(belvaFenPriority.Instance.Database, meshDisplays);
                }
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input could not be processed" + (geom.ReferenceID != Guid.Empty ? ", RhinoId = " + geom.ReferenceID.ToString() : "") + ".  Please send a report of this to developer@ZenviNia.com.");
            }
            catch (Exception e)
            {
                // Errors from either path are shown as messages, with the Rhino id appended when
                // the geometry came from the document.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message + (geom.ReferenceID != Guid.Empty ? ", RhinoId = " + geom.ReferenceID.ToString() : ""));
            }
        }

        #region Properties
        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// You can add image files to your project resources and access them like this:
        /// return Resources.IconForThisComponent;
        /// </summary>
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vek;
        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid =>  new Guid("1a19ac17-a02c-4fb5-a2bc-fa88357ef467");
        #endregion
    }
}
