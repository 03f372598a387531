/*
 * Holds the connection point on the relating element and, optionally, on the related element,
 * shows both as child nodes in a tree grid, and reads and writes them as STEP links.
 */
using System;
using System.Collections.Concurrent;
using Eto.Forms;
using ZenviNia.Forms;

namespace ZenviNia.Ifc
{
    [Serializable]
    public class IfcConnectionPointGeometry : IfcConnectionGeometry
    {
        private IfcPointOrVertexPoint mPointOnRelatingElement = null;
        private IfcPointOrVertexPoint mPointOnRelatedElement = null;

        /// <summary>
        /// The root node is always requested expanded, whatever value the caller passes.
        /// </summary>
        public override TreeNodeBaseIfc RequestRootNode(TreeNodeBaseIfc node, bool expand, string prefix)
        {
            return base.RequestRootNode(node, true, prefix);
        }
        public override void RequestNodes(TreeGridView treeView, TreeNodeBaseIfc node)
        {
            base.RequestNodes(treeView, node);
            addNode(PointOnRelatingElement, "PointOnRelatingElement", node);
            addNode(PointOnRelatedElement, "PointOnRelatedElement", node);
        }

        public IfcPointOrVertexPoint PointOnRelatingElement { get { return mPointOnRelatingElement; } set { mPointOnRelatingElement = value; } }
        public IfcPointOrVertexPoint PointOnRelatedElement { get { return mPointOnRelatedElement; } set { mPointOnRelatedElement = value; } }

        internal IfcConnectionPointGeometry() 
            :base()
        { }
        /// <summary>
        /// Both points are duplicated through the target database's factory, not shared with the
        /// source.
        /// </summary>
        internal IfcConnectionPointGeometry(DatabaseIfc db, IfcConnectionPointGeometry cpg)
            :base(db, cpg)
        {
            PointOnRelatingElement = db.Factory.Duplicate(cpg.mPointOnRelatingElement);
            PointOnRelatedElement = db.Factory.Duplicate(cpg.mPointOnRelatedElement);
        }
        public IfcConnectionPointGeometry(IfcPointOrVertexPoint v)
            : base(v.Database)
        {
            mPointOnRelatingElement = v;
        }
        /// <summary>
        /// The relating point must be set; a missing related point is written as "$".
        /// </summary>
        protected override string BuildStringSTEP(ReleaseVersion release)
        {
            return StringTable.DecodeString(64757) + mPointOnRelatingElement.StepId.ToString() + (mPointOnRelatedElement == null ? ",$" : ",#"+ mPointOnRelatedElement.StepId.ToString()) ;
        }
        /// <summary>
        /// Each link is resolved through the parsed-entity dictionary, whose indexer throws if the
        /// id is absent, and an entity of another type becomes null through the as cast.
        /// </summary>
        internal override void ParseStep(string str, ref int pos, ReleaseVersion schema, int numAttributes, ConcurrentDictionary<int, BaseClassIfc> dictionary)
        {
            mPointOnRelatingElement = dictionary[STEP.ParserSTEP.StripLink(str, ref pos, numAttributes)] as IfcPointOrVertexPoint;
            mPointOnRelatedElement = dictionary[STEP.ParserSTEP.StripLink(str, ref pos, numAttributes)] as IfcPointOrVertexPoint;
        }
    }
}
