/*
 * Builds one IFC representation map from a list of geometry inputs in a Grasshopper component.
 * Inputs that already hold IFC representation items are used as they are. Rhino-referenced
 * geometry is first converted through the database's Rhino object conversion, and anything else
 * falls back to a cast to a Brep and then to a Mesh. Each converted item is tagged with the source
 * Rhino id when there is one. Generated entities are collected in mGeneratedObjects and their step
 * ids in a shared list, which goes to both the map and setData before the output is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using ZenviNia.Ifc;
 
namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCRepresentationMap : ggGHComp
    {
        public ggCreateIFCRepresentationMap() : base(ggLanguage.IFCModule + ggLanguage.IFCCreateRepMap, ggLanguage.IFCModule + ggLanguage.IFCCreateRepMap, ggLanguage.IFCModule + ggLanguage.IFCstvSubCategory, prireVik.ComponentGuid, ggLanguage.IFCDescription + ggLanguage.IFCCreateRepMap) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager) { pManager.AddGeometryParameter(ggLanguage.RhinoGeometry + ggLanguage.Nestle + ggLanguage.IFCMappedRepresentation + ggLanguage.IFCListAdd, ggLanguage.RhinoGeometry + ggLanguage.Nestle + ggLanguage.IFCMappedRepresentation + ggLanguage.IFCReferenceAdd, ggLanguage.RhinoGeometry + ggLanguage.Nestle + ggLanguage.IFCMappedRepresentation + ggLanguage.IFCDescriptionAdd, GH_ParamAccess.list); }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter(ggLanguage.IFCRepresentationMaps + ggLanguage.IFCReferenceAdd, ggLanguage.IFCRepresentationMaps + ggLanguage.IFCReferenceAdd, ggLanguage.IFCRepresentationMaps + ggLanguage.IFCReferenceAdd, GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // All entities are created in the database held by the belvaFenPriority singleton, not
            // in a per-component store.
            DatabaseIfc m = belvaFenPriority.Instance.Database;
            List<IGH_GeometricGoo> geometryGoos = new List<IGH_GeometricGoo>();
            // GetDataList returns false when the input has no data, and the solve then ends
            // silently with no output.
            if (!DA.GetDataList(0, geometryGoos))
                return;
            if (geometryGoos.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ggLanguage.ErrorNoInput + ggLanguage.RhinoGeometry + ggLanguage.Nestle + ggLanguage.IFCMappedRepresentation + ggLanguage.IFCReferenceAdd);
                return;
            }
            // These options are shared by every conversion in this solve: they use the database
            // tolerance, convert extrusions face by face and keep coplanar mesh faces separate.
            IfcRepresentationItem.GeometryToIfcOptions options = new IfcRepresentationItem.GeometryToIfcOptions(m.Tolerance, m) { ExtrusionFaceBased = true, MergeMeshCoPlanarFaces = false };
            // Step ids of entities created during this solve; the conversion calls fill it, and it
            // is later passed to the map constructor and to setData.
            List<int> ids = new List<int>();
            List<IfcRepresentationItem> items = new List<IfcRepresentationItem>();
            foreach (IGH_GeometricGoo geoGoo in geometryGoos)
            {
                // Null list entries are skipped rather than treated as an error.
                if (geoGoo == null)
                    continue;
                // This stays Guid.Empty unless the input refers to a Rhino object, so items made
                // from plain geometry carry an empty Rhino id.
                Guid g = Guid.Empty;
                // Inputs that are already IFC representation items are added without conversion
                // and without a Rhino id.
                GH_IFCRepresentationItem ifcItem = geoGoo as GH_IFCRepresentationItem;
                if (ifcItem != null)
                    items.Add(ifcItem.Value as IfcRepresentationItem);
                else
                {
                    bool success = false;
                    if (geoGoo.IsReferencedGeometry)
                    {
                        g = geoGoo.ReferenceID;
                        // The reference is resolved against the active Rhino document. If there is
                        // no active document or the object is missing, ro is null and the cast
                        // fallback below is used instead.
                        RhinoObject ro = RhinoDoc.ActiveDoc?.Objects.Find(g);
                        if (ro != null)
                        {
                            GenerationFactory factory = new GenerationFactory(false);
                            // Note giving rhinoobject priority in this case -- if geometry needed rebuild -- issue for subset of geometry on object allowed to be a reference
                            List< IfcRepresentationItem> nested = belvaFenPriority.Instance.Database.getIFC(ro, Plane.WorldXY, options, null, ids, mGeneratedObjects, factory);
                            if(nested != null)
                            {
                                items.AddRange(nested);
                                // The Rhino id is written back only when the object produced
                                // exactly one item; when there are several items, none of them
                                // gets the id.
                                if (nested.Count() == 1)
                                    nested.First().mRhinoId = g;
                                success = true;
                            }
                        }
                    }
                    // This is reached for unreferenced geometry and for references that could not
                    // be converted. A Brep cast is tried before a Mesh cast, so geometry that
                    // casts to both becomes a Brep-based item.
                    if (!success)
                    {
                        Brep brep = null;
                        geoGoo.CastTo(out brep);
                        if (brep != null)
                        {
                            // The conversion works on a copy, which leaves the Brep held by the
                            // Grasshopper input unchanged.
                            brep = brep.DuplicateBrep();
                            double tol = belvaFenPriority.Instance.Database.Release == ReleaseVersion.IFC2x3 ? 1000 * belvaFenPriority.Instance.Database.Tolerance : 0;
                            Rhino.Geometry.MeshingParameters mp = Rhino.Geometry.MeshingParameters.Minimal;
                            mp.Tolerance = tol;
                            mp.MinimumEdgeLength = 5 * tol;
                            // Closed Breps become solid models. Open ones become a surface model
                            // wrapping a single open shell, and that model's step id is added to
                            // ids here by hand.
                            if (brep.IsSolid)
                            {
                                IfcGeometricRepresentationItem solidModel = IfcSolidModel.ConvertBrepWithGuid(m, brep, options, Guid.Empty, ids, mGeneratedObjects);
                                items.Add(solidModel);
                                solidModel.mRhinoId = g;
                            }
                            else
                            {
                                IfcShellBasedSurfaceModel ss = new IfcShellBasedSurfaceModel(IfcOpenShell.CreateFromBrep(m, brep, options));
                                mGeneratedObjects.Add(ss);
                                items.Add(ss);
                                ids.Add(ss.StepId);
                                ss.mRhinoId = g;
                            }
                            // Once the Brep path has produced an item, this skips the mesh attempt
                            // and the error below.
                            continue;
                        }
                        Rhino.Geometry.Mesh mesh = null;
                        geoGoo.CastTo(out mesh);
                        if(mesh != null)
                        {
                            // A closed mesh becomes a faceted Brep and an open mesh becomes an
                            // open shell inside a surface model; both are registered in
                            // mGeneratedObjects.
                            if (mesh.IsClosed)
                            {
                                IfcFacetedBrep f = new IfcFacetedBrep(m, mesh, options) { mRhinoId = g};
                                mGeneratedObjects.Add(f);
                                items.Add(f);
                            }
                            else
                            {
                                IfcShellBasedSurfaceModel ss = new IfcShellBasedSurfaceModel(new IfcOpenShell(m, mesh, options));
                                items.Add(ss);
                                mGeneratedObjects.Add(ss);
                                ss.mRhinoId = g;
                            }
                            continue;
                        }
                        // Input that is not an IFC item, a convertible reference, a Brep or a Mesh
                        // stops the whole solve with an error, so no map is output even if earlier
                        // inputs converted.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ggLanguage.TypeIncompatible + ggLanguage.RhinoGeometry + ggLanguage.Nestle + ggLanguage.IFCMappedRepresentation);
                        return;
                    }
                }
            }
            // With more than one item, CreateFromItems builds the map; a single item goes straight
            // into the map constructor.
            IfcRepresentationMap ifcRepMap = items.Count > 1 ? IfcRepresentationMap.CreateFromItems(items, ids) : new IfcRepresentationMap(items[0], ids);
            GH_IFCRepresentationMap obj = new GH_IFCRepresentationMap(ifcRepMap);
            // Registers this solve's generated entities with the database through the collected
            // step ids before the map is output.
            setData(m, ids);
            DA.SetData(0, obj);
        }
        /// <summary>
        /// Grasshopper recognises this component in saved definitions by this fixed id, so it must
        /// not change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("9E917B14-4206-4436-B0F3-F76B38F8DD3A"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vfl; } }
    }
}
