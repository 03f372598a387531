using System;
using System.Collections.Generic;
using System.Linq;

using Rhino.Geometry;

namespace ZenviNia.Ifc
{
	public abstract partial class IfcTessellatedFaceSet
	{
		/// <summary>
		/// Triangulates one face boundary in 2D (a plane or the surface's parameter space). A
		/// simple outer loop is ear clipped and added points split the triangle holding them.
		/// Inner loops need a constrained triangulation, which is not done here: such a face
		/// sets Failed and gives no triangles.
		/// </summary>
		internal class TessellatedFaceBuilder
		{
			internal enum FocusDirection { EarClipper, BoundaryOptimal }

			internal class FaceVertex
			{
				internal enum Nature { General, BYPASS, NorthSouthFocus, EastWestFocus }
				private Nature mNature = Nature.General;
				internal int Index;
				internal Point2d UV = Point2d.Unset;
				internal Point3d Point = Point3d.Unset;
				internal FaceVertex(int index, Point2d uv) { Index = index; UV = uv; }
				internal FaceVertex(int index, Point2d uv, Nature nature) : this(index, uv) { mNature = nature; }
				internal Point3d UVPoint() { return new Point3d(UV.X, UV.Y, 0); }
			}
			internal class LoopBoundary
			{
				private List<FaceVertex> mVertices = new List<FaceVertex>();
				internal LoopBoundary(List<FaceVertex> vertices, double tol) { mVertices.AddRange(vertices); }
				internal List<FaceVertex> GetVertices() { return new List<FaceVertex>(mVertices); }
			}
			internal class FaceSolver
			{
				internal List<FaceVertex> mOuter = new List<FaceVertex>();
				internal List<LoopBoundary> mInner = new List<LoopBoundary>();
				internal List<FaceVertex> mAdded = new List<FaceVertex>();
				private double mTolerance = 0;
				internal FaceSolver(List<FaceVertex> outer, double tol) { mOuter.AddRange(outer); mTolerance = tol; }
				internal void AddInnerLoops(List<LoopBoundary> inner, double tol, ref List<LoopBoundary> unplaced) { mInner.AddRange(inner); }
				internal void AddInnerLoopsDirected(List<LoopBoundary> inner, FocusDirection direction, double tol, ref List<LoopBoundary> unplaced) { mInner.AddRange(inner); }
				/// <summary>
				/// Adds the points as new vertices numbered from index on, skipping any within tol
				/// of a vertex already held. Returns the vertices added.
				/// </summary>
				internal List<FaceVertex> AddPoints(List<IfcRepresentationItem.LoopPoint> points, FaceVertex.Nature nature, double lineDeviation, double arcDeviation, double tol, ref int index)
				{
					List<FaceVertex> result = new List<FaceVertex>();
					foreach (IfcRepresentationItem.LoopPoint lp in points)
					{
						if (mOuter.Concat(mAdded).Any(x => x.UV.DistanceTo(lp.Point2D) < tol))
							continue;
						FaceVertex fv = new FaceVertex(index++, lp.Point2D, nature) { Point = lp.Point3D };
						mAdded.Add(fv);
						result.Add(fv);
					}
					return result;
				}
			}

			internal bool Failed = false;
			internal LoopBoundary OuterBoundary = null, AllVertices = null;

			private static double cross(Point2d a, Point2d b, Point2d c) { return (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X); }
			private static bool inTriangle(Point2d p, Point2d a, Point2d b, Point2d c, double sign, double tol)
			{
				return sign * cross(a, b, p) >= -tol && sign * cross(b, c, p) >= -tol && sign * cross(c, a, p) >= -tol;
			}
			/// <summary>
			/// Returns triangles as vertex indices, in the outer loop's winding. Sets Failed and
			/// returns an empty list when the face has inner loops or no ear can be cut.
			/// </summary>
			internal List<Tuple<int, int, int>> Triangulate(FaceSolver solver, double tol)
			{
				List<Tuple<int, int, int>> result = new List<Tuple<int, int, int>>();
				List<FaceVertex> loop = new List<FaceVertex>(solver.mOuter);
				if (loop.Count > 3 && loop[0].UV.DistanceTo(loop[loop.Count - 1].UV) < tol)
					loop.RemoveAt(loop.Count - 1);
				OuterBoundary = new LoopBoundary(loop, tol);
				AllVertices = new LoopBoundary(loop.Concat(solver.mInner.SelectMany(x => x.GetVertices())).Concat(solver.mAdded).ToList(), tol);
				if (solver.mInner.Count > 0 || loop.Count < 3)
				{
					Failed = true;
					return result;
				}
				double area = 0;
				for (int i = 0; i < loop.Count; i++)
					area += cross(Point2d.Origin, loop[i].UV, loop[(i + 1) % loop.Count].UV);
				double sign = area < 0 ? -1 : 1, areaTol = tol * tol;
				List<FaceVertex[]> triangles = new List<FaceVertex[]>();
				while (loop.Count > 3)
				{
					int ear = -1;
					for (int i = 0; i < loop.Count && ear < 0; i++)
					{
						FaceVertex a = loop[(i + loop.Count - 1) % loop.Count], b = loop[i], c = loop[(i + 1) % loop.Count];
						if (sign * cross(a.UV, b.UV, c.UV) <= areaTol)
							continue;
						if (!loop.Any(x => x != a && x != b && x != c && inTriangle(x.UV, a.UV, b.UV, c.UV, sign, -areaTol)))
							ear = i;
					}
					if (ear < 0)
					{
						Failed = true;
						return result;
					}
					triangles.Add(new FaceVertex[] { loop[(ear + loop.Count - 1) % loop.Count], loop[ear], loop[(ear + 1) % loop.Count] });
					loop.RemoveAt(ear);
				}
				if (sign * cross(loop[0].UV, loop[1].UV, loop[2].UV) <= areaTol)
				{
					Failed = true;
					return result;
				}
				triangles.Add(loop.ToArray());
				// Each added point splits the triangle that holds it into three (the two on an
				// edge it lies on, into two each).
				foreach (FaceVertex p in solver.mAdded)
				{
					int t;
					while ((t = triangles.FindIndex(x => !x.Contains(p) && inTriangle(p.UV, x[0].UV, x[1].UV, x[2].UV, sign, areaTol))) >= 0)
					{
						FaceVertex[] tri = triangles[t];
						triangles.RemoveAt(t);
						for (int i = 0; i < 3; i++)
						{
							FaceVertex[] split = new FaceVertex[] { tri[i], tri[(i + 1) % 3], p };
							if (sign * cross(split[0].UV, split[1].UV, split[2].UV) > areaTol)
								triangles.Add(split);
						}
					}
				}
				foreach (FaceVertex[] tri in triangles)
					result.Add(new Tuple<int, int, int>(tri[0].Index, tri[1].Index, tri[2].Index));
				return result;
			}
		}
	}
}
