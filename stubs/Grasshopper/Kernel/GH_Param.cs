// Stand-in of the Grasshopper host: parameters (IGH_Param, GH_Param, GH_PersistentParam).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GH_IO.Serialization;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
	/// <summary>
	/// Declares only part of Grasshopper's IGH_Param members. When collecting, GH_Param&lt;T&gt;
	/// keeps data set by the host since its last ClearData. Otherwise it solves its wired sources
	/// and copies their branches, or, with no sources, calls CollectVolatileData_Custom, which
	/// GH_PersistentParam&lt;T&gt; uses to copy duplicates of its persistent data. It then flattens
	/// everything into path {0} or grafts each item onto its own path. Items that fail conversion
	/// become null, and a warning is added.
	/// </summary>
	public interface IGH_Param : IGH_ActiveObject
	{
		GH_ParamAccess Access { get; set; }
		bool Optional { get; set; }
		GH_DataMapping DataMapping { get; set; }
		IList<IGH_Param> Sources { get; }
		IList<IGH_Param> Recipients { get; }
		int SourceCount { get; }
		void AddSource(IGH_Param source);
		IGH_Structure VolatileData { get; }
		int VolatileDataCount { get; }
		void AddVolatileData(GH_Path path, int index, object data);
		void AddVolatileDataList(GH_Path path, IEnumerable list);
		void AddVolatileDataTree(IGH_Structure tree);
	}

	/// <summary>
	/// A parameter of type T. Its data comes from data set by the host (AddVolatileData after the
	/// last expiry), else from its wired sources, else from its own (persistent) data.
	/// </summary>
	public abstract class GH_Param<T> : GH_ActiveObject, IGH_Param, IGH_OwnedParam where T : class, IGH_Goo
	{
		protected GH_Structure<T> m_data = new GH_Structure<T>();
		private readonly List<IGH_Param> m_sources = new List<IGH_Param>();
		private readonly List<IGH_Param> m_recipients = new List<IGH_Param>();
		private bool m_collecting;
		private bool m_setByHost;
		private IGH_Component m_owner;
		IGH_Component IGH_OwnedParam.Owner { get { return m_owner; } set { m_owner = value; } }

		protected GH_Param(IGH_InstanceDescription tag) : base(tag) { }
		protected GH_Param(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag) { Access = access; }
		protected GH_Param(string name, string nickname, string description, string category, string subcategory, GH_ParamAccess access)
			: base(name, nickname, description, category, subcategory) { Access = access; }

		public virtual string TypeName { get { return typeof(T).Name; } }
		public GH_ParamAccess Access { get; set; }
		public bool Optional { get; set; }
		public GH_DataMapping DataMapping { get; set; }
		public virtual GH_ParamKind Kind
		{
			get
			{
				if (m_owner == null)
					return GH_ParamKind.floating;
				return m_owner.Params.Input.Contains(this) ? GH_ParamKind.input : GH_ParamKind.output;
			}
		}
		public virtual GH_ParamData DataType
		{
			get
			{
				if (m_sources.Count > 0)
					return GH_ParamData.remote;
				return m_data.IsEmpty ? GH_ParamData.@void : GH_ParamData.local;
			}
		}

		public IList<IGH_Param> Sources { get { return m_sources; } }
		public IList<IGH_Param> Recipients { get { return m_recipients; } }
		public int SourceCount { get { return m_sources.Count; } }
		public void AddSource(IGH_Param source)
		{
			if (source == null || m_sources.Contains(source))
				return;
			m_sources.Add(source);
			if (!source.Recipients.Contains(this))
				source.Recipients.Add(this);
		}

		public GH_Structure<T> VolatileData { get { return m_data; } }
		IGH_Structure IGH_Param.VolatileData { get { return m_data; } }
		public int VolatileDataCount { get { return m_data.DataCount; } }

		public override void CreateAttributes() { m_attributes = new GH_FloatingParamAttributes(this); }
		public override GH_Document OnPingDocument() { return m_owner == null ? base.OnPingDocument() : m_owner.OnPingDocument(); }

		public override void ClearData()
		{
			base.ClearData();
			m_data.Clear();
			m_setByHost = false;
		}

		/// <summary>Converts one item to T; a failure leaves a warning and a null item.</summary>
		private T Convert(object data)
		{
			if (data == null)
				return null;
			T item;
			if (GH_Convert.ToType(data, out item))
				return item;
			IGH_Goo goo = GH_Convert.ToGoo(data);
			AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Data conversion failed from " + goo.TypeName + " to " + TypeName);
			return null;
		}
		public void AddVolatileData(GH_Path path, int index, object data)
		{
			if (!m_collecting)
				m_setByHost = true;
			List<T> branch = m_data.EnsurePath(path);
			while (branch.Count < index)
				branch.Add(null);
			if (index < branch.Count)
				branch[index] = Convert(data);
			else
				branch.Add(Convert(data));
		}
		public void AddVolatileDataList(GH_Path path, IEnumerable list)
		{
			if (!m_collecting)
				m_setByHost = true;
			List<T> branch = m_data.EnsurePath(path);
			if (list != null)
				foreach (object data in list)
					branch.Add(Convert(data));
		}
		void IGH_OwnedParam.AppendData(GH_Path path, IEnumerable list)
		{
			List<T> branch = m_data.EnsurePath(path);
			foreach (object data in list)
				branch.Add(Convert(data));
		}
		public void AddVolatileDataTree(IGH_Structure tree)
		{
			if (!m_collecting)
				m_setByHost = true;
			foreach (GH_Path path in tree.Paths)
				AddVolatileDataList(path, tree.get_Branch(path));
		}

		public override void CollectData()
		{
			if (Phase == GH_SolutionPhase.Collected || Phase == GH_SolutionPhase.Computed || Phase == GH_SolutionPhase.Collecting)
				return;
			Phase = GH_SolutionPhase.Collecting;
			m_collecting = true;
			try
			{
				if (!m_setByHost)
				{
					m_data.Clear();
					if (m_sources.Count > 0)
					{
						foreach (IGH_Param source in m_sources)
							GH_Document.SolveObject(source);
						CollectVolatileData_FromSources();
					}
					else
						CollectVolatileData_Custom();
				}
				ApplyDataMapping();
			}
			finally
			{
				m_collecting = false;
			}
			Phase = GH_SolutionPhase.Collected;
		}
		protected virtual void CollectVolatileData_FromSources()
		{
			foreach (IGH_Param source in m_sources)
			{
				IGH_Structure data = source.VolatileData;
				foreach (GH_Path path in data.Paths)
					AddVolatileDataList(path, data.get_Branch(path));
			}
		}
		protected virtual void CollectVolatileData_Custom() { }
		private void ApplyDataMapping()
		{
			if (DataMapping == GH_DataMapping.None)
				return;
			List<KeyValuePair<GH_Path, List<T>>> branches = m_data.Paths.Select(p => new KeyValuePair<GH_Path, List<T>>(p, new List<T>(m_data[p]))).ToList();
			m_data.Clear();
			foreach (KeyValuePair<GH_Path, List<T>> branch in branches)
			{
				if (DataMapping == GH_DataMapping.Flatten)
					m_data.AppendRange(branch.Value, new GH_Path(0));
				else
					for (int i = 0; i < branch.Value.Count; i++)
						m_data.Append(branch.Value[i], branch.Key.AppendElement(i));
			}
		}
		public override void ComputeData()
		{
			CollectData();
			Phase = GH_SolutionPhase.Computed;
		}

		public override bool Write(GH_IWriter writer)
		{
			base.Write(writer);
			writer.SetInt32("Access", (int)Access);
			writer.SetBoolean("Optional", Optional);
			writer.SetInt32("Mapping", (int)DataMapping);
			return true;
		}
		public override bool Read(GH_IReader reader)
		{
			base.Read(reader);
			int value = 0;
			if (reader.TryGetInt32("Access", ref value))
				Access = (GH_ParamAccess)value;
			bool optional = false;
			if (reader.TryGetBoolean("Optional", ref optional))
				Optional = optional;
			if (reader.TryGetInt32("Mapping", ref value))
				DataMapping = (GH_DataMapping)value;
			return true;
		}
	}

	/// <summary>A parameter that holds data of its own (its persistent data), used when it has no sources.</summary>
	public abstract class GH_PersistentParam<T> : GH_Param<T> where T : class, IGH_Goo
	{
		private readonly GH_Structure<T> m_persistent = new GH_Structure<T>();

		protected GH_PersistentParam(IGH_InstanceDescription tag) : base(tag) { }
		protected GH_PersistentParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access) { }
		protected GH_PersistentParam(string name, string nickname, string description, string category, string subcategory)
			: base(name, nickname, description, category, subcategory, GH_ParamAccess.item) { }

		public GH_Structure<T> PersistentData { get { return m_persistent; } }
		public int PersistentDataCount { get { return m_persistent.DataCount; } }

		public void SetPersistentData(params object[] values)
		{
			m_persistent.Clear();
			foreach (object value in values)
			{
				T item;
				if (GH_Convert.ToType(value, out item))
					m_persistent.Append(item, new GH_Path(0));
			}
		}

		protected override void CollectVolatileData_Custom()
		{
			foreach (GH_Path path in m_persistent.Paths)
				m_data.AppendRange(m_persistent[path].Select(x => x == null ? null : (T)x.Duplicate()), path);
		}

		protected abstract GH_GetterResult Prompt_Singular(ref T value);
		protected abstract GH_GetterResult Prompt_Plural(ref List<T> values);
	}
}
