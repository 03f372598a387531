/*
 * Models an edge between two vertices and keeps each vertex's list of attached edges in step with
 * the edge's endpoints, because every assignment goes through the EdgeStart and EdgeEnd setters.
 * STEP, JSON and XML readers fill the endpoints through those setters, and the writers emit them
 * under the same names. Geometry is a straight line between the vertex locations unless a subclass
 * overrides CreateLine or CreateCurve. Tree-view methods show the endpoints and the oriented edges
 * that use this edge.
 */
using Eto.Forms;
using ZenviNia.Forms;
using Newtonsoft.Json.Linq;
using Rhino.Geometry;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.STEP;
using System.Xml;

namespace ZenviNia.Ifc
{
	[Serializable]
	public class  IfcEdge : IfcTopologicalRepresentationItem
	{
		/// <summary>
		/// The node is forced to expand when either endpoint is set, so the vertex children are
		/// listed.
		/// </summary>
		public override TreeNodeBaseIfc RequestRootNode(TreeNodeBaseIfc node, bool expand, string prefix) { return base.RequestRootNode(node, expand || mEdgeStart != null || mEdgeEnd != null, prefix); }
		public override void RequestNodes(TreeGridView treeView, TreeNodeBaseIfc node)
		{
			base.RequestNodes(treeView, node);
			if (mEdgeStart != null)
				addNode(EdgeStart, "EdgeStart", node);
			if (mEdgeEnd != null)
				addNode(EdgeEnd, "EdgeEnd", node);
			// Drops the oriented edge that is this node's parent, so browsing down from it does
			// not list it again. One remaining edge gets a single node; two or more are grouped.
			List<IfcOrientedEdge> oes = mOfEdges.Where(x => x != node.Parent).ToList();
			if (oes.Count == 1)
				addNode(oes[0], "Edge Loop", node);
			else if (oes.Count > 1)
				addNodes(oes, "Edge Loops", node);
		}
		internal List<IfcOrientedEdge> mOfEdges = new List<IfcOrientedEdge>();

		internal IfcEdge() : base() { }
		protected IfcEdge(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Duplicates each vertex into the target database, and assigns it through the setters so
		/// the copies link back to the new edge.
		/// </summary>
		internal IfcEdge(DatabaseIfc db, IfcEdge e, DuplicateOptions options) : base(db, e, options) { if (e.mEdgeStart != null) EdgeStart = db.Factory.Duplicate(e.EdgeStart) as IfcVertex; if (e.mEdgeEnd != null) EdgeEnd = db.Factory.Duplicate(e.EdgeEnd) as IfcVertex; }
		public IfcEdge(IfcVertex start, IfcVertex end) : base(start.Database)
		{
			EdgeStart = start;
			EdgeEnd = end;
		}

		/// <summary>
		/// The vector from the start vertex to the end vertex.
		/// </summary>
		internal Vector3d getVector(double tol) { return mEdgeEnd.Location - mEdgeStart.Location; }
		/// <summary>
		/// The unit tangent of the edge's curve at its start.
		/// </summary>
		internal Vector3d getUnitTangent(double tol)
		{
			// If an override returns no curve, the chord vector from start to end is used instead.
			Curve curve = CreateCurve(tol);
			Vector3d tangent = curve == null ? getVector(tol) : curve.TangentAtStart;
			tangent.Unitize();
			return tangent;
		}
		internal IfcVertex mEdgeStart = null;
		/// <summary>
		/// Unlinks this edge from the old vertex before linking the new one, so a vertex never
		/// keeps a stale reference. Assigning null only unlinks.
		/// </summary>
		public IfcVertex EdgeStart { get { return mEdgeStart; } set { if (mEdgeStart != null) mEdgeStart.mAttachedEdges.Remove(this); mEdgeStart = value; if (value != null) mEdgeStart.mAttachedEdges.Add(this); } }
		internal IfcVertex mEdgeEnd = null;
		public IfcVertex EdgeEnd { get { return mEdgeEnd; } set { if (mEdgeEnd != null) mEdgeEnd.mAttachedEdges.Remove(this); mEdgeEnd = value; if (value != null) mEdgeEnd.mAttachedEdges.Add(this); } }
		protected override List<T> Extract<T>(Type type)
		{
			// Adds the results from both vertices to the base results.
			List<T> ents = base.Extract<T>(type);
			if (EdgeStart != null)
				ents.AddRange(EdgeStart.Extract<T>());
			if (EdgeEnd != null)
				ents.AddRange(EdgeEnd.Extract<T>());
			return ents;
		}
		internal override void parseJObject(JObject jsonObject)
		{
			base.parseJObject(jsonObject);
			// If the key is missing or is not an object, the vertex that is already set stays
			// unchanged.
			JObject jobj = jsonObject["EdgeStart"] as JObject;
			if (jobj != null)
				EdgeStart = Database.ParseJsonObject<IfcVertex>(jobj);
			jobj = jsonObject["EdgeEnd"] as JObject;
			if (jobj != null)
				EdgeEnd = Database.ParseJsonObject<IfcVertex>(jobj);
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (mEdgeStart != null)
				obj["EdgeStart"] = EdgeStart.getJson(this, options);
			if (mEdgeEnd != null)
				obj["EdgeEnd"] = mEdgeEnd.getJson(this, options);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// An IfcOrientedEdge writes its derived vertices as "*", with no vertex references.
			if (this is IfcOrientedEdge)
				return "*,*";
			// Needs both vertices to be set, because it reads their StepIds directly.
			return "#" + mEdgeStart.StepId.ToString() + ",#" + mEdgeEnd.StepId.ToString();
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion schema, int lineIndex, ConcurrentDictionary<int, BaseClassIfc> d)
		{
			// Reads two links in order, start first; StripLink moves pos past each one. A link
			// that is not a vertex is assigned as null.
			EdgeStart = d[ParserSTEP.StripLink(str, ref pos, lineIndex)] as IfcVertex;
			EdgeEnd = d[ParserSTEP.StripLink(str, ref pos, lineIndex)] as IfcVertex;
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			foreach (XmlNode xn in xml.ChildNodes)
			{
				string ns = xn.Name;
				// Child elements with other names are ignored; a repeated name overwrites the
				// earlier value.
				if (string.Compare(ns, "EdgeStart") == 0)
					EdgeStart = Database.ReadXmlElement<IfcVertex>(xn as XmlElement);
				if (string.Compare(ns, "EdgeEnd") == 0)
					EdgeEnd = Database.ReadXmlElement<IfcVertex>(xn as XmlElement);
			}
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> exist)
		{
			base.WriteXml(xml, host, exist);
			if (mEdgeStart != null)
				xml.AppendChild(EdgeStart.toXmlElement(xml.OwnerDocument, "EdgeStart", this, exist));
			if (mEdgeEnd != null)
				xml.AppendChild(mEdgeEnd.toXmlElement(xml.OwnerDocument, "EdgeEnd", this, exist));
		}

		internal IfcEdge(IfcVertex start, IfcVertex end, List<int> addedEntities) : base(start.Database)
		{
			EdgeStart = start;
			EdgeEnd = end;
			// Records this edge's StepId for the caller after both vertices are linked.
			addedEntities.Add(StepId);
		}
		protected override bool DisposeWorker(bool children)
		{
			// With children set, both vertices are disposed before the base cleanup runs.
			if (children)
			{
				if (EdgeStart != null)
					EdgeStart.Dispose(children);
				if (EdgeEnd != null)
					EdgeEnd.Dispose(children);
			}
			return base.DisposeWorker(children);
		}
		internal override int GetStepNumber()
		{
			// Returns the end vertex's step number when there is one, and falls back to this
			// edge's own StepId.
			IfcVertex v = EdgeEnd;
			if(v != null)
				return v.GetStepNumber();
			return StepId;
		}
		internal override List<GeometryBase> GenerateGeometry(GeometryGenerateOptions options, IfcProduct.GeometryCache meshSettings, ref List<IfcRepresentationItem> cache)
		{
			// Always returns exactly one LineCurve, built from CreateLine even when CreateCurve is
			// overridden.
			return new List<GeometryBase>() { new LineCurve(CreateLine(options.Tolerance)) };
		}
		internal override GeometryBase GetBrepGeometry(GeometryGenerateOptions opt, IfcProduct.GeometryCache meshSettings)
		{
			return CreateCurve(opt.Tolerance);
		}
		public override BoundingBox GetBoundingBox(bool accurate, double tol)
		{
			// The accurate path measures the curve itself. Otherwise the box spans the two vertex
			// locations, or is Empty if either vertex is missing.
			if (accurate)
			{
				Curve c = CreateCurve(tol);
				if (c != null)
					return c.GetBoundingBox(true);
			}
			Rhino.Geometry.Point3d pt0 = Rhino.Geometry.Point3d.Origin, pt1 = pt0;
			IfcVertex v = EdgeStart as IfcVertex;
			if (v != null)
				pt0 = v.Location;
			IfcVertex v1 = EdgeEnd as IfcVertex;
			if (v1 != null)
				pt1 = v1.Location;
			if (v != null && v1 != null)
				return new BoundingBox(new List<Rhino.Geometry.Point3d>() { pt0, pt1 });
			return Rhino.Geometry.BoundingBox.Empty;
		}

		/// <summary>
		/// This is the unnormalised chord, end minus start; for (0,0,0) to (3,4,0) it gives
		/// (3,4,0).
		/// </summary>
		internal virtual Vector3d Vector(double tol)
		{
			return (EdgeEnd as IfcVertex).Location - (EdgeStart as IfcVertex).Location;
		}
		internal virtual Vector3d GetTangent(double tol)
		{
			// By default the tangent is the chord and is not unitized.
			return Vector(tol);
		}
		internal virtual Curve CreateCurve(double tol)
		{
			return new LineCurve(CreateLine(tol));
		}
		internal virtual Line CreateLine(double tol)
		{
			// Needs both vertices to be set.
			return new Line((EdgeStart as IfcVertex).Location, (EdgeEnd as IfcVertex).Location);
		}
	}
}
