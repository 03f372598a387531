// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
// Commands are created when their plug-in loads and run by English name through RhinoApp.RunScript;
// only the commands of plug-ins whose OnLoad succeeded are offered, as in Rhino.
using System;
using System.Linq;

namespace Rhino.Commands
{
	public enum Result { Success = 0, Cancel = 1, Nothing = 2, Failure = 3, UnknownCommand = 4, CancelModelessDialog = 5, ExitRhino = 0x0FFFFFFF }
	public enum RunMode { Interactive = 0, Scripted = 1 }
	[Flags]
	public enum Style { None = 0, Hidden = 1, ScriptRunner = 2, Transparent = 4, DoNotRepeat = 8, NotUndoable = 16 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CommandStyleAttribute : Attribute
	{
		public CommandStyleAttribute(Style styles) { Styles = styles; }
		public Style Styles { get; }
	}

	public abstract class Command
	{
		PersistentSettings m_settings;
		public virtual Guid Id => GetType().GUID;
		public abstract string EnglishName { get; }
		public PlugIns.PlugIn PlugIn { get; internal set; }
		public PersistentSettings Settings => m_settings ?? (m_settings = PlugIn != null ? PlugIn.Settings.AddChild(EnglishName) : new PersistentSettings());
		protected abstract Result RunCommand(RhinoDoc doc, RunMode mode);
		internal Result Run(RhinoDoc doc, RunMode mode) { return RunCommand(doc, mode); }
		internal static Command Find(string englishName)
		{
			return PlugIns.PlugIn.Loaded.SelectMany(p => p.m_commands).LastOrDefault(c => string.Equals(c.EnglishName, englishName, StringComparison.OrdinalIgnoreCase));
		}
	}
}
