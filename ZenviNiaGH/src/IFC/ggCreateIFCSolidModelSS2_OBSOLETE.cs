/*
 * Grasshopper component that turns one Rhino solid, either a solid Brep or a closed Mesh, into an
 * IFC solid representation item in the database held by belvaFenPriority.Instance. A valid input
 * is tried first as a Brep and, only if that cast fails, as a Mesh; anything else gives an error.
 * Breps go through IfcSolidModel.ConvertBrepWithGuid with meshing parameters built from the
 * Profile Tolerance input. Meshes become an IfcFacetedBrep built at the database tolerance. In
 * both paths the input's reference id is stored on the result, and any exception is turned into an
 * error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCSolidModelSS2_OBSOLETE : ggGHComp
    {
        public ggCreateIFCSolidModelSS2_OBSOLETE() : base("Create Solid Model Single Surface", "SOLIDSS2", "Creates an IFC Solid Geometric Representation from Rhino, tries to determine reconstructed solid if input is too complex (likely to fail)\nEigenvector, neaSq distance", MethodBase.GetCurrentMethod().DeclaringType.Namespace, MethodBase.GetCurrentMethod().DeclaringType.Assembly.GetName().Name.ToLower() + ".gha") {  }
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar, while saved definitions that use it
        /// still load.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "Geom", "Rhino geometry as solid (Brep or Mesh)", GH_ParamAccess.item);
            // When no Rhino document is open the default is NaN, which SolveInstance replaces with
            // the database tolerance.
            pManager.AddNumberParameter("Tolerance", "Tol", "Tolerance to use when converting geometry into Ifc, defaults to model tolerance", GH_ParamAccess.item, Rhino.RhinoDoc.ActiveDoc != null ? Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance : double.NaN);
            pManager.AddNumberParameter("Profile Tolerance", "ProfileTolerance", "Optional tolerance used when determining profiles of extruded solids, value of zero will allow component to automatically determine optimum tolerance", GH_ParamAccess.item, 0);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFC Solid", "IFCSOLID", "IFC Solid created", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_GeometricGoo geom = null;
            if (DA.GetData<IGH_GeometricGoo>(0, ref geom) == false)
                return;
            if (geom.IsValid == false)
                return;
            // All output goes into this one shared database, and the same instance is passed to
            // the conversion options and to setData below.
            DatabaseIfc db = belvaFenPriority.Instance.Database;
            double tol = db.Tolerance;
            double profileTol = 0;
            // Both numeric inputs must be read before anything is built; if either has no value
            // the component outputs nothing and reports no message.
            if (DA.GetData<double>(1, ref tol) && DA.GetData<double>(2, ref profileTol))
            {
                if (double.IsNaN(tol))
                    tol = db.Tolerance;
                try
                {
                    Brep brep = null;
                    if (geom.CastTo(out brep))
                    {
                        if (brep.IsSolid == false)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input Brep is not a solid");
                            return;
                        }
                        List<int> styleIds = new List<int>();
                        // The converter is given a copy, so the Brep held by the upstream
                        // component is not passed to it.
                        Brep b = brep.DuplicateBrep();
						BoundingBox bb1 = b.GetBoundingBox(false);
						MeshingParameters mp = MeshingParameters.Minimal;
						// The profile tolerance also drives the meshing: a Profile Tolerance of
						// 0.01 gives a minimum edge length of 0.05, and the default of 0 makes
						// both 0.
						mp.Tolerance = profileTol;
						mp.MinimumEdgeLength = 5 * mp.Tolerance;
						mp.JaggedSeams = false;
                        // ExtrusionFaceBased is switched on only in this Brep path; styleIds is
                        // handed to the converter and then passed to setData.
                        IfcGeometricRepresentationItem rep = IfcSolidModel.ConvertBrepWithGuid(db, b, new IfcRepresentationItem.GeometryToIfcOptions(profileTol, mp, belvaFenPriority.Instance.Database) { ExtrusionFaceBased = true }, geom.ReferenceID, styleIds, mGeneratedObjects);
                        rep.mRhinoId = geom.ReferenceID;
                        DA.SetData(0, GH_IFCGeometricRepresentationItem.makeGoo(rep));
                        setData(belvaFenPriority.Instance.Database, styleIds);
                    }
                    else
                    {
                        Mesh mesh = null;
                        if (geom.CastTo(out mesh))
                        {
                            if (mesh.IsClosed == false)
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input Mesh is not closed");
                                return;
                            }
                            // The mesh path uses the database tolerance rather than the Tol input
                            // and keeps coplanar mesh faces separate.
                            IfcRepresentationItem.GeometryToIfcOptions options = new IfcRepresentationItem.GeometryToIfcOptions(db.Tolerance, db) { MergeMeshCoPlanarFaces = false };
                            IfcFacetedBrep rep = new IfcFacetedBrep(db, mesh, options){ mRhinoId = geom.ReferenceID };
                            mGeneratedObjects.Add(rep);
                            DA.SetData(0, new GH_IFCFacetedBrep(rep));
                        }
                        else
							AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to create " + nameof(IfcSolidModel) + (geom.ReferenceID != Guid.Empty ? " from " + geom.ReferenceID.ToString() : "") + String.Empty);
                    }
                }
                catch (Exception e)
                {
                    // An exception from either path is reported as an error, with the input's
                    // reference id appended when it is not empty.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message + (geom.ReferenceID != Guid.Empty ? ", Ref: " + geom.ReferenceID.ToString() : ""));
                }
            } 
        }

        /// <summary>
        /// This GUID identifies the component in saved definitions, so changing it stops existing
        /// files from finding it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{2584EE60-F551-48C2-80D8-F3D168559ED4}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vek;
    }
}
