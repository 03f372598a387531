/*
 * Represents a surface model as a set of connected face sets and turns it into Rhino geometry,
 * text formats and tree nodes. The constructors, copying and the STEP, JSON and XML readers all
 * fill the same face-set collection, and every other member reads from it. Geometry requests first
 * return the cached Brep in mBrep when one is set. Otherwise they build Breps from the face sets,
 * join them, or fall back to a mesh built across all face sets; when neither works, the item is
 * reported and added to unhandled. The face sets also supply the bounding box, the step number and
 * the targets for child disposal.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Rhino.Geometry;
using Rhino.Runtime;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
    [Serializable, Obsolete("DEPRECATED IFC4", false)]
    public class IfcFaceBasedSurfaceModel : IfcGeometricRepresentationItem, IfcSurfaceOrFaceSurface
    {
        /// <summary>
        /// Cached Brep; when set, each geometry method returns it unchanged instead of rebuilding
        /// from the face sets.
        /// </summary>
        internal Brep mBrep = null;
        public override ZenviNia.Forms.TreeNodeBaseIfc RequestRootNode(ZenviNia.Forms.TreeNodeBaseIfc node, bool expand, string prefix)
        {
            // The node is made expandable whenever there is at least one face set to list under
            // this item.
            return base.RequestRootNode(node, expand || mFbsmFaces.Count > 0, prefix);
        }
        public override void RequestNodes(Eto.Forms.TreeGridView treeView, ZenviNia.Forms.TreeNodeBaseIfc node)
        {
            base.RequestNodes(treeView, node);
            addNodes(FbsmFaces, "FbsmFaces", node);
        }
        internal override IfcRepresentationItem CreateTessellatedSet(IfcRoot.GeometryContext context)
        {
            // A tessellated replacement is made only for releases after IFC2x3 and only when the
            // model holds exactly one face set; every other case returns null.
            if (context.Release > ReleaseVersion.IFC2x3)
            {
                double tol = mDatabase.Tolerance;
                SET<IfcConnectedFaceSet> faceSets = FbsmFaces;
                if (faceSets.Count == 1)
                {
                    IfcTessellatedFaceSet tess = IfcRepresentationItem.CreateTessellatedFaceSet(mDatabase, faceSets.First().CfsFaces, IfcLogicalEnum.TRUE, tol);
                    if (tess != null)
                    {
                        ReplaceDatabase(tess);
                        return tess;
                    }
                }
            }
            return null;
        }
        #region Attributes - Fields
        /// <summary>
        /// Face sets of the model; filled by the constructors and the STEP, JSON and XML readers,
        /// and read by all geometry and export code.
        /// </summary>
        private SET<IfcConnectedFaceSet> mFbsmFaces = new SET<IfcConnectedFaceSet>();
        #endregion

        #region Attributes - Properties
        public SET<IfcConnectedFaceSet> FbsmFaces { get { return mFbsmFaces; } }
        #endregion

        internal IfcFaceBasedSurfaceModel() : base() { }

        internal IfcFaceBasedSurfaceModel(DatabaseIfc m, IfcFaceBasedSurfaceModel a, DuplicateOptions options) : base(m, a, options) 
        {
            // Each face set is duplicated into the target database m with the same options, so the
            // copy refers to new face sets rather than the source's.
            FbsmFaces.AddRange(a.FbsmFaces.Select(x => m.Factory.Duplicate(x, options) as IfcConnectedFaceSet));
        }
        public IfcFaceBasedSurfaceModel(IfcConnectedFaceSet faceSet) : base(faceSet.mDatabase) { mFbsmFaces.Add(faceSet); }
        /// <summary>
        /// The database is taken from the first face set, so an empty sequence makes First throw.
        /// </summary>
        public IfcFaceBasedSurfaceModel(IEnumerable<IfcConnectedFaceSet> faceSets) : base(faceSets.First().mDatabase){ mFbsmFaces.AddRange(faceSets); }

        #region JSON
        internal override void parseJObject(Newtonsoft.Json.Linq.JObject jObj)
        {
            base.parseJObject(jObj);
            FbsmFaces.AddRange(GeometryStep.ParseJson<IfcConnectedFaceSet>(mDatabase, jObj["FbsmFaces"]));
        }
        protected override void setJSON(Newtonsoft.Json.Linq.JObject obj, BaseClassIfc host, SetJsonOptions options)
        {
            base.setJSON(obj, host, options);
            GeometryStep.SetJson(obj, "FbsmFaces", FbsmFaces.Cast<IBaseClassIfc>(), this, options);
        }
        #endregion
        #region StepFile
        protected override string BuildStringSTEP(ReleaseVersion release)
        {
            // Writes the face sets as a parenthesised list of links; for example, step ids 12 and
            // 15 give (#12,#15), the form ParseStep reads back.
            return "(" + string.Join(",", mFbsmFaces.Select(x => "#" + x.StepId.ToString())) + ")";
        }

        internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
        {
            // The first and last characters (the parentheses) are cut off before the links are
            // split. Each id must already be in the dictionary, and an entry that is not a
            // connected face set is added as null.
            mFbsmFaces.AddRange(ParserSTEP.SplitListLinks(str.Substring(1, str.Length - 2)).Select(x => dictionary[x] as IfcConnectedFaceSet));
        }
        #endregion
        #region XML
        internal override void ReadXml(XmlElement xn)
        {
            base.ReadXml(xn);
            foreach (XmlNode xnSub in xn.ChildNodes)
            {
                // Only children named FbsmFaces are read; each of their child elements that yields
                // a face set is added, and null results are skipped.
                if (string.Compare(xnSub.Name, "FbsmFaces") == 0)
                {
                    foreach (XmlNode xn2 in xnSub.ChildNodes)
                    {
                        IfcConnectedFaceSet fs = mDatabase.ReadXmlElement<IfcConnectedFaceSet>(xn2 as XmlElement);
                        if (fs != null)
                            mFbsmFaces.Add(fs);
                    }
                }
            }
        }
        internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
        {
            base.WriteXml(xml, host, processed);
            // All face sets are written under one wrapper element, each converted with this item
            // as host and with the shared processed map.
            XmlElement element = xml.OwnerDocument.CreateElement(StringTable.DecodeString(40565), mDatabase.mXmlNamespace);
            xml.AppendChild(element);
            foreach (IfcConnectedFaceSet fs in FbsmFaces)
                element.AppendChild(fs.toXmlElement(xml.OwnerDocument, "", this, processed));
        }
        #endregion
        #region Duplicate
        internal override bool IsEquivalentTo(BaseClassIfc other, double tol)
        {
            IfcFaceBasedSurfaceModel l = other as IfcFaceBasedSurfaceModel;
            // Face sets are compared pairwise in the order they are stored, so the same sets held
            // in a different order do not count as equivalent.
            if (l == null || mFbsmFaces.Count != l.mFbsmFaces.Count)
                return false;
            List<IfcConnectedFaceSet> thisFaceSets = FbsmFaces.ToList(), otherFaceSets = l.FbsmFaces.ToList();
            for (int icount = 0; icount < thisFaceSets.Count; icount++)
                if (!thisFaceSets[icount].IsGeometricallyEqual(otherFaceSets[icount], tol))
                    return false;
            return base.IsEquivalentTo(other, tol);
        }
        #endregion
        #region Dispose
        /// <summary>
        /// True only when bound1Order holds for every face of every face set; an empty model gives
        /// true.
        /// </summary>
        internal bool AllFacesAreBounded()
        {
            foreach (IfcConnectedFaceSet fsc in mFbsmFaces)
            {
                foreach (IfcFace f in fsc.CfsFaces)
                {
                    if (!f.bound1Order())
                        return false;
                }
            }
            return true;
        }
        /// <summary>
        /// True only when bound1Closed holds for every face of every face set; an empty model gives
        /// true.
        /// </summary>
        internal bool AllFacesAreOriented()
        {
            foreach (IfcConnectedFaceSet fsc in mFbsmFaces)
            {
                foreach (IfcFace f in fsc.CfsFaces)
                {
                    if (!f.bound1Closed())
                        return false;
                }
            }
            return true;
        }

        protected override bool DisposeWorker(bool children)
        {
            if (children)
            {
                // Disposal walks a ToList copy, so the loop does not run over mFbsmFaces directly
                // while each face set is disposed.
                foreach(IfcConnectedFaceSet cfs in mFbsmFaces.ToList())
                    cfs.Dispose(children);
                
            }
            return base.DisposeWorker(children);
        }
        #endregion
        #region StepId
        internal override int GetStepNumber()
        {
            // The step number is that of the last face set, falling back to the base number when
            // the set is empty.
            IfcConnectedFaceSet last = FbsmFaces.LastOrDefault();
            if (last != null)
                return last.StepId;
            return base.GetStepNumber();
        }
        #endregion
        #region Geometry
        internal override GeometryBase GetBrepGeometry(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            Brep b = mBrep;
            if (b != null)
                return mBrep;
            // Without a cached Brep, the ConnectedFaceSetsAsMesh option chooses between the
            // adjusted mesh and a joined Brep.
            if (options.ConnectedFaceSetsAsMesh)
                return GetAdjustedMesh(options, cache);
            return getBrep(options, cache);
        }
        internal List<Brep> GetFaceBreps(GeometryGenerateOptions options)
        {
            if (mBrep != null)
                return new List<Brep>() { mBrep };
            // All or nothing: if any face set's Brep cannot be built, the whole result is null,
            // which sends GenerateGeometry to the mesh fallback.
            int faceMax = options.MaxFacesFacetedAsBrep;
            List<Brep> lst = new List<Brep>(mFbsmFaces.Count);
            foreach (IfcConnectedFaceSet fcs in FbsmFaces)
            {
                Brep b = fcs.getBrep(faceMax, true, options.Tolerance, options.AngleTolerance);
                if (b == null)
                    return null;
                lst.Add(b);
            }
            return lst;
        }
        internal override Brep getBrep(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            Brep b = mBrep;
            if (b != null)
                return mBrep;
            // Face sets that give no Brep are skipped here rather than failing the whole model.
            List<Brep> breps = new List<Brep>();
            foreach (IfcConnectedFaceSet fcs in FbsmFaces)
            {
                Brep b2 = fcs.getBrep(options.MaxFacesFacetedAsBrep, true, options.Tolerance, options.AngleTolerance);
                if (b2 != null)
                    breps.Add(b2);
            }
            // The joined result is kept only if it is small: one piece is returned as is, two or
            // three are merged into one Brep, and none or four or more give null. For example,
            // five face sets that join into two pieces return a merge of those two.
            Brep[] res = Brep.JoinBreps(breps, mDatabase.Tolerance); 
            if (res != null && res.Length > 0)
            {
                if (res.Length == 1)
                    return res[0];
                if (res.Length < 4)
                    return Brep.MergeBreps(res, mDatabase.Tolerance);
            }
            return null;
        }
        internal override List<GeometryBase> GenerateGeometryFromItems(GeometryGenerateOptions options, List<IfcRepresentationItem> picked, List<Transform> transforms, IfcProduct.GeometryCache cache, ref List<IfcRepresentationItem> unhandled)
        {
            if( mBrep != null)
                return new List<GeometryBase>() { mBrep };
            bool connectedFaceSetsAsMesh = options.ConnectedFaceSetsAsMesh;
            // A Brep is tried only when mesh output is off, and used only if it is valid.
            // Otherwise the adjusted mesh is tried, and if that also fails the item is reported
            // and added to unhandled.
            if (!connectedFaceSetsAsMesh)
            {
                Brep b2 = getBrep(options, cache); 
                if (b2 != null && b2.IsValid)
                    return ConvertBrepsToGeometry( b2, picked, transforms, options, cache, ref unhandled);
            }
            Mesh m = GetAdjustedMesh(options, cache);
            if (m != null)
                return new List<GeometryBase>() { m };
            ggBasic.printMessage("Unable to create shape for " + ToString());
            unhandled.Add(this);
            return null;
        }
        internal override List<GeometryBase> GenerateGeometry(GeometryGenerateOptions options, IfcProduct.GeometryCache cache, ref List<IfcRepresentationItem> unhandled) 
        {
            if (mBrep != null)
                return new List<GeometryBase>() { mBrep };

            int faceMax = options.MaxFacesFacetedAsBrep;
            // Per-face-set Breps are tried when the limit is 0 or the face set count is below it;
            // for example, a limit of 10 admits a model of 4 face sets. They are then built only
            // if some face is an IfcAdvancedFace or mesh output is off.
            if (faceMax == 0 || FbsmFaces.Count < options.MaxFacesFacetedAsBrep)
            {
                IfcAdvancedFace af = FbsmFaces.SelectMany(x => x.CfsFaces).OfType<IfcAdvancedFace>().FirstOrDefault();
                if (af != null || !options.ConnectedFaceSetsAsMesh)
                {
                    List<Brep> breps = GetFaceBreps(options);
                    if (breps != null)
                    {
                        List<GeometryBase> lst = new List<GeometryBase>();
                        foreach (Brep b in breps)
                        {
                            // Invalid Breps are dropped, so the returned list can be shorter than
                            // the face set count, or even empty.
                            if (b != null && b.IsValid)
                                lst.Add(b);
                        }
                        return lst;
                    }
                }
            }
            // Mesh fallback, reached when the Brep path is skipped or GetFaceBreps returned null.
            Mesh m = GetAdjustedMesh(options, cache);
            if (m != null)
                return new List<GeometryBase>() { m };
            ggBasic.printMessage("Unable to create shape for " + ToString());
            unhandled.Add(this);
            return null;
        }
        internal List<Point3d> GetUniqueVertices(double minDist)
        {
            List<Point3d> lst = new List<Point3d>();            
            // The octree uses the database tolerance over the model's bounding box, and each face
            // set adds its boundary points into lst through it.
            ZenviNia.Geometry.NodeOctree octree = new ZenviNia.Geometry.NodeOctree(mDatabase.Tolerance, GetBoundingBox(false, minDist));
            foreach (IfcConnectedFaceSet fsc in FbsmFaces)
            {
                fsc.AddBoundaryIntersections(lst, octree);
            }
            return lst;
        }
        public override BoundingBox GetBoundingBox(bool accurate, double tol)
        {
            // The box starts empty and takes the union with each face set's box, so a model
            // without face sets returns BoundingBox.Empty.
            BoundingBox bbox = BoundingBox.Empty;
            foreach (IfcConnectedFaceSet fsc in FbsmFaces)
            {
                bbox.Union(fsc.GetBoundingBox(accurate, tol));
            }
            return bbox;
        }
        protected override Rhino.Geometry.Mesh getMeshWorker(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            Mesh res = new Mesh();
            double tol = mDatabase.Tolerance;
            // One octree and one mesh are shared across all face sets, so each setMesh call adds
            // to the same result.
            ZenviNia.Geometry.NodeOctree octree = new ZenviNia.Geometry.NodeOctree(tol);
            foreach (IfcConnectedFaceSet cfs in FbsmFaces)
            {
                cfs.setMesh(ref res, tol, octree);
            }
            return res;
        }
        #endregion
    }
}
