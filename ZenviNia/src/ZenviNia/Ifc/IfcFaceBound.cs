/*
 * Holds one loop that bounds a face, together with an orientation flag, and keeps the loop's
 * mLoopOf pointing back at the bound when the loop is assigned through Bound. The loop and the
 * flag are written and read in the same order for STEP, JSON and XML, and the tree view lists the
 * loop and the owning face. When common geometry is on, copies are shared through a cache keyed on
 * the loop and the orientation. Bounding boxes, step numbers, extraction and disposal are all
 * passed on to the loop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Xml;
using Rhino.Geometry;
using Rhino.Runtime;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
    [Serializable]
    public class IfcFaceBound : IfcTopologicalRepresentationItem
    {
        #region Fields
        private IfcLoop mBound;
        /// <summary>
        /// Owning face, listed as a tree node; this class's serialization and copy members do not
        /// read or write it.
        /// </summary>
        internal IfcFace mBoundOf;
        /// <summary>
        /// Defaults to true, which is also the value kept when JSON or XML input carries no
        /// orientation.
        /// </summary>
        internal bool mOrientation = true;
        #endregion
        public override ZenviNia.Forms.TreeNodeBaseIfc RequestRootNode(ZenviNia.Forms.TreeNodeBaseIfc node, bool expand, string prefix)
        {
            return base.RequestRootNode(node, expand || mBound != null, prefix);
        }
        public override void RequestNodes(Eto.Forms.TreeGridView treeView, ZenviNia.Forms.TreeNodeBaseIfc node)
        {
            base.RequestNodes(treeView, node);
            addNode(Bound, StringTable.DecodeString(40773), node);
            addNode(mBoundOf, StringTable.DecodeString(40783), node);
        }
        #region Properties        
        public IfcLoop Bound 
        { 
            get { return mBound; } 
            // Assigning a loop also points the loop's mLoopOf back at this bound; the loop it
            // replaces no longer points at this bound.
            set 
            {
                if (mBound != null)
                    mBound.mLoopOf = null;
                mBound = value; 
                if(value != null) 
                    mBound.mLoopOf = this; 
            } 
        }
        public bool Orientation { get { return mOrientation; } set { mOrientation = value; } }
        #endregion
        internal IfcFaceBound() : base() { }
        internal IfcFaceBound(DatabaseIfc m, IfcFaceBound f, DuplicateOptions options) : base(m, f, options)
        {
            // Assigning through Bound sets the duplicated loop's back-link to this new bound.
            Bound = m.Factory.Duplicate(f.Bound, options) as IfcLoop;
            mOrientation = f.mOrientation;
        }
        public IfcFaceBound(IfcLoop l, bool orientation) : base(l.mDatabase) { Bound = l; mOrientation = orientation; }
        internal IfcFaceBound(IfcLoop l) : this(l, true) { }
        /// <summary>
        /// The curve of the loop, running as the bound is oriented.
        /// </summary>
        internal Curve get(double tol)
        {
            Curve curve = Bound == null ? null : Bound.GetCurve(tol);
            if (curve != null && !mOrientation)
                curve.Reverse();
            return curve;
        }

        #region Methods
        protected override List<T> Extract<T>(Type type)
        {
            List<T> result = base.Extract<T>(type);
            // Bound is used without a null check here and in setJSON, WriteXml, IsEquivalentTo and
            // GetBoundingBox, so these members expect a loop to be set.
            result.AddRange(Bound.Extract<T>());
            return result;
        }
        #region JSON
        internal override void parseJObject(Newtonsoft.Json.Linq.JObject jObj)
        {
            base.parseJObject(jObj);
            Newtonsoft.Json.Linq.JObject job = jObj["Bound"] as Newtonsoft.Json.Linq.JObject;
            if (job != null)
                Bound = mDatabase.ParseJsonObject<IfcLoop>(job);
            Newtonsoft.Json.Linq.JToken o = jObj["Orientation"];
            if (o != null)
                Orientation = o.ToObject<bool>();
        }
        protected override void setJSON(Newtonsoft.Json.Linq.JObject obj, BaseClassIfc host, SetJsonOptions options)
        {
            base.setJSON(obj, host, options);
            obj["Bound"] = Bound.getJson(this, options);
            obj["Orientation"] = Orientation;
        }
        #endregion

        #region StepFile
        protected override string BuildStringSTEP(ReleaseVersion release)
        {
            // The loop link comes first, then the orientation flag; ParseStep reads them back in
            // that order.
            return "#" + mBound.StepId.ToString() + "," + ParserSTEP.BoolToString(mOrientation);
        }
        internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
        {
            // The looked-up loop is set through Bound, so its back-link to this bound is set as
            // well.
            Bound = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcLoop;
            mOrientation = ParserSTEP.StripBool(str, ref pos, len);
        }
        #endregion
        #region XML
        internal override void ReadXml(XmlElement xn)
        {
            base.ReadXml(xn);
            foreach (XmlNode xnSub in xn.ChildNodes)
                if (string.Compare(xnSub.Name, "Bound") == 0)
                    Bound = mDatabase.ReadXmlElement<IfcLoop>(xnSub as XmlElement); 
            if (xn.HasAttribute("Orientation"))
                mOrientation = Boolean.Parse(xn.Attributes["Orientation"].Value);
        }
        internal override void WriteXml(XmlElement parent, BaseClassIfc host, Dictionary<string, XmlElement> existingSubElements)
        {
            base.WriteXml(parent, host, existingSubElements);
            parent.AppendChild(Bound.toXmlElement(parent.OwnerDocument, "Bound", this, existingSubElements));
            // The flag is written in lowercase; Boolean.Parse in ReadXml accepts it regardless of
            // case.
            parent.SetAttribute("Orientation", mOrientation.ToString().ToLower());
        }
        #endregion
        #region Duplicate
        internal override bool IsEquivalentTo(BaseClassIfc other, double tol)
        {
            IfcFaceBound l = other as IfcFaceBound;
            // Orientation is checked first, then the loops within tol, and only then the base
            // comparison.
            if (l == null || mOrientation != l.mOrientation)
                return false;
            if (!Bound.IsEquivalentTo(l.Bound, tol))
                return false;
            return base.IsEquivalentTo(other, tol);
        }
        #endregion
        #region Dispose
        protected override bool DisposeWorker(bool children)
        {
            if (children)
                mBound?.Dispose(children);
            return base.DisposeWorker(children);
        }
        #endregion
        #region StepId
        internal override int GetStepNumber()
        {
            // Returns the loop's step number when there is a loop, otherwise this bound's own
            // StepId.
            IfcLoop l2 = Bound;
            if (l2 != null)
                return l2.GetStepNumber();
            return StepId;
        }
        #endregion
        #region IfcGeometricSet
        protected override IfcRepresentationItem DuplicateWorker(DatabaseIfc db, DuplicateOptions options)
        {
            if (options.CommonGeometry)
            {
                IfcFaceBound res = db.Factory.BuildDuplicate(this, options) as IfcFaceBound;
                // The key joins the class name, the duplicated loop's StepId and the orientation.
                // For example, loop 57 with orientation true gives the class name followed by
                // "57True", so equal keys mean the same loop used in the same direction.
                string key = res.StepClassName + res.mBound.StepId.ToString() + res.mOrientation.ToString();
                if (options.CommonGeometryCache.FaceBounds.TryGetValue(key, out IfcFaceBound bound))
                {
                    // A bound with this key is already cached, so the fresh copy's slot in db is
                    // cleared and the cached bound is returned instead.
                    db[res.StepId] = null;
                    return bound;
                }
                options.CommonGeometryCache.FaceBounds[key] = res;
                return res;
            }
            // Without common geometry, no duplicate is made here and null is returned.
            return null;
        }
        #endregion
        #region Geometry
        /// <summary>
        /// Builds fresh vertex and polyline octrees at the database tolerance for this single loop.
        /// </summary>
        internal IfcFaceBound(DatabaseIfc m, PolyCurve ploop, List<int> stepIds) : this(m, ploop, new ZenviNia.Geometry.NodeOctree(m.Tolerance), new ZenviNia.Geometry.NodeOctree(m.Tolerance), stepIds) { }
        internal IfcFaceBound(DatabaseIfc m, PolyCurve pLoop, ZenviNia.Geometry.NodeOctree octVertexPts, ZenviNia.Geometry.NodeOctree octPolyPts, List<int> stepIds) : base(m)
        {
            // The edge loop is stored in the field directly rather than through Bound. This
            // bound's StepId is added to stepIds after the loop has been built with the same list.
            mBound = new IfcEdgeLoop(m, pLoop, octVertexPts, octPolyPts, stepIds);
            stepIds.Add(StepId);
        }
        internal bool OptimizeBound(IfcRepresentationItem.GeometryOptimizeOptions options, ZenviNia.Geometry.NodeOctree octree)
        {
            IfcLoop bound = Bound;
            if (bound == null)
                return false;
            bound.CreateOptimizedGeometry(options);
            // Returns false when there is no loop. Otherwise the loop's CreateOptimizedGeometry
            // runs first, and the result of its checkClose against the octree is returned.
            return bound.checkClose(octree);
        }
        public override BoundingBox GetBoundingBox(bool accurate, double tol)
        {
            return Bound.GetBoundingBox(accurate, tol);
        }
        public override BoundingBox GetBoundingBox(Plane plane, bool accurate, double tol)
        {
            return Bound.GetBoundingBox(plane, accurate, tol);
        }
        #endregion
        #endregion
    }
}
