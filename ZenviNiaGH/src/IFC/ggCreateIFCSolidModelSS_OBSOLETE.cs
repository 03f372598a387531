/*
 * Grasshopper component with a single geometry input that converts one Rhino solid into an IFC
 * solid representation item in the database held by belvaFenPriority.Instance. A single options
 * object serves both paths. It is built from the database tolerance, with face-based extrusion
 * switched on and merging of coplanar mesh faces switched off. A valid input is tried first as a
 * solid Brep, which is passed through IfcSolidModel.ConvertBrepWithGuid. Otherwise it is tried as
 * a closed Mesh, which becomes an IfcFacetedBrep added to mGeneratedObjects. The input's reference
 * id is stored on either result.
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
    public class ggCreateIFCSolidModelSS_OBSOLETE : ggGHComp
    {
        public ggCreateIFCSolidModelSS_OBSOLETE() : base("Create Solid Model Single Surface", "SOLIDSS", "Creates an IFC Solid Geometric Representation from Rhino, tries to determine reconstructed solid if input is too complex (likely to fail)", MethodBase.GetCurrentMethod().DeclaringType.Namespace, MethodBase.GetCurrentMethod().DeclaringType.Assembly.GetName().Name.ToLower() + ".gha") {  }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "Geom", "Rhino geometry as solid (Brep or Mesh)", GH_ParamAccess.item);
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
            // An invalid input ends the solve silently, with no output and no message.
            if (geom.IsValid)
            {
                DatabaseIfc db = belvaFenPriority.Instance.Database;
                // The same options object is handed both to the Brep converter and to the
                // IfcFacetedBrep constructor.
                IfcRepresentationItem.GeometryToIfcOptions options = new IfcRepresentationItem.GeometryToIfcOptions(db.Tolerance, db) { ExtrusionFaceBased = true, MergeMeshCoPlanarFaces = false };
                Brep brep = null;
                if (geom.CastTo(out brep))
                {
                    if (brep.IsSolid == false)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input Brep is is not a solid");
                        return;
                    }
                    List<int> styleIds = new List<int>();
                    // Conversion runs on a copy of the input Brep; the reference id is passed to
                    // the converter and also set on the returned item.
                    Brep b = brep.DuplicateBrep();
                    BoundingBox bb1 = b.GetBoundingBox(false);
                    IfcGeometricRepresentationItem rep = IfcSolidModel.ConvertBrepWithGuid(db, b, options, geom.ReferenceID, styleIds, mGeneratedObjects);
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
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input Mesh is is in not closed");
                            return;
                        }
                        // The mesh is duplicated before conversion, so the constructor receives a
                        // copy rather than the upstream mesh.
                        Mesh m = mesh.DuplicateMesh();
                        IfcFacetedBrep rep = new IfcFacetedBrep(db, m, options)
                        { mRhinoId = geom.ReferenceID };
                        mGeneratedObjects.Add(rep);
                        DA.SetData(0, new GH_IFCFacetedBrep(rep));
                    }
                    else
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to create " + nameof(IfcSolidModel) + " from input");
                }
            }
        }

        /// <summary>
        /// This GUID identifies the component in saved definitions, so changing it stops existing
        /// files from finding it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{a74bf7d6-6ee4-49a4-bbc7-aa04da2c9e2d}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vek;
    }
}
