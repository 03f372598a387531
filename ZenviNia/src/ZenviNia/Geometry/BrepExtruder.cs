using System;
using System.Collections.Generic;
using System.Linq;

using Rhino.Geometry;

namespace ZenviNia.Geometry
{
	/// <summary>
	/// Planes of brep faces, planar breps and booleans of breps, and the extrusions that breps
	/// are found to be. What needs a geometry kernel answers with the failure value its callers
	/// check (null, false, Plane.Unset).
	/// </summary>
	public static class BrepExtruder
	{
		/// <summary>
		/// What an extrusion is looked for with.
		/// </summary>
		public class ExtrusionOptions
		{
			public double Tolerance = 0.0001;
			public bool ExtrusionFaceBased = false, SingleLoop = false, MergeMeshCoPlanarFaces = false, ForceVertical = false;
			public double TargetExtrusionDepth = double.NaN, TargetDotTolerance = 0.0017453292519943296;
			public object NominatedProfile = null;
			public ExtrusionOptions(double tolerance) { Tolerance = tolerance; }
		}

		/// <summary>
		/// The plane of the face when it is planar within the deviation tolerance; else Plane.Unset.
		/// </summary>
		public static Plane getPlane(BrepFace face, double deviationTolerance, double tolerance)
		{
			Plane plane;
			if (face != null && face.TryGetPlane(out plane, deviationTolerance))
				return plane;
			return Plane.Unset;
		}
		public static Plane GetFacePlane(BrepFace face, double deviationTolerance, double tolerance) { return getPlane(face, deviationTolerance, tolerance); }
		public static Plane getPlanar(BrepFace face, double deviationTolerance, double tolerance) { return getPlane(face, deviationTolerance, tolerance); }
		/// <summary>
		/// The plane that the edges of every loop of the face lie in within the deviation tolerance;
		/// else Plane.Unset.
		/// </summary>
		public static Plane verifyNakedEdgesLay(BrepFace face, double deviationTolerance, double tolerance)
		{
			if (face == null)
				return Plane.Unset;
			List<Point3d> points = new List<Point3d>();
			foreach (BrepLoop loop in face.Loops)
			{
				Polyline polyline = ArcCalculator.ToPolyline(loop.To3dCurve(), deviationTolerance, tolerance, 0, 0);
				if (polyline == null)
					return Plane.Unset;
				points.AddRange(polyline);
			}
			return ArcCalculator.getPlane(points, deviationTolerance);
		}
		public static Brep CreatePlanarBrep(IEnumerable<Curve> curves, double tolerance)
		{
			Brep[] breps = Brep.CreatePlanarBreps(curves, tolerance);
			return breps == null || breps.Length != 1 ? null : breps[0];
		}
		public static List<Brep> BooleanDifference(Brep first, Brep second, double tolerance)
		{
			Brep[] breps = Brep.CreateBooleanDifference(first, second, tolerance);
			return breps == null ? null : breps.ToList();
		}
		/// <summary>
		/// The brep split into the solid it would be without its voids, and the voids; needs a
		/// geometry kernel, so null.
		/// </summary>
		public static List<Brep> CsgBrepSubtract(Brep brep, double tolerance) { return null; }
		/// <summary>
		/// The extrusion the brep is, found by a geometry kernel: null here.
		/// </summary>
		public static Extrusion ToExtrusion(Brep brep, ExtrusionOptions options, double deviationTolerance) { return null; }
		public static Extrusion ExtrusionFromBrep(Brep brep, ExtrusionOptions options, double deviationTolerance) { return ToExtrusion(brep, options, deviationTolerance); }
		public static Extrusion TryConvertBrepToExtrusion(Brep brep, ExtrusionOptions options, double deviationTolerance) { return ToExtrusion(brep, options, deviationTolerance); }
		public static Extrusion createSingleLoopExtrusion(Brep brep, ExtrusionOptions options, double height) { return null; }
		public static bool TryGetExtrusionProfile(Brep brep, ref Curve profile, List<Curve> innerProfiles, ref Vector3d direction, double tolerance, double angleTolerance) { return false; }
	}
}
