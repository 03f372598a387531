// Stand-in of the Grasshopper host: components, their parameter server and parameter managers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GH_IO.Serialization;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;

namespace Grasshopper.Kernel
{
	public interface IGH_Component : IGH_ActiveObject
	{
		GH_ComponentParamServer Params { get; }
	}

	/// <summary>An object that previews (nothing is drawn by this host).</summary>
	public interface IGH_PreviewObject
	{
		bool Hidden { get; set; }
	}

	/// <summary>The input and output parameters of a component.</summary>
	public class GH_ComponentParamServer : IEnumerable<IGH_Param>
	{
		private readonly List<IGH_Param> m_input = new List<IGH_Param>();
		private readonly List<IGH_Param> m_output = new List<IGH_Param>();
		internal GH_ComponentParamServer() { }
		public List<IGH_Param> Input { get { return m_input; } }
		public List<IGH_Param> Output { get { return m_output; } }
		public IGH_Param GetParam(int index) { return m_input[index]; }
		/// <summary>All parameters, inputs first.</summary>
		public IEnumerator<IGH_Param> GetEnumerator() { return m_input.Concat(m_output).GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>
	/// A component: registers its parameters on creation and solves once per iteration over its
	/// inputs (item, list and tree access, longest-list matching).
	/// </summary>
	public abstract partial class GH_Component : GH_ActiveObject, IGH_Component, IGH_PreviewObject
	{
		private readonly GH_ComponentParamServer m_params = new GH_ComponentParamServer();

		protected GH_Component(string name, string nickname, string description, string category, string subCategory)
			: base(name, nickname, description, category, subCategory)
		{
			PostConstructor();
		}
		private void PostConstructor()
		{
			RegisterInputParams(new GH_InputParamManager(this));
			RegisterOutputParams(new GH_OutputParamManager(this));
		}

		public GH_ComponentParamServer Params { get { return m_params; } }
		public string Message { get; set; }
		public bool Hidden { get; set; }
		/// <summary>This host runs no pre-solve pass.</summary>
		protected bool InPreSolve { get { return false; } }

		public override void CreateAttributes() { m_attributes = new GH_ComponentAttributes(this); }

		protected abstract void RegisterInputParams(GH_InputParamManager pManager);
		protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);
		protected abstract void SolveInstance(IGH_DataAccess DA);
		protected virtual void BeforeSolveInstance() { }
		protected virtual void AfterSolveInstance() { }

		public override void ClearData()
		{
			base.ClearData();
			foreach (IGH_Param param in m_params.Input)
				param.ClearData();
			foreach (IGH_Param param in m_params.Output)
				param.ClearData();
		}

		public override void CollectData()
		{
			foreach (IGH_Param param in m_params.Input)
				param.CollectData();
		}

		public override void ComputeData()
		{
			if (Phase == GH_SolutionPhase.Computing || Phase == GH_SolutionPhase.Computed)
				return;
			if (Locked)
			{
				Phase = GH_SolutionPhase.Computed;
				return;
			}
			Phase = GH_SolutionPhase.Collecting;
			CollectData();
			Phase = GH_SolutionPhase.Computing;
			foreach (IGH_Param param in m_params.Output)
				param.ClearData();
			bool missing = false;
			foreach (IGH_Param param in m_params.Input)
			{
				if (!param.Optional && param.VolatileDataCount == 0)
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input parameter " + param.NickName + " failed to collect data");
					missing = true;
				}
			}
			if (!missing)
			{
				BeforeSolveInstance();
				GH_DataAccess access = new GH_DataAccess(this);
				while (access.Next())
				{
					try
					{
						SolveInstance(access);
					}
					catch (Exception ex)
					{
						AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
					}
				}
				AfterSolveInstance();
			}
			foreach (IGH_Param param in m_params.Output)
				param.Phase = GH_SolutionPhase.Computed;
			Phase = GH_SolutionPhase.Computed;
		}

		public override bool Write(GH_IWriter writer)
		{
			base.Write(writer);
			writer.SetBoolean("Hidden", Hidden);
			writer.SetBoolean("Locked", Locked);
			for (int i = 0; i < m_params.Input.Count; i++)
				m_params.Input[i].Write(writer.CreateChunk("param_input", i));
			for (int i = 0; i < m_params.Output.Count; i++)
				m_params.Output[i].Write(writer.CreateChunk("param_output", i));
			return true;
		}
		public override bool Read(GH_IReader reader)
		{
			base.Read(reader);
			bool flag = false;
			if (reader.TryGetBoolean("Hidden", ref flag))
				Hidden = flag;
			if (reader.TryGetBoolean("Locked", ref flag))
				Locked = flag;
			for (int i = 0; i < m_params.Input.Count; i++)
			{
				GH_IReader chunk = reader.FindChunk("param_input", i);
				if (chunk != null)
					m_params.Input[i].Read(chunk);
			}
			for (int i = 0; i < m_params.Output.Count; i++)
			{
				GH_IReader chunk = reader.FindChunk("param_output", i);
				if (chunk != null)
					m_params.Output[i].Read(chunk);
			}
			return true;
		}

		/// <summary>Registers parameters on one side of a component.</summary>
		public abstract partial class GH_ParamManager
		{
			private readonly GH_Component m_owner;
			private readonly List<IGH_Param> m_list;

			internal GH_ParamManager(GH_Component owner, List<IGH_Param> list) { m_owner = owner; m_list = list; }

			public int ParamCount { get { return m_list.Count; } }
			public IGH_Param this[int index] { get { return m_list[index]; } }
			public IGH_Param Param(int index) { return m_list[index]; }
			/// <summary>The indexed property Param(index) as C# callers name it.</summary>
			public IGH_Param get_Param(int index) { return m_list[index]; }
			public void HideParameter(int index)
			{
				if (m_list[index] is IGH_PreviewObject preview)
					preview.Hidden = true;
			}

			public int AddParameter(IGH_Param parameter)
			{
				Register(parameter);
				return m_list.Count - 1;
			}
			public int AddParameter(IGH_Param parameter, string name, string nickname, string description, GH_ParamAccess access)
			{
				parameter.Name = name;
				parameter.NickName = nickname;
				parameter.Description = description;
				parameter.Access = access;
				return AddParameter(parameter);
			}
			public int AddGenericParameter(IGH_Param parameter) { return AddParameter(parameter); }
			public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_GenericObject(), name, nickname, description, access); }
			public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_String(), name, nickname, description, access); }
			public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access, string @default) { return AddPersistent(new Param_String(), name, nickname, description, access, @default); }
			public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Number(), name, nickname, description, access); }
			public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access, double @default) { return AddPersistent(new Param_Number(), name, nickname, description, access, @default); }
			public int AddAngleParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Number { AngleParameter = true }, name, nickname, description, access); }
			public int AddAngleParameter(string name, string nickname, string description, GH_ParamAccess access, double @default) { return AddPersistent(new Param_Number { AngleParameter = true }, name, nickname, description, access, @default); }
			public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Integer(), name, nickname, description, access); }
			public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access, int @default) { return AddPersistent(new Param_Integer(), name, nickname, description, access, @default); }
			public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Boolean(), name, nickname, description, access); }
			public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access, bool @default) { return AddPersistent(new Param_Boolean(), name, nickname, description, access, @default); }
			public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Colour(), name, nickname, description, access); }
			public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access, System.Drawing.Color @default) { return AddPersistent(new Param_Colour(), name, nickname, description, access, @default); }
			public int AddTimeParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Time(), name, nickname, description, access); }
			public int AddTimeParameter(string name, string nickname, string description, GH_ParamAccess access, DateTime @default) { return AddPersistent(new Param_Time(), name, nickname, description, access, @default); }

			protected int AddPersistent<T>(GH_PersistentParam<T> parameter, string name, string nickname, string description, GH_ParamAccess access, object @default) where T : class, Types.IGH_Goo
			{
				int index = AddParameter(parameter, name, nickname, description, access);
				parameter.SetPersistentData(@default);
				return index;
			}

			private void Register(IGH_Param parameter)
			{
				if (parameter is IGH_OwnedParam owned)
					owned.Owner = m_owner;
				m_list.Add(parameter);
			}
		}

		public partial class GH_InputParamManager : GH_ParamManager
		{
			internal GH_InputParamManager(GH_Component owner) : base(owner, owner.m_params.Input) { }
		}

		public partial class GH_OutputParamManager : GH_ParamManager
		{
			internal GH_OutputParamManager(GH_Component owner) : base(owner, owner.m_params.Output) { }
		}
	}

	/// <summary>Links a parameter to the component that holds it.</summary>
	internal interface IGH_OwnedParam
	{
		IGH_Component Owner { get; set; }
		void AppendData(Data.GH_Path path, System.Collections.IEnumerable list);
	}
}
