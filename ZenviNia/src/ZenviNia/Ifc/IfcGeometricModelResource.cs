/*
 * Two IFC geometric representation items are defined here. The first is an abstract
 * boundary-represented solid that hands nearly all of its work to its closed outer shell. The
 * second is a mapped item that places a shared representation map through a Cartesian
 * transformation operator. Both read and write STEP, JSON and XML, appear in the tree view,
 * compare for equivalence, dispose their children and produce Rhino geometry. The mapped item can
 * also build maps from Rhino instance definitions, registering each map with the generation
 * factory so later instances of the same definition reuse it. Assigning its source adds the item
 * to that map's usage list, and disposal removes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.STEP;
using Eto.Forms;
using ZenviNia.Forms;
using Rhino.DocObjects;
using Rhino.Geometry;
using Newtonsoft.Json.Linq;
using System.Xml;
using System.Collections.Concurrent;
using ZenviNia.Geometry;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// Ifc 2x3 & Ifc4 ENTITY
	/// </summary>
	[Serializable]
    public abstract class IfcManifoldSolidBrep : IfcSolidModel
    {
        /// <summary>
        /// The closed shell behind this solid. Geometry, bounding box, serialization, equivalence
        /// and disposal all read Outer without a null test, so it is expected to be set by a
        /// constructor or parser before those members run.
        /// </summary>
        protected IfcClosedShell mOuter;
        /// <summary>
        /// Forces the node open whenever a shell is present, even if the caller passed expand as
        /// false.
        /// </summary>
        public override TreeNodeBaseIfc RequestRootNode(TreeNodeBaseIfc node, bool expand, string prefix)
        { return base.RequestRootNode(node, expand || mOuter != null, prefix); }
        public override void RequestNodes(TreeGridView treeView, TreeNodeBaseIfc node)
        {
            base.RequestNodes(treeView, node);
            addNode(Outer, "Outer", node);
        }
        public IfcClosedShell Outer { get { return mOuter; } set { mOuter = value; } }
        protected IfcManifoldSolidBrep() : base() { }
        protected IfcManifoldSolidBrep(IfcClosedShell s) : base(s.Database) { Outer = s; }
        /// <summary>
        /// The shell is duplicated through the target database's factory, so the copy refers to a
        /// shell owned by that database.
        /// </summary>
        protected IfcManifoldSolidBrep(DatabaseIfc db, IfcManifoldSolidBrep b, DuplicateOptions options) : base(db, b, options)
        { Outer = db.Factory.Duplicate(b.Outer, options); }
        /// <summary>
        /// Adds the matches found inside the outer shell to the base results, so a search for faces
        /// or points reaches the shell's contents.
        /// </summary>
        protected override List<T> Extract<T>(Type type)
        {
            List<T> list = base.Extract<T>(type);
            list.AddRange(Outer.Extract<T>());
            return list;
        }
        internal override void parseJObject(JObject jsnObj)
        {
            base.parseJObject(jsnObj);
            if (jsnObj["Outer"] is JObject j1)
                Outer = mDatabase.ParseJsonObject<IfcClosedShell>(j1);
        }
        protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
        {
            base.setJSON(obj, host, options);
            obj["Outer"] = Outer.getJson(this, options);
        }
        /// <summary>
        /// The shell's reference is appended straight after whatever text the base class produces.
        /// </summary>
        protected override string BuildStringSTEP(ReleaseVersion release)
        { return base.BuildStringSTEP(release) + "#" + mOuter.StepId.ToString(); }
        /// <summary>
        /// Reads exactly one entity link and does not call the base parser. The
        /// ConcurrentDictionary indexer throws if the id was never parsed. A referenced entity that
        /// is not a closed shell leaves mOuter null.
        /// </summary>
        internal override void ParseStep(string str, ref int pos, ReleaseVersion schema, int fileId, ConcurrentDictionary<int, BaseClassIfc> keyValuePairs)
        {
            mOuter = keyValuePairs[ParserSTEP.StripLink(str, ref pos, fileId)] as IfcClosedShell;
        }
        /// <summary>
        /// Every child element named "Outer" is read in turn, so if several appear the last one
        /// wins.
        /// </summary>
        internal override void ReadXml(System.Xml.XmlElement xml)
        {
            base.ReadXml(xml);
            foreach (XmlNode n in xml.ChildNodes)
                if (string.Compare(n.Name, "Outer") == 0)
                    Outer = mDatabase.ReadXmlElement<IfcClosedShell>(n as XmlElement);
        }
        internal override void WriteXml(XmlElement e, BaseClassIfc host, Dictionary<string, XmlElement> uniqueElements)
        {
            base.WriteXml(e, host, uniqueElements);
            e.AppendChild(Outer.toXmlElement(e.OwnerDocument, "Outer", this, uniqueElements));
        }
        /// <summary>
        /// Two solids count as equivalent when their shells match within tol. The base comparison
        /// is not consulted here, unlike in IfcMappedItem.
        /// </summary>
        internal override bool IsEquivalentTo(BaseClassIfc other, double tol)
        {
            if (!(other is IfcManifoldSolidBrep o))
                return false;
            return Outer.IsEquivalentTo(o.Outer, tol);
        }
        /// <summary>
        /// The solid reports its shell's step number instead of one of its own.
        /// </summary>
        internal override int GetStepNumber()
        {
            return Outer.GetStepNumber();
        }
        /// <summary>
        /// When children are included, the shell is disposed before the base class runs its own
        /// disposal.
        /// </summary>
        protected override bool DisposeWorker(bool children)
        {
            if (children)
            {
                Outer.Dispose(true);
            }
            return base.DisposeWorker(children);
        }
        /// <summary>
        /// Optimization is delegated entirely to the shell, and its list is returned in place of
        /// this solid.
        /// </summary>
        internal override List<IfcRepresentationItem> CreateOptimizedGeometry(IfcRepresentationItem.GeometryOptimizeOptions options)
        {
            return Outer.GetOptimizedGeometry(options);
        }
        internal override List<GeometryBase> GenerateGeometryFromItems(IfcRepresentationItem.GeometryGenerateOptions options, List<IfcRepresentationItem> items, List<Transform> placements, IfcProduct.GeometryCache cache, ref List<IfcRepresentationItem> altRep)
        {
            return Outer.GenerateGeometryFromItems(options, items, placements, cache, ref altRep);
        }
        internal override Brep getBrep(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        { return Outer?.getBrep(options, cache); }

        /// <summary>
        /// Builds one Brep per face when the solid is an IfcAdvancedBrep or when some face has more
        /// than one bound. For example, a face with an outer loop and one hole has Bounds.Count 2
        /// and so takes this path. Any exception is swallowed, and an empty face list also falls
        /// through to the base enumeration.
        /// </summary>
        internal override IEnumerable<GeometryBase> EnumerateGeometry(IfcRepresentationItem.GeometryGenerateOptions options)
        {
            try
            {
                SET<IfcFace> col = Outer.CfsFaces;
                IEnumerable<SET<IfcFaceBound>> bounds = col.Select(x => x.Bounds);
                if (this is IfcAdvancedBrep || bounds.Where(x => x.Count > 1).FirstOrDefault() != null
                    || bounds.OfType<IfcPolyLoop>().Where(x => x.Polygon.Count > 4).FirstOrDefault() != null)
                {
                    List<Brep> list = col.Select(x => x.GetBrep(options)).ToList();
                    if (list != null && list.Count > 0)
                        return list;
                }
            }
            catch { }
            return base.EnumerateGeometry(options);
        }
        protected override Mesh getMeshWorker(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        { return Outer.GetAdjustedMesh(options, cache); }

        public override BoundingBox GetBoundingBox(bool accurate, double tol)
        { return Outer.GetBoundingBox(accurate, tol); }
        /// <summary>
        /// Curve loops come straight from the shell, using the tolerance the caller supplies.
        /// </summary>
        internal List<List<Curve>> GetCurveLoops(double tol)
        { return mOuter.GetCurveLoops(tol); }
    }
    

    /// <summary>
    /// Ifc 2x3 & Ifc4 ENTITY
    /// </summary>
    [Serializable]
    public class IfcMappedItem : IfcRepresentationItem
    {
        /// <summary>
        /// The shared map whose geometry this item places. The MappingSource setter registers this
        /// item in the map's mMapUsage list.
        /// </summary>
        private IfcRepresentationMap mMappingSource = null;
        private IfcCartesianTransformationOperator mMappingTarget = null;
        public override TreeNodeBaseIfc RequestRootNode(TreeNodeBaseIfc node, bool expand, string prefix)
        { return base.RequestRootNode(node, true, prefix); }
        public override void RequestNodes(TreeGridView treeView, TreeNodeBaseIfc node)
        {
            base.RequestNodes(treeView, node);
            addNode(MappingSource, "MappingSource", node);
            addNode(MappingTarget, "MappingTarget", node);
        }

        /// <summary>
        /// Resolves the items of the shared representation but returns this item itself, so the
        /// mapping stays in place of the resolved geometry.
        /// </summary>
        internal override IfcRepresentationItem ResolveItem(IfcRoot.GeometryContext z)
        {
            MappingSource.MappedRepresentation.ResolveItems(z);
            return this;
        }


        public IfcRepresentationMap MappingSource
        {
            get { return mMappingSource; }
            // Registers this item as a user of the map. A null value throws here, because
            // mMapUsage is read from it.
            set { mMappingSource = value; value.mMapUsage.Add(this);}
        }
        public IfcCartesianTransformationOperator MappingTarget
        {
            get { return mMappingTarget; }
            set { mMappingTarget = value; }
        }
        internal IfcMappedItem() : base() { }
        /// <summary>
        /// Both the map and the operator are duplicated through the target factory. Going through
        /// the setter registers the copy with the duplicated map.
        /// </summary>
        internal IfcMappedItem(DatabaseIfc m, IfcMappedItem i, DuplicateOptions options) : base(m, i, options)
        {
            MappingSource = m.Factory.Duplicate(i.MappingSource, options);
            MappingTarget = m.Factory.Duplicate(i.MappingTarget, options);
        }
       
        public IfcMappedItem(IfcRepresentationMap source, IfcCartesianTransformationOperator target) : base(source.Database)
        {
            MappingSource = source;
            MappingTarget = target;
        }
        
        /// <summary>
        /// A JSON target is always parsed as a 3D operator, although STEP parsing accepts any
        /// Cartesian transformation operator.
        /// </summary>
        internal override void parseJObject(JObject jsnObj)
        {
            base.parseJObject(jsnObj);
            if (jsnObj["MappingSource"] is JObject j1)
                MappingSource = mDatabase.ParseJsonObject<IfcRepresentationMap>(j1);
            if (jsnObj["MappingTarget"] is JObject j2)
                MappingTarget = mDatabase.ParseJsonObject<IfcCartesianTransformationOperator3D>(j2);
        }
        protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
        {
            base.setJSON(obj, host, options);
            obj["MappingSource"] = MappingSource.getJson(this, options);
            obj["MappingTarget"] = MappingTarget.getJson(this, options);
        }
        /// <summary>
        /// Writes only the two references, source first and then target. No base attributes are
        /// emitted.
        /// </summary>
        protected override string BuildStringSTEP(ReleaseVersion release)
        { return "#" + mMappingSource.StepId.ToString() + ",#" + mMappingTarget.StepId.ToString(); }
        /// <summary>
        /// Links are read in STEP attribute order, source before target, and each one advances pos.
        /// </summary>
        internal override void ParseStep(string str, ref int pos, ReleaseVersion schema, int fileId, ConcurrentDictionary<int, BaseClassIfc> keyValuePairs)
        {
            MappingSource = keyValuePairs[ParserSTEP.StripLink(str, ref pos, fileId)] as IfcRepresentationMap;
            MappingTarget = keyValuePairs[ParserSTEP.StripLink(str, ref pos, fileId)] as IfcCartesianTransformationOperator;
        }
        /// <summary>
        /// The source map is compared first, then the target operator, and the base comparison
        /// last. Any mismatch stops the check early.
        /// </summary>
        internal override bool IsEquivalentTo(BaseClassIfc other, double tol)
        {
            if (!(other is IfcMappedItem o))
                return false;
            if (!mMappingSource.IsEquivalentTo(o.mMappingSource, tol))
                return false;
            if (!mMappingTarget.IsEquivalentTo(o.mMappingTarget, tol))
                return false;
            return base.IsEquivalentTo(other, tol);
        }

        /// <summary>
        /// Pairs the map with a new default 3D operator. The operator's step id is added to ids
        /// before this item's own id, and ids must not be null.
        /// </summary>
        internal IfcMappedItem(IfcRepresentationMap rep, List<int> ids) : base(rep.Database)
        {
            MappingSource = rep;
            mMappingTarget = new IfcCartesianTransformationOperator3D(rep.Database);
            ids.Add(mMappingTarget.StepId);
            ids.Add(StepId);
        }

        /// <summary>
        /// Optimizes the shared representation in place and returns null rather than a list of
        /// replacement items.
        /// </summary>
        internal override List<IfcRepresentationItem> CreateOptimizedGeometry(IfcRepresentationItem.GeometryOptimizeOptions options)
        {
            MappingSource.MappedRepresentation.OptimizeGeometry(options);
            return null;
        }
        /// <summary>
        /// Unregisters from the map before disposing the map and the target operator, so the map's
        /// usage list no longer holds this item.
        /// </summary>
        protected override bool DisposeWorker(bool children)
        {
            if (children)
            {
                IfcRepresentationMap map = MappingSource;
                map.mMapUsage.Remove(this);
                map.Dispose(true);
                MappingTarget.Dispose(true);
            }
            return base.DisposeWorker(children);
        }

        /// <summary>
        /// Rhino multiplies transforms right to left, so the instance transform is applied first
        /// and then tf. If the factory already holds a map for this definition id, only a new
        /// operator and mapped item are made. Otherwise the definition's objects are converted,
        /// which registers a map under that id. For example, the first of two instances of one
        /// block builds the map and the second reuses it.
        /// </summary>
        internal static IfcMappedItem CreateFromInstance(DatabaseIfc db, InstanceObject io, Rhino.Geometry.Transform tf, IfcRepresentationItem.GeometryToIfcOptions options, List<int> ids, List<BaseClassIfc> added, GenerationFactory factory)
        {
            Rhino.Geometry.Transform xform = tf * io.InstanceXform;

            IfcRepresentationMap repMap = factory.FindMap(io.InstanceDefinition.Id);
            if (repMap != null)
            {
                IfcMappedItem result1 = new IfcMappedItem(repMap, (IfcCartesianTransformationOperator)IfcCartesianTransformationOperator3D.construct(db, xform, ids));
                ids.Add(result1.StepId);
                return result1;
            }
            return CreateFromRhinoObjects(db, io.InstanceDefinition.GetObjects().ToList(), xform, options, ids, added, io.InstanceDefinition.Name, io.InstanceDefinition.Id, factory);
        }
        
        /// <summary>
        /// Converts each object into representation items, wraps them in one new map registered
        /// under docRef, and returns a mapped item placing that map with tf. If no object yields an
        /// item, the result is null and no map is registered.
        /// </summary>
        internal static IfcMappedItem CreateFromRhinoObjects(DatabaseIfc db, List<RhinoObject> rhinoObjects, Rhino.Geometry.Transform tf, 
            IfcRepresentationItem.GeometryToIfcOptions options, List<int> ids, List<BaseClassIfc> added, string name, Guid docRef, GenerationFactory factory)
        {
            
            double tol = db.Tolerance;
            List<IfcRepresentationItem> repItems = new List<IfcRepresentationItem>();
            foreach (RhinoObject ro in rhinoObjects)
            {
                if (ro is InstanceObject io)
                {
                    // A nested instance with an affine transform becomes a nested mapped item
                    // built with identity, because CreateFromInstance applies its own instance
                    // transform. Any other nested instance is converted directly against the world
                    // XY plane.
                    if (Geometry.BasicOpenNurbs.isAffine(io.InstanceXform, tol))
                    {
                        IfcMappedItem mapped = CreateFromInstance(db, io, Rhino.Geometry.Transform.Identity, options, ids, added, factory);
                        if (mapped == null)
                            continue;
                        repItems.Add(mapped);
                    }
                    else
                    {
                        List<IfcRepresentationItem> items = db.add(ro, Rhino.Geometry.Plane.WorldXY, options, true, factory);
                        if (items == null)
                            continue;
                        repItems.AddRange(items);
                    }
                }
                else
                {
                    ObjectAttributes attr = ro.Attributes;
                    IfcStyleAssignmentSelect stl = factory.GetStyleAssignment(db, ro, attr, ro.Document);
                    GeometryBase gb = ro.Geometry;
                    // Objects with no geometry are skipped. Curves and points are also skipped
                    // unless options.ExportCurves is set.
                    if (gb == null || (!options.ExportCurves && (gb is Curve || gb is Rhino.Geometry.Point)))
                        continue;
                    IfcRepresentationItem irep = IfcGeometricRepresentationItem.ConvertStyledGeometry(db, gb, options, stl, Guid.Empty, ids, added, factory);
                    if (irep == null)
                        continue;
                    // The converted item joins the layer assignment for the object's layer when
                    // the factory provides one.
                    Layer l = ro.Document.Layers[attr.LayerIndex];
                    IfcPresentationLayerAssignment pla = factory.GetLayerAssignment(db, l);
                    if (pla != null)
                        pla.AssignedItems.Add(irep);
                    repItems.Add(irep);
                }
            }
            if (repItems.Count == 0)
                return null;
            IfcRepresentationMap repmap = IfcRepresentationMap.CreateFromItems(repItems, ids);
            // The definition name is kept on the map, and registering it under docRef lets
            // CreateFromInstance find it again.
            repmap.mInstanceDefinitionName = name;
            factory.RegisterMap(repmap, docRef);
            IfcMappedItem result = new IfcMappedItem(repmap, (IfcCartesianTransformationOperator)IfcCartesianTransformationOperator3D.construct(db, tf, ids));
            if (ids != null)
                ids.Add(result.StepId);
            return result;
        }

        /// <summary>
        /// Applies the target operator to the Brep the source map supplies. A null Brep from the
        /// map gives null.
        /// </summary>
        internal override Brep getBrep(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            Brep result = MappingSource.GetBrep(options, cache);
            if (result == null)
                return null;
            result.Transform(MappingTarget.Transform());
            return result;
        }
        /// <summary>
        /// Bakes the shared representation with the target operator applied first and then loc. A
        /// map without a representation returns null without any fallback, whereas an exception
        /// falls back to the base bake.
        /// </summary>
        internal override List<Guid> BakeGeometryItems(IfcObjectDefinition.RhinoFactory f, ObjectAttributes attributes, Transform loc, double scale, IfcObjectDefinition.RhinoGenerateOptions options, ref List<IfcRepresentationItem> altRep)
        {
            try
            {
                IfcRepresentationMap repm = MappingSource;
                IfcShapeModel sm = repm.MappedRepresentation;
                if (sm == null)
                    return null;
                Transform a = MappingTarget.Transform();
                Transform b = loc * a;
                return repm.MappedRepresentation.BakeGeometry(f, b, scale, attributes, options, ref altRep);
            }
            catch(Exception)
            {

            }
            return base.BakeGeometryItems(f, attributes, loc, scale, options, ref altRep);
        }
        /// <summary>
        /// When items is non-empty, a copy of the options turns off ConnectedFaceSetsAsMesh so the
        /// source yields Breps where it can. The source is queried without a cache.
        /// </summary>
        internal override List<GeometryBase> GenerateGeometryFromItems(IfcRepresentationItem.GeometryGenerateOptions options, List<IfcRepresentationItem> items, List<Transform> placements, IfcProduct.GeometryCache cache, ref List<IfcRepresentationItem> altRep)
        {
            int cnt = items.Count;
            int i = 0;
            if (cnt > i)
                options = new IfcRepresentationItem.GeometryGenerateOptions(options) { ConnectedFaceSetsAsMesh = false };
            List<GeometryBase> gb_ret = MappingSource.GetGeometries(options, null);
            List<GeometryBase> result3 = new List<GeometryBase>();
            Rhino.Geometry.Transform tf = MappingTarget.Transform();

            foreach (GeometryBase rh in gb_ret)
            {
                rh.Transform(tf);
                Brep b = rh as Brep;
                // Anything that is not a Brep is converted: extrusions directly, and meshes
                // through MeshPostProcessor. A piece that still fails is kept as is, and this item
                // is recorded in altRep.
                if (b == null)
                {
                    Extrusion e = rh as Extrusion;
                    if (e != null)
                        b = e.ToBrep();
                    else
                    {
                        Mesh m = rh as Mesh;
                        if (m != null)
                            b = MeshPostProcessor.ConvertToBrep(m, true, false, options.Tolerance, options.AngleTolerance);
                    }
                    if (b == null)
                    {
                        altRep.Add(this);
                        ggBasic.printMessage("Mapped rep could not convert to Brep: " + MappingSource.ToString());
                        result3.Add(rh);
                        continue;
                    }
                }
                // Each Brep is passed on together with the caller's items and placements.
                result3.AddRange(ConvertBrepsToGeometry(b, items, placements, options, cache, ref altRep));
            }
            return result3;
        }

        /// <summary>
        /// A missing source geometry is reported through altRep and gives an empty list. With an
        /// identity operator the map's list is returned untransformed.
        /// </summary>
        internal override List<Rhino.Geometry.GeometryBase> GenerateItemGeometry(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache, ref List<IfcRepresentationItem> altRep)
        {
            List<GeometryBase> repGeom = MappingSource.GetGeometries(options, cache);
            if (repGeom == null)
            {
                altRep.Add(this);
                return new List<GeometryBase>();
            }
            Rhino.Geometry.Transform tf = MappingTarget.Transform();
            if (tf.IsIdentity)
                return repGeom;
            List<GeometryBase> ret = new List<GeometryBase>();
            foreach (GeometryBase g in repGeom)
            {
                g.Transform(tf);
                ret.Add(g);
            }
            return ret;
        }
        /// <summary>
        /// A single mesh is returned as it is, while several meshes are appended into one new mesh.
        /// </summary>
        protected override Mesh getMeshWorker(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            Rhino.Geometry.Transform tf = MappingTarget.Transform();
            List<Mesh> meshes = MappingSource.GetTransformedMeshes(tf, options, cache);
            if (meshes == null)
                return null;
            if (meshes.Count == 1)
                return meshes[0];
            Mesh result = new Mesh();
            result.Append(meshes);
            return result;
        }
        /// <summary>
        /// The target operator is applied first and then tf, before meshing the map's geometry.
        /// </summary>
        internal List<Mesh> GetMeshes(Rhino.Geometry.Transform tf, MeshingParameters mp)
        {
            IfcRepresentationMap rm = MappingSource;
            Rhino.Geometry.Transform t = MappingTarget.Transform();
            return rm.GetMeshes(tf * t, mp);
        }
        internal List<IfcRepresentationItem> GetRepresentationItems(Transform tfTop)
        {
            IfcCartesianTransformationOperator ctf = MappingTarget;
            Transform tfo = tfTop * ctf.Transform();
            return MappingSource.GetTransformedItems(tfo);
        }
        /// <summary>
        /// Places a Rhino block instance of the map's definition. A negative index from the factory
        /// means no definition, and Guid.Empty is returned. The target operator is applied first,
        /// then tf, then a uniform scale about the origin. For example, with scale 2 a point that
        /// ends up at (1,0,0) after tf moves to (2,0,0).
        /// </summary>
        internal Guid AddInstance(IfcObjectDefinition.RhinoFactory f, Transform tf, double scale, ObjectAttributes attributes, IfcObjectDefinition.RhinoGenerateOptions options)
        {
            IfcRepresentationMap repm = MappingSource;
            int index = f.getIndex(repm, options);
            if (index < 0)
                return Guid.Empty;
            Rhino.Geometry.Transform t = Rhino.Geometry.Transform.Scale(Rhino.Geometry.Point3d.Origin, scale);
            Rhino.Geometry.Transform t2 = MappingTarget.Transform();
            Rhino.Geometry.Transform totTF = t * tf * t2;
            return f.mDoc.Objects.AddInstanceObject(index, totTF, attributes);
        }
        /// <summary>
        /// The map's box is transformed by the operator. Under rotation, the result is the
        /// axis-aligned box around the transformed corners, which can be larger than the map's own
        /// box.
        /// </summary>
        public override BoundingBox GetBoundingBox(bool accurate, double tol)
        {
            BoundingBox bbx = MappingSource.ComputeBoundingBox(accurate, tol);
            Transform xform = MappingTarget.Transform();
            bbx.Transform(xform);
            return bbx;
        }
    }
}
