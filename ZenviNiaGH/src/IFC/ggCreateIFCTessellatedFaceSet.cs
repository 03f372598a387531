/*
 * A Grasshopper component that turns a mesh, or geometry that converts to a brep, into IFC face
 * geometry in the shared database. For a release after IFC2x3 it first tries a tessellated or
 * polygonal face set and returns on success. Otherwise it falls back to an
 * IfcShellBasedSurfaceModel, made from a closed or open shell for meshes, or from a connected face
 * set computed by meshing the brep with the tolerance input. Each branch outputs the item and
 * registers it through setData.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using ZenviNia.Ifc;
namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCTessellatedFaceSet : ggGHComp
    {
     public ggCreateIFCTessellatedFaceSet()
      : base(ao.bla + awn.uzl(389941), awn.uzl(390080), awn.uzl(390089), ao.bkx, ao.blc + awn.uzl(390027)) { }

    public override GH_Exposure Exposure {  get { return GH_Exposure.primary; } }
    /// <summary>
    /// The tolerance defaults to 0.025 scaled by mScaleToCAD and is optional. Only the brep
    /// fallback reads it.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {pManager.AddGeometryParameter(awn.uzl(390042), awn.uzl(388139), awn.uzl(388289), GH_ParamAccess.item);pManager.AddNumberParameter(awn.uzl(388233), awn.uzl(388271), awn.uzl(388269), GH_ParamAccess.item, 0.025 * ZenviNia.SolviFen.GGRhino.mScaleToCAD);((GH_ParamManager)pManager).get_Param(1).Optional = true;}
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    { pManager.AddGeometryParameter(awn.uzl(388949), awn.uzl(388975), awn.uzl(388949), GH_ParamAccess.item); }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_DataAccess dA = DA;
      base.SolveInstance(dA);
      IGH_GeometricGoo data1 = (IGH_GeometricGoo) null;
      if (!DA.GetData(0, ref data1))
        return;
      List<int> stepIDs = new List<int>();
      DatabaseIfc database = belvaFenPriority.Instance.Database;
      double num1;
      if (data1 is GH_Mesh gh)
      {
      IfcRepresentationItem.GeometryToIfcOptions ifcOptions2 = new IfcRepresentationItem.GeometryToIfcOptions(database.Tolerance, database);
      // Coplanar mesh faces are kept apart, so the face set follows the input mesh faces.
      ifcOptions2.MergeMeshCoPlanarFaces = false;
      if (database.mRelease > ReleaseVersion.IFC2x3)
      {
        IfcTessellatedFaceSet ifcTessellatedFaceSet = IfcTessellatedFaceSet.convertToIfc(database, gh.Value, ifcOptions2, stepIDs);
        // On success the method returns here. A null result falls through to the shell fallback
        // below.
        if (ifcTessellatedFaceSet != null)
        {DA.SetData(0, (object) new GH_IFCTessellatedFaceSet(ifcTessellatedFaceSet));setData(belvaFenPriority.Instance.Database, stepIDs);return;}
      }
      // A closed mesh gives a closed shell and any other mesh gives an open shell.
      IfcShell ifcShell = gh.Value.IsClosed ? (IfcShell) new IfcClosedShell(database, gh.Value, ifcOptions2) : (IfcShell) new IfcOpenShell(database, gh.Value, ifcOptions2);
      IfcShellBasedSurfaceModel surfaceModel = new IfcShellBasedSurfaceModel(ifcShell);
      // The shell constructors get no step ID list, so the model is recorded in mGeneratedObjects
      // for setData.
      mGeneratedObjects.Add((BaseClassIfc) surfaceModel);
      DA.SetData(0, (object) new GH_IFCRepresentationItem((IfcRepresentationItem) surfaceModel));
      setData(database, stepIDs);
      }
      else
      {
      Brep b1 = (Brep) null;
      // A failed secondary conversion to a brep, or a null brep, raises an error and produces no
      // output.
      if (!GH_Convert.ToBrep((object) data1, ref b1, GH_Conversion.Secondary) || b1 == null)
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, awn.uzl(388973));
      }
      else
      {
        if (database.Release > ReleaseVersion.IFC2x3)
        {
          RhinoDoc activeDoc = RhinoDoc.ActiveDoc;
          IfcRepresentationItem.GeometryToIfcOptions ifcOptions3 = new IfcRepresentationItem.GeometryToIfcOptions();
          // The deviation tolerance comes from the active Rhino document, or from the database
          // when no document is open.
          ifcOptions3.DeviationTolerance = activeDoc != null ? activeDoc.ModelAbsoluteTolerance : database.Tolerance;
          Brep b2 = IfcRepresentationItem.SplitKinkyFacesWithinLimit(b1, ifcOptions3);
          // If no mesh data can be built from the split brep, the polygonal face set is skipped
          // and the fallback is used.
          if (IfcConnectedFaceSet.BuildMeshData(b2, ifcOptions3) != null)
          {
            // The polygonal face set is built from the split brep b2. The fallback below meshes
            // the unsplit b1.
            IfcPolygonalFaceSet polygonalFaceSet = IfcPolygonalFaceSet.convert(database, b2, stepIDs);
            if (polygonalFaceSet != null)
            {DA.SetData(0, (object) new GH_IFCTessellatedFaceSet((IfcTessellatedFaceSet) polygonalFaceSet));setData(database, stepIDs);return;}
          }
        }
        // This starting value is only used if the read fails. The input normally supplies its
        // registered default of 0.025 × mScaleToCAD.
        num1 = 0.001 * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
        DA.GetData(1, ref num1);
        MeshingParameters parameters = MeshingParameters.Minimal;
        parameters.Tolerance = num1;
        // The minimum edge length is five times the tolerance. For example, with mScaleToCAD at 1
        // the default 0.025 gives 0.125.
        parameters.MinimumEdgeLength = 5.0 * parameters.Tolerance;
        IfcShellBasedSurfaceModel surfaceModel = new IfcShellBasedSurfaceModel((object) IfcConnectedFaceSet.computeCFS(database, b1, new IfcRepresentationItem.GeometryToIfcOptions(database.Tolerance, parameters, database)) as IfcShell);
        // As in the mesh fallback, the model is recorded in mGeneratedObjects because no step ID
        // list is passed to computeCFS.
        mGeneratedObjects.Add((BaseClassIfc) surfaceModel);
        DA.SetData(0, (object) new GH_IFCGeometricRepresentationItem((IfcGeometricRepresentationItem) surfaceModel));setData(database, stepIDs);
      }
      }
    }    public override Guid ComponentGuid { get { return new Guid(awn.uzl(388926)); } }
    protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vfd; } }
  }
}
