// Stand-in of the Grasshopper host: the goo (data wrapper) interfaces and base class.
using System;
using GH_IO;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
	public interface IGH_GooProxy { }

	public interface IGH_Goo : GH_ISerializable
	{
		bool IsValid { get; }
		string IsValidWhyNot { get; }
		string TypeName { get; }
		string TypeDescription { get; }
		bool CastFrom(object source);
		bool CastTo<T>(out T target);
		IGH_Goo Duplicate();
		IGH_GooProxy EmitProxy();
		object ScriptVariable();
		string ToString();
	}

	/// <summary>Base of the goo types: a wrapped value of type T.</summary>
	public abstract class GH_Goo<T> : IGH_Goo
	{
		protected T m_value;

		protected GH_Goo() { }
		protected GH_Goo(T internal_data) { m_value = internal_data; }
		protected GH_Goo(GH_Goo<T> other) { m_value = other.m_value; }

		public virtual T Value { get { return m_value; } set { m_value = value; } }
		/// <summary>
		/// In Grasshopper, IsValid, TypeName and TypeDescription are abstract and each goo type
		/// supplies its own. This stub gives defaults instead: valid means a non-null value, and
		/// the names are those of T.
		/// </summary>
		public virtual bool IsValid { get { return m_value != null; } }
		public virtual string IsValidWhyNot { get { return IsValid ? string.Empty : "Null data"; } }
		public virtual string TypeName { get { return typeof(T).Name; } }
		public virtual string TypeDescription { get { return typeof(T).FullName; } }
		public abstract IGH_Goo Duplicate();
		public virtual IGH_GooProxy EmitProxy() { return null; }
		public virtual object ScriptVariable() { return m_value; }

		public virtual bool CastFrom(object source)
		{
			if (source is T direct)
			{
				m_value = direct;
				return true;
			}
			return false;
		}
		public virtual bool CastTo<Q>(out Q target)
		{
			if (m_value is Q value)
			{
				target = value;
				return true;
			}
			target = default(Q);
			return false;
		}

		public virtual bool Write(GH_IWriter writer) { return true; }
		public virtual bool Read(GH_IReader reader) { return true; }
		public override string ToString() { return m_value == null ? "Null" : m_value.ToString(); }
	}
}
