/*
 * Converts one Brep or Mesh into an IFC solid representation item, building its
 * GeometryToIfcOptions from component inputs rather than from an options object. The inputs are a
 * tolerance, optional meshing parameters, and three flags: merge coplanar faces, detect extrusions
 * and face-based extrusion. Together these fill the options object. Solid Breps go to
 * IfcSolidModel.ConvertBrepWithGuid. Meshes that are open are first welded within the database
 * tolerance and must come out closed before they are wrapped as an IfcFacetedBrep. Each successful
 * conversion sets the single output and calls setData with the shared database and message list.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using Rhino;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using static ZenviNia.Ifc.IfcRepresentationItem;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCSolidModelMesh : ggGHComp
    {
        public ggCreateIFCSolidModelMesh() : base(ggAssinfo.groupName, "IfcSolidModelMesh", "Create Solid Model from Mesh", ggAssinfo.roomSolid, ggAssinfo.SubCategory8) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The returned index is not used. Later lookups rely on fixed positions 0 to 5.
            int index = pManager.AddGeometryParameter("Geometry", "Geometry", "Closed Brep/Mesh",GH_ParamAccess.item);
            // The tolerance input defaults to the active document's absolute tolerance, or 0.001
            // when no document is open while the component is registered.
            double val = RhinoDoc.ActiveDoc != null ? RhinoDoc.ActiveDoc.ModelAbsoluteTolerance : 0.001;
            pManager.AddNumberParameter("Tolerance", "tolerance", "IFC Tolerance for testing ggHathether anything is further in direction normal to plane.  Used in testing for extrusion", GH_ParamAccess.item, val);
            pManager.AddGenericParameter("Mesh Parameters", "Mesh Parameters", "Additional Optional Mesh Parameters", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Merge Coplanar Faces", "Merge coplanar faces", "", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Detect Extrusions", "Detect", "Detects extrusions while converting", GH_ParamAccess.item, false);
 
            pManager.AddBooleanParameter("Face Based Extrusion", "Face-based", "When converting a mesh derived from an extrusion, this classifies the extrusion as either a FACEBASED or SWEPTSOLID", GH_ParamAccess.item, true);
            // Only input 2, the meshing parameters, may stay unconnected. SolveInstance then
            // leaves mp null.
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("ifcSolidModel", "ifcSolidModel", "IfcSolidModel", GH_ParamAccess.item);
        }
        /// <summary>
        /// All work happens only when the tolerance input yields a value. Otherwise the component
        /// returns silently with no output and no message.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_GeometricGoo geom = null;
            DatabaseIfc db = (belvaFenPriority.Instance.Database as DatabaseIfc);
            // Starts from the database tolerance, which a value read from input 1 replaces.
            double tol = db.Tolerance;
            if (DA.GetData(1, ref tol))
            {
                MeshingParameters mp = null;
                GH_MeshingParameters ghmp = null;
                if (DA.GetData(2, ref ghmp))
                    mp = ghmp.Value;
                // These true initialisers are overwritten by reads of inputs 3 to 5, whose
                // registered defaults are false, false and true. createVoid has no input and
                // always stays true.
                bool mergeCoP = true;
                bool createVoid = true;
                bool buildExtrusion = true;
                bool faceBased = true;
                // Inputs 3 to 5 are read in order into merge coplanar, build extrusion and face
                // based, so each flag follows its input position.
                DA.GetData(3, ref mergeCoP);
                DA.GetData(4, ref buildExtrusion);
                DA.GetData(5, ref faceBased);
                List<int> messageGuid = new List<int>();
                if (!DA.GetData(0, ref geom))
                    return;
                // The first constructor argument is the meshing parameters' own tolerance when
                // they are given, else the input tolerance. For example, with no mesh parameters
                // and a tolerance of 0.01 it receives 0.01. The initializer then sets Tolerance to
                // the input value in every case.
                GeometryToIfcOptions conversionOptions = new GeometryToIfcOptions(mp?.Tolerance ?? tol, mp, belvaFenPriority.Instance.Database as DatabaseIfc)
                {
                    Tolerance = tol,
                    ExtrusionFaceBased = faceBased,
                    DetectVoidingFeatures = createVoid,
                    MergeMeshCoPlanarFaces = mergeCoP,
                    DetectExtrusions = buildExtrusion
                };
                // Geometry that is null or fails IsValid produces neither output nor message.
                if (geom != null && geom.IsValid)
                {
                    try
                    {
                        // Brep is tested before Mesh, so anything castable to both takes the Brep
                        // route. A non-solid Brep is reported and converts nothing.
                        if (geom.CastTo(out Brep b))
                        {
                            if (!b.IsSolid)
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided brep is not solid");
                            else
                            {
                                // The converter works on a duplicate and never receives the input
                                // Brep.
                                Brep body = b.DuplicateBrep();
                                body.GetBoundingBox(false);
                                IfcGeometricRepresentationItem ifcBrep = IfcSolidModel.ConvertBrepWithGuid(belvaFenPriority.Instance.Database as DatabaseIfc, body, conversionOptions, geom.ReferenceID, messageGuid, mGeneratedObjects);
                                ifcBrep.mRhinoId = geom.ReferenceID;
                                DA.SetData(0, GH_IFCGeometricRepresentationItem.makeGoo(ifcBrep));
                                setData(db, messageGuid);
                            }
                        }
                        else if (geom.CastTo(out Mesh mesh))
                        {
                            // Open meshes are welded through an octree built with the database
                            // tolerance, not the input tolerance, before being rejected. Vertices
                            // that Find matches share one index in the rebuilt mesh.
                            if (!mesh.IsClosed)
                            {
                                Geometry.NodeOctree no = new Geometry.NodeOctree(belvaFenPriority.Instance.Database.Tolerance);
                                Dictionary<int, int> vertexLookup = new Dictionary<int, int>();
                                Mesh closed = new Mesh();
                                for (int i = 0; i < mesh.Vertices.Count; i++)
                                {
                                    Point3f pt = mesh.Vertices[i];
                                    Point3d ptD = new Point3d(pt.X, pt.Y, pt.Z); ;
                                    Geometry.TreeNode<int, Geometry.PointLocation> tn = no.Find(ptD);
                                    if (tn != null)
                                        vertexLookup[i] = tn.Index;
                                    else
                                    {
                                        // Using closed.Vertices.Count as the new index keeps the
                                        // octree index, the lookup value and the vertex position
                                        // identical.
                                        int iter = closed.Vertices.Count;
                                        no.Add(iter, ptD);
                                        vertexLookup[i] = iter;
                                        closed.Vertices.Add(ptD);
                                    }
                                }
                                for (int i = 0; i < mesh.Faces.Count; i++)
                                {
                                    MeshFace mf = mesh.Faces[i];
                                    // Faces are re-added with remapped indices and their original
                                    // triangle or quad type.
                                    if (mf.IsTriangle)
                                        closed.Faces.AddFace(vertexLookup[mf.A], vertexLookup[mf.B], vertexLookup[mf.C]);
                                    else
                                        closed.Faces.AddFace(vertexLookup[mf.A], vertexLookup[mf.B], vertexLookup[mf.C], vertexLookup[mf.D]);
                                }

                                // If welding still leaves the mesh open, the component reports an
                                // error and returns without output.
                                if (closed.IsClosed)
                                    mesh = closed;
                                else
                                {
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided mesh is not closed");
                                    return;
                                }
                            }
                            Mesh body = mesh.DuplicateMesh();
                            // Receives the full conversionOptions, so the merge-coplanar,
                            // extrusion and face-based flags reach the mesh conversion.
                            IfcFacetedBrep ifcBrep = new IfcFacetedBrep(belvaFenPriority.Instance.Database as DatabaseIfc, body, conversionOptions) { mRhinoId = geom.ReferenceID };
                            // The constructor does not take mGeneratedObjects, so the item is
                            // added here explicitly.
                            mGeneratedObjects.Add(ifcBrep);
                            DA.SetData(0, new GH_IFCFacetedBrep(ifcBrep));
                            setData(db, messageGuid);
                        }
                        else
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided geometry is not a valid solid (brep or Mesh)" + (geom.ReferenceID != Guid.Empty ? ", Guid: "+geom.ReferenceID.ToString() : "") + " use ggCreateIfcGeometricRepresentationItem to provide alternative geometric representation type");
                    }
                    catch (Exception e)
                    {
                        // Exceptions from either conversion become an error message, with the
                        // Rhino reference id appended when it is not empty.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message + (geom.ReferenceID != Guid.Empty ? ", Guid: "+geom.ReferenceID.ToString() : ""));
                    }
                }
            }
        }
        /// <summary>
        /// Fixed component identity used by Grasshopper to reload saved definitions, so it must
        /// stay constant.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{77E8BADA-FC2B-4622-A0F0-E5A3D9146AE5}"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vek; }
        }
    }
}
