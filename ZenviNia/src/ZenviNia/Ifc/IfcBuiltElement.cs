/*
 * Extends the IFC element with STEP naming for releases before IFC4X3 and with geometry rewriting
 * for built elements. It can swap faceted member bodies for catalogue profiles, break a body into
 * separate plates, and read the top outline or structural axis of an extruded body. It can also
 * split a vertical extrusion into stacked elements. The getAreaProfile overloads and
 * setStandardCase build layered extrusions. Each of them also replaces ObjectPlacement, making it
 * host-relative when getHost returns a host and absolute otherwise. Creation methods append the
 * StepId of each entity they make to the caller's genData list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZenviNia.Structure;
using ZenviNia.Structure.Props;

using Rhino.Geometry;
using ZenviNia.Geometry;

namespace ZenviNia.Ifc
{
    #region Element
    /// <summary>
    /// Concrete built element. It serves as the base for typed elements such as beams, columns,
    /// members, piles and plates, and it can also stand as an element with no subtype. Constructors
    /// only forward to IfcElement.
    /// </summary>
    [Serializable]
    public class IfcBuiltElement : IfcElement
    {
        protected IfcBuiltElement() : base() { }
        public IfcBuiltElement(DatabaseIfc db) : base(db) { }
        /// <summary>
        /// True when the element has its GlobalId.
        /// </summary>
        internal bool hasIfcGloballyUniqueId { get { return !string.IsNullOrEmpty(mGlobalId); } }
        protected IfcBuiltElement(DatabaseIfc db, IfcBuiltElement e, DuplicateOptions options) : base(db, e, options) { }
        public IfcBuiltElement(IfcObjectDefinition host, IfcObjectPlacement p, IfcProductDefinitionShape r) : base(host, p, r) { }
        public IfcBuiltElement(IfcProduct host, IfcMaterialProfileSetUsage profile, IfcAxis2Placement3D placement, double length) : base(host, profile, placement, length) { }
        public IfcBuiltElement(IfcProduct host, IfcMaterialProfileSetUsage profile, IfcAxis2Placement3D placement, Tuple<double, double> arcOrigin, double arcAngle) : base(host, profile, placement, arcOrigin, arcAngle) { }
        // Before IFC4X3 the built element is abstract (IfcBuildingElement): one of no subtype is written as a proxy.
        public override string StepClassName { get { return GetType() == typeof(IfcBuiltElement) && mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4X3 ? "IfcBuildingElementProxy" : base.StepClassName; } }
        /// <summary>
        /// Adds the predefined type attribute only for an exact IfcBuiltElement written to a
        /// release before IFC4X3. This matches the proxy name given by StepClassName. For example,
        /// IFC2X3 appends ",$", IFC4 appends ",.NOTDEFINED.", and IFC4X3 or any subtype appends
        /// nothing. This test uses the release argument, while StepClassName uses the database
        /// release.
        /// </summary>
        protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + (GetType() != typeof(IfcBuiltElement) || release >= ReleaseVersion.IFC4X3 ? "" : (release < ReleaseVersion.IFC4 ? ",$" : ",.NOTDEFINED.")); }
        /// <summary>
        /// Tries to give beams, members, columns and piles a catalogue profile. It looks up the
        /// NominalDiameter property and, for a single faceted brep, rebuilds the body as a standard
        /// extrusion. Any other element type passes through untouched. The options object is
        /// changed in place, and its NominatedProfile stays set after the call.
        /// </summary>
        internal void ApplyNominatedProfile(IfcRepresentationItem.GeometryOptimizeOptions options, IfcProduct.GeometryCache cache)
        {
            if (this is IfcBeam || this is IfcMember || this is IfcColumn || this is IfcPile)
            {
                IfcSweptAreaSolid sweptArea = null;
                Plane pln = Plane.Unset;
                List<IfcBooleanOperand> pieces = new List<IfcBooleanOperand>();
                extractProfile(ref pln, ref sweptArea, pieces);
                // A body that is already an extrusion ends the method inside this branch. A
                // profile that is not an arbitrary closed profile returns at once.
                IfcExtrudedAreaSolid ega = sweptArea as IfcExtrudedAreaSolid;
                if(ega!=null)
                {
                    IfcArbitraryClosedProfileDef acpd = ega.SweptArea as IfcArbitraryClosedProfileDef;
                    if(acpd == null)
                        return;
                    string pn = acpd.ProfileName;
                    if (string.IsNullOrEmpty(pn))
                    {
                        // Property names are matched without regard to case, and only the first
                        // NominalDiameter found is used.
                        foreach(IfcPropertySingleValue psv in Extract<IfcPropertySingleValue>())
                        {
                            if(string.Compare(psv.Name, "NominalDiameter", true) == 0)
                            {
                                pn = psv.NominalValue.Value.ToString();
                                break;
                            }
                        }
                    }
                    return;
                }
                // From here on the body is not an extrusion, and each shape model of the
                // representation is examined on its own.
                foreach(IfcShapeModel smr in Representation.Representations)
                {
                    List<IfcFacetedBrep> cols = new List<IfcFacetedBrep>(smr.Items.Count);
                    foreach (IfcRepresentationItem ri in smr.Items)
                    {
                        IfcFacetedBrep fb = ri as IfcFacetedBrep;
                        if(fb!=null)
                            cols.Add(fb);
                    }
                    // A shape model qualifies only when every item is a faceted brep. One extra
                    // item of another kind skips the whole model.
                    if(cols.Count > 0 && cols.Count == smr.Items.Count)
                    {
                        string specification = "";
                        foreach(IfcPropertySingleValue psv in Extract<IfcPropertySingleValue>())
                        {
                            if(string.Compare(psv.Name, "NominalDiameter", true) == 0)
                            {
                                specification = psv.NominalValue.Value.ToString();
                                break;
                            }
                        }
                        if (!string.IsNullOrEmpty(specification))
                        {
                            // A null from the catalogue leaves options.NominatedProfile as it was.
                            // The rebuild below still runs with whatever profile it held before.
                            StructBaseProperties pro = StructureModel.mCatalogue.tryFindProfile(specification);
                            if(pro != null)
                            {
                                // The profile is created in the element's database, scaled by its
                                // SI factor, so catalogue sizes match the model units.
                                options.NominatedProfile = pro.Create(Database, specification, Database.ScaleSI, new List<int>());
                            }
                            if(cols.Count == 1)
                            {
                                // Only the first optimized item is used, and only when it is a
                                // geometric representation item.
                                List<IfcRepresentationItem> ris = cols[0].Outer.GetOptimizedGeometry(options);
                                if(ris!=null && ris.Count > 0)
                                {
                                    IfcGeometricRepresentationItem bb = ris[0] as IfcGeometricRepresentationItem;
                                    if (bb != null)
                                        setAddStandardCaseExtrusion(bb, true);
                                }
                            }
                            else if(cols.Count == 2)
                            {
                                // Two breps are accepted silently only for specifications starting
                                // with "TUB". Neither case with two or more breps changes the
                                // geometry; they only print a message.
                                if(!specification.StartsWith("TUB"))
                                    ggBasic.printMessage("Profile not compatible for refresh "+specification+" in "+GlobalId);
                            }
                            else
                                ggBasic.printMessage("Profile not compatible for refresh " + specification + " in " + GlobalId);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Replaces each body representation with IfcPlate elements hosted by this element, one per
        /// faceted brep or extrusion found. It returns true only when a representation was cleared.
        /// It returns false when there is no representation, no body representation, or a mapped
        /// item whose source holds exactly one item.
        /// </summary>
        internal bool ConvertToPlates()
        {
            IfcProductDefinitionShape pds = Representation;
            if (pds == null)
                return false;
            double eps = Database.Tolerance;
            double epsA = Database.ToleranceAngleRadians;
            IfcRepresentationItem.GeometryOptimizeOptions gopt = new IfcRepresentationItem.GeometryOptimizeOptions(eps, eps, epsA);

            // ToList takes a snapshot of the matching representations, so clearing Representation
            // inside the loop does not disturb the enumeration. Only representations identified as
            // the body, in any letter case, are converted.
            foreach (IfcShapeRepresentation sr in pds.Representations.OfType<IfcShapeRepresentation>().Where(x => string.Compare(x.RepresentationIdentifier, StandardHelper.gcRepresentationBody, true) == 0).ToList())
            {
                List<IfcGeometricRepresentationItem> gris = new List<IfcGeometricRepresentationItem>();
                List<Transform> trs = new List<Transform>();
                foreach (IfcRepresentationItem ri in sr.Items)
                {
                    Transform mt = Transform.Identity;
                    IfcMappedItem mi = ri as IfcMappedItem;
                    if(mi!=null)
                    {
                        // The mapping target transform is kept per piece and later moves the
                        // plate's placement plane, rather than being baked into the geometry.
                        mt = mi.MappingTarget.Transform();
                        IfcShapeRepresentation msr = mi.MappingSource.MappedRepresentation as IfcShapeRepresentation;
                        // A mapped source that is not a shape representation is skipped without
                        // error.
                        if(msr == null)
                            continue;
                        else if(msr.Items.Count!=1)
                        {
                            foreach (IfcRepresentationItem ri2 in msr.Items)
                            {
                                IfcFacetedBrep msb = ri2 as IfcFacetedBrep;
                                if (msb != null)
                                {
                                    IfcGeometricRepresentationItem ig = msb.Outer.approximateItems(gopt);
                                    if (ig == null)
                                        throw new Exception("Encountered FaceBased outer of local origin geometry. Unhandled: " + msb.StepId + " in ");
                                    gris.Add(ig);
                                    trs.Add(mt);
                                }
                                else
                                {
                                    IfcExtrudedAreaSolid iea = ri2 as IfcExtrudedAreaSolid;
                                    if (iea != null)
                                    {
                                        // Extrusions from a mapped source are rebuilt as rectangle
                                        // extrusions before becoming plates.
                                        gris.Add(iea.ToRectangleExtrusion());
                                        trs.Add(mt);
                                    }
                                    else
                                        throw new Exception("Unexpected representation item: "+ri2.StepClassName +" => " + ri2.StepId + " in ");
                                }
                            }
                            continue;
                        }
                        return false;
                    }
                    IfcFacetedBrep fb = ri as IfcFacetedBrep;
                    if (fb != null)
                    {
                        IfcGeometricRepresentationItem ig = fb.Outer.approximateItems(gopt);
                        if(ig == null)
                            throw new Exception("Encountered FaceBased outer of local origin geometry. Unhandled: "+fb.StepId+" in ");
                        gris.Add(ig);
                        // Items placed directly in the representation need no transform, so the
                        // plate sits at the element's own placement origin.
                        trs.Add(Transform.Identity);
                        continue;
                    }
                    else
                        throw new Exception("Unexpected representation item: " + ri.StepClassName + " => " + ri.StepId + " in ");
                }
                // The element's own body is dropped once every item of this representation is
                // collected. Any throw above therefore leaves that representation in place.
                Representation = null;
                IfcMaterial im = MaterialSelect as IfcMaterial;
                for (int i = 0; i < gris.Count; i++)
                {
                    Plane pln = Plane.WorldXY;
                    // The world XY plane moved by the item's transform becomes the plate's
                    // placement, relative to this element's placement.
                    pln.Transform(trs[i]);
                    IfcGeometricRepresentationItem gri = gris[i];
                    IfcPlate pl = new IfcPlate(this, new IfcLocalPlacement(ObjectPlacement, new IfcAxis2Placement3D(Database, pln, new List<int>())), new IfcProductDefinitionShape(IfcShapeRepresentation.constructBody(gri)));
                    // A single IfcMaterial on the element is passed on to each plate. A plate
                    // whose profile extracts to an extrusion gets a one-layer set as thick as the
                    // extrusion depth. Any other plate gets the material directly.
                    if (im != null)
                    {
                        Plane plOrigin = Plane.Unset;
                        IfcSweptAreaSolid sweptArea = null;
                        List<IfcBooleanOperand> pieces = new List<IfcBooleanOperand>();
                        pl.extractProfile(ref plOrigin, ref sweptArea, pieces);
                        IfcExtrudedAreaSolid isd = sweptArea as IfcExtrudedAreaSolid;
                        if (isd != null)
                            pl.SetMaterial(new IfcMaterialLayerSet(new IfcMaterialLayer(im, isd.Depth, ""), ""));
                        else
                            pl.AddMaterial(im);
                    }
                }
            }
            // A null Representation here means at least one body representation was converted.
            return Representation == null;
        }
        protected IfcBuiltElement(IfcObjectDefinition host, IfcTypeProduct type, Line l, Vector3d orient, IfcCardinalPointReference ip, List<Plane> clippings, List<int> genData) : base(host, type, l, orient, ip, clippings, genData) { }
        protected IfcBuiltElement(IfcObjectDefinition host, IfcTypeProduct type, Arc a, Vector3d orient, IfcCardinalPointReference ip, List<Plane> clippings, List<int> genData) : base(host, type, a, orient, ip, clippings, genData) { }
        protected IfcBuiltElement(IfcObjectDefinition host, IfcTypeProduct type, Curve c, Vector3d orient, IfcCardinalPointReference ip, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, type, c, orient, ip, clippings, options, genData) { }
        /// <summary>
        /// The extrusion of a profile that makes the body (the first operand where it is clipped)
        /// and the outline of its top face in world coordinates; null without one.
        /// </summary>
        internal Curve topOutline(double tol, out IfcExtrudedAreaSolid extrusion)
        {
            // The out value is cleared first, so every null return also leaves extrusion null.
            extrusion = null;
            // Only a body with exactly one item is handled. Zero items or several items give null.
            IfcShapeModel body = Representation == null ? null : Representation.bodyShape();
            if (body == null || body.Items.Count != 1)
                return null;
            IfcRepresentationItem item = body.Items.First();
            // A clipped body is searched through its boolean operands for the swept solid, and the
            // result counts only if that solid is an extrusion.
            extrusion = item as IfcExtrudedAreaSolid ?? (item as IfcBooleanResult)?.FindSweptAreaSolid(new List<IfcBooleanOperand>()) as IfcExtrudedAreaSolid;
            if (extrusion == null || extrusion.SweptArea == null)
                return null;
            // The profile curve is built with the given tolerance for both length tolerances and
            // with the database angle tolerance.
            Curve curve = extrusion.SweptArea.GetCurve(new IfcRepresentationItem.GeometryGenerateOptions(tol, tol, Database.ToleranceAngleRadians), null);
            if (curve == null)
                return null;
            // The top is the end of an upward extrusion, else the profile itself.
            Vector3d vector = extrusion.GetExtrusionVector();
            // Transforms apply right to left: first the translation in extrusion coordinates, then
            // the extrusion position, then the element placement. For example, an extrusion vector
            // of (0,0,3) lifts the outline 3 units to the far end. A vector with Z of -2 leaves it
            // at the profile.
            curve.Transform(PlacementTransform() * extrusion.getTransform() * Transform.Translation(vector.Z > 0 ? vector : Vector3d.Zero));
            return curve;
        }
        /// <summary>
        /// Builds a profile from a single planar Brep face and returns its plane through pln. It
        /// sets this element's ObjectPlacement to that plane, shifted by offset along the unit
        /// normal. The profile stays in the unshifted plane, so the offset only moves the
        /// placement.
        /// </summary>
        protected IfcProfileDef getAreaProfile(DatabaseIfc db, string name, Brep face, double offset, string nature, IfcRepresentationItem.ConvertCurveOptions options, Vector3d guidance, List<int> genData, ref Plane pln)
        {
            // A Brep with any other face count throws, with the caller's nature text at the start
            // of the message.
            if (face.Faces.Count != 1)
                throw new Exception(nature + " the geometry should be simple and comprise exactly 1 planar surface.");
            IfcProfileDef pd = IfcArbitraryClosedProfileDef.create(db, name, face, options, guidance, genData, out pln);
            // Offsets within the conversion tolerance are ignored. For example, an offset of 0.1
            // on a plane with normal (0,0,1) raises the origin by 0.1.
            if (Math.Abs(offset) > options.Tolerance)
            {
                Vector3d v = pln.ZAxis;
                v.Unitize();
                pln = new Plane(pln.Origin + (offset * v), pln.XAxis, pln.YAxis);
            }

            IfcProduct host = getHost();
            ObjectPlacement = host == null ? new IfcLocalPlacement(new IfcAxis2Placement3D(db, pln, genData), genData) : host.RelativePlacement(pln, genData);
            return pd;
        }
        /// <summary>
        /// Fits a plane to the polyline and orients its normal. It expresses the polyline in that
        /// plane's coordinates as the profile and places the element on the plane, shifted by
        /// offset.
        /// </summary>
        protected IfcProfileDef getAreaProfile(DatabaseIfc db, string name, Polyline p, double offset, bool forceUp, Vector3d guidance, List<int> genData, ref Plane pln)
        {
            pln = ArcCalculator.getPlane(p, Database.Tolerance);

            if (forceUp)
            {
                // forceUp flips only normals that are mostly vertical and pointing down. Negating
                // the Y axis reverses the normal. For example, (0,0,-1) becomes (0,0,1), while
                // (0.9,0,-0.4) is kept because its Z is no larger than 0.5 in size.
                if (Math.Abs(pln.ZAxis.Z) > 0.5 && pln.ZAxis.Z < 0)
                    pln = new Plane(pln.Origin, pln.XAxis, -pln.YAxis);
            }
            else if (guidance.IsValid && ZenviNia.Geometry.BasicOpenNurbs.calcAngleBetweenVectors(pln.ZAxis, guidance) > Math.PI / 2)
                pln = new Plane(pln.Origin, pln.XAxis, -pln.YAxis);
            Polyline p2 = new Polyline(p);
            // The copy is mapped from world coordinates into the plane's local coordinates, so the
            // profile lies in its own XY plane. The caller's polyline is not changed.
            p2.Transform(Transform.ChangeBasis(Plane.WorldXY, pln));
            // The offset is applied after the profile is mapped, so it moves only the placement
            // and not the profile coordinates.
            if (Math.Abs(offset) > Database.Tolerance)
            {
                Vector3d v = pln.ZAxis;
                v.Unitize();
                pln = new Plane(pln.Origin + (offset * v), pln.XAxis, pln.YAxis);
            }

            IfcProduct host = getHost();
            ObjectPlacement = host == null ? new IfcLocalPlacement(new IfcAxis2Placement3D(db, pln, genData), genData) : host.RelativePlacement(pln, genData);
            return new IfcArbitraryClosedProfileDef(db, name, p2, genData);
        }
        /// <summary>
        /// Same pattern for a general planar curve, but any normal with negative Z is flipped, with
        /// no 0.5 threshold. An invalid fitted plane returns null before ObjectPlacement is
        /// touched.
        /// </summary>
        protected IfcProfileDef getAreaProfile(DatabaseIfc db, string name, Curve c, double offset, string nature, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData, ref Plane pln)
        {
            double eps = options.Tolerance;
            pln = ArcCalculator.getPlane(c, eps);
            if (!pln.IsValid)
                return null;

            Curve c2;
            if (pln.ZAxis.Z < 0)
                pln = new Plane(pln.Origin, pln.XAxis, -pln.YAxis);
            c2 = c.DuplicateCurve();
            c2.Transform(Transform.ChangeBasis(Plane.WorldXY, pln));

            if (Math.Abs(offset) > eps)
            {
                Vector3d v = pln.ZAxis;
                v.Unitize();
                pln = new Plane(pln.Origin + (offset * v), pln.XAxis, pln.YAxis);
            }

            IfcProduct host = getHost();
            ObjectPlacement = host == null ? new IfcLocalPlacement(new IfcAxis2Placement3D(db, pln, genData), genData) : host.RelativePlacement(pln, genData);
            // IfcProfileDef.Convert picks the profile type from the curve now given in plane-local
            // coordinates.
            return IfcProfileDef.Convert(db, name, c2, options, genData);
        }
        /// <summary>
        /// Finds the first material layer set associated with the type and builds the layered
        /// extrusion from it. It throws when the type has none. Unlike the setStandardCase overload
        /// that takes a type, it does not relate the type to this element.
        /// </summary>
        protected void setStandardCaseAreaExtrusion(IfcProfileDef pd, IfcBuiltElementType type, double offset, bool positive, Plane pln, List<Plane> clippings, List<int> genData)
        {
            IfcMaterialLayerSet ls = null;
            foreach (IfcRelAssociatesMaterial ra in type.mHasAssociations)
            {
                ls = ra.RelatingMaterial as IfcMaterialLayerSet;
                if (ls != null)
                    break;
            }
            if (ls == null)
                throw new Exception("No material layer set for type: " + type.ToString());
            setStandardCase(pd, ls, offset, positive, pln, clippings, genData);
        }
        /// <summary>
        /// Replaces the representation with an extrusion along the profile's local Z, as deep as
        /// the full thickness of the layer set. The usage associated here records the layer
        /// direction AXIS3, the sense and the offset. The optional clipping planes are given in
        /// world coordinates. The placement is then replaced by one on pln.
        /// </summary>
        protected void setStandardCase(IfcProfileDef pd, IfcMaterialLayerSet ls, double offset, bool positive, Plane pln, List<Plane> clippings, List<int> genData)
        {
            IfcMaterialLayerSetUsage mlsu = new IfcMaterialLayerSetUsage(ls, IfcLayerSetDirectionEnum.AXIS3, positive ? IfcDirectionSenseEnum.POSITIVE : IfcDirectionSenseEnum.NEGATIVE, offset);
            genData.Add(mlsu.StepId);
            mlsu.Associate(this);
            // The extrusion sits at local WorldXY because pln, set as the placement below, carries
            // the world position.
            IfcExtrudedAreaSolid ies = new IfcExtrudedAreaSolid(pd, Plane.WorldXY, ls.getThickness(), genData);
            if (clippings != null && clippings.Count > 0)
            {
                List<Plane> localClipping = new List<Plane>(clippings.Count);
                if (clippings != null)
                {
                    // Each clipping plane is converted by mapping its origin and two axis tip
                    // points into pln's local frame, and then rebuilt from the three points.
                    Transform world2Local = Transform.ChangeBasis(Plane.WorldXY, pln);
                    for (int i = 0; i < clippings.Count; i++)
                    {
                        Plane cp = clippings[i];
                        Point3d origin = cp.Origin;
                        Point3d xAxis = origin + cp.XAxis;
                        Point3d yAxis = origin + cp.YAxis;
                        origin.Transform(world2Local);
                        xAxis.Transform(world2Local);
                        yAxis.Transform(world2Local);
                        cp = new Plane(origin, xAxis, yAxis);
                        localClipping.Add(cp);
                    }
                }
                // Clippings are chained. The first half space cuts the extrusion, and each later
                // one cuts the previous result, so the final representation holds only the last
                // clipping result.
                IfcBooleanClippingResult icr = new IfcBooleanClippingResult(ies, new IfcHalfSpaceSolid(Database, localClipping[0], false, genData));
                genData.Add(icr.StepId);
                for (int i = 1; i < localClipping.Count; i++)
                {
                    icr = new IfcBooleanClippingResult(icr, new IfcHalfSpaceSolid(Database, localClipping[i], false, genData));
                    genData.Add(icr.StepId);
                }
                IfcShapeRepresentation sr = new IfcShapeRepresentation(icr);
                genData.Add(sr.StepId);
                Representation = new IfcProductDefinitionShape(sr);
                genData.Add(Representation.StepId);
            }
            else
            {
                IfcShapeRepresentation sr = new IfcShapeRepresentation(ies);
                genData.Add(sr.StepId);
                Representation = new IfcProductDefinitionShape(sr);
                genData.Add(Representation.StepId);
            }

            // The old placement is removed from the list of objects it places before it is
            // disposed, and only then is the new placement assigned.
            IfcObjectPlacement op = ObjectPlacement;
            if (op != null)
            {
                op.mPlacesObject.Remove(this);
                op.Dispose(true);
            }

            IfcProduct host = getHost();
            ObjectPlacement = host == null ? new IfcLocalPlacement(new IfcAxis2Placement3D(Database, pln, genData), genData) : host.RelativePlacement(pln, genData);
        }
        /// <summary>
        /// Like setStandardCaseAreaExtrusion, but it also relates the type to this element. This
        /// happens before the layer set check, so the type stays related even when the exception
        /// below is thrown.
        /// </summary>
        protected void setStandardCase(IfcProfileDef pd, IfcBuiltElementType type, double offset, bool positive, Plane pln, List<Plane> clippings, List<int> genData)
        {
            IfcMaterialLayerSet ls = null;
            foreach (IfcRelAssociatesMaterial ra in type.mHasAssociations)
            {
                ls = ra.RelatingMaterial as IfcMaterialLayerSet;
                if (ls != null)
                    break;
            }
            setRelatingType(type);
            if (ls == null)
                throw new Exception("No material layer set for type: " + type.ToString());
            setStandardCase(pd, ls, offset, positive, pln, clippings, genData);
        }
        /// <summary>
        /// Derives the analysis axis of the element as a world line between the ends of its axis
        /// curve. It falls back to the swept solid's curve, and returns null when neither can be
        /// extracted.
        /// </summary>
        internal IfcStructuralMember.StructuralAnalysisMemberVariables GetStructuralModel(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            Plane pln=Plane.Unset;
            IfcSweptAreaSolid sa=null;
            List<IfcBooleanOperand> pieces = new List<IfcBooleanOperand>();
            IfcBoundedCurve ibc = extractProfile(ref pln, ref sa, pieces);
            if(ibc == null && sa == null)
            {
                // Only columns get a second try. Their representation is simplified with the
                // database tolerances, and face-based extrusion is allowed only when the element
                // has a GlobalId. The profile is then extracted again.
                if (this is IfcColumn)
                {
                    IfcProductDefinitionShape pds = this.Representation;
                    if(pds != null)
                    {
                        pds.SimplifyRepresentation(new IfcRepresentationItem.GeometryOptimizeOptions(Database.Tolerance, Database.Tolerance, Database.ToleranceAngleRadians) { ExtrusionFaceBased = this.hasIfcGloballyUniqueId});
                        ibc = extractProfile(ref pln, ref sa, pieces);
                    }

                }
                if (ibc == null && sa == null)
                    return null;
            }
            // The placement transform moves curves from element coordinates to world coordinates
            // before the line ends are taken.
            Transform trns = PlacementTransform();
            IfcStructuralMember.StructuralAnalysisMemberVariables p = new IfcStructuralMember.StructuralAnalysisMemberVariables(this);
            if (ibc != null)
            {
                Rhino.Geometry.Curve c = ibc.GetCurve(options, cache);
                if (c != null)
                {
                    c.Transform(trns);
                    p.LocalAxis = new Line(c.PointAtStart, c.PointAtEnd);
                }
            }
            // When no valid axis came from the extracted curve, the swept solid's curve is used.
            // GetCurveWorker receives the placement transform, so its result is used without a
            // further transform.
            if (!p.LocalAxis.IsValid && sa != null)
            {
                Rhino.Geometry.Curve crv = sa.GetCurveWorker(trns, options, cache);
                if (crv != null)
                    p.LocalAxis = new Line(crv.PointAtStart, crv.PointAtEnd);
            }
            return p;
        }
        /// <summary>
        /// Splits a single-item vertical extrusion at the given heights into stacked elements. This
        /// element keeps the lowest piece, and each higher piece is a duplicate with its own
        /// extrusion. It returns the list with this element first, or null without a representation
        /// or for a body that cannot be split this way.
        /// </summary>
        public List<IfcBuiltElement> SplitAtHeights(List<double> heights, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            DatabaseIfc db = Database;
            IfcProductDefinitionShape pds = Representation;
            if (pds == null)
                return null;
            double tol = Database.Tolerance;
            Plane basePlane = ObjectPlacement.PlacementPlane();
            Transform placementTransform = ObjectPlacement.Transform();
            List<IfcBuiltElement> ibes = new List<IfcBuiltElement>();
            IfcShapeModel isr = pds.bodyShape();
            if (isr.Items.Count == 1)
            {
                IfcRepresentationItem ri = isr.Items.First();
                // The style to copy comes from the item, or from the swept solid inside a boolean
                // result when one is found there.
                IfcStyledItem isd = ri.StyledByItem;
                {
                    IfcBooleanResult bm = ri as IfcBooleanResult;
                    if (bm != null)
                    {
                        IfcSweptAreaSolid swa = bm.FindSweptAreaSolid(new List<IfcBooleanOperand> { });
                        if(swa != null )
                            isd = swa.StyledByItem;
                    }
                }

                IfcExtrudedAreaSolid iea = ri as IfcExtrudedAreaSolid;
                if (iea != null)
                {
                    // Flattening the extrusion placement first keeps the axis line in the same
                    // frame as placementTransform.
                    iea.flattenPlacement();
                    Line l = iea.GetAxisLine();
                    l.Transform(placementTransform);
                    Point3d ptO = new Point3d(l.FromX, l.FromY, 0);
                    // The axis must be vertical, with its ends no further apart in plan than the
                    // tolerance, and must run upward. Otherwise the method throws.
                    if (ptO.DistanceTo(new Point3d(l.ToX, l.ToY, 0)) > tol)
                        throw new Exception("ExtrudedAreaSolid where line not vertical not handled.");
                    if (l.FromZ > l.ToZ)
                        throw new Exception("ExtrudedAreaSolid with base above top not valid.");
                    IfcAxis2Placement3D placement = iea.Position;
                    if (placement == null)
                        placement = db.Factory.XYPlanePlacement;
                    // Heights are world Z levels, measured from the foot of the axis. heights must
                    // not be empty, since First() throws on an empty sequence. For example, a base
                    // at Z 0 with depth 10 and heights [3, 7] gives pieces of 3, 4 and 3, placed
                    // at local offsets 0, 3 and 7.
                    double height = heights.First() - l.FromZ;
                    double total= iea.Depth;
                    IfcExtrudedAreaSolid iea2 = new IfcExtrudedAreaSolid(iea.SweptArea, height);
                    iea2.Position = placement;
                    Representation = new IfcProductDefinitionShape(new IfcShapeRepresentation(iea2));
                    if(isd != null)
                        new IfcStyledItem(iea2, isd.Styles);
                    flattenPlacement();
                    double offset = height;
                    Point3d origin = placement.LocationPoint;
                    string gid = GlobalId;
                    ibes.Add(this);
                    int count = 1;
                    foreach (double ht in heights.Skip(1))
                    {
                        Guid = Guid.NewGuid();
                        IfcBuiltElement ibn = db.Factory.ForcedDuplicate(this, new DuplicateOptions(db.Tolerance), "") as IfcBuiltElement;
                        // Each duplicate gets an id hashed from the original id plus a counter
                        // starting at 1. This makes the ids repeatable for the same element and
                        // order.
                        ibn.GlobalId = ParserIfc.HashGlobalID(gid + count++);
                        height = ht - offset - l.FromZ;
                        iea2 = new IfcExtrudedAreaSolid(iea.SweptArea, height);
                        IfcCartesianPoint Location = new IfcCartesianPoint(db, origin.X, origin.Y, origin.Z + offset);
                        // Each piece starts at the original origin raised by the accumulated
                        // offset, and keeps the original axis and reference direction.
                        iea2.Position = new IfcAxis2Placement3D(Location) { RefDirection = placement.RefDirection, Axis = placement.Axis };
                        if (isd != null)
                            new IfcStyledItem(iea2, isd.Styles);
                        ibn.Representation = new IfcProductDefinitionShape(new IfcShapeRepresentation(iea2));
                        ibes.Add(ibn);
                        offset += height;
                    }
                    // A remainder above the last height becomes one more piece, but only when it
                    // exceeds the database tolerance.
                    if (total - offset > tol)
                    {
                        Guid = Guid.NewGuid();
                        IfcBuiltElement ibn = db.Factory.ForcedDuplicate(this, new DuplicateOptions(db.Tolerance), "") as IfcBuiltElement;
                        ibn.GlobalId = ParserIfc.HashGlobalID(gid + count++);
                        height = total - offset;
                        iea2 = new IfcExtrudedAreaSolid(iea.SweptArea, height);
                        IfcCartesianPoint Location = new IfcCartesianPoint(db, origin.X, origin.Y, origin.Z + offset);
                        iea2.Position = new IfcAxis2Placement3D(Location) { RefDirection = placement.RefDirection, Axis = placement.Axis };
                        if (isd != null)
                            new IfcStyledItem(iea2, isd.Styles);
                        ibn.Representation = new IfcProductDefinitionShape(new IfcShapeRepresentation(iea2));
                        ibes.Add(ibn);
                    }
                    GlobalId = gid;
                    return ibes;
                }
                // Other single items must give a valid solid Brep, or the result is null.
                Brep b = ri.getBrep(options, cache);
                if (b == null || !b.IsValid || !b.IsSolid)
                    return null;
                // Each cutting plane is horizontal, at the height minus the Z of the base plane
                // origin. For example, height 5 with the base origin at Z 1 gives local Z 4.
                List<Plane> pls = heights.ConvertAll(x => new Plane(new Point3d(0, 0, x - basePlane.OriginZ), Vector3d.XAxis, Vector3d.YAxis));
                BoundingBox bb = b.GetBoundingBox(false);
                // The box grows by a tenth of its diagonal so the cutting surfaces reach past the
                // solid. For example, a diagonal of 20 adds 2 on every side. This path ends by
                // returning null below.
                bb.Inflate(bb.Diagonal.Length/10);
                List<Brep> slices = pls.ConvertAll(x => PlaneSurface.CreateThroughBox(x, bb).ToBrep());
            }
            return null;
        }
    }
    #endregion

}
