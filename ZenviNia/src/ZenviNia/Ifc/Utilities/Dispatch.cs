using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace ZenviNia.Ifc.Utilities.Dispatch
{
    /// <summary>
    /// A zone that DispatchManager sorts products into. A product belongs to the zone when its
    /// reference points pass testPoint; GetBreps gives the zone as solids to cut elements with.
    /// </summary>
    public abstract class DispatchDefinition
    {
        public string Name = "";
        internal double distanceTol;
        /// <summary>
        /// Elements for which this returns true are taken when any one of their points lies in the zone.
        /// </summary>
        public Func<IfcElement, bool> DelegateAcceptElementAsIntersect;
        /// <summary>
        /// Elements for which this returns true are never taken or cut by this zone.
        /// </summary>
        public Func<IfcElement, bool> DelegateIsExcludedElement;

        protected DispatchDefinition(double tol) { distanceTol = tol; }
        /// <summary>
        /// Gives a scaled copy the name and tests of this definition.
        /// </summary>
        protected DispatchDefinition copyTo(DispatchDefinition scaled)
        {
            scaled.Name = Name;
            scaled.DelegateAcceptElementAsIntersect = DelegateAcceptElementAsIntersect;
            scaled.DelegateIsExcludedElement = DelegateIsExcludedElement;
            return scaled;
        }
        internal abstract bool testPoint(Point3d point);
        /// <summary>
        /// True when the zone lies clear of the box by more than tol.
        /// </summary>
        internal abstract bool IsDisjoint(BoundingBox bb, double tol);
        /// <summary>
        /// Solids of the zone large enough to cut anything within bb.
        /// </summary>
        internal abstract List<Brep> GetBreps(BoundingBox bb);
        /// <summary>
        /// A copy of the definition with its geometry and tolerance scaled about the world origin.
        /// </summary>
        public abstract DispatchDefinition Scale(double scale);
    }
    /// <summary>
    /// The half space on the positive (normal) side of a plane.
    /// </summary>
    public class DispatchHalfSpaced : DispatchDefinition
    {
        internal Plane mPlane;
        public DispatchHalfSpaced(Plane plane, double tol) : base(tol) { mPlane = plane; }
        internal override bool testPoint(Point3d point) { return mPlane.DistanceTo(point) >= -distanceTol; }
        internal override bool IsDisjoint(BoundingBox bb, double tol)
        {
            return bb.GetCorners().All(x => mPlane.DistanceTo(x) < -tol);
        }
        internal override List<Brep> GetBreps(BoundingBox bb)
        {
            // A box standing on the plane that reaches past every corner of bb.
            BoundingBox local = new BoundingBox(bb.GetCorners(), Transform.ChangeBasis(Plane.WorldXY, mPlane));
            double margin = local.Diagonal.Length + distanceTol;
            Interval z = new Interval(0, Math.Max(local.Max.Z, 0) + margin);
            Box box = new Box(mPlane, new Interval(local.Min.X - margin, local.Max.X + margin), new Interval(local.Min.Y - margin, local.Max.Y + margin), z);
            return new List<Brep>() { box.ToBrep() };
        }
        public override DispatchDefinition Scale(double scale)
        {
            return copyTo(new DispatchHalfSpaced(new Plane(mPlane.Origin * scale, mPlane.XAxis, mPlane.YAxis), distanceTol * scale));
        }
    }
    /// <summary>
    /// The inside of a box.
    /// </summary>
    public class DispatchByBox : DispatchDefinition
    {
        internal Box mBox;
        public DispatchByBox(Box box, double tol) : base(tol) { mBox = box; }
        internal override bool testPoint(Point3d point) { return mBox.ClosestPoint(point).DistanceTo(point) <= distanceTol; }
        internal override bool IsDisjoint(BoundingBox bb, double tol)
        {
            BoundingBox boxBB = mBox.BoundingBox;
            boxBB.Inflate(tol);
            return !BoundingBox.Intersection(boxBB, bb).IsValid;
        }
        internal override List<Brep> GetBreps(BoundingBox bb) { return new List<Brep>() { mBox.ToBrep() }; }
        public override DispatchDefinition Scale(double scale)
        {
            Box box = new Box(mBox.Plane, mBox.X, mBox.Y, mBox.Z);
            box.Transform(Transform.Scale(Point3d.Origin, scale));
            return copyTo(new DispatchByBox(box, distanceTol * scale));
        }
    }
    /// <summary>
    /// The inside of one or more closed breps, such as the shapes of a space.
    /// </summary>
    public class DispatchBrep : DispatchDefinition
    {
        internal List<Brep> mBreps = new List<Brep>();
        public DispatchBrep(Brep brep, double tol) : base(tol) { mBreps.Add(brep); }
        public DispatchBrep(List<Brep> breps, double tol) : base(tol) { mBreps.AddRange(breps); }
        internal override bool testPoint(Point3d point)
        {
            return mBreps.Any(x => x.IsPointInside(point, distanceTol, false) || x.ClosestPoint(point).DistanceTo(point) <= distanceTol);
        }
        internal override bool IsDisjoint(BoundingBox bb, double tol)
        {
            BoundingBox brepsBB = BoundingBox.Empty;
            foreach (Brep b in mBreps)
                brepsBB.Union(b.GetBoundingBox(true));
            brepsBB.Inflate(tol);
            return !BoundingBox.Intersection(brepsBB, bb).IsValid;
        }
        internal override List<Brep> GetBreps(BoundingBox bb) { return mBreps; }
        public override DispatchDefinition Scale(double scale)
        {
            Transform t = Transform.Scale(Point3d.Origin, scale);
            List<Brep> breps = mBreps.ConvertAll(x => { Brep b = x.DuplicateBrep(); b.Transform(t); return b; });
            return copyTo(new DispatchBrep(breps, distanceTol * scale));
        }
    }
}
