/*
 * Two hidden Grasshopper components act on IFC geometry. The first clips one IFC object definition
 * by a list of planes used as half spaces and writes the resulting database to a file path, with
 * an error for a missing path and a warning when trimming returns null. The second takes IFC
 * products whose primary representation is a single triangulated face set and tries to close each
 * mesh. It subtracts from each mesh the meshes of earlier products whose bounding boxes overlap,
 * and swaps in a new representation item wherever a mesh was repaired or cut. Input order decides
 * precedence: earlier products keep overlapping volume and later ones lose it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
    {
    public class ggTrimByPlanes : ggGHComp
        {
        public ggTrimByPlanes() : base(string.Concat(ggGHConstants.NamePrefix, "TrimElement"), "Use Planes to TrimElement IFCElement (first input)", "TrimElement", ggGHConstants.Category, string.Concat(ggGHConstants.SubCategoryPrefix, "Tool")) {  }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
            {
            int index = pManager.AddGeometryParameter("Geometry object", "IFCIntance", "Geometry object", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "PL", "Plane used to trim.", GH_ParamAccess.list);
            pManager.AddTextParameter("File", "F", "IFC File path for output of geometry used to trim element", GH_ParamAccess.item);
            }
        /// <summary>
        /// No outputs: the trimmed result leaves the component only through the file written in
        /// SolveInstance.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
            {
            }

        protected override void SolveInstance(IGH_DataAccess DA)
            {
            base.SolveInstance(DA);
            GH_IFCObjectDefinition ghObj = null;
            if (DA.GetData(0, ref ghObj))
                {
                IfcObjectDefinition obj = ghObj.Value as IfcObjectDefinition;
                List<Plane> planes = new List<Plane>();
                if (DA.GetDataList(1, planes))
                    {
                    string file = "";
                    // The result of GetData is not checked; an empty or missing path is caught by
                    // the test below instead.
                    DA.GetData(2, ref file);
                    if (string.IsNullOrEmpty(file))
                        {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No file path supplied");
                        return;
                        }
                    // Trimming uses the tolerance of the object's database, and the database of
                    // the returned object, not of the input, is written out.
                    IfcObjectDefinition o = obj.trimByHalfSpaces(planes, obj.Database.Tolerance);
                    if (o == null)
                        {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Failed to trim");
                        return;
                        }
                    o.Database.WriteFile(file);
                    }
                }
            }
        public override Guid ComponentGuid { get { return new Guid("8850E9F2-54BF-4E3A-921A-C21A3C2C713F"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.Rel; } }
        }
    public class prireVikElementRemoveOverlaps : ggGHComp
        {
        public prireVikElementRemoveOverlaps() : base(string.Concat(ggGHConstants.NamePrefix, "RemoveOverlaps"), "IFC Elements (i.e. Slab, Beam, Wall) whose geometry is a mesh are unioned to remove any overlaps", "RemOverlap", ggGHConstants.Category, string.Concat(ggGHConstants.SubCategoryPrefix, "Tool")) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
            {
            pManager.AddGenericParameter("IfcProducts", "IfcProducts", "IfcProducts", GH_ParamAccess.list);
            pManager.AddNumberParameter("Tolerance", "Tol", "Tolerance for healing edges (default 0.001 if not supplied)", GH_ParamAccess.item);
            pManager[1].Optional = true;
            }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
            {
            pManager.AddGenericParameter("IfcProducts", "IfcProducts", "IfcProducts", GH_ParamAccess.list);
            }

        protected override void SolveInstance(IGH_DataAccess DA)
            {
            base.SolveInstance(DA);
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "start");
            List<GH_IFCProduct> eles = new List<GH_IFCProduct>();
            if(DA.GetDataList<GH_IFCProduct>(0, eles))
                {
                // The value stays 0.001 when the optional tolerance input supplies nothing.
                double tol = 0.001;
                DA.GetData<double>(1, ref tol);

                // Parallel lists share the product's index i: box, mesh, rewrite flag, shape model
                // and product; Closed holds whether the mesh was altered by repair, not whether it
                // is closed.
                List<BoundingBox> Bbs = new List<BoundingBox>();
                List<Mesh> meshes = new List<Mesh>();
                List<bool> Closed = new List<bool>();
                List<IfcShapeModel> Reps = new List<IfcShapeModel>();
                List<IfcProduct> Elements = new List<IfcProduct>();

                foreach (IfcProduct ifd in eles.Select(x => x.Value))
                    {
                    Elements.Add(ifd);
                    DatabaseIfc db = ifd.Database;
                    IfcShapeModel rep = ifd.Representation.SelectPrimaryRepresentation();
                    // Every product must have exactly one item; the first product that fails ends
                    // the solve with no output at all.
                    if(rep.Items.Count != 1)
                        {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Expect IfcProduct to only have one representation item " + ifd.ToString());
                        return;
                        }
                    Reps.Add(rep);
                    IfcTriangulatedFaceSet tfs = rep.Items.First() as IfcTriangulatedFaceSet;
                    if(tfs == null)
                        {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Expect IfcProduct to only have one IfcTriangulatedFaceSet" + ifd.ToString());
                        return;
                        }
                    Mesh m = tfs.getMesh();
                    if(m.IsValid == false)
                        {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IfcProduct's mesh is not valid " + ifd.ToString());
                        return;
                        }
                    // The flag is set as soon as the mesh is open, even when repair does not close
                    // it, so the repaired mesh is always written back.
                    bool changed = false;
                    if (!m.IsClosed)
                        {
                        changed = true;
                        // Hole filling is tried first and healing naked edges with tol second; a
                        // mesh still open only raises an error message and is used anyway.
                        m.FillHoles();
                        if(!m.IsClosed)
                            {
                            m.HealNakedEdges(tol);
                            if (!m.IsClosed)
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IfcProduct's mesh is not closed " + ifd.ToString());
                            }
                        }
                    meshes.Add(m);
                    // The bounding box is taken after repair and is only a coarse world-aligned
                    // box, used to preselect candidates for the boolean.
                    Bbs.Add(m.GetBoundingBox(false));
                    Closed.Add(changed);
                    }
                for(int i=0; i<eles.Count; i++)
                    {
                    bool changed = Closed[i];
                    Mesh m = meshes[i];
                    List<Mesh> MeshIntersect = new List<Mesh>();
                    BoundingBox bb = Bbs[i];
                    // Only earlier products are subtracted, and meshes[j] holds their uncut
                    // meshes: for overlapping A, B, C, A stays whole, B becomes B minus A, C
                    // becomes C minus A and B.
                    for (int j = 0; j < i; j++)
                        {
                        // A valid intersection box means the boxes overlap; the boolean decides
                        // whether the meshes really do.
                        if (BoundingBox.Intersection(bb, Bbs[j]).IsValid)
                            MeshIntersect.Add(meshes[j]);
                        }
                    if(MeshIntersect.Count > 0)
                        {
                        // All overlapping earlier meshes are subtracted in one boolean difference;
                        // a null or empty result leaves the mesh and flag unchanged.
                        Mesh[] union = Mesh.CreateBooleanDifference(new List<Mesh>() { m }, MeshIntersect);
                        if(union!=null && union.Length > 0)
                            {
                            // Several pieces only raise a message; the first piece replaces the
                            // mesh and the rest are dropped.
                            if(union.Length != 1)
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IfcProduct (" + Elements[i].ToString() + ") generated multiple meshes from boolean difference operation, first is used");
                            m = union[0];
                            changed = true;
                            }
                        }
                    // Only repaired or cut meshes are converted back, so untouched products keep
                    // their original face set.
                    if(changed)
                        {
                        IfcShapeModel rep = Reps[i];
                        // The existing item is disposed and a tessellated face set built from the
                        // final mesh, at the database tolerance, is added to the same
                        // representation.
                        rep.Items.First().Dispose(true);
                        IfcTessellatedFaceSet tfs = IfcTessellatedFaceSet.convertToIfc(rep.Database, m, new IfcRepresentationItem.GeometryToIfcOptions(rep.Database.Tolerance, rep.Database), new List<int>());
                        rep.Items.Add(tfs);
                        }
                    }
                // The products were changed in place, so the same wrappers are returned in input
                // order.
                DA.SetDataList(0, eles);
                }
            }
        public override Guid ComponentGuid { get { return new Guid("8FD36868-D4E8-4A47-A947-D173582A9C17"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.Mesh; } }
        }
    }
