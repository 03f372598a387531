// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
// A plug-in is loaded as Rhino does it: its class and commands are created, then OnLoad is called;
// its commands are offered only when OnLoad succeeds.
// There is no licence here: GetLicense always answers false.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Rhino.Commands;
using Rhino.FileIO;

namespace Rhino.PlugIns
{
	public enum LoadReturnCode { Success = 1, ErrorShowDialog = 0, ErrorNoDialog = -1 }
	public enum PlugInLoadTime { Disabled = 0, AtStartup = 1, WhenNeeded = 2, WhenNeededIgnoreDockingBars = 6, WhenNeededOrOptionsDialog = 10, WhenNeededOrTabbedDockBar = 18 }
	public enum LoadPlugInResult { Success = 0, SuccessAlreadyLoaded = 1, ErrorUnknown = 2 }
	public enum ValidateResult { Success = 1, ErrorShowMessage = 0, ErrorHideMessage = -1, SuccessManualEntry = 2 }
	[Flags]
	public enum LicenseCapabilities { NoCapabilities = 0, CanBePurchased = 1, CanBeSpecified = 2, CanBeEvaluated = 4, EvaluationIsExpired = 8, SupportsRhinoAccounts = 16, SupportsStandalone = 32, SupportsZooPerUser = 64, SupportsZooPerCore = 128, SupportsLicenseDiscovery = 256 }

	public class LicenseData
	{
	}
	public class LicenseLeaseChangedEventArgs : EventArgs { }
	public delegate ValidateResult ValidateProductKeyDelegate(string productKey, out LicenseData licenseData);
	public delegate void OnLeaseChangedDelegate(LicenseLeaseChangedEventArgs args, out System.Drawing.Icon icon);

	public class PlugInInfo
	{
		internal PlugInInfo(PlugIn plugIn) { m_plugIn = plugIn; }
		readonly PlugIn m_plugIn;
		public bool IsLoaded => m_plugIn != null;
		public string FileName => m_plugIn?.Assembly.Location;
		public Guid Id => m_plugIn?.Id ?? Guid.Empty;
	}

	public abstract class PlugIn
	{
		static readonly List<PlugIn> s_plugIns = new List<PlugIn>();
		PersistentSettings m_settings;
		protected PlugIn() { }
		public Assembly Assembly => GetType().Assembly;
		public Guid Id
		{
			get
			{
				System.Runtime.InteropServices.GuidAttribute g = Assembly.GetCustomAttribute<System.Runtime.InteropServices.GuidAttribute>();
				return g != null ? new Guid(g.Value) : GetType().GUID;
			}
		}
		public string Name => Assembly.GetName().Name;
		public string Version => Assembly.GetName().Version.ToString();
		public virtual PlugInLoadTime LoadTime => PlugInLoadTime.WhenNeeded;
		public PersistentSettings Settings => m_settings ?? (m_settings = PersistentSettings.FromPlugInId(Id));
		internal readonly List<Command> m_commands = new List<Command>();
		protected virtual LoadReturnCode OnLoad(ref string errorMessage) { return LoadReturnCode.Success; }
		protected virtual void OnShutdown() { }
		public virtual object GetPlugInObject() { return null; }
		protected virtual void ObjectPropertiesPages(UI.ObjectPropertiesPageCollection collection) { }
		// No licence can be had here: the request is refused.
		protected bool GetLicense(LicenseCapabilities licenseCapabilities, string textMask, ValidateProductKeyDelegate validateProductKeyDelegate, OnLeaseChangedDelegate leaseChangedDelegate) { return false; }
		protected bool GetLicense(ValidateProductKeyDelegate validateProductKeyDelegate) { return false; }

		internal static IEnumerable<PlugIn> Loaded => s_plugIns;
		internal static PlugIn Find(Guid id) { return s_plugIns.FirstOrDefault(p => p.Id == id); }
		internal static PlugIn Find(string name) { return s_plugIns.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)); }

		/// <summary>
		/// Only plug-ins loaded through LoadPlugIn are known here, so any other id gives null,
		/// whereas Rhino also describes plug-ins that are installed but not loaded.
		/// </summary>
		public static PlugInInfo GetPlugInInfo(Guid pluginId) { PlugIn p = Find(pluginId); return p == null ? null : new PlugInInfo(p); }
		// Loads a plug-in assembly as Rhino does: creates its PlugIn class and its commands, then
		// calls OnLoad and gives it its object properties pages.
		public static LoadPlugInResult LoadPlugIn(string path, out Guid plugInId)
		{
			plugInId = Guid.Empty;
			Assembly a;
			try { a = Assembly.LoadFrom(path); }
			catch (Exception) { return LoadPlugInResult.ErrorUnknown; }
			Type t = a.GetExportedTypes().FirstOrDefault(x => typeof(PlugIn).IsAssignableFrom(x) && !x.IsAbstract);
			if (t == null) return LoadPlugInResult.ErrorUnknown;
			PlugIn existing = s_plugIns.FirstOrDefault(p => p.GetType() == t);
			if (existing != null) { plugInId = existing.Id; return LoadPlugInResult.SuccessAlreadyLoaded; }
			PlugIn plugIn = (PlugIn)Activator.CreateInstance(t);
			plugInId = plugIn.Id;
			return plugIn.Load() == LoadReturnCode.Success ? LoadPlugInResult.Success : LoadPlugInResult.ErrorUnknown;
		}
		LoadReturnCode Load()
		{
			foreach (Type c in Assembly.GetTypes().Where(x => typeof(Command).IsAssignableFrom(x) && !x.IsAbstract && x.GetConstructor(Type.EmptyTypes) != null))
			{
				Command cmd = (Command)Activator.CreateInstance(c);
				cmd.PlugIn = this;
				m_commands.Add(cmd);
			}
			string message = "";
			LoadReturnCode rc = OnLoad(ref message);
			if (rc != LoadReturnCode.Success)
			{
				// Every failure code writes the message to the command line in this stub, whereas
				// Rhino shows it in a dialog for ErrorShowDialog and shows nothing for
				// ErrorNoDialog.
				if (!string.IsNullOrEmpty(message)) RhinoApp.WriteLine(message);
				return rc;
			}
			s_plugIns.Add(this);
			ObjectPropertiesPages(UI.ObjectPropertiesPageCollection.Loaded);
			return rc;
		}
	}

	public abstract class FileImportPlugIn : PlugIn
	{
		protected abstract FileTypeList AddFileTypes(FileReadOptions options);
		protected abstract bool ReadFile(string filename, int index, RhinoDoc doc, FileReadOptions options);
		protected virtual bool ShouldCallWriteDocument(FileWriteOptions options) { return false; }
	}

	public class FileTypeList
	{
		readonly List<Tuple<string, string[]>> m_types = new List<Tuple<string, string[]>>();
		public FileTypeList() { }
		public int AddFileType(string description, string extension) { return AddFileType(description, new string[] { extension }); }
		public int AddFileType(string description, IEnumerable<string> extensions)
		{
			m_types.Add(Tuple.Create(description, extensions.ToArray()));
			return m_types.Count - 1;
		}
	}
}
