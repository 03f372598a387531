// Does what Rhino does at start and at its command line, over the Rhino stand-in:
// loads ZenviNia.dll as a plug-in, opens its document, runs one command with the given answers, lists the document.
// Usage: RhinoHost.exe <CommandEnglishName> [answer ...]
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Rhino;
using Rhino.DocObjects;
using Rhino.PlugIns;

namespace ZenviNia.Examples
{
	static class RhinoHost
	{
		static int Main(string[] args)
		{
			string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZenviNia.dll");
			Type[] types;
			try { types = Assembly.LoadFrom(path).GetTypes(); }
			catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
			if (!types.Any(t => typeof(PlugIn).IsAssignableFrom(t) && !t.IsAbstract && t.IsPublic))
				Console.WriteLine("no PlugIn class in ZenviNia.dll");
			Guid id;
			LoadPlugInResult load = PlugIn.LoadPlugIn(path, out id);
			Console.WriteLine("LoadPlugIn: " + load + " (" + id + ")");
			RhinoDoc doc = RhinoDoc.Create(null);
			if (args.Length == 0)
				return load == LoadPlugInResult.Success ? 0 : 1;

			string script = "-_" + args[0] + string.Concat(args.Skip(1).Select(a => " \"" + a + "\""));
			Console.WriteLine("RunScript: " + script);
			bool ran = RhinoApp.RunScript(script, true);
			Console.WriteLine("RunScript returned " + ran);
			Console.WriteLine("Objects: " + doc.Objects.Count);
			foreach (RhinoObject obj in doc.Objects)
				Console.WriteLine("  " + doc.Layers[obj.Attributes.LayerIndex]?.Name + " | " + obj.Name + " | " + obj.ObjectType);
			return ran ? 0 : 1;
		}
	}
}
