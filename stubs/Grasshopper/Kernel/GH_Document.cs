// Stand-in of the Grasshopper host: the document, which holds objects and solves them in dependency order.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Grasshopper.Kernel
{
	/// <summary>
	/// Runs a solution with NewSolution, which calls ComputeData on each active object in list
	/// order. Parameters solve their sources on demand through SolveObject while they collect. A
	/// solution requested during a run sets a flag, and the loop reruns, at most 16 times within
	/// one call. ExpireDownstream clears the recipients of an object's outputs recursively,
	/// skipping those already blank. Servers only store documents and category names, with no undo
	/// records and no canvas.
	/// </summary>
	public class GH_SolutionEventArgs : EventArgs
	{
		internal GH_SolutionEventArgs(GH_Document document) { Document = document; }
		public GH_Document Document { get; }
	}

	public class GH_Document
	{
		public delegate void SolutionStartEventHandler(object sender, GH_SolutionEventArgs e);
		public delegate void SolutionEndEventHandler(object sender, GH_SolutionEventArgs e);
		public event SolutionStartEventHandler SolutionStart;
		public event SolutionEndEventHandler SolutionEnd;

		private static ulong s_nextId = 1;
		private const int MaxScheduledSolutions = 16;
		private readonly List<IGH_DocumentObject> m_objects = new List<IGH_DocumentObject>();
		private readonly ulong m_runtimeId = s_nextId++;
		private readonly Guid m_documentId = Guid.NewGuid();
		private readonly Undo.GH_UndoUtil m_undo = new Undo.GH_UndoUtil();
		private bool m_solving;
		private bool m_scheduled;

		public GH_Document() { }

		public ulong RuntimeID { get { return m_runtimeId; } }
		public Guid DocumentID { get { return m_documentId; } }
		public string FilePath { get; set; }
		/// <summary>A disabled document runs no solutions.</summary>
		public bool Enabled { get; set; } = true;
		/// <summary>The document is not saved by this host, so nothing is marked.</summary>
		public void Modified() { }
		public Undo.GH_UndoUtil UndoUtil { get { return m_undo; } }
		public IList<IGH_DocumentObject> Objects { get { return m_objects.AsReadOnly(); } }
		public int ObjectCount { get { return m_objects.Count; } }

		public bool AddObject(IGH_DocumentObject obj, bool update) { return AddObject(obj, update, m_objects.Count); }
		public bool AddObject(IGH_DocumentObject obj, bool update, int index)
		{
			if (obj == null || m_objects.Contains(obj))
				return false;
			m_objects.Insert(Math.Max(0, Math.Min(index, m_objects.Count)), obj);
			if (obj is GH_DocumentObject docObject)
				docObject.m_document = this;
			obj.AddedToDocument(this);
			return true;
		}
		public bool RemoveObject(IGH_DocumentObject obj, bool update)
		{
			if (!m_objects.Remove(obj))
				return false;
			if (obj is GH_DocumentObject docObject)
				docObject.m_document = null;
			return true;
		}

		/// <summary>Expires every object, then solves.</summary>
		public void ExpireSolution()
		{
			foreach (IGH_ActiveObject obj in m_objects.OfType<IGH_ActiveObject>())
				obj.ClearData();
		}
		/// <summary>Asks for another solution once the one running (if any) has ended.</summary>
		public void ScheduleSolution(int delay)
		{
			// The delay argument is ignored: with no solution running, the new one starts at once,
			// whereas Grasshopper waits that many milliseconds before solving.
			m_scheduled = true;
			if (!m_solving)
				NewSolution(false);
		}

		/// <summary>Solves every object not yet solved; upstream objects solve first.</summary>
		public void NewSolution(bool expireAllObjects)
		{
			if (m_solving)
			{
				m_scheduled = true;
				return;
			}
			if (expireAllObjects)
				ExpireSolution();
			if (!Enabled)
				return;
			m_solving = true;
			try
			{
				for (int run = 0; run < MaxScheduledSolutions; run++)
				{
					m_scheduled = false;
					SolutionStart?.Invoke(this, new GH_SolutionEventArgs(this));
					foreach (IGH_ActiveObject obj in m_objects.OfType<IGH_ActiveObject>().ToList())
						obj.ComputeData();
					SolutionEnd?.Invoke(this, new GH_SolutionEventArgs(this));
					if (!m_scheduled)
						break;
				}
			}
			finally
			{
				m_solving = false;
			}
		}

		/// <summary>Solves the object that owns a parameter (the component, or the parameter itself).</summary>
		internal static void SolveObject(IGH_Param param)
		{
			IGH_Component owner = param is IGH_OwnedParam owned ? owned.Owner : null;
			if (owner != null)
				owner.ComputeData();
			else
				param.ComputeData();
		}

		/// <summary>Expires everything fed by an object's outputs.</summary>
		internal void ExpireDownstream(IGH_ActiveObject obj)
		{
			IEnumerable<IGH_Param> outputs = obj is IGH_Component component ? component.Params.Output : obj is IGH_Param param ? new[] { param } : Enumerable.Empty<IGH_Param>();
			foreach (IGH_Param output in outputs)
			{
				foreach (IGH_Param recipient in output.Recipients.ToList())
				{
					IGH_ActiveObject target = recipient is IGH_OwnedParam owned && owned.Owner != null ? (IGH_ActiveObject)owned.Owner : recipient;
					if (target.Phase != GH_SolutionPhase.Blank)
					{
						target.ClearData();
						ExpireDownstream(target);
					}
				}
			}
		}
	}

	public class GH_DocumentServer
	{
		public delegate void DocumentAddedEventHandler(GH_DocumentServer sender, GH_Document doc);
		public delegate void DocumentRemovedEventHandler(GH_DocumentServer sender, GH_Document doc);
		public event DocumentAddedEventHandler DocumentAdded;
		public event DocumentRemovedEventHandler DocumentRemoved;

		private readonly List<GH_Document> m_documents = new List<GH_Document>();

		public void AddDocument(GH_Document document)
		{
			if (document == null || m_documents.Contains(document))
				return;
			m_documents.Add(document);
			DocumentAdded?.Invoke(this, document);
		}
		public void RemoveDocument(GH_Document document)
		{
			if (m_documents.Remove(document))
				DocumentRemoved?.Invoke(this, document);
		}
	}

	public class GH_ComponentServer
	{
		private readonly Dictionary<string, string> m_shortNames = new Dictionary<string, string>();
		private readonly Dictionary<string, char> m_symbols = new Dictionary<string, char>();
		public void AddCategoryShortName(string category, string shortName) { m_shortNames[category] = shortName; }
		public void AddCategorySymbolName(string category, char symbol) { m_symbols[category] = symbol; }
	}
}

namespace Grasshopper.Kernel.Undo
{
	/// <summary>Undo records are not kept by this host.</summary>
	public class GH_UndoUtil
	{
		public void RecordAddObjectEvent(string name, IEnumerable<IGH_DocumentObject> objects) { }
	}
}

namespace Grasshopper
{
	public static class Instances
	{
		private static readonly Kernel.GH_ComponentServer s_componentServer = new Kernel.GH_ComponentServer();
		private static readonly Kernel.GH_DocumentServer s_documentServer = new Kernel.GH_DocumentServer();
		public static Kernel.GH_ComponentServer ComponentServer { get { return s_componentServer; } }
		public static Kernel.GH_DocumentServer DocumentServer { get { return s_documentServer; } }
		/// <summary>No canvas is shown by this host, so this stays null.</summary>
		public static GUI.Canvas.GH_Canvas ActiveCanvas { get { return null; } }
	}

	public static class CentralSettings
	{
		/// <summary>
		/// These are fixed here, whereas Grasshopper reads them from the user's settings.
		/// </summary>
		public static double PreviewPlaneRadius { get { return 5.0; } }
		public static bool PreviewMeshEdges { get { return false; } }
	}
}
