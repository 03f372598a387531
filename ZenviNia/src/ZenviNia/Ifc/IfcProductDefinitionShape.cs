/*
 * Holds the shape models that give one or more products their geometry. It reads and writes its
 * product and shape-aspect links in JSON and XML. It picks a primary shape model by identifier,
 * rewrites and optimizes representation items, and merges another shape into itself. It turns its
 * models into Rhino curves, point clouds, meshes, Breps and document objects.
 * SelectPrimaryRepresentation is the common starting point for BuildBrep, BuildTrimmedCurve,
 * ComputeBoundingBox, removeRepresentations and the fallback path of BakeToDocument, while baking
 * itself runs through the static BakeRepresentationItems. The mShapeOfProduct set is shared state:
 * it forces tree expansion, decides the shared material and type in OptimizeGeometry, and blocks
 * disposal while it is not empty.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using ZenviNia.STEP;
using ZenviNia.Geometry;
using ZenviNia.Forms;

namespace ZenviNia.Ifc
{
    /// <summary>
    /// A product shape whose representations are shape models of representation items; on top of
    /// the base representation list it keeps the products that use it and its shape aspects.
    /// </summary>
    [Serializable]
    public class IfcProductDefinitionShape : IfcProductRepresentation<IfcShapeModel, IfcRepresentationItem>, IfcProductRepresentationSelect, IBaseClassIfc, ISTEPEntity
    {
        /// <summary>
        /// Forces the node to expand whenever at least one product uses this shape, so the product
        /// list added by RequestNodes is shown straight away.
        /// </summary>
        public override TreeNodeBaseIfc RequestRootNode(TreeNodeBaseIfc node, bool expand, string prefix) { return base.RequestRootNode(node, expand || mShapeOfProduct.Count > 0, prefix); }
        /// <summary>
        /// The shape model of the body, named Body; null when there is none.
        /// </summary>
        internal IfcShapeModel bodyShape() { return mRepresentations.FirstOrDefault(x => string.Compare(x.RepresentationIdentifier, "Body", true) == 0); }
        /// <summary>
        /// Each item of the representations that optimizes into other items is replaced by them.
        /// </summary>
        internal void SimplifyRepresentation(IfcRepresentationItem.GeometryOptimizeOptions options)
        {
            foreach (IfcShapeModel shapeModel in mRepresentations)
            {
                // ToList takes a snapshot, so items can be removed from and appended to
                // shapeModel.Items inside the loop without breaking the enumeration.
                foreach (IfcRepresentationItem item in shapeModel.Items.ToList())
                {
                    List<IfcRepresentationItem> optimized = item.GetOptimizedGeometry(options);
                    // A null or empty result means the item has no better form, and it is kept
                    // where it is.
                    if (optimized == null || optimized.Count == 0)
                        continue;
                    // Replacements go at the end of the list and are not in the snapshot, so they
                    // are not optimized again in this pass.
                    shapeModel.Items.Remove(item);
                    foreach (IfcRepresentationItem replacement in optimized)
                        shapeModel.Items.Add(replacement);
                }
            }
        }
        /// <summary>
        /// Adds child nodes for the products using this shape and for its shape aspects, ahead of
        /// the nodes the base adds.
        /// </summary>
        public override void RequestNodes(Eto.Forms.TreeGridView treeView, TreeNodeBaseIfc node)
        {
            addNodes(ShapeOfProduct, StringTable.DecodeString(42113), node);
            addNodes(mHasShapeAspects, "HasShapeAspects", node);
            base.RequestNodes(treeView, node);
        }
        public SET<IfcProduct> ShapeOfProduct { get { return mShapeOfProduct; } }
        public SET<IfcShapeAspect> HasShapeAspects { get { return mHasShapeAspects; } }

        /// <summary>
        /// Products whose shape this is. parseJObject and ReadXml fill it, RequestRootNode and
        /// OptimizeGeometry read it, and while it is not empty DisposeWorker refuses to dispose the
        /// shape.
        /// </summary>
        internal SET<IfcProduct> mShapeOfProduct = new SET<IfcProduct>();
        /// <summary>
        /// Shape aspects of this shape; WriteXml and setJSON write them. parseJObject links parsed
        /// aspects by setting their PartOfProductDefinitionShape to this shape, rather than adding
        /// them here itself.
        /// </summary>
        internal SET<IfcShapeAspect> mHasShapeAspects = new SET<IfcShapeAspect>();

        #region Constructors

        internal IfcProductDefinitionShape() { }
        /// <summary>
        /// Used by CreateCopy. It passes the source's representation list to the base and copies
        /// Name and Description, while the product and shape-aspect sets start empty.
        /// </summary>
        private IfcProductDefinitionShape(IfcProductDefinitionShape d) : base(d.Representations) { Name = d.Name; Description = d.Description; }
        public IfcProductDefinitionShape(IfcShapeModel rep) : base(rep) { }
        public IfcProductDefinitionShape(IEnumerable<IfcShapeModel> reps) : base(reps) { }
        /// <summary>
        /// Duplicates p into database m under the given options; the base constructor does all the
        /// work.
        /// </summary>
        internal IfcProductDefinitionShape(DatabaseIfc m, IfcProductDefinitionShape p, DuplicateOptions options) : base(m, p, options) { }
        /// <summary>
        /// The copy has no products, so DisposeWorker is not held back by product links on the
        /// copy.
        /// </summary>
        internal IfcProductDefinitionShape CreateCopy() { return new IfcProductDefinitionShape(this); }
        /// <summary>
        /// The shape of one item: a shape representation of the item in its context; genData receives
        /// the representation's and the shape's StepIds.
        /// </summary>
        internal static IfcProductDefinitionShape Create(IfcRepresentationItem item, List<int> genData)
        {
            IfcShapeRepresentation representation = new IfcShapeRepresentation(item);
            // The representation's id is recorded before the shape's, so genData lists them in
            // creation order.
            genData.Add(representation.StepId);
            IfcProductDefinitionShape shape = new IfcProductDefinitionShape(representation);
            genData.Add(shape.StepId);
            return shape;
        }
        /// <summary>
        /// The shape of one body representation of the solid; the representation and the shape
        /// are added to addedEntities.
        /// </summary>
        internal static IfcProductDefinitionShape FromSolid(IfcSolidModel solid, List<int> addedEntities)
        {
            IfcShapeRepresentation representation = new IfcShapeRepresentation(solid);
            IfcProductDefinitionShape result = new IfcProductDefinitionShape(representation);
            // Same order as Create: the representation's id first, then the shape's.
            addedEntities.Add(representation.StepId);
            addedEntities.Add(result.StepId);
            return result;
        }
        #endregion
        #region JSON
        /// <summary>
        /// Reads the base fields first, then the products and the shape aspects, each only when its
        /// key holds a JSON array; any other value kind under those keys is ignored.
        /// </summary>
        internal override void parseJObject(JObject jObj)
        {
            base.parseJObject(jObj);
            if (jObj[StringTable.DecodeString(42208)] is JArray jShapeOfProduct)
            {
                foreach (JObject jProduct in jShapeOfProduct)
                {
                    // Each product entry is resolved through the database, and null results are
                    // skipped rather than added.
                    IfcProduct product = mDatabase.ParseJsonObject<IfcProduct>(jProduct);
                    if (product != null)
                        mShapeOfProduct.Add(product);
                }
            }
            if (jObj[StringTable.DecodeString(41989)] is JArray jHasShapeAspects)
            {
                // Aspects are parsed in one batch and then pointed back at this shape.
                List<IfcShapeAspect> items = GeometryStep.ParseJson<IfcShapeAspect>(mDatabase, jHasShapeAspects);
                for (int icc = 0; icc < items.Count; icc++)
                    items[icc].PartOfProductDefinitionShape = this;
            }
        }
        /// <summary>
        /// Beyond the base fields, only the shape aspects are written here, with this shape passed
        /// as host.
        /// </summary>
        protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
        {
            base.setJSON(obj, host, options);
            GeometryStep.SetJson(obj, StringTable.DecodeString(42419), HasShapeAspects.Cast<IBaseClassIfc>(), this, options);
        }
        #endregion
        #region STEP
        /// <summary>
        /// Scans the child elements for a product list and a HasShapeAspects list. Names are
        /// compared case-sensitively, and each entry is resolved through the database, with null
        /// results skipped.
        /// </summary>
        internal override void ReadXml(XmlElement node)
        {
            base.ReadXml(node);
            foreach (XmlNode child in node.ChildNodes)
            {
                string childName = child.Name;
                if (string.Compare(childName, StringTable.DecodeString(42380)) == 0)
                {
                    foreach (XmlNode element in child.ChildNodes)
                    {
                        // The cast gives null for child nodes that are not elements, such as text
                        // or comment nodes.
                        IfcProduct product = mDatabase.ReadXmlElement<IfcProduct>(element as XmlElement);
                        if (product != null)
                            mShapeOfProduct.Add(product);
                    }
                }
                if (string.Compare(childName, "HasShapeAspects") == 0)
                {
                    foreach (XmlNode element in child.ChildNodes)
                    {
                        IfcShapeAspect product = mDatabase.ReadXmlElement<IfcShapeAspect>(element as XmlElement);
                        if (product != null)
                            mHasShapeAspects.Add(product);
                    }
                }
            }
        }
        /// <summary>
        /// Writes the base content, then adds a HasShapeAspects wrapper only when there are
        /// aspects, so an empty set leaves no element behind.
        /// </summary>
        internal override void WriteXml(XmlElement node, BaseClassIfc host, Dictionary<String, XmlElement> idLookup)
        {
            base.WriteXml(node, host, idLookup);
            if (mHasShapeAspects.Count > 0)
            {
                XmlElement shapeAspects = node.OwnerDocument.CreateElement("HasShapeAspects", mDatabase.mXmlNamespace);
                node.AppendChild(shapeAspects);
                foreach (IfcShapeAspect product in mHasShapeAspects)
                    shapeAspects.AppendChild(product.toXmlElement(node.OwnerDocument, "", this, idLookup));
            }
        }
        #endregion
        /// <summary>
        /// A shape still used by any product is kept and reports false; only an unused shape is
        /// passed to the base disposal.
        /// </summary>
        protected override bool DisposeWorker(bool children) { return mShapeOfProduct.Count > 0 ? false : base.DisposeWorker(children); }

        #region Internal Interface

        /// <summary>
        /// Picks one model to stand for the whole shape. No models give null, and a single model is
        /// returned as is. With several models, each is classed by its context identifier, or by
        /// its own identifier when it has no context. One value marks the preferred model and four
        /// values exclude a model. One more value marks a secondary model, and every other model
        /// becomes a candidate.
        /// </summary>
        internal IfcShapeModel SelectPrimaryRepresentation()
        {
            List<IfcShapeModel> reps = Representations.ToList();
            if (reps.Count == 0)
                return null;
            IfcShapeModel result = reps[0];
            if (reps.Count > 1)
            {
                List<IfcShapeModel> candidates = new List<IfcShapeModel>();
                IfcShapeModel secondary = null, preferred = null;
                foreach (IfcShapeModel rep in reps)
                {
                    string identifier = rep.RepresentationIdentifier;
                    IfcRepresentationContext context = rep.ContextOfItems;
                    // A context replaces the model's own identifier here, even when the context
                    // identifier is null; string.Compare then reports no match against any of the
                    // values.
                    if (context != null)
                        identifier = context.ContextIdentifier;
                    // A later preferred or secondary model replaces an earlier one, so the last of
                    // each kind is kept.
                    if (string.Compare(identifier, StringTable.DecodeString(42271), true) == 0)
                        preferred = rep;
                    else if (string.Compare(identifier, StringTable.DecodeString(42336), true) != 0 && string.Compare(identifier, StringTable.DecodeString(42340), true) != 0 &&
                        string.Compare(identifier, StringTable.DecodeString(42365), true) != 0 && string.Compare(identifier, StringTable.DecodeString(42628), true) != 0)
                    {
                        if (string.Compare(identifier, StringTable.DecodeString(42632), true) == 0)
                            secondary = rep;
                        else
                            candidates.Add(rep);
                    }
                }
                // The first candidate wins unless there are several, in which case the last
                // candidate whose own identifier matches the value below replaces it.
                if (candidates.Count > 0)
                {
                    result = candidates[0];
                    if (candidates.Count > 1)
                    {
                        foreach (IfcShapeModel rep in candidates)
                        {
                            // This test uses the model's own identifier, not the context one, and
                            // the loop does not stop at a match.
                            if (string.Compare(rep.RepresentationIdentifier, StringTable.DecodeString(42646), true) == 0)
                                result = rep;
                        }
                    }
                }
                else if (reps.Count == 2 && secondary != null && preferred != null)
                    result = preferred;
                else
                {
                    // With no candidates, exactly two models that are one preferred and one
                    // secondary give the preferred one. Otherwise, the last model whose own
                    // identifier matches is used, falling back to the first model. For example,
                    // three models where two are excluded and one is secondary leave no
                    // candidates; the count is 3, so this loop runs and reps[0] stays if nothing
                    // matches.
                    foreach (IfcShapeModel rep in reps)
                    {
                        if (string.Compare(rep.RepresentationIdentifier, StringTable.DecodeString(42646), true) == 0)
                            result = rep;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Pushes the styles down to the items of every shape model. The returned styled item comes
        /// from the last model only, and it is null when there are no models.
        /// </summary>
        internal IfcStyledItem ApplyStyles(List<IfcStyleAssignmentSelect> styles, List<int> activeIds)
        {
            // OfType also drops null entries, so the loop never sees a null model.
            List<IfcShapeModel> Representations_ = Representations.OfType<IfcShapeModel>().ToList();
            IfcStyledItem result = null;
            foreach (IfcShapeModel rep in Representations_)
                result = rep.PushStyleToRepresentationItems(styles, activeIds);
            return result;
        }
        /// <summary>
        /// Takes the shape model GetShapeModel finds for the item; when that is null, it wraps the
        /// item in a new shape representation and records the new id.
        /// </summary>
        internal static IfcProductDefinitionShape CreateFromItem(IfcRepresentationItem rv, List<int> activeIds)
        {
            IfcShapeModel rep = IfcShapeModel.GetShapeModel(rv, activeIds);
            if (rep == null)
            {
                rep = new IfcShapeRepresentation(rv);
                activeIds.Add(rep.StepId);
            }
            if (rep != null)
            {
                IfcProductDefinitionShape retValue = new IfcProductDefinitionShape(rep);
                // The new product shape's id is recorded here in every case, after any id of a new
                // representation.
                activeIds.Add(retValue.StepId); return retValue;
            }
            return null;
        }
        /// <summary>
        /// Folds identity-placed mapped items back into their representations, optimizes each shape
        /// representation, and then removes item styles that repeat the style of a material shared
        /// by all products.
        /// </summary>
        internal void OptimizeGeometry(IfcRepresentationItem.GeometryOptimizeOptions options)
        {
            double tol = options.Tolerance;
            List<IfcProduct> products = mShapeOfProduct.ToList();
            IfcMaterial material = null;
            IfcTypeProduct typeProduct = null;
            // material and typeProduct end up as the values every product shares, or null as soon
            // as one product differs. For example, three products with one material but two types
            // keep the material and drop the type. With no products, both stay null.
            if (products.Count > 0)
            {
                IfcProduct product = products.First();
                material = product.MaterialSelect as IfcMaterial;
                typeProduct = product.RelatingType() as IfcTypeProduct;
                for (int icc = 1; icc < products.Count; icc++)
                {
                    if (products[icc].MaterialSelect != material)
                        material = null;
                    if (products[icc].RelatingType() != typeProduct)
                        typeProduct = null;
                }
            }
            List<IfcShapeModel> iShapeModels = Representations.OfType<IfcShapeModel>().ToList();
            for (int icc = 0; icc < iShapeModels.Count; icc++)
            {
                if (iShapeModels[icc] is IfcShapeRepresentation srep)
                {
                    SET<IfcRepresentationItem> items = srep.Items;
                    if (items.Count == 1)
                    {
                        // Only a representation holding exactly one item, which is a mapped item,
                        // is a candidate for unfolding.
                        IfcMappedItem mapped = items.First() as IfcMappedItem;
                        if (mapped != null)
                        {
                            IfcRepresentationMap map = mapped.MappingSource;
                            // The map must have this mapped item as its only use, and it must
                            // represent no type, or only the type shared by all products.
                            if (map.mMapUsage.Count == 1)
                            {
                                if ((map.mRepresents.Count == 0) || (map.mRepresents.Count == 1 && map.mRepresents.First() == typeProduct))
                                {
                                    // The combined transform is applied to the origin and to the
                                    // unit X and Y points. If each lands within tolerance of where
                                    // it started, the mapping is treated as identity. For example,
                                    // a target offset of 0.5 moves the origin by 0.5 and fails any
                                    // tolerance below that.
                                    Transform t = mapped.MappingTarget.Transform() * map.MappingOrigin.Transform();
                                    Point3d o = Point3d.Origin, px = new Point3d(1, 0, 0), py = new Point3d(0, 1, 0);
                                    o.Transform(t);
                                    px.Transform(t);
                                    py.Transform(t);
                                    if (o.DistanceTo(Point3d.Origin) < tol && px.DistanceTo(new Point3d(1, 0, 0)) < tol && py.DistanceTo(new Point3d(0, 1, 0)) < tol)
                                    {
                                        // The mapped geometry is added to this representation,
                                        // together with its identifier and type. Then the map, its
                                        // origin placement and the mapped item are disposed.
                                        IfcRepresentation<IfcRepresentationItem> rep = map.MappedRepresentation;
                                        srep.Items.AddRange(rep.Items);
                                        srep.mRepresentationIdentifier = rep.RepresentationIdentifier;
                                        srep.RepresentationType = rep.RepresentationType;
                                        map.Dispose(false);
                                        map.MappingOrigin.Dispose(false);
                                        mapped.Dispose(false);
                                    }
                                }
                            }
                        }
                    }
                    // Every shape representation is optimized, whether or not it was unfolded
                    // above.
                    srep.OptimizeGeometry(options);
                }

            }
            // Runs only when all products share one material with exactly one styled
            // representation. That representation must hold one styled item with one presentation
            // style assignment.
            if (material != null)
            {
                IfcMaterialDefinitionRepresentation mdr = material.HasRepresentation;
                if (mdr != null && mdr.Representations.Count == 1)
                {
                    IfcStyledRepresentation sr = mdr.Representations[0];
                    if (sr.Items.Count == 1)
                    {
                        IfcStyledItem styleItem = sr.Items.First();
                        if (styleItem != null && styleItem.Styles.Count == 1)
                        {
                            IfcPresentationStyleAssignment psa = styleItem.Styles.First() as IfcPresentationStyleAssignment;
                            if (psa != null)
                            {
                                for (int icc = 0; icc < iShapeModels.Count; icc++)
                                {
                                    IfcShapeModel iShape = iShapeModels[icc];
                                    // Only models whose identifier matches this value, ignoring
                                    // case, have their item styles checked.
                                    if (string.Compare(StringTable.DecodeString(42729), iShape.RepresentationIdentifier, true) == 0)
                                    {
                                        foreach (IfcRepresentationItem item in iShape.Items)
                                        {
                                            if (item != null)
                                            {
                                                IfcStyledItem si = item.StyledByItem;
                                                if (si != null)
                                                {
                                                    // Only the first style of each styled item is
                                                    // compared, and by reference, so only the very same
                                                    // assignment object counts as a match.
                                                    IfcPresentationStyleAssignment psa1 = si.Styles.First() as IfcPresentationStyleAssignment;
                                                    if (psa1 == psa)
                                                        si.Dispose(false);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds one point transformer from the transform and applies it to every item of every
        /// model; the method returns true in all cases.
        /// </summary>
        internal bool TransformItems(Transform topologyTransform)
        {
            IfcRepresentationItem.PointTransformer transformer = new IfcRepresentationItem.PointTransformer(topologyTransform);

            foreach (IfcShapeModel rep in Representations)
                foreach (IfcRepresentationItem ri in rep.Items)
                    ri.TransformGeometry(transformer);

            return true;
        }

        /// <summary>
        /// Merges another shape's models into this one. Without a valid plane, models are first
        /// pooled by type, and only the ones left over go on. With a valid plane, or for those
        /// leftovers, each model is matched by identifier. An unmatched model is added as is, while
        /// a matched one is attached as a mapped item at the plane placement.
        /// </summary>
        internal void MergeRepresentations(IfcProductDefinitionShape shape, Plane plane)
        {
            DatabaseIfc db = mDatabase;
            List<IfcShapeModel> me = shape.Representations.ToList();
            if (!plane.IsValid)
            {
                // Short path: when each side has one model and both have the type checked here,
                // the other's items are simply pooled into ours.
                if (shape.Representations.Count == 1 && Representations.Count == 1)
                {
                    IfcShapeModel myRep = shape.Representations.First(), RepNew = Representations.First();
                    if (string.Compare(myRep.RepresentationType, StringTable.DecodeString(42692), true) == 0 && string.Compare(RepNew.RepresentationType, StringTable.DecodeString(42692), true) == 0)
                    {
                        RepNew.Items.AddRange(myRep.Items);
                        return;
                    }
                }
                List<IfcShapeModel> flat = new List<IfcShapeModel>();
                foreach (IfcShapeModel rep in me)
                {
                    // Each incoming model pours its items into the first of our models with the
                    // same type, ignoring case; models without a match go on to the identifier
                    // pass below.
                    IfcShapeModel update = Representations.Where(x => string.Compare(x.RepresentationType, rep.RepresentationType, true) == 0).FirstOrDefault();
                    if (update != null)
                        update.Items.AddRange(rep.Items);
                    else
                        flat.Add(rep);
                }
                // Everything was merged by type, so there is nothing left to do.
                if (flat.Count == 0)
                    return;
                me = flat;
            }
            foreach (IfcShapeModel rep in me)
            {
                IfcShapeModel updaterep = Representations.Where(x => string.Compare(x.RepresentationIdentifier, rep.RepresentationIdentifier, true) == 0).FirstOrDefault();
                // When we have no model with this identifier, the incoming model is added itself,
                // first moved by the change of basis between the plane and world XY when the plane
                // is valid.
                if (updaterep == null)
                {
                    if (plane.IsValid)
                    {
                        IfcRepresentationItem.PointTransformer transformer = new IfcRepresentationItem.PointTransformer(Transform.ChangeBasis(plane, Plane.WorldXY));
                        foreach (IfcRepresentationItem ri in rep.Items)
                            ri.TransformGeometry(transformer);
                    }
                    Representations.Add(rep);
                    continue;
                }
                // The placement defaults to the factory's shared XY placement and becomes a new
                // placement at the plane when the plane is valid.
                IfcAxis2Placement3D axis = db.Factory.XYPlanePlacement;
                if (plane.IsValid)
                    axis = new IfcAxis2Placement3D(db, plane);
                // A matching model not yet of the mapped type is wrapped first. Its content
                // becomes a representation map, and our model is replaced by a new representation
                // holding one mapped item for it.
                if (string.Compare(updaterep.RepresentationType, StringTable.DecodeString(42692), true) != 0)
                {
                    IfcMappedItem mi = new IfcMappedItem(new IfcRepresentationMap(axis, updaterep as IfcShapeRepresentation), mDatabase.Factory.XYPlaneTransformation);
                    Representations.Remove(updaterep);
                    updaterep = new IfcShapeRepresentation(mi);
                    Representations.Add(updaterep);
                }
                // The incoming model is then appended as another mapped item at the same
                // placement, beside the existing content.
                IfcRepresentationMap map = new IfcRepresentationMap(axis, rep as IfcShapeRepresentation);
                updaterep.Items.Add(new IfcMappedItem(map, mDatabase.Factory.XYPlaneTransformation));
            }
        }
        /// <summary>
        /// Drops every representation whose type is Annotation2d, ignoring case. The loop runs over
        /// a snapshot, so removal does not disturb it.
        /// </summary>
        internal void PruneRepresentations()
        {
            foreach (IfcShapeRepresentation srep in Representations.ToList())
            {
                if (string.Compare(srep.RepresentationType, "Annotation2d", true) == 0)
                    Representations.Remove(srep);
            }
        }
        /// <summary>
        /// Removes every representation but the primary one, as they no longer fit a primary
        /// shape that is being changed.
        /// </summary>
        internal void removeRepresentations()
        {
            // With no models, primary is null and the loop over the empty snapshot removes
            // nothing.
            IfcShapeModel primary = SelectPrimaryRepresentation();
            foreach (IfcShapeModel rep in Representations.ToList())
            {
                if (rep != primary)
                    Representations.Remove(rep);
            }
        }
        internal void ClearShapeRepresentations()
        {
            // Removes each model with its own Remove call, iterating over a snapshot of the list.
            foreach (IfcShapeModel rep in Representations.ToList())
                Representations.Remove(rep);
        }
        /// <summary>
        /// Builds the Brep from the primary model only; a shape with no models gives null.
        /// </summary>
        internal Brep BuildBrep(IfcProduct p, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache globals)
        {
            IfcShapeModel iShapeModel = SelectPrimaryRepresentation();
            if (iShapeModel != null)
                return iShapeModel.Brep(p, options, globals);
            return null;
        }

        /// <summary>
        /// Collects meshes from every model and returns one only when exactly one mesh results.
        /// Zero meshes give null, and so do several: two models yielding one mesh each also give
        /// null.
        /// </summary>
        internal virtual Mesh CreateMesh(MeshingParameters mp)
        {
            List<Mesh> result = new List<Mesh>();
            foreach (IfcShapeModel rep in Representations)
                result.AddRange(rep.GetMesh(mp));
            if (result.Count != 1)
                return null;
            return result[0];
        }
        /// <summary>
        /// Same rule as the overload above, but meshes are made from generation options instead of
        /// meshing parameters.
        /// </summary>
        internal virtual Mesh CreateMesh(IfcRepresentationItem.GeometryGenerateOptions options)
        {
            List<Mesh> result = new List<Mesh>();
            foreach (IfcShapeModel rep in Representations)
                result.AddRange(rep.GetMesh(options, null));
            if (result.Count != 1)
                return null;
            return result[0];
        }
        /// <summary>
        /// Builds the trimmed curve and places it on the layer of the first model with a usable
        /// layer assignment, unless layers follow the IFC hierarchy. It then moves the curve to
        /// world space, scales it and adds it to the document, giving Guid.Empty when there is no
        /// curve.
        /// </summary>
        internal Guid AddAsCurve(IfcObjectDefinition.RhinoFactory f, IfcProduct.TransformAndScale wm, IfcObjectDefinition.RhinoGenerateOptions options, ObjectAttributes attributes)
        {
            Curve c = BuildTrimmedCurve(options.GeometryOptions, f.GeometryCache);
            if (c == null)
                return Guid.Empty;
            // The attributes are duplicated, so changing the layer here leaves the caller's
            // attributes as they were.
            ObjectAttributes attrs = attributes.Duplicate();
            RhinoDoc doc = f.mDoc; Layer currLayer = doc.Layers[attrs.LayerIndex];
            foreach (IfcShapeModel srep in Representations)
            {
                if (options.LayerMode != IfcObjectDefinition.RhinoGenerateOptions.LayerGeneration.HierarchyIfc && srep.mLayerAssignment != null)
                {
                    Layer layer = srep.mLayerAssignment.GetLayer(doc, currLayer);
                    if (layer != null && layer.LayerIndex >= 0)
                    {
                        attrs.LayerIndex = layer.LayerIndex;
                        // The first usable layer wins, and later models are not checked.
                        break;
                    }
                }
            }
            // Transform first, then scale; Scale works about the world origin, so the placed
            // position is scaled as well.
            c.Transform(wm.l2w); c.Scale(wm.Scale);
            Guid id = f.mDoc.Objects.AddCurve(c, attrs);
            if (id != Guid.Empty)
                return id;
            return Guid.Empty;
        }
        /// <summary>
        /// Turns the items of Point models into one point cloud. Each point is the origin of a
        /// mapped item's map placement plane, moved by its mapping target and the local-to-world
        /// transform, then multiplied by the scale.
        /// </summary>
        internal Guid AddAsPointCloud(IfcObjectDefinition.RhinoFactory f, IfcProduct.TransformAndScale wm, IfcObjectDefinition.RhinoGenerateOptions options, ObjectAttributes attributes)
        {
            int nreps = Representations.Count, icc = 1;
            // With no representations at all, there is nothing to bake.
            if (nreps < icc)
                return Guid.Empty;

            ObjectAttributes attrs0 = attributes.Duplicate();
            List<IfcShapeModel> srereps = Representations.Where(x => string.Compare(x.RepresentationIdentifier, "Point", true) == 0).ToList();
            if (srereps.Count > 0)
            {
                RhinoDoc doc = f.mDoc; Layer currLayer = doc.Layers[attrs0.LayerIndex];
                foreach (IfcShapeModel srep in srereps)
                {
                    if (options.LayerMode != IfcObjectDefinition.RhinoGenerateOptions.LayerGeneration.HierarchyIfc && srep.mLayerAssignment != null)
                    {
                        Layer layer = srep.mLayerAssignment.GetLayer(doc, currLayer);
                        if (layer != null && layer.LayerIndex >= 0)
                        {
                            attrs0.LayerIndex = layer.LayerIndex;
                            break;
                        }
                    }
                }
                List<Point3d> pts = new List<Point3d>();
                List<IfcRepresentationItem> items = srereps.SelectMany(x => x.Items).ToList();
                if (items.Count > 0)
                {
                    // The first item alone sets the attributes for the whole cloud.
                    items.First().SetAtts(attrs0, options, f, false);
                    foreach (IfcRepresentationItem item in items)
                    {
                        // Any item that is not a mapped item abandons the whole cloud, and
                        // Guid.Empty is returned.
                        if (item is IfcMappedItem mapped)
                        {
                            Transform t = mapped.MappingTarget.Transform();
                            Plane plan = mapped.MappingSource.MappingOrigin.Plane();
                            Point3d pt = plan.Origin;
                            // The scale is applied after world placement, the same order the curve
                            // path uses.
                            pt.Transform(t); pt.Transform(wm.l2w); pt *= wm.Scale;
                            pts.Add(pt);
                        }
                        else
                            return Guid.Empty;
                    }
                }
                if (pts.Count > 0)
                {
                    Guid id = doc.Objects.AddPointCloud(pts, attrs0);
                    if (id != Guid.Empty)
                        return id;
                }
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Bakes either the items of all models with one particular identifier, together under the
        /// first such model, or, when there are none, the items drawn from the primary model's
        /// context.
        /// </summary>
        internal List<Guid> BakeToDocument(IfcObjectDefinition.RhinoFactory f, IfcProduct product, IfcProduct.TransformAndScale wm, ObjectAttributes attributes, IfcObjectDefinition.RhinoGenerateOptions options, List<IfcRepresentationItem> excludes, List<Transform> transforms, ref List<IfcRepresentationItem> failedReps)
        {
            if (Representations.Count < 1)
                return new List<Guid>();
            List<IfcShapeModel> srereps = Representations.Where(x => string.Compare(x.RepresentationIdentifier, StringTable.DecodeString(83138), true) == 0).ToList();
            if (srereps.Count > 0)
            {
                IfcShapeModel srep0 = srereps[0];
                List<IfcRepresentationItem> items = srereps.SelectMany(x => x.Items).ToList();
                if (items.Count > 0)
                {
                    return IfcProductDefinitionShape.BakeRepresentationItems(f, wm.l2w, wm.Scale, attributes, options, srep0, items, excludes, transforms, ref failedReps);
                }
            }
            IfcShapeModel rep = SelectPrimaryRepresentation();
            if (rep != null)
            {
                IfcRepresentationContext context = rep.ContextOfItems;
                List<IfcRepresentationItem> items = new List<IfcRepresentationItem>();
                foreach (IfcShapeModel srep in Representations)
                {
                    // Models with no context always join. Other models join only when their
                    // context has the same StepId as the primary model's context, so a primary
                    // model without context brings in only context-free models.
                    if (srep.ContextOfItems == null || (context != null && srep.ContextOfItems.StepId == context.StepId))
                        items.AddRange(srep.Items);
                }
                if (items.Count > 0)
                {
                    // For alignments, segmented reference curves are swapped for their base curves
                    // before baking, and other items pass through unchanged.
                    if (product is IfcAlignment)
                    {
                        List<IfcRepresentationItem> items2 = new List<IfcRepresentationItem>();
                        foreach (IfcRepresentationItem item in items)
                        {
                            if (item is IfcSegmentedReferenceCurve sc)
                                items2.Add(sc.BaseCurve);
                            else
                                items2.Add(item);
                        }
                        items = items2;
                    }
                    return IfcProductDefinitionShape.BakeRepresentationItems(f, wm.l2w, wm.Scale, attributes, options, rep, items, excludes, transforms, ref failedReps);
                }
            }
            return new List<Guid>();
        }
        internal static List<Guid> BakeItems(IfcObjectDefinition.RhinoFactory f, Transform transform, double scale, ObjectAttributes attributes, IfcObjectDefinition.RhinoGenerateOptions options, IfcShapeModel rep, List<IfcRepresentationItem> items, ref List<IfcRepresentationItem> failedReps)
        {
            // Passes no exclusions and no extra transforms, so each item takes the ordinary baking
            // path rather than the exclusion path.
            return IfcProductDefinitionShape.BakeRepresentationItems(f, transform, scale, attributes, options, rep, items, new List<IfcRepresentationItem>(), new List<Transform>(), ref failedReps);
        }
        /// <summary>
        /// Adds the items to the Rhino document and returns the new ids. Items that give no
        /// geometry are appended to failedReps, and several ids under a named attribute set are
        /// grouped.
        /// </summary>
        internal static List<Guid> BakeRepresentationItems(IfcObjectDefinition.RhinoFactory f, Transform transform, double scale, ObjectAttributes attributes, IfcObjectDefinition.RhinoGenerateOptions options, IfcShapeModel rep, List<IfcRepresentationItem> items, List<IfcRepresentationItem> excludes, List<Transform> transforms, ref List<IfcRepresentationItem> failedReps)
        {
            double tol = rep.Database.Tolerance;
            RhinoDoc doc = f.mDoc;
            ObjectAttributes attrs = attributes.Duplicate();
            Layer parent = doc.Layers[attributes.LayerIndex];
            // When layers do not follow the IFC hierarchy, the model's usable layer assignment
            // becomes the default layer for every item.
            if (options.LayerMode != IfcObjectDefinition.RhinoGenerateOptions.LayerGeneration.HierarchyIfc && rep.mLayerAssignment != null)
            {
                Layer layer = rep.mLayerAssignment.GetLayer(doc, parent);
                if (layer != null && layer.LayerIndex >= 0)
                    attrs.LayerIndex = layer.LayerIndex;
            }
            List<Guid> ids = new List<Guid>();

            // More than 50 items, all shell based surface models, are merged into one mesh and
            // added as one object. For example, 60 such items give a single id, while 60 items
            // with one other kind among them take the per-item path.
            if (items.Count > 50)
            {
                List<IfcShellBasedSurfaceModel> sbsms = items.OfType<IfcShellBasedSurfaceModel>().ToList();
                if (sbsms.Count == items.Count)
                {
                    Mesh mesh = new Mesh(); NodeOctree octree = new NodeOctree(tol);
                    // All shells write into the same mesh and share one octree built with the
                    // database tolerance. The loop stops at the first shell after which the mesh
                    // reports itself invalid.
                    foreach (IfcShell shell in sbsms.SelectMany(x => x.SbsmBoundary))
                    {
                        string errorLog = "";
                        shell.setMesh(ref mesh, tol, octree);
                        if (!mesh.IsValidWithLog(out errorLog))
                            break;
                    }
                    mesh.Transform(transform); mesh.Scale(scale);
                    ObjectAttributes attrs0 = attrs.Duplicate();
                    try
                    {
                        // Attributes come from the first model; any exception there is swallowed
                        // and the duplicated attributes are used as they are.
                        sbsms.First().SetAtts(attrs0, options, f, false);
                    }
                    catch (Exception) { }
                    Guid id = doc.Objects.AddMesh(mesh, attrs0);
                    // If the document rejects the mesh, the code falls through to the per-item
                    // path below.
                    if (id != Guid.Empty)
                        return new List<Guid> { id };
                }
            }
            foreach (IfcRepresentationItem item in items)
            {
                ObjectAttributes attrs2 = attrs.Duplicate(); bool attrAssigned = false;
                // An item's own usable layer overrides the model's. attrAssigned is then passed to
                // SetAtts and BakeGeometry to mark that the layer is already set.
                if (options.LayerMode != IfcObjectDefinition.RhinoGenerateOptions.LayerGeneration.HierarchyIfc)
                {
                    IfcPresentationLayerAssignment pla = item.LayerAssignment;
                    if (pla != null)
                    {
                        Layer layer = pla.GetLayer(doc, parent);
                        if (layer != null && layer.LayerIndex >= 0)
                        {
                            attrs2.LayerIndex = layer.LayerIndex;
                            attrAssigned = true;
                        }
                    }
                }
                try { item.SetAtts(attrs2, options, f, attrAssigned); } catch (Exception) { }
                List<GeometryBase> geoms = new List<GeometryBase>();
                // With exclusions, geometry comes from GenerateGeometryFromItems and the item
                // never reaches the paths below. No geometry records the item in failedReps, and
                // so does each piece the document rejects, so one item can appear more than once.
                if (excludes.Count > 0)
                {
                    try
                    {
                        geoms = item.GenerateGeometryFromItems(options.GeometryOptions, excludes, transforms, f.GeometryCache, ref failedReps);
                    }
                    catch (Exception) { }
                    if (geoms == null || geoms.Count < 1)
                        failedReps.Add(item);
                    else
                    {
                        foreach (GeometryBase g in geoms)
                        {
                            g.Transform(transform); g.Scale(scale);
                            Guid id = doc.Objects.Add(g, attrs2);
                            if (id == Guid.Empty)
                                failedReps.Add(item);
                            else
                                ids.Add(id);
                        }
                    }
                    continue;
                }
                // A copy of the options with EnforceSolids turned off is used for instances and
                // baking, which leaves the caller's options untouched.
                IfcObjectDefinition.RhinoGenerateOptions opts2 = new IfcObjectDefinition.RhinoGenerateOptions(options); opts2.GeometryOptions = new IfcRepresentationItem.GeometryGenerateOptions(options.GeometryOptions);
                opts2.GeometryOptions.EnforceSolids = false;
                // A mapped item is tried as a block instance first; if that gives no id, it falls
                // through to ordinary baking.
                if (item is IfcMappedItem mi)
                {
                    Guid id = mi.AddInstance(f, transform, scale, attrs2, opts2);
                    if (id != Guid.Empty)
                    {
                        ids.Add(id);
                        continue;
                    }
                }
                // An exception anywhere in this block ends work on the item without adding it to
                // failedReps, and the loop moves on to the next item.
                try
                {
                    // When fixing is enabled, optimized replacement items are baked instead. The
                    // original item is baked only if none of the replacements yields an id.
                    if (options.GeometryOptions.FixAndImproveGeometry)
                    {
                        List<IfcRepresentationItem> repitems = item.GetOptimizedGeometry(new IfcRepresentationItem.GeometryOptimizeOptions(options.GeometryOptions));
                        if (repitems != null && repitems.Count > 0)
                        {
                            List<Guid> idsAlt = new List<Guid>();
                            foreach (IfcRepresentationItem repit in repitems)
                            {
                                List<Guid> idsItem = repit.BakeGeometry(f, attrs2, transform, scale, opts2, attrAssigned);
                                if (idsItem != null)
                                    idsAlt.AddRange(idsItem);
                            }
                            if (idsAlt != null && idsAlt.Count > 0)
                            {
                                ids.AddRange(idsAlt);
                                continue;
                            }
                        }
                    }
                    List<Guid> id2 = item.BakeGeometry(f, attrs2, transform, scale, opts2, attrAssigned);
                    // An item that yields no ids is recorded in failedReps.
                    if (id2 == null || id2.Count == 0)
                        failedReps.Add(item);
                    else
                        ids.AddRange(id2);

                }
                catch (Exception) { }
            }
            // Two or more ids under a named attribute set are grouped under that name. If the name
            // is taken, the first free name-1, name-2 and so on is used; for example, with groups
            // Wall and Wall-1 present, the new group is Wall-2.
            if (ids.Count > 1 && !String.IsNullOrEmpty(attributes.Name))
            {
                string name = attributes.Name;
                int index = doc.Groups.Find(name, false);
                if (index >= 0)
                {
                    int count = 1;
                    index = doc.Groups.Find(name + "-" + count.ToString(), false);
                    while (index >= 0)
                    {
                        count++;
                        index = doc.Groups.Find(name + "-" + count.ToString(), false);
                    }
                    name = name + "-" + count.ToString();
                }
                doc.Groups.Add(name, ids);
            }
            return ids;
        }
        /// <summary>
        /// Takes a curve from the first model holding bounded curves, or otherwise from the swept
        /// solid in the primary model. It then trims that curve at half-space planes among the
        /// primary model's boolean operands.
        /// </summary>
        internal Curve BuildTrimmedCurve(IfcRepresentationItem.GeometryGenerateOptions opts, IfcProduct.GeometryCache globals)
        {
            IfcBoundedCurve curve = null;
            foreach (IfcShapeModel rep in Representations)
            {
                List<IfcBoundedCurve> curves = rep.Items.OfType<IfcBoundedCurve>().ToList();
                if (curves != null && curves.Count > 0)
                {
                    // Either way, the search stops at the first model holding bounded curves; that
                    // model's curve is used only when it holds exactly one.
                    if (curves.Count == 1)
                    {
                        curve = curves.First();
                        break;
                    }
                    break;
                }
            }
            IfcShapeModel iShape = SelectPrimaryRepresentation();
            if (iShape == null)
                return null;
            List<IfcBooleanOperand> pBOs = new List<IfcBooleanOperand>();
            Plane plane = Plane.Unset; IfcSweptAreaSolid psas = null;
            // Fills plane, the swept solid and the boolean operand list from the primary model,
            // starting from the identity transform.
            iShape.AppendBooleanOperands(ref plane, ref psas, pBOs, Transform.Identity, opts, globals);
            Curve result = null;
            if (curve != null)
                result = curve.GetCurve(opts, globals);
            else if (psas != null)
                result = psas.GetCurveWorker(Transform.Identity, opts, globals);
            if (result == null)
                return null;
            foreach (IfcHalfSpaceSolid hss in pBOs.OfType<IfcHalfSpaceSolid>())
            {
                Plane p2 = hss.makePlane();
                CurveIntersections x = Intersection.CurvePlane(result, p2, opts.Tolerance);
                // Only a half-space plane that crosses the curve exactly once is used for a cut.
                if (x != null && x.Count == 1)
                {
                    IntersectionEvent e = x.First();
                    Point3d pt = result.PointAt(e.ParameterA);
                    // Cuts closer than the deviation tolerance to either end are skipped, so a
                    // near-end crossing never leaves a tiny piece.
                    if (pt.DistanceTo(result.PointAtStart) >= opts.DeviationTolerance && pt.DistanceTo(result.PointAtEnd) >= opts.DeviationTolerance)
                    {
                        if (plane.RemapToPlaneSpace(result.PointAtStart, out Point3d ptAtStart))
                        {
                            // The start point, expressed in the plane filled above, picks the kept
                            // part. A start below that plane (Z < 0) keeps from the start to the
                            // cut, otherwise from the cut to the end. For example, domain 0 to 10
                            // cut at 4 with a start Z of -1 keeps 0 to 4.
                            Interval d = ptAtStart.Z < 0 ? new Interval(result.Domain.Min, e.ParameterA) : new Interval(e.ParameterA, result.Domain.Max);
                            Curve tmp = result.Trim(d);
                            // A failed trim leaves the curve as it was, and the next plane is
                            // tried on it.
                            if (tmp != null)
                                result = tmp;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// With a style context pattern, the first model whose identifier or type matches it is
        /// used, otherwise the primary model. No model gives an empty list, and the failure count
        /// is discarded.
        /// </summary>
        internal List<GeometryBase> BuildGeometries(IfcProduct p, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache globals)
        {
            System.Text.RegularExpressions.Regex pattern = options.StyleContext == null ? null : options.StyleContext.Pattern;
            IfcShapeModel iShapeModel = pattern == null ? SelectPrimaryRepresentation() : Representations.FirstOrDefault(x => pattern.IsMatch(x.RepresentationIdentifier) || pattern.IsMatch(x.RepresentationType));
            if (iShapeModel != null)
            {
                int nfail = 0;
                return iShapeModel.GetRhinoGeometry(p, options, globals, ref nfail);
            }
            return new List<GeometryBase>();
        }
        /// <summary>
        /// Explicit bounding box items win, and their boxes are unioned. Otherwise the primary
        /// model's box is returned, and with no models at all both fallbacks find nothing, so the
        /// empty box is returned.
        /// </summary>
        internal BoundingBox ComputeBoundingBox(bool worldCoordinateSystem, double BoundingBoxSlack)
        {
            BoundingBox bb = BoundingBox.Empty;
            List<IfcShapeModel> reps = Representations.ToList();
            List<IfcBoundingBox> bbs = reps.SelectMany(x => x.Items).OfType<IfcBoundingBox>().ToList();
            if (bbs.Count > 0)
            {
                foreach (IfcBoundingBox bb2 in bbs)
                    bb.Union(bb2.GetBoundingBox(worldCoordinateSystem, BoundingBoxSlack));
                return bb;
            }
            IfcShapeModel iShapeModel = SelectPrimaryRepresentation();
            if (iShapeModel != null)
                return iShapeModel.GetBoundingBox(worldCoordinateSystem, BoundingBoxSlack);
            foreach (IfcRepresentationItem item in reps.SelectMany(x => x.Items))
                bb.Union(item.GetBoundingBox(worldCoordinateSystem, BoundingBoxSlack));
            return bb;
        }
        /// <summary>
        /// Like ComputeBoundingBox but measured in the plane, and without the primary-model step:
        /// when no bounding box items exist, every item's box is unioned.
        /// </summary>
        internal BoundingBox ComputeBoundingBoxInPlane(Plane plane, bool worldCoordinateSystem, double BoundingBoxSlack)
        {
            BoundingBox bb = BoundingBox.Empty;
            List<IfcShapeModel> reps = Representations.ToList();
            List<IfcBoundingBox> bbs = reps.SelectMany(x => x.Items).OfType<IfcBoundingBox>().ToList();
            if (bbs.Count > 0)
            {
                foreach (IfcBoundingBox bb2 in bbs)
                    bb.Union(bb2.GetBoundingBox(plane, worldCoordinateSystem, BoundingBoxSlack));
                return bb;
            }
            foreach (IfcRepresentationItem item in reps.SelectMany(x => x.Items))
                bb.Union(item.GetBoundingBox(plane, worldCoordinateSystem, BoundingBoxSlack));
            return bb;
        }
        #endregion

        /// <summary>
        /// Sorts a shape's models into lists by identifier, ignoring case. The first matching test
        /// decides the list, and models matching none of the tests are left out.
        /// </summary>
        internal class RepresentationBuckets
        {
            internal List<IfcShapeModel> RepresentationGroupOne = new List<IfcShapeModel>();
            internal List<IfcShapeModel> RepresentationGroupTwo = new List<IfcShapeModel>();
            internal List<IfcShapeModel> RepresentationGroupThree = new List<IfcShapeModel>();
            internal List<IfcShapeModel> RepresentationGroupFour = new List<IfcShapeModel>();
            internal List<IfcShapeModel> RepresentationGroupFive = new List<IfcShapeModel>();
            internal List<IfcShapeModel> RepresentationGroupSix = new List<IfcShapeModel>();
            internal List<IfcShapeModel> RepresentationGroupSeven = new List<IfcShapeModel>();
            internal List<IfcShapeModel> RepresentationGroupEight = new List<IfcShapeModel>();
            internal List<IfcShapeModel> RepresentationGroupNine = new List<IfcShapeModel>();
            internal List<IfcShapeModel> RepresentationGroupTen = new List<IfcShapeModel>();
            internal List<IfcShapeModel> RepresentationGroupEleven = new List<IfcShapeModel>();

            /// <summary>
            /// Each model goes into at most one list, in the order the shape holds them.
            /// </summary>
            internal RepresentationBuckets(IfcProductDefinitionShape shape)
            {
                foreach (IfcShapeModel rep in shape.Representations)
                {
                    string identifier = rep.RepresentationIdentifier;
                    if (string.Compare(identifier, StringTable.DecodeString(42837), true) == 0)
                        RepresentationGroupNine.Add(rep);
                    else if (string.Compare(identifier, StringTable.DecodeString(41092), true) == 0)
                        RepresentationGroupOne.Add(rep);
                    else if (string.Compare(identifier, StringTable.DecodeString(41186), true) == 0)
                        RepresentationGroupTwo.Add(rep);
                    else if (string.Compare(identifier, StringTable.DecodeString(84847), true) == 0)
                        RepresentationGroupThree.Add(rep);
                    else if (string.Compare(identifier, StringTable.DecodeString(84863), true) == 0)
                        RepresentationGroupFive.Add(rep);
                    else if (string.Compare(identifier, StringTable.DecodeString(83132), true) == 0)
                        RepresentationGroupSix.Add(rep);
                    else if (string.Compare(identifier, StringTable.DecodeString(83076), true) == 0)
                        RepresentationGroupEight.Add(rep);
                    else if (string.Compare(identifier, StringTable.DecodeString(83170), true) == 0)
                        RepresentationGroupTen.Add(rep);
                    else if (string.Compare(identifier, StringTable.DecodeString(83176), true) == 0)
                        RepresentationGroupEleven.Add(rep);
                }
            }
        }
    }
}
