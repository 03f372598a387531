/*
 * Turns one closed Brep or Mesh input into an IFC solid representation item in the shared database
 * held by belvaFenPriority.Instance, using conversion options supplied on a second input. A
 * geometry that refers to a Rhino document Extrusion is first tried as an IfcExtrudedAreaSolid. If
 * that yields nothing, the goo is cast to a Brep, which is converted only when solid, or to a
 * Mesh, which is welded into a closed mesh when needed and wrapped as an IfcFacetedBrep. Every
 * successful path sets the single output and then calls setData with the database and the
 * collected message list.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using static ZenviNia.Ifc.IfcRepresentationItem;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Grasshopper component whose constructor places it in the shared group and sub-category, with
    /// secondary exposure.
    /// </summary>
    public class ggCreateIFCSolidModel : ggGHComp
    {
        public ggCreateIFCSolidModel() : base(ggAssinfo.groupName, "IfcSolidModel", "Create Solid Model", ggAssinfo.roomSolid, ggAssinfo.SubCategory8) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        /// <summary>
        /// Geometry is input 0 and the options goo is input 1. SolveInstance reads them by these
        /// indices, so reordering the inputs means changing those reads too.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "Geometry", "Closed Brep/Mesh",GH_ParamAccess.item);
            pManager.AddGenericParameter("Conversion Options", "Options", "Provide Geometry Conversion Options", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcgeometricRepresentatioItem", "IfcRepresentation", "IfcSolidModel", GH_ParamAccess.item);
        }
        /// <summary>
        /// Reads the options first and returns without output if either input is missing. Each path
        /// below ends either in an error message or in one output followed by setData.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_GeometricGoo geom = null;
            DatabaseIfc db = (belvaFenPriority.Instance.Database as DatabaseIfc);
            // This placeholder is replaced by GetData. Only its Value, a GeometryToIfcOptions, is
            // used afterwards.
            GH_GeometryToIfcOptions options = new GH_GeometryToIfcOptions();
            if (!DA.GetData(1, ref options))
                return;
            if (!DA.GetData(0, ref geom))
                return;
            if (geom != null && geom.IsValid)
            {
                GeometryToIfcOptions conversionOptions = options.Value;

                // Filled by the conversion calls that receive it and then handed to setData. The
                // mesh path never passes it on, so it reaches setData unchanged there.
                List<int> messageGuid = new List<int>();
                // The extrusion route is possible only when the geometry refers to an object in
                // the active Rhino document. An empty ReferenceID, or no active document, goes
                // straight to the Brep and Mesh casts.
                if (geom.ReferenceID != Guid.Empty)
                {
                    RhinoObject ro = Rhino.RhinoDoc.ActiveDoc?.Objects.Find(geom.ReferenceID);
                    if (ro != null && ro.Geometry is Extrusion)
                    {
                        Extrusion ex = ro.Geometry as Extrusion;
                        IfcGeometricRepresentationItem eas = IfcExtrudedAreaSolid.CreateFromExtrusion(belvaFenPriority.Instance.Database as DatabaseIfc, ex, conversionOptions, geom.ReferenceID, messageGuid, mGeneratedObjects);
                        // A null result is not an error. Control falls through to the generic
                        // Brep/Mesh conversion below.
                        if (eas != null)
                        {
                            eas.mRhinoId = geom.ReferenceID;
                            DA.SetData(0, GH_IFCGeometricRepresentationItem.makeGoo(eas));
                            setData(db, messageGuid);
                            // Returning here keeps the Brep path from also writing the output for
                            // the same geometry.
                            return;
                        }
                    }
                }
                try
                {
                    // Brep is tried before Mesh, so geometry that casts to both is always
                    // converted as a Brep.
                    if (geom.CastTo(out Brep b))
                    {
                        if (!b.IsSolid)
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided brep is not solid");
                        else
                        {
                            // The converter receives a duplicate, so the input Brep is never
                            // handed to it.
                            Brep body = b.DuplicateBrep();
                            body.GetBoundingBox(false);
                            IfcGeometricRepresentationItem ifcBrep = IfcSolidModel.ConvertBrepWithGuid(belvaFenPriority.Instance.Database as DatabaseIfc, body, conversionOptions, geom.ReferenceID, messageGuid, mGeneratedObjects);
                            // Tags the result with the Rhino object id. This is Guid.Empty when
                            // the geometry has no reference.
                            ifcBrep.mRhinoId = geom.ReferenceID;
                            DA.SetData(0, GH_IFCGeometricRepresentationItem.makeGoo(ifcBrep));
                            setData(db, messageGuid);
                        }
                    }
                    else if (geom.CastTo(out Mesh mesh))
                    {
                        // An open mesh gets one repair attempt. Vertices that Find matches in an
                        // octree built with the database tolerance are merged, then the faces are
                        // rebuilt on the merged vertices.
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
                                // If an earlier vertex was added at a point Find matches, this
                                // vertex maps to that vertex's index in closed. For example, if
                                // vertices 0 and 3 match, vertexLookup[3] is 0 and closed gets one
                                // vertex fewer.
                                if (tn != null)
                                    vertexLookup[i] = tn.Index;
                                else
                                {
                                    // The new vertex's index in closed is its current count, so
                                    // octree index, lookup value and vertex position stay the same
                                    // number.
                                    int iter = closed.Vertices.Count;
                                    no.Add(iter, ptD);
                                    vertexLookup[i] = iter;
                                    closed.Vertices.Add(ptD);
                                }
                            }
                            for (int i = 0; i < mesh.Faces.Count; i++)
                            {
                                MeshFace mf = mesh.Faces[i];
                                // Each face keeps its corner order and triangle/quad type and only
                                // has its indices remapped. A quad whose corners merge is still
                                // added as a quad.
                                if (mf.IsTriangle)
                                    closed.Faces.AddFace(vertexLookup[mf.A], vertexLookup[mf.B], vertexLookup[mf.C]);
                                else
                                    closed.Faces.AddFace(vertexLookup[mf.A], vertexLookup[mf.B], vertexLookup[mf.C], vertexLookup[mf.D]);
                            }

                            // Only the welded copy is tested. If merging did not close it, the
                            // component stops with an error and sets no output.
                            if (closed.IsClosed)
                                mesh = closed;
                            else
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided mesh is not closed");
                                return;
                            }
                        }
                        Mesh body = mesh.DuplicateMesh();
                        IfcFacetedBrep ifcBrep = new IfcFacetedBrep(belvaFenPriority.Instance.Database as DatabaseIfc, body, conversionOptions) { mRhinoId = geom.ReferenceID };
                        // The IfcFacetedBrep constructor is not given mGeneratedObjects, so the
                        // new item is added to it here by hand.
                        mGeneratedObjects.Add(ifcBrep);
                        DA.SetData(0, new GH_IFCFacetedBrep(ifcBrep));
                        setData(db, messageGuid);
                    }
                    else
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided geometry is not a valid solid (brep or Mesh)" + (geom.ReferenceID != Guid.Empty ? ", Guid: "+geom.ReferenceID.ToString() : "") + " use ggCreateIfcGeometricRepresentationItem to provide alternative geometric representation type");
                }
                catch (Exception e)
                {
                    // Any exception in the conversions becomes an error message, with the Rhino
                    // reference id added when there is one. The output stays unset.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message + (geom.ReferenceID != Guid.Empty ? ", Guid: "+geom.ReferenceID.ToString() : ""));
                }
            }
        }
        /// <summary>
        /// Fixed identity of the component. Grasshopper uses it to match saved definitions to this
        /// class, so it must not change.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{9E266A93-CBCC-4AC5-A4A0-DDB0DCA74066}"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vek; }
        }
    }
}
