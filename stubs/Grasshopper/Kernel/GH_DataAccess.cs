// Stand-in of the Grasshopper host: data access for SolveInstance, iterating with longest-list matching.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
	/// <summary>
	/// Declares only part of the IGH_DataAccess members Grasshopper offers (for example
	/// DisableGapLogic and AbortComponentSolution are absent). GH_DataAccess steps through one
	/// iteration per Next call, walking the branches of the non-tree inputs and the items within
	/// each branch. Shorter lists and branch lists repeat their last element. Outputs go to the
	/// path of the input with the most branches, and when any branch has more than one item, list
	/// outputs get the item index appended to that path.
	/// </summary>
	public interface IGH_DataAccess
	{
		int Iteration { get; }
		bool GetData<T>(int index, ref T destination);
		bool GetData<T>(string name, ref T destination);
		bool GetDataList<T>(int index, List<T> list);
		bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo;
		bool SetData(int index, object data);
		bool SetDataList(int index, IEnumerable data);
		bool SetDataTree(int index, IGH_Structure tree);
		GH_Path ParameterTargetPath(int index);
	}

	/// <summary>
	/// One solution of a component: iterates over the branches of its non-tree inputs and, within
	/// each branch, over the items of its item inputs, the shorter lists repeating their last item.
	/// </summary>
	internal class GH_DataAccess : IGH_DataAccess
	{
		private readonly GH_Component m_component;
		private readonly List<IGH_Param> m_inputs;
		private readonly List<IGH_Param> m_outputs;
		private readonly int m_branchCount;
		private readonly bool m_graft;
		private int m_branch = 0;
		private int m_item = -1;
		private int m_itemCount;
		private int m_iteration = -1;

		internal GH_DataAccess(GH_Component component)
		{
			m_component = component;
			m_inputs = component.Params.Input;
			m_outputs = component.Params.Output;
			m_branchCount = Math.Max(1, m_inputs.Where(p => p.Access != GH_ParamAccess.tree).Select(p => p.VolatileData.PathCount).DefaultIfEmpty(1).Max());
			m_graft = Enumerable.Range(0, m_branchCount).Any(b => ItemCount(b) > 1);
			m_itemCount = ItemCount(0);
		}

		private static IList Branch(IGH_Param param, int branch)
		{
			IGH_Structure data = param.VolatileData;
			if (data.PathCount == 0)
				return new object[0];
			return data.get_Branch(data.Paths[Math.Min(branch, data.PathCount - 1)]);
		}
		private int ItemCount(int branch)
		{
			int count = 1;
			foreach (IGH_Param param in m_inputs)
				if (param.Access == GH_ParamAccess.item)
					count = Math.Max(count, Branch(param, branch).Count);
			return count;
		}

		/// <summary>Moves to the next iteration; false when all are done.</summary>
		internal bool Next()
		{
			m_item++;
			if (m_item >= m_itemCount)
			{
				if (m_iteration >= 0)
					m_branch++;
				if (m_branch >= m_branchCount)
					return false;
				m_item = 0;
				m_itemCount = ItemCount(m_branch);
			}
			m_iteration++;
			return true;
		}

		public int Iteration { get { return m_iteration; } }

		private GH_Path TargetPath()
		{
			IGH_Param widest = null;
			foreach (IGH_Param param in m_inputs)
				if (param.Access != GH_ParamAccess.tree && (widest == null || param.VolatileData.PathCount > widest.VolatileData.PathCount))
					widest = param;
			if (widest == null || widest.VolatileData.PathCount == 0)
				return new GH_Path(0);
			return widest.VolatileData.Paths[Math.Min(m_branch, widest.VolatileData.PathCount - 1)];
		}
		public GH_Path ParameterTargetPath(int index)
		{
			GH_Path path = TargetPath();
			if (m_graft && m_outputs[index].Access == GH_ParamAccess.list)
				path = path.AppendElement(m_item);
			return path;
		}

		private IGH_Param Input(string name)
		{
			foreach (IGH_Param param in m_inputs)
				if (param.Name == name)
					return param;
			foreach (IGH_Param param in m_inputs)
				if (param.NickName == name)
					return param;
			throw new ArgumentException("No input parameter named " + name);
		}
		private bool Cast<T>(IGH_Param param, object item, out T target)
		{
			if (GH_Convert.ToType(item, out target))
				return true;
			IGH_Goo goo = GH_Convert.ToGoo(item);
			m_component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid cast: " + goo.TypeName + " » " + typeof(T).Name);
			return false;
		}

		public bool GetData<T>(string name, ref T destination) { return GetData(m_inputs.IndexOf(Input(name)), ref destination); }
		public bool GetData<T>(int index, ref T destination)
		{
			IGH_Param param = m_inputs[index];
			IList branch = Branch(param, m_branch);
			if (branch.Count == 0)
				return false;
			object item = branch[Math.Min(m_item, branch.Count - 1)];
			if (item == null)
				return false;
			T value;
			if (!Cast(param, item, out value))
				return false;
			destination = value;
			return true;
		}
		public bool GetDataList<T>(int index, List<T> list)
		{
			IGH_Param param = m_inputs[index];
			IList branch = Branch(param, m_branch);
			if (branch.Count == 0)
				return false;
			if (param.Access == GH_ParamAccess.item)
				branch = new[] { branch[Math.Min(m_item, branch.Count - 1)] };
			foreach (object item in branch)
			{
				T value;
				if (item != null && Cast(param, item, out value))
					list.Add(value);
			}
			return true;
		}
		public bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo
		{
			IGH_Structure data = m_inputs[index].VolatileData;
			tree = data as GH_Structure<T>;
			if (tree != null)
				return true;
			tree = new GH_Structure<T>();
			foreach (GH_Path path in data.Paths)
			{
				List<T> branch = tree.EnsurePath(path);
				foreach (object item in data.get_Branch(path))
				{
					T value;
					branch.Add(item != null && GH_Convert.ToType(item, out value) ? value : default(T));
				}
			}
			return true;
		}

		private IGH_OwnedParam Output(int index) { return (IGH_OwnedParam)m_outputs[index]; }
		public bool SetData(int index, object data)
		{
			Output(index).AppendData(ParameterTargetPath(index), new[] { data });
			return true;
		}
		public bool SetDataList(int index, IEnumerable data)
		{
			Output(index).AppendData(ParameterTargetPath(index), data ?? new object[0]);
			return true;
		}
		public bool SetDataTree(int index, IGH_Structure tree)
		{
			foreach (GH_Path path in tree.Paths)
				Output(index).AppendData(path, tree.get_Branch(path));
			return true;
		}
	}
}
