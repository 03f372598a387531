using System;
using System.Collections.Generic;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Rhino.Runtime;
using Grasshopper;
using GH_IO.Serialization;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Class defining an IFC Geometry Entity Grasshopper data type. This is for IFC Entities that have some kind of geometry interface.
    /// </summary>
    public class GH_IFCGEntity : GH_IFCEntity, IGH_BakeAwareData, IGH_PreviewData
    {
        /// <summary>
        /// mAreGeometriesValidated turns true on the first processGeometry call, even when that
        /// call adds nothing, so drawing does not bake again.
        /// </summary>
        internal bool mNeedsToBeTransformed = false, mAreGeometriesValidated = false;
        internal List<Point3d> mPoints = new List<Point3d>();
        internal List<Mesh> mMeshes = new List<Mesh>();
        internal List<Brep> mBreps = new List<Brep>();
        internal List<Extrusion> mExtrusions = new List<Extrusion>();
        internal List<Mesh> mEdgeMeshes = new List<Mesh>();
        internal List<Curve> mCurves = new List<Curve>();
        /// <summary>
        /// Cached box; Unset marks it as not yet computed. It is never cleared when the geometry
        /// lists change.
        /// </summary>
        public BoundingBox mBB = BoundingBox.Unset;
        /// <summary>
        /// Default constructor with no defined BaseClassIfc
        /// </summary>
        public GH_IFCGEntity() : base() { }
        /// <summary>
        /// Constructor for the GH_IFCGEntity class
        /// </summary>
        /// <param name="ic">GH_IFCGEntity instance to be duplicated</param>
        public GH_IFCGEntity(GH_IFCGEntity ic) : base(ic) { }
        internal GH_IFCGEntity(BaseClassIfc a) : base(a) { }

        /// <summary>
        /// Subclasses fill the geometry lists here through processGeometry. The base version adds
        /// nothing, so previews and boxes stay empty.
        /// </summary>
        internal virtual void bake(MeshingParameters mp, IfcProduct.GeometryCache bapp)
        {

        }
        /// <summary>
        /// Process the provided <see cref="Curve"/> to add to the geometric collection to be displayed in Grasshopper
        /// </summary>
        /// <param name="curve">This <see cref="Curve"/> will be added to the geometric collection to be displayed in Grasshopper</param>
        protected void processGeometry(Curve curve)
        {
            processGeometry(curve, MeshingParameters.Minimal);
        }
        /// <summary>
        /// Process the provided <see cref="Mesh"/> to add to the geometric collection to be displayed in Grasshopper
        /// </summary>
        /// <param name="mesh">This <see cref="Mesh"/> will be added to the geometric collection to be displayed in Grasshopper</param>
        protected void processGeometry(Mesh mesh)
        {
            processGeometry(mesh, MeshingParameters.Minimal);
        }
        /// <summary>
        /// Process the provided <see cref="GeometryBase"/> with the <see cref="MeshingParameters"/> to add to the geometric collection to be displayed in Grasshopper
        /// </summary>
        /// <param name="geometry">This <see cref="GeometryBase"/> will be added to the geometric collection to be displayed in Grasshopper</param>
        /// <param name="meshingParameters"></param>
        protected void processGeometry(GeometryBase geometry, MeshingParameters meshingParameters)
        {
            // A null geometry is skipped without marking the geometries as validated.
            if (geometry != null)
                processGeometry(new List<GeometryBase>() { geometry }, meshingParameters);
        }
        /// <summary>
        /// Process the provided enumerable of <see cref="GeometryBase"/> with the <see cref="MeshingParameters"/> to add to the geometric collection to be displayed in Grasshopper
        /// </summary>
        /// <param name="geometry">The enumerable of <see cref="GeometryBase"/> will be added to the geometric collection to be displayed in Grasshopper</param>
        /// <param name="meshingParameters"></param>
        protected void processGeometry(IEnumerable<GeometryBase> geometry, MeshingParameters meshingParameters)
        {
            // The flag is set before any work, so a failed or empty pass is never retried by DrawViewportMeshesOverride
            // or DrawViewportWiresOverride.
            mAreGeometriesValidated = true;
            try
            {
                if (geometry == null)
                    return;
                // Converts model units to CAD units. For example, a ScaleSI of 0.001 and
                // mScaleToCAD of 1000 give 1, leaving millimetre data unchanged.
                double fac = Value.Database.ScaleSI * SolviFen.GGRhino.mScaleToCAD;
                foreach (GeometryBase gb in geometry)
                {
                    if (gb == null)
                        continue;
                    // The input is duplicated and scaled so the caller's geometry is never
                    // changed.
                    GeometryBase gbDup = gb.Duplicate();
                    gbDup.Scale(fac);
                    if (gbDup is Extrusion ext)
                    {
                        // An extrusion that cannot be meshed is kept as a brep for shaded drawing.
                        // Otherwise the extrusion supplies the wires and its mesh supplies the
                        // shading.
                        Mesh m = Mesh.CreateFromSurface(ext, meshingParameters);
                        if (m == null)
                            mBreps.Add(ext.ToBrep());
                        else
                        {
                            mExtrusions.Add(ext);
                            mEdgeMeshes.Add(m);
                        }
                    }
                    else if (gbDup is Brep brep)
                        mBreps.Add(brep);
                    else if (gbDup is Mesh mesh)
                        mMeshes.Add(mesh);
                    else if (gbDup is Curve c)
                        mCurves.Add(c);
                    else if (gbDup is Point p)
                        mPoints.Add(p.Location);
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Instance of the ZenviNia.Ifc.BaseClassIfc
        /// </summary>
        new public BaseClassIfc StpEntity { get { return Value; } }

        /// <summary>Defined in Grasshopper: <see cref="IGH_Goo"/> <see cref="M:bool CastFrom(object source)"/></summary>
        public override bool CastFrom(object source) { return false; }
        /// <summary>
        /// Returns a <see cref="Brep"/> object that is a duplicate of the original geometry.
        /// </summary>
        /// <returns>A <see cref="Brep"/>, null on error.</returns>
        internal virtual Brep getBrep() { return null; }
        /// <summary>
        /// Returns a <see cref="Mesh"/> object that is a duplicate of the original geometry.
        /// </summary>
        /// <returns>A <see cref="Mesh"/>, null on error.</returns>
        internal virtual Mesh getMesh() { return null; }

        /// <summary>Defined in Grasshopper: <see cref="IGH_Goo"/> <see cref="M:IGH_Goo Duplicate()"/></summary>
        public override IGH_Goo Duplicate() { return new GH_IFCGEntity(this); }
        /// <summary>Always returns True. Defined in Grasshopper: <see cref="IGH_Goo"/> <see cref="A:bool IsValid { get; }"/></summary>
        public override bool IsValid { get { return true; } }
        /// <summary>Defined in Grasshopper: <see cref="IGH_Goo"/> <see cref="M:string ToString()"/></summary>
        public override string ToString()
        {
            BaseClassIfc ifcEntity = Value;
            if (ifcEntity == null)
                return null;
            if (ifcEntity is IfcSpatialElement)
                return ifcEntity.StringSTEP(ifcEntity.Database == null ? ReleaseVersion.IFC4X3 : ifcEntity.Database.Release);
            // Unlike the base class, an entity without a database is written as JSON rather than
            // STEP.
            if (ifcEntity.Database == null || ifcEntity.Database.Format == FormatIfcSerialization.JSON)
                return ifcEntity.getJson(null, new BaseClassIfc.SetJsonOptions()).ToString();
            if (ifcEntity.Database != null && ifcEntity.Database.Format == FormatIfcSerialization.XML)
                return ifcEntity.toXmlElement(new System.Xml.XmlDocument(), "", null, new Dictionary<string, System.Xml.XmlElement>()).OuterXml;
            return ifcEntity.StringSTEP(ifcEntity.Database == null ? ReleaseVersion.IFC4X3 : ifcEntity.Database.Release);
        }
        /// <summary>
        /// The clipping box reuses the cached box, so it can trigger a bake.
        /// </summary>
        BoundingBox IGH_PreviewData.ClippingBox { get { return CalculateBoundingBox(); } }
        void IGH_PreviewData.DrawViewportMeshes(GH_PreviewMeshArgs args) { DrawViewportMeshesOverride(args); }
        void IGH_PreviewData.DrawViewportWires(GH_PreviewWireArgs args) { DrawViewportWiresOverride(args); }
        /// <summary>Defined in Grasshopper: <see cref="IGH_BakeAwareData"/> <see cref="M:bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)"/></summary>
        public virtual bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
        {
            // Baking is not supported at this level, and subclasses override it to add objects.
            obj_guid = Guid.Empty;
            return false;
        }
        #region Inherited abstract methods
        /// <summary>Defined in Grasshopper: <see cref="IGH_GeometricGoo"/> <see cref="M:IGH_GeometricGoo DuplicateGeometry()"/></summary>
        public override IGH_GeometricGoo DuplicateGeometry() { return new GH_IFCGEntity(this); }
        /// <summary>Defined in Grasshopper: <see cref="IGH_GeometricGoo"/> <see cref="M:ggBB Transform(ggTransform xForm)"/></summary>
        public override IGH_GeometricGoo Transform(Transform xform) { return null; }
        /// <summary>Defined in Grasshopper: <see cref="IGH_GeometricGoo"/> <see cref="M:IGH_GeometricGoo Morph(SpaceMorph xmorph)"/></summary>
        public override IGH_GeometricGoo Morph(SpaceMorph xMorph) { return null; }
        /// <summary>Defined in Grasshopper: <see cref="IGH_GeometricGoo"/> <see cref="M:bool LoadGeometry()"/></summary>
        public override bool LoadGeometry() { return false; }
        /// <summary>Defined in Grasshopper: <see cref="IGH_GeometricGoo"/> <see cref="M:bool LoadGeometry(RhinoDoc doc)"/></summary>
        public override bool LoadGeometry(RhinoDoc doc) { return false; }
        /// <summary>Defined in Grasshopper: <see cref="IGH_GeometricGoo"/> <see cref="A:bool IsGeometryLoaded { get; }"/></summary>
        public override bool IsGeometryLoaded { get { return true; } }
        /// <summary>Defined in Grasshopper: <see cref="IGH_GeometricGoo"/> <see cref="A:bool IsReferencedGeometry { get; }"/></summary>
        public override bool IsReferencedGeometry { get { return false; } }
        /// <summary>Defined in Grasshopper: <see cref="IGH_GeometricGoo"/> <see cref="A:Guid ReferenceID { get; set; }"/></summary>
        public override Guid ReferenceID { get { return Guid.Empty; } set { } }
        #endregion
        #region bounding box related
        /// <summary>Defined in Grasshopper: <see cref="IGH_GeometricGoo"/> <see cref="M:BoundingBox GetBoundingBox(Transform xform)"/></summary>
        public override BoundingBox GetBoundingBox(Transform tr)
        {
            return CalculateBoundingBox( tr);
        }
        /// <summary>Returns <see cref="Rhino.Geometry.BoundingBox"/> property defined in Grasshopper: 
        /// <see cref="IGH_GeometricGoo)"/><see cref="M:BoundingBox Boundingbox { get; }"/></summary>
        protected BoundingBox CalculateBoundingBox()
        {
            // An empty box is invalid, so an entity with no geometry is recalculated on every
            // call.
            if (mBB.IsValid)
                return mBB;
            mBB = calcBoundingBox();
            return mBB;
        }
        /// <summary>Calculates the <see cref="BoundingBox"/> for this entity 
        /// <see cref="IGH_GeometricGoo)"/></summary>
        protected virtual BoundingBox calcBoundingBox()
        {
            // Uses minimal meshing and bakes only when nothing has baked yet, so a repeated
            // calculation does not add duplicate geometry to the lists.
            if (!mAreGeometriesValidated)
                bake(MeshingParameters.Minimal, IfcProduct.GeometryCache.GH);
            BoundingBox result = BoundingBox.Empty;
            foreach (Mesh mesh in mMeshes)
                result.Union(mesh.GetBoundingBox(false));
            foreach (Extrusion ext in mExtrusions)
                result.Union(ext.GetBoundingBox(false));
            foreach (Mesh mesh in mEdgeMeshes)
                result.Union(mesh.GetBoundingBox(false));
            foreach (Brep brep in mBreps)
                result.Union(brep.GetBoundingBox(false));
            foreach (Point3d point in mPoints)
                result.Union(point);
            foreach (Curve c in mCurves)
                result.Union(c.GetBoundingBox(false));
            return result;
        }
        /// <summary>Calculates BoundingBox in a configurable manner</summary>
        public virtual BoundingBox CalculateBoundingBox(Transform tr)
        {
            BoundingBox bbox = CalculateBoundingBox();
            // The transform applies to the box itself, so rotating it can enlarge the result.
            bbox.Transform(tr);
            return bbox;
        }
        /// <summary>Defined in Grasshopper: <see cref="IGH_GeometricGoo)"/> <see cref="M:BoundingBox Boundingbox { get; }"/></summary>
        public override BoundingBox Boundingbox { get { return CalculateBoundingBox(); } }
        #endregion
        #region preview / helpers
        internal virtual void DrawViewportMeshesOverride(GH_PreviewMeshArgs args)
        {
            // Bakes with the viewport meshing parameters only if nothing has baked yet. Whichever
            // of the mesh or wire draw runs first fixes the mesh quality.
            if (!mAreGeometriesValidated)
                bake(args.MeshingParameters, IfcProduct.GeometryCache.GH);
            // Shading is skipped in pipelines that do not support it. Wires are drawn separately.
            if (args.Pipeline.SupportsShading)
            {
                foreach (Mesh geo in mMeshes)
                    args.Pipeline.DrawMeshShaded(geo, args.Material);
                // These are meshes made from extrusions, drawn shaded while their wires come from
                // mExtrusions.
                foreach (Mesh geo in mEdgeMeshes)
                    args.Pipeline.DrawMeshShaded(geo, args.Material);
                foreach (Brep geo in mBreps)
                    args.Pipeline.DrawBrepShaded(geo, args.Material);
            }
        }
        internal virtual void DrawViewportWiresOverride(GH_PreviewWireArgs args)
        {
            // Wire drawing bakes with render-quality meshing when it runs first.
            MeshingParameters mp = MeshingParameters.QualityRenderMesh;
            if (!mAreGeometriesValidated)
                bake(mp, IfcProduct.GeometryCache.GH);
            foreach (Brep geo in mBreps)
                args.Pipeline.DrawBrepWires(geo, args.Color);
            foreach (Extrusion geo in mExtrusions)
                args.Pipeline.DrawExtrusionWires(geo, args.Color);
            foreach (Mesh geo in mMeshes)
            {
                // Mesh edges follow the global Grasshopper preview setting.
                if (Grasshopper.CentralSettings.PreviewMeshEdges)
                    args.Pipeline.DrawMeshWires(geo, args.Color);
            }
            foreach (Curve geo in mCurves)
                args.Pipeline.DrawCurve(geo, args.Color);
            foreach (Point3d p in mPoints)
                args.Pipeline.DrawPoint(p, Rhino.Display.PointStyle.X, 5, args.Color);
        }
        #endregion
    }
}
