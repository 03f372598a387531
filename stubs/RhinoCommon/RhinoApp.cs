// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
// The command line is standard output; RunScript runs a command by its English name and feeds the
// words after it to the command's prompts, as Rhino's scripted command line does ("-" before the
// name runs the command's scripted form, else its interactive form, whose dialogs take the words).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Rhino.Commands;
using Rhino.PlugIns;

namespace Rhino
{
	public static class RhinoApp
	{
		public static void Write(string message) { Console.Out.Write(message); }
		public static void WriteLine(string message) { Console.Out.WriteLine(message); }
		public static Version Version => new Version(7, 0);
		public static int ExeVersion => 7;
		public static int ExeServiceRelease => 0;
		public static DateTime BuildDate => new DateTime(2021, 1, 1);
		public static void Wait() { }
		public static void SetFocusToMainWindow() { }
		public static object GetPlugInObject(Guid pluginId) { return PlugIn.Find(pluginId)?.GetPlugInObject(); }
		public static object GetPlugInObject(string plugin)
		{
			Guid id;
			PlugIn p = Guid.TryParse(plugin, out id) ? PlugIn.Find(id) : PlugIn.Find(plugin);
			return p?.GetPlugInObject();
		}
		// Typed answers for the prompts to come (how a host or a test answers prompts met
		// outside a script); each word ends with a return.
		public static void SendKeystrokes(string characters, bool appendReturn) { Input.ScriptQueue.Push(Input.ScriptQueue.Split(characters)); }
		// "-_Name word word ..." runs Name; the words answer its prompts in order. Words a command
		// leaves unread start the next command, as on Rhino's command line. A script run from a
		// running command runs at once with its own words; the command's unread words wait.
		public static bool RunScript(string script, bool echo)
		{
			Queue<string> outer = Input.ScriptQueue.Begin(Input.ScriptQueue.Split(script));
			try { return RunQueued(echo); }
			finally { Input.ScriptQueue.End(outer); }
		}
		static bool RunQueued(bool echo)
		{
			bool ran = false;
			string word;
			while (Input.ScriptQueue.TryNext(out word))
			{
				string name = word.TrimStart('-', '_', '!', ' ');
				Command cmd = Command.Find(name);
				if (cmd == null)
				{
					WriteLine("Unknown command: " + name);
					continue;
				}
				if (echo) WriteLine(name);
				cmd.Run(RhinoDoc.ActiveDoc, word.TrimStart('_').StartsWith("-") ? RunMode.Scripted : RunMode.Interactive);
				ran = true;
			}
			return ran;
		}
	}

	public class DocumentEventArgs : EventArgs
	{
		internal DocumentEventArgs(RhinoDoc doc) { Document = doc; }
		public RhinoDoc Document { get; }
	}
	public class DocumentOpenEventArgs : DocumentEventArgs
	{
		internal DocumentOpenEventArgs(RhinoDoc doc) : base(doc) { }
	}
}
