// Stand-in of the Grasshopper host: data tree paths.
using System;
using System.Linq;

namespace Grasshopper.Kernel.Data
{
	/// <summary>A branch address {a;b;c} in a data tree.</summary>
	public class GH_Path : IComparable<GH_Path>, IEquatable<GH_Path>
	{
		private readonly int[] m_indices;

		public GH_Path() { m_indices = new int[0]; }
		public GH_Path(int index) { m_indices = new[] { index }; }
		public GH_Path(params int[] indices) { m_indices = (int[])indices.Clone(); }
		public GH_Path(GH_Path other) { m_indices = (int[])other.m_indices.Clone(); }

		public int[] Indices { get { return (int[])m_indices.Clone(); } }
		public int Length { get { return m_indices.Length; } }
		public int this[int index] { get { return m_indices[index]; } }

		public GH_Path AppendElement(int index)
		{
			int[] indices = new int[m_indices.Length + 1];
			m_indices.CopyTo(indices, 0);
			indices[m_indices.Length] = index;
			return new GH_Path(indices);
		}

		public int CompareTo(GH_Path other)
		{
			int n = Math.Min(m_indices.Length, other.m_indices.Length);
			for (int i = 0; i < n; i++)
			{
				int c = m_indices[i].CompareTo(other.m_indices[i]);
				if (c != 0)
					return c;
			}
			return m_indices.Length.CompareTo(other.m_indices.Length);
		}
		public bool Equals(GH_Path other) { return other is object && m_indices.SequenceEqual(other.m_indices); }
		public override bool Equals(object obj) { return Equals(obj as GH_Path); }
		public override int GetHashCode()
		{
			int hash = 17;
			foreach (int i in m_indices)
				hash = hash * 31 + i;
			return hash;
		}
		public override string ToString() { return "{" + string.Join(";", m_indices) + "}"; }
	}
}
