/*
 * Models the IFC link that places a set of products inside one spatial element and keeps both
 * sides of that link in step. Assigning RelatingStructure registers the relationship in the host's
 * mContainsElements. Once initialize has wired the handler, each product added to RelatedElements
 * gets its ContainedInStructure pointed here, after being detached from any earlier container. The
 * class reads and writes the link as STEP, JSON and XML, builds tree-view nodes, and bakes the
 * contained products into Rhino, either flat or in layers that follow the IFC class hierarchy
 * through the nested tree builder.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Render;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;

using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
    [Serializable]
    public class IfcRelContainedInSpatialStructure : IfcRelConnects
    {
        /// <summary>
        /// Backing field for the host; the property setter also updates the host's own list of
        /// containment relationships.
        /// </summary>
        private IfcSpatialElement mRelatingStructure;
        /// <summary>
        /// Created at declaration so it is never null; its CollectionChanged event is hooked in
        /// initialize, which is what keeps products' back-references in step.
        /// </summary>
        internal SET<IfcProduct> mRelatedElements = new SET<IfcProduct>();

        public SET<IfcProduct> RelatedElements { get { return mRelatedElements; } }
        public IfcSpatialElement RelatingStructure
        {
            get { return mRelatingStructure; }
            set
            {
                // Reassigning the same host returns early, so this relationship is not added to
                // that host's mContainsElements a second time. Only the new host is touched; a
                // previous host's list is left as it was.
                if (mRelatingStructure == value)
                    return;
                mRelatingStructure = value;
                if (value != null)
                    value.mContainsElements.Add(this);
            }
        }

        internal IfcRelContainedInSpatialStructure() : base() { }

        internal IfcRelContainedInSpatialStructure(DatabaseIfc db, IfcRelContainedInSpatialStructure e, DuplicateOptions options) : base(db, e, options)
        {
            // The host is copied with DuplicateDownstream on only when it appears in
            // options.ShallowExceptions; otherwise it is copied with DuplicateDownstream off.
            DuplicateOptions structureOptions = new DuplicateOptions(options) { DuplicateDownstream = options.ShallowExceptions.Contains(e.RelatingStructure) };
            RelatingStructure = db.Factory.Duplicate(e.RelatingStructure, structureOptions);
            // With downstream duplication off, the copy keeps a host but no related elements.
            if (!options.DuplicateDownstream)
                return;
            // Products are copied with DuplicateHost off, since their container is the
            // relationship being built here.
            DuplicateOptions doptions = new DuplicateOptions(options) { DuplicateHost = false };
            RelatedElements.AddRange(e.RelatedElements.Select(x => db.Factory.Duplicate<IfcProduct>(x, doptions)));
        }
        public IfcRelContainedInSpatialStructure(IfcSpatialElement host) : base(host.Database)
        {
            // Name and Description come from the host's kind, tested in this order. For an
            // IfcBuildingStorey host, Name is "BuildingStorey" and Description is
            // "BuildingStoreyContainedInSpace"; any other spatial kind leaves Name empty and
            // Description "ContainedInSpace".
            string extra = "";
            if (host as IfcBuilding != null)
                extra = "Building";
            else if (host is IfcBuildingStorey)
                extra = "BuildingStorey";
            else if (host is IfcExternalSpatialElement)
                extra = "ExternalSpatialElement";
            else if (host is IfcSite)
                extra = "Site";
            else if (host is IfcSpace)
                extra = "Space";
            Name = extra;
            Description = extra + "ContainedInSpace";
            RelatingStructure = host;
            // The GlobalId is a hash of the host's GlobalId, a fixed tag and the host's
            // ContainsElements count. Relationships created in turn on the same host therefore
            // hash different strings, provided the count grows between them.
            GlobalId = ParserIfc.HashGlobalID(host.GlobalId + "RelContainedInSpace" + host.ContainsElements.Count.ToString());
        }
        public IfcRelContainedInSpatialStructure(IfcProduct related, IfcSpatialElement host) : this(host)
        {
            // The add goes through the collection-changed handler, so once initialize has run the
            // product's ContainedInStructure points to this relationship.
            RelatedElements.Add(related);
        }
        public IfcRelContainedInSpatialStructure(IEnumerable<IfcProduct> related, IfcSpatialElement host) : this(host)
        {
            RelatedElements.AddRange(related);
        }

        /// <summary>
        /// The total is the sum of each product's ElementCount plus whatever the base class counts.
        /// </summary>
        internal override int CountElements()
        {
            int result = 0;
            foreach (IfcProduct product in RelatedElements)
                result += product.ElementCount();
            return result + base.CountElements();
        }
        public override ZenviNia.Forms.TreeNodeBaseIfc RequestRootNode(ZenviNia.Forms.TreeNodeBaseIfc node, bool expand, string prefix)
        {
            // The node is marked expandable whenever at least one product is contained, even if
            // the caller passed expand as false.
            return base.RequestRootNode(node, expand || mRelatedElements.Count > 0, prefix);
        }
        public override void RequestNodes(Eto.Forms.TreeGridView treeView, ZenviNia.Forms.TreeNodeBaseIfc node)
        {
            // Products are grouped by class name without its first three characters. For example,
            // "IfcWall" becomes the key "Wall".
            List<IGrouping<string, IfcProduct>> groups = RelatedElements.GroupBy(x => x.StepClassName.Substring(3)).ToList();
            // With one class present, no extra level is added. A lone product gets an unlabeled
            // node, and several products get one expanded group node. In both cases the node's
            // RelatedObject is the host rather than this relationship.
            if (groups.Count == 1)
            {
                if (groups[0].Count() == 1)
                {
                    AddProductNode(groups[0].First(), "", node).RelatedObject = RelatingStructure;
                    return;
                }
                ZenviNia.Forms.TreeNodeBaseIfc groupNode = AddProductsNode(groups[0].Select(x => x), groups[0].Key, node);
                groupNode.ExpandNode();
                groupNode.RelatedObject = RelatingStructure;
                return;
            }
            // With several classes, each class gets its own node, single or grouped, whose
            // RelatedObject is this relationship. An empty set adds no nodes.
            if (groups.Count > 1)
            {
                foreach (IGrouping<string, IfcProduct> group in groups)
                {
                    if (group.Count() == 1)
                        AddProductNode(group.First(), group.Key, node).RelatedObject = this;
                    else
                        AddProductsNode(group.Select(x => x), group.Key, node).RelatedObject = this;
                }
            }
        }

        protected override void initialize()
        {
            base.initialize();
            // The handler is hooked after base.initialize. Products added before this point do not
            // get their back-reference set.
            mRelatedElements.CollectionChanged += MRelatedElements_CollectionChanged;
        }
        private void MRelatedElements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // While the database reports that it is updating, back-reference upkeep is skipped,
            // and products added or removed then keep whatever ContainedInStructure they already
            // had.
            if (Database?.IsUpdating() ?? false)
                return;
            // New items are linked before old items are unlinked, which handles a replace event
            // that carries both lists.
            if (e.NewItems != null)
                foreach (IfcProduct p in e.NewItems)
                    add(p);
            if (e.OldItems != null)
                foreach (IfcProduct p in e.OldItems)
                    remove(p);
        }
        /// <summary>
        /// A product that already points here is left alone. Otherwise it is unlinked from its old
        /// container first, then pointed at this one.
        /// </summary>
        private void add(IfcProduct p)
        {
            if (p.ContainedInStructure != this)
            {
                // The old relationship's remove only clears the product's back-reference if it
                // still points to that relationship; the product is not taken out of that
                // relationship's RelatedElements.
                p.ContainedInStructure?.remove(p);
                p.ContainedInStructure = this;
            }
        }
        /// <summary>
        /// Only IfcElement, IfcGrid, IfcAnnotation and IfcPositioningElement are handled here; any
        /// other product's ContainedInStructure is left unchanged.
        /// </summary>
        private void remove(IfcProduct p)
        {
            if(p is IfcElement)
            {
                IfcElement element = p as IfcElement;
                // The back-reference is cleared only while it still names this relationship, so a
                // product already moved to another container keeps its new one.
                if (element.ContainedInStructure == this)
                    element.ContainedInStructure = null;
            }
            else if(p is IfcGrid)
            {
                IfcGrid grid = p as IfcGrid;
                if (grid.ContainedInStructure == this)
                    grid.ContainedInStructure = null;
            }
            else if(p is IfcAnnotation)
            {
                IfcAnnotation anno = p as IfcAnnotation;
                if (anno.ContainedInStructure == this)
                    anno.ContainedInStructure = null;
            }
            else if(p is IfcPositioningElement)
            {
                IfcPositioningElement elem = p as IfcPositioningElement;
                if (elem.ContainedInStructure == this)
                    elem.ContainedInStructure = null;
            }
        }

        internal override void parseJObject(JObject obj)
        {
            base.parseJObject(obj);
            // The related products are read from the JSON property whose name comes from
            // StringTable, and each one passes through the collection handler as it is added.
            RelatedElements.AddRange(GeometryStep.ParseJson<IfcProduct>(Database, obj[StringTable.DecodeString(88665)]));
        }
        protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
        {
            base.setJSON(obj, host, options);
            // Repository-style JSON leaves out the related elements. All other styles write them
            // under a name taken from StringTable.
            if (options.Style != SetJsonOptions.JsonStyle.Repository)
                GeometryStep.SetJson(obj, StringTable.DecodeString(89007), RelatedElements, this, options);
        }
        protected override string BuildStringSTEP(ReleaseVersion release)
        {
            // A relationship with no products writes an empty string, so no STEP record is
            // produced for it.
            if (mRelatedElements.Count <= 0)
                return "";
            // Product ids are written in ascending order, followed by the host's id. For products
            // #12 and #5 and host #40, the tail after the fixed fragment reads "5,#12),#40". The
            // list comes before the host, which is the order ParseStep reads them back in.
            return base.BuildStringSTEP(release) + StringTable.DecodeString(88967) + string.Join(",#", mRelatedElements.OrderBy(x => x.StepId).Select(x =>x.StepId.ToString())) + "),#" + mRelatingStructure.StepId.ToString();
        }
        internal override void ParseStep(string str, ref int pos, ReleaseVersion schema, int rev, ConcurrentDictionary<int, BaseClassIfc> d)
        {
            base.ParseStep(str, ref pos, schema, rev, d);
            // Each listed id is looked up in the parsed-entity map. A lookup that throws is logged
            // with this entity's StepId and class name, and the remaining ids are still read.
            foreach (int id in ParserSTEP.StripListLink(str, ref pos, rev))
            {
                try
                {
                    RelatedElements.Add(d[id] as IfcProduct);
                }
                catch (Exception ex)
                {
                    Database.ErrorLog("#" + StepId.ToString() + StringTable.DecodeString(89048) + StepClassName + StringTable.DecodeString(89048) + ex.Message);
                }
            }
            // The host follows the product list in the record. Assigning it through the property
            // also registers this relationship with the host.
            RelatingStructure = d[ParserSTEP.StripLink(str, ref pos, rev)] as IfcSpatialElement;
        }
        internal override void ReadXml(XmlElement n)
        {
            base.ReadXml(n);
            // Only the "RelatedElements" and "RelatingStructure" children are read; any other
            // child element is ignored here.
            foreach (XmlNode childNode in n.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case "RelatedElements":
                        foreach (XmlNode node2 in childNode.ChildNodes)
                        {
                            // The type pattern skips entries for which ReadXmlElement yields no
                            // product.
                            if (Database.ReadXmlElement<IfcProduct>(node2 as XmlElement) is IfcProduct p)
                                RelatedElements.Add(p);
                        }
                        break;
                    case "RelatingStructure":
                        RelatingStructure = Database.ReadXmlElement<IfcSpatialElement>(childNode as XmlElement);
                        break;
                }
            }
        }
        internal override void WriteXml(XmlElement node, BaseClassIfc host, Dictionary<string, XmlElement> guids)
        {
            base.WriteXml(node, host, guids);
            // This override writes only the RelatedElements container. Each product is serialized
            // with this relationship passed as its host and with the shared guids map.
            XmlElement n = node.OwnerDocument.CreateElement("RelatedElements", Database.mXmlNamespace);
            node.AppendChild(n);
            foreach (IfcProduct p in RelatedElements)
                n.AppendChild(p.toXmlElement(node.OwnerDocument, "", this, guids));
        }

        internal IfcStructuralAnalysisModel GetStructAnalysisModel()
        {
            // The type test also returns null when no host is set.
            if (RelatingStructure is IfcSpatialElement sp)
                return sp.FindStructAnalysisModel(false);
            return null;
        }

        internal IfcStructuralAnalysisModel GetOrCreateStructAnalysisModel()
        {
            // Reads the backing field directly, and returns null without creating anything when
            // there is no host.
            if (mRelatingStructure is IfcSpatialElement sp)
                return sp.CreateOrFindStructAnalysisModel();
            return null;
        }

        internal List<Guid> CreateRhinoObjects(IfcObjectDefinition.RhinoFactory factory, Layer parentLayer, IfcProduct.TransformAndScale color, IfcProduct element, IfcObjectDefinition.RhinoGenerateOptions options, ref int count)
        {
            // The progress label uses the element's Name, falling back to its StepClassName when
            // the name is empty.
            string txt = element.Name;
            if (string.IsNullOrEmpty(txt))
                txt = element.StepClassName;
            SET<IfcProduct> set = RelatedElements;
            int num = set.Count;
            int progress = -1;
            int modulus = 0;
            // A progress meter is used only for more than 50 products, and only if
            // ShowProgressMeter returns 1; otherwise baking runs without updates.
            bool bStatus = set.Count > 50;
            if (bStatus)
            {
                int result = -1;
                // When the factory has a document, the meter is tied to that document's runtime
                // serial number; otherwise the overload without a document is used.
                if (factory.mDoc != null)
                    result = Rhino.UI.StatusBar.ShowProgressMeter(factory.mDoc.RuntimeSerialNumber, 0, num, "Generating " + txt, true, false);
                else
                    result = Rhino.UI.StatusBar.ShowProgressMeter(0, num, "Generating " + txt, true, false);
                bStatus = result == 1;
                Rhino.RhinoApp.Wait();
            }
            List<Guid> ids = new List<Guid>();
            // Any layer mode other than HierarchyIfc bakes every product flat onto parentLayer.
            if(options.LayerMode != IfcObjectDefinition.RhinoGenerateOptions.LayerGeneration.HierarchyIfc)
            {
                if (bStatus)
                {
                    foreach (IfcProduct p in RelatedElements)
                    {
                        ids.AddRange(p.BakeGeometry(factory, parentLayer, color, options, ref count));
                        progress++;
                        modulus++;
                        // The meter is refreshed once every 26 products, since modulus resets only
                        // after exceeding 25. Starting from progress -1, the first refresh reports
                        // 25 after the 26th product.
                        if (modulus > 25)
                        {
                            modulus = 0;
                            Rhino.UI.StatusBar.UpdateProgressMeter(progress, true);
                            RhinoApp.Wait();
                        }
                    }
                }
                else
                {
                    foreach (IfcProduct p in RelatedElements)
                    {
                        ids.AddRange(p.BakeGeometry(factory, parentLayer, color, options, ref count));
                    }
                }
            }
            else
            {
                // In HierarchyIfc mode, products are arranged by class hierarchy and baked into
                // nested layers.
                ContainerTreeBuilder data = new ContainerTreeBuilder(RelatedElements);
                // A progress value of 0 switches on counting inside the tree nodes; left at -1,
                // the nodes skip all meter updates.
                if (bStatus)
                    progress = 0;
                ids.AddRange(data.Root.AddRhinoObjects(factory, parentLayer, color, options, ref modulus, ref progress, ref count));
            }
            // The meter is hidden only when it was shown, and Wait lets the status bar repaint.
            if (bStatus)
            {
                Rhino.UI.StatusBar.HideProgressMeter();
                RhinoApp.Wait();
            }
            return ids;
        }

        /// <summary>
        /// Builds a tree keyed by class names, from general to specific, under a root named
        /// "IfcProduct", and bakes it with one Rhino layer per branch.
        /// </summary>
        internal class ContainerTreeBuilder
        {
            internal ContainerTreeNode Root = new ContainerTreeNode("IfcProduct");
            internal ContainerTreeBuilder(IEnumerable<IfcProduct> rel)
            {
                // The root records the total product count; deeper nodes keep the default of 0.
                Root.ProductCount = rel.Count();
                Type typProduct = typeof(IfcProduct), typGrid = typeof(IfcGrid);
                foreach (IfcProduct product in rel)
                {
                    List<string> names = new List<string>();
                    // The walk runs from the product's runtime type up to, but not including,
                    // IfcProduct, dropping each class name's first three characters. It stops
                    // after IfcGrid, so any grid subclass ends in a "Grid" branch.
                    for (Type class1 = product.GetType(); class1 != typProduct; class1 = class1.BaseType)
                    {
                        names.Add(class1.Name.Substring(3));
                        if (class1 == typGrid)
                            break;
                    }
                    // The path list runs from specific to general, so insertion starts at the last
                    // index, the most general class. For a class A derived from B, derived from
                    // IfcProduct, the names are [A, B] and the product is filed under root → B →
                    // A.
                    Root.AddByPath(product, names, names.Count - 1);
                }
            }
            internal class ContainerTreeNode
            {
                internal int ProductCount = 0;
                internal string Name = "";
                internal Dictionary<string, ContainerTreeNode> Children = new Dictionary<string, ContainerTreeNode>();
                internal List<IfcProduct> Products = new List<IfcProduct>();
                internal ContainerTreeNode(string txt)
                {
                    Name = txt;
                }
                /// <summary>
                /// Descends one class name per level, creating missing child nodes, and stores the
                /// product at the node for depth 0.
                /// </summary>
                internal void AddByPath(IfcProduct b, List<string> a, int depth)
                {
                    string txt = a[depth];
                    ContainerTreeNode node = null;
                    if (!Children.TryGetValue(txt, out node))
                    {
                        Children[txt] = node = new ContainerTreeNode(txt);
                    }
                    if (depth > 0)
                    {
                        // When the most specific name ends with "Type", the product is stored one
                        // level up, at its parent class's node, instead of in a node of its own.
                        if (depth == 1 && a[0].EndsWith("Type"))
                        {
                            node.Products.Add(b);
                        }
                        else
                            node.AddByPath(b, a, depth - 1);
                    }
                    else
                    {
                        node.Products.Add(b);
                    }
                }
                /// <summary>
                /// Bakes this node's products, then recurses into the children. modulus, progress
                /// and count are passed by reference, so the meter count carries across the whole
                /// tree.
                /// </summary>
                internal List<Guid> AddRhinoObjects(IfcObjectDefinition.RhinoFactory factory, Layer parentLayer, IfcProduct.TransformAndScale color, IfcObjectDefinition.RhinoGenerateOptions options, ref int modulus, ref int progress, ref int count)
                {
                    List<Guid> ids = new List<Guid>();
                    foreach (IfcProduct p in Products)
                    {
                        ids.AddRange(p.BakeGeometry(factory, parentLayer, color, options, ref count));
                        // A progress of -1 means no meter is active; only the counters are
                        // skipped, and baking still happens.
                        if (progress > -1)
                        {
                            progress++;
                            modulus++;
                            if (modulus > 25)
                            {
                                modulus = 0;
                                Rhino.UI.StatusBar.UpdateProgressMeter(progress, true);
                                RhinoApp.Wait();
                            }
                        }
                    }
                    Layer subLayer = parentLayer;
                    // A single child gets its own layer only if it directly holds products. A
                    // chain of nodes with one child each and no products of their own stays on the
                    // same layer.
                    if (Children.Count == 1)
                    {
                        ContainerTreeNode node = Children.First().Value;
                        IfcProduct.TransformAndScale om0 = color;
                        if (node.Products.Count > 0)
                        {
                            subLayer = SolviFen.GGRhino.CreateLayer(factory.mDoc, node.Name, parentLayer, parentLayer.Color);
                            // The attributes are copied before the layer index is changed, so the
                            // caller's color object keeps its own layer.
                            om0 = new IfcProduct.TransformAndScale(color);
                            om0.mAttributes.LayerIndex = subLayer.LayerIndex;
                        }
                        ids.AddRange(node.AddRhinoObjects(factory, subLayer, om0, options, ref modulus, ref progress, ref count));
                    }
                    else
                    {
                        // With several children, each gets a sublayer named after its class,
                        // created under parentLayer with the parent's color.
                        foreach (ContainerTreeNode node in Children.Values)
                        {
                            subLayer = SolviFen.GGRhino.CreateLayer(factory.mDoc, node.Name, parentLayer, parentLayer.Color);
                            ids.AddRange(node.AddRhinoObjects(factory, subLayer, color, options, ref modulus, ref progress, ref count));
                        }
                    }
                    return ids;
                }
            }
        }

        /// <summary>
        /// Sorts contained products into per-kind lists by the first type test they match, so a
        /// class derived from several tested kinds lands only in the earliest list.
        /// </summary>
        internal class ProductCategorizer
        {
            internal List<IfcBeam> Beams = new List<IfcBeam>();
            internal List<IfcProduct> Columns = new List<IfcProduct>();
            internal List<IfcProduct> Coverings = new List<IfcProduct>();
            internal List<IfcProduct> CurtainWalls = new List<IfcProduct>();
            internal List<IfcProduct> Doors = new List<IfcProduct>();
            internal List<IfcProduct> Footings = new List<IfcProduct>();
            internal List<IfcMember> Members = new List<IfcMember>();
            internal List<IfcProduct> Piles = new List<IfcProduct>();
            internal List<IfcProduct> Plates = new List<IfcProduct>();
            internal List<IfcProduct> Railings = new List<IfcProduct>();
            internal List<IfcProduct> Ramps = new List<IfcProduct>();
            internal List<IfcProduct> RampFlights = new List<IfcProduct>();
            internal List<IfcProduct> Roofs = new List<IfcProduct>();
            internal List<IfcProduct> Slabs = new List<IfcProduct>();
            internal List<IfcProduct> Stairs = new List<IfcProduct>();
            internal List<IfcProduct> StairFlights = new List<IfcProduct>();
            internal List<IfcProduct> Walls = new List<IfcProduct>();
            internal List<IfcProduct> Windows = new List<IfcProduct>();
            internal List<IfcProduct> DistributionElements = new List<IfcProduct>();
            internal List<IfcProduct> ElectricalElements = new List<IfcProduct>();
            internal List<IfcProduct> EquipmentElements = new List<IfcProduct>();
            internal List<IfcProduct> FeatureElements = new List<IfcProduct>();
            internal List<IfcProduct> FurnishingElements = new List<IfcProduct>();
            internal List<IfcElementAssembly> ElementAssemblies = new List<IfcElementAssembly>();
            internal List<IfcProduct> OtherProducts = new List<IfcProduct>();

            internal ProductCategorizer(IfcRelContainedInSpatialStructure rel)
            {
                foreach (IfcProduct element in rel.RelatedElements)
                {
                    // Null entries in RelatedElements are skipped.
                    if (element is null)
                        continue;
                    // Built elements are tested against the structural and architectural kinds.
                    // Anything not matched there goes to OtherProducts.
                    if (element is IfcBuiltElement)
                    {
                        if (element is IfcBeam)
                            Beams.Add(element as IfcBeam);
                        else if (element is IfcColumn)
                            Columns.Add(element);
                        else if (element is IfcCovering)
                            Coverings.Add(element);
                        else if (element is IfcCurtainWall)
                            CurtainWalls.Add(element);
                        else if (element is IfcDoor)
                            Doors.Add(element);
                        else if (element is IfcFooting)
                            Footings.Add(element);
                        else if (element is IfcMember)
                            Members.Add(element as IfcMember);
                        else if (element is IfcPile)
                            Piles.Add(element);
                        else if (element is IfcPlate)
                            Plates.Add(element);
                        else if (element is IfcRailing)
                            Railings.Add(element);
                        else if (element is IfcRampFlight)
                            RampFlights.Add(element);
                        else if (element is IfcRoof)
                            Roofs.Add(element);
                        else if (element is IfcSlab)
                            Slabs.Add(element);
                        else if (element is IfcStair)
                            Stairs.Add(element);
                        else if (element is IfcStairFlight)
                            StairFlights.Add(element);
                        else if (element is IfcWall)
                            Walls.Add(element);
                        else if (element is IfcWindow)
                            Windows.Add(element);
                        else
                            OtherProducts.Add(element);
                    }
                    else
                    {
                        // Products that are not built elements are tested against the service,
                        // feature, furnishing and assembly kinds, with the remainder going to
                        // OtherProducts.
                        if (element is IfcDistributionElement)
                            DistributionElements.Add(element);
                        else if(element is IfcElectricalElement)
                            ElectricalElements.Add(element);
                        else if(element is IfcEquipmentElement)
                            EquipmentElements.Add(element);
                        else if(element is IfcFeatureElement)
                            FeatureElements.Add(element);
                        else if(element is IfcFurnishingElement)
                            FurnishingElements.Add(element);
                        else if(element is IfcElementAssembly)
                            ElementAssemblies.Add(element as IfcElementAssembly);
                        else
                            OtherProducts.Add(element);
                    }
                }
            }
        }
    }
}
