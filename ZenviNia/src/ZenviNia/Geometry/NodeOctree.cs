using System;
using System.Collections.Generic;

using Rhino.Geometry;

namespace ZenviNia.Geometry
{
	/// <summary>
	/// A point at a location, as held by a NodeOctree.
	/// </summary>
	public class PointLocation
	{
		public Point3d Location;
		public PointLocation(Point3d location) { Location = location; }
	}
	/// <summary>
	/// A keyed item of a tree: the index (for example a vertex number) and its data.
	/// </summary>
	public class TreeNode<TKey, TData>
	{
		public TKey Index;
		public TData Data;
		public TreeNode(TKey index, TData data) { Index = index; Data = data; }
	}
	/// <summary>
	/// An octree of indexed points. Find returns a point already held within the tolerance, so
	/// points closer than the tolerance are merged into one index. The root cube grows to take
	/// points outside it.
	/// </summary>
	public class NodeOctree
	{
		private const int mCapacity = 16;
		private class Cell
		{
			internal Point3d mMin;
			internal double mSize;
			internal List<TreeNode<int, PointLocation>> mNodes = new List<TreeNode<int, PointLocation>>();
			internal Cell[] mChildren;
			internal Cell(Point3d min, double size) { mMin = min; mSize = size; }
			internal bool Contains(Point3d p)
			{
				return p.X >= mMin.X && p.Y >= mMin.Y && p.Z >= mMin.Z && p.X < mMin.X + mSize && p.Y < mMin.Y + mSize && p.Z < mMin.Z + mSize;
			}
			internal int ChildIndex(Point3d p)
			{
				double h = mSize / 2;
				return (p.X >= mMin.X + h ? 1 : 0) + (p.Y >= mMin.Y + h ? 2 : 0) + (p.Z >= mMin.Z + h ? 4 : 0);
			}
			internal Cell Child(int i)
			{
				double h = mSize / 2;
				if (mChildren[i] == null)
					mChildren[i] = new Cell(new Point3d(mMin.X + ((i & 1) != 0 ? h : 0), mMin.Y + ((i & 2) != 0 ? h : 0), mMin.Z + ((i & 4) != 0 ? h : 0)), h);
				return mChildren[i];
			}
			internal bool Overlaps(Point3d min, Point3d max)
			{
				return min.X <= mMin.X + mSize && max.X >= mMin.X && min.Y <= mMin.Y + mSize && max.Y >= mMin.Y && min.Z <= mMin.Z + mSize && max.Z >= mMin.Z;
			}
		}
		private double mTolerance;
		private Cell mRoot;
		/// <summary>
		/// The index of the point added last, so a caller numbering points in order adds the next
		/// one with kLastLevel + 1.
		/// </summary>
		internal int kLastLevel = 0;

		public NodeOctree(double tolerance) { mTolerance = tolerance; }
		public NodeOctree(double tolerance, BoundingBox bounds) : this(tolerance)
		{
			if (bounds.IsValid)
			{
				Vector3d d = bounds.Diagonal;
				double size = Math.Max(d.X, Math.Max(d.Y, d.Z)) + 4 * tolerance;
				mRoot = new Cell(bounds.Min - new Vector3d(2 * tolerance, 2 * tolerance, 2 * tolerance), Math.Max(size, 16 * tolerance));
			}
		}
		/// <summary>
		/// The nearest point held within the tolerance of the point, or null.
		/// </summary>
		public TreeNode<int, PointLocation> Find(Point3d point)
		{
			if (mRoot == null)
				return null;
			Vector3d t = new Vector3d(mTolerance, mTolerance, mTolerance);
			TreeNode<int, PointLocation> best = null;
			double bestDistance = mTolerance;
			Stack<Cell> cells = new Stack<Cell>();
			cells.Push(mRoot);
			while (cells.Count > 0)
			{
				Cell cell = cells.Pop();
				if (!cell.Overlaps(point - t, point + t))
					continue;
				foreach (TreeNode<int, PointLocation> node in cell.mNodes)
				{
					double d = node.Data.Location.DistanceTo(point);
					if (d <= bestDistance)
					{
						bestDistance = d;
						best = node;
					}
				}
				if (cell.mChildren != null)
				{
					foreach (Cell child in cell.mChildren)
					{
						if (child != null)
							cells.Push(child);
					}
				}
			}
			return best;
		}
		public TreeNode<int, PointLocation> Add(int index, Point3d point)
		{
			TreeNode<int, PointLocation> node = new TreeNode<int, PointLocation>(index, new PointLocation(point));
			Add(node);
			return node;
		}
		public void Add(TreeNode<int, PointLocation> node)
		{
			Point3d p = node.Data.Location;
			kLastLevel = node.Index;
			if (mRoot == null)
			{
				double size = Math.Max(1024 * mTolerance, 1e-3);
				mRoot = new Cell(p - new Vector3d(size / 2, size / 2, size / 2), size);
			}
			// The root doubles toward the point until it holds it; the old root is one octant.
			while (!mRoot.Contains(p))
			{
				Cell old = mRoot;
				double s = old.mSize;
				Point3d min = new Point3d(p.X < old.mMin.X ? old.mMin.X - s : old.mMin.X, p.Y < old.mMin.Y ? old.mMin.Y - s : old.mMin.Y, p.Z < old.mMin.Z ? old.mMin.Z - s : old.mMin.Z);
				mRoot = new Cell(min, 2 * s) { mChildren = new Cell[8] };
				mRoot.mChildren[mRoot.ChildIndex(old.mMin + new Vector3d(s / 2, s / 2, s / 2))] = old;
			}
			Cell cell = mRoot;
			while (cell.mChildren != null)
				cell = cell.Child(cell.ChildIndex(p));
			cell.mNodes.Add(node);
			// A full cell splits while its octants stay larger than the tolerance.
			if (cell.mNodes.Count > mCapacity && cell.mSize > 4 * mTolerance)
			{
				cell.mChildren = new Cell[8];
				foreach (TreeNode<int, PointLocation> n in cell.mNodes)
					cell.Child(cell.ChildIndex(n.Data.Location)).mNodes.Add(n);
				cell.mNodes.Clear();
			}
		}
	}
}
