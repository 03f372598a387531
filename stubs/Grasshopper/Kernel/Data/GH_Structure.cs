// Stand-in of the Grasshopper host: data trees (GH_Structure, IGH_Structure).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Data
{
	public interface IGH_Structure
	{
		int PathCount { get; }
		int DataCount { get; }
		IList<GH_Path> Paths { get; }
		IList get_Branch(GH_Path path);
		IEnumerable AllData(bool skipNulls);
	}

	/// <summary>A tree of goo: sorted branches of lists, each under a path.</summary>
	public class GH_Structure<T> : IGH_Structure where T : IGH_Goo
	{
		private readonly SortedList<GH_Path, List<T>> m_data = new SortedList<GH_Path, List<T>>();

		public GH_Structure() { }

		public int PathCount { get { return m_data.Count; } }
		public int DataCount { get { return m_data.Values.Sum(b => b.Count); } }
		public bool IsEmpty { get { return DataCount == 0; } }
		public IList<GH_Path> Paths { get { return m_data.Keys.ToList(); } }
		public IList<List<T>> Branches { get { return m_data.Values.ToList(); } }
		public List<T> this[GH_Path path] { get { return get_Branch(path) as List<T>; } }
		public IList get_Branch(GH_Path path)
		{
			List<T> branch;
			return m_data.TryGetValue(path, out branch) ? branch : null;
		}
		public List<T> EnsurePath(GH_Path path)
		{
			List<T> branch;
			if (!m_data.TryGetValue(path, out branch))
			{
				branch = new List<T>();
				m_data.Add(path, branch);
			}
			return branch;
		}
		/// <summary>Appends to the last branch, or to a new branch {0} when there is none.</summary>
		public void Append(T data) { Append(data, m_data.Count == 0 ? new GH_Path(0) : m_data.Keys[m_data.Count - 1]); }
		public void Append(T data, GH_Path path) { EnsurePath(path).Add(data); }
		public void AppendRange(IEnumerable<T> data, GH_Path path) { EnsurePath(path).AddRange(data); }
		public void Clear() { m_data.Clear(); }

		public IEnumerable<T> AllData(bool skipNulls)
		{
			foreach (List<T> branch in m_data.Values)
				foreach (T item in branch)
					if (!skipNulls || item != null)
						yield return item;
		}
		IEnumerable IGH_Structure.AllData(bool skipNulls) { return AllData(skipNulls); }
	}
}
