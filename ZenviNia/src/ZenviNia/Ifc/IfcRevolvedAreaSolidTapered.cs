/*
 * Models a revolved solid whose cross-section changes from a start profile to an end profile over
 * the revolution angle. Tree display, duplication, STEP writing and parsing, and equivalence
 * checks each run the base class logic first and then handle the extra end profile. To build
 * geometry, the end profile curves are rotated by the arc angle. They are then swept with the
 * start curves along the arc in untransformed space, and the placement transform is applied last.
 * The bounding box adds the rotated end curves to the base box.
 */
using System;
using System.Collections.Generic;
using ZenviNia.STEP;
using Eto.Forms;
using Rhino.Geometry;
using System.Collections.Concurrent;
using ZenviNia.Forms;
using ZenviNia.SolviFen;

namespace ZenviNia.Ifc
{
	[Serializable]
	public class IfcRevolvedAreaSolidTapered : IfcRevolvedAreaSolid
	{
		private IfcProfileDef mEndSweptArea;

		/// <summary>
		/// A tree node with an end profile is expanded even when the caller passes false.
		/// </summary>
		public override TreeNodeBaseIfc RequestRootNode(TreeNodeBaseIfc node, bool expand, string prefix) { return base.RequestRootNode(node, expand || (mEndSweptArea != null), prefix); }

		public override void RequestNodes(TreeGridView treeView, TreeNodeBaseIfc node)
		{
			base.RequestNodes(treeView, node);
			addNode(EndSweptArea, "EndSweptArea", node);
		}

		public IfcProfileDef EndSweptArea { get { return mEndSweptArea; } set { mEndSweptArea = value; } }

		internal IfcRevolvedAreaSolidTapered() : base() { }
		internal IfcRevolvedAreaSolidTapered(DatabaseIfc db, IfcRevolvedAreaSolidTapered o, DuplicateOptions op) : base(db, o, op) { EndSweptArea = db.Factory.Duplicate(o.EndSweptArea, op); }
		public IfcRevolvedAreaSolidTapered(IfcProfileDef start, IfcAxis2Placement3D placement, IfcAxis1Placement axis, double angle, IfcProfileDef end) : base(start, placement, axis, angle) { EndSweptArea = end; }
		/// <summary>
		/// The end profile reference follows all base attributes, matching the order ParseStep
		/// reads.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mEndSweptArea.StepId.ToString(); }

		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Reads the next reference after the base attributes; a target that is not a profile
			// becomes null.
			mEndSweptArea = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcProfileDef; //IFCPROFILEDEF
			
		}
		internal override bool IsEquivalentTo(BaseClassIfc b, double tol)
		{
			IfcRevolvedAreaSolidTapered o = b as IfcRevolvedAreaSolidTapered;
			if (o == null)
				return false;
			// The end profile is compared first, and the base attributes only if it matches.
			if (!EndSweptArea.IsEquivalentTo(o.EndSweptArea, tol))
				return false;
			return base.IsEquivalentTo(b, tol);
		}

		internal override Brep getBrep(GeometryGenerateOptions op, IfcProduct.GeometryCache storage)
		{
			IfcProfileDef crosssStart = SweptArea, crossStop = EndSweptArea;
			if (crosssStart == null || crossStop == null)
				return null;
			double tol = op.Tolerance;
			Arc arc = getUntransformedArc();

			List<Curve> startCrvs = crosssStart.GetCurves(op,storage), endCurves = crossStop.GetCurves(op,storage);
			// Rotating about the arc plane normal moves each end curve to the far end of the arc,
			// so the sweep runs from start to end.
			foreach (Curve endCrv in endCurves)
				endCrv.Rotate(arc.Angle, arc.Plane.Normal, arc.Plane.Origin);
			ArcCurve arccurve = new ArcCurve(arc);

			// Curves are paired by index, so the end profile must yield at least as many curves as
			// the start profile, in matching order.
			if (startCrvs.Count == 1)
			{
				Brep b = ZenviNia.SolviFen.GGRhino.sweepAlongCurve(arccurve, new List<Curve>() { startCrvs[0], endCurves[0] }, true, Vector3d.Unset, tol, op.AngleTolerance);
				if (b == null || !b.IsValid)
					return null;
				if (b.SolidOrientation == BrepSolidOrientation.Inward)
					b.Flip();
				b.Transform(getTransform());
				return b;
			}

			List<Brep> breps = new List<Brep>();
			for (int icrv = 0; icrv < startCrvs.Count; icrv++)
			{
				Brep b = ZenviNia.SolviFen.GGRhino.sweepAlongCurve(arccurve, new List<Curve>() { startCrvs[icrv], endCurves[icrv] }, false, Vector3d.Unset, tol, op.AngleTolerance);
				if (b == null || !b.IsValid)
					return null;
				breps.Add(b);
			}
			// Start and end caps are built separately from all curves of each profile.
			Brep[] bs = Brep.CreatePlanarBreps(startCrvs, tol);
			if (bs == null || bs.Length == 0)
				return null;
			breps.AddRange(bs);
			bs = Brep.CreatePlanarBreps(endCurves, tol);
			if (bs == null || bs.Length == 0)
				return null;
			breps.AddRange(bs);

			// Any join that does not give exactly one brep makes the solid fail.
			bs = Brep.JoinBreps(breps, tol);
			if (bs == null || bs.Length != 1)
				return null;
			Brep result = bs[0];
			if (result.SolidOrientation == BrepSolidOrientation.Inward)
				result.Flip();
			result.Transform(getTransform());
				return result;
		}

		public override BoundingBox GetBoundingBox(bool accurate, double tol)
		{
			BoundingBox bb = base.GetBoundingBox(accurate, tol);
			Arc arc = getUntransformedArc();
			GeometryGenerateOptions op = new GeometryGenerateOptions(tol, tol, Math.PI / 180) { Precise = accurate };
			List<Curve> endcrvs = EndSweptArea.GetCurves(op, null);
			Transform m = getTransform();
			foreach (Curve crv in endcrvs)
			{
				// Applies the same rotation and then the same transform as getBrep.
				crv.Rotate(arc.Angle, arc.Plane.Normal, arc.Plane.Origin);
				crv.Transform(m);
				bb.Union(crv.GetBoundingBox(accurate));
			}
			return bb;
		}
	}
}
