/*
 * A hidden component that converts one Brep or Mesh into an IFC solid representation item. It
 * reads nine inputs: tolerance, short line length, minimum depth, four flags and a target
 * extrusion depth. Most of these feed one GeometryToIfcOptions object. A geometry that refers to a
 * Rhino document Extrusion is first tried as an IfcExtrudedAreaSolid using a separate options
 * object built from the length alone. Otherwise solid Breps go to
 * IfcSolidModel.ConvertBrepWithGuid. Meshes are welded within the database tolerance when open and
 * must then be closed to become an IfcFacetedBrep. Each successful conversion sets the output and
 * calls setData.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using static ZenviNia.Ifc.IfcRepresentationItem;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCSolidModel_OBSOLETE : ggGHComp
    {
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar, while the fixed ComponentGuid below
        /// still lets definitions that contain it load.
        /// </summary>
        public ggCreateIFCSolidModel_OBSOLETE() : base(ggAssinfo.groupName, "IfcSolidModel_OBSOLETE", "Create Solid Model", ggAssinfo.roomSolid, ggAssinfo.SubCategory8) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The returned index is unused. SolveInstance reads inputs by fixed positions 0 to 8.
            int index = pManager.AddGeometryParameter("Geometry", "Geometry", "Closed Brep/Mesh",GH_ParamAccess.item);
            // The tolerance, short line length and minimum depth inputs all default to the active
            // document's absolute tolerance, or 0.001 without a document.
            double val = RhinoDoc.ActiveDoc != null ? RhinoDoc.ActiveDoc.ModelAbsoluteTolerance : 0.001;
            pManager.AddNumberParameter("Tolerance", "tolerance", "IFC Tolerance for testing whether anything is further in direction normal to plane.  Used in testing for extrusion", GH_ParamAccess.item, val);
            pManager.AddNumberParameter("Short line min length.  Used in testing for extrusion", "l", "", GH_ParamAccess.item, val);
            pManager.AddNumberParameter("min depth", "mdepth", "", GH_ParamAccess.item, val);
            pManager.AddBooleanParameter("merge coplanar faces", "coplanar", "", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("detect voiding features", "voids", "", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Detect Extrusion", "Extrusion", "", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Face Based Extrusion", "Face-based", "When converting a mesh derived from an extrusion, this classifies the extrusion as either a FACEBASED or SWEPTSOLID", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("Target Extrusion Depth", "Depth", "Target extrusion depth", GH_ParamAccess.item);
            // Only the short line length and the target extrusion depth may be left unconnected.
            pManager[2].Optional = pManager[8].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("ifcSolidModel", "ifcSolidModel", "IfcSolidModel", GH_ParamAccess.item);
        }
        /// <summary>
        /// Everything below runs only when input 2, the short line length, yields a value.
        /// Otherwise the component does nothing and reports nothing.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_GeometricGoo geom = null;
            DatabaseIfc db = (belvaFenPriority.Instance.Database as DatabaseIfc);
            double length = 0;
            double tol = db.Tolerance;
            // Depth starts at the database tolerance until input 3 is read. It is read here but
            // not passed into any options object.
            double depth = tol;
            if (DA.GetData(2, ref length))
            {
                // The result of this read is not checked, so a failed read keeps the database
                // tolerance.
                DA.GetData(1, ref tol);
                DA.GetData(3, ref depth);
                // The true initialisers are replaced by reads of inputs 4 to 7, whose registered
                // defaults are false, false, true and true.
                bool mergeCoP = true;
                bool createVoid = true;
                bool buildExtrusion = true;
                bool faceBased = true;
                DA.GetData(4, ref mergeCoP);
                DA.GetData(5, ref createVoid);
                DA.GetData(6, ref buildExtrusion);
                DA.GetData(7, ref faceBased);
                // NaN marks that no target extrusion depth was given. It reaches the options as
                // TargetExtrusionDepth = NaN.
                double extrusionDepth = double.NaN;
                if (!DA.GetData(8, ref extrusionDepth))
                    extrusionDepth = double.NaN;
                // The geometry is read only after all options, and a missing geometry ends the
                // solve with no output.
                if (!DA.GetData(0, ref geom))
                    return;
                // Null or invalid geometry produces neither output nor message.
                if (geom != null && geom.IsValid)
                {
                    // The length input is passed as the first constructor argument and is stored
                    // as ShortLineLength.
                    GeometryToIfcOptions conversionOptions = new GeometryToIfcOptions(length, null, belvaFenPriority.Instance.Database as DatabaseIfc)
                    {
                        Tolerance = tol,
                        ExtrusionFaceBased = faceBased,
                        DetectVoidingFeatures = createVoid,
                        MergeMeshCoPlanarFaces = mergeCoP,
                        DetectExtrusions = buildExtrusion,
                        ShortLineLength = length,
                        TargetExtrusionDepth = extrusionDepth
                    };
                        // Collects values from the conversion calls that receive it. setData
                        // receives it after every successful conversion.
                        List<int> messageGuid = new List<int>();
                    // The extrusion shortcut applies only to geometry that refers to an object in
                    // the active document that is an Extrusion.
                    if (geom.ReferenceID != Guid.Empty)
                    {
                        RhinoObject ro = Rhino.RhinoDoc.ActiveDoc?.Objects.Find(geom.ReferenceID);
                        if (ro != null && ro.Geometry is Extrusion)
                        {
                            Extrusion ex = ro.Geometry as Extrusion;
                            // This call builds fresh options from the length and database only.
                            // The tolerance, flags and target depth in conversionOptions therefore
                            // do not reach the extrusion conversion.
                            IfcGeometricRepresentationItem eas = IfcExtrudedAreaSolid.CreateFromExtrusion(belvaFenPriority.Instance.Database as DatabaseIfc, ex, new GeometryToIfcOptions(length, belvaFenPriority.Instance.Database as DatabaseIfc), geom.ReferenceID, messageGuid, mGeneratedObjects);
                            // A null result falls through to the Brep and Mesh conversion rather
                            // than failing.
                            if (eas != null)
                            {
                                eas.mRhinoId = geom.ReferenceID;
                                DA.SetData(0, GH_IFCGeometricRepresentationItem.makeGoo(eas));
                                setData(db, messageGuid);
                                // Returning stops the Brep route from writing a second output for
                                // the same geometry.
                                return;
                            }
                        }
                    }
                    try
                    {
                        // Brep wins over Mesh when both casts are possible. A Brep that is not
                        // solid is reported and not converted.
                        if (geom.CastTo(out Brep b))
                        {
                            if (!b.IsSolid)
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided brep is not solid");
                            else
                            {
                                // The converter gets a duplicate, so the input Brep is never
                                // passed to it.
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
                            // An open mesh is rebuilt by merging vertices that Find matches in an
                            // octree sized by the database tolerance, not the tolerance input. It
                            // is rejected only if the rebuilt copy is still open.
                            if (!mesh.IsClosed)
                            {
                                Geometry.NodeOctree no = new Geometry.NodeOctree(belvaFenPriority.Instance.Database.Tolerance);
                                Dictionary<int, int> vertexLookup = new Dictionary<int, int>();
                                Mesh closed = new Mesh();
                                for (int i = 0; i < mesh.Vertices.Count; i++)
                                {
                                    Point3f pt = mesh.Vertices[i];
                                    Point3d ptD = new Point3d(pt.X, pt.Y, pt.Z);
                                    Geometry.TreeNode<int, Geometry.PointLocation> tn = no.Find(ptD);
                                    // A vertex matching an earlier one takes that vertex's index.
                                    // For example, vertices 1 and 5 at the same point both map to
                                    // closed index 1.
                                    if (tn != null)
                                        vertexLookup[i] = tn.Index;
                                    else
                                    {
                                        // Using the current vertex count as the index keeps the
                                        // octree index, lookup entry and vertex position the same.
                                        int iter = closed.Vertices.Count;
                                        no.Add(iter, ptD);
                                        vertexLookup[i] = iter;
                                        closed.Vertices.Add(ptD);
                                    }
                                }
                                for (int i = 0; i < mesh.Faces.Count; i++)
                                {
                                    MeshFace mf = mesh.Faces[i];
                                    // Faces are rebuilt with remapped corners, keeping each face's
                                    // triangle or quad type.
                                    if (mf.IsTriangle)
                                        closed.Faces.AddFace(vertexLookup[mf.A], vertexLookup[mf.B], vertexLookup[mf.C]);
                                    else
                                        closed.Faces.AddFace(vertexLookup[mf.A], vertexLookup[mf.B], vertexLookup[mf.C], vertexLookup[mf.D]);
                                }

                                // Only the welded copy is checked for closure. Failure ends the
                                // solve with an error and no output.
                                if (closed.IsClosed)
                                    mesh = closed;
                                else
                                {
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided mesh is not closed");
                                    return;
                                }
                            }
                            Mesh body = mesh.DuplicateMesh();
                            // The mesh conversion uses the full conversionOptions, including short
                            // line length and target extrusion depth.
                            IfcFacetedBrep ifcBrep = new IfcFacetedBrep(belvaFenPriority.Instance.Database as DatabaseIfc, body, conversionOptions) { mRhinoId = geom.ReferenceID };
                            // The constructor is not given mGeneratedObjects, so the item is
                            // registered here.
                            mGeneratedObjects.Add(ifcBrep);
                            DA.SetData(0, new GH_IFCFacetedBrep(ifcBrep));
                            setData(db, messageGuid);
                        }
                        else
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided geometry is not a valid solid (brep or Mesh)" + (geom.ReferenceID != Guid.Empty ? ", Guid: "+geom.ReferenceID.ToString() : "") + " use ggCreateIfcGeometricRepresentationItem to provide alternative geometric representation type");
                    }
                    catch (Exception e)
                    {
                        // Any exception from the conversions becomes an error message, with the
                        // Rhino reference id appended when present. The output stays unset.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message + (geom.ReferenceID != Guid.Empty ? ", Guid: "+geom.ReferenceID.ToString() : ""));
                    }
                }
            }
        }
        /// <summary>
        /// Constant identity that Grasshopper uses to match saved definitions to this class.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{DB2D5C5F-9CEE-4F3C-A74A-1783A9E842CE}"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vek; }
        }
    }
}
