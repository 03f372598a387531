/*
 * Models an IFC representation map, which pairs a shape model with a placement origin so that
 * mapped items can reuse the geometry by reference. It reads and writes its two attributes in
 * STEP, JSON and XML, copies itself into another database, and compares geometry within a
 * tolerance. Static builders turn Rhino instance definitions or object ids into representation
 * items, group the items by entity class, and wrap them in shape representations and nested maps.
 * Each new StepId is appended to a list the caller supplies. Geometry queries get breps, meshes,
 * bounding boxes or items from the mapped representation and apply the origin's transform,
 * combined with a parent transform where one is passed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Newtonsoft.Json.Linq;
using ZenviNia.STEP;
using Eto.Forms;
using ZenviNia.Forms;

namespace ZenviNia.Ifc
{
    [Serializable]
    public class IfcRepresentationMap : BaseClassIfc, IfcProductRepresentationSelect
    {
        /// <summary>
        /// Always asks the base to expand, whatever expand flag the caller passed.
        /// </summary>
        public override TreeNodeBaseIfc RequestRootNode(TreeNodeBaseIfc node, bool expand, string prefix) { return base.RequestRootNode(node, true, prefix); }
        /// <summary>
        /// Adds tree nodes below the base ones for the origin, the representation, the shape
        /// aspects and the mapped items that use this map.
        /// </summary>
        public override void RequestNodes(TreeGridView treeView, TreeNodeBaseIfc node)
        {
            base.RequestNodes(treeView, node);
            addNode(MappingOrigin, "Origin", node);
            addNode(MappedRepresentation, "Representation", node);
            addNodes(HasShapeAspects, "Shape Aspects", node);
            addNodes(MapUsage, "Mapped Items", node);
        }
        #region Fields
        private IfcAxis2Placement mMappingOrigin;
        private IfcShapeModel mMappedRepresentation;

        public IfcAxis2Placement MappingOrigin { get { return mMappingOrigin; } set { mMappingOrigin = value; } }
        public IfcShapeModel MappedRepresentation
        {
            get { return mMappedRepresentation; }
            set
            {
                mMappedRepresentation = value;
                // Assigning a non-null model also points that model's mRepresentationMap back at
                // this map. A null value only clears this side.
                if (value != null)
                    value.mRepresentationMap = this;
            }
        }
        public SET<IfcShapeAspect> HasShapeAspects { get { return mHasShapeAspects; } }
        public SET<IfcMappedItem> MapUsage { get { return mMapUsage; } }
        public SET<IfcTypeProduct> Represents { get { return mRepresents; } }


        /// <summary>
        /// Backing sets for the read-only properties above. This class only reads and enumerates
        /// them and never adds to them itself.
        /// </summary>
        internal SET<IfcShapeAspect> mHasShapeAspects = new SET<IfcShapeAspect>();
        internal SET<IfcMappedItem> mMapUsage = new SET<IfcMappedItem>();
        internal SET<IfcTypeProduct> mRepresents = new SET<IfcTypeProduct>();
        #endregion
        #region Constructors
        /// <summary>
        /// Name of the Rhino instance definition a converted map came from. convertRhinoObjects
        /// sets it, and it stays empty otherwise.
        /// </summary>
        internal string mInstanceDefinitionName = "";

        /// <summary>
        /// Leaves both attributes null until one of the parse or read methods assigns them.
        /// </summary>
        internal IfcRepresentationMap()
        {
        }
        /// <summary>
        /// Copies p into database m. Downstream duplication is forced on a copy of the options, so
        /// the origin, the representation and the aspects are duplicated too and the caller's
        /// options object is left unchanged.
        /// </summary>
        internal IfcRepresentationMap(DatabaseIfc m, IfcRepresentationMap p, DuplicateOptions options) : base(m, p)
        {
            DuplicateOptions o = new DuplicateOptions(options);
            o.DuplicateDownstream = true;
            MappingOrigin = m.Factory.Duplicate(p.mMappingOrigin, o) as IfcAxis2Placement;
            MappedRepresentation = m.Factory.Duplicate(p.MappedRepresentation, o) as IfcShapeModel;
            // Shape aspects are copied only for releases after IFC2x3. Each copy is attached to
            // this new map rather than to p.
            if (m.Release > ReleaseVersion.IFC2x3)
            {
                foreach (IfcShapeAspect sa in p.HasShapeAspects)
                {
                    IfcShapeAspect s = m.Factory.Duplicate(sa, o) as IfcShapeAspect;
                    s.PartOfProductDefinitionShape = this;
                }
            }
        }

        /// <summary>
        /// The map is created in the representation's database, and the placement is stored as
        /// given.
        /// </summary>
        public IfcRepresentationMap(IfcAxis2Placement placement, IfcShapeRepresentation representation) : base(representation.Database)
        {
            MappingOrigin = placement;
            MappedRepresentation = representation;
        }
        public IfcRepresentationMap(IfcAxis2Placement placement, IfcTopologyRepresentation representation) : base(representation.Database)
        {
            MappingOrigin = placement;
            MappedRepresentation = representation;
        }
        #endregion
        /// <summary>
        /// The map's representation becomes one of the items, in the context of the one replaced.
        /// </summary>
        public void RedefineGeometry(List<IfcRepresentationItem> items) { MappedRepresentation = new IfcShapeRepresentation(mMappedRepresentation.ContextOfItems as IfcGeometricRepresentationContext, items); }
        /// <summary>
        /// Writes the origin and the representation as nested JSON, followed by the shape aspects.
        /// Both attributes must be non-null here.
        /// </summary>
        protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
        {
            base.setJSON(obj, host, options);
            obj["MappingOrigin"] = this.MappingOrigin.getJson(this, options);
            obj["MappedRepresentation"] = this.MappedRepresentation.getJson(this, options);
            GeometryStep.SetJson(obj, "HasShapeAspects", HasShapeAspects.Cast<IBaseClassIfc>(), this, options);
        }
        /// <summary>
        /// An attribute is assigned only when its JSON entry is an object, so a missing entry
        /// leaves the current value. Each parsed aspect is attached to this map through
        /// PartOfProductDefinitionShape.
        /// </summary>
        internal override void parseJObject(JObject obj)
        {
            base.parseJObject(obj);
            JObject sub = obj["MappingOrigin"] as JObject;
            if (sub != null)
                MappingOrigin = mDatabase.ParseJsonObject<IfcAxis2Placement>(sub);
            JObject o = obj["MappedRepresentation"] as JObject;
            if (o != null)
                MappedRepresentation= mDatabase.ParseJsonObject<IfcShapeModel>(o);
            JArray spA = obj["HasShapeAspects"] as JArray;
            if(spA != null)
            {
                List<IfcShapeAspect> list = GeometryStep.ParseJson<IfcShapeAspect>(mDatabase, spA);
                for (int icounter = 0; icounter < list.Count; icounter++)
                    list[icounter].PartOfProductDefinitionShape = this;
            }
        }
        /// <summary>
        /// The STEP attribute list is the two references in order. For example, origin #12 and
        /// representation #34 give "#12,#34". Both attributes must be set.
        /// </summary>
        protected override string BuildStringSTEP(ReleaseVersion release) 
        {
            return "#" + mMappingOrigin.StepId + ",#" + mMappedRepresentation.StepId;
        }
        /// <summary>
        /// Reads the two references in the same order BuildStringSTEP writes them. Both entities
        /// must already be in dictionary, because a missing key makes the indexer throw.
        /// </summary>
        internal override void ParseStep(string str, ref int pos, ReleaseVersion schema, int stepLine, ConcurrentDictionary<int, BaseClassIfc> dictionary)
        {
            MappingOrigin = dictionary[ParserSTEP.StripLink(str, ref pos, stepLine)] as IfcAxis2Placement;
            MappedRepresentation = dictionary[ParserSTEP.StripLink(str, ref pos, stepLine)] as IfcShapeModel;
        }

        /// <summary>
        /// Matches child element names exactly and in any order, and ignores unknown children.
        /// </summary>
        internal override void ReadXml(XmlElement xml)
        {
            base.ReadXml(xml);
            foreach (XmlNode n in xml.ChildNodes)
            {
                string sLocalName = n.Name;
                if (string.Compare(sLocalName, "MappingOrigin") == 0)
                    MappingOrigin = mDatabase.ReadXmlElement<IfcAxis2Placement>(n as XmlElement);
                else if(string.Compare(sLocalName, "MappedRepresentation") == 0)
                    MappedRepresentation = mDatabase.ReadXmlElement<IfcShapeModel>(n as XmlElement);
            }
        }
        /// <summary>
        /// Writes the origin and then the representation as named child elements, matching the
        /// names ReadXml looks for.
        /// </summary>
        internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> dictionary)
        {
            base.WriteXml(xml, host, dictionary);
            xml.AppendChild((MappingOrigin as BaseClassIfc).toXmlElement(xml.OwnerDocument, "MappingOrigin", this, dictionary));
            xml.AppendChild(MappedRepresentation.toXmlElement(xml.OwnerDocument, "MappedRepresentation", this, dictionary));
        }
        /// <summary>
        /// Another object is equal only if it is also a representation map whose origin and
        /// representation both match within tol. The base comparison then makes the final decision.
        /// </summary>
        internal override bool IsGeometricallyEqual(BaseClassIfc bc, double tol)
        {
            IfcRepresentationMap irm = bc as IfcRepresentationMap;
            if (irm == null)
                return false;

            if (!(mMappingOrigin as BaseClassIfc).IsGeometricallyEqual(irm.mMappingOrigin as BaseClassIfc, tol))
                return false;
            if (!MappedRepresentation.IsGeometricallyEqual(irm.MappedRepresentation, tol))
                return false;
            return base.IsGeometricallyEqual(bc, tol);
        }
        /// <summary>
        /// Wraps one geometric item in a new shape representation placed at the factory's XY plane
        /// placement.
        /// </summary>
        public IfcRepresentationMap(IfcGeometricRepresentationItem item) : base(item.Database)
        {
            MappingOrigin = item.Database.Factory.XYPlanePlacement;
            MappedRepresentation = new IfcShapeRepresentation(item);
        }
        /// <summary>
        /// A map at the XY plane placement of one shape representation holding all the items;
        /// statements receives the representation's and the map's StepIds.
        /// </summary>
        internal static IfcRepresentationMap createShapeRepresentation(IEnumerable<IfcRepresentationItem> items, List<int> statements)
        {
            IfcShapeRepresentation representation = new IfcShapeRepresentation(items);
            // StepIds are added in creation order, with the representation before the map.
            statements.Add(representation.StepId);
            IfcRepresentationMap map = new IfcRepresentationMap(representation.Database.Factory.XYPlanePlacement, representation);
            statements.Add(map.StepId);
            return map;
        }
        /// <summary>
        /// Chooses the representation kind from the item's runtime class. The order of the tests
        /// matters: IfcVertexPoint, IfcEdgeCurve and IfcFaceSurface are subtypes of IfcVertex,
        /// IfcEdge and IfcFace, so they must be tested first to get a shape representation instead
        /// of a topology one. Any other class throws.
        /// </summary>
        public IfcRepresentationMap(IfcGeometricRepresentationContext context, IfcTopologicalRepresentationItem item) : base(item.Database)
        {
            MappingOrigin = item.Database.Factory.XYPlanePlacement;
            if (item is IfcVertexPoint)
                MappedRepresentation = new IfcShapeRepresentation(context, item as IfcVertexPoint);
            else if (item is IfcEdgeCurve)
                MappedRepresentation = new IfcShapeRepresentation(context, item as IfcEdgeCurve);
            else if (item is IfcFaceSurface)
                MappedRepresentation = new IfcShapeRepresentation(context, item as IfcFaceSurface);
            else if (item is IfcConnectedFaceSet)
                MappedRepresentation = new IfcTopologyRepresentation(context, item as IfcConnectedFaceSet);
            else if (item is IfcEdge)
                MappedRepresentation = new IfcTopologyRepresentation(context, item as IfcEdge);
            else if (item is IfcFace)
                MappedRepresentation = new IfcTopologyRepresentation(context, item as IfcFace);
            else if (item is IfcVertex)
                MappedRepresentation = new IfcTopologyRepresentation(context, item as IfcVertex);
            else
                throw (new Exception("Unexpected call: " + item.StepClassName));
        }
        /// <summary>
        /// Uses an existing model as it is, at the XY plane placement. The property setter links
        /// the model back to this map.
        /// </summary>
        internal IfcRepresentationMap(IfcShapeModel m) : base(m.Database)
        {
            IfcAxis2Placement3D l = this.Database.Factory.XYPlanePlacement;
            MappingOrigin = l;
            MappedRepresentation = m;
        }
        /// <summary>
        /// Builds a one-item map and appends StepIds in this order: origin, optional shell-based
        /// surface model, representation, then this map. An open shell is not placed directly but
        /// is first wrapped in a shell-based surface model.
        /// </summary>
        internal IfcRepresentationMap(IfcRepresentationItem ri, List<int> statements) : base(ri.Database)
        {
            MappingOrigin = mDatabase.Factory.XYPlanePlacement;
            statements.Add(mMappingOrigin.StepId);
            IfcOpenShell oshell = ri as IfcOpenShell;
            if (oshell != null)
            {
                ri = new IfcShellBasedSurfaceModel(oshell);
                statements.Add(ri.StepId);
            }
            MappedRepresentation = new IfcShapeRepresentation(ri);
            statements.Add(mMappedRepresentation.StepId);
            statements.Add(StepId);
        }
        /// <summary>
        /// Groups items by STEP class name, and every IfcSolidModel subtype shares one group key.
        /// For example, two extruded solids and a faceted brep form one group and give one map,
        /// while adding a shell-based surface model makes two groups and a nested result.
        /// </summary>
        internal static IfcRepresentationMap CreateFromItems(List<IfcRepresentationItem> items, List<int> statements)
        {
            // Returns null for a null or empty list, before the database is read from the first
            // item.
            if (items == null || items.Count == 0)
                return null;

            DatabaseIfc m = items[0].Database;
            Dictionary<string, List<IfcRepresentationItem>> dict = new Dictionary<string, List<IfcRepresentationItem>>();
            for (int icounter = 0; icounter < items.Count; icounter++)
            {
                IfcRepresentationItem ri = items[icounter];
                string s = ri.StepClassName;
                // An open shell is replaced in the caller's list too, so the single-group path
                // below uses the converted item. The group key is still the open shell's class
                // name, so converted shells group apart from other surface models.
                IfcOpenShell oshell = ri as IfcOpenShell;
                if (oshell != null)
                {
                    ri = new IfcShellBasedSurfaceModel(oshell);
                    items[icounter] = ri;
                    statements.Add(ri.StepId);
                }
                if (ri is IfcSolidModel)
                    s = "IFCSOLIDMODEL";
                if (dict.ContainsKey(s))
                    dict[s].Add(ri);
                else
                    dict.Add(s, new List<IfcRepresentationItem>() { ri });
            }
            // Every representation built below uses the Body subcontext from the factory.
            IfcGeometricRepresentationSubContext isc = m.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Body);
            if (dict.Count == 1)
            {
                // The full items list is passed rather than the dictionary entry, which keeps the
                // original item order.
                IfcShapeRepresentation sr = new IfcShapeRepresentation(isc, items);
                statements.Add(sr.StepId);
                IfcRepresentationMap irm1 = new IfcRepresentationMap(sr);
                statements.Add(irm1.StepId);
                return irm1;
            }
            List<IfcMappedItem> mapItems = new List<IfcMappedItem>();

            // For each group, StepIds are appended as representation, then map, then whatever the
            // IfcMappedItem constructor adds.
            foreach (List<IfcRepresentationItem> list in dict.Values)
            {
                IfcShapeRepresentation sr = new IfcShapeRepresentation(isc, list);
                statements.Add(sr.StepId);
                IfcRepresentationMap irm = new IfcRepresentationMap(sr);
                statements.Add(irm.StepId);
                mapItems.Add(new IfcMappedItem(irm, statements));
            }
            // The outer representation holds only mapped items, so the returned map nests exactly
            // one level of maps below it.
            IfcShapeRepresentation sr1 = new IfcShapeRepresentation(isc, mapItems);
            statements.Add(sr1.StepId);
            IfcRepresentationMap irm2 = new IfcRepresentationMap(sr1);
            statements.Add(irm2.StepId);
            return irm2;
        }
        /// <summary>
        /// A later aspect with the same Name replaces an earlier one. A null Name would throw,
        /// because Dictionary does not accept null keys.
        /// </summary>
        internal Dictionary<string, IfcShapeAspect> ShapeAspectsByName()
        {
            Dictionary<string, IfcShapeAspect> retVal = new Dictionary<string, IfcShapeAspect>();
            foreach (IfcShapeAspect sh in HasShapeAspects)
                retVal[sh.Name] = sh;
            return retVal;
        }

        /// <summary>
        /// Each loop returns false on its first pass, so disposal is refused while any type product
        /// or mapped item still refers to the map. With children set, the representation is
        /// disposed before the base runs.
        /// </summary>
        protected override bool DisposeWorker(bool children) 
        {
            for (int icount = 0; icount < mRepresents.Count; icount++)
                return false;
            for (int icount = 0; icount < mMapUsage.Count; icount++)
                return false;
            if(children)
                MappedRepresentation.Dispose(true);
            return base.DisposeWorker(children);
        }
        /// <summary>
        /// Passes the caller's list through to the representation, which appends to it.
        /// </summary>
        internal void CollectItems(List<IfcRepresentationItem> items)
        {
            MappedRepresentation.CollectItems(items);
        }
        /// <summary>
        /// Collects matches from the base, then from the origin, then from the representation, in
        /// that order.
        /// </summary>
        protected override List<T> Extract<T>(Type type)
        {
            List<T> retVal = base.Extract<T>(type);
            retVal.AddRange((MappingOrigin as BaseClassIfc).Extract<T>()); 
            retVal.AddRange(MappedRepresentation.Extract<T>());
            return retVal;
        }
        /// <summary>
        /// Only faceted breps and shell-based surface models count directly. A mapped item counts
        /// when its source map does, so nested maps are searched to any depth.
        /// </summary>
        internal bool HasBrepOrShellGeometry()
        {
            IfcShapeModel shapeModel = MappedRepresentation;
            if (shapeModel == null)
                return false;

            foreach (IfcRepresentationItem ri in shapeModel.Items)
            {
                IfcFacetedBrep fb = ri as IfcFacetedBrep;
                if (fb != null)
                    return true;
                if (ri is IfcShellBasedSurfaceModel)
                    return true;
                IfcMappedItem mi = ri as IfcMappedItem;
                if (mi != null)
                {
                    if (mi.MappingSource.HasBrepOrShellGeometry())
                        return true;
                }
            }
            return false;
        }
        #region Methods
        /// <summary>
        /// Throws with the validator's message unless validation passes. Otherwise it converts
        /// using fresh lists and a new factory that are not shared with any other conversion.
        /// </summary>
        public static IfcRepresentationMap ConvertInstanceDefinition(DatabaseIfc db, Rhino.DocObjects.InstanceObject io, IfcRepresentationItem.GeometryToIfcOptions options)
        {
            string msg = "";
            if (FileValidator.Validator.Validate(ref msg) != FileValidator.VALIDATE.VALID)
                throw (new Exception(msg + " See: " + AppConstants.RhinoDocOptionsIFC_Tolerances + StringTable.DecodeString(96460)));
            GenerationFactory gf = new GenerationFactory(false);
            return convertInstanceDefinition(db, io, options, new List<int>(), new List<BaseClassIfc>(), gf);
        }
        /// <summary>
        /// Explodes the instance into its component objects and converts those. The attributes and
        /// transforms returned by Explode are not used here.
        /// </summary>
        public static IfcRepresentationMap convertInstanceDefinition(DatabaseIfc db, Rhino.DocObjects.InstanceObject io, IfcRepresentationItem.GeometryToIfcOptions options
            , List<int> genData, List<BaseClassIfc> generated, GenerationFactory factory)
        {
            Rhino.DocObjects.RhinoObject[] objs; Rhino.DocObjects.ObjectAttributes[] attributes; Rhino.Geometry.Transform[] transforms;
            io.Explode(true, out objs, out attributes, out transforms);

            return convertRhinoObjects(db, objs, io.InstanceDefinition.Name, options, io.Document, genData, generated, factory);
        }
        /// <summary>
        /// Performs the same validation as the overload above and passes null for the generated
        /// list.
        /// </summary>
        public static IfcRepresentationMap ConvertInstanceDefinition(DatabaseIfc db, Rhino.DocObjects.InstanceDefinition definition, IfcRepresentationItem.GeometryToIfcOptions options, Rhino.RhinoDoc doc)
        {
            string msg = "";
            if (FileValidator.Validator.Validate(ref msg) != FileValidator.VALIDATE.VALID)
                throw (new Exception(msg + " See: " + AppConstants.RhinoDocOptionsIFC_Tolerances + StringTable.DecodeString(96350)));
            return ConvertInstanceDefinitionCached(db, definition, options, doc, new List<int>(), null, new GenerationFactory(false));
        }
        /// <summary>
        /// Registers the result in the factory under the definition's id. Nothing is registered
        /// when no object converted.
        /// </summary>
        internal static IfcRepresentationMap ConvertInstanceDefinitionCached(DatabaseIfc db, Rhino.DocObjects.InstanceDefinition definition, IfcRepresentationItem.GeometryToIfcOptions options, Rhino.RhinoDoc doc
            , List<int> genData, List<BaseClassIfc> generated, GenerationFactory factory)
        {
            Rhino.DocObjects.RhinoObject[] robs = definition.GetObjects();
            IfcRepresentationMap irm = convertRhinoObjects(db, robs, definition.Name, options, doc, genData, generated, factory);
            if (irm != null)
                factory.RegisterMap(irm, definition.Id);
            return irm;
        }
        /// <summary>
        /// Each object gets its style assignment from the factory before conversion, outside the
        /// try, so a failing style lookup propagates. A failing geometry conversion only prints a
        /// message and skips that object, and the remaining objects are still converted.
        /// </summary>
        private static IfcRepresentationMap convertRhinoObjects(DatabaseIfc db, IEnumerable<Rhino.DocObjects.RhinoObject> objects, string definitionName, IfcRepresentationItem.GeometryToIfcOptions options, Rhino.RhinoDoc doc
            , List<int> genData, List<BaseClassIfc> generated, GenerationFactory factory)
        {
            List<IfcRepresentationItem> items = new List<IfcRepresentationItem>();
            foreach (Rhino.DocObjects.RhinoObject ro in objects)
            {
                IfcStyleAssignmentSelect isa = factory.GetStyleAssignment(db, ro, ro.Attributes, doc);
                try
                {
                    Rhino.Geometry.GeometryBase gb = ro.Geometry;
                    IfcRepresentationItem ri = IfcGeometricRepresentationItem.ConvertStyledGeometry(db, gb, options, isa, ro.Id, genData, generated, factory);
                    if (ri != null)
                        items.Add(ri);
                }
                catch (Exception e)
                {
                    ggBasic.printMessage("Failed to process object: " + definitionName + "\n" + e.Message);
                }
            }
            // Returns null when no object converted. Otherwise the map built from the items
            // records the definition name.
            if (items.Count > 0)
            {
                IfcRepresentationMap irm = CreateFromItems(items, genData);
                irm.mInstanceDefinitionName = definitionName;
                return irm;
            }
            return null;
        }
        /// <summary>
        /// Looks up each id in the active document. Instance objects become mapped items at the
        /// identity transform, and other objects are converted directly. One item gets a plain
        /// one-item map, several go through CreateFromItems, and an empty list returns null from
        /// there.
        /// </summary>
        internal static IfcRepresentationMap ConvertObjectIds(DatabaseIfc db, IfcRepresentationItem.GeometryToIfcOptions options, List<System.Guid> guids
            , List<int> genData, List<BaseClassIfc> generated, GenerationFactory factory)
        {
            List<IfcRepresentationItem> items = new List<IfcRepresentationItem>();
            foreach (System.Guid sel in guids)
            {
                Rhino.DocObjects.RhinoObject ro = Rhino.RhinoDoc.ActiveDoc.Objects.Find(sel);
                Rhino.DocObjects.InstanceObject ios = ro as Rhino.DocObjects.InstanceObject;
                if (ios != null)
                {
                    IfcMappedItem mi = IfcMappedItem.CreateFromInstance(db, ios, Rhino.Geometry.Transform.Identity, options, genData, generated, factory);
                    if (mi != null)
                        items.Add(mi);
                }
                else
                {
                    IfcRepresentationItem ri = IfcGeometricRepresentationItem.ConvertGeometryItem(db, ro.Geometry, options, ro.Id, genData, generated, factory);
                    if (ri != null)
                        items.Add(ri);
                }
            }
            if (items.Count == 1)
                return new IfcRepresentationMap(items[0], genData);
            return CreateFromItems(items, genData);
        }
        /// <summary>
        /// Returns null when there is no representation or no brep. Otherwise the brep is
        /// transformed in place by the origin's transform.
        /// </summary>
        internal Rhino.Geometry.Brep GetBrep(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            IfcShapeModel s = MappedRepresentation;
            if (s == null)
                return null;
            Rhino.Geometry.Brep g = s.Brep(null, options, cache);
            if (g == null)
                return null;
            Rhino.Geometry.Transform m = MappingOrigin.Transform();
            g.Transform(m);
            return g;
        }
        /// <summary>
        /// Unites the items' boxes in local coordinates and then transforms the result, using
        /// identity when there is no origin. Transforming a box encloses its eight corners, so
        /// under rotation the result can be larger than the box of the rotated items.
        /// </summary>
        internal Rhino.Geometry.BoundingBox ComputeBoundingBox(bool precise, double tol)
        {
            Rhino.Geometry.Transform m = Rhino.Geometry.Transform.Identity;
            IfcAxis2Placement ap = MappingOrigin;
            if (ap != null)
                m = ap.Transform();
            IfcShapeModel s = MappedRepresentation;
            Rhino.Geometry.BoundingBox bb = Rhino.Geometry.BoundingBox.Empty;
            foreach (IfcRepresentationItem it in s.Items)
                bb.Union(it.GetBoundingBox(precise, tol));
            bb.Transform(m);
            return bb;
        }
        /// <summary>
        /// Returns null when there is no geometry. The transform step is skipped when the origin
        /// gives the identity.
        /// </summary>
        internal List<Rhino.Geometry.GeometryBase> GetGeometries(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            IfcShapeModel s = MappedRepresentation;
            if (s == null)
                return null;
            int failures = 0;
            List<Rhino.Geometry.GeometryBase> retVal = s.GetRhinoGeometry(null, options, cache, ref failures);
            if (retVal == null || retVal.Count == 0)
                return null;
            Rhino.Geometry.Transform t = MappingOrigin.Transform();
            if (!t.IsIdentity)
                foreach (Rhino.Geometry.GeometryBase g in retVal)
                    g.Transform(t);
            return retVal;
        }
        /// <summary>
        /// With Rhino's multiplication, parent * origin applies the origin first and then the
        /// parent. For example, if the origin moves 5 along x and the parent rotates 90° about z, a
        /// local point at (0,0,0) ends at (0,5,0).
        /// </summary>
        internal List<Rhino.Geometry.Mesh> GetMeshes(Rhino.Geometry.Transform parent, Rhino.Geometry.MeshingParameters mp)
        {
            List<Rhino.Geometry.Mesh> retVal = MappedRepresentation.GetMesh(mp);
            if (retVal == null || retVal.Count == 0)
                return null;

            Rhino.Geometry.Transform transform = parent * MappingOrigin.Transform();
            foreach (Rhino.Geometry.Mesh m in retVal)
                m.Transform(transform);
            return retVal;
        }
        /// <summary>
        /// Combines the transforms the same way as GetMeshes, but the meshes come from the generate
        /// options and the cache.
        /// </summary>
        internal List<Rhino.Geometry.Mesh> GetTransformedMeshes(Rhino.Geometry.Transform parent, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            List<Rhino.Geometry.Mesh> retVal = MappedRepresentation.GetMesh(options, cache);
            if (retVal == null || retVal.Count == 0)
                return null;

            Rhino.Geometry.Transform transform = parent * MappingOrigin.Transform();
            foreach (Rhino.Geometry.Mesh m in retVal)
                m.Transform(transform);
            return retVal;
        }
        /// <summary>
        /// If the combined transform is the identity, returns the representation's own items
        /// without copying them. Otherwise mapped items are expanded recursively with the combined
        /// transform, and every other item is force-duplicated before its geometry is transformed,
        /// so the mapped originals stay unchanged.
        /// </summary>
        internal List<IfcRepresentationItem> GetTransformedItems(Rhino.Geometry.Transform parent)
        {
            Rhino.Geometry.Transform p = parent * mMappingOrigin.Transform();
            if(p.IsIdentity)
                return MappedRepresentation.Items.ToList();
            List<IfcRepresentationItem> items = new List<IfcRepresentationItem>();
            DuplicateOptions options = new DuplicateOptions(mDatabase.Tolerance);
            IfcRepresentationItem.PointTransformer m = new IfcRepresentationItem.PointTransformer(p);
            foreach (IfcRepresentationItem i in MappedRepresentation.Items)
            {
                IfcMappedItem imi = i as IfcMappedItem;
                if (imi != null)
                    items.AddRange(imi.GetRepresentationItems(p));
                else
                {
                    IfcRepresentationItem ri = Database.Factory.ForcedDuplicate(i, options, "") as IfcRepresentationItem;
                    ri.TransformGeometry(m);
                    items.Add(ri);
                }
            }
            return items;
        }
        #endregion
    }
}
