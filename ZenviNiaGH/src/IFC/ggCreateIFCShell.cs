/*
 * Turns a Brep or a mesh into an IFC shell. A solid Brep or a closed mesh becomes a closed shell,
 * and anything else becomes an open shell. For a Brep, the options decide the route: when
 * GenerateAdvancedBreps is set, the faces come from CreateFacesFromBrep; otherwise the Brep is
 * meshed at a tolerance derived from its own size. Input geometry is duplicated before conversion,
 * and the result is tagged with the source Rhino id, recorded in mGeneratedObjects and output as
 * an IfcConnectedFaceSet.
 */
using System;
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCShell : ggGHComp
    {
        public ggCreateIFCShell()
          : base(ao.bla + "4.1⁞5.X", "IfcShell", "IfcShell", ao.bkx, ao.blc + "Geometry")
        {

        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Brep/Mesh", "Geometry", "Geometry \nBrep or Mesh", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcConnectedFaceSet", "IfcConnectedFaceSet", "IfcConnectedFaceSet", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_GeometricGoo geo = null;
            // Invalid geometry is treated like missing input and gets the same warning.
            if (DA.GetData(0, ref geo) && geo.IsValid)
            {
                Brep brep = null;
                IfcConnectedFaceSet shell = null;
                // The Brep cast is tried first, so geometry that can cast to both types is
                // converted as a Brep.
                if (geo.CastTo(out brep))
                {
                    // Conversion works on a copy, so the geometry held by Grasshopper is not
                    // altered.
                    Brep dupBrep = brep.DuplicateBrep();
                    bool solid = dupBrep.IsSolid;
                    MeshingParameters mp = MeshingParameters.Minimal;
                    // These meshing parameters are used only on the advanced-Brep route, because
                    // the meshing route replaces them below.
                    mp.Tolerance = 0.025 * SolviFen.GGRhino.mScaleFromCAD;
                    mp.MinimumEdgeLength = 5 * mp.Tolerance;
                    IfcRepresentationItem.GeometryToIfcOptions option = new IfcRepresentationItem.GeometryToIfcOptions(belvaFenPriority.Instance.Database.Tolerance, mp, belvaFenPriority.Instance.Database);
                    if (option.GenerateAdvancedBreps)
                    {
                        if (solid)
                            shell = new IfcClosedShell(IfcConnectedFaceSet.CreateFacesFromBrep(belvaFenPriority.Instance.Database, dupBrep, option));
                        else
                            shell = new IfcOpenShell(IfcConnectedFaceSet.CreateFacesFromBrep(belvaFenPriority.Instance.Database, dupBrep, option));
                    }
                    else
                    {
                        option.MeshingParameters = MeshingParameters.Minimal;
                        // The tolerance scales with the Brep. A bounding box diagonal of 10 gives
                        // a tolerance of 0.02 and a minimum edge length of 0.1.
                        option.MeshingParameters.Tolerance = dupBrep.GetBoundingBox(false).Diagonal.Length / 500;
                        option.MeshingParameters.MinimumEdgeLength = 5 * option.MeshingParameters.Tolerance;
                        if (solid)
                            shell = IfcClosedShell.CreateFromBrep(belvaFenPriority.Instance.Database, dupBrep, option);
                        else
                            shell = IfcOpenShell.CreateFromBrep(belvaFenPriority.Instance.Database, dupBrep, option);
                    }
                }
                else
                {
                    Mesh mesh = null;
                    if (geo.CastTo(out mesh))
                    {
                        DatabaseIfc db = belvaFenPriority.Instance.Database;
                        IfcRepresentationItem.GeometryToIfcOptions option = new IfcRepresentationItem.GeometryToIfcOptions(db.Tolerance, db);
                        // Mesh faces are converted one for one, without merging coplanar
                        // neighbours.
                        option.MergeMeshCoPlanarFaces = false;
                        Mesh dupMesh = mesh.DuplicateMesh();
                        // A mesh with no naked edges counts as closed and maps to a closed shell.
                        if (dupMesh.IsClosed)
                            shell = new IfcClosedShell(belvaFenPriority.Instance.Database, dupMesh, option);
                        else
                            shell = new IfcOpenShell(belvaFenPriority.Instance.Database, dupMesh, option);
                    }
                    else
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Geometry type invalid: Input should be Brep or Mesh");
                }
                // The shell stays null when the geometry was neither a Brep nor a mesh, and in
                // that case only the warning is left.
                if (shell != null)
                {
                    shell.mRhinoId = geo.ReferenceID;
                    mGeneratedObjects.Add(shell);
                    GH_IFCConnectedFaceSet ghshell = new GH_IFCConnectedFaceSet(shell);
                    DA.SetData(0, ghshell);
                }
            }
            else
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Could not retrieve Geometry");
        }

        public override Guid ComponentGuid => new Guid("{62F4E4F2-D987-4F25-BC49-4849F95AB016}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.gagz;

    }
}
