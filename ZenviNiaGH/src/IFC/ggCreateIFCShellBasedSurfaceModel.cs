/*
 * Wraps geometry in an IfcShellBasedSurfaceModel in the shared database from
 * belvaFenPriority.Instance. An existing IFC shell is wrapped directly. A mesh becomes a closed or
 * open shell built from its faces. A Brep is meshed at a tolerance based on its size and becomes a
 * closed shell when solid, otherwise an open one. Each branch records the model in
 * mGeneratedObjects, sets the output and returns, so only unhandled input falls through to the
 * warning.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCShellBasedSurfaceModel : ggGHComp
    {
        public ggCreateIFCShellBasedSurfaceModel()
          : base(ao.bla + "4.1⁞5.X", "IfcShellBasedSurfaceModel", "IfcShellBasedSurfaceModel", ao.bkx, ao.blc + "Geometry")
        {

        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGeometryParameter("Shell/Mesh/Brep", "Geometry", "Shell or Mesh or Brep \nThe Brep is converted to a triangulated Mesh and the Mesh/Brep to an IfcConnectedFaceSet", GH_ParamAccess.item);
            pManager.AddNumberParameter("MeshTolerance", "MeshTolerance", "Used if Brep is supplied to meshes are generated to this tolerance", GH_ParamAccess.item, 0.025 * ZenviNia.SolviFen.GGRhino.mScaleToCAD);
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcShellBasedSurfaceModel", "IfcShellBasedSurfaceModel", "IfcShellBasedSurfaceModel", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_GeometricGoo geo = null;
            if (DA.GetData(0, ref geo))
            {
                // An IFC shell coming from another component is checked first and reused as it is,
                // and no Rhino reference id is assigned to it.
                GH_IFCShell ghShell = geo as GH_IFCShell;
                if (ghShell != null)
                {
                    IfcShellBasedSurfaceModel faceBasedSurfaceModel = new IfcShellBasedSurfaceModel(ghShell.IfcShell);
                    mGeneratedObjects.Add(faceBasedSurfaceModel);
                    GH_IFCGeometricRepresentationItem gh = new GH_IFCGeometricRepresentationItem(faceBasedSurfaceModel);
                    DA.SetData(0, gh);
                    return;
                }

                Grasshopper.Kernel.Types.GH_Mesh ghMesh = geo as Grasshopper.Kernel.Types.GH_Mesh;
                if (ghMesh != null)
                {
                    
                    DatabaseIfc db = belvaFenPriority.Instance.Database;
                    IfcRepresentationItem.GeometryToIfcOptions option = new IfcRepresentationItem.GeometryToIfcOptions(db.Tolerance, db);
                    option.MergeMeshCoPlanarFaces = false;
                    // The faces are built straight from the mesh faces, and the mesh's own
                    // closedness picks closed or open shell.
                    System.Collections.Generic.List<IfcFace> cfSet = IfcFace.FacesOfMesh(db, ghMesh.Value);
                    IfcShell shell = null;
                    if (ghMesh.Value.IsClosed)
                        shell = new IfcClosedShell(cfSet);
                    else
                        shell = new IfcOpenShell(cfSet);
                    IfcShellBasedSurfaceModel faceBasedSurfaceModel = new IfcShellBasedSurfaceModel(shell);
                    mGeneratedObjects.Add(faceBasedSurfaceModel);
                    // Keeps the link back to the source Rhino mesh on the surface model.
                    faceBasedSurfaceModel.mRhinoId = geo.ReferenceID;
                    GH_IFCGeometricRepresentationItem gh = new GH_IFCGeometricRepresentationItem(faceBasedSurfaceModel);
                    DA.SetData(0, gh);
                    return;
                }
                Grasshopper.Kernel.Types.GH_Brep ghBrep = geo as Grasshopper.Kernel.Types.GH_Brep;
                if (ghBrep != null)
                {
                    double t = -1;
                    DA.GetData(1, ref t);
                    // Conversion works on a copy of the Brep, so the input is not altered.
                    Brep brep = ghBrep.Value.DuplicateBrep();
                    IfcRepresentationItem.GeometryToIfcOptions option = new IfcRepresentationItem.GeometryToIfcOptions(belvaFenPriority.Instance.Database.Tolerance, MeshingParameters.Minimal, belvaFenPriority.Instance.Database);
                    // The tolerance scales with the Brep. A bounding box diagonal of 50 gives a
                    // tolerance of 0.1 and a minimum edge length of 0.5.
                    option.MeshingParameters.Tolerance = brep.GetBoundingBox(false).Diagonal.Length / 500;
                    option.MeshingParameters.MinimumEdgeLength = 5 * option.MeshingParameters.Tolerance;
                    IfcShell shell = null;
                    // IsSolid picks the shell type, so a Brep with any naked edge becomes an open
                    // shell.
                    if (brep.IsSolid)
                        shell = IfcClosedShell.CreateFromBrep(belvaFenPriority.Instance.Database, brep, option);
                    else
                        shell = IfcOpenShell.CreateFromBrep(belvaFenPriority.Instance.Database, brep, option);
                    IfcShellBasedSurfaceModel faceBasedSurfaceModel = new IfcShellBasedSurfaceModel(shell);
                    mGeneratedObjects.Add(faceBasedSurfaceModel);
                    // Keeps the link back to the source Rhino Brep on the surface model.
                    faceBasedSurfaceModel.mRhinoId = geo.ReferenceID;
                    GH_IFCGeometricRepresentationItem gh = new GH_IFCGeometricRepresentationItem(faceBasedSurfaceModel);
                    DA.SetData(0, gh);
                    return;
                }
            }
            // This is reached when the input is missing or is a type other than an IFC shell, mesh
            // or Brep.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unknown Geometry supplied");
        }

        public override Guid ComponentGuid => new Guid("{58C92F43-5ADF-43CE-9017-A9BE0400CE1C}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.gabn;

    }
}
