// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
// Dialogs answer from the same queue of words as the command prompts (an empty queue cancels);
// panels are registered in a list and created when opened; property pages are collected.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.DocObjects;
using Rhino.PlugIns;

namespace Rhino.UI
{
	public enum ShowMessageButton { OK = 0, OKCancel = 1, AbortRetryIgnore = 2, YesNoCancel = 3, YesNo = 4, RetryCancel = 5 }
	public enum ShowMessageIcon { None = 0, Error = 16, Hand = 16, Stop = 16, Question = 32, Exclamation = 48, Warning = 48, Information = 64, Asterisk = 64 }
	public enum ShowMessageResult { None = 0, OK = 1, Cancel = 2, Abort = 3, Retry = 4, Ignore = 5, Yes = 6, No = 7 }
	public enum ShowPanelReason { Show = 0, ShowOnDeactivate = 1, Hide = 2, HideOnDeactivate = 3 }

	public static class Dialogs
	{
		// The message goes to the command line; a message that asks a question takes its answer
		// (Yes, No, OK, Cancel...) from the queue.
		public static ShowMessageResult ShowMessage(string message, string title, ShowMessageButton buttons, ShowMessageIcon icon)
		{
			RhinoApp.WriteLine(title + ": " + message);
			if (buttons == ShowMessageButton.OK) return ShowMessageResult.OK;
			string w;
			ShowMessageResult r;
			if (Input.ScriptQueue.TryNext(out w) && Enum.TryParse(w.TrimStart('_', '-'), true, out r)) return r;
			return ShowMessageResult.Cancel;
		}
	}

	public class OpenFileDialog
	{
		public string Filter { get; set; } = "";
		public string Title { get; set; } = "";
		public string FileName { get; set; } = "";
		public bool MultiSelect { get; set; }
		public string[] FileNames { get; private set; } = new string[0];
		// The file name comes from the queue; with MultiSelect, names are taken until Enter or the
		// end of the words.
		public bool ShowOpenDialog()
		{
			List<string> names = new List<string>();
			string w;
			while ((names.Count == 0 || MultiSelect) && Input.ScriptQueue.TryNext(out w) && !Input.ScriptQueue.IsEnter(w)) names.Add(w);
			if (names.Count == 0) return false;
			FileName = names[0];
			FileNames = names.ToArray();
			return true;
		}
	}

	public class SaveFileDialog
	{
		public string Filter { get; set; } = "";
		public string Title { get; set; } = "";
		public string FileName { get; set; } = "";
		public bool ShowSaveDialog()
		{
			string w;
			if (!Input.ScriptQueue.TryNext(out w) || Input.ScriptQueue.IsEnter(w)) return false;
			FileName = w;
			return true;
		}
	}

	public interface IPanel
	{
		void PanelShown(uint documentSerialNumber, ShowPanelReason reason);
		void PanelHidden(uint documentSerialNumber, ShowPanelReason reason);
		void PanelClosing(uint documentSerialNumber, bool onCloseDocument);
	}

	public static class Panels
	{
		class Registered { public PlugIn PlugIn; public Type Type; public string Caption; public Icon Icon; public object Instance; }
		static readonly List<Registered> s_panels = new List<Registered>();
		public static void RegisterPanel(PlugIn plugin, Type panelType, string caption, Icon icon)
		{
			if (s_panels.Any(p => p.Type == panelType)) return;
			s_panels.Add(new Registered { PlugIn = plugin, Type = panelType, Caption = caption, Icon = icon });
		}
		// Creates the panel (with the document serial number when its constructor takes one) and
		// tells it that it is shown.
		public static void OpenPanel(Guid panelId)
		{
			Registered r = s_panels.FirstOrDefault(p => p.Type.GUID == panelId);
			if (r == null) return;
			uint sn = RhinoDoc.ActiveDoc.RuntimeSerialNumber;
			if (r.Instance == null)
				r.Instance = r.Type.GetConstructor(new[] { typeof(uint) }) != null ? Activator.CreateInstance(r.Type, sn) : Activator.CreateInstance(r.Type);
			(r.Instance as IPanel)?.PanelShown(sn, ShowPanelReason.Show);
		}
		public static T GetPanel<T>(RhinoDoc rhinoDoc) where T : class { return s_panels.FirstOrDefault(p => p.Type == typeof(T))?.Instance as T; }
	}

	public static class StatusBar
	{
		static int s_lower, s_upper, s_position;
		public static int ShowProgressMeter(int lowerLimit, int upperLimit, string label, bool embedLabel, bool showPercentComplete)
		{
			s_lower = lowerLimit; s_upper = upperLimit; s_position = lowerLimit;
			return 1;
		}
		public static int ShowProgressMeter(uint docSerialNumber, int lowerLimit, int upperLimit, string label, bool embedLabel, bool showPercentComplete) { return ShowProgressMeter(lowerLimit, upperLimit, label, embedLabel, showPercentComplete); }
		public static int UpdateProgressMeter(int position, bool absolute)
		{
			s_position = absolute ? position : s_position + position;
			return s_position;
		}
		public static void HideProgressMeter() { }
	}

	public static class RhinoEtoApp
	{
		// There is no Rhino main window here.
		public static Eto.Forms.Window MainWindow => null;
	}

	public class ObjectPropertiesPageEventArgs : EventArgs
	{
		internal ObjectPropertiesPageEventArgs(RhinoDoc doc, RhinoObject[] objects) { Document = doc; Objects = objects; }
		public RhinoDoc Document { get; }
		public RhinoObject[] Objects { get; }
		public int ObjectCount => Objects.Length;
		public T[] GetObjects<T>() where T : RhinoObject { return Objects.OfType<T>().ToArray(); }
	}

	public abstract class ObjectPropertiesPage
	{
		public abstract string EnglishPageTitle { get; }
		public virtual Icon Icon => null;
		public abstract object PageControl { get; }
		public virtual bool ShouldDisplay(ObjectPropertiesPageEventArgs e) { return true; }
		public virtual void UpdatePage(ObjectPropertiesPageEventArgs e) { }
		// Gives the page the selected objects of the document, as Rhino's properties panel does when the selection changes.
		internal static void Show(ObjectPropertiesPage page, RhinoDoc doc)
		{
			ObjectPropertiesPageEventArgs e = new ObjectPropertiesPageEventArgs(doc, doc.Objects.GetSelectedObjects(false, false).ToArray());
			if (page.ShouldDisplay(e)) page.UpdatePage(e);
		}
	}

	public class ObjectPropertiesPageCollection
	{
		readonly List<ObjectPropertiesPage> m_pages = new List<ObjectPropertiesPage>();
		// The pages of all loaded plug-ins; the properties panel shows them for the selection.
		internal static readonly ObjectPropertiesPageCollection Loaded = new ObjectPropertiesPageCollection();
		internal ObjectPropertiesPageCollection() { }
		public void Add(ObjectPropertiesPage page) { if (page != null) m_pages.Add(page); }
		internal static void ShowSelection(RhinoDoc doc) { foreach (ObjectPropertiesPage p in Loaded.m_pages) ObjectPropertiesPage.Show(p, doc); }
	}
}
