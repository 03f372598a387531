/*
 * Describes an IFC extruded solid whose end profile can differ from its start profile, and shows
 * it in a tree view. Every serialization path (STEP text, STEP parsing, XML read/write),
 * duplication, disposal and comparison first runs the base extruded-solid logic, then handles the
 * extra end profile. Writing and parsing both place the end-profile link after all base
 * attributes, so the two must keep the same order. Geometry generation lofts matching start and
 * end curves, caps them, joins the result into one solid and moves it into place.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Rhino.Geometry;
using System.Collections.Concurrent;
using ZenviNia.STEP;
using Eto.Drawing;
using Eto.Forms;
using ZenviNia.Forms;
using ZenviNia.Ifc;

namespace ZenviNia.Ifc
{
    [Serializable]
    public class IfcExtrudedAreaSolidTapered : IfcExtrudedAreaSolid
    {
        /// <summary>
        /// The end profile of the taper; the inherited SweptArea is the start profile.
        /// </summary>
        private IfcProfileDef mEndSweptArea; //		:		IfcProfileDef;
        /// <summary>
        /// Ignores the caller's expand flag and always asks the base for an expanded node.
        /// </summary>
        public override TreeNodeBaseIfc RequestRootNode(TreeNodeBaseIfc node, bool expand, string prefix)
        {
            var n = base.RequestRootNode(node, true, prefix);
            return n;
        }
        public override void RequestNodes(TreeGridView treeView, TreeNodeBaseIfc node)
        {
            base.RequestNodes(treeView, node);
            // Adds the end profile as a child after the base children, so it shows up under the
            // inherited entries.
            addNode(EndSweptArea, labels.EndSweptArea, node);
        }
        public IfcProfileDef EndSweptArea { get { return mEndSweptArea; } set { mEndSweptArea = value; } }

        internal IfcExtrudedAreaSolidTapered()
        {
        }
        internal IfcExtrudedAreaSolidTapered(DatabaseIfc db, IfcExtrudedAreaSolidTapered p, DuplicateOptions options)
			: base(db, p, options)
        {
            // Duplicates the end profile into the target database with the same options as the
            // base, so the copy does not point at the source database's profile.
            EndSweptArea = db.Factory.Duplicate(p.EndSweptArea, options) as IfcProfileDef;
        }
        /// <summary>
        /// Fixes the extrusion direction to local +Z (0,0,1); depth is measured along that axis
        /// from the placement.
        /// </summary>
        public IfcExtrudedAreaSolidTapered(IfcParameterizedProfileDef start, IfcAxis2Placement3D placement, double depth, IfcParameterizedProfileDef end)
            : base(start, placement, new IfcDirection(start.Database, 0, 0, 1), depth)
        {
            EndSweptArea = end;
        }
        public IfcExtrudedAreaSolidTapered(IfcDerivedProfileDef start, IfcAxis2Placement3D placement, double depth, IfcDerivedProfileDef end)
            : base(start, placement, new IfcDirection(start.Database, 0, 0, 1), depth)
        {
            EndSweptArea = end;
        }
        /// <summary>
        /// Appends the end profile's STEP id after the base attributes, e.g. ",#42" when its StepId
        /// is 42.
        /// </summary>
        protected override string BuildStringSTEP(ReleaseVersion release)
        {
            string str = base.BuildStringSTEP(release);
            str += ",#" + mEndSweptArea.StepId;
            return str;
        }
        internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
        {
            base.ParseStep(str, ref pos, release, len, dictionary);
            // Reads the next link in the record and resolves it from the already-parsed entities;
            // this matches the position BuildStringSTEP writes it to.
            mEndSweptArea = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcProfileDef;
        }
        internal override void ReadXml(XmlElement e)
        {
            base.ReadXml(e);
            foreach (XmlNode xn in e.ChildNodes)
            {
                // Only a child element named exactly "EndSweptArea" is used; if there are several,
                // the last one read wins.
                if (string.Compare(xn.Name, "EndSweptArea") == 0)
                    EndSweptArea = mDatabase.ReadXmlElement<IfcProfileDef>(xn as XmlElement);
            }
        }
        internal override void WriteXml(XmlElement root, BaseClassIfc parent, Dictionary<string, XmlElement> dictionary)
        {
            base.WriteXml(root, parent, dictionary);
            root.AppendChild(EndSweptArea.toXmlElement(root.OwnerDocument, "EndSweptArea", this, dictionary));
        }
        internal override bool IsGeometricallyEqual(BaseClassIfc o, double fTol)
        {
            if (!(o is IfcExtrudedAreaSolidTapered a))
                return false;
            // When both refer to the same profile object, the deeper check is skipped; otherwise
            // the end profiles must match within fTol before the base attributes are compared.
            if (EndSweptArea != a.EndSweptArea && !EndSweptArea.IsGeometricallyEqual(a.EndSweptArea, fTol))
                return false;
            return base.IsGeometricallyEqual(o, fTol);
        }
        protected override bool DisposeWorker(bool children)
        {
            if (children)
            {
                // Only disposes the end profile when children are disposed as well; the base then
                // handles the start profile and the rest.
                var sweptArea = EndSweptArea;
                sweptArea?.Dispose(true);
            }
            return base.DisposeWorker(children);
        }
        internal override Brep getBrep(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            double tolerance = options.Tolerance;
            // The nested endless loops act as one breakable block: any break skips to the failure
            // message at the end, while early returns give null without a message.
            while (true)
            {
                Vector3d direction = ExtrudedDirection.Vector3d;
                while (true)
                {
                    if (direction == Vector3d.Unset)
                        return null;
                    var baseProfile = SweptArea;
                    if (baseProfile != null)
                    {
                        List<Curve> baseCurves = baseProfile.GetCurves(options, cache);
                        if (baseCurves == null || baseCurves.Count == 0)
                            return null;
                        for (int i = 0; i < baseCurves.Count; i++)
                        {
                            // Curves that are open but whose ends lie within tolerance get their
                            // end snapped to their start, so the planar caps and the lofts see
                            // closed loops.
                            if (!baseCurves[i].IsClosed && baseCurves[i].IsClosable(tolerance))
                                baseCurves[i].SetEndPoint(baseCurves[i].PointAtStart);
                        }
                        baseProfile = EndSweptArea;
                        if (baseProfile != null)
                        {
                            List<Curve> profileCurves1 = baseProfile.GetCurves(options, cache);
                            if (profileCurves1 == null || profileCurves1.Count == 0)
                                return null;
                            // Only the end curves are moved, by Depth along the direction; with
                            // depth 3 and direction (0,0,1) they shift by (0,0,3), and the start
                            // curves stay at the local origin plane.
                            Transform translate = Transform.Translation(Depth * direction);
                            for (int i = 0; i < profileCurves1.Count; i++)
                            {
                                if (!profileCurves1[i].IsClosed && profileCurves1[i].IsClosable(tolerance))
                                    profileCurves1[i].SetEndPoint(profileCurves1[i].PointAtStart);
                                profileCurves1[i].Transform(translate);
                            }
                            // Curves are paired by index for lofting, so the start and end
                            // profiles must give the same number of loops.
                            if (baseCurves.Count != profileCurves1.Count)
                                break;
                            Brep[] profileBreps2 = null;
                            List<Brep> breps = new List<Brep>();
                            for (int i = 0; i < baseCurves.Count; i++)
                            {
                                // Each start/end pair is lofted into a side surface; a pair that
                                // fails to loft is skipped, and the join below then usually leaves
                                // more than one piece.
                                profileBreps2 = Brep.CreateFromLoft(new Curve[] { baseCurves[i], profileCurves1[i] }, Point3d.Unset, Point3d.Unset, LoftType.Normal, false);
                                if (profileBreps2 != null && profileBreps2.Length > 0)
                                    breps.AddRange(profileBreps2);
                            }
                            profileBreps2 = Brep.CreatePlanarBreps(baseCurves, tolerance);
                            if (profileBreps2 != null && profileBreps2.Length > 0)
                                breps.AddRange(profileBreps2);
                            profileBreps2 = Brep.CreatePlanarBreps(profileCurves1, tolerance);
                            if (profileBreps2 != null && profileBreps2.Length > 0)
                                breps.AddRange(profileBreps2);
                            profileBreps2 = Brep.JoinBreps(breps, tolerance);
                            // The sides and both caps must join into exactly one brep; several
                            // pieces count as a failure.
                            if (profileBreps2 == null || profileBreps2.Length != 1)
                                break;
                            Brep b = profileBreps2[0];
                            if (b == null || !b.IsValid)
                                return null;
                            // Moves the solid from profile coordinates into the solid's placement,
                            // then flips it if its normals point inward so that it faces outward.
                            b.Transform(getTransform());
                            if (b.SolidOrientation == BrepSolidOrientation.Inward)
                                b.Flip();
                            return b;
                        }
                        break;
                    }
                    break;
                }
                break;
            }
            ggBasic.printMessage("Failed to CreateBrep from IfcExtrudedAreaSolid: " + ToString());
            return null;
        }
        internal IfcExtrudedAreaSolidTapered(IfcProfileDef profile, Plane position, double depth, IfcProfileDef end, List<int> styleId) :
            base(profile, new IfcAxis2Placement3D(profile.Database, position, styleId), depth, styleId)
        {
            mEndSweptArea = end;
        }
        internal override BoundingBox ComputeBoundingBox(Transform transform, double tolerance)
        {
            BoundingBox bb = base.ComputeBoundingBox(transform, tolerance);
            {
                // Takes the end profile's box in its own coordinates with a one-degree (π/180)
                // angle tolerance, maps it through the caller's transform and merges it with the
                // base box.
                BoundingBox bb2 = mEndSweptArea.GetBoundingBox(Transform.Identity, new GeometryGenerateOptions(tolerance, tolerance, Math.PI / 180), null);
                bb2.Transform(transform);
                bb.Union(bb2);
            }
            return bb;
        }
    }

}
