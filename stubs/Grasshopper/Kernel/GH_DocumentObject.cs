// Stand-in of the Grasshopper host: document objects (description, document object, active object).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GH_IO;
using GH_IO.Serialization;

namespace Grasshopper.Kernel
{
	/// <summary>
	/// Gives objects a name, nickname, description, category and an instance GUID, which Read may
	/// replace. GH_DocumentObject creates its attributes lazily on first access and writes only the
	/// GUID and the three names. GH_ActiveObject keeps a phase, a lock flag and runtime messages,
	/// where an identical level and text is stored once and the highest stored level is reported,
	/// or Blank when there is none.
	/// </summary>
	public interface IGH_InstanceDescription
	{
		string Name { get; set; }
		string NickName { get; set; }
		string Description { get; set; }
		string Category { get; set; }
		string SubCategory { get; set; }
		Guid InstanceGuid { get; }
	}

	public class GH_InstanceDescription : IGH_InstanceDescription
	{
		private Guid m_instanceGuid = Guid.NewGuid();
		public GH_InstanceDescription(string name, string nickname, string description, string category, string subCategory)
		{
			Name = name; NickName = nickname; Description = description; Category = category; SubCategory = subCategory;
		}
		public string Name { get; set; }
		public string NickName { get; set; }
		public string Description { get; set; }
		public string Category { get; set; }
		public string SubCategory { get; set; }
		public Guid InstanceGuid { get { return m_instanceGuid; } }
		internal void NewInstanceGuid(Guid id) { m_instanceGuid = id; }
	}

	public interface IGH_DocumentObject : IGH_InstanceDescription, GH_ISerializable
	{
		IGH_Attributes Attributes { get; set; }
		Guid ComponentGuid { get; }
		GH_Exposure Exposure { get; }
		bool Obsolete { get; }
		void CreateAttributes();
		GH_Document OnPingDocument();
		void ExpireSolution(bool recompute);
		void ExpirePreview(bool redraw);
		void AddedToDocument(GH_Document document);
		void DocumentContextChanged(GH_Document document, GH_DocumentContext context);
	}

	/// <summary>Base of everything that lives in a document.</summary>
	public abstract class GH_DocumentObject : GH_InstanceDescription, IGH_DocumentObject
	{
		protected IGH_Attributes m_attributes;
		internal GH_Document m_document;

		protected GH_DocumentObject(IGH_InstanceDescription tag) : this(tag.Name, tag.NickName, tag.Description, tag.Category, tag.SubCategory) { }
		protected GH_DocumentObject(string name, string nickname, string description, string category, string subCategory)
			: base(name, nickname, description, category, subCategory) { }

		public abstract Guid ComponentGuid { get; }
		public virtual GH_Exposure Exposure { get { return GH_Exposure.primary; } }
		public virtual bool Obsolete { get { return false; } }
		protected virtual Bitmap Icon { get { return null; } }
		public virtual bool IconCapableUI { get { return true; } }
		protected virtual string HelpDescription { get { return Description; } }

		public IGH_Attributes Attributes
		{
			get
			{
				if (m_attributes == null)
					CreateAttributes();
				return m_attributes;
			}
			set { m_attributes = value; }
		}
		public abstract void CreateAttributes();

		public virtual GH_Document OnPingDocument() { return m_document; }
		public virtual void ExpireSolution(bool recompute)
		{
			if (recompute && m_document != null)
				m_document.NewSolution(false);
		}
		public virtual void ExpirePreview(bool redraw) { }
		/// <summary>The undo history belongs to the canvas: no record is kept here.</summary>
		public Guid RecordUndoEvent(string name) { return Guid.Empty; }
		public virtual void AddedToDocument(GH_Document document) { }
		public virtual void DocumentContextChanged(GH_Document document, GH_DocumentContext context) { }

		public virtual bool Write(GH_IWriter writer)
		{
			writer.SetGuid("InstanceGuid", InstanceGuid);
			writer.SetString("Name", Name);
			writer.SetString("NickName", NickName);
			if (!string.IsNullOrEmpty(Description))
				writer.SetString("Description", Description);
			return true;
		}
		public virtual bool Read(GH_IReader reader)
		{
			Guid id = Guid.Empty;
			if (reader.TryGetGuid("InstanceGuid", ref id))
				NewInstanceGuid(id);
			string text = null;
			if (reader.TryGetString("Name", ref text))
				Name = text;
			if (reader.TryGetString("NickName", ref text))
				NickName = text;
			if (reader.TryGetString("Description", ref text))
				Description = text;
			return true;
		}

		public virtual void AppendAdditionalMenuItems(ToolStripDropDown menu) { }
		public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text) { return Menu_AppendItem(menu, text, null, true, false); }
		public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click) { return Menu_AppendItem(menu, text, click, true, false); }
		public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click, bool enabled) { return Menu_AppendItem(menu, text, click, enabled, false); }
		public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click, bool enabled, bool @checked)
		{
			ToolStripMenuItem item = new ToolStripMenuItem(text);
			if (click != null)
				item.Click += click;
			item.Enabled = enabled;
			item.Checked = @checked;
			if (menu != null)
				menu.Items.Add(item);
			return item;
		}
		public static ToolStripSeparator Menu_AppendSeparator(ToolStrip menu)
		{
			ToolStripSeparator separator = new ToolStripSeparator();
			if (menu != null)
				menu.Items.Add(separator);
			return separator;
		}
	}

	/// <summary>A runtime message kept by an active object.</summary>
	public interface IGH_ActiveObject : IGH_DocumentObject
	{
		bool Locked { get; set; }
		GH_SolutionPhase Phase { get; set; }
		GH_RuntimeMessageLevel RuntimeMessageLevel { get; }
		IList<string> RuntimeMessages(GH_RuntimeMessageLevel level);
		void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text);
		void ClearData();
		void CollectData();
		void ComputeData();
	}

	/// <summary>Document object that takes part in solutions: phase, locking, runtime messages.</summary>
	public abstract class GH_ActiveObject : GH_DocumentObject, IGH_ActiveObject
	{
		private readonly List<KeyValuePair<GH_RuntimeMessageLevel, string>> m_messages = new List<KeyValuePair<GH_RuntimeMessageLevel, string>>();

		protected GH_ActiveObject(IGH_InstanceDescription tag) : base(tag) { }
		protected GH_ActiveObject(string name, string nickname, string description, string category, string subCategory)
			: base(name, nickname, description, category, subCategory) { }

		public bool Locked { get; set; }
		public GH_SolutionPhase Phase { get; set; }

		public void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text)
		{
			foreach (KeyValuePair<GH_RuntimeMessageLevel, string> message in m_messages)
				if (message.Key == level && message.Value == text)
					return;
			m_messages.Add(new KeyValuePair<GH_RuntimeMessageLevel, string>(level, text));
		}
		public IList<string> RuntimeMessages(GH_RuntimeMessageLevel level)
		{
			List<string> list = new List<string>();
			foreach (KeyValuePair<GH_RuntimeMessageLevel, string> message in m_messages)
				if (message.Key == level)
					list.Add(message.Value);
			return list;
		}
		public GH_RuntimeMessageLevel RuntimeMessageLevel
		{
			get
			{
				GH_RuntimeMessageLevel level = GH_RuntimeMessageLevel.Blank;
				foreach (KeyValuePair<GH_RuntimeMessageLevel, string> message in m_messages)
					if (message.Key > level)
						level = message.Key;
				return level;
			}
		}
		public virtual void ClearData()
		{
			m_messages.Clear();
			Phase = GH_SolutionPhase.Blank;
		}
		public override void ExpireSolution(bool recompute)
		{
			ClearData();
			if (m_document != null)
				m_document.ExpireDownstream(this);
			base.ExpireSolution(recompute);
		}
		public abstract void CollectData();
		public abstract void ComputeData();
	}
}
