/*
 * Provides tree-grid nodes that display IFC objects and load their children lazily. TreeNodeText
 * stores a node's plain text, and TreeNodeBase<T> adds the bound data item, the owning
 * TreeGridView, the STEP text and a class name. TreeNodeBaseIfc builds labels of the form
 * "property = text" and decides whether a node can expand. The grid reads Count, which on first
 * use asks the data item to add its child nodes to this node and then caches how many were added.
 */
using Eto.Forms;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.Forms
{
    public class TreeNodeBaseIfc : TreeNodeBase<BaseClassIfc>
    {
        /// <summary>
        /// When this is false, Expandable is false and Count returns zero without loading any
        /// children.
        /// </summary>
        internal bool CanExpand = false;
        /// <summary>
        /// Zero means children have not been requested yet, so an item that yields no children is
        /// asked for them again on every Count read.
        /// </summary>
        internal int LoadedChildCount = 0;
        internal string Label = "";
        internal BaseClassIfc RelatedObject = null;
        internal bool ShowValues = true;
        internal List<Tuple<string, List<BaseClassIfc>>> AttributeGroups = new List<Tuple<string, List<BaseClassIfc>>>();

        internal TreeNodeBaseIfc(TreeGridView tree, string session, bool expands) : base(session)
        {
            TreeGrid = tree;
            CanExpand = expands;
        }
        /// <summary>
        /// The base constructor gets the composed label as its text. ClassName is then replaced
        /// with the STEP class name, and Label keeps the bare property name so RefreshLabel can
        /// rebuild the text.
        /// </summary>
        internal TreeNodeBaseIfc(TreeGridView tree, BaseClassIfc b, string property, bool expands) : base(b, BuildDisplayText(b, property))
        {
            TreeGrid = tree;
            CanExpand = expands;

            ClassName = b.StepClassName;
            Label = property;
        }
        internal static string BuildDisplayText(BaseClassIfc a, string property)
        {
            string v;
            try
            {
                // Relationships, layer assignments and representation items use their raw
                // ToString, while every other object's text goes through ParserSTEP.Decode.
                v = (a is IfcRelationship || a is IfcPresentationLayerAssignment || a is IfcRepresentationItem)
                    ? a.ToString()
                    : STEP.ParserSTEP.Decode(a.ToString());
            }
            catch (Exception)
            {
                v = "Error occurred on " + a.StepClassName;
            }

            // For example, property "Name" with text "abc" gives "Name = abc", while an empty or
            // null property gives just "abc".
            return (string.IsNullOrEmpty(property) ? string.Empty : property + " = ") + v;
        }

        internal override void RefreshLabel()
        {
            base.RefreshLabel();
            // The label is rebuilt from the current DataItem, so changes to the object show up on
            // refresh.
            Text = BuildDisplayText(DataItem, Label);
        }
        public override bool Expandable
        {
            get { return CanExpand; }

        }
        public override int Count
        {
            get
            {
                try
                {
                    if (!CanExpand)
                        return 0;
                    if (LoadedChildCount == 0 && DataItem != null)
                    {
                        DataItem.RequestNodes(TreeGrid, this);
                        // This relies on RequestNodes adding the new nodes to this node's Children
                        // collection.
                        LoadedChildCount = Children.Count;
                    }
                    return LoadedChildCount;
                }
                catch (Exception ex)
                {
                    // Any failure is reported through printMessage, and the node then shows no
                    // children.
                    ggBasic.printMessage("Error occurred " + ex.Message + "\r\n" + ex.StackTrace);
                }
                return 0;
            }
        }
        internal bool IsExpanded()
        {
            return Expanded;
        }
    }

    public class TreeNodeText : TreeGridItem
    {
        public string Text
        {
            get { return TextValue; }
            set { TextValue = value; }
        }
        internal string TextValue = "";
        public TreeNodeText(string text):base(text)
        {
            Text = text;
        }
    }
    public class TreeNodeBase<T> : TreeNodeText
    {
        internal T DataItem;
        internal T PreviousItem;
        internal TreeGridView TreeGrid;
        string stepText = "";

        string className = "";

        internal TreeNodeBase(string text) : base(text)
        {
            // The grid shows a single column, so Values holds just the text.
            Values = new object[] { text };
            Tag = TextValue = text;
        }
        internal TreeNodeBase(T b, string property) : base(property)
        {
            Tag = TextValue = property;
            // An empty property falls back to the object's own text, decoded unless the object is
            // a relationship.
            if (string.IsNullOrEmpty(TextValue))
                TextValue = b is IfcRelationship ? b.ToString() : STEP.ParserSTEP.Decode(b.ToString());
            StepText = TextValue;
            Values = new object[] { TextValue };
            DataItem = b;
            // Subclasses such as TreeNodeBaseIfc overwrite this after construction.
            ClassName = property;

        }
        internal string StepText
        {
            get { return stepText; }
            set { stepText = value; }
        }
        internal string ClassName
        {
            get { return className; }
            set { className = value; }
        }
        /// <summary>
        /// Only children that are themselves of type T are included, and each call builds a new
        /// list.
        /// </summary>
        internal List<T> ChildItems { get { return Children.OfType<T>().ToList(); } }

        public override string ToString()
        {
            return TextValue;
        }
        internal virtual void ExpandNode()
        {
            // The flag is set first and the grid is reloaded afterwards so it redraws the node as
            // expanded. Without a grid, only the flag changes.
            bool expanded = true;
            Expanded = expanded;
            if (TreeGrid != null)
                TreeGrid.ReloadItem(this);
        }
        internal virtual void RefreshLabel()
        {
        }
    }
}
