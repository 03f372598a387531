/*
 * Holds the behaviour shared by spatial elements in an IFC model: the relationship sets that link
 * an element to contained products, servicing systems, referenced elements and interferences, and
 * the operations that walk those sets. Tree-view methods build child nodes for each set and expand
 * and select the node of a product found by GlobalId. Merge, comparison and UpdateChildren match
 * contained products by GlobalId and tag changes with owner histories. The duplication constructor
 * copies contained products, systems and references into a target database. Serialization keeps
 * LongName and the relationships across STEP, JSON and XML. SpatialHostCandidate and the
 * detect/assign methods test products against the solid Breps of spatial elements to pick hosts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Xml;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Eto.Forms;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using ZenviNia.Forms;
using ZenviNia.Geometry;
using ZenviNia.Ifc;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
    [Serializable]
    public abstract partial class IfcSpatialElement : IfcProduct, IfcInterferenceSelect
    {
        #region Fields
        /// <summary>
        /// Starts as empty rather than null. BuildStringSTEP writes an empty or null value as the
        /// STEP unset marker "$", and setJSON leaves it out.
        /// </summary>
        private string mLongName = "";
        /// <summary>
        /// Containment relationships in which this element is the relating structure. The handler
        /// attached in initialize sets RelatingStructure on any relationship added here.
        /// </summary>
        internal SET<IfcRelContainedInSpatialStructure> mContainsElements = new SET<IfcRelContainedInSpatialStructure>();
        internal SET<IfcRelServicesBuildings> mServicedBySystems = new SET<IfcRelServicesBuildings>();
        internal SET<IfcRelReferencedInSpatialStructure> mReferencesElements = new SET<IfcRelReferencedInSpatialStructure>();
        /// <summary>
        /// Interference relationships in both directions. In this class they are used only to build
        /// tree nodes.
        /// </summary>
        internal SET<IfcRelInterferesElements> mIsInterferedByElements = new SET<IfcRelInterferesElements>();
        internal SET<IfcRelInterferesElements> mInterferesElements = new SET<IfcRelInterferesElements>();
        /// <summary>
        /// Cache for FindOrCreateBuilding so that repeated requests for the same name skip the
        /// Extract walk. RemoveBuilding clears it so a removed building is never handed back.
        /// </summary>
        private IfcBuilding mLastBuilding = null;
        #endregion
        #region Properties
        public string LongName { get { return mLongName; } set { mLongName = value; } }
        public SET<IfcRelContainedInSpatialStructure> ContainsElements { get { return mContainsElements; } }
        public SET<IfcRelServicesBuildings> ServicedBySystems { get { return mServicedBySystems; } }
        public SET<IfcRelReferencedInSpatialStructure> ReferencesElements { get { return mReferencesElements; } }
        public SET<IfcRelInterferesElements> IsInterferedByElements { get { return mIsInterferedByElements; } }
        public SET<IfcRelInterferesElements> InterferesElements { get { return mInterferesElements; } }
        #endregion
        /// <summary>
        /// Each concrete spatial type creates its own copy placed under the given host.
        /// DuplicateInto relies on this once the host has been duplicated.
        /// </summary>
        internal abstract IfcSpatialElement MapToCopy(IfcSpatialElement host);

        /// <summary>
        /// Sums the totals of every containment and servicing relationship, then adds the base
        /// count. Reference and interference relationships are not counted here.
        /// </summary>
        internal override int CountContainedItems()
        {
            int count = 0;
            foreach (IfcRelContainedInSpatialStructure rel in mContainsElements)
                count += rel.CountTotal();
            foreach (IfcRelServicesBuildings rel in mServicedBySystems)
                count += rel.CountTotal();
            return count + base.CountContainedItems();
        }

        /// <summary>
        /// Passes expand as true whenever there is at least one containment or servicing
        /// relationship, even if the caller passed false.
        /// </summary>
        public override TreeNodeBaseIfc RequestRootNode(TreeNodeBaseIfc node, bool expand, string prefix)
        { return base.RequestRootNode(node, expand || (ContainsElements.Count > 0 || ServicedBySystems.Count > 0), prefix); }

        /// <summary>
        /// Adds one labelled child group for each relationship kind under the base nodes. Contained
        /// and referenced elements are flattened across all their relationships, and servicing
        /// relationships show their systems. The labels come from the string table.
        /// </summary>
        public override void RequestNodes(TreeGridView treeView, TreeNodeBaseIfc node)
        {
            base.RequestNodes(treeView, node);
            {
                TreeNodeBaseIfc nodeProducts = expand(from x in ContainsElements from y in x.RelatedElements select y, StringTable.DecodeString(76183), node);
                // Every containment relationship records the shared products node.
                // SelectTreeNodeByGuid expands that node to reach a product when the product has
                // no node yet.
                if (nodeProducts != null)
                    foreach (IfcRelContainedInSpatialStructure rel in ContainsElements)
                        rel.mTreeNode = nodeProducts;
            }
            expand(from x in ServicedBySystems select x.RelatingSystem, StringTable.DecodeString(121319), node);
            expand(from x in ReferencesElements from y in x.RelatedElements select y, StringTable.DecodeString(121311), node);
            expand(IsInterferedByElements, StringTable.DecodeString(121138), node);
            expand(InterferesElements, StringTable.DecodeString(121093), node);
        }

        /// <summary>
        /// Searches in stages and stops at the first success. First the base class is tried, then
        /// contained products whose own GlobalId matches. Next come contained products whose
        /// subtree holds the guid, found through FindProduct, and last the servicing systems.
        /// Expanding a node can create child nodes, which is why a product's mTreeNode is tested
        /// again after each expansion.
        /// </summary>
        internal override bool SelectTreeNodeByGuid(TreeViewStrategyIfc strategy, string guid)
        {
            if (base.SelectTreeNodeByGuid(strategy, guid))
                return true;
            if (mTreeNode != null)
                mTreeNode.ExpandNode();
            foreach (IfcRelContainedInSpatialStructure rel in mContainsElements)
            {
                foreach (IfcProduct product in rel.RelatedElements)
                {
                    if (string.Compare(product.GlobalId, guid) == 0)
                    {
                        if (product.mTreeNode == null && rel.mTreeNode != null)
                        {
                            rel.mTreeNode.ExpandNode();
                            if (product.mTreeNode == null)
                            {
                                foreach (TreeNodeBaseIfc typeNode in rel.mTreeNode.Children.OfType<TreeNodeBaseIfc>())
                                {
                                    // Type grouping nodes are matched by text beginning with the
                                    // STEP class name minus its first three characters. For
                                    // example, "IfcWall" gives "Wall", so the first child whose
                                    // text starts with "Wall" is expanded.
                                    if (typeNode.Text.StartsWith(product.StepClassName.Substring(3)))
                                    {
                                        typeNode.ExpandNode();
                                        break;
                                    }
                                }
                            }
                        }
                        // If expanding still produced no node for the matched product, the search
                        // ends with false. Later stages are not tried.
                        if (product.mTreeNode == null)
                            return false;
                        product.mTreeNode.ExpandNode();
                        strategy.SelectedNode = product.mTreeNode;
                        return true;
                    }
                }
            }
            // Second stage: the guid belongs to something nested inside a contained product, not
            // to the product itself.
            foreach (IfcRelContainedInSpatialStructure rel in mContainsElements)
            {
                foreach (IfcProduct product in rel.RelatedElements)
                {
                    if (product.FindProduct(guid) == null)
                        continue;
                    // parentNode moves down from this element's node to the containment node, and
                    // possibly to a matching grandchild. The final scan below then starts at the
                    // deepest node reached.
                    TreeNodeBaseIfc parentNode = mTreeNode;
                    if (parentNode != null)
                        parentNode.ExpandNode();
                    if (rel.mTreeNode != null)
                    {
                        parentNode = rel.mTreeNode;
                        parentNode.ExpandNode();
                    }
                    if (product.mTreeNode == null && parentNode != null)
                    {
                        foreach (TreeNodeBaseIfc childNode in parentNode.Children.OfType<TreeNodeBaseIfc>())
                        {
                            bool found = false;
                            // Group nodes list their members directly. Other child nodes are
                            // scanned one level down for the node of this product, matched by
                            // StepId.
                            TreeGroup group = childNode.DataItem as TreeGroup;
                            // Group nodes are searched through their members. An exact GlobalId
                            // match selects the member's node directly. A member that merely
                            // contains the guid gets the search by recursion.
                            if (group != null)
                            {
                                foreach (IfcObjectDefinition member in group.Members.OfType<IfcObjectDefinition>())
                                {
                                    if (string.Compare(member.GlobalId, guid, false) == 0)
                                    {
                                        childNode.ExpandNode();
                                        strategy.SelectedNode = member.mTreeNode;
                                        return true;
                                    }
                                    if (member.FindProduct(guid) != null)
                                    {
                                        childNode.ExpandNode();
                                        return member.SelectTreeNodeByGuid(strategy, guid);
                                    }
                                }
                            }
                            else
                            {
                                foreach (TreeNodeBaseIfc grandChild in childNode.Children.OfType<TreeNodeBaseIfc>())
                                {
                                    // Other nodes are searched one level down for the product's
                                    // node, matched by StepId. That grandchild becomes the
                                    // starting point of the final scan, and the loop over child
                                    // nodes stops.
                                    if (grandChild.DataItem.StepId == product.StepId)
                                    {
                                        childNode.ExpandNode();
                                        grandChild.ExpandNode();
                                        parentNode = grandChild;
                                        found = true;
                                    }
                                }
                            }
                            if (found)
                                break;
                        }
                    }
                    else
                    {
                        // Reached when the product already has a node. A direct GlobalId match
                        // selects it; otherwise the search recurses from the product's own node.
                        if (string.Compare(product.GlobalId, guid, false) == 0)
                        {
                            strategy.SelectedNode = product.mTreeNode;
                            return true;
                        }
                        if (product.mTreeNode != null)
                        {
                            product.mTreeNode.ExpandNode();
                            return product.SelectTreeNodeByGuid(strategy, guid);
                        }
                    }
                    // Looks at most two levels below parentNode for a product whose subtree holds
                    // the guid. The first match is expanded and the search recurses into it.
                    foreach (object item in parentNode.Children)
                    {
                        TreeNodeBaseIfc childNode = item as TreeNodeBaseIfc;
                        if (childNode == null)
                            continue;
                        IfcProduct childProduct = childNode.DataItem as IfcProduct;
                        if (childProduct != null && childProduct.FindProduct(guid) != null)
                        {
                            childNode.ExpandNode();
                            return childProduct.SelectTreeNodeByGuid(strategy, guid);
                        }
                        foreach (object subItem in childNode.Children)
                        {
                            TreeNodeBaseIfc subNode = subItem as TreeNodeBaseIfc;
                            if (subNode == null)
                                continue;
                            IfcProduct subProduct = subNode.DataItem as IfcProduct;
                            if (subProduct != null && subProduct.FindProduct(guid) != null)
                            {
                                childNode.ExpandNode();
                                subNode.ExpandNode();
                                return subProduct.SelectTreeNodeByGuid(strategy, guid);
                            }
                        }
                    }
                }
            }
            // Third stage: servicing systems. The result is true as soon as a system holds the
            // guid, even when the system has no node to recurse into.
            foreach (IfcRelServicesBuildings rel in mServicedBySystems)
            {
                IfcSystem system = rel.RelatingSystem;
                if (system.FindProduct(guid) != null)
                {
                    if (rel.mTreeNode != null)
                        rel.mTreeNode.ExpandNode();
                    if (system.mTreeNode != null)
                    {
                        system.mTreeNode.ExpandNode();
                        system.SelectTreeNodeByGuid(strategy, guid);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Merges a spatial element of the same kind into this one by matching contained products
        /// on GlobalId. A matched but changed product gets a MODIFIED owner history and is merged.
        /// An unmatched product is looked up across the whole project: if found, it is moved here
        /// and merged; if not, it is duplicated with an ADDED history.
        /// </summary>
        internal override void MergeFrom(BaseClassIfc obj, IfcRoot.MergeSettings options, IfcRoot.MergeAction op)
        {
            IfcSpatialElement source = obj as IfcSpatialElement;
            if (source != null)
            {
                string longName = LongName;
                LongName = longName;
                // Maps each source containment relationship that is not yet mapped to this
                // element's first containment relationship. Later duplicate-mapping lookups then
                // resolve to the existing relationship instead of a new one.
                if (mContainsElements.Count > 0)
                {
                    int oh = ContainsElements.First().StepId;
                    foreach (IfcRelContainedInSpatialStructure rel in source.mContainsElements)
                        if (mDatabase.Factory.mDuplicateMapping.FindMapped(rel) <= 0)
                            mDatabase.Factory.mDuplicateMapping.AddMapping(rel, oh);
                }
                List<IfcProduct> oldElements = (from x in ContainsElements from y in x.RelatedElements select y).ToList();
                Dictionary<string, IfcProduct> oldMapping = new Dictionary<string, IfcProduct>();
                Dictionary<string, IfcProduct> newMapping = new Dictionary<string, IfcProduct>();
                // Dictionary.Add throws if two contained products share a GlobalId. The same holds
                // for the source products below.
                foreach (IfcProduct old in oldElements)
                    oldMapping.Add(old.GlobalId, old);
                List<IfcProduct> newElements = (from x in source.ContainsElements from y in x.RelatedElements select y).ToList();
                IfcProduct oProduct = null;
                double tol = mDatabase.Tolerance;
                foreach (IfcProduct nProduct in newElements)
                {
                    newMapping.Add(nProduct.GlobalId, nProduct);
                    if (oldMapping.TryGetValue(nProduct.GlobalId, out oProduct))
                    {
                        if (!oProduct.IsEquivalentTo(nProduct, tol))
                        {
                            oProduct.OwnerHistory = mDatabase.Factory.OwnerHistory(IfcChangeActionEnum.MODIFIED, oProduct, nProduct);
                            oProduct.MergeFrom(nProduct, options, op);
                        }                        
                    }
                    else
                    {
                        // The product may sit in another spatial element of the project. It is
                        // then moved here with AddElement and always marked MODIFIED, and its
                        // contents are merged only when it differs.
                        oProduct = mDatabase.Project.FindProduct(nProduct.GlobalId);
                        if (oProduct == null)
                        {
                            // DuplicateDownstream is set so that anything the new product holds is
                            // copied along with it.
                            DuplicateOptions duplicateOptions = new DuplicateOptions(mDatabase.Tolerance);
                            duplicateOptions.OwnerHistory = mDatabase.Factory.OwnerHistory(IfcChangeActionEnum.ADDED, nProduct, null);                            
                            duplicateOptions.DuplicateDownstream = true;                            
                            mDatabase.Factory.Duplicate(nProduct, duplicateOptions);
                        }
                            
                        else
                        {
                            AddElement(oProduct);
                            oProduct.OwnerHistory = mDatabase.Factory.OwnerHistory(IfcChangeActionEnum.MODIFIED, oProduct, nProduct);
                            if (!oProduct.IsEquivalentTo(nProduct, tol))
                                oProduct.MergeFrom(nProduct, options, op);
                        }
                    }
                }
                // Own contents are merged first; the base class then merges the remaining
                // inherited data.
                base.MergeFrom(obj, options, op);
            }
        }
        
        protected IfcSpatialElement() { }
        protected IfcSpatialElement(DatabaseIfc db) : base(db) 
        {  }
        /// <summary>
        /// Duplication constructor. LongName is always copied. Contained products, servicing
        /// systems and referenced systems are copied only when DuplicateDownstream is set.
        /// </summary>
        protected IfcSpatialElement(DatabaseIfc db, IfcSpatialElement e, DuplicateOptions options) : base(db, e, options)
        {
            mLongName = e.mLongName;
            if (!options.DuplicateDownstream)
                return;
            DuplicateOptions o = new DuplicateOptions(options);
            // DuplicateHost is switched off for the copied products and systems because this new
            // element becomes their host below.
            o.DuplicateHost = false;
            foreach (IfcRelContainedInSpatialStructure rel in e.ContainsElements)
            {
                foreach (IfcProduct product in rel.RelatedElements)
                {
                    IfcProduct temp = db.Factory.Duplicate(product, o);
                    if(temp != null)
                    {
                        // The first copied product creates a containment relationship, and every
                        // later one joins it. All copies end up in one relationship however many
                        // the source had. A null result from Duplicate is skipped.
                        if (mContainsElements.Count == 0)
                            new IfcRelContainedInSpatialStructure(temp, this);
                        else
                            mContainsElements.First().RelatedElements.Add(temp);
                    }
                    
                }
            }
            DuplicateOptions options2 = new DuplicateOptions(options); options2.DuplicateHost = false;
            foreach (IfcSystem s in e.ServicedBySystems.Select(x => x.RelatingSystem))
            {
                IfcSystem sys = db.Factory.Duplicate(s, options2);
                // The copied system is linked to this element through its ServicesBuildings
                // relationship. One is created when absent, and this element is not added twice.
                if (sys.ServicesBuildings == null)
                    new IfcRelServicesBuildings(sys, this);
                else if (!sys.ServicesBuildings.RelatedBuildings.Contains(this))
                    sys.ServicesBuildings.AddRelated(this);
            }
            // Only referenced systems are copied; other kinds of referenced objects are skipped. A
            // copy already referenced by some structure is left out, and the new relationship
            // keeps the source relationship's GlobalId and Name.
            foreach (IfcRelReferencedInSpatialStructure rel in e.ReferencesElements)
            {
                List<IfcSystem> copied = new List<IfcSystem>();
                foreach (IfcSpatialReferenceSelect relatedObject in rel.RelatedElements)
                {
                    IfcSystem related = relatedObject as IfcSystem;
                    if (related != null)
                    {
                        IfcSystem temp = db.Factory.Duplicate(related, options2);
                        if (temp.ReferencedInStructures.Count == 0)
                            copied.Add(temp);
                    }
                }
                if(copied.Count > 0)
                {
                    IfcRelReferencedInSpatialStructure temp = new IfcRelReferencedInSpatialStructure(copied, this);
                    temp.GlobalId = rel.GlobalId; temp.Name = rel.Name;
                }
            }
        }
        /// <summary>
        /// Places the new element at the origin of a local placement relative to the host's
        /// placement. It is then aggregated under the host.
        /// </summary>
        protected IfcSpatialElement(IfcSpatialElement host, string name) : this(new IfcLocalPlacement(host.ObjectPlacement, new IfcAxis2Placement3D(new IfcCartesianPoint(host.mDatabase, 0, 0, 0)))) 
        {
            Name = name;
            host.AddAggregated(this);
        }
        protected IfcSpatialElement(IfcObjectPlacement placement) : base(placement) { }
        protected IfcSpatialElement(IfcProject host, string name, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host.Database)
        {
            host.AddAggregated(this);
            decomposeInit(null, name, placement, representation);
        }
        /// <summary>
        /// Spatial zones are referenced by the host rather than contained, and their default
        /// placement is not made relative to the host. Other spatial elements are contained and
        /// placed relative to the host.
        /// </summary>
        protected IfcSpatialElement(IfcSpatialElement host, string name, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host.Database)
        {
            if (this is IfcSpatialZone)
            {
                host.ReferenceElement(this);
                decomposeInit(null, name, placement, representation);
                return;
            }
            host.AddElement(this);
            decomposeInit(host, name, placement, representation);
        }
        /// <summary>
        /// With no placement given, an XY-plane placement is used. It is relative to the host's
        /// placement when the host has one, otherwise absolute.
        /// </summary>
        private void decomposeInit(IfcProduct host, string name, IfcObjectPlacement placement, IfcProductDefinitionShape representation)
        {
            Name = name;
            if(placement != null)
                ObjectPlacement = placement;
            else
            {
                IfcAxis2Placement3D place = mDatabase.Factory.XYPlanePlacement;
                if (host != null && host.ObjectPlacement != null)
                    ObjectPlacement = new IfcLocalPlacement(host.ObjectPlacement, place);
                else
                    ObjectPlacement = new IfcLocalPlacement(place);
            }
            Representation = representation;
        }

        /// <summary>
        /// The containment handler is attached after base initialization so it sees every later
        /// change to the set.
        /// </summary>
        protected override void initialize()
        {
            base.initialize();
            mContainsElements.CollectionChanged += contains_CollectionChanged;
        }
        /// <summary>
        /// Keeps each relationship's RelatingStructure in step with membership of the set. Added
        /// relationships point to this element and removed ones are set to null. Nothing happens
        /// while a duplication runs in the database.
        /// </summary>
        private void contains_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (mDatabase != null && mDatabase.DuplicateInProgress())
                return;
            if(e.NewItems != null)
                foreach (IfcRelContainedInSpatialStructure ele in e.NewItems)
                    if (ele != null && ele.RelatingStructure != this)
                        ele.RelatingStructure = this;
            if (e.OldItems != null)
                foreach (IfcRelContainedInSpatialStructure ele in e.OldItems)
                    ele.RelatingStructure = null;
        }
        /// <summary>
        /// The grid joins the first containment relationship, which is created when there is none.
        /// The result is false when the grid is already there, so it is never listed twice.
        /// </summary>
        internal bool AddGridReference(IfcGrid g)
        {
            if (mContainsElements.Count == 0)
                new IfcRelContainedInSpatialStructure(this);
            if (mContainsElements.First().RelatedElements.Contains(g))
                return false;
            ContainsElements.First().RelatedElements.Add(g);
            return true;
        }
        /// <summary>
        /// For spatial target types, only contained spatial elements are searched further. For
        /// other types the servicing systems, the base result and every contained product are
        /// searched, in that order.
        /// </summary>
        protected override List<T> Extract<T>(Type type)
        {
            List<T> list = new List<T>();
            if (typeof(IfcSpatialElement).IsAssignableFrom(type))
            {
                list.AddRange(base.Extract<T>(type));
                foreach (IfcSpatialElement element in mContainsElements.SelectMany(x => x.RelatedElements).OfType<IfcSpatialElement>())
                    list.AddRange(element.Extract<T>());
            }
            else
            {
                foreach (IfcRelServicesBuildings bldg in mServicedBySystems)
                {
                    if(bldg.RelatingSystem != null)
                        list.AddRange(bldg.RelatingSystem.Extract<T>());
                }
                list.AddRange(base.Extract<T>(type));
                foreach (IfcProduct ele in mContainsElements.SelectMany(x => x.RelatedElements))
                    list.AddRange(ele.Extract<T>());
            }                
            return list;
        }
        /// <summary>
        /// Returns an existing model when one is found. Otherwise the request is passed to the
        /// aggregating parent, unless that parent is a site or the project. In that case, or when
        /// there is no parent, a new LOADING_3D model is created here, sharing this element's
        /// placement and description.
        /// </summary>
        public override IfcStructuralAnalysisModel CreateOrFindStructAnalysisModel()
        {
            IfcStructuralAnalysisModel structure = FindStructAnalysisModel(false);
            if (structure != null)
                return structure;
            IfcRelAggregates rel = ParentAggregation;
            if (rel != null)
            {
                IfcObjectDefinition relO = rel.RelatingObject;
                if (!(relO is IfcSite) && !(relO is IfcProject))
                    return relO.CreateOrFindStructAnalysisModel();
            }
            return new IfcStructuralAnalysisModel(this, Name, IfcAnalysisModelTypeEnum.LOADING_3D) { Description = Description, SharedPlacement = ObjectPlacement };
        }
        /// <summary>
        /// Looks first at this element's servicing systems. With strict set, nothing else is
        /// searched; otherwise the search climbs the aggregation chain until a model is found or no
        /// parent is left.
        /// </summary>
        public override IfcStructuralAnalysisModel FindStructAnalysisModel(bool strict)
        {
            IfcStructuralAnalysisModel model = ServicedBySystems.Select(x => x.RelatingSystem).OfType<IfcStructuralAnalysisModel>().FirstOrDefault();
            if (model != null)
                return model;
            if (strict)
                return null;
            IfcRelAggregates parent = ParentAggregation;
            if (parent != null)
                return parent.RelatingObject.FindStructAnalysisModel(false);
            return null;
        }
        /// <summary>
        /// The element joins the first reference relationship, which is created when there is none.
        /// </summary>
        public void ReferenceElement(IfcSpatialReferenceSelect element)
        {
            if (mReferencesElements.Count > 0)
                mReferencesElements.First().RelatedElements.Add(element);
            else
                new IfcRelReferencedInSpatialStructure(element, this);
        }
        /// <summary>
        /// Each parsed containment relationship is pointed at this element, and each servicing
        /// relationship adds this element as a related building.
        /// </summary>
        internal override void parseJObject(JObject obj)
        {
            base.parseJObject(obj);
            LongName = extractString(obj["LongName"]);
            foreach (IfcRelContainedInSpatialStructure ele in GeometryStep.ParseJson<IfcRelContainedInSpatialStructure>(mDatabase, obj["ContainsElements"]))                
                ele.RelatingStructure = this;
            foreach (IfcRelServicesBuildings ele in GeometryStep.ParseJson<IfcRelServicesBuildings>(mDatabase, obj["ServicedBySystems"]))
                ele.AddRelated(this);
        }
        /// <summary>
        /// LongName is written only when non-empty. Contained elements are omitted for the
        /// Repository style, while servicing systems are written for every style when present.
        /// </summary>
        protected override void setJSON(JObject obj, BaseClassIfc host, BaseClassIfc.SetJsonOptions options)
        {
            base.setJSON(obj, host, options);
            {
                string s = LongName;
                if (!string.IsNullOrEmpty(s))
                    obj["LongName"] = s;
            }
            if (options.Style != SetJsonOptions.JsonStyle.Repository && mContainsElements.Count > 0)
            {
                JArray ja = new JArray();
                foreach (IfcRelContainedInSpatialStructure rel in ContainsElements)
                    ja.Add(rel.getJson(this, options));
                obj["ContainsElements"] = ja;
            }
            if (mServicedBySystems.Count > 0)
            {
                JArray jb = new JArray();
                foreach (IfcRelServicesBuildings rel in ServicedBySystems)
                    jb.Add(rel.getJson(this, options));
                obj["ServicedBySystems"] = jb;
            }
        }
        protected override string BuildStringSTEP(ReleaseVersion release)
        {
            // After the base attributes, appends either ",$" for an empty name or a comma followed
            // by the encoded name in single quotes.
            return base.BuildStringSTEP(release) + (string.IsNullOrEmpty(mLongName) ? ",$" : ",'" + ParserSTEP.Encode(mLongName) + "'");
        }
        internal override void ParseStep(string str, ref int pos, ReleaseVersion schema, int num0, ConcurrentDictionary<int, BaseClassIfc> dict)
        {
            base.ParseStep(str, ref pos, schema, num0, dict);
            // Reads LongName right after the base attributes, matching the order used by
            // BuildStringSTEP.
            LongName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, num0));
        }
        /// <summary>
        /// Reads LongName from its attribute when present. Only ContainsElements children are read
        /// here; each relationship read is pointed at this element.
        /// </summary>
        internal override void ReadXml(XmlElement element)
        {
            base.ReadXml(element);
            if (element.HasAttribute("LongName"))
                LongName = element.Attributes["LongName"].Value;
            foreach (XmlNode node in element.ChildNodes)
            {
                if(string.Compare(node.Name, "ContainsElements") == 0)
                {
                    foreach (XmlNode n in node.ChildNodes)
                    {
                        IfcRelContainedInSpatialStructure rel = mDatabase.ReadXmlElement<IfcRelContainedInSpatialStructure>(n as XmlElement);
                        if (rel != null)
                            rel.RelatingStructure = this;
                    }
                }                    
            }
        }
        internal override void WriteXml(XmlElement element, BaseClassIfc host, Dictionary<string, XmlElement> dict)
        {
            base.WriteXml(element, host, dict);            
            // The LongName attribute is written even when empty.
            element.SetAttribute("LongName", LongName);            
            // The ContainsElements element is created lazily, only if some relationship has
            // related elements. Empty relationships are skipped, and no empty wrapper is written.
            if(mContainsElements.Count > 0)
            {
                XmlElement elementContains = null;
                foreach (IfcRelContainedInSpatialStructure rel in ContainsElements)
                {
                    if(rel.mRelatedElements.Count > 0)
                    {
                        if (elementContains == null)
                            elementContains = element.OwnerDocument.CreateElement("ContainsElements", mDatabase.mXmlNamespace);
                        elementContains.AppendChild(rel.toXmlElement(element.OwnerDocument, "", this, dict));
                    }
                }
                if(elementContains != null)
                    element.AppendChild(elementContains);                    
            }
            if (mServicedBySystems.Count > 0)
            {
                XmlElement systems = element.OwnerDocument.CreateElement("ServicedBySystems", mDatabase.mXmlNamespace);
                element.AppendChild(systems);
                foreach(IfcRelServicesBuildings ele in ServicedBySystems)
                    systems.AppendChild(ele.toXmlElement(element.OwnerDocument, "", this, dict));
            }
        }
        /// <summary>
        /// Equivalent when the base parts match, LongName matches exactly and, when CompareContents
        /// is set, both elements hold the same number of contained products. Each product must then
        /// find a partner with the same GlobalId that is equivalent within the tolerance.
        /// ToDictionary throws if the other element holds two products with the same GlobalId.
        /// </summary>
        internal override bool IsEquivalentTo(BaseClassIfc obj, IfcObjectDefinition.ComparisonOptions op)
        {
            if (!base.IsEquivalentTo(obj, op))
                return false;
            if (obj is IfcSpatialElement s)
            {
                if (string.Compare(LongName, s.LongName) != 0)
                    return false;
                if(op.CompareContents)
                {
                    IEnumerable<IfcProduct> products = mContainsElements.SelectMany(x => x.RelatedElements);
                    IEnumerable<IfcProduct> sProducts = s.ContainsElements.SelectMany(x => x.RelatedElements);
                    if (products.Count() != sProducts.Count())
                        return false;
                    Dictionary<string, IfcProduct> dict = sProducts.ToDictionary(x => x.GlobalId, x => x);
                    foreach (IfcProduct product in products)
                    {
                        IfcProduct sp = null;
                        if (!dict.TryGetValue(product.GlobalId, out sp))
                            return false;
                        if (!product.IsEquivalentTo(sp, op.Tolerance))
                            return false;
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Compares the contained products of two versions, obj as a and mv as b, by GlobalId and
        /// adds change-tagged copies to this element. A product changed in b is copied from b as
        /// MODIFIED; one missing from b is copied from a as DELETED; one new in b is copied as
        /// ADDED. Unchanged products add nothing.
        /// </summary>
        internal override void UpdateChildren(BaseClassIfc obj, BaseClassIfc mv)
        {
            base.UpdateChildren(obj, mv);
            IfcSpatialElement a = (IfcSpatialElement)obj, b = (IfcSpatialElement)mv;
            IEnumerable<IfcProduct> aProducts = a.ContainsElements.SelectMany(x => x.RelatedElements), bProducts = b.ContainsElements.SelectMany(x => x.RelatedElements);
            Dictionary<string, IfcProduct> aMapping = new Dictionary<string, IfcProduct>(), bMapping = new Dictionary<string, IfcProduct>();
            foreach (IfcProduct ao in aProducts)
            {
                // A repeated GlobalId is reported and that product gets a fresh Guid. The
                // dictionary entry is then overwritten under the GlobalId it was first read with.
                if (aMapping.ContainsKey(ao.GlobalId))
                {
                    ggBasic.printMessage("Multiple objects detected with the same globalId " + ao.ToString());
                    ao.Guid = Guid.NewGuid();                    
                }
                aMapping[ao.GlobalId] = ao;
            }
            foreach (IfcProduct bo in bProducts)
            {
                if (bMapping.ContainsKey(bo.GlobalId))
                {
                    ggBasic.printMessage("Multiple objects detected with the same globalId " + bo.ToString());
                    bo.Guid = Guid.NewGuid();
                }
                bMapping[bo.GlobalId] = bo;
            }
            double d = mDatabase.Tolerance;
            foreach (IfcProduct ao in aProducts)
            {
                IfcProduct bo = null;
                if(bMapping.ContainsKey(ao.GlobalId))
                {
                    IfcProduct bc = bMapping[ao.GlobalId];
                    if (!bc.IsEquivalentTo(ao, d))
                    {
                        bo = mDatabase.Factory.Duplicate(bc);
                        IfcOwnerHistory history = bc.OwnerHistory;
                        // A product whose owner history already says DELETED keeps that history
                        // instead of being marked MODIFIED.
                        if(history == null || history.ChangeAction != IfcChangeActionEnum.DELETED)
                            bo.OwnerHistory = mDatabase.Factory.OwnerHistory(IfcChangeActionEnum.MODIFIED, bc, b);
                        AddElement(bo);
                    }
                }
                else
                {
                    bo = mDatabase.Factory.Duplicate(ao) as IfcProduct;
                    bo.OwnerHistory = mDatabase.Factory.OwnerHistory(IfcChangeActionEnum.DELETED, ao, b);
                    AddElement(bo);
                }
            }
            foreach (IfcProduct bc in bProducts)
            {
                if(!aMapping.ContainsKey(bc.GlobalId))
                {
                    IfcProduct ao = mDatabase.Factory.Duplicate(bc);
                    ao.OwnerHistory = mDatabase.Factory.OwnerHistory(IfcChangeActionEnum.ADDED, bc, null);
                    AddElement(ao);
                }
            }
        }
        internal override void CopyProperties(IfcObjectDefinition obj)
        {
            base.CopyProperties(obj);
            LongName = ((IfcSpatialElement)obj).LongName;
        }

        /// <summary>
        /// Returns the copy already mapped in the target database if one exists. Otherwise the
        /// element must be aggregated under a spatial host, which is duplicated first, recursively
        /// up the chain. The copy is then created with MapToCopy. It returns null when there is no
        /// aggregation or the host is not spatial.
        /// </summary>
        internal IfcSpatialElement DuplicateInto(DatabaseIfc db)
        {
            int oh = db.Factory.mDuplicateMapping.FindMapped(this);
            if (oh > 0)                
                return db[oh] as IfcSpatialElement;
            IfcRelAggregates rel = ParentAggregation;
            if(rel != null)
            {
                IfcSpatialElement host = rel.RelatingObject as IfcSpatialElement;
                if (host == null)
                    return null;
                int ohost = db.Factory.mDuplicateMapping.FindMapped(host);
                IfcSpatialElement hostNew = ohost > 0 ? db[ohost] as IfcSpatialElement : host.DuplicateInto(db);
                IfcSpatialElement ret = MapToCopy(hostNew);
                db.Factory.mDuplicateMapping.AddMapping(host, ret.StepId);
                ret.AddAggregated(this);
                return ret;
            }
            return null;
        }

        protected override bool DisposeWorker(bool children)
        {
            // Works on copies of the relationship sets so the loops are not disturbed if disposing
            // a relationship removes it from a set.
            List<IfcRelServicesBuildings> l2 = mServicedBySystems.ToList();
            mServicedBySystems.Clear();
            foreach (IfcRelServicesBuildings rel in l2)
                rel.Dispose(true);
            foreach (IfcRelReferencedInSpatialStructure rel in mReferencesElements.ToList())
                rel.Dispose(true);
            // Containment relationships are disposed without their children. The contained
            // products are disposed explicitly, and only when children is true.
            foreach (IfcRelContainedInSpatialStructure rel in mContainsElements.ToList())
            {
                if (children)
                    foreach (IfcProduct obj in rel.RelatedElements)
                        obj.Dispose(true);
                rel.Dispose(false);
            }            
            return base.DisposeWorker(children);
        }
        /// <summary>
        /// Collects the contained products of this element and of all spatial elements aggregated
        /// below it. Each GlobalId is included once, keeping its first occurrence.
        /// </summary>
        internal List<IfcProduct> GetAllProducts()
        {
            HashSet<string> gids = new HashSet<string>();
            return collectProducts(gids);
        }        
        private List<IfcProduct> collectProducts(HashSet<string> gids)
        {
            List<IfcProduct> products = new List<IfcProduct>();
            foreach (IfcProduct product in mContainsElements.SelectMany(x => x.RelatedElements))
            {
                // The HashSet is shared by the whole recursion, so a product reachable from
                // several elements is listed once.
                if (!gids.Add(product.GlobalId))
                    continue;
                products.Add(product);
            }
            foreach (IfcSpatialElement child in IsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcSpatialElement>())
                products.AddRange(child.collectProducts(gids));
            foreach (IfcSpatialElement child in IsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcSpatialElement>())
                products.AddRange(child.collectProducts(gids));
            return products;
        }
        /// <summary>
        /// Removes the element from every containment relationship and reports whether any of them
        /// held it.
        /// </summary>
        internal bool RemoveElement(IfcElement e)
        {
            bool removed = false;
            foreach (IfcRelContainedInSpatialStructure rel in mContainsElements)
                removed |= rel.mRelatedElements.Remove(e);
            return removed;
        }
        /// <summary>
        /// Disposes every space aggregated under this element and then disposes each aggregation
        /// relationship left with no related objects.
        /// </summary>
        internal bool RemoveSpaces(IfcSpace space)
        {
            foreach (IfcRelAggregates ra in mIsDecomposedBy.ToList())
            {
                foreach (IfcSpace oo in ra.RelatedObjects.ToList().OfType<IfcSpace>())
                    oo.Dispose(true);
                if (ra.RelatedObjects.Count == 0)
                    ra.Dispose(false);
            }
            
            return false;
        }
        /// <summary>
        /// Removes the building from the first aggregation relationship holding it and disposes
        /// that relationship once it is empty.
        /// </summary>
        internal bool RemoveBuilding(IfcBuilding building)
        {
            mLastBuilding = null;
            foreach(IfcRelAggregates ra in IsDecomposedBy)
            {
                bool handled = ra.mRelatedObjects.Remove(building);
                if (handled)
                {                    
                    if (ra.mRelatedObjects.Count == 0)
                        ra.Dispose(true);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The text "Default" is removed from the name before comparison, which ignores case. For
        /// example, "DefaultTower" becomes "Tower" and matches a building named "tower". When
        /// nothing matches, a new building keeps the full name "DefaultTower" and is aggregated
        /// under this element.
        /// </summary>
        internal IfcBuilding FindOrCreateBuilding(string name)
        {
            string sname = name.Replace("Default", "");
            if (mLastBuilding != null && string.Compare(sname, mLastBuilding.Name, true) == 0)
                return mLastBuilding;
            List<IfcBuilding> buildings = Extract<IfcBuilding>();
            for (int iBuilding = 0; iBuilding < buildings.Count; iBuilding++)
            {
                // The cache follows the loop. When nothing matches, it is replaced by the new
                // building.
                mLastBuilding = buildings[iBuilding];
                if (string.Compare(mLastBuilding.Name, sname, true) == 0)
                    return mLastBuilding;
            }
            mLastBuilding = new IfcBuilding(mDatabase, name);
            AddAggregated(mLastBuilding);
            return mLastBuilding;
        }

        /// <summary>
        /// The representation is detached before it is disposed. The same clearing then runs on
        /// contained products, aggregated objects and nested objects, each iterated from a copied
        /// list.
        /// </summary>
        internal override void ClearRepresentations()
        {
            IfcProductDefinitionShape shape = Representation;
            if (shape != null)
            {
                Representation = null;
                shape.Dispose(true);
            }                
            foreach (IfcProduct p in mContainsElements.ToList().SelectMany(x => x.RelatedElements))
                p.ClearRepresentations();
            foreach (IfcObjectDefinition o in mIsDecomposedBy.ToList().SelectMany(x => x.RelatedObjects))
                o.ClearRepresentations();
            foreach (IfcObjectDefinition o in IsNestedBy.ToList().SelectMany(x => x.RelatedObjects))
                o.ClearRepresentations();
        }
        /// <summary>
        /// Builds an indented text tree of step sizes. A line is added only for elements of type T
        /// accepted by f, and its size comes from cloning this element into a new database. Child
        /// spatial elements, aggregated or nested, are indented two levels deeper whether or not
        /// this element printed a line.
        /// </summary>
        internal string BuildTreeText<T>(int level, Func<T, bool> f) where T : IfcSpatialElement
        {
            int i = (CloneToNewDatabase(true) as IfcSpatialElement).Database.StepLength();
            string str = "";
            T te = this as T;
            if (te != null && f(te))
                str = new string('\t', level) + SizeSummary(i) + BuildProductListText(level + 1);
            foreach (IfcSpatialElement child in IsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcSpatialElement>())
                str += child.BuildTreeText<T>(level + 2, f);
            foreach (IfcSpatialElement child in IsNestedBy.SelectMany(x => x.RelatedObjects).OfType<IfcSpatialElement>())
                str += child.BuildTreeText<T>(level + 2, f);
            return str;
        }
        /// <summary>
        /// Writes a count header, then size lines for up to five products. These are the ones with
        /// the largest gap between the step number of the last item of their last representation
        /// and the StepId of their shape. For example, a shape with StepId 100 whose last item has
        /// number 160 scores 60.
        /// </summary>
        internal string BuildProductListText(int level)
        {
            List<IfcProduct> products = ContainsElements.SelectMany(x => x.RelatedElements).ToList();
            if (products.Count == 0)
                return "\n";
            string str = products.Count == 1 ? "(1 conent)" : "(" + products.Count.ToString() + " contents)";
            str += "\n";
            List<Tuple<IfcProduct, int>> l = new List<Tuple<IfcProduct, int>>();
            foreach (IfcProduct p in products)
            {
                IfcProductDefinitionShape shape = p.Representation;
                if (shape == null)
                    continue;
                IfcShapeModel m = shape.Representations.LastOrDefault();
                if (m == null)
                    continue;
                IfcRepresentationItem i = m.Items.LastOrDefault();
                if (i == null)
                    continue;
                int lastExisting = i.GetStepNumber();
                l.Add(new Tuple<IfcProduct, int>(p, lastExisting - shape.StepId));
            }
            foreach (Tuple<IfcProduct, int> i in l.OrderByDescending(x => x.Item2).ToList().Take(5))
            {
                IfcProduct p = i.Item1;
                // Each listed product is cloned into a temporary database to measure its step
                // length, and that database is disposed right after.
                IfcObject io = p.CloneToNewDatabase(true);
                int pp = io.Database.StepLength();
                str += new string('\t', level) + p.SizeSummary(pp) + "\n";
                io.Database.Dispose();
            }
            return str;
        }

        /// <summary>
        /// Pairs a spatial element with its solid Brep and bounding box for host detection. A Brep
        /// that is not solid is discarded, so that candidate never contains or intersects anything.
        /// </summary>
        internal class SpatialHostCandidate
        {
            internal IfcSpatialElement Element;
            private Polyline pln;
            private double minz = 0, maxz = 0;
            internal Brep brep;
            internal BoundingBox boundingBox = BoundingBox.Empty;
            internal SpatialHostCandidate(IfcSpatialElement e, bool brepBool) 
            { 
                Element = e;
                brep = e.GenerateBrep(new IfcRepresentationItem.GeometryGenerateOptions(e.mDatabase), null);
                if (brep != null)
                {
                    if(!brep.IsSolid)
                    {
                        brep = null; return;
                    }
                    // brepBool is passed as the accuracy flag of the bounding-box computation.
                    boundingBox = brep.GetBoundingBox(brepBool);
                }
            }
            /// <summary>
            /// True only when every point lies inside or on the Brep within the tolerance. It is
            /// true for an empty point array when a Brep exists, and always false without a Brep.
            /// </summary>
            internal bool ContainsAll(Rhino.Geometry.Box localZBounds, Point3d[] pts, double tol)
            {
                if(brep != null)
                {
                    foreach(Point3d p in pts)
                        if (!brep.IsPointInside(p, tol, false))
                            return false;
                    return true;
                }
                return false;
            }
            /// <summary>
            /// True if any point lies inside or on the Brep. Otherwise, when another Brep is given
            /// and the bounding boxes overlap, true if the two Breps meet in curves or points.
            /// </summary>
            internal bool IntersectsOrContains(Rhino.Geometry.Box localZBounds, Point3d[] pts, Brep b, BoundingBox box, double tol)
            {
                if(brep != null)
                {
                    foreach (Point3d p in pts)
                        if (brep.IsPointInside(p, tol, false))
                            return true;
                    Rhino.Geometry.Curve[] curves = new Rhino.Geometry.Curve[0];
                    Point3d[] intersections = new Point3d[0];
                    if (b != null && BasicOpenNurbs.BoxesIntersect(boundingBox, box, tol) && Rhino.Geometry.Intersect.Intersection.BrepBrep(brep, b, tol, out curves, out intersections))
                    {
                        if (curves.Length > 0)
                            return true;
                        return intersections.Length > 0;
                    }                        
                }
                return false;
            }
        }
        public enum SpatialHostDetectRequirement { Ignore, Contained, IntersectOrContained, IntersectionSplit};
        /// <summary>
        /// Spatial elements from another database are duplicated into this one without their
        /// contents or host. Every candidate element is aggregated under the element collecting it.
        /// The recursion reads children from the source element but aggregates them under the copy,
        /// so the tree is rebuilt in this database.
        /// </summary>
        private List<SpatialHostCandidate> collectHostCandidates(IEnumerable<IfcSpatialElement> ss, bool brepBool)
        {
            List<SpatialHostCandidate> l = new List<SpatialHostCandidate>();
            DuplicateOptions duplicateOptions = new DuplicateOptions(mDatabase.Tolerance);
            duplicateOptions.DuplicateDownstream = false; duplicateOptions.DuplicateHost = false;
            foreach (IfcSpatialElement s in ss)
            {
                IfcSpatialElement s2 = s;
                if (s.mDatabase.DatabaseId != mDatabase.DatabaseId)
                    s2 = mDatabase.Factory.Duplicate<IfcSpatialElement>(s, duplicateOptions);
                AddAggregated(s2);
                l.Add(new SpatialHostCandidate(s2, brepBool));
                l.AddRange(s2.collectHostCandidates(s.IsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcSpatialElement>(), brepBool));
                l.AddRange(s2.collectHostCandidates(s.IsNestedBy.SelectMany(x => x.RelatedObjects).OfType<IfcSpatialElement>(), brepBool));
            }
            return l;
        }
        /// <summary>
        /// Builds candidates from the starting elements, then lets every product in this element's
        /// tree choose its host among them. It returns the candidate elements in collection order,
        /// each parent before its children.
        /// </summary>
        internal List<IfcSpatialElement> DetectSpatialHosts(IEnumerable<IfcSpatialElement> starting, Func<IfcProduct, SpatialHostDetectRequirement> stuffTypes, bool brepBool, double tol, ref List<IfcProduct> temp)
        {
            List<SpatialHostCandidate> c = collectHostCandidates(starting, brepBool);
            assignSpatialHosts(c, stuffTypes, brepBool, tol, ref temp);
            return c.ConvertAll(x => x.Element);            
        }
        private void assignSpatialHosts(IEnumerable<SpatialHostCandidate> puts, Func<IfcProduct, SpatialHostDetectRequirement> stuffTypes, bool brepBool, double bigtol, ref List<IfcProduct> temp)
        {
            // The contained products are copied to a list first so the loop is not disturbed if a
            // product's host changes during detection.
            foreach (IfcProduct t in ContainsElements.SelectMany(x => x.RelatedElements).ToList())
                t.DetectSpatialHost(puts, stuffTypes, brepBool, bigtol, ref temp);
            List<IfcSpatialElement> spatials = new List<IfcSpatialElement>();
            // Aggregated and nested spatial children are both visited, so products at every depth
            // are processed.
            spatials.AddRange(IsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType <IfcSpatialElement>());
            spatials.AddRange(IsNestedBy.SelectMany(x => x.RelatedObjects).OfType<IfcSpatialElement>());
            foreach (IfcSpatialElement s in spatials)
                s.assignSpatialHosts(puts, stuffTypes, brepBool, bigtol, ref temp);
        }
    }
}
