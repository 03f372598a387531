using System.Collections.Generic;
using System.Linq;

using Eto.Forms;

using ZenviNia.Forms;

namespace ZenviNia.Ifc
{
	public abstract partial class BaseClassIfc
	{
		/// <summary>
		/// The node that shows this entity in the IFC tree view, once one was made.
		/// </summary>
		internal TreeNodeBaseIfc mTreeNode = null;

		/// <summary>
		/// Makes the node of this entity under node (or a root node when node is null); prefix is
		/// the attribute it is shown under, and expand tells if it has children to ask for.
		/// </summary>
		public virtual TreeNodeBaseIfc RequestRootNode(TreeNodeBaseIfc node, bool expand, string prefix)
		{
			TreeNodeBaseIfc result = new TreeNodeBaseIfc(node == null ? null : node.TreeGrid, this, prefix, expand);
			if (node != null)
				node.Children.Add(result);
			mTreeNode = result;
			return result;
		}
		/// <summary>
		/// Adds the nodes of the attributes and inverse attributes of this entity under node.
		/// </summary>
		public virtual void RequestNodes(TreeGridView treeView, TreeNodeBaseIfc node) { }
		internal virtual bool SelectTreeNodeByGuid(TreeViewStrategyIfc strategy, string guid) { return false; }

		protected void addNode(IBaseClassIfc entity, string property, TreeNodeBaseIfc node)
		{
			BaseClassIfc e = entity as BaseClassIfc;
			if (e != null)
				e.RequestRootNode(node, false, property);
		}
		protected void addNodes<T>(IEnumerable<T> entities, string property, TreeNodeBaseIfc node) where T : IBaseClassIfc
		{
			if (entities == null)
				return;
			foreach (T entity in entities)
				addNode(entity, property, node);
		}
		/// <summary>
		/// A node named text under node holding the entities, grouped by class when it is expanded;
		/// null when there are none.
		/// </summary>
		protected TreeNodeBaseIfc expand<T>(IEnumerable<T> entities, string text, TreeNodeBaseIfc node) where T : IBaseClassIfc
		{
			List<BaseClassIfc> members = entities.OfType<BaseClassIfc>().ToList();
			if (members.Count == 0)
				return null;
			return addGroupNode(new TreeGroup(text, members, true), node);
		}
		/// <summary>
		/// The node of a product, under the label of its class.
		/// </summary>
		protected TreeNodeBaseIfc AddProductNode(IfcProduct product, string label, TreeNodeBaseIfc node)
		{
			return product.RequestRootNode(node, false, label);
		}
		/// <summary>
		/// A node named by the class label holding the nodes of the products.
		/// </summary>
		protected TreeNodeBaseIfc AddProductsNode(IEnumerable<IfcProduct> products, string label, TreeNodeBaseIfc node)
		{
			return addGroupNode(new TreeGroup(label, products.OfType<BaseClassIfc>().ToList(), false), node);
		}
		internal static TreeNodeBaseIfc addGroupNode(TreeGroup group, TreeNodeBaseIfc node)
		{
			TreeNodeBaseIfc result = new TreeNodeBaseIfc(node == null ? null : node.TreeGrid, group, "", true);
			if (node != null)
				node.Children.Add(result);
			group.mTreeNode = result;
			return result;
		}
	}
	/// <summary>
	/// The group node of the objects nested in an object definition, in their order.
	/// </summary>
	internal class NestedReference : TreeGroup
	{
		internal NestedReference(List<BaseClassIfc> nested) : base("Nested", nested, false) { }
	}
	/// <summary>
	/// The entity of a node that groups other entities in the tree view; it is in no database.
	/// </summary>
	internal class TreeGroup : BaseClassIfc
	{
		internal string mLabel = "";
		internal List<BaseClassIfc> Members = new List<BaseClassIfc>();
		private bool mByClass = false;
		/// <summary>
		/// With byClass, the members are shown under a node for each class (named by the class
		/// without its "Ifc") when there are several of the class.
		/// </summary>
		internal TreeGroup(string label, List<BaseClassIfc> members, bool byClass) : base() { mLabel = label; Members = members; mByClass = byClass; }
		public override string ToString() { return mLabel + " (" + Members.Count + ")"; }
		public override void RequestNodes(TreeGridView treeView, TreeNodeBaseIfc node)
		{
			if (!mByClass)
			{
				foreach (BaseClassIfc member in Members)
					member.RequestRootNode(node, false, "");
				return;
			}
			foreach (IGrouping<string, BaseClassIfc> group in Members.GroupBy(x => x.StepClassName.StartsWith("Ifc") ? x.StepClassName.Substring(3) : x.StepClassName))
			{
				if (group.Count() == 1)
					group.First().RequestRootNode(node, false, "");
				else
					BaseClassIfc.addGroupNode(new TreeGroup(group.Key, group.ToList(), false), node);
			}
		}
	}
}
