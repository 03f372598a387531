/*
 * Turns a profile swept along a directrix curve into geometry, keeping the profile's sideways axis
 * tied to a fixed reference direction rather than letting it twist with the curve. The same fixed
 * reference feeds the tree view, STEP and XML reading and writing, the Brep builder, the
 * swept-plane and axis-line helpers, and the faceted conversions used for releases before IFC4.
 * Each geometry path builds its frames at sample points the same way. It crosses the curve tangent
 * with the reference, then crosses back to get an axis perpendicular to the tangent. Serialization
 * calls the base class first, so the reference is always the attribute after the inherited ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Collections.Concurrent;
using Rhino.Geometry;
using Eto.Forms;
using ZenviNia.STEP;
using ZenviNia.Forms;
using ZenviNia.Geometry;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// The directrix and swept area come from the base class; this type adds only the fixed
	/// reference and the geometry built around it.
	/// </summary>
	[Serializable]
	public class IfcFixedReferenceSweptAreaSolid : IfcDirectrixCurveSweptAreaSolid
	{
		/// <summary>
		/// Stays null until set by a constructor, parser, XML reader or the property; several
		/// geometry methods read it as the x direction of every profile frame.
		/// </summary>
		internal IfcDirection mFixedReference = null;
		
		public override TreeNodeBaseIfc RequestRootNode(TreeNodeBaseIfc node, bool expand, string prefix)
		{
			// The node is asked to expand whenever a fixed reference is present, even if the
			// caller passed false.
			return base.RequestRootNode(node, expand || mFixedReference != null, prefix);
		}
		public override void RequestNodes(TreeGridView treeView, TreeNodeBaseIfc node)
		{
			base.RequestNodes(treeView, node);
			addNode(FixedReference, "FixedReference", node);
		}
		public IfcDirection FixedReference { get { return mFixedReference; } set { mFixedReference = value; } }
		
		internal IfcFixedReferenceSweptAreaSolid() : base() { }
		/// <summary>
		/// Copies the reference into the target database through its factory, so the copy does not
		/// point at a direction owned by the source database.
		/// </summary>
		internal IfcFixedReferenceSweptAreaSolid(DatabaseIfc m, IfcFixedReferenceSweptAreaSolid s, DuplicateOptions options) : base(m, s, options) { FixedReference = m.Factory.Duplicate(s.FixedReference); }
		public IfcFixedReferenceSweptAreaSolid(IfcProfileDef sweptArea, IfcCurve directrix, IfcDirection reference)
			: base(sweptArea, directrix) {  FixedReference = reference; } 
		
		/// <summary>
		/// The reference link is appended after the inherited attributes, matching the order
		/// ParseStep reads them back.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mFixedReference.StepId; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The referenced entity must already be in the dictionary, because the indexer throws
			// when the key is missing; a non-direction entity yields null through the cast.
			mFixedReference = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcDirection;
		}
		internal override void ReadXml(XmlElement element)
		{
			base.ReadXml(element);
			// Every child is scanned, so if several FixedReference elements appear the last one
			// wins.
			foreach(XmlNode xN in element.ChildNodes)
			{
				if (string.Compare(xN.Name, "FixedReference") == 0) FixedReference = mDatabase.ReadXmlElement<IfcDirection>(xN as XmlElement);
			}
		}
		internal override void WriteXml(XmlElement element, BaseClassIfc host, Dictionary<string, XmlElement> elements)
		{
			base.WriteXml(element, host, elements);
			element.AppendChild(FixedReference.toXmlElement(element.OwnerDocument, "FixedReference", this, elements));
		}
		internal override int GetStepNumber() 
		{ 
			IfcDirection d = FixedReference;
			if (d != null)
				return d.StepId;

			return base.GetStepNumber(); 
		}

		/// <summary>
		/// Below IFC4 the solid is rebuilt as a polyhedron from one profile copy per directrix
		/// tessellation vertex; later releases return null, leaving duplication to other code.
		/// </summary>
		protected override IfcRepresentationItem DuplicateWorker(DatabaseIfc db, DuplicateOptions options)
		{
			if (db.Release < ReleaseVersion.IFC4)
			{
				double tol = db.Tolerance;
				// Half the requested deviation is used both for generating the curves and for
				// tessellating the directrix.
				double deviation = options.DeviationTolerance / 2;
				double fa = db.ToleranceAngleRadians;
				IfcRepresentationItem.GeometryGenerateOptions genOptions = new IfcRepresentationItem.GeometryGenerateOptions(deviation, tol, fa);
				Curve c = Directrix.GetCurve(genOptions, null);
				double t = 0;
				List<Polyline> lstPolys = SweptArea.GetPolylines(genOptions, null);

				Polyline mainS = ArcCalculator.Tessellate(c, deviation, deviation, fa);
				Vector3d v = FixedReference.Vector3d;
				List<IfcSolidModel.ProfileLoops> lstC = new List<IfcSolidModel.ProfileLoops>();
				foreach (Point3d p in mainS)
				{
					c.ClosestPoint(p, out t);
					Vector3d tan = c.TangentAt(t);
					// Each vertex gets a frame whose x axis is the raw fixed reference and whose y
					// axis is tangent × reference; the profile, drawn in world XY, is moved into
					// that frame.
					Transform trsfm = Transform.ChangeBasis(new Plane(p, v, Vector3d.CrossProduct(tan, v)), Plane.WorldXY);
					List<Polyline> lst = new List<Polyline>();
					foreach (Polyline pl in lstPolys)
					{
						Polyline pl2 = new Polyline(pl);
						pl2.Transform(trsfm);
						lst.Add(pl2);
					}
					// The first profile polyline becomes the outer loop and all the rest become
					// inner loops, so the profile's curve order matters.
					IfcSolidModel.ProfileLoops c2 = new IfcSolidModel.ProfileLoops(lst[0]);
					foreach (Polyline pl in lst.Skip(1))
						c2.InnerLoops.Add(pl.ToList());
					lstC.Add(c2);
				}
				return IfcSolidModel.CreatePolyhedronFromLoops(db, lstC, tol, new List<int>());
			}
			return null;
		}

		internal List<Curve> GetTransformedCurves(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache settings)
		{
			IfcCurve ic = Directrix;
			Curve path = DirectrixCurve(options, settings);
			Vector3d v = FixedReference.Vector3d;
			Vector3d t = path.TangentAtStart;
			Vector3d t1 = path.TangentAtEnd;
			// Worked example with start tangent (0,0,1) and reference (1,0,1): w = t×v = (0,1,0),
			// then v = w×t = (1,0,0), the part of the reference perpendicular to the tangent.
			Vector3d w = Vector3d.CrossProduct(t, v);
			Vector3d w1 = Vector3d.CrossProduct(t1, v);
			v = Vector3d.CrossProduct(w, t);
			v.Unitize(); w.Unitize();
			List<Curve> closedCurves = SweptArea.GetCurves(options, settings);
			List<Curve> lst = new List<Curve>();
			Transform trsfm = Transform.ChangeBasis(new Plane(path.PointAtStart, v, w), Plane.WorldXY);
			try
			{
				for (int i = 0; i < closedCurves.Count; i++)
				{
					Curve c = closedCurves[i].DuplicateCurve();
					c.Transform(trsfm);
					lst.Add(c);
				}
			}
			catch (Exception) { }
			// If a transform throws, the exception is swallowed and the curves moved so far are
			// returned, possibly none.
			return lst;
		}

		internal override Brep getBrep(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache settings)
		{
			double tol = options.Tolerance, fa = options.AngleTolerance;
			IfcCurve ic = Directrix;

			Curve path = DirectrixCurve(options, settings);
			if (path == null)
				return null;
			IfcProfileDef profDef = SweptArea;
			IfcCircleProfileDef cDef = profDef as IfcCircleProfileDef;
			// Circular profiles take a pipe shortcut, where rotation about the path does not
			// change the shape.
			if (cDef != null)
			{
				double r = cDef.Radius;
				Brep[] breps = null;
				IfcCircleHollowProfileDef cDef2 = cDef as IfcCircleHollowProfileDef;
				// Wall thicknesses below tolerance are treated as solid; for example radius 50 and
				// wall 5 give a thick pipe with inner radius 45.
				if (cDef2 == null || cDef2.WallThickness < tol)
					breps = Brep.CreatePipe(path, r, true, PipeCapMode.Flat, false, tol, fa);
				else
					breps = Brep.CreateThickPipe(path, r - cDef2.WallThickness, r, true, PipeCapMode.Flat, false, tol, fa);
				// Only a single resulting Brep is accepted; anything else falls through to the
				// general loft or sweep below.
				if (breps != null && breps.Length == 1)
					return breps[0];
			}

			Vector3d v = FixedReference.Vector3d;
			Vector3d t = path.TangentAtStart;
			Vector3d t1 = path.TangentAtEnd;
			Vector3d w = Vector3d.CrossProduct(t, v);
			Vector3d w1 = Vector3d.CrossProduct(t1, v);
			// Makes the start frame's x axis perpendicular to the start tangent, as in
			// GetTransformedCurves; n1 does the same at the end.
			v = Vector3d.CrossProduct(w, t);
			v.Unitize(); w.Unitize();
			Vector3d n = v;
			Vector3d n1 = Vector3d.CrossProduct(w1, t1);

			Brep breppy = null;
			List<Curve> closedCurves = profDef.GetCurves(options, settings);
			List<Curve> lst = new List<Curve>();
			List<Curve> lst2 = new List<Curve>();
			List<Brep> brepList = new List<Brep>();
			Transform trsfm = Transform.ChangeBasis(new Plane(path.PointAtStart, n, w), Plane.WorldXY);
			Transform trsfm2 = Transform.ChangeBasis(new Plane(path.PointAtEnd, n1, w1), Plane.WorldXY);
			try
			{
				NurbsCurve nc = path as NurbsCurve;
				Brep[] brs;
				if (nc != null)
				{
					List<Transform> lstT = new List<Transform>();
					// A NURBS path gets 49 interior frames at fractions 1/50 to 49/50 of its
					// domain, plus the start and end frames, giving 51 sections per profile curve.
					double maxSegs = 50;
					for(int i = 1; i < maxSegs; i++)
					{
						double parameterAt = nc.Domain.ParameterAt(i/maxSegs);
						// These frames use the same reference-locked construction as the start
						// frame, so the lofted sections do not twist about the path.
						Vector3d tan = nc.TangentAt(parameterAt), nor = Vector3d.CrossProduct(tan, v), bit = Vector3d.CrossProduct(nor, tan);
						Point3d pt = nc.PointAt(parameterAt);
						lstT.Add(Transform.ChangeBasis(new Plane(pt, bit, nor), Plane.WorldXY));
					}
					foreach (Curve c in closedCurves)
					{
						Curve c2 = c.DuplicateCurve();
						c2.Transform(trsfm);
						lst.Add(c2);
						List<Curve> lstI = new List<Curve>();
						lstI.Add(c2);
						foreach(Transform tf in lstT)
						{
							c2 = c.DuplicateCurve();
							c2.Transform(tf);
							lstI.Add(c2);
						}
						Curve c3 = c.DuplicateCurve();
						c3.Transform(trsfm2);
						lst2.Add(c3);
						lstI.Add(c3);
						// Any profile curve that fails to loft aborts the whole Brep with null.
						breppy = SolviFen.GGRhino.Loft(lstI, LoftType.Normal, false, tol);
						if (breppy == null)
							return null;
						brepList.Add(breppy);
					}
				}
				else
				{
					for (int i = 0; i < closedCurves.Count; i++)
					{
						Curve c = closedCurves[i].DuplicateCurve();
						c.Transform(trsfm);
						lst.Add(c);

						Curve c2 = closedCurves[i].DuplicateCurve();
						c2.Transform(trsfm2);
						lst2.Add(c2);
						// Other path types are swept with only the start and end sections, with
						// the start x axis n guiding the orientation.
						breppy = SolviFen.GGRhino.sweepAlongCurve(path, new List<Curve>() { c, c2 }, false, n, tol, fa);
						if (breppy == null)
							return null;
						brepList.Add(breppy);
					}
				}
				// Planar caps are built from all start sections together and from all end sections
				// together, so inner loops become holes in the caps.
				brs = Brep.CreatePlanarBreps(lst, tol);
				if (brs != null && brs.Length > 0)
					brepList.AddRange(brs);
				brs = Brep.CreatePlanarBreps(lst2, tol);
				if (brs != null && brs.Length > 0)
					brepList.AddRange(brs);
				if (brepList.Count == 1)
					breppy = brepList[0];
				else if (brepList.Count > 1)
				{
					// If joining does not give exactly one Brep, the pieces are merged into one
					// Brep without being joined.
					brs = Brep.JoinBreps(brepList, 2.1 * options.DeviationTolerance);
					if (brs != null && brs.Length == 1)
						breppy = brs[0];
					else
						breppy = Brep.MergeBreps(brs, tol);
				}
				if (breppy == null)
					return null;
				breppy.Faces.SplitKinkyFaces();
				// A solid whose normals point inward is flipped so it faces outward before the
				// final transform is applied.
				if (breppy.IsSolid && breppy.SolidOrientation == BrepSolidOrientation.Inward)
					breppy.Flip();
				// The getTransform() transform is applied last, after orientation. The same transform is
				// used in GetTransformedDirectrixCurve and ResolveItem.
				breppy.Transform(getTransform());
				return breppy;
			}
			catch (System.Exception) { }
			return null;
		}
		internal IfcFixedReferenceSweptAreaSolid(IfcProfileDef profileDef, IfcBoundedCurve dC, Vector3d v, List<int> l) : this(profileDef, dC, new IfcDirection(profileDef.Database, v, l), l) { }
		/// <summary>
		/// The base receives world XY as its position; the reference is set after the base
		/// constructor runs.
		/// </summary>
		internal IfcFixedReferenceSweptAreaSolid(IfcProfileDef profileDef, IfcCurve dC, IfcDirection d, List<int> l) : base(profileDef, Plane.WorldXY, dC, l)
		{
			FixedReference = d;
		}

		/// <summary>
		/// Returns the profile plane at the directrix start, moved by t, either framed by the
		/// reference or, when none is set, normal to the start tangent.
		/// </summary>
		internal override Plane GetSweptPlane(Transform t, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache settings)
		{
			Curve c = Directrix.GetCurve(options, settings);
			Point3d pt = c.PointAtStart;
			Vector3d vTan = c.TangentAtStart;
			if (FixedReference != null)
			{
				IfcDirection fr = FixedReference;
				Vector3d xAxis = fr.Vector3d;
				xAxis.Unitize();
				vTan.Unitize();
				// Here the reference is used unchanged as x; the y axis is tangent × reference,
				// and the plane is then fitted through three transformed points.
				Vector3d yAxis = Vector3d.CrossProduct(vTan, xAxis);

				Point3d pAxis = pt + xAxis;
				Point3d pTan = pt + yAxis;
				pt.Transform(t);
				pAxis.Transform(t);
				pTan.Transform(t);
				Plane p = new Plane(pt, pAxis, pTan);

				IfcDerivedProfileDef dp = SweptArea as IfcDerivedProfileDef;
				if (dp != null)
				{
					// For a derived profile, the profile's own x and y unit axes are pushed
					// through its transform and then placed onto plane p, so the returned plane
					// carries the profile's rotation.
					Transform fullCurveTrsfm = dp.Transform();
					Point3d origin = new Point3d(0, 0, 0);
					pAxis = new Point3d(1, 0, 0);
					pTan = new Point3d(0, 1, 0);
					origin.Transform(fullCurveTrsfm);
					pAxis.Transform(fullCurveTrsfm);
					pTan.Transform(fullCurveTrsfm);
					Vector3d ux = pAxis - origin, vx = pTan - origin;
					fullCurveTrsfm = Transform.ChangeBasis(p, Plane.WorldXY);
					ux.Transform(fullCurveTrsfm);
					vx.Transform(fullCurveTrsfm);
					return new Plane(pt, ux, vx);
				}

				return p;
			}
			// The no-reference fallback builds the plane from the start point and tangent only,
			// leaving its in-plane rotation to the Plane constructor.
			Point3d pNormal = pt + vTan;
			pt.Transform(t);
			pNormal.Transform(t);
			return new Plane(pt, pNormal - pt);
		}

		internal override Curve GetCurveWorker(Transform t, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache settings)
		{
			IfcCurve ic = Directrix;
			if (ic != null)
			{
				Curve segmentedCurve = ic.GetCurve(options, settings);
				// The product t * getTransform() applies getTransform first and then t.
				segmentedCurve.Transform(t * getTransform());
				return segmentedCurve;
			}
			return null;
		}

		internal Line GetAxisLine(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache settings)
		{
			BoundingBox bb = GetBoundingBox(false, options.DeviationTolerance);
			Vector3d v = FixedReference.Vector3d;
			Curve segmentedCurve = GetCurveWorker(Transform.Identity, options, settings);
			// The line starts at the directrix start and runs along the reference for one fiftieth
			// of the coarse box diagonal; for example, a unit reference and a diagonal of 1000
			// give a 20-unit line.
			return new Line(segmentedCurve.PointAtStart, segmentedCurve.PointAtStart + v * bb.Diagonal.Length / 50);
		}
		public override BoundingBox GetBoundingBox(bool accurate, double tol)
		{
			// The quick box covers only the directrix, not the profile's extent around it.
			if (accurate)
				return base.GetBoundingBox(accurate, tol);
			else
				return Directrix.GetBoundingBox(false, tol);
		}

		internal override IfcRepresentationItem ResolveItem(IfcRoot.GeometryContext options)
		{
			// Below IFC4 the solid becomes a faceted Brep of triangles between consecutive profile
			// rings; it needs exactly one profile curve and returns null otherwise.
			if (options.Release < ReleaseVersion.IFC4)
			{
				DatabaseIfc db = Database;
				double tol = options.Settings.Tolerance / 2;
				Curve c = DirectrixCurve(options.Options, options.Cache);
				List<Curve> lstC = SweptArea.GetCurves(options.Options, options.Cache);
				if (lstC.Count != 1)
					return null;
				
				Polyline mainS = ArcCalculator.Tessellate(c, tol, tol, 0.08726646259971647);
				Polyline first = ArcCalculator.Tessellate(lstC[0], tol, tol, 0.08726646259971647);
				Transform trsfm = getTransform();
				if (mainS == null || first == null)
					return null;
				Plane p = ArcCalculator.getPlane(first, tol);
				if (!p.IsValid)
					return null;
				// The profile loop is reversed when its fitted plane faces down, giving a
				// consistent winding, and its closing duplicate point is dropped so each vertex
				// appears once.
				if (p.Normal.Z < 0)
					first.Reverse();
				first.RemoveAt(first.Count - 1);
				
				double t = 0;
				c.ClosestPoint(mainS[0], out t);
				Vector3d tan = c.TangentAt(t);
				Vector3d v = FixedReference.Vector3d;
				Point3d p2 = c.PointAt(t);
				// Same frame as getBrep: x is (tangent × reference) × tangent and y is tangent ×
				// reference.
				Vector3d v1 = Vector3d.CrossProduct(tan, v), v2 = Vector3d.CrossProduct(v1, tan);
				p = new Plane(p2, v2, v1);
				Polyline pl2 = new Polyline(first);
				pl2.Transform(Transform.ChangeBasis(p, Plane.WorldXY));
				pl2.Transform(trsfm);
				List<IfcCartesianPoint> lstFirst = pl2.Select(x => new IfcCartesianPoint(db, x)).ToList();
				IfcFace f = new IfcFace(new IfcFaceOuterBound(new IfcPolyLoop(lstFirst), false));
				List<IfcFace> faces = new List<IfcFace>();
				faces.Add(f);
				int num = lstFirst.Count;
				foreach (Point3d pt in mainS.Skip(1))
				{
					c.ClosestPoint(pt, out t);
					tan = c.TangentAt(t);
					p2 = c.PointAt(t);
					v1 = Vector3d.CrossProduct(tan, v); v2 = Vector3d.CrossProduct(v1, tan);
					p = new Plane(p2, v2, v1);
					Polyline pl = new Polyline(first);
					pl.Transform(Transform.ChangeBasis(p, Plane.WorldXY));
					pl.Transform(trsfm);
					List<IfcCartesianPoint> lstCP = pl.Select(x => new IfcCartesianPoint(db, x)).ToList();
					IfcCartesianPoint prevFirst = lstFirst[num - 1], prevCP = lstCP[num - 1];
					// Each profile edge between two rings becomes two triangles; for example, a
					// four-point profile on a three-vertex directrix gives 2 × 8 triangles plus
					// two caps, 18 faces.
					for (int k2 = 0; k2 < num; k2++)
					{
						IfcCartesianPoint cpFirst = lstFirst[k2], cpNext = lstCP[k2];
						faces.Add(new IfcFace(new IfcFaceOuterBound(new IfcPolyLoop(prevFirst, cpFirst, prevCP), true)));
						faces.Add(new IfcFace(new IfcFaceOuterBound(new IfcPolyLoop(cpFirst, cpNext, prevCP), true)));
						prevFirst = cpFirst;
						prevCP = cpNext;
					}
					lstFirst = lstCP;
				}
				// The last ring closes the shell as the end cap; the first ring's cap was added
				// first with the opposite orientation flag.
				faces.Add(new IfcFace(new IfcFaceOuterBound(new IfcPolyLoop(lstFirst), true)));
				return new IfcFacetedBrep(new IfcClosedShell(faces));
			}
			return null;
		}
	}
}
