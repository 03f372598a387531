/*
 * Converts one Rhino geometry input into an IFC representation item inside the database held by
 * belvaFenPriority.Instance. SolveInstance first checks that this database exists. It then reads
 * the required tolerance, the optional meshing parameters and the geometry, in that order. A solid
 * Brep is copied and passed to IfcSolidModel.ConvertBrepWithGuid. An open Mesh is rebuilt with
 * coincident vertices merged through a NodeOctree and is converted into an IfcFacetedBrep only if
 * that closes it. Each result carries the input's Rhino reference id, and failures are reported as
 * runtime error messages instead of being thrown.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;

using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

using ZenviNia.Ifc;

using Grasshopper;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// This class is an example of inheriting from GH_Component
    /// </summary>
    public class ggCreateIFCSolidModelSS3_OBSOLETE : ggGHComp
    {
        #region Constructor
        /// <summary>
        /// The three SS components share this name and nickname, so only ComponentGuid tells them
        /// apart when a definition loads.
        /// </summary>
        public ggCreateIFCSolidModelSS3_OBSOLETE() : base("Create IfcRepresentationItem", "IfcRepresentationItem", "Create GeometG", ggRhinoIFC.TabPriority.TabName, ggRhinoIFC.Priority.IfcModelCompSubCat) { }
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar, while saved definitions that
        /// already contain it still open.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Input Rhino Geometry", GH_ParamAccess.item);
            // The default is read once, at registration, from the active Rhino document, and falls
            // back to 0.001 when no document is open.
            double tol = RhinoDoc.ActiveDoc == null ? 0.001 : RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
            pManager.AddNumberParameter("Length Tolerance", "TOL", "Minimum length in IfcProject units", GH_ParamAccess.item, tol);
            // SolveInstance reads these inputs by position, geometry at 0, tolerance at 1 and
            // meshing parameters at 2, so their order must stay fixed.
            pManager.AddGenericParameter("Meshing Parameters", "MP", "Meshing Parameters to use if Extrusion", GH_ParamAccess.item);
            // MP has no default, so making it optional lets the component solve when MP is left
            // unconnected.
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
            // Without the shared database there is nowhere to create IFC entities, so the solve
            // ends with no output and no message.
            if (db == null)
                return;
                        
            double tol = db.Tolerance;
            // The read replaces the db.Tolerance starting value, and if TOL yields no value the
            // solve ends.
            if (!DA.GetData(1, ref tol))
                return;
            MeshingParameters mp = null;
            GH_MeshingParameters ghmp = null; 
            // When MP is empty the read fails and mp stays null, so the brep options receive no
            // meshing parameters.
            if(DA.GetData(2, ref ghmp))
                mp = ghmp.Value;
            if (!DA.GetData(0, ref geom))
                return;
            // Invalid geometry ends the solve silently, before any conversion is attempted.
            if (!geom.IsValid)
                return;
            try
            {
                // Brep is tried first, so goo that can cast to both a Brep and a Mesh always takes
                // this path.
                if (geom.CastTo(out Brep br))
                {
                    // An open brep is rejected with an error and is not retried as a mesh.
                    if (!br.IsSolid)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input brep must be a solid");
                        return;
                    }
                    List<int> solidDisplays = new List<int>();
                    Brep b = br.DuplicateBrep();
                    b.GetBoundingBox(false);
                    // This path uses the TOL input and any meshing parameters. The mesh path below
                    // builds its options from db.Tolerance instead.
                    IfcRepresentationItem.GeometryToIfcOptions opts = new IfcRepresentationItem.GeometryToIfcOptions(tol, mp, db) { ExtrusionFaceBased = true };
                    // The conversion also receives solidDisplays, which is passed on to setData
                    // together with the database once the output is set.
                    IfcGeometricRepresentationItem geo = IfcSolidModel.ConvertBrepWithGuid(db, b, opts, geom.ReferenceID, solidDisplays, mGeneratedObjects);
                    geo.mRhinoId = geom.ReferenceID;
                    DA.SetData(0, GH_IFCGeometricRepresentationItem.makeGoo(geo));
                    setData(belvaFenPriority.Instance.Database, solidDisplays);
                }
                else if (geom.CastTo(out Mesh mesh))
                {
                    if(!mesh.IsClosed)
                    {                        
                        // An open mesh is rebuilt by merging vertices that the octree's Find
                        // matches to an already added point, and the tree is built with the
                        // database tolerance. Closure is then tested again on the rebuilt mesh.
                        Geometry.NodeOctree tree = new Geometry.NodeOctree(belvaFenPriority.Instance.Database.Tolerance);
                        Dictionary<int, int> map = new Dictionary<int, int>();
                        Mesh m = new Mesh();
                        for (int i = 0; i < mesh.Vertices.Count; i++)
                        {
                            Point3f pti=  mesh.Vertices[i];
                            Point3d pt = new Point3d(pti.X, pti.Y, pti.Z);
                            // map sends each original vertex index to its index in m. If vertex 3
                            // sits on vertex 0, map becomes {0:0, 1:1, 2:2, 3:0}, m gets three
                            // vertices, and a face (1,2,3) is rebuilt as (1,2,0).
                            var node = tree.Find(pt);
                            if (node != null)
                            {
                                map[i] = node.Index;
                            }
                            else
                            {
                                // New indices equal m's current vertex count, so the index stored
                                // in the tree always matches the position the point takes in m.
                                int index = m.Vertices.Count;
                                tree.Add(index, pt);
                                map[i] = index;
                                m.Vertices.Add(pt);
                            }
                        }
                        for(int i = 0; i < mesh.Faces.Count; i++)
                        {
                            MeshFace face = mesh.Faces[i];
                            // Each face keeps its corner order and vertex count; only its indices
                            // are remapped to the merged vertices.
                            if (face.IsTriangle)
                                m.Faces.AddFace(map[face.A], map[face.B], map[face.C]);
                            else
                                m.Faces.AddFace(map[face.A], map[face.B], map[face.C], map[face.D]);
                        }
                        // A mesh that is still open after merging is rejected. A mesh that was
                        // closed on input skips the merging step entirely.
                        if (m.IsClosed)
                            mesh = m;
                        else
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input mesh was not closed");
                            return;
                        }
                    }
                    var mb = mesh.DuplicateMesh();
                    // Coplanar faces are not merged here, and no meshing parameters are passed.
                    IfcRepresentationItem.GeometryToIfcOptions opts = new IfcRepresentationItem.GeometryToIfcOptions(db.Tolerance, db) { ExtrusionFaceBased = true, MergeMeshCoPlanarFaces = false };
                    IfcFacetedBrep fb = new IfcFacetedBrep(belvaFenPriority.Instance.Database, mb, opts) { mRhinoId = geom.ReferenceID };
                    // Unlike the brep path, this path adds the faceted brep to mGeneratedObjects
                    // directly and does not call setData.
                    mGeneratedObjects.Add(fb);
                    DA.SetData(0, new GH_IFCFacetedBrep(fb));
                }
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input could not be processed" + (geom.ReferenceID != Guid.Empty ? ", RhinoId = " + geom.ReferenceID.ToString() : "") + ".  Please send a report of this to developer@ZenviNia.com.");
            }
            catch (Exception e)
            {
                // An exception from either conversion becomes an error message, with the Rhino id
                // appended when the input references a document object.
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
        public override Guid ComponentGuid =>  new Guid("463cdb51-8a08-41a3-a644-8b6e0094a575");
        #endregion
    }
}
