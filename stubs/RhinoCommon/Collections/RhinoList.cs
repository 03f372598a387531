// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
using System;
using System.Collections;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.Collections
{
	public class RhinoList<T> : IList<T>, IList
	{
		internal List<T> m_items;
		public RhinoList() { m_items = new List<T>(); }
		public RhinoList(int initialCapacity) { m_items = new List<T>(initialCapacity); }
		public RhinoList(IEnumerable<T> collection) { m_items = new List<T>(collection); }
		public int Count => m_items.Count;
		public T this[int index] { get { return m_items[index]; } set { m_items[index] = value; } }
		public T First => m_items.Count > 0 ? m_items[0] : default(T);
		public T Last => m_items.Count > 0 ? m_items[m_items.Count - 1] : default(T);
		public void Add(T item) { m_items.Add(item); }
		public void AddRange(IEnumerable<T> collection) { m_items.AddRange(collection); }
		public void Insert(int index, T item) { m_items.Insert(index, item); }
		public bool Remove(T item) { return m_items.Remove(item); }
		public void RemoveAt(int index) { m_items.RemoveAt(index); }
		public void RemoveRange(int index, int count) { m_items.RemoveRange(index, count); }
		public void Clear() { m_items.Clear(); }
		public bool Contains(T item) { return m_items.Contains(item); }
		public int IndexOf(T item) { return m_items.IndexOf(item); }
		public void Reverse() { m_items.Reverse(); }
		public T[] ToArray() { return m_items.ToArray(); }
		public RhinoList<T> GetRange(int index, int count) { return new RhinoList<T>(m_items.GetRange(index, count)); }
		public void CopyTo(T[] array, int arrayIndex) { m_items.CopyTo(array, arrayIndex); }
		public IEnumerator<T> GetEnumerator() { return m_items.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return m_items.GetEnumerator(); }
		bool ICollection<T>.IsReadOnly => false;
		bool IList.IsReadOnly => false;
		bool IList.IsFixedSize => false;
		object ICollection.SyncRoot => ((ICollection)m_items).SyncRoot;
		bool ICollection.IsSynchronized => false;
		object IList.this[int index] { get { return m_items[index]; } set { m_items[index] = (T)value; } }
		int IList.Add(object value) { m_items.Add((T)value); return m_items.Count - 1; }
		bool IList.Contains(object value) { return value is T t && m_items.Contains(t); }
		int IList.IndexOf(object value) { return value is T t ? m_items.IndexOf(t) : -1; }
		void IList.Insert(int index, object value) { m_items.Insert(index, (T)value); }
		void IList.Remove(object value) { if (value is T t) m_items.Remove(t); }
		void ICollection.CopyTo(Array array, int index) { ((ICollection)m_items).CopyTo(array, index); }
	}

	public class Point3dList : RhinoList<Point3d>
	{
		public Point3dList() { }
		public Point3dList(int initialCapacity) : base(initialCapacity) { }
		public Point3dList(IEnumerable<Point3d> collection) : base(collection) { }
		public BoundingBox BoundingBox => new BoundingBox(m_items);
		public int ClosestIndex(Point3d testPoint)
		{
			int best = -1;
			double bd = double.MaxValue;
			for (int i = 0; i < m_items.Count; i++) { double d = m_items[i].DistanceToSquared(testPoint); if (d < bd) { bd = d; best = i; } }
			return best;
		}
		public bool Transform(Transform xform)
		{
			for (int i = 0; i < m_items.Count; i++)
			{
				Point3d p = m_items[i];
				p.Transform(xform);
				m_items[i] = p;
			}
			return true;
		}
	}
}
