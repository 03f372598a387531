/*
 * Models an IFC boolean node whose operator combines a first and a second operand; chains of
 * differences nest further nodes through the first operand. Besides tree display, duplication and
 * reading and writing STEP, JSON and XML, it turns the node into Rhino geometry. GetBrepGeometry
 * flattens a difference chain into an OperandPlan made of a base item, plain half-space cuts and
 * other cutters. It tries to keep the result an Extrusion, then falls back to GenerateBrep, which
 * evaluates operands recursively with Rhino booleans. optimizeGeometry and SimplifyOperands
 * rewrite chain nodes in place, and PlanarBounds lets some cuts run as single plane cuts.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Newtonsoft.Json.Linq;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using ZenviNia.Forms;
using ZenviNia.Geometry;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
    [Serializable]
    public partial class IfcBooleanResult : IfcGeometricRepresentationItem, IfcBooleanOperand, IfcCsgSelect
    {
        /// <summary>
        /// Set by the constructors, by duplication and by parsing. A failed Enum.TryParse in any of
        /// the parsers writes the enum's default value here, so unreadable operator text does not
        /// leave the previous value in place.
        /// </summary>
        private IfcBooleanOperator mOperator;
        /// <summary>
        /// The chain walks in this class (Create, SimplifyOperands, FindSweptAreaSolid,
        /// simplifyDifferences, the Rhino helpers) descend only through FirstOperand. In those
        /// walks a boolean node used as SecondOperand is handled as a single cutter; only the
        /// mesh-size test also recurses into it.
        /// </summary>
        private IfcBooleanOperand mFirstOperand, mSecondOperand = null;
        /// <summary>
        /// The expand argument is ignored and true is passed on, so a boolean node always opens
        /// expanded in the tree view.
        /// </summary>
        public override TreeNodeBaseIfc RequestRootNode(TreeNodeBaseIfc node, bool expand, string prefix)
        {
            return base.RequestRootNode(node, true, prefix);
        }
        public override void RequestNodes(Eto.Forms.TreeGridView treeView, TreeNodeBaseIfc node)
        {
            // Base nodes are added first, then one child per operand labelled First and Second, in
            // that order.
            base.RequestNodes(treeView, node);
            addNode(FirstOperand, "First", node);
            addNode(SecondOperand, "Second", node);
        }
        /// <summary>
        /// Resolves both operands through their own ResolveItem and stores what they return. Each
        /// operand is cast to IfcRepresentationItem before the call, so a null operand, or one that
        /// is not a representation item, throws here.
        /// </summary>
        internal override IfcRepresentationItem ResolveItem(IfcRoot.GeometryContext options)
        {
            IfcRepresentationItem result = base.ResolveItem(options);
            // If the resolved item is not an IfcBooleanOperand, the as-cast stores null in the
            // operand field.
            mFirstOperand = (mFirstOperand as IfcRepresentationItem).ResolveItem(options) as IfcBooleanOperand;
            mSecondOperand = (mSecondOperand as IfcRepresentationItem).ResolveItem(options) as IfcBooleanOperand;
            // Returns this node, not the value obtained from base.ResolveItem.
            return this;
        }

        /// <summary>
        /// There is no setter: the operator changes only through construction, duplication or
        /// parsing.
        /// </summary>
        public IfcBooleanOperator Operator { get { return mOperator; } }
        public IfcBooleanOperand FirstOperand { get { return mFirstOperand; } set { mFirstOperand = value; } }
        public IfcBooleanOperand SecondOperand { get { return mSecondOperand; } set { mSecondOperand = value; } }
        internal IfcBooleanResult() : base() { }
        /// <summary>
        /// Duplicates into db. The operator is copied as is, while each operand is passed through
        /// db.Factory.Duplicate with the same options.
        /// </summary>
        internal IfcBooleanResult(DatabaseIfc db, IfcBooleanResult t, DuplicateOptions options) : base(db, t, options)
        {
            mOperator = t.mOperator;
            FirstOperand = db.Factory.Duplicate<IfcBooleanOperand>(t.FirstOperand, options);
            SecondOperand = db.Factory.Duplicate<IfcBooleanOperand>(t.SecondOperand, options);
        }
        /// <summary>
        /// Takes its database from the first operand, so first must not be null. The operands are
        /// stored as given, without copying or checks.
        /// </summary>
        public IfcBooleanResult(IfcBooleanOperator op, IfcBooleanOperand first, IfcBooleanOperand second) : base(first.Database)
        {
            mOperator = op; mFirstOperand = first; mSecondOperand = second;
        }
        /// <summary>
        /// Returns the swept-area profile at the bottom of a difference chain. Example:
        /// DIFFERENCE(DIFFERENCE(E, a), b), with E an IfcSweptAreaSolid, recurses once and returns
        /// E.SweptArea. Any other operator, or a base that is neither a swept solid nor a boolean
        /// node, gives null.
        /// </summary>
        internal IfcProfileDef GetSweptAreaProfile()
        {
            switch (mOperator)
            {
                case IfcBooleanOperator.DIFFERENCE:
                    IfcBooleanOperand basearea = FirstOperand;
                    if (basearea is IfcSweptAreaSolid)
                        return (basearea as IfcSweptAreaSolid).SweptArea;
                    if (basearea is IfcBooleanResult)
                        return (basearea as IfcBooleanResult).GetSweptAreaProfile();
                    break;
                default:break;
            }
            return null;
        }

        /// <summary>
        /// Reads Operator ignoring case. A missing key keeps the current value, while text that
        /// does not parse resets it to the enum default.
        /// </summary>
        internal override void parseJObject(JObject jRep)
        {
            base.parseJObject(jRep);
            JToken token = jRep["Operator"];
            if (token != null)
                Enum.TryParse(token.ToObject<string>(), true, out mOperator);
            // Each operand is read as a nested JSON object; a key that is absent or not an object
            // reaches ParseJsonObject as null.
            FirstOperand = mDatabase.ParseJsonObject<IfcBooleanOperand>(jRep["FirstOperand"] as JObject);
            SecondOperand = mDatabase.ParseJsonObject<IfcBooleanOperand>(jRep["SecondOperand"] as JObject);
        }
        /// <summary>
        /// Mirrors parseJObject: it writes the operator name and both operands as nested JSON built
        /// with this node as host. Both operand fields must be set, since getJson is called on them
        /// directly.
        /// </summary>
        protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
        {
            base.setJSON(obj, host, options);
            obj["Operator"] = mOperator.ToString();
            obj["FirstOperand"] = mFirstOperand.getJson(this, options);
            obj["SecondOperand"] = mSecondOperand.getJson(this, options);
        }
        /// <summary>
        /// Emits the enumeration between dots, followed by both operand references. For a
        /// DIFFERENCE with operands #12 and #34 the text is .DIFFERENCE.,#12,#34. Both operands
        /// must be non-null.
        /// </summary>
        protected override string BuildStringSTEP(ReleaseVersion release)
        {
            return "." + mOperator.ToString() + ".,#" + mFirstOperand.StepId.ToString() + ",#" + mSecondOperand.StepId.ToString();
        }
        /// <summary>
        /// Reads the three attributes in the order BuildStringSTEP writes them, advancing pos past
        /// each field.
        /// </summary>
        internal override void ParseStep(string strDef, ref int pos, ReleaseVersion schema, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
        {
            // The dots of the enumeration value written by BuildStringSTEP are stripped.
            Enum.TryParse(ParserSTEP.StripField(strDef, ref pos, len).Replace(".",""), true, out mOperator);
            // The dictionary indexer throws KeyNotFoundException when a referenced id is absent,
            // so both operands must be parsed first. An entity of another type becomes null
            // through the as-cast.
            mFirstOperand = dictionary[ParserSTEP.StripLink(strDef, ref pos, len)] as IfcBooleanOperand;
            mSecondOperand = dictionary[ParserSTEP.StripLink(strDef, ref pos, len)] as IfcBooleanOperand;
        }
        /// <summary>
        /// Reads the operator from the booleanoperator attribute ignoring case, so the lower-case
        /// form written by WriteXml parses back. Child elements are matched by exact,
        /// case-sensitive name; unknown children are ignored, and a repeated name overwrites the
        /// earlier operand.
        /// </summary>
        internal override void ReadXml(XmlElement xml)
        {
            base.ReadXml(xml);
            if (xml.HasAttribute("booleanoperator"))
                Enum.TryParse(xml.Attributes["booleanoperator"].Value, true, out mOperator);
            foreach (XmlNode node in xml.ChildNodes)
            {
                string name = node.Name;
                if (string.Compare(name, "FirstOperand") == 0)
                    FirstOperand = mDatabase.ReadXmlElement<IfcBooleanOperand>(node as XmlElement);
                else if (string.Compare(name, "SecondOperand") == 0)
                    SecondOperand = mDatabase.ReadXmlElement<IfcBooleanOperand>(node as XmlElement);
            }
        }
        /// <summary>
        /// Writes the operator in lower case and each operand as a named child element built with
        /// this node as host. Both operands must be set and must be BaseClassIfc instances, or the
        /// call throws.
        /// </summary>
        internal override void WriteXml(XmlElement root, BaseClassIfc host, Dictionary<string, XmlElement> mDictionary)
        {
            base.WriteXml(root, host, mDictionary);
            root.SetAttribute("booleanoperator", mOperator.ToString().ToLower());
            root.AppendChild((mFirstOperand as BaseClassIfc).toXmlElement(root.OwnerDocument, "FirstOperand", this, mDictionary));
            root.AppendChild((mSecondOperand as BaseClassIfc).toXmlElement(root.OwnerDocument, "SecondOperand", this, mDictionary));
        }
        /// <summary>
        /// Two nodes are equivalent only when other is a boolean node with the same operator, each
        /// operand is equivalent within tol to the one in the same position, and the base
        /// comparison agrees. Because operands are compared by position, UNION(a, b) does not match
        /// UNION(b, a).
        /// </summary>
        internal override bool IsEquivalentTo(BaseClassIfc other, double tol)
        {
            IfcBooleanResult iscb = other as IfcBooleanResult;
            if (iscb != null)
            {
                if (iscb.mOperator == mOperator && (FirstOperand as BaseClassIfc).IsEquivalentTo(iscb.FirstOperand as BaseClassIfc, tol) && (SecondOperand as BaseClassIfc).IsEquivalentTo(iscb.SecondOperand as BaseClassIfc, tol))
                    return base.IsEquivalentTo(other, tol);
            }
            return false;
        }
        /// <summary>
        /// For a difference whose first operand is itself a boolean node, removes repeated cutters
        /// from the chain, seeding the search with this node's own cutter. SimplifyOperands may
        /// then rewrite chain nodes in place; here only whether it returned an item is used, and it
        /// counts as a change.
        /// </summary>
        internal override bool optimizeGeometry(GeometryOptimizeOptions options)
        {
            bool change = false;
            switch (mOperator)
            {
                case IfcBooleanOperator.DIFFERENCE:
                    IfcBooleanResult baseResult = (FirstOperand as IfcBooleanResult);
                    if (baseResult != null)
                        FirstOperand = baseResult.simplifyDifferences(new List<IfcBooleanOperand>() { SecondOperand }, ref change);
                    break;
                default: break;
            }
            // The || short-circuits: when the first step already changed something,
            // SimplifyOperands is not run on this call.
            change = change || SimplifyOperands(new GeometryGenerateOptions(options, true)) != null;
            // The non-short-circuit | makes the base optimisation run whether or not anything
            // changed above.
            return base.optimizeGeometry(options) | change;
        }
        /// <summary>
        /// Removes from a difference chain any node whose cutter already appears in operands, the
        /// list of cutters seen at higher levels. Trace for D3 = D(D2, a), D2 = D(D1, b), D1 = D(S,
        /// a): optimizeGeometry on D3 passes [a] to D2. Cutter b is new, so the list becomes [a, b]
        /// and D1 is visited. Its cutter a is listed, so change is set and S is returned, and D2
        /// becomes D(S, b).
        /// </summary>
        private IfcBooleanOperand simplifyDifferences(List<IfcBooleanOperand> operands, ref bool change)
        {
            switch (mOperator)
            {
                case IfcBooleanOperator.DIFFERENCE:
                    // Contains compares the operand objects with Equals.
                    if (operands.Contains(SecondOperand))
                    {
                        // This node is dropped. The caller receives the node's first operand,
                        // simplified further when it is another boolean node, and this node's
                        // cutter is added to the list before that recursion.
                        change = true;
                        IfcBooleanResult baseResult = (FirstOperand as IfcBooleanResult);
                        if (baseResult != null)
                        {
                            operands.Add(SecondOperand);
                            return baseResult.simplifyDifferences(operands, ref change);
                        }
                        return FirstOperand;
                    }
                    // The cutter is new: it is recorded, and the rest of the chain below is
                    // simplified while this node is kept.
                    IfcBooleanResult firstResult = (FirstOperand as IfcBooleanResult);
                    if (firstResult != null)
                    {
                        operands.Add(SecondOperand);
                        FirstOperand = firstResult.simplifyDifferences(operands, ref change);
                    }
                    break;
            }
            // Union and intersection nodes, and difference nodes that were not dropped, return
            // themselves.
            return this;
        }

        /// <summary>
        /// Rounding is delegated to both operands, so both must be non-null; nothing is passed to
        /// the base class.
        /// </summary>
        public override void roundDimensions(int digits)
        {
            FirstOperand.roundDimensions(digits);
            SecondOperand.roundDimensions(digits);
        }
        /// <summary>
        /// True when either operand is a tessellated face set, or a faceted brep whose outer shell
        /// has more faces than options.MaxFacesFacetedAsBrep. The search recurses through nested
        /// boolean nodes on both sides.
        /// </summary>
        public bool shouldGenerateAsMesh(GeometryGenerateOptions options)
        {
            if (isBig(FirstOperand, options))
                return true;
            return isBig(SecondOperand, options);
        }
        /// <summary>
        /// Example: with MaxFacesFacetedAsBrep at 500, a faceted brep with 500 outer faces is not
        /// big, and one with 501 is. Operands of any other type count as not big.
        /// </summary>
        private bool isBig(IfcBooleanOperand operand, GeometryGenerateOptions options)
        {
            IfcFacetedBrep fb = operand as IfcFacetedBrep;
            if (fb != null)
            {
                int cnt = fb.Outer.CfsFaces.Count;
                int MaxFacesFacetedAsBrep = options.MaxFacesFacetedAsBrep;
                if (cnt > MaxFacesFacetedAsBrep)
                    return true;
            }
            else if (operand is IfcTessellatedFaceSet)
                return true;
            else
            {
                IfcBooleanResult br = operand as IfcBooleanResult;
                if (br != null)
                    return br.shouldGenerateAsMesh(options);
            }
            return false;
        }

        /// <summary>
        /// Attempts to rebuild representation as a solid model or shell based surface model where polygonal bounded half spaces are involved
        /// </summary>
        /// <returns>Replacement item, or null</returns>
        public IfcGeometricRepresentationItem MakeReliableIfPolygonal()
        {
            // Runs only when a polygonal bounded half space is the cutter at some level of the
            // first-operand chain.
            if (hasPolygonalBoundedHalfSpace())
            {
                // Evaluates this node with default options for its database and no cache, through
                // GenerateBrep without a plan.
                Brep br = getBrep(new GeometryGenerateOptions(Database), null);
                if (br != null)
                {
                    GeometryToIfcOptions toIfcOptions = new GeometryToIfcOptions(Database.Tolerance, Database);
                    // First tries an exact solid conversion; two new empty lists are passed for
                    // this call.
                    IfcGeometricRepresentationItem gri = IfcSolidModel.ConvertBrepChecked(Database, br, toIfcOptions, new List<int>(), new List<BaseClassIfc>());
                    if (gri == null)
                    {
                        // When no solid could be made, falls back to triangulated faces wrapped in
                        // an open shell surface model. A null or empty face list leaves gri null.
                        List<IfcFace> faces = IfcConnectedFaceSet.TriangulateBrepToFaces(Database, br, toIfcOptions);
                        if (faces != null && faces.Count > 0)
                            gri = new IfcShellBasedSurfaceModel(new IfcOpenShell(faces));
                    }
                    if (gri != null)
                    {
                        // Moves the style to the replacement. It takes this node's own styled item
                        // if there is one, otherwise the first one found down the first-operand
                        // chain. No reference to this node other than the styled item's is changed
                        // here.
                        if (mStyledByItem != null)
                            mStyledByItem.Item = gri;
                        else
                        {
                            IfcStyledItem sty = findStyledItem();
                            if (sty != null)
                                sty.Item = gri;
                        }
                        return gri;
                    }
                }
            }
            // Null covers both cases: no polygonal half space, or a failed evaluation or
            // conversion.
            return null;
        }
        /// <summary>
        /// Checks the cutter at each level going down the first-operand chain. A polygonal half
        /// space used as a first operand, or one inside a boolean second operand, is not found.
        /// </summary>
        private bool hasPolygonalBoundedHalfSpace()
        {
            IfcPolygonalBoundedHalfSpace pbhs = SecondOperand as IfcPolygonalBoundedHalfSpace;
            if (pbhs != null)
                return true;
            IfcBooleanResult mFirstBr = FirstOperand as IfcBooleanResult;
            if (mFirstBr != null)
                return mFirstBr.hasPolygonalBoundedHalfSpace();
            return false;
        }
        /// <summary>
        /// Looks for a styled item on the first operand. When that operand is a boolean node
        /// without one, it recurses into that node's first operand; each loop pass returns or
        /// breaks, so the descent happens by recursion. Second operands are not searched.
        /// </summary>
        private IfcStyledItem findStyledItem()
        {
            IfcRepresentationItem mFirstItem = FirstOperand as IfcRepresentationItem;
            while (mFirstItem != null)
            {
                if (mFirstItem.mStyledByItem != null)
                    return mFirstItem.mStyledByItem;
                IfcBooleanResult mFirstBr = mFirstItem as IfcBooleanResult;
                if (mFirstBr != null)
                    return mFirstBr.findStyledItem();
                else
                    break;
            }
            return null;
        }
        /// <summary>
        /// Main geometry entry for this node. For differences it flattens the chain into an
        /// OperandPlan, tries to build the result as an Extrusion, and applies any leftover cutters
        /// to that extrusion's brep. Otherwise it falls back to a boolean evaluation, whose result
        /// may still be converted into an Extrusion. Unions and intersections go straight to the
        /// base implementation.
        /// </summary>
        internal override GeometryBase GetBrepGeometry(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            double tol = options.Tolerance;
            OperandPlan pre = OperandPlan.Create(this, options, cache);
            Extrusion ex = null;
            // Create returns null when this node or any nested first-operand node is not a
            // difference, or when a first operand is null.
            if (pre == null)
                return base.GetBrepGeometry(options, cache);

            List<IfcBooleanOperand> remainingOperands = new List<IfcBooleanOperand>();
            // BuildExtrusionDifference reports, through remainingOperands, the half spaces and
            // cutters it did not fold into the extrusion.
            ex = pre.BuildExtrusionDifference(ref remainingOperands, cache);
            if (ex != null)
            {
                // Every cutter was absorbed, so the extrusion is the whole result.
                if (remainingOperands.Count == 0)
                    return ex;
                Brep exBrep = ex.ToBrep(false);
                if (exBrep != null)
                {
                    // Leftover half spaces and other cutters are sorted into a new plan bound to
                    // this node; that plan has no base item and only applies cuts to exBrep. Here
                    // any IfcHalfSpaceSolid, subclasses included, goes to the plane-cut list,
                    // whereas Create takes only the exact class.
                    List<IfcHalfSpaceSolid> newHS = new List<IfcHalfSpaceSolid>();
                    List<IfcBooleanOperand> newRemain = new List<IfcBooleanOperand>();
                    foreach (IfcBooleanOperand bo in remainingOperands)
                    {
                        IfcHalfSpaceSolid hs = bo as IfcHalfSpaceSolid;
                        if (hs != null)
                            newHS.Add(hs);
                        else
                            newRemain.Add(bo);
                    }
                    OperandPlan newPre = new OperandPlan(this, newHS, newRemain, options);
                    // If these cuts fail, the method continues to the general path below and the
                    // extrusion is not used.
                    Brep solved = newPre.ApplyHalfSpaceCuts(exBrep, cache);
                    if (solved != null)
                        return solved;
                }
            }
            // GenerateBrep first tries the plan's own evaluation of base plus cuts, before the
            // recursive boolean path.
            Brep br = GenerateBrep(options, pre, cache);
            if (br == null)
                return null;
            // Coplanar faces are merged only on breps with fewer than 150 faces. Breps at or above
            // that count are returned as they are, skipping both the merge and the extrusion
            // attempt.
            if (br.Faces.Count < 150)
                br.MergeCoplanarFaces(tol);
            if (br.Faces.Count >= 150)
                return br;
            // Extrusion recovery uses the caller's face-based, target-depth and nominated-profile
            // settings.
            BrepExtruder.ExtrusionOptions opts = new BrepExtruder.ExtrusionOptions(tol)
            {
                ExtrusionFaceBased = options.ExtrusionFaceBased,
                TargetExtrusionDepth = options.TargetExtrusionDepth,
                NominatedProfile = options.NominatedProfile
            };
            ex = BrepExtruder.ToExtrusion(br, opts, options.DeviationTolerance);
            // The brep is kept when no valid extrusion can be recovered from it.
            if (ex == null || !ex.IsValid)
                return br;
            return ex;
        }
        /// <summary>
        /// Evaluates through getBrep, so no OperandPlan is used here. On failure the node is
        /// logged, added to failures, and null is returned.
        /// </summary>
        internal override List<GeometryBase> GenerateGeometryFromItems(GeometryGenerateOptions options, List<IfcRepresentationItem> entities, List<Transform> mats, IfcProduct.GeometryCache cache, ref List<IfcRepresentationItem> failures)
        {
            Brep br = this.getBrep(options, cache);
            if (br == null)
            {
                ggBasic.printMessage("Unable to resolve " + ToString());
                failures.Add(this);
                return null;
            }
            return ConvertBrepsToGeometry(br, entities, mats, options, cache, ref failures);
        }
        /// <summary>
        /// Adds the first operand's geometry to the active Rhino document for inspection.
        /// </summary>
        internal void AddFirstRhinoObject(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            addMesh(true, options, cache);
        }
        /// <summary>
        /// Adds the second operand's geometry, coloured by the operator, to the active Rhino
        /// document.
        /// </summary>
        internal void AddSecondRhinoObject(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            addMesh(false, options, cache);
        }
        /// <summary>
        /// Recurses to the bottom of the first-operand chain, adds the base solid there, then adds
        /// each level's cutter while unwinding. For D(D(S, a), b) the objects are added in the
        /// order S, a, b.
        /// </summary>
        internal void AddRhinoObjects(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            IfcBooleanResult br = FirstOperand as IfcBooleanResult;
            if (br != null)
                br.AddRhinoObjects(options, cache);
            else
                addMesh(true, options, cache);
            addMesh(false, options, cache);
        }
        /// <summary>
        /// Adds only the base solid at the bottom of the first-operand chain, not any cutter.
        /// </summary>
        internal void AddLeafRhinoObjects(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            IfcBooleanResult bar = this;
            while (bar.FirstOperand is IfcBooleanResult)
                bar = bar.FirstOperand as IfcBooleanResult;
            if (bar != null)
                bar.addMesh(true, options, cache);
        }
        /// <summary>
        /// Builds one operand's geometry, scales it to document units, and adds it to the active
        /// document with a name made of this node's step id and the operand's text.
        /// </summary>
        private void addMesh(bool first, GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            // The factor is the database's SI scale times the CAD scale. Geometry is built in
            // model units and scaled just before it is added.
            double RhinoScaleFactor = Database.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
            ObjectAttributes atts = RhinoDoc.ActiveDoc.CreateDefaultAttributes();
            atts.Name = "Boolean " + StepId + " " + (first ? FirstOperand.ToString() : SecondOperand.ToString());
            // Only second operands get a forced colour: purple for a half-space cutter of a
            // difference, red for any other difference cutter, and green for union or intersection
            // operands. First operands keep the default attributes.
            if (!first)
            {
                if (mOperator == IfcBooleanOperator.DIFFERENCE)
                {
                    if (SecondOperand is IfcHalfSpaceSolid)
                        atts.ObjectColor = System.Drawing.Color.Purple;
                    else
                        atts.ObjectColor = System.Drawing.Color.Red;
                }
                else
                    atts.ObjectColor = System.Drawing.Color.Green;
                atts.ColorSource = ObjectColorSource.ColorFromObject;
            }
            // Nothing is added when the operand yields no geometry.
            GeometryBase rh = CreateOperandGeometry(first, options, cache);
            if (rh != null)
            {
                rh.Scale(RhinoScaleFactor);
                RhinoDoc.ActiveDoc.Objects.Add(rh, atts);
            }
        }
        /// <summary>
        /// Gets displayable geometry for one operand, trying GetBrepGeometry and then getBrep. Half
        /// spaces that yield neither are shown against the other operand: a polygonal bounded one
        /// trims the other operand's brep, and a plain one becomes a plane surface sized to the
        /// other operand's quick bounding box.
        /// </summary>
        internal GeometryBase CreateOperandGeometry(bool first, GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            double tol = options.Tolerance;
            IfcBooleanOperand op = first ? FirstOperand : SecondOperand;
            IfcBooleanOperand other = first ? SecondOperand : FirstOperand;
            // A missing operand, or one that is not a geometric representation item, gives null.
            if (op == null)
                return null;
            IfcGeometricRepresentationItem ri = op as IfcGeometricRepresentationItem;
            if (ri == null)
                return null;
            GeometryBase gb = ri.GetBrepGeometry(options, cache);
            if (gb != null)
                return gb;
            Brep br = ri.getBrep(options, cache);
            if (br != null)
                return br;
            IfcHalfSpaceSolid hs = op as IfcHalfSpaceSolid;
            if (hs == null)
                return null;
            IfcPolygonalBoundedHalfSpace pbhs = hs as IfcPolygonalBoundedHalfSpace;
            if (pbhs != null)
            {
                // The other operand must be a geometric representation item here, or this line
                // throws.
                br = (other as IfcGeometricRepresentationItem).getBrep(options, cache);
                return pbhs.TrimBrep(br, options, cache);
            }
            // The half space is shown as a finite planar patch spanning the other operand's box.
            Plane plane = hs.makePlane();
            BoundingBox bb = other.GetBoundingBox(false, tol);
            return PlaneSurface.CreateThroughBox(plane, bb).ToBrep();
        }
        /// <summary>
        /// Turns DIFFERENCE(E, H) or DIFFERENCE(DIFFERENCE(E, H2), H) into a single Extrusion,
        /// where E is a non-tapered extruded area solid and each H is a plain half space, not a
        /// polygonal bounded one. The path is shortened at the cut planes and the ends are mitered
        /// to them. Any other shape, or a cut that does not cross the whole section, returns null.
        /// </summary>
        internal Extrusion CreateTrimmedExtrusion(GeometryGenerateOptions options)
        {
            if (mOperator != IfcBooleanOperator.DIFFERENCE)
                return null;
            IfcBooleanOperand A = FirstOperand;
            IfcBooleanOperand B = SecondOperand;
            IfcHalfSpaceSolid hs = B as IfcHalfSpaceSolid;
            if (hs == null || hs is IfcPolygonalBoundedHalfSpace)
                return null;
            // pln is the outer cut. In the nested case, hs is reused below for the inner cut,
            // whose plane becomes mPlane2.
            Plane pln = hs.makePlane();
            Plane mPlane2 = Plane.Unset;
            IfcExtrudedAreaSolid extrusion = A as IfcExtrudedAreaSolid;
            Extrusion x = null;
            if (extrusion != null && !(extrusion is IfcExtrudedAreaSolidTapered))
                x = extrusion.CreateExtrusion(Transform.Identity, options, null);
            else
            {
                IfcBooleanResult mBoolRes = A as IfcBooleanResult;
                if (mBoolRes != null)
                {
                    if (mBoolRes.Operator == IfcBooleanOperator.DIFFERENCE)
                    {
                        extrusion = mBoolRes.FirstOperand as IfcExtrudedAreaSolid;
                        hs = mBoolRes.SecondOperand as IfcHalfSpaceSolid;
                        if (extrusion != null && !(extrusion is IfcExtrudedAreaSolidTapered) && hs != null && !(hs is IfcPolygonalBoundedHalfSpace))
                        {
                            x = extrusion.CreateExtrusion(Transform.Identity, options, null);
                            mPlane2 = hs.makePlane();
                        }
                    }
                }
            }
            if (x == null)
                return null;
            // The bounding box in the profile plane gives four edges running along that plane's Z
            // axis, one at each corner of the section. They are mapped to world coordinates so the
            // cut planes can be tested against them.
            Point3d from = x.PathStart; Point3d to = x.PathEnd;
            Plane lp = x.GetProfilePlane(0);
            BoundingBox lb = x.GetBoundingBox(lp);
            Line z1 = new Line(lb.Corner(true, true, true), lb.Corner(true, true, false)), z2 = new Line(lb.Corner(true, false, true), lb.Corner(true, false, false));
            Line z3 = new Line(lb.Corner(false, true, true), lb.Corner(false, true, false)), z4 = new Line(lb.Corner(false, false, true), lb.Corner(false, false, false));
            Transform Tlc = Transform.ChangeBasis(lp, Plane.WorldXY);
            z1.Transform(Tlc); z2.Transform(Tlc); z3.Transform(Tlc); z4.Transform(Tlc);
            Vector3d dir = to - from, depthNzDir = lp.YAxis;
            Line path = new Line(from, to);
            Vector3d miter1 = Vector3d.Unset, miter2 = Vector3d.Unset;
            double t = 0, t1 = 0, zPrm = 0;
            // A cut is accepted only when the plane crosses the path and all four corner edges
            // within their lengths, at parameters 0 to 1. That means it passes through the whole
            // section between the ends; otherwise null is returned.
            if (pln.IsValid)
            {
                if (!Intersection.LinePlane(path, pln, out t))
                    return null;
                if (0 > t || 1 < t)
                    return null;
                if (!Intersection.LinePlane(z1, pln, out zPrm) || zPrm < 0 || zPrm > 1)
                    return null;
                if (!Intersection.LinePlane(z2, pln, out zPrm) || zPrm < 0 || zPrm > 1)
                    return null;
                if (!Intersection.LinePlane(z3, pln, out zPrm) || zPrm < 0 || zPrm > 1)
                    return null;
                if (!Intersection.LinePlane(z4, pln, out zPrm) || zPrm < 0 || zPrm > 1)
                    return null;
                // The angle between the path and the plane's Z axis decides which end is cut.
                // Example: a path from (0,0,0) to (0,0,10) with a plane at z = 2 whose Z axis is
                // +Z gives angle 0. The start then moves to (0,0,2), and +Z becomes the start
                // miter normal.
                double angle1 = BasicOpenNurbs.calcAngleBetweenVectors(dir, pln.ZAxis);
                if (mPlane2.IsValid)
                {
                    if (!Intersection.LinePlane(path, mPlane2, out t1))
                        return null;
                    if (0 > t1 || 1 < t1)
                        return null;
                    if (!Intersection.LinePlane(z1, mPlane2, out zPrm) || zPrm < 0 || zPrm > 1)
                        return null;
                    if (!Intersection.LinePlane(z2, mPlane2, out zPrm) || zPrm < 0 || zPrm > 1)
                        return null;
                    if (!Intersection.LinePlane(z3, mPlane2, out zPrm) || zPrm < 0 || zPrm > 1)
                        return null;
                    if (!Intersection.LinePlane(z4, mPlane2, out zPrm) || zPrm < 0 || zPrm > 1)
                        return null;

                    double angle2 = BasicOpenNurbs.calcAngleBetweenVectors(dir, mPlane2.ZAxis);
                    // With two cuts, they must trim opposite ends; if both planes face the same
                    // way relative to the path, null is returned.
                    if (angle1 < ggBasic.HALFPI)
                    {
                        if (angle2 < ggBasic.HALFPI)
                            return null;
                        from = path.PointAt(t); miter1 = pln.ZAxis;
                        to = path.PointAt(t1); miter2 = -mPlane2.ZAxis;
                    }
                    else
                    {
                        if (angle2 > ggBasic.HALFPI)
                            return null;
                        from = path.PointAt(t1);  miter1 = mPlane2.ZAxis;
                        to = path.PointAt(t); miter2 = -pln.ZAxis;
                    }
                }
                else
                {
                    // Single cut: below a right angle the start is trimmed, otherwise the end,
                    // which takes the negated plane axis as its miter.
                    if (angle1 < ggBasic.HALFPI)
                    {
                        from = path.PointAt(t); miter1 = pln.ZAxis;
                    }
                    else
                    {
                        to = path.PointAt(t); miter2 = -pln.ZAxis;
                    }
                }

            }
            else if (mPlane2.IsValid)
            {
                // Only the inner cut is valid here. It gets the same crossing tests and choice of
                // end as the single-cut case.
                if (!Intersection.LinePlane(path, mPlane2, out t1) || t1 < 0 || t1 > 1)
                    return null;
                if (!Intersection.LinePlane(z1, mPlane2, out zPrm) || zPrm < 0 || zPrm > 1)
                    return null;
                if (!Intersection.LinePlane(z2, mPlane2, out zPrm) || zPrm < 0 || zPrm > 1)
                    return null;
                if (!Intersection.LinePlane(z3, mPlane2, out zPrm) || zPrm < 0 || zPrm > 1)
                    return null;
                if (!Intersection.LinePlane(z4, mPlane2, out zPrm) || zPrm < 0 || zPrm > 1)
                    return null;
                double angle2 = BasicOpenNurbs.calcAngleBetweenVectors(dir, mPlane2.ZAxis);
                if (angle2 < ggBasic.HALFPI)
                {
                    from = path.PointAt(t1);
                    miter1 = mPlane2.ZAxis;
                }
                else
                {
                    to = path.PointAt(t1);
                    miter2 = -mPlane2.ZAxis;
                }
            }

            // plane3 has its X axis along the path and its Y axis perpendicular to both the path
            // and the profile plane's Y axis.
            Vector3d z = Vector3d.CrossProduct(depthNzDir, dir);

            Plane plane3 = new Plane(Point3d.Origin, dir, z);

            // The up direction is read from the current path before SetPathAndUp changes it, so
            // the profile keeps its orientation.
            Vector3d zDir = x.GetPathPlane(0).YAxis;
            x.SetPathAndUp(from, to, zDir);
            // Miter normals are set in the extrusion's own frame. The world vector is remapped
            // into plane3, and its components are rotated so the part along the path lands in Z.
            // Example: a miter equal to the path direction maps to (1,0,0) in plane3 and is stored
            // as (0,0,1).
            if (miter1.IsValid)
            {
                Point3d m1 = new Point3d(miter1.X, miter1.Y, miter1.Z);
                m1.Transform(Transform.ChangeBasis(Plane.WorldXY, plane3));
                x.MiterPlaneNormalAtStart = new Vector3d(m1.Y, m1.Z, m1.X);
            }
            if (miter2.IsValid)
            {
                Point3d m2 = new Point3d(miter2.X, miter2.Y, miter2.Z);
                m2.Transform(Transform.ChangeBasis(Plane.WorldXY, plane3));
                x.MiterPlaneNormalAtEnd = new Vector3d(m2.Y, m2.Z, m2.X);
            }
            // The extrusion is validated after its path and miters change; an invalid one gives
            // null.
            if (!x.IsValid)
                return null;
            return x;
        }
        /// <summary>
        /// Attributes from the base are applied first and the first operand's afterwards, so the
        /// first operand's settings take over where it sets them. The second operand is not
        /// consulted.
        /// </summary>
        public override void SetAtts(ObjectAttributes atts, IfcObjectDefinition.RhinoGenerateOptions options, IfcObjectDefinition.RhinoFactory factory, bool ignoreLayer)
        {
            base.SetAtts(atts, options, factory, ignoreLayer);
            FirstOperand.SetAtts(atts, options, factory, ignoreLayer);
        }
        /// <summary>
        /// Subtracts an extrusion cutter from firstBr. When the cutter's profile is a polyline,
        /// profile edges lying on a side of firstBr's box, measured in the cutter's profile plane,
        /// are pushed outward before the boolean. If the boxes do not overlap, the boolean fails or
        /// the result is invalid, firstBr is returned unchanged. Only the first of several results
        /// is kept.
        /// </summary>
        internal static Brep TrimBrepWithExtrusion(Brep firstBr, Extrusion mSecondBr, double tol)
        {
            Extrusion secondBr = mSecondBr.Duplicate() as Extrusion;
            Plane pln = Plane.Unset; Line path = Line.Unset;
            // Returns the profile curves together with the path line and the profile plane. The
            // plane's origin is then moved to the path start before both boxes are measured in it.
            List<Curve> curves = IfcExtrudedAreaSolid.GetProfileCurves(mSecondBr, out path, out pln, tol, 0.0017453292519943296);
            pln.Origin = path.From;
            BoundingBox firstBrBb = firstBr.GetBoundingBox(pln);
            BoundingBox secondBrBb = secondBr.GetBoundingBox(pln);
            // These two tests reject cutters whose box misses firstBr's box, or overlaps it by no
            // more than tol, along Z, X or Y of that plane.
            if (secondBrBb.Min.Z > firstBrBb.Max.Z - tol || secondBrBb.Max.Z < firstBrBb.Min.Z + tol || secondBrBb.Min.X > firstBrBb.Max.X - tol)
                return firstBr;
            if (secondBrBb.Max.X < firstBrBb.Min.X + tol || secondBrBb.Min.Y > firstBrBb.Max.Y - tol || secondBrBb.Max.Y < firstBrBb.Min.Y + tol)
            {
                return firstBr;
            }
                
            double targMinX = firstBrBb.Min.X, targMaxX = firstBrBb.Max.X;
            double targMinY = firstBrBb.Min.Y, targMaxY = firstBrBb.Max.Y;
            // The push distance is one twentieth of the cutter's box diagonal; a diagonal of 2.0
            // gives 0.1.
            double extend = secondBrBb.Diagonal.Length / 20;

            Polyline pl = null;
            if (curves[0].TryGetPolyline(out pl))
            {
                // When the cutter's centre lies on the +X side of the target's minimum X, every
                // profile edge whose two ends both sit within tol of that X is moved to targMinX -
                // extend. The closing vertex repeats the first, so moving either one copies it to
                // the other. The three blocks below do the same for maximum X, minimum Y and
                // maximum Y.
                if (secondBrBb.Center.X > targMinX)
                {
                    Point3d p1 = pl[0];
                    for (int i = 1; i < pl.Count; i++)
                    {
                        Point3d p2 = pl[i];
                        if (Math.Abs(p1.X - targMinX) < tol && Math.Abs(p2.X - targMinX) < tol)
                        {
                            pl[i-1] = new Point3d(targMinX - extend, p1.Y, 0);
                            pl[i] = new Point3d(targMinX - extend, p2.Y, 0);
                            if(i == 1)
                                pl[pl.Count - 1]=pl[0];
                            else if(i==pl.Count - 1)
                                pl[0] = pl[pl.Count - 1];
                        }
                        p1 = p2;
                    }
                }
                if (secondBrBb.Center.X < targMaxX)
                {
                    Point3d p1 = pl[0];
                    for (int i = 1; i < pl.Count; i++)
                    {
                        Point3d p2 = pl[i];
                        if (Math.Abs(p1.X - targMaxX) < tol && Math.Abs(p2.X - targMaxX) < tol)
                        {
                            pl[i-1] = new Point3d(targMaxX + extend, p1.Y, 0);
                            pl[i] = new Point3d(targMaxX + extend, p2.Y, 0);
                            if (i == 1)
                                pl[pl.Count - 1] = pl[0];
                            else if (i == pl.Count - 1)
                                pl[0] = pl[pl.Count - 1];
                        }
                        p1 = p2;
                    }
                }
                if (secondBrBb.Center.Y > targMinY)
                {
                    Point3d p1 = pl[0];
                    for (int i = 1; i < pl.Count; i++)
                    {
                        Point3d p2 = pl[i];
                        if (Math.Abs(p1.Y - targMinY) < tol && Math.Abs(p2.Y - targMinY) < tol)
                        {
                            pl[i-1] = new Point3d(p1.X, targMinY - extend, 0);
                            pl[i] = new Point3d(p2.X, targMinY - extend, 0);
                            if (i == 1)
                                pl[pl.Count - 1] = pl[0];
                            else if (i == pl.Count - 1)
                                pl[0] = pl[pl.Count - 1];
                        }
                        p1 = p2;
                    }
                }
                if (secondBrBb.Center.Y < targMaxY)
                {
                    Point3d p1 = pl[0];
                    for (int i = 1; i < pl.Count; i++)
                    {
                        Point3d p2 = pl[i];
                        if (Math.Abs(p1.Y - targMaxY) < tol && Math.Abs(p2.Y - targMaxY) < tol)
                        {
                            pl[i-1] = new Point3d(p1.X, targMaxY + extend, 0);
                            pl[i] = new Point3d(p2.X, targMaxY + extend, 0);
                            if (i == 1)
                                pl[pl.Count - 1] = pl[0];
                            else if (i == pl.Count - 1)
                                pl[0] = pl[pl.Count - 1];
                        }
                        p1 = p2;
                    }
                }

                // The cutter is rebuilt from the edited profile on the same path and up direction.
                // Miter normals are carried over from the input extrusion when it has them.
                secondBr=new Extrusion();
                secondBr.SetOuterProfile(new PolylineCurve(pl), true);
                secondBr.SetPathAndUp(path.From, path.To, pln.YAxis);
                if (mSecondBr.IsMiteredAtStart)
                    secondBr.MiterPlaneNormalAtStart = mSecondBr.MiterPlaneNormalAtStart;
                if (mSecondBr.IsMiteredAtEnd)
                    secondBr.MiterPlaneNormalAtEnd = mSecondBr.MiterPlaneNormalAtEnd;
            }
            // A null brep from the cutter, edited or not, leaves firstBr unchanged.
            Brep z = secondBr.ToBrep();
            if (z == null)
                return firstBr;
            Brep[] results = Brep.CreateBooleanDifference(firstBr, z, tol);
            if (results == null || results.Length == 0)
                return firstBr;
            if (!results[0].IsValid)
                return firstBr;
            return results[0];
        }
        /// <summary>
        /// Public wrapper over getBrep; it evaluates without an OperandPlan.
        /// </summary>
        public Brep GetBrep(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            return getBrep(options, cache);
        }
        internal override Brep getBrep(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            return GenerateBrep(options, null, cache);
        }
        /// <summary>
        /// Recursive boolean evaluation. It uses the plan's result when one is given and succeeds.
        /// Otherwise it builds the first operand as a solid, handles a half-space cutter specially,
        /// builds the second operand and applies the operator. Most failures log a message and
        /// return the first brep unchanged. Null comes back only when an operand is not a
        /// representation item, the first brep cannot be built, or the operator is none of the
        /// three handled.
        /// </summary>
        internal Brep GenerateBrep(GeometryGenerateOptions options, OperandPlan plan, IfcProduct.GeometryCache cache)
        {
            Brep result = null;
            // Operand breps are requested with EnforceSolids set. A copy is made when needed, so
            // the caller's options are not modified.
            GeometryGenerateOptions solidOptions = options;
            if (!options.EnforceSolids)
            {
                solidOptions = new GeometryGenerateOptions(options);
                solidOptions.EnforceSolids = true;
            }
            if (plan != null)
            {
                result = plan.GetBrepResult(cache);
                if (result != null)
                    return result;
            }
            IfcRepresentationItem firstItem = FirstOperand as IfcRepresentationItem;
            IfcRepresentationItem secondItem = SecondOperand as IfcRepresentationItem;
            double tol = options.Tolerance;
            if (firstItem == null || secondItem == null)
                return null;
            Brep firstBrep = null;
            // An extruded first operand is built as an Extrusion and converted, and that path is
            // kept only when the result is valid and solid. Anything else falls back to the
            // operand's own getBrep.
            IfcExtrudedAreaSolid firstExtrusion = firstItem as IfcExtrudedAreaSolid;
            if (firstExtrusion != null)
            {
                Extrusion extrusion = firstExtrusion.CreateExtrusion(Transform.Identity, options, cache);
                if (extrusion != null && extrusion.IsValid && extrusion.IsSolid)
                    firstBrep = extrusion.ToBrep(true);
            }
            if (firstBrep == null || !firstBrep.IsValid || !firstBrep.IsSolid)
                firstBrep = firstItem.getBrep(solidOptions, cache);
            if (firstBrep == null)
                return null;
            // Inward-facing solids are flipped so the booleans see outward normals.
            if (firstBrep.SolidOrientation == BrepSolidOrientation.Inward)
                firstBrep.Flip();
            IfcHalfSpaceSolid halfSpace = secondItem as IfcHalfSpaceSolid;
            // A difference with a half space uses the half space's own subtraction; when that
            // fails, the general path below is tried. Union or intersection with a half space is
            // not evaluated: a message is logged and the first brep is returned.
            if (halfSpace != null)
            {
                if (mOperator == IfcBooleanOperator.DIFFERENCE)
                {
                    result = halfSpace.SubtractFrom(firstBrep, options, cache);
                    if (result != null)
                        return result;
                }
                else
                {
                    ggBasic.printMessage(StringTable.DecodeString(63179) + StepId.ToString());
                    return firstBrep;
                }
            }
            Brep secondBrep = null;
            // For a difference, the cutter is first asked for a brep with the first brep as
            // context. Its plain getBrep, with the caller's options, is the fallback.
            if (mOperator == IfcBooleanOperator.DIFFERENCE && secondItem != null)
                secondItem.TryGetBrep(Plane.WorldXY, new Brep[] { firstBrep }, solidOptions, cache, ref secondBrep);
            if (secondBrep == null)
                secondBrep = secondItem.getBrep(options, cache);
            if (secondBrep == null)
                return firstBrep;
            if (secondBrep.SolidOrientation == BrepSolidOrientation.Inward)
                secondBrep.Flip();
            if (mOperator == IfcBooleanOperator.DIFFERENCE)
            {
                // In precise mode, a cutter whose extrusion direction is parallel to Z and that
                // shares the bottom or top level of the first brep is doubled in height away from
                // that face. Example: cutter z 0..3 and first brep z 0..5 have matching bottoms,
                // so the cutter is scaled by 2 in Z about z = 3 and spans -3..3. Both checks use
                // boxes measured before either scaling.
                if (options.Precise)
                {
                    BoundingBox firstBox = firstBrep.GetBoundingBox(true);
                    BoundingBox secondBox = secondBrep.GetBoundingBox(true);
                    if (Math.Abs(firstBox.Min.Z - secondBox.Min.Z) < options.Tolerance)
                    {
                        Curve profile = null;
                        List<Curve> innerProfiles = new List<Curve>();
                        Vector3d direction = Vector3d.Unset;
                        if (BrepExtruder.TryGetExtrusionProfile(secondBrep, ref profile, innerProfiles, ref direction, tol, options.AngleTolerance) && direction.IsParallelTo(Vector3d.ZAxis, options.AngleTolerance) != 0)
                            secondBrep.Transform(Transform.Scale(new Plane(secondBox.Max, Vector3d.ZAxis), 1, 1, 2));
                    }
                    if (Math.Abs(firstBox.Max.Z - secondBox.Max.Z) < tol)
                    {
                        Curve profile = null;
                        List<Curve> innerProfiles = new List<Curve>();
                        Vector3d direction = Vector3d.Unset;
                        if (BrepExtruder.TryGetExtrusionProfile(secondBrep, ref profile, innerProfiles, ref direction, tol, options.AngleTolerance) && direction.IsParallelTo(Vector3d.ZAxis, options.AngleTolerance) != 0)
                            secondBrep.Transform(Transform.Scale(new Plane(secondBox.Min, Vector3d.ZAxis), 1, 1, 2));
                    }
                }
                double deviation = options.DeviationTolerance;
                // The boolean uses the deviation tolerance. On failure, a revolved cutter is
                // turned a quarter turn about its own axis and tried once more with the model
                // tolerance.
                List<Brep> differences = BrepExtruder.BooleanDifference(firstBrep, secondBrep, deviation);
                if (differences == null)
                {
                    IfcRevolvedAreaSolid revolved = secondItem as IfcRevolvedAreaSolid;
                    if (revolved != null)
                    {
                        Line axis = revolved.Axis.AxisLine;
                        axis.Transform(revolved.getTransform());
                        secondBrep.Transform(Transform.Rotation(Math.PI / 2, axis.To - axis.From, axis.From));
                        differences = BrepExtruder.BooleanDifference(firstBrep, secondBrep, tol);
                    }
                    if (differences == null)
                    {
                        ggBasic.printMessage(StringTable.DecodeString(61651) + StepId.ToString());
                        return firstBrep;
                    }
                }
                result = differences[0];
                // With several pieces, the one whose box centre is nearest to the first brep's box
                // centre is kept.
                if (differences.Count > 1)
                {
                    BoundingBox firstBox = firstBrep.GetBoundingBox(true);
                    result = differences[0];
                    BoundingBox box = result.GetBoundingBox(true);
                    double closest = box.Center.DistanceTo(firstBox.Center);
                    foreach (Brep difference in differences)
                    {
                        box = difference.GetBoundingBox(true);
                        double distance = box.Center.DistanceTo(firstBox.Center);
                        if (distance < closest)
                        {
                            closest = distance;
                            result = difference;
                        }
                    }
                }
                // Kinked faces are split before the difference is returned.
                result.Faces.SplitKinkyFaces();
                return result;
            }
            // Intersection is tried at twice the tolerance, then at twice the deviation tolerance.
            // Only the first result is returned, or the first brep on failure.
            if (mOperator == IfcBooleanOperator.INTERSECTION)
            {
                Brep[] intersections = Brep.CreateBooleanIntersection(firstBrep, secondBrep, 2 * options.Tolerance);
                if (intersections == null || intersections.Length < 1)
                    intersections = Brep.CreateBooleanIntersection(firstBrep, secondBrep, 2 * options.DeviationTolerance);
                if (intersections == null || intersections.Length < 1)
                {
                    ggBasic.printMessage(StringTable.DecodeString(36579) + StepId.ToString());
                    return firstBrep;
                }
                return intersections[0];
            }
            // Union is retried at the looser tolerance unless exactly one brep came back.
            if (mOperator == IfcBooleanOperator.UNION)
            {
                Brep[] unions = Brep.CreateBooleanUnion(new Brep[] { firstBrep, secondBrep }, 2 * options.Tolerance);
                if (unions == null || unions.Length != 1)
                    unions = Brep.CreateBooleanUnion(new Brep[] { firstBrep, secondBrep }, 2 * options.DeviationTolerance);
                // On total failure one input is returned. The choice uses Vector3d's > operator on
                // the box diagonals, which orders by X, then Y, then Z, not by length; the second
                // brep wins unless the first diagonal compares greater.
                if (unions == null || unions.Length == 0)
                {
                    ggBasic.printMessage(StringTable.DecodeString(36573) + StepId.ToString());
                    BoundingBox firstBox = firstBrep.GetBoundingBox(false);
                    BoundingBox secondBox = secondBrep.GetBoundingBox(false);
                    if (!(firstBox.Diagonal > secondBox.Diagonal))
                        return secondBrep;
                    return firstBrep;
                }
                // A single merged result has its coplanar faces joined.
                result = unions[0];
                result.MergeCoplanarFaces(tol);
                return result;
            }
            return null;
        }
        /// <summary>
        /// Rewrites a chain of differences in place. Cutters repeated by step id are dropped, and
        /// cutters whose cut on the base solid acts like one plane become half-space nodes sitting
        /// directly on the base. Cutters lying behind a recorded cut plane are also dropped.
        /// Returns the new top node when anything changed, else null. For a union whose operands
        /// touch on coplanar faces, it returns their merged solid as a new faceted brep, else null.
        /// </summary>
        internal IfcGeometricRepresentationItem SimplifyOperands(GeometryGenerateOptions options)
        {
            double tol = options.Tolerance;
            if (Operator == IfcBooleanOperator.DIFFERENCE)
            {
                // results[0] is this node and the last entry is the deepest difference; baseItem
                // ends as the first operand below that last difference.
                List<IfcBooleanResult> results = new List<IfcBooleanResult>();
                results.Add(this);
                IfcRepresentationItem baseItem = FirstOperand as IfcRepresentationItem;
                IfcBooleanResult booleanResult = baseItem as IfcBooleanResult;
                while (booleanResult != null && booleanResult.Operator == IfcBooleanOperator.DIFFERENCE)
                {
                    results.Add(booleanResult);
                    baseItem = booleanResult.FirstOperand as IfcRepresentationItem;
                    booleanResult = baseItem as IfcBooleanResult;
                }
                bool changed = false;
                // The base is evaluated once, and every cutter is tested against this same brep,
                // without the cuts of the other nodes.
                Brep baseBrep = baseItem.getBrep(options, null);
                List<int> stepIds = new List<int>();
                List<Plane> cutPlanes = new List<Plane>();
                // Walks from the deepest node upward, so the deepest copy of a repeated cutter is
                // kept and the higher copies are removed.
                for (int i = results.Count - 1; i >= 0; i--)
                {
                    IfcBooleanResult result = results[i];
                    IfcBooleanOperand operand = result.SecondOperand;
                    if (stepIds.Contains(operand.StepId))
                    {
                        changed = true;
                        results.RemoveAt(i);
                        continue;
                    }
                    stepIds.Add(operand.StepId);
                    // Half-space cutters are kept, and their planes are recorded for the removal
                    // pass.
                    IfcHalfSpaceSolid halfSpace = operand as IfcHalfSpaceSolid;
                    if (halfSpace != null)
                    {
                        cutPlanes.Add(halfSpace.makePlane());
                        continue;
                    }
                    Brep cutter = (operand as IfcRepresentationItem).getBrep(options, null);
                    if (cutter == null)
                        continue;
                    Curve[] curves = new Curve[0];
                    Point3d[] points = new Point3d[0];
                    // Cutters that do not meet the base's surface are left untouched.
                    if (!Intersection.BrepBrep(cutter, baseBrep, tol, out curves, out points) || curves == null || curves.Length == 0)
                        continue;
                    Curve firstCurve = curves[0];
                    Plane plane = Plane.Unset;
                    // The intersection curves must lie in one plane. With a linear first curve,
                    // the plane comes from it and the second curve, either through three points or
                    // from that curve's own plane. Each further linear curve must have both ends
                    // within tol of the plane, and each other curve must be planar, with its plane
                    // origin on the plane and a parallel normal.
                    if (firstCurve.IsLinear(tol) && curves.Length > 1)
                    {
                        Curve secondCurve = curves[1];
                        if (secondCurve.IsLinear(tol))
                            plane = new Plane(firstCurve.PointAtStart, firstCurve.PointAtEnd, secondCurve.PointAtStart);
                        else
                            secondCurve.TryGetPlane(out plane, tol);
                        if (plane.IsValid)
                        {
                            for (int j = 2; j < curves.Length; j++)
                            {
                                if (curves[j].IsLinear(tol))
                                {
                                    Point3d start = Point3d.Unset, end = Point3d.Unset;
                                    plane.RemapToPlaneSpace(curves[j].PointAtStart, out start);
                                    plane.RemapToPlaneSpace(curves[j].PointAtEnd, out end);
                                    if (!(Math.Abs(start.Z) > tol) && !(Math.Abs(end.Z) > tol))
                                        continue;
                                    plane = Plane.Unset;
                                    break;
                                }
                                Plane curvePlane = Plane.Unset;
                                Point3d origin = Point3d.Origin;
                                if (curves[j].TryGetPlane(out curvePlane, tol) && plane.RemapToPlaneSpace(curvePlane.Origin, out origin) && !(Math.Abs(origin.Z) > tol) && curvePlane.Normal.IsParallelTo(plane.Normal, 0.0017453292519943296) != 0)
                                    continue;
                                plane = Plane.Unset;
                                break;
                            }
                        }
                    }
                    else if (firstCurve.TryGetPlane(out plane, tol))
                    {
                        for (int j = 1; j < curves.Length; j++)
                        {
                            Plane curvePlane = Plane.Unset;
                            Point3d origin = Point3d.Origin;
                            if (curves[j].TryGetPlane(out curvePlane, tol) && plane.RemapToPlaneSpace(curvePlane.Origin, out origin) && !(Math.Abs(origin.Z) > tol) && curvePlane.Normal.IsParallelTo(plane.Normal, 0.0017453292519943296) != 0)
                                continue;
                            plane = Plane.Unset;
                            break;
                        }
                    }
                    if (!plane.IsValid)
                        continue;
                    // Splitting the base by the cutter gives the pieces used below to decide
                    // whether the cutter acts as a plane.
                    Brep[] pieces = baseBrep.Split(cutter, tol);
                    BoundingBox bbox = cutter.GetBoundingBox(true);
                    // Orients the plane so its normal points away from the cutter's box centre;
                    // negating YAxis flips the normal.
                    if (bbox.Center.DistanceTo(plane.Origin + plane.Normal) < bbox.Center.DistanceTo(plane.Origin - plane.Normal))
                        plane = new Plane(plane.Origin, plane.XAxis, -plane.YAxis);
                    bool isPlanarCut = false;
                    // The cutter did not split the base, so the base is split by a plane patch
                    // through its box, inflated by 1.2 times the diagonal. The cut counts as
                    // planar when exactly one piece lies on the normal side and every other piece
                    // has all its box corners either on the plane or inside the cutter.
                    if (pieces == null || pieces.Length < 2)
                    {
                        bbox = baseBrep.GetBoundingBox(true);
                        bbox.Inflate(bbox.Diagonal.Length * 1.2);
                        PlaneSurface surface = PlaneSurface.CreateThroughBox(plane, bbox);
                        pieces = baseBrep.Split(surface.ToBrep(), tol);
                        int count = 0;
                        if (pieces != null)
                        {
                            foreach (Brep piece in pieces)
                            {
                                bbox = piece.GetBoundingBox(plane);
                                if (bbox.Min.Z > -tol)
                                {
                                    count++;
                                    if (count <= 1)
                                        continue;
                                    break;
                                }
                                Point3d[] corners = bbox.GetCorners();
                                isPlanarCut = true;
                                foreach (Point3d corner in corners)
                                {
                                    Point3d local = Point3d.Unset;
                                    plane.RemapToPlaneSpace(corner, out local);
                                    if (Math.Abs(local.Z) > tol && !cutter.IsPointInside(corner, tol, true))
                                    {
                                        isPlanarCut = false;
                                        break;
                                    }
                                }
                                if (!isPlanarCut)
                                {
                                    count = 2;
                                    break;
                                }
                            }
                            isPlanarCut = count == 1;
                        }
                    }
                    else
                    {
                        // The cutter split the base. Each piece reaching more than tol above the
                        // plane adds one to the count, and one more if it also reaches below. The
                        // cut is planar when exactly one piece lies on the normal side without
                        // crossing the plane.
                        int count = 0;
                        foreach (Brep piece in pieces)
                        {
                            bbox = piece.GetBoundingBox(plane);
                            if (bbox.Max.Z > tol)
                            {
                                count++;
                                if (bbox.Min.Z < -tol)
                                    count++;
                                if (count > 1)
                                    break;
                            }
                        }
                        isPlanarCut = count == 1;
                    }
                    // The node is recast as a plane cut. Its cutter becomes a half space on the
                    // plane, its first operand becomes the base item, and it moves to the end of
                    // results so the relinking below puts it directly on the base. It has already
                    // been visited, so the downward loop does not see it again.
                    if (isPlanarCut)
                    {
                        cutPlanes.Add(plane);
                        changed = true;
                        result.SecondOperand = new IfcHalfSpaceSolid(new IfcPlane(Database, plane), true);
                        result.FirstOperand = baseItem as IfcBooleanOperand;
                        results.RemoveAt(i);
                        results.Add(result);
                    }
                }
                // Relinks from the second-deepest entry upward, setting each first operand to the
                // entry below it. A non-half-space cutter whose box corners all lie more than tol
                // behind the first plane in cutPlanes is removed instead; removed is not reset
                // between planes.
                for (int i = results.Count - 2; i >= 0; i--)
                {
                    IfcBooleanOperand operand = results[i].SecondOperand;
                    if (!(operand is IfcHalfSpaceSolid))
                    {
                        BoundingBox bbox = operand.GetBoundingBox(true, tol);
                        Point3d[] corners = bbox.GetCorners();
                        bool removed = true;
                        foreach (Plane cutPlane in cutPlanes)
                        {
                            foreach (Point3d corner in corners)
                            {
                                Point3d local = Point3d.Unset;
                                if (!cutPlane.RemapToPlaneSpace(corner, out local) || local.Z > -tol)
                                {
                                    removed = false;
                                    break;
                                }
                            }
                            if (removed)
                            {
                                results.RemoveAt(i);
                                changed = true;
                                break;
                            }
                        }
                        if (removed)
                            continue;
                    }
                    results[i].FirstOperand = results[i + 1];
                }
                // results[0] may no longer be this node, if this node was dropped or recast, so
                // the returned item, not this, is the new top of the chain.
                if (changed)
                    return results[0];
            }
            else if (mOperator == IfcBooleanOperator.UNION)
            {
                // For a union, both operands must yield breps, or null is returned.
                Brep firstBrep = (FirstOperand as IfcRepresentationItem).getBrep(options, null);
                Brep secondBrep = (SecondOperand as IfcRepresentationItem).getBrep(options, null);
                if (firstBrep == null || secondBrep == null)
                    return null;
                List<Plane> planes = new List<Plane>();
                List<BoundingBox> boxes = new List<BoundingBox>();
                double angleTolerance = 0.0017453292519943296;
                // Planar faces of the first brep are collected together with their boxes, using
                // the deviation tolerance to test planarity.
                foreach (BrepFace face in firstBrep.Faces)
                {
                    Plane facePlane = Plane.Unset;
                    if (face.TryGetPlane(out facePlane, options.DeviationTolerance))
                    {
                        planes.Add(facePlane);
                        boxes.Add(face.GetBoundingBox(true));
                    }
                }
                if (planes.Count > 0)
                {
                    foreach (BrepFace face in secondBrep.Faces)
                    {
                        Plane facePlane = Plane.Unset;
                        if (!face.TryGetPlane(out facePlane, tol))
                            continue;
                        for (int i = 0; i < planes.Count; i++)
                        {
                            Plane plane = planes[i];
                            // A face of the second brep counts as touching when its plane origin
                            // is within tol of a face plane of the first brep, their normals are
                            // parallel within the fixed angle tolerance, and the face boxes
                            // overlap.
                            if (plane.ClosestPoint(facePlane.Origin).DistanceTo(facePlane.Origin) < tol && plane.Normal.IsParallelTo(facePlane.Normal, angleTolerance) != 0 && BoundingBox.Intersection(face.GetBoundingBox(true), boxes[i]).IsValid)
                            {
                                // Only a single-piece union is kept. It is turned outward, its
                                // coplanar faces are merged and, if the faces validate, it is
                                // returned as a new faceted brep. Otherwise the loop goes on with
                                // the updated first brep.
                                Brep[] unions = Brep.CreateBooleanUnion(new List<Brep>() { firstBrep, secondBrep }, Database.Tolerance);
                                if (unions != null && unions.Length == 1)
                                {
                                    firstBrep = unions[0];
                                    if (firstBrep.SolidOrientation == BrepSolidOrientation.Inward)
                                        firstBrep.Flip();
                                    firstBrep.MergeCoplanarFaces(Database.Tolerance);
                                    if (IfcConnectedFaceSet.ValidateFaces(firstBrep, options) != null)
                                        return new IfcFacetedBrep(IfcClosedShell.CreateFromBrep(Database, firstBrep, new GeometryToIfcOptions(options.Tolerance, Database)));
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// The quick box of a difference or an intersection is the first operand's box, which
        /// contains the result; a union joins both operand boxes. Accurate boxes come from the base
        /// class.
        /// </summary>
        public override BoundingBox GetBoundingBox(bool accurate, double tol)
        {
            if (accurate)
                return base.GetBoundingBox(accurate, tol);
            if (mOperator == IfcBooleanOperator.UNION)
            {
                BoundingBox bb = FirstOperand.GetBoundingBox(false, tol);
                bb.Union(SecondOperand.GetBoundingBox(false, tol));
                return bb;
            }
            return FirstOperand.GetBoundingBox(false, tol);
        }
        /// <summary>
        /// Walks a difference chain, adding each cutter to operands once, and returns the swept
        /// solid at its base. The list is filled even when null is returned, for a level that is
        /// not a difference or a base that is not a swept solid.
        /// </summary>
        internal IfcSweptAreaSolid FindSweptAreaSolid(List<IfcBooleanOperand> operands)
        {
            if (mOperator != IfcBooleanOperator.DIFFERENCE)
                return null;
            IfcBooleanOperand second = SecondOperand;
            if (second != null && !operands.Contains(second))
                operands.Add(second);
            IfcBooleanOperand first = FirstOperand;
            IfcSweptAreaSolid sweptAreaSolid = first as IfcSweptAreaSolid;
            if (sweptAreaSolid != null)
                return sweptAreaSolid;
            IfcBooleanResult booleanResult = first as IfcBooleanResult;
            if (booleanResult != null)
                return booleanResult.FindSweptAreaSolid(operands);
            return null;
        }
        /// <summary>
        /// Same rule as the overload without a plane, measured in plane's coordinates.
        /// </summary>
        public override BoundingBox GetBoundingBox(Plane plane, bool accurate, double tol)
        {
            if (accurate)
                return base.GetBoundingBox(plane, accurate, tol);
            if (mOperator == IfcBooleanOperator.UNION)
            {
                BoundingBox bb = FirstOperand.GetBoundingBox(plane, false, tol);
                bb.Union(SecondOperand.GetBoundingBox(plane, false, tol));
                return bb;
            }
            return FirstOperand.GetBoundingBox(plane, false, tol);
        }

        /// <summary>
        /// Flat form of a chain of differences: fo is the base item, halfSpaces_in holds cutters of
        /// the exact class IfcHalfSpaceSolid, and remaindered_in holds the other cutters. It builds
        /// the result either as an Extrusion or by applying the cuts to a brep.
        /// </summary>
        internal class OperandPlan
        {
            /// <summary>
            /// Used by Create, which fills the fields afterwards.
            /// </summary>
            internal OperandPlan(GeometryGenerateOptions options)
            {
                generateOptions(options);
            }
            /// <summary>
            /// Used for leftover cuts on an existing brep. fo stays null here, and GetBrepResult
            /// needs it, so such a plan serves ApplyHalfSpaceCuts.
            /// </summary>
            internal OperandPlan(IfcBooleanResult br, List<IfcHalfSpaceSolid> halfSpaces, List<IfcBooleanOperand> remainder, GeometryGenerateOptions options)
            {
                this.mBreap = br;
                halfSpaces_in.AddRange(halfSpaces);
                remaindered_in.AddRange(remainder);

                generateOptions(options);
            }
            /// <summary>
            /// Works on a copy with UseAlternateSweptPlane set, so the caller's options stay
            /// unchanged.
            /// </summary>
            private void generateOptions(GeometryGenerateOptions options)
            {
                opts = new GeometryGenerateOptions(options);
                opts.UseAlternateSweptPlane = true;
            }

            GeometryGenerateOptions opts;
            IfcBooleanResult mBreap = null;
            IfcRepresentationItem fo;
            List<IfcBooleanOperand> remaindered_in = new List<IfcBooleanOperand>();
            List<IfcHalfSpaceSolid> halfSpaces_in = new List<IfcHalfSpaceSolid>();
            List<Plane> pieceCuts_in = new List<Plane>();
            /// <summary>
            /// Walks down the first-operand chain, sorting each cutter into half spaces, extruded
            /// area solids and others. The others are stored first, ordered by quick box diagonal
            /// with the largest first, followed by the extrusions ordered by their profile's box
            /// diagonal, largest first. Returns null if any level is not a difference or has no
            /// first operand.
            /// </summary>
            internal static OperandPlan Create(IfcBooleanResult br, GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
            {
                if (br.Operator != IfcBooleanOperator.DIFFERENCE)
                    return null;
                OperandPlan boolPreamble = new OperandPlan(options);
                boolPreamble.mBreap = br;
                boolPreamble.fo = br.FirstOperand as IfcRepresentationItem;
                List<IfcExtrudedAreaSolid> extruded = new List<IfcExtrudedAreaSolid>();
                List<IfcBooleanOperand> remaindered = new List<IfcBooleanOperand>();

                while (true)
                {
                    IfcBooleanOperand firstOp = br.FirstOperand;
                    IfcBooleanOperand secondOp = br.SecondOperand;
                    if (firstOp == null)
                        return null;
                    if (br.mOperator != IfcBooleanOperator.DIFFERENCE)
                        return null;
                    IfcHalfSpaceSolid hs = secondOp as IfcHalfSpaceSolid;
                    // Only the exact class name counts, ignoring case, so subclasses such as
                    // polygonal bounded half spaces go to the remaining cutters.
                    if (hs != null && string.Compare(hs.StepClassName, "IfcHalfSpaceSolid", true) == 0)
                        boolPreamble.halfSpaces_in.Add(hs);
                    else if (secondOp != null)
                    {
                        // Inserting the others at the front lists them deepest first; for D(D(S,
                        // a), b) the list is [a, b]. OrderByDescending is stable, so cutters of
                        // equal size keep that order.
                        IfcExtrudedAreaSolid aSecond = secondOp as IfcExtrudedAreaSolid;
                        if (aSecond != null)
                            extruded.Add(aSecond);
                        else
                            remaindered.Insert(0, secondOp);
                    }
                    // fo is overwritten at each level and ends as the first operand below the
                    // deepest difference.
                    boolPreamble.fo = firstOp as IfcRepresentationItem;
                    br = firstOp as IfcBooleanResult;
                    if (br == null)
                        break;
                }

                boolPreamble.remaindered_in.AddRange(remaindered.OrderByDescending(o => o.GetBoundingBox(false, options.Tolerance).Diagonal.Length));
                boolPreamble.remaindered_in.AddRange(extruded.OrderByDescending(o => o.SweptArea.GetBoundingBox(Transform.Identity, options, cache).Diagonal.Length));

                return boolPreamble;
            }
            /// <summary>
            /// The base as an extruded area solid usable as a parallel extrusion, or null.
            /// </summary>
            private IfcExtrudedAreaSolid getExtrusion()
            {
                return IfcExtrudedAreaSolid.AsParallelExtrusion(fo, opts.AngleTolerance);
            }

            /// <summary>
            /// Tries to fold extruded cutters into a single Extrusion of the base. Cuts that cross
            /// the base's outline are subtracted from the profile as curves, and cutters inside it
            /// become holes. The base must be an extrusion along Z with one polyline profile.
            /// Cutters that cannot be folded are added to remainder. The result is mapped back to
            /// world coordinates, or null is returned.
            /// </summary>
            private Extrusion makeExtrusion(List<IfcExtrudedAreaSolid> extrusions, ref List<IfcBooleanOperand> remainder, IfcProduct.GeometryCache cache)
            {
                double AngleTol = 0.0017453292519943296;
                double Tolerance = opts.Tolerance, tolerance = opts.DeviationTolerance;
                IfcExtrudedAreaSolid firstBr_in = getExtrusion();
                if (firstBr_in == null)
                    return null;
                // Shortcut for a single remaining cutter, or for no half spaces: an extruded first
                // cutter may combine with the base as a rectangular tube.
                if (remaindered_in.Count == 1 || halfSpaces_in.Count == 0)
                {
                    IfcExtrudedAreaSolid toDo = remaindered_in[0] as IfcExtrudedAreaSolid;
                    if (toDo != null)
                    {
                        Extrusion ext = firstBr_in.CreateRectangularTubeExtrusion(toDo, opts, cache);
                        if (ext != null)
                            return ext;
                    }
                }
                // The base extrusion must run along world Z, in either direction.
                Vector3d dir_In = firstBr_in.GetExtrusionVector();
                if(dir_In.IsParallelTo(Vector3d.ZAxis, AngleTol) == 0)
                    return null;
                List<Curve> targetProfiles = firstBr_in.SweptArea.GetCurves(opts, cache);
                if (targetProfiles.Count > 1)
                    return null;
                Polyline targetBoundary = null;
                if (!targetProfiles[0].TryGetPolyline(out targetBoundary))
                    return null;
                Plane firstBr_Plane = firstBr_in.getPlane();
                // When the first cutter's profile plane is not parallel to the base's, a
                // rectangular base with an edge along X is re-posed to be extruded sideways, so
                // its profile plane faces the cutter. Example: a 4 by 2 rectangle (X by Y)
                // extruded 3 upward, with the cutter normal along X, becomes a 3 by 2 profile at
                // maximum X with normal -X, extruded 4 back across the width.
                Plane secondBr_Plane = extrusions.First().getPlane();
                if (secondBr_Plane.Normal.IsParallelTo(firstBr_Plane.Normal, AngleTol) == 0)
                {
                    Rectangle3d tgBoundRect = ArcCalculator.ToRectangle(targetBoundary, Tolerance);
                    if (tgBoundRect.IsValid)
                    {
                        BoundingBox bb = tgBoundRect.BoundingBox;
                        // Null when neither of the first two boundary edges is parallel to X.
                        if ((targetBoundary[1] - targetBoundary[0]).IsParallelTo(Vector3d.XAxis, AngleTol) == 0)
                          if ((targetBoundary[2] - targetBoundary[1]).IsParallelTo(Vector3d.XAxis, AngleTol) == 0)
                            return null;
                        // A cutter normal along the base's X takes Z and Y as the new axes; one
                        // along the base's Y, in the next branch, takes Z and X. The corner chosen
                        // as origin depends on whether the base runs up or down.
                        if (secondBr_Plane.Normal.IsParallelTo(firstBr_Plane.XAxis, AngleTol) != 0)
                        {
                            Point3d from;
                            double depth;
                            if (dir_In.Z > 0)
                            {
                                from = firstBr_Plane.PointAt(bb.Max.X, bb.Min.Y);
                                depth = Math.Abs(dir_In.Z);
                                firstBr_Plane = new Plane(from, firstBr_Plane.ZAxis, firstBr_Plane.YAxis);
                            }
                            else
                            {
                                from = firstBr_Plane.PointAt(bb.Min.X, bb.Min.Y);
                                depth = Math.Abs(dir_In.Z);
                                firstBr_Plane = new Plane(from, -1 * firstBr_Plane.ZAxis, firstBr_Plane.YAxis);
                            }
                            dir_In = new Vector3d(0, 0, bb.Diagonal.X);
                            targetBoundary = new Polyline();
                            targetBoundary.Add(Point3d.Origin); targetBoundary.Add(new Point3d(depth, 0, 0)); targetBoundary.Add(new Point3d(depth, bb.Diagonal.Y, 0));
                            targetBoundary.Add(new Point3d(0, bb.Diagonal.Y, 0)); targetBoundary.Add(Point3d.Origin);
                        }
                        else if (secondBr_Plane.Normal.IsParallelTo(firstBr_Plane.YAxis, AngleTol) != 0)
                        {
                            Point3d from;
                            double depth;
                            if (dir_In.Z > 0)
                            {
                                from = firstBr_Plane.PointAt(bb.Min.X, bb.Min.Y);
                                depth = Math.Abs(dir_In.Z);
                                firstBr_Plane = new Plane(from, firstBr_Plane.ZAxis, firstBr_Plane.XAxis);
                            }
                            else
                            {
                                from = firstBr_Plane.PointAt(bb.Min.X, bb.Max.Y);
                                depth = Math.Abs(dir_In.Z);
                                firstBr_Plane = new Plane(from, -1 * firstBr_Plane.ZAxis, firstBr_Plane.XAxis);
                            }
                            dir_In = new Vector3d(0, 0, bb.Diagonal.Y);
                            targetBoundary = new Polyline();
                            targetBoundary.Add(Point3d.Origin); targetBoundary.Add(new Point3d(depth, 0, 0)); targetBoundary.Add(new Point3d(depth, bb.Diagonal.X, 0));
                            targetBoundary.Add(new Point3d(0, bb.Diagonal.X, 0)); targetBoundary.Add(Point3d.Origin);
                        }
                    }
                }
                
                // openCurve starts as the base outline and is reduced by crossing cutters.
                // isNegative is simply dir_In.Z > 0 and selects the range test below.
                Curve openCurve = new PolylineCurve(targetBoundary);
                bool isNegative = dir_In.Z > 0;
                List<Curve> sweptAreasToRemove = new List<Curve>();
                foreach (IfcExtrudedAreaSolid secondBr in extrusions)
                {
                    Plane secondBr_Plane_ = secondBr.getPlane();
                    // Only cutters whose profile plane is parallel to the XY plane of the base
                    // frame can be folded.
                    if (secondBr_Plane_.Normal.IsParallelTo(firstBr_Plane.ZAxis, AngleTol) == 0)
                    {
                        remainder.Add(secondBr);
                        continue;
                    }
                    Line secondBr_Axis = secondBr.GetAxisLine();
                    Point3d secondBr_DirTarg;
                    firstBr_Plane.RemapToPlaneSpace(secondBr_Axis.From, out secondBr_DirTarg);
                    // The start of the cutter's axis, in the base frame, must lie outside the
                    // base's Z span: below 0 or above dir_In.Z when the base runs up, and the
                    // mirrored test otherwise. Other cutters go to remainder.
                    if (isNegative)
                    {
                        if (!(secondBr_DirTarg.Z < 0 || secondBr_DirTarg.Z > dir_In.Z))
                        {
                            remainder.Add(secondBr);
                            continue;
                        }
                    }
                    else if (!(secondBr_DirTarg.Z > 0 || secondBr_DirTarg.Z < dir_In.Z))
                    {
                        remainder.Add(secondBr);
                        continue;
                    }
                    // The cutter's profile must be a single curve.
                    List<Curve> secondBrSada = secondBr.SweptArea.GetCurves(opts, cache);
                    if (secondBrSada.Count != 1)
                    {
                        remainder.Add(secondBr);
                        continue;
                    }
                    Curve secondProfile = secondBrSada[0];
                    // The profile is placed in world space by the cutter's plane, then expressed
                    // in the base frame shifted to the cutter's height, so it lies in the base
                    // profile's 2D coordinates.
                    secondProfile.Transform(Transform.ChangeBasis(secondBr_Plane_, Plane.WorldXY));
                    firstBr_Plane.RemapToPlaneSpace(secondBr_Plane_.Origin, out secondBr_DirTarg);
                    Plane plane2 = new Plane(firstBr_Plane.PointAt(0, 0, secondBr_DirTarg.Z), firstBr_Plane.XAxis, firstBr_Plane.YAxis);

                    secondProfile.Transform(Transform.ChangeBasis(Plane.WorldXY, plane2));
                    Polyline secondProfilePl;
                    // Cutter vertices within the deviation tolerance of the outline are snapped
                    // onto it, so touching edges coincide.
                    if (secondProfile.TryGetPolyline(out secondProfilePl))
                    {
                        var openCurveTgts = new List<Point3d>();
                        foreach (Point3d secondPt in secondProfilePl)
                        {
                            double t;
                            if (openCurve.ClosestPoint(secondPt, out t))
                            {
                                Point3d cPt = openCurve.PointAt(t);
                                if (cPt.DistanceTo(secondPt) < tolerance)
                                    openCurveTgts.Add(cPt);
                                else
                                    openCurveTgts.Add(secondPt);
                            }
                            else
                                openCurveTgts.Add(secondPt);
                        }
                        secondProfile = new PolylineCurve(openCurveTgts);
                    }


                    // A cutter crossing the outline is subtracted from it as a planar curve
                    // boolean. It must leave exactly one region, otherwise the cutter goes to
                    // remainder.
                    CurveIntersections intsec = Intersection.CurveCurve(openCurve, secondProfile, tolerance, tolerance);
                    if (intsec != null && intsec.Count > 0)
                    {
                        Curve[] remCrv = Curve.CreateBooleanDifference(openCurve, secondProfile, tolerance);
                        if (remCrv == null || remCrv.Length != 1)
                        {
                            remainder.Add(secondBr);
                            continue;
                        }
                        openCurve = remCrv[0];
                        continue;
                    }
                    // A cutter inside the outline becomes a hole when any corner of its profile
                    // box is inside. A cutter that neither crosses the outline nor has a corner
                    // inside is added neither to remainder nor to the holes.
                    BoundingBox crvBB = secondProfile.GetBoundingBox(true);
                    Point3d min = crvBB.Min, max = crvBB.Max;
                    Point3d p3 = new Point3d(min.X, max.Y, 0);
                    Point3d p4 = new Point3d(max.X, min.Y, 0);
                    PointContainment ptCont11 = openCurve.Contains(min, Plane.WorldXY, Tolerance);
                    PointContainment ptCont22 = openCurve.Contains(max, Plane.WorldXY, Tolerance);
                    PointContainment ptCont23 = openCurve.Contains(p3, Plane.WorldXY, Tolerance);
                    PointContainment ptCont24 = openCurve.Contains(p4, Plane.WorldXY, Tolerance);
                    if (ptCont11 == PointContainment.Inside || ptCont22 == PointContainment.Inside || ptCont23 == PointContainment.Inside || ptCont24 == PointContainment.Inside)
                        sweptAreasToRemove.Add(secondProfile);
                }
                // The extrusion is built in the base frame with height dir_In.Z, then mapped to
                // world coordinates.
                Extrusion extAss = IfcExtrudedAreaSolid.CreateExtrusionWithInnerProfiles(openCurve, sweptAreasToRemove, dir_In.Z, Tolerance);
                if (extAss != null)
                {
                    extAss.Transform(Transform.ChangeBasis(firstBr_Plane, Plane.WorldXY));
                    return extAss;
                }
                return null;
            }
            /// <summary>
            /// Builds the whole difference as one Extrusion, or returns null. With only half-space
            /// cutters, preMakeExtrusion trims the base's path. Otherwise half spaces are passed to
            /// remaindered for later, and parallel extruded cutters go to makeExtrusion. If that
            /// fails, a second attempt subtracts through-cutters as breps from the base prism and
            /// reads the bottom face back into an extrusion. Cutters not folded in are added to
            /// remaindered.
            /// </summary>
            internal Extrusion BuildExtrusionDifference(ref List<IfcBooleanOperand> remaindered, IfcProduct.GeometryCache cache)
            {
                double Tolerance = opts.Tolerance, AngleTol = opts.AngleTolerance, tolerance = opts.DeviationTolerance;
                Extrusion extAss = null;
                if (remaindered_in.Count == 0)
                {
                    extAss = preMakeExtrusion(cache);
                    if (extAss != null)
                        return extAss;
                }
                // From here on, every plain half space is left to the caller.
                remaindered.AddRange(halfSpaces_in);
                List<IfcExtrudedAreaSolid> exs = new List<IfcExtrudedAreaSolid>();
                foreach (IfcBooleanOperand bo in remaindered_in)
                {
                    IfcExtrudedAreaSolid iSectExt = IfcExtrudedAreaSolid.AsParallelExtrusion(bo as IfcRepresentationItem, AngleTol);
                    if (iSectExt != null)
                        exs.Add(iSectExt);
                    else
                        remaindered.Add(bo);
                }
                if (exs.Count > 0)
                {
                    extAss = makeExtrusion(exs, ref remaindered, cache);
                    if (extAss != null)
                        return extAss;
                }


                Polyline targetBoundary = null;
                List<Curve> targetProfiles = new List<Curve>();
                Plane extrusionPlane = Plane.WorldXY;
                double actualDepth = 0;

                IfcExtrudedAreaSolid firstBr_in = getExtrusion();
                if (firstBr_in == null)
                    return null;
                // Second attempt. extrusionPlane is world XY carried by the base's placement. When
                // depth times the Z of the extrusion direction is negative, the plane is moved
                // that far along its normal, so the prism below runs from 0 to actualDepth along
                // it. Example: depth 3 and direction Z of -1 give -3, a move of 3 against the
                // normal.
                Vector3d z_in = firstBr_in.ExtrudedDirection.Vector3d;
                targetProfiles = firstBr_in.SweptArea.GetCurves(opts, cache);
                Polyline ohp = null;
                if (targetProfiles[0].TryGetPolyline(out ohp))
                    targetBoundary = ohp;
                else
                    return null;
                extrusionPlane.Transform(firstBr_in.getTransform());
                actualDepth = Math.Abs(firstBr_in.Depth);
                double w1w = actualDepth * z_in.Z;
                if (w1w < 0)
                    extrusionPlane.Translate((extrusionPlane.Normal * w1w));

                if (targetBoundary == null)
                    return null;
                // Planes of the base outline's segments, used to find cutter edges and faces that
                // lie on it.
                var targetBoundaryPlanes = ArcCalculator.GetSegmentPlanes(targetBoundary, Tolerance);
                if (targetBoundaryPlanes == null)
                    return null;
                // Maps world coordinates into the extrusionPlane frame, where the base prism spans
                // Z from 0 to actualDepth.
                Transform transform = Transform.ChangeBasis(Plane.WorldXY, extrusionPlane);
                var allBreps = new List<Brep>();
                foreach(IfcBooleanOperand exAa in remaindered_in)
                {
                    // For a parallel extruded cutter, its plane is mapped into the frame and must
                    // face along Z. A downward cutter is shifted so that w3 becomes its upward
                    // height.
                    firstBr_in = IfcExtrudedAreaSolid.AsParallelExtrusion(exAa as IfcRepresentationItem, AngleTol);
                    if(firstBr_in != null)
                    {
                        Plane iPlane = firstBr_in.getPlane();
                        Transform arg = transform * firstBr_in.getTransform();
                        iPlane.Transform(transform);
                        Vector3d z_nDir = iPlane.Normal;
                        if (z_nDir.IsParallelTo(Vector3d.ZAxis, AngleTol) == 0)
                        {
                            remaindered.Add(exAa);
                            continue;
                        }
                        double depth = firstBr_in.Depth;
                        z_in = firstBr_in.ExtrudedDirection.Vector3d;
                        double w2w = depth * z_in.Z;
                        z_nDir = iPlane.Normal;
                        var w3 = w2w * z_nDir.Z;
                        if (w3 < 0)
                        {
                            iPlane.Translate(new Vector3d(0, 0, w3));
                            w3 *= -1;
                        }
                        // Only cutters spanning the full depth are handled here: they must start
                        // at or below tolerance, and their top must not fall short of actualDepth
                        // by more than tolerance. Example: with depth 3, a cutter starting at 0
                        // with height 3 passes, while one starting at 0.5 goes to remaindered.
                        if(iPlane.OriginZ > tolerance || iPlane.OriginZ + w3 + tolerance < actualDepth)
                        {
                            remaindered.Add(exAa);
                            continue;
                        }
                        var accquired = firstBr_in.SweptArea.GetPolylines(opts, cache);
                        if (accquired == null || accquired.Count != 1)
                        {
                            remaindered.Add(exAa);
                            continue;
                        }
                        Polyline secondBoundary = accquired[0];
                        secondBoundary.Transform(arg);
                        var secondBoundaryPlanes = ArcCalculator.GetSegmentPlanes(secondBoundary, Tolerance);
                        // Where a cutter edge lies in a base outline plane with the same normal
                        // direction, its ends are pushed outward along the neighbouring edges by a
                        // fifth of those edges' lengths. Example: for the rectangle
                        // (0,0),(2,0),(2,1),(0,1),(0,0) with edge 0 on the plane y = 0, both ends
                        // move by (0,-0.2), so the edge lies at y = -0.2, outside the base.
                        if (secondBoundaryPlanes != null)
                        {
                            var thirdAxials = new List<Vector3d>();
                            for (int k = 1; k < secondBoundary.Count; k++)
                                thirdAxials.Add((secondBoundary[k] - secondBoundary[k - 1]) * 0.2);
                            Vector3d thirdDiffs = thirdAxials.Last();
                            for (int x = 0; x < secondBoundaryPlanes.Count; x++)
                            {
                                Vector3d v1 = -1 * thirdAxials[x + 1 < thirdAxials.Count ? x + 1 : 0];
                                Plane plane2 = secondBoundaryPlanes[x];
                                foreach (Plane targetPlane in targetBoundaryPlanes)
                                {
                                    Point3d o = Point3d.Unset;
                                    if (targetPlane.RemapToPlaneSpace(plane2.Origin, out o) && Math.Abs(o.Z) < tolerance)//In-Plane
                                    {
                                        Vector3d ext_nDir = targetPlane.Normal;
                                        if (ext_nDir.IsParallelTo(plane2.Normal, AngleTol) == 1)
                                        {
                                            secondBoundary[x] = secondBoundary[x] + thirdDiffs;
                                            if(x  == 0)// if start point then start == end
                                                secondBoundary[secondBoundary.Count - 1] = secondBoundary[0];
                                            secondBoundary[x + 1] = secondBoundary[x + 1] + v1;
                                            // The last edge's end is the closing point, so the
                                            // first point is set equal to it.
                                            if (x + 1 == secondBoundaryPlanes.Count)
                                            {
                                                secondBoundary[0] = secondBoundary.Last();
                                            }
                                            break;
                                        }
                                    }
                                }
                                // thirdDiffs becomes this edge's fifth-length vector, used for the
                                // start of the next edge.
                                thirdDiffs = thirdAxials[x];
                            }
                        }
                        // Each cutter prism starts at -actualDepth and is 3 times actualDepth
                        // high. For depth 3 it spans -3 to 6, beyond both ends of the base prism.
                        PolylineCurve nextExt = new PolylineCurve(secondBoundary.Select(p => new Point3d(p.X, p.Y, -actualDepth)));
                        var toAdd = IfcExtrudedAreaSolid.CreateBrepFromCurves(new Curve[] { nextExt }, new Vector3d(0, 0, 3 * actualDepth), true, Tolerance, AngleTol);
                        allBreps.Add(toAdd);
                    }
                    else
                    {
                        // A revolved cutter qualifies when it is non-tapered, has a plain
                        // rectangle profile whose first edge runs along X or Y, has a box in the
                        // frame spanning the base depth, and has its axis along Z.
                        IfcRevolvedAreaSolid ir = IfcRevolvedAreaSolid.AsNonTapered(exAa);
                        if(ir != null)
                        {
                            Transform arg = transform * ir.getTransform();
                            IfcRectangleProfileDef rectangle = ir.SweptArea as IfcRectangleProfileDef;
                            if (rectangle == null)
                            {
                                remaindered.Add(exAa);
                                continue;
                            }
                            var accquired = rectangle.GetPolylines(opts, cache);
                            Polyline secondBoundary = accquired.First();
                            Vector3d hold = secondBoundary[1] - secondBoundary[0];
                            if (hold.IsParallelTo(Vector3d.YAxis, AngleTol) == 0 && hold.IsParallelTo(Vector3d.XAxis, AngleTol) == 0)
                            {
                                remaindered.Add(exAa);
                                continue;
                            }
                            secondBoundary.Transform(arg);
                            BoundingBox bbOfS = secondBoundary.BoundingBox;
                            if (bbOfS.Min.Z > Tolerance || bbOfS.Max.Z < actualDepth)
                            {
                                remaindered.Add(exAa);
                                continue;
                            }
                            var revAxis = ir.Axis.AxisLine;
                            revAxis.Transform(arg);
                            var axDir = revAxis.To - revAxis.From;
                            if (axDir.IsParallelTo(Vector3d.ZAxis, AngleTol) == 0)
                            {
                                remaindered.Add(exAa);
                                continue;
                            }
                            double st = 0;
                            // The sweep runs from st to e, where e is the revolution angle times
                            // the database's angle factor.
                            double e = ir.Angle * ir.Database.ScaleAngle();
                            Plane iPlane = Plane.WorldXY;
                            iPlane.Transform(arg);
                            // If the start face lies in a base outline plane with a parallel
                            // normal, the sweep starts slightly before it. The end check below
                            // does the same after the plane is rotated to the end angle.
                            foreach (Plane atomic in targetBoundaryPlanes)
                            {
                                Point3d dummy = Point3d.Unset;
                                
                                if(atomic.RemapToPlaneSpace(iPlane.Origin, out dummy) && Math.Abs(dummy.Z) < tolerance)
                                {
                                    Vector3d shouldVerify = iPlane.Normal;
                                    if (shouldVerify.IsParallelTo(atomic.Normal, AngleTol) != 0)
                                    {
                                        st = -0.06283185307179587;// 3.6 degrees
                                        break;
                                    }
                                }
                            }
                            iPlane.Rotate(e, revAxis.To-revAxis.From, revAxis.From);
                            foreach (Plane atomic in targetBoundaryPlanes)
                            {
                                Point3d dummy = Point3d.Unset;
                                if (atomic.RemapToPlaneSpace(iPlane.Origin, out dummy) && Math.Abs(dummy.Z) < tolerance)
                                {
                                    Vector3d shouldVerify = iPlane.Normal;
                                    if (shouldVerify.IsParallelTo(atomic.Normal, AngleTol) != 0)
                                    {
                                        e = e + 0.06283185307179587;// 3.6 degrees
                                        break;
                                    }
                                }
                            }
                            // A revolved surface of the rectangle outline, capped into a closed
                            // brep.
                            RevSurface rs = RevSurface.Create(new PolylineCurve(secondBoundary),revAxis, st, e);
                            if(rs == null)
                            {
                                remaindered.Add(exAa);
                                continue;
                            }
                            Brep rsX = rs.ToBrep();
                            rsX = rsX.CapPlanarHoles(Tolerance);
                            allBreps.Add(rsX);
                        }
                        else
                            remaindered.Add(exAa);
                    }
                }

                // The base prism is built from the base profile curves, with height actualDepth
                // along the frame's Z.
                Vector3d zz = new Vector3d(0, 0, actualDepth);
                Brep br = IfcExtrudedAreaSolid.CreateBrepFromCurves(targetProfiles, zz, true, Tolerance, AngleTol);
                if (br == null)
                    return null;
                // All folded cutters are subtracted at once; any result other than one piece gives
                // null.
                Brep[] res = Brep.CreateBooleanDifference(new Brep[] { br }, allBreps, Tolerance);
                if (res == null || res.Length != 1)
                    return null;
                // The face with the lowest top is the bottom face of the cut prism. Its outer and
                // inner loops become the profile of the result.
                Brep z = res[0];
                BrepFace fin = z.Faces[0];
                var max = fin.GetBoundingBox(true).Max.Z;
                foreach (BrepFace fi in z.Faces.Skip(1))
                {
                    var _ma = fi.GetBoundingBox(true).Max.Z;
                    if (_ma < max)
                    {
                        max = _ma;
                        fin = fi;
                    }
                }
                var loops = new List<Curve>();
                if (fin.Loops.Count > 1)
                    loops.AddRange(fin.Loops.Where(l => l.LoopType == BrepLoopType.Inner).Select(i => i.To3dCurve()));
                Curve outer = fin.OuterLoop.To3dCurve();
                if (!outer.IsValid)
                    return null;
                // The profile is extruded by actualDepth and mapped back from the frame to world
                // coordinates.
                Extrusion mAss = IfcExtrudedAreaSolid.CreateExtrusionWithInnerProfiles(outer, loops, actualDepth, Tolerance);
                if (mAss == null || !mAss.IsValid)
                    return null;
                mAss.Transform(Transform.ChangeBasis(extrusionPlane, Plane.WorldXY));
                return mAss;
            }
            /// <summary>
            /// Trims the base extrusion's path at each half space. Each plane's normal must be
            /// parallel to the path, else null is returned. A normal in the path direction keeps
            /// the part from the intersection to the end, and an opposite one keeps the start.
            /// Example: a path along z from 0 to 10 and a plane at z = 4 with normal +Z leave z
            /// from 4 to 10.
            /// </summary>
            private Extrusion preMakeExtrusion(IfcProduct.GeometryCache cache)
            {
                double AngleTolerance = opts.AngleTolerance;
                IfcExtrudedAreaSolid firstBr_in = getExtrusion();
                if (firstBr_in == null)
                    return null;
                Extrusion extrusion = firstBr_in.CreateExtrusion(Transform.Identity, opts, cache);
                if (extrusion == null)
                    return null;

                if (halfSpaces_in.Count > 0)
                {
                    Vector3d dir_In = extrusion.PathTangent;
                    Line path = extrusion.PathLineCurve().Line;
                    double t = 0;
                    foreach (IfcHalfSpaceSolid halfspace in halfSpaces_in)
                    {
                        Plane halfPlane = halfspace.makePlane();
                        Vector3d halfPlaneNormal = halfPlane.Normal;
                        int ang = halfPlaneNormal.IsParallelTo(dir_In, AngleTolerance);
                        if (ang == 0)
                            return null;
                        if (Intersection.LinePlane(path, halfPlane, out t))
                        {
                            if (ang == 1)
                                path = new Line(path.PointAt(t), path.To);
                            else if (ang == -1)
                                path = new Line(path.From, path.PointAt(t));
                        }
                        // The path is reset after each half space, keeping the current up
                        // direction.
                        Vector3d axial = extrusion.GetPathPlane(0.5).YAxis;
                        extrusion.SetPathAndUp(path.From, path.To, axial);
                    }
                }
                return extrusion;
            }
            /// <summary>
            /// Evaluates the base through fo and applies all cuts; fo must be set, as Create does.
            /// </summary>
            internal Brep GetBrepResult(IfcProduct.GeometryCache cache)
            {
                Brep br = fo.getBrep(opts, cache);
                return ApplyHalfSpaceCuts(br, cache);
            }
            /// <summary>
            /// Applies the plan's cuts to br, which must be a solid. Plain half spaces, then
            /// extruded cutters, are first tried as single plane cuts through PlanarBounds. The
            /// rest become breps and are subtracted in one boolean; if that fails, they are
            /// subtracted one by one with fallbacks. A cutter that still fails is either skipped
            /// and reported or stops the method with null, depending on
            /// IgnoreUnsuccessfulBooleanDifference.
            /// </summary>
            internal Brep ApplyHalfSpaceCuts(Brep br, IfcProduct.GeometryCache cache)
            {
                double Tolerance = opts.Tolerance, tolerance = opts.DeviationTolerance;

                if (br == null)
                    return null;
                if (!br.IsSolid)
                    return null;
                br.Faces.SplitKinkyFaces();
                PlanarBounds existingBreapSkin = new PlanarBounds(br, opts);
                // A null from CutWithPlane keeps the previous bounds, and that half space is not
                // applied by this method.
                foreach (IfcHalfSpaceSolid hSpace in halfSpaces_in)
                {
                    PlanarBounds hlfShk = existingBreapSkin.CutWithPlane(hSpace.makePlane());
                    if (hlfShk != null)
                        existingBreapSkin = hlfShk;
                }
                
                HashSet<int> hasPerformed = new HashSet<int>();
                // Extruded cutters that reduce to a single plane cut are applied that way and
                // remembered by step id.
                foreach (IfcExtrudedAreaSolid extrusion in remaindered_in.OfType<IfcExtrudedAreaSolid>())
                {
                    PlanarBounds extSkin = existingBreapSkin.CutWithExtrusion(extrusion, cache);
                    if(extSkin != null)
                    {
                        existingBreapSkin = extSkin;
                        hasPerformed.Add(extrusion.StepId);
                    }
                }
                Brep mbr = existingBreapSkin.brep;
                List<Brep> theRealMVP = new List<Brep>();
                LIST<IfcBooleanOperand> theRealMVPThings = new LIST<IfcBooleanOperand>();
                foreach (IfcBooleanOperand boolOp in remaindered_in)
                {
                    // HashSet.Add returns false for a step id already present, which skips the
                    // extrusions cut above as well as repeats within the list.
                    if (!hasPerformed.Add(boolOp.StepId))
                        continue;// has already been computed
                    Brep invalid = null;
                    IfcRepresentationItem r = boolOp as IfcRepresentationItem;
                    if(r != null)
                    {
                        // The cutter brep is first requested with the current solid as context. A
                        // missing, invalid or non-manifold brep is replaced by the plain one.
                        r.TryGetBrep(Plane.WorldXY, new Brep[] { mbr }, opts, cache, ref invalid);
                        if (invalid == null || !invalid.IsValid || !invalid.IsManifold)
                            invalid = r.getBrep(opts, cache);
                        if (invalid != null)
                        {
                            theRealMVP.Add(invalid);
                            theRealMVPThings.Add(boolOp);
                        }
                    }
                }
                if (theRealMVP.Count == 0)
                    return mbr;
                Brep lastRequest = null;
                // All cutters are subtracted together with the deviation tolerance. One valid
                // piece is returned; several pieces that are all valid are merged and returned
                // when the merge is valid.
                Brep[] snipit = Brep.CreateBooleanDifference(new Brep[] { mbr }, theRealMVP, opts.DeviationTolerance);
                if (snipit != null)
                {
                    if (snipit.Length == 1 && snipit[0].IsValid)
                    {
                        lastRequest = snipit[0];
                        if (lastRequest.SolidOrientation == BrepSolidOrientation.Inward)
                            lastRequest.Flip();
                        return lastRequest;
                    }
                    else if(snipit.Length > 1)
                    {
                        var valid = snipit.Where(s => s.IsValid).ToList();
                        if (valid.Count == snipit.Length)
                        {
                            lastRequest = Brep.MergeBreps(valid, Tolerance);
                            if(lastRequest != null && lastRequest.IsValid)
                            {
                                if (lastRequest.SolidOrientation == BrepSolidOrientation.Inward)
                                    lastRequest.Flip();
                                return lastRequest;
                            }
                        }
                    }
                }
                // Fallback: subtracts cutters one at a time, each trying the deviation tolerance,
                // then half of it, then the model tolerance when that is smaller. Example: a
                // deviation tolerance of 0.01 and a tolerance of 0.001 give tries at 0.01, 0.005
                // and 0.001.
                Brep result = mbr;
                List<IfcBooleanOperand> couldnt = new List<IfcBooleanOperand>();
                List<Brep> surgingProfiles = new List<Brep>();
                double cutTolerance = opts.DeviationTolerance;
                for (int i = 0; i < theRealMVP.Count; i++)
                {
                    IfcBooleanOperand boolOp = theRealMVPThings[i];
                    Brep secondBreap = theRealMVP[i];
                    List<Brep> bi = BrepExtruder.BooleanDifference(result, secondBreap, cutTolerance);
                    if (bi == null || bi.Count == 0)
                    {
                        bi = BrepExtruder.BooleanDifference(result, secondBreap, 0.5 * cutTolerance);
                        if ((bi == null || bi.Count == 0) && cutTolerance > opts.Tolerance)
                            bi = BrepExtruder.BooleanDifference(result, secondBreap, opts.Tolerance);
                    }
                    if (bi != null && bi.Count == 1)
                    {
                        result = bi[0];
                        continue;
                    }
                    bool resolved = false;
                    // When an extruded cutter leaves several pieces, they are resolved only if
                    // exactly one piece is at least tolerance wide in both X and Y of the cutter's
                    // plane. That piece is kept and the slivers are discarded.
                    if (bi != null && bi.Count > 1)
                    {
                        IfcExtrudedAreaSolid cutExtrusion = boolOp as IfcExtrudedAreaSolid;
                        if (cutExtrusion != null)
                        {
                            Plane cutPlane = cutExtrusion.getPlane();
                            List<Brep> substantial = new List<Brep>();
                            foreach (Brep piece in bi)
                            {
                                BoundingBox pieceBox = piece.GetBoundingBox(cutPlane);
                                if (!(pieceBox.Max.X - pieceBox.Min.X < tolerance) && !(pieceBox.Max.Y - pieceBox.Min.Y < tolerance))
                                    substantial.Add(piece);
                            }
                            if (substantial.Count == 1)
                            {
                                result = substantial[0];
                                resolved = true;
                            }
                        }
                    }
                    if (resolved)
                        continue;
                    // A plain rectangle cutter is retried slightly shrunk. Each dimension and the
                    // depth lose half the deviation tolerance, and the placement moves a quarter
                    // of it along its normal. Example: 1.0 by 0.5 with depth 2 and tolerance 0.01
                    // gives 0.995 by 0.495, depth 1.995, shifted by 0.0025.
                    IfcExtrudedAreaSolid breakMe = boolOp as IfcExtrudedAreaSolid;
                    if (breakMe != null)
                    {
                        IfcRectangleProfileDef mRectProf = breakMe.SweptArea as IfcRectangleProfileDef;
                        if (mRectProf != null && string.Compare(mRectProf.StepClassName, "IfcRectangleProfileDef", true) == 0)
                        {
                            IfcRectangleProfileDef corn = new IfcRectangleProfileDef(breakMe.Database, "", mRectProf.XDim - 0.5 * tolerance, mRectProf.YDim - 0.5 * tolerance);
                            var pl = breakMe.getPlane();
                            pl.Origin = pl.Origin + 0.25 * tolerance * pl.Normal;
                            IfcAxis2Placement3D axus = new IfcAxis2Placement3D(breakMe.Database, pl);
                            Brep downsizedCutter = new IfcExtrudedAreaSolid(corn, axus, breakMe.Depth - 0.5 * tolerance, null).getBrep(opts, null);
                            bi = BrepExtruder.BooleanDifference(result, downsizedCutter, cutTolerance);
                            if (bi != null && bi.Count == 1)
                            {
                                resolved = true;
                                result = bi[0];
                            }
                        }
                    }
                    if (resolved)
                        continue;
                    // Last attempt: if a low face of the cutter coincides with a face plane of the
                    // result's bounding box, or with a low face of the result, the cutter is moved
                    // half the deviation tolerance along that face's normal and subtracted again.
                    // Several matching faces can each add a shift.
                    PlanarBounds shukr = new PlanarBounds(secondBreap, opts);
                    PlanarBounds closrs = new PlanarBounds(result, opts);
                    BoundingBox bbus = result.GetBoundingBox(true);
                    bool oe2Get = false;
                    var targIntersectPlanes = new List<Plane>();
                    // Six planes lying on the faces of the result's world bounding box.
                    targIntersectPlanes.Add(new Plane(bbus.Max, Vector3d.ZAxis, -Vector3d.YAxis));
                    targIntersectPlanes.Add(new Plane(bbus.Min, Vector3d.XAxis, -Vector3d.YAxis));
                    targIntersectPlanes.Add(new Plane(bbus.Min, Vector3d.XAxis, Vector3d.ZAxis));
                    targIntersectPlanes.Add(new Plane(bbus.Min, Vector3d.ZAxis, Vector3d.YAxis));
                    targIntersectPlanes.Add(new Plane(bbus.Max, Vector3d.XAxis, Vector3d.ZAxis));
                    targIntersectPlanes.Add(new Plane(bbus.Max, Vector3d.XAxis, -Vector3d.YAxis));
                    // A fixed angle tolerance passed to PlanesCoincide, with the deviation
                    // tolerance as the distance tolerance.
                    double tol = 0.08726646259971647;
                    foreach (FacePlaneData atomicSkin in shukr.lowFaces)
                    {
                        if (atomicSkin != null)
                        {
                            foreach (Plane comparable in targIntersectPlanes)
                            {
                                if (BasicOpenNurbs.PlanesCoincide(atomicSkin.plane, comparable, opts.DeviationTolerance, tol))
                                {
                                    secondBreap.Translate(0.5 * tolerance * atomicSkin.plane.Normal);
                                    oe2Get = true;
                                    break;
                                }
                            }
                            if (!oe2Get)
                            {
                                foreach (FacePlaneData atomicSkin2 in closrs.lowFaces)
                                {
                                    if (atomicSkin2 != null && BasicOpenNurbs.PlanesCoincide(atomicSkin.plane, atomicSkin2.plane, opts.DeviationTolerance, tol))
                                    {
                                        secondBreap.Translate(0.5 * tolerance * atomicSkin.plane.Normal);
                                        oe2Get = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (oe2Get)
                    {
                        bi = BrepExtruder.BooleanDifference(result, secondBreap, cutTolerance);
                        if (bi != null && bi.Count == 1)
                        {
                            result = bi[0];
                            continue;
                        }
                    }
                    // The unresolved cutter is either recorded and skipped, or the whole
                    // evaluation stops with a logged message giving this node's and the cutter's
                    // step ids. Extra text from the single ShapeOfProduct entry is added when
                    // Represents, OfProductRepresentation and ShapeOfProduct each have exactly one
                    // entry.
                    if (opts.IgnoreUnsuccessfulBooleanDifference)
                    {
                        couldnt.Add(boolOp);
                        surgingProfiles.Add(theRealMVP[i]);
                    }
                    else
                    {
                        string p = "";
                        if (mBreap.Represents.Count == 1)
                        {
                            var asr = mBreap.Represents.First();
                            if (asr.OfProductRepresentation.Count == 1)
                            {
                                var ssv = asr.OfProductRepresentation.First().ShapeOfProduct;
                                if (ssv.Count == 1)
                                    p = "; offender located Local Origin is " + ssv.First().ToString();
                            }
                        }
                        ggBasic.printMessage(StringTable.DecodeString(34998) + mBreap.StepId.ToString() + StringTable.DecodeString(35044) + boolOp.StepId.ToString() + p);
                        return null;
                    }
                }
                // A valid result is returned facing outward, after logging how many cutters were
                // skipped and which ones.
                if (result != null && result.IsValid)
                {
                    lastRequest = result;
                    if (couldnt.Count > 0)
                    {
                        ggBasic.printMessage(StringTable.DecodeString(35026) + mBreap.ToString() + StringTable.DecodeString(35036) + couldnt.Count.ToString() + StringTable.DecodeString(34942) + (couldnt.Count > 1 ? StringTable.DecodeString(34904) : "") + StringTable.DecodeString(35240));
                        foreach (IfcBooleanOperand failed in couldnt)
                            ggBasic.printMessage(StringTable.DecodeString(35249) + mBreap.StepId.ToString() + StringTable.DecodeString(35207) + failed.ToString());
                    }
                    if (lastRequest.SolidOrientation == BrepSolidOrientation.Inward)
                        lastRequest.Flip();
                    return lastRequest;
                }
                return null;
            }
            /// <summary>
            /// Wraps a brep with per-face plane data so planar cuts can be tested cheaply. allFaces
            /// and lowFaces are indexed by face index, with null for faces that are not planar.
            /// lowFaces keeps only faces that have the whole brep on or behind their plane. corners
            /// holds the vertices only when every face is planar with straight outer edges.
            /// </summary>
            internal class PlanarBounds
            {
                internal Brep brep;
                internal FacePlaneData[] lowFaces;
                private FacePlaneData[] allFaces;
                private GeometryGenerateOptions opt;
                private List<Point3d> corners = new List<Point3d>();
                internal PlanarBounds(Brep i_Breap, GeometryGenerateOptions options)
                {
                    brep = i_Breap;
                    // opt keeps the caller's settings but sets Tolerance to a twelfth of the
                    // deviation tolerance, so 0.012 gives 0.001. setAtomics itself uses the
                    // caller's options.
                    opt = new GeometryGenerateOptions(options) { Tolerance = options.DeviationTolerance / 12 };
                    setAtomics(i_Breap, options);
                }
                private void setAtomics(Brep i_Breap, GeometryGenerateOptions options)
                {
                    int faceCount = i_Breap.Faces.Count;
                    lowFaces = new FacePlaneData[faceCount];
                    allFaces = new FacePlaneData[faceCount];
                    double DeviationTolerance = options.DeviationTolerance;
                    foreach (BrepFace bface in i_Breap.Faces)
                    {
                        Plane pln = BrepExtruder.GetFacePlane(bface, DeviationTolerance, options.Tolerance);
                        if (pln.IsValid)
                        {
                            // A reversed face's plane is flipped so its normal follows the face's
                            // orientation in the brep, not that of the underlying surface.
                            if (bface.OrientationIsReversed)
                                pln = new Plane(pln.Origin, pln.XAxis, -pln.YAxis);
                            bool hasPoly = true;
                            Polyline atomicOuterLoop = new Polyline();
                            // Collects the outer loop's vertices in loop order, using each trim's
                            // start in that direction. A single curved edge stops this and leaves
                            // the face with no polygon.
                            foreach (BrepTrim top_loop_trim in bface.OuterLoop.Trims)
                            {
                                if (ArcCalculator.IsLinear(top_loop_trim.Edge, options.DeviationTolerance))
                                {
                                    var atPoint = top_loop_trim.IsReversed() ? top_loop_trim.Edge.PointAtEnd : top_loop_trim.Edge.PointAtStart;
                                    atomicOuterLoop.Add(atPoint);
                                }
                                else
                                {
                                    hasPoly = false;
                                    break;
                                }
                            }
                            if (hasPoly)
                            {
                                // For a polygonal face, the plane is refitted from its vertices,
                                // after reversing the loop of a reversed face.
                                if (bface.OrientationIsReversed)
                                    atomicOuterLoop.Reverse();
                                pln = ArcCalculator.FitPlane(atomicOuterLoop, options.DeviationTolerance);
                            }
                            else
                                atomicOuterLoop = null;

                            // The brep's box measured in the face plane: a top below the deviation
                            // tolerance means nothing of the brep lies in front of the face, which
                            // makes it a low face.
                            BoundingBox planeBBox = i_Breap.GetBoundingBox(pln);
                            FacePlaneData atom = new FacePlaneData(pln, atomicOuterLoop);
                            allFaces[bface.FaceIndex] = atom;
                            var max = planeBBox.Max;
                            if (max.Z < DeviationTolerance)
                                lowFaces[bface.FaceIndex] = atom;
                        }
                    }
                    // Vertices stand in for the whole solid only when every face is planar with a
                    // straight-edged outer loop. Otherwise corners stays empty and the brep's own
                    // box is used.
                    bool allPass = true;
                    foreach (FacePlaneData atomic in allFaces)
                        if (atomic == null || atomic.polyline == null)
                            allPass = false;
                    if (allPass)
                        corners.AddRange(i_Breap.Vertices.Select(v => v.Location));
                }

                /// <summary>
                /// Box of the brep in plane coordinates, taken from the stored vertices when they
                /// are available.
                /// </summary>
                internal BoundingBox GetBoundsOnPlane(Plane plane)
                {
                    if (corners.Count > 0)
                    {
                        BoundingBox mBox = BoundingBox.Empty;
                        foreach (var wit in corners)
                        {
                            Point3d corner = Point3d.Unset;
                            plane.RemapToPlaneSpace(wit, out corner);
                            mBox.Union(corner);
                        }
                        return mBox;
                    }
                    return brep.GetBoundingBox(plane);
                }
                internal bool IsFaceBelow(FacePlaneData atom, double tolerance)
                {
                    return IsPlaneBelow(atom.plane, tolerance);
                }
                /// <summary>
                /// True when no part of the brep lies more than tolerance on the normal side of
                /// plane. The test uses the vertices when available, else the box.
                /// </summary>
                internal bool IsPlaneBelow(Plane plane, double tolerance)
                {
                    bool passTest;
                    if (corners.Count > 0)
                    {
                        foreach (var wit in corners)
                        {
                            Point3d origCorn;
                            plane.RemapToPlaneSpace(wit, out origCorn);
                            if (origCorn.Z <= tolerance)
                                continue;
                            return false;
                        }
                        passTest = true;
                    }
                    else
                        passTest = brep.GetBoundingBox(plane).Max.Z < tolerance;
                    return passTest;
                }
                /// <summary>
                /// Tries to replace an extruded cutter by a single plane cut. Returns this
                /// unchanged when the cutter lies on or beyond one of the low faces, or when the
                /// brep is behind every cutter face. Returns a plane cut when exactly one cutter
                /// face has part of the brep in front of it, and null otherwise.
                /// </summary>
                internal PlanarBounds CutWithExtrusion(IfcExtrudedAreaSolid extrusion, IfcProduct.GeometryCache cache)
                {
                    double tolerance = opt.DeviationTolerance;
                    Extrusion mySolidKindOfLikeAWallDude = extrusion.CreateExtrusion(Transform.Identity, opt, cache);
                    if (mySolidKindOfLikeAWallDude == null)
                        return null;
                    foreach (FacePlaneData test in lowFaces)
                    {
                        if (test != null && test.polyline != null)
                        {
                            // A cutter whose box lies on the front side of a low face cannot reach
                            // the brep, which lies wholly behind that face.
                            if (mySolidKindOfLikeAWallDude.GetBoundingBox(test.plane).Min.Z > -opt.DeviationTolerance)
                                return this;
                        }
                    }
                    // The profile must be one polyline. Its closing point is dropped, and it is
                    // reversed when the sign of its fitted normal's Z disagrees with the extrusion
                    // direction's.
                    var profile = extrusion.SweptArea.GetCurves(opt, cache);
                    if (profile == null || profile.Count != 1)
                        return null;
                    Polyline candidate;
                    if (!profile[0].TryGetPolyline(out candidate))
                        return null;
                    Polyline closedCrossSection = new Polyline(candidate.Take(candidate.Count - 1));
                    Plane atomicCandidateProf = ArcCalculator.FitPlane(closedCrossSection, opt.Tolerance);

                    Vector3d existingDirection = extrusion.GetExtrusionVector();
                    if (existingDirection.Z < 0)
                    {
                        if (atomicCandidateProf.Normal.Z > 0)
                            closedCrossSection.Reverse();
                    }
                    else
                    {
                        if (atomicCandidateProf.Normal.Z < 0)
                            closedCrossSection.Reverse();
                    }
                    Transform transform = extrusion.getTransform();
                    closedCrossSection.Transform(transform);

                    // Face planes of the cutter prism are built in world coordinates: the bottom
                    // with its normal flipped, one side per profile edge through its two ends and
                    // the end shifted along the axis, and the top moved by the axis vector. nPtEm
                    // starts at the last point, so the first side spans the closing edge.
                    var ols = extrusion.GetAxisLine();
                    Vector3d nExtrusionAxisDir = ols.To - ols.From;
                    Point3d nPtEm = closedCrossSection.Last(), nPtHem = nPtEm + nExtrusionAxisDir;
                    List<FacePlaneData> mListAtomics = new List<FacePlaneData>();
                    Plane nP4x = Plane.WorldXY;
                    nP4x.Transform(transform);
                    mListAtomics.Add(new FacePlaneData(new Plane(nP4x.Origin, nP4x.XAxis, -nP4x.YAxis), closedCrossSection));

                    Polyline nPolCs = new Polyline();
                    for (int e = 0; e < closedCrossSection.Count; e++)
                    {
                        Point3d nPt = closedCrossSection[e];
                        Point3d nPth = nPt + nExtrusionAxisDir;
                        FacePlaneData nTomic = new FacePlaneData(new Plane(nPtEm, nPt, nPth), new Polyline() { nPtEm, nPt, nPth, nPtHem });
                        mListAtomics.Add(nTomic);
                        nPolCs.Add(nPt);
                        nPtEm = nPt;
                        nPtHem = nPth;
                    }
                    Plane prep = new Plane(nP4x.Origin + nExtrusionAxisDir, nP4x.XAxis, nP4x.YAxis);
                    mListAtomics.Add(new FacePlaneData(prep, nPolCs));
                    var narrative = new List<FacePlaneData>();
                    // Keeps the cutter faces that have part of the brep in front of them.
                    foreach (FacePlaneData ac in mListAtomics)
                    {
                        if (!IsFaceBelow(ac, tolerance))
                            narrative.Add(ac);
                    }
                    if (narrative.Count == 0)
                        return this;
                    if (narrative.Count == 1)
                        return CutWithPlane(narrative[0].plane);
                    return null;
                }
                /// <summary>
                /// Returns this when no part of the brep lies more than the deviation tolerance
                /// behind the plane. Otherwise it subtracts a half-space brep and returns new
                /// bounds for a single valid result, or null.
                /// </summary>
                internal PlanarBounds CutWithPlane(Plane cutPlane)
                {
                    double tol = opt.DeviationTolerance;
                    BoundingBox bounds = GetBoundsOnPlane(cutPlane);
                    if (bounds.Min.Z > -tol)
                        return this;
                    // The opposing face is the face whose normal is closest to the reversed cut
                    // normal. When one of its polygon vertices lies within opt.Tolerance of the
                    // line where the two planes meet, the cut plane is shifted back along its
                    // normal by a fifth of the deviation tolerance. Example: 0.01 gives a shift of
                    // 0.002.
                    FacePlaneData opposing = null;
                    double minAngle = double.MaxValue;
                    Vector3d reversed = cutPlane.Normal * -1;
                    foreach (FacePlaneData face in allFaces)
                    {
                        if (face != null)
                        {
                            double angle = Vector3d.VectorAngle(face.plane.Normal, reversed);
                            if (angle < minAngle)
                            {
                                opposing = face;
                                minAngle = angle;
                            }
                        }
                    }
                    Plane plane = cutPlane;
                    Line intersection;
                    if (opposing != null && opposing.polyline != null && Intersection.PlanePlane(cutPlane, opposing.plane, out intersection))
                    {
                        foreach (Point3d point in opposing.polyline)
                        {
                            Point3d closest = intersection.ClosestPoint(point, false);
                            if (closest.DistanceTo(point) < opt.Tolerance)
                            {
                                plane = new Plane(cutPlane.Origin - cutPlane.Normal * opt.DeviationTolerance / 5, cutPlane.XAxis, cutPlane.YAxis);
                                break;
                            }
                        }
                    }
                    BoundingBox brepBox = brep.GetBoundingBox(false);
                    // The half-space brep is sized from the brep's quick box and subtracted with
                    // opt.Tolerance.
                    Brep halfSpace = IfcHalfSpaceSolid.CreateHalfSpaceBrep(plane, brepBox, opt);
                    Brep[] results = Brep.CreateBooleanDifference(brep, halfSpace, opt.Tolerance);
                    if (results != null && results.Length == 1 && results[0].IsValid)
                        return new PlanarBounds(results[0], opt);
                    return null;
                }
            }
            /// <summary>
            /// Plane and outer polygon of one face. polyline is null for faces with curved edges,
            /// and ToString reads it, so ToString requires a polygon.
            /// </summary>
            internal class FacePlaneData
            {
                internal Polyline polyline;
                /// <summary>
                /// The plane can only be set by the constructor.
                /// </summary>
                internal Plane plane { get { return mPlane; } private set { mPlane = value; } }
                private Plane mPlane = Plane.Unset;
                internal FacePlaneData(Plane plane, Polyline polyline)
                {
                    this.plane = plane;
                    this.polyline = polyline;
                }
                public override string ToString()
                {
                    return polyline.Count.ToString() + " point " + plane.Normal.ToString();
                }
            }
        }
    }
}
