/*
 * Turns Rhino geometry into IFC representation items, and builds Rhino breps from IFC profiles
 * placed along a curve. ConvertGeometry validates and then calls ConvertGeometryItem, which picks
 * a conversion by geometry type and falls back from richer forms (extrusions, solids, tessellated
 * sets) to plainer ones. ConvertToShapeRepresentation and the styled variants wrap that result.
 * The step list gathers step ids and the optional entities list gathers many of the created items,
 * both passed through the calls of one conversion. CreateLoftBrep calls ComputeSweepPlanes for one
 * plane per placement and a trim interval, then sweeps or lofts the profiles.
 */
using Rhino.Geometry;
using Rhino;
using Rhino.DocObjects;
using System;
using System.Linq;
using System.Collections.Generic;
using Rhino.Geometry.Intersect;
using Mesh = Rhino.Geometry.Mesh;
using Brep = Rhino.Geometry.Brep;
using ZenviNia.Geometry;
namespace ZenviNia.Ifc
{
   [Serializable]
   public abstract class IfcGeometricRepresentationItem : IfcRepresentationItem
   {
      protected IfcGeometricRepresentationItem() : base() { }
      protected IfcGeometricRepresentationItem(DatabaseIfc db) : base(db) { }
      protected IfcGeometricRepresentationItem(DatabaseIfc db, IfcGeometricRepresentationItem i, DuplicateOptions options) : base(db, i, options) { }
      /// <summary>
      /// Follows the first shape model that uses this item to its product representations and the
      /// products they shape, returning the first product of type T, or null when the item is used
      /// by no shape model.
      /// </summary>
      internal T GetFirstProduct<T>( ) where T : IfcProduct
      {
         IfcShapeModel m = Represents.FirstOrDefault();
         if (m != null)
            return m.OfProductRepresentation.SelectMany(x => x.ShapeOfProduct).OfType<T>().FirstOrDefault();
         return null;
      }
      /// <summary>
      /// Does nothing here; derived items can override it to round their own values to the given
      /// number of digits.
      /// </summary>
      public virtual void roundDimensions(int digits) { }
      public static IfcRepresentationItem ConvertGeometry(DatabaseIfc db, GeometryBase g, GeometryToIfcOptions options)
      {
         // The validator fills s with its message, which becomes the exception text when
         // validation does not pass, so no geometry is converted.
         string s = "";
         if (FileValidator.Validator.Validate(ref s) != FileValidator.VALIDATE.VALID)
            throw new Exception(s);
         // Fresh step and entity lists, a new factory and Guid.Empty are used, so nothing gathered
         // here reaches the caller.
         List<int> step = new List<int>();
         List<BaseClassIfc> entities = new List<BaseClassIfc>();
         GenerationFactory tempFactory = new GenerationFactory(false);
         return ConvertGeometryItem(db, g, options, Guid.Empty, step, entities, tempFactory);
      }
      internal static IfcRepresentationItem ConvertStyledGeometry(DatabaseIfc db, GeometryBase geometry, GeometryToIfcOptions options, IfcStyleAssignmentSelect st, Guid guid, List<int> step, List<BaseClassIfc> entities, GenerationFactory factory)
      {
         IfcRepresentationItem geom = ConvertGeometryItem(db, geometry, options, guid, step, entities, factory);
         if (st != null && geom != null)
            new IfcStyledItem(geom, st, step);
         return geom;
      }
      /// <summary>
      /// Type checks run in a fixed order and the first match decides. A non-solid brep that yields
      /// no faces, or an instance reference whose definition is missing, falls through to the later
      /// checks and ends as null, as does any unlisted geometry type.
      /// </summary>
      internal static IfcRepresentationItem ConvertGeometryItem(DatabaseIfc db, GeometryBase geometry, GeometryToIfcOptions options, Guid guid, List<int> step, List<BaseClassIfc> entities, GenerationFactory factory)
      {
         if (geometry is Extrusion ex)
         {
            IfcGeometricRepresentationItem eas = IfcExtrudedAreaSolid.CreateFromExtrusion(db, ex, options, guid, step, entities);
            return eas;
         }
         if (geometry is Brep brep)
         {
            if (brep.IsSolid)
            {
               // Extrusion detection is tried only when the options allow it; a null result or a
               // failed conversion falls back to the general solid conversion below.
               if (options.DetectExtrusions && BrepExtruder.TryConvertBrepToExtrusion(brep, new BrepExtruder.ExtrusionOptions(db.Tolerance) { ExtrusionFaceBased = options.ExtrusionFaceBased, TargetExtrusionDepth = options.TargetExtrusionDepth, NominatedProfile = options.NominatedProfile }, options.DeviationTolerance) is Extrusion extrusion)
               {
                  IfcGeometricRepresentationItem iex = IfcExtrudedAreaSolid.CreateFromExtrusion(db, extrusion, options, guid, step, entities);
                  if (iex != null)
                     return iex;
               }               
               return IfcSolidModel.ConvertBrepCore(db, brep, options, false, guid, step, entities);
            }
            // From IFC4 on, the faces are built in a throwaway IFC2x3 database and then turned
            // into a tessellated face set in db; before IFC4 they are built in db itself and
            // wrapped in an open shell.
            DatabaseIfc temp = db;
            bool isIFC2X3 = (int)db.Release < (int)ReleaseVersion.IFC4;
            if (isIFC2X3 == false)
               temp = new DatabaseIfc(ModelView.Ifc2x3Coordination);
            var f = IfcConnectedFaceSet.GetFaceList(temp, brep, options);
            if (f != null && f.Count > 0)
            {
               if (isIFC2X3 == true)
               {
                  IfcShellBasedSurfaceModel sbsf = new IfcShellBasedSurfaceModel(new IfcOpenShell(f));
                  if (entities != null)
                     entities.Add(sbsf);
                  return sbsf;
               }
               // The closed flag is FALSE because this branch only handles breps that are not
               // solid.
               IfcTessellatedFaceSet tfs = IfcRepresentationItem.CreateTessellatedFaceSet(db, f, IfcLogicalEnum.FALSE, options.Tolerance);
               if (entities != null)
                  entities.Add(tfs);
               return tfs;
            }
         }
         if (geometry is Curve c3)
         {
            // Curves are skipped when curve export is off, and the same flag gates points further
            // down.
            if (!options.ExportCurves)
               return null;
            // Half the deviation tolerance is used for curves, so a deviation tolerance of 0.01
            // gives curve conversion 0.005.
            return IfcBoundedCurve.convertToIFCCurve(db, c3, new ConvertCurveOptions(options.DeviationTolerance / 2, options.Tolerance, options.AngleTolerance) { ShortLineLength = options.ShortLineLength }, step);
         }
         if (geometry is Mesh mesh)
         {
            // A tessellated face set is tried first; if it is null, a closed mesh becomes a
            // faceted brep and an open one a face-based surface model.
            IfcTessellatedFaceSet tsf = IfcTessellatedFaceSet.convertToIfc(db, mesh, options, step);
            if (tsf != null)
            {
               if (entities != null)
                  entities.Add(tsf);
               return tsf;
            }
            if (mesh .IsClosed == true)
            {
               IfcFacetedBrep fb = new IfcFacetedBrep(db, mesh, options);
               if (entities != null)
                  entities.Add(fb);
               return fb;
            }
            IfcFaceBasedSurfaceModel sbsm = new IfcFaceBasedSurfaceModel(new IfcConnectedFaceSet(db, mesh, options));
            if (entities != null)
               entities.Add(sbsm);
            return sbsm;
         }
         if(geometry is InstanceReferenceGeometry instRef)
         {
            // The block definition is looked up in the active Rhino document, and definition
            // objects no longer found there are skipped before building the mapped item with the
            // instance transform.
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            Guid idefRef = instRef.ParentIdefId;
            InstanceDefinition idef = doc.InstanceDefinitions.FindId(idefRef);
            if (idef != null)
            {
               Transform transform = instRef.Xform;
               var iguids = idef.GetObjectIds();
               List<RhinoObject> rhObj = new List<RhinoObject>();
               foreach(var guidd in iguids)
               {
                  RhinoObject o = doc.Objects.FindId(guidd);
                  if (o != null)
                     rhObj.Add(o);
               }
               return IfcMappedItem.CreateFromRhinoObjects(db, rhObj, transform, options, step, entities, idef.Name, idef.Id, factory);
            }
         }
         if (geometry is Point point)
         {
            if (!options.ExportCurves)
               return null;
            IfcCartesianPoint ipnt = new IfcCartesianPoint(db, point.Location, step);
            if (entities != null)
               entities.Add(ipnt);
            return ipnt;
         }

         return null;
      }
      
      /// <summary>
      /// Only geometric items and mapped items are wrapped in a shape representation whose step id
      /// is recorded; any other result, including null, gives null.
      /// </summary>
      internal static IfcShapeRepresentation ConvertToShapeRepresentation(DatabaseIfc db, GeometryBase geometry, GeometryToIfcOptions options, Guid guid, List<int> step, List<BaseClassIfc> entities, GenerationFactory factory)
      {
         IfcRepresentationItem geom = ConvertGeometryItem(db, geometry, options, guid, step, entities, factory);
         switch (geom)
         {
            case IfcGeometricRepresentationItem bigri:
            {
               IfcShapeRepresentation isr = new IfcShapeRepresentation(bigri);
               step.Add(isr.StepId);
               return isr;
            }
            case IfcMappedItem mi:
            {
               IfcShapeRepresentation isr = new IfcShapeRepresentation(mi);
               step.Add(isr.mStepId);               
               return isr;
            }            
         }
         return null;
      }
      internal static IfcGeometricRepresentationItem ConvertBrepStyled(DatabaseIfc db, Rhino.Geometry.Brep brep, GeometryToIfcOptions options, IfcStyleAssignmentSelect st, Guid guid, List<int> step, List<BaseClassIfc> entities)
      {
         // A null style stays null so ConvertBrep2 attaches no styled item.
         List<IfcStyleAssignmentSelect> asSelect = null;
         if (st != null)
            asSelect = new List<IfcStyleAssignmentSelect>() { st };
         return ConvertBrep2(db, brep, options, asSelect, guid, step, entities);
      }
      /// <summary>
      /// Tries, in order, a solid from the split brep, a curve-bounded plane for a single planar
      /// face, and then a surface model: face-based before IFC4, tessellated from IFC4 on. The
      /// style is attached only to whichever item comes out.
      /// </summary>
      internal static IfcGeometricRepresentationItem ConvertBrep2(DatabaseIfc db, Brep brep, GeometryToIfcOptions options, List<IfcStyleAssignmentSelect> st, Guid guid, List<int> step, List<BaseClassIfc> entities)
      {
         // Faces are split once here, and the copied options set the split face limit to 0 so
         // later calls do not split again, while the caller's options stay unchanged.
         Brep mergedBrep = IfcRepresentationItem.SplitKinkyFacesWithinLimit(brep, options);
         GeometryToIfcOptions opts = new GeometryToIfcOptions(options);
         opts.SplitKinkyMaximumFaceCount = 0;
         IfcGeometricRepresentationItem geom = null;
         if (mergedBrep.IsSolid)
            geom = IfcSolidModel.ConvertBrepWithGuid(db, mergedBrep, opts, guid, step, entities);
         // The face count and planarity test use the original brep, not the split one.
         if (geom == null && brep.Faces.Count == 1)
         {
            var face = brep.Faces[0];
            Plane plane = Plane.Unset;
            if (face.TryGetPlane(out plane, opts.Tolerance))
            {
               ConvertCurveOptions ccOpts = new ConvertCurveOptions(opts);
               geom = IfcCurveBoundedPlane.construct(db, face, ccOpts, step);
            }
         }
         if (geom == null)
         {
            if ((int)db.Release < (int)ReleaseVersion.IFC4)
            {
               IfcConnectedFaceSet cfs = IfcConnectedFaceSet.getIfcConnectedFaceSet(db, mergedBrep, opts);
               if(cfs != null)
               {
                  geom = new IfcFaceBasedSurfaceModel(cfs);
                  entities?.Add(geom);
               }
            }
            else
            {
               // Tessellation first goes through mesh data built from the original brep; if that
               // yields nothing, faces of the split brep are built in a throwaway IFC2x3 database
               // and tessellated, closed only when the split brep is solid.
               MeshSection destructured = IfcConnectedFaceSet.BuildMeshData(brep, opts);
               if (destructured != null)
                  geom = destructured.getTessellatedShell(db, step);
               if (geom == null)
               {
                  List<IfcFace> fs = IfcConnectedFaceSet.GetFaceList(new DatabaseIfc(ModelView.Ifc2x3Coordination), mergedBrep, opts);
                  if (fs != null && fs.Count > 0)
                     geom = IfcRepresentationItem.CreateTessellatedFaceSet(db, fs, mergedBrep.IsSolid == true ? IfcLogicalEnum.TRUE : IfcLogicalEnum.FALSE, opts.Tolerance);
               }
            }
         }
         if (geom == null)
            return null;
         if (st != null)
            new IfcStyledItem(geom, st, step);
         return geom;
      }
      internal static IfcRepresentationItem ConvertCurve(DatabaseIfc db, Curve crv, double tol, double angleTol, List<IfcStyleAssignmentSelect> st, List<int> step)
      {
         if (crv == null)
            return null;
         // The single tolerance serves both as deviation and as general tolerance for the curve
         // conversion.
         IfcCurve curve = IfcBoundedCurve.convertToIFCCurve(db, crv, new ConvertCurveOptions(tol, tol, angleTol), step);
         if(st != null)
            new IfcStyledItem(curve, st, step);
         return curve;
      }
      /// <summary>
      /// A closed mesh becomes a faceted brep around a closed shell, and an open mesh becomes a
      /// face-based surface model around one open shell; the style goes on the shell, not on the
      /// returned item.
      /// </summary>
      internal static IfcRepresentationItem ConvertMesh(DatabaseIfc db, Mesh m, List<IfcStyleAssignmentSelect> st)
      {
         if (m == null)
            return null;
         if (m .IsClosed == true)
         {
            IfcClosedShell geom = new IfcClosedShell(db, m);
            if (st != null)
               new IfcStyledItem(geom, st);
            return new IfcFacetedBrep(geom);
         }
         IfcOpenShell openShell = new IfcOpenShell(db, m);
         if (st != null)
            new IfcStyledItem(openShell, st);
         return new IfcFaceBasedSurfaceModel(new List<IfcConnectedFaceSet>() { openShell });
      }
      /// <summary>
      /// A closed mesh can yield several solid items. An open mesh yields one face-based surface
      /// model for IFC2x3 and earlier, and one tessellated face set for later releases.
      /// </summary>
      internal static List<IfcRepresentationItem> ConvertMeshItems(DatabaseIfc db, Mesh m, GeometryToIfcOptions options, List<IfcStyleAssignmentSelect> st, List<int> step, List<BaseClassIfc> entities)
      {
         if (m == null)
            return null;
         List<IfcRepresentationItem> items = new List<IfcRepresentationItem>();
         if (m .IsClosed == true)
            items.AddRange(IfcSolidModel.ConvertMeshWithOptions(db, m, options, false, step, entities));
         else if (db.Release <= ReleaseVersion.IFC2x3)
         {
            IfcOpenShell openShell = new IfcOpenShell(db, m, options);
            if (st != null)
               new IfcStyledItem(openShell, st, step);
            IfcFaceBasedSurfaceModel face = new IfcFaceBasedSurfaceModel(openShell);
            step.Add(face.StepId);
            items.Add(face);
         }
         else
            items.Add(IfcTessellatedFaceSet.convertToIfc(db, m, options, step));
         if (st != null)
            foreach (var j in items)
               new IfcStyledItem(j, st, step);
         return items;
      }
      /// <summary>
      /// Returns one plane per placement, each with its axes moved so the placement's Y and Z axes
      /// become the plane's X and Y. The out curve is the full base curve and the out trim is the
      /// parameter range to keep. A null curve gives Interval.Unset and a null list, as does an
      /// invalid placement in the non-alignment branch.
      /// </summary>
      internal List<Plane> ComputeSweepPlanes(IfcCurve cg, IEnumerable<IfcAxis2PlacementLinear> placements, GeometryGenerateOptions options, IfcProduct.GeometryCache cache, out Curve curve, out Interval trim)
      {
         double tol = options.Tolerance, angleTol = options.AngleTolerance, tol2 = options.DeviationTolerance;
         curve = cg.GetCurve(options, cache);
         if (curve == null)
         {
            trim = Interval.Unset;
            return null;
         }
         // The trim starts as the full domain of a copy, so each end is changed only where a
         // placement plane cuts the curve away from that end.
         Curve curveA = curve.DuplicateCurve();
         trim = curveA.Domain;
         List<Plane> rhPlanes = new List<Plane>();
         if (cg is IfcAlignmentCurve ac)
         {
            foreach (IfcAxis2PlacementLinear loc in placements)
            {
               Plane p = loc.GetPlane(options, cache);
               rhPlanes.Add(new Plane(p.Origin, p.YAxis, p.ZAxis)); // Rhino alignment planes use yAxis and zAxis orientations
            }
            Plane plane0 = rhPlanes[0];
            Point3d cp0 = plane0.ClosestPoint(curveA.PointAtStart);
            // The start is trimmed only when the curve start lies more than tol off the first
            // plane; with several crossings, the one nearest the plane origin wins.
            if (cp0.DistanceTo(curveA.PointAtStart) > tol)
            {
               CurveIntersections x0 = Intersection.CurvePlane(curveA, plane0, tol);
               if (x0 != null)
               {
                  if (x0.Count == 1)
                     trim = new Interval(x0[0].ParameterA, trim.Max);
                  else if (x0.Count > 1)
                  {
                     var X0 = x0.OrderBy(evt => curveA.PointAt(evt.ParameterA).DistanceTo(plane0.Origin)).First();
                     trim = new Interval(X0.ParameterA, trim.Max);
                  }
               }
            }

            Plane plane1 = rhPlanes.Last();
            Point3d cp1 = plane1.ClosestPoint(curveA.PointAtEnd);
            // The same test is done at the end against the last plane, moving only the trim's
            // maximum.
            if (cp1.DistanceTo(curveA.PointAtEnd) > tol)
            {
               CurveIntersections x1 = Intersection.CurvePlane(curveA, plane1, tol);
               if (x1 != null)
               {
                  if (x1.Count == 1)
                     trim = new Interval(trim.Min, x1[0].ParameterA);
                  else if (x1.Count > 1)
                  {
                     var X0 = x1.OrderBy(evt => curveA.PointAt(evt.ParameterA).DistanceTo(plane1.Origin)).First();
                     trim = new Interval(trim.Min, X0.ParameterA);
                  }
               }
            }
         }
         else
         {
            // For other curves, each placement origin is projected onto the curve, and the trim
            // runs from the first placement's parameter to the last.
            List<double> crosspts = new List<double>();
            foreach (IfcAxis2PlacementLinear loc in placements)
            {
               double crossPt = 0;
               Plane plane0 = loc.GetPlane(options, cache);
               if(plane0.IsValid == false)
               {
                  ggBasic.printMessage("Invalid linear placement: " + loc.ToString());
                  return null;
               }
               curveA.ClosestPoint(plane0.Origin, out crossPt);
               rhPlanes.Add(new Plane(plane0.Origin, plane0.YAxis, plane0.ZAxis));
               crosspts.Add(crossPt);
            }
            trim = new Interval(crosspts[0], crosspts.Last());
         }
         return rhPlanes;
      }
      /// <summary>
      /// Lofts or sweeps the profile curves along the trimmed base curve and returns null on any
      /// failure, including an invalid final brep. The profile curves are transformed in place.
      /// </summary>
      internal Brep CreateLoftBrep(IfcCurve cg, List<Curve> curves, IEnumerable<IfcAxis2PlacementLinear> placements, bool closed, GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
      {
         double tol = options.Tolerance;
         List<Plane> rhPlanes = ComputeSweepPlanes(cg, placements, options, cache, out Curve curve, out Interval trim);
         if (rhPlanes == null || rhPlanes.Count == 0)
            return null;
         List<Curve> brepCurves = new List<Curve>();
         Point3d startPoint = Point3d.Unset;
         Point3d endPoint = Point3d.Unset;
         bool hasPlaneData = false;
         // A one-point polyline before any profile becomes the loft start point and one after a
         // profile becomes the end point; a profile after an end point is rejected as nested data.
         for (int i = 0; i < curves.Count; i++)
         {
            Curve thisCurve = curves[i];
            PolylineCurve pCurve = thisCurve as PolylineCurve;
            if (pCurve != null && pCurve.PointCount == 1)
            {
               if (hasPlaneData == true && endPoint.IsValid == false)
                  endPoint = pCurve.Point(0); // this point is in world coordinates
               else
                  startPoint = pCurve.Point(0); // this point is in world coordinates
               continue;
            }
            if (endPoint.IsValid)
            {
               ggBasic.printMessage("GeometryCurveSet curves[" + i.ToString() + "] recursive IfcCompositeCurve found in: " + ToString());
               return null;
            }
            hasPlaneData = true;
            Plane plane = rhPlanes[i];
            // Changes basis between the i-th sweep plane and world XY, pairing profile i with
            // placement i; the index also counts any point curves that come before it.
            thisCurve.Transform(Transform.ChangeBasis(plane, Plane.WorldXY));
            brepCurves.Add(thisCurve);
         }
         if(brepCurves.Count == 0)
         {
            ggBasic.printMessage("GeometryCurveSet may contain point data but requires at least one curve" + ToString());
            return null;
         }
         Point3d startPt = curve.PointAt(trim.Min);
         // When trim.Min sits at the curve start, the curve is trimmed only if trim.Max is away
         // from the end; a trim equal to the full domain leaves the curve untouched.
         if (startPt.DistanceTo(curve.PointAtStart) <= tol)
         {
            startPt = curve.PointAt(trim.Max);
            if (startPt.DistanceTo(curve.PointAtEnd) > tol)
               curve = curve.Trim(trim);
         }
         else
            curve = curve.Trim(trim);
         if (curve == null)
            return null;
         bool planesOnly = false;
         // A base curve within deviation of a straight line is replaced by its chord, and lofting
         // between the placed profiles alone is enough.
         if (ArcCalculator.IsLinear(curve, options.DeviationTolerance))
         {
            curve = new LineCurve(curve.PointAtStart, curve.PointAtEnd);
            planesOnly = true;
         }
         else if(curve.TryGetPolyline(out var poly))
         {
            // The first polyline vertex is kept, plus each later one more than tol from it; if
            // their count matches the placements and each lies on its plane, lofting alone is
            // enough.
            List<Point3d> vertices = new List<Point3d>();
            Point3d lastPt = poly[0];
            vertices.Add(lastPt);
            foreach(var pt in poly)
            {
               if (pt.DistanceTo(lastPt) > tol)
                  vertices.Add(pt);
            }
            if(vertices.Count == placements.Count())
            {
               planesOnly = true;
               for(int i=0; i < placements.Count(); i++)
               {
                  Point3d pt = vertices[i];   
                  Plane loc = rhPlanes[i];
                  if (pt.DistanceTo(loc.ClosestPoint(pt)) > tol)
                  {
                     planesOnly = false;
                     break;
                  }
               }
            }            
         }
         // A sweep is tried only when the profiles alone may not follow the curve, and a null or
         // invalid sweep falls back to the loft.
         if (planesOnly == false)
         {
            Brep b = ExtrudeAlongCurve(curve, brepCurves, closed, options);
            if (b != null && b .IsValid)
               return b;
         }
         // A straight loft runs through the profiles and the optional start and end points;
         // several loft pieces must join into exactly one brep or the result is null.
         Brep[] breps = Brep.CreateFromLoft(brepCurves, startPoint, endPoint, LoftType.Straight, false);
         if (breps.Length == 0)
            return null;
         Brep rc = null;
         if (breps.Length == 1)
            rc = breps[0];
         else
         {
            Brep[] joins = Brep.JoinBreps(breps, tol);
            if (joins != null && joins.Length == 1)
               rc = joins[0];
         }
         if (rc == null)
            return null;
         // Closed profiles get their planar end holes capped.
         if (closed == true)
            rc = rc.CapPlanarHoles(tol);
         if (rc == null)
            return null;
         if (rc .IsValid == false)
            return null;
         return rc;

      }
      /// <summary>
      /// Sweeps the profiles along the curve and returns the brep only when it passes validation;
      /// otherwise the validation log is printed and null returned.
      /// </summary>
      private Brep ExtrudeAlongCurve(Curve cg, List<Curve> nonPointCurves, bool closed, GeometryGenerateOptions options)
      {
         Brep brep = ZenviNia.SolviFen.GGRhino.sweepAlongCurve(cg, nonPointCurves, closed, Vector3d.Unset, options.Tolerance, options.AngleTolerance);

         if (brep != null)
         {
            string s = "";
            if (brep .IsValidWithLog(out s) == true)
               return brep;
            ggBasic.printMessage(s);
         }
         return null;
      }
   }
}
