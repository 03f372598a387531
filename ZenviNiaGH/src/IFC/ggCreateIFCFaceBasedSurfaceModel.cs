/*
 * Converts a Rhino mesh, Brep or surface into an IfcFaceBasedSurfaceModel in the shared database
 * from belvaFenPriority.Instance. A mesh is turned into a connected face set directly from its
 * faces. A Brep or surface is handed to IfcConnectedFaceSet.computeCFS with minimal meshing
 * parameters set to the supplied tolerance. Each branch tags the model with the input's Rhino
 * reference id, records it in mGeneratedObjects, sets the output and returns, so reaching the end
 * means the geometry was missing or of another type.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCFaceBasedSurfaceModel : ggGHComp
    {
        public ggCreateIFCFaceBasedSurfaceModel()
          : base(ao.bla + "4.1⁞5.X", "IfcFaceBasedSurfaceModel", "IfcFaceBasedSurfaceModel", ao.bkx, ao.blc + "Geometry")
        {

        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGeometryParameter("Mesh/Brep", "Geometry", "Mesh or Brep \nThe Brep is converted to a triangulated Mesh", GH_ParamAccess.item);
            // The default tolerance is 0.025 scaled by GGRhino.mScaleToCAD. The input is optional,
            // so a mesh input needs nothing else.
            pManager.AddNumberParameter("MeshTolerance", "MeshTolerance", "Used if Brep is supplied to meshes are generated to this tolerance", GH_ParamAccess.item, 0.025 * ZenviNia.SolviFen.GGRhino.mScaleToCAD);
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcFaceBasedSurfaceModel", "IfcFaceBasedSurfaceModel", "IfcFaceBasedSurfaceModel", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_GeometricGoo geo = null;
            if (DA.GetData(0, ref geo) )
            {
                DatabaseIfc db = belvaFenPriority.Instance.Database;
                Grasshopper.Kernel.Types.GH_Mesh ghMesh = geo as Grasshopper.Kernel.Types.GH_Mesh;
                if (ghMesh != null)
                {
                    Mesh mesh = ghMesh.Value;
                    IfcRepresentationItem.GeometryToIfcOptions option = new IfcRepresentationItem.GeometryToIfcOptions(db.Tolerance, db);
                    // Coplanar mesh faces are kept as separate IFC faces instead of being merged.
                    option.MergeMeshCoPlanarFaces = false;
                    IfcFaceBasedSurfaceModel faceBasedSurfaceModel = new IfcFaceBasedSurfaceModel(new IfcConnectedFaceSet(db, mesh, option));
                    mGeneratedObjects.Add(faceBasedSurfaceModel);
                    // Keeps the link back to the source Rhino object on the IFC item.
                    faceBasedSurfaceModel.mRhinoId = geo.ReferenceID;
                    GH_IFCFaceBasedSurfaceModel gh = new GH_IFCFaceBasedSurfaceModel(faceBasedSurfaceModel);
                    mGeneratedObjects.Add(faceBasedSurfaceModel);
                    DA.SetData(0, gh );
                    return;
                }
                Grasshopper.Kernel.Types.GH_Brep ghBrep = geo as Grasshopper.Kernel.Types.GH_Brep;
                if (ghBrep != null)
                {
                    // The value -1 is kept only when no value can be read from the tolerance
                    // input.
                    double t = -1;
                    DA.GetData(1, ref t);
                    Brep brep = ghBrep.Value;
                    MeshingParameters mp = MeshingParameters.Minimal;
                    // The minimum edge length is tied to the tolerance. For example, a tolerance
                    // of 0.025 gives edges no shorter than 0.125.
                    mp.Tolerance = t;
                    mp.MinimumEdgeLength = 5 * mp.Tolerance;
                    // The options carry both the database tolerance and the meshing parameters
                    // into the Brep conversion.
                    IfcFaceBasedSurfaceModel faceBasedSurfaceModel = new IfcFaceBasedSurfaceModel(IfcConnectedFaceSet.computeCFS(db, brep, new IfcRepresentationItem.GeometryToIfcOptions(belvaFenPriority.Instance.Database.Tolerance, mp, belvaFenPriority.Instance.Database)));
                    faceBasedSurfaceModel.mRhinoId = geo.ReferenceID;
                    mGeneratedObjects.Add(faceBasedSurfaceModel);
                    GH_IFCFaceBasedSurfaceModel gh = new GH_IFCFaceBasedSurfaceModel(faceBasedSurfaceModel);
                    DA.SetData(0, gh);
                    return;
                }
                Grasshopper.Kernel.Types.GH_Surface ghSurface = geo as Grasshopper.Kernel.Types.GH_Surface;
                if (ghSurface != null)
                {
                    // A surface is handled like a Brep. It is copied into a Brep and meshed with
                    // the same parameter rule, starting from 0.025 if no tolerance can be read.
                    double t = 0.025;
                    DA.GetData(1, ref t);
                    Brep brep = ghSurface.Value.DuplicateBrep();
                    MeshingParameters mp = MeshingParameters.Minimal;
                    mp.Tolerance = t;
                    mp.MinimumEdgeLength = 5 * mp.Tolerance;
                    IfcFaceBasedSurfaceModel faceBasedSurfaceModel = new IfcFaceBasedSurfaceModel(IfcConnectedFaceSet.computeCFS(db, brep, new IfcRepresentationItem.GeometryToIfcOptions(belvaFenPriority.Instance.Database.Tolerance, mp, belvaFenPriority.Instance.Database)));
                    mGeneratedObjects.Add(faceBasedSurfaceModel);
                    faceBasedSurfaceModel.mRhinoId = geo.ReferenceID;
                    GH_IFCFaceBasedSurfaceModel gh = new GH_IFCFaceBasedSurfaceModel(faceBasedSurfaceModel);
                    DA.SetData(0, gh);
                    return;
                }
            }
            // This is also reached for geometry types other than mesh, Brep or surface, not only
            // when the input is missing.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Could not retrieve Geometry");
        }

        public override Guid ComponentGuid => new Guid("{F8E143B9-77D1-4C91-93EA-6A274E5E9822}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.gabn;

    }
}
