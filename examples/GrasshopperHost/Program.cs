// Does what Grasshopper does at start, over the Grasshopper stand-in: loads ZenviNiaGH.dll, runs its
// GH_AssemblyPriority.PriorityLoad, then builds one definition from the plug-in's own components
// (project, site, building, storey, a wall along a line, write IFC), solves it and prints each
// component's messages and outputs.
// Usage: GrasshopperHost.exe <path of the IFC file to write>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace ZenviNia.Examples
{
	static class GrasshopperHost
	{
		// The definition: each component by its class, and what feeds its inputs (by index):
		// From(n) wires output 0 of component n above into it, anything else is a value set on it.
		class Step
		{
			public string Class;
			public Dictionary<int, object> Inputs = new Dictionary<int, object>();
			public Step(string cls, params object[] inputs) { Class = cls; for (int i = 0; i + 1 < inputs.Length; i += 2) Inputs[(int)inputs[i]] = inputs[i + 1]; }
		}
		class From { public int Step; public From(int step) { Step = step; } }

		static int Main(string[] args)
		{
			if (args.Length != 1)
			{
				Console.WriteLine("Usage: GrasshopperHost.exe <output.ifc>");
				return 2;
			}
			string output = Path.GetFullPath(args[0]);
			string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZenviNiaGH.dll");
			Type[] types;
			try { types = Assembly.LoadFrom(path).GetTypes(); }
			catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }

			Type priorityType = types.FirstOrDefault(t => typeof(GH_AssemblyPriority).IsAssignableFrom(t) && !t.IsAbstract);
			if (priorityType == null)
				Console.WriteLine("no GH_AssemblyPriority class in ZenviNiaGH.dll");
			else
			{
				try
				{
					GH_AssemblyPriority priority = (GH_AssemblyPriority)Activator.CreateInstance(priorityType);
					Console.WriteLine(priorityType.Name + ".PriorityLoad: " + priority.PriorityLoad());
				}
				catch (Exception ex) { Console.WriteLine(priorityType.Name + ".PriorityLoad threw " + (ex.InnerException ?? ex).GetType().Name + ": " + (ex.InnerException ?? ex).Message); }
			}

			Step[] steps =
			{
				new Step("ggCreateIFCProject"),
				new Step("ggCreateIFCSite", 0, new From(0)),
				new Step("ggCreateIFCBuilding", 0, new From(1), 2, "Building"),
				new Step("ggCreateIFCBuildingStorey", 0, new From(2), 1, "Level 0"),
				new Step("ggCreateIFCMaterial", 0, "Concrete"),
				new Step("ggCreateIFCMaterialLayer", 0, new From(4), 1, 200.0),
				new Step("ggCreateIFCWallType", 1, new From(5), 2, "Wall 200", 3, "Concrete wall, 200 mm"),
				new Step("ggCreateIFCWallStandardCase", 0, new From(3), 1, new From(6), 2, 3000.0, 3, false, 4, new LineCurve(new Point3d(0, 0, 0), new Point3d(5000, 0, 0)), 5, 200.0),
				new Step("ggDuplicateBake", 0, new From(0), 1, output, 2, true),
			};
			GH_Document doc = new GH_Document();
			GH_Component[] components = new GH_Component[steps.Length];
			for (int i = 0; i < steps.Length; i++)
			{
				Type t = types.FirstOrDefault(x => x.Name == steps[i].Class && typeof(GH_Component).IsAssignableFrom(x) && !x.IsAbstract);
				if (t == null)
				{
					Console.WriteLine("component " + steps[i].Class + " not found");
					continue;
				}
				try { components[i] = (GH_Component)Activator.CreateInstance(t); }
				catch (Exception ex)
				{
					Console.WriteLine("component " + steps[i].Class + " could not be created: " + (ex.InnerException ?? ex).Message);
					continue;
				}
				foreach (KeyValuePair<int, object> input in steps[i].Inputs)
				{
					IGH_Param param = components[i].Params.Input[input.Key];
					From from = input.Value as From;
					// A value is set as the input's own (persistent) data, as a user sets it on the canvas.
					if (from == null)
						param.GetType().GetMethod("SetPersistentData").Invoke(param, new object[] { new[] { input.Value } });
					else if (components[from.Step] != null)
						param.AddSource(components[from.Step].Params.Output[0]);
				}
				doc.AddObject(components[i], false);
			}
			doc.NewSolution(false);

			for (int i = 0; i < steps.Length; i++)
			{
				GH_Component c = components[i];
				if (c == null)
					continue;
				Console.WriteLine(steps[i].Class + " (" + c.Name + " / " + c.NickName + ")");
				foreach (GH_RuntimeMessageLevel level in new[] { GH_RuntimeMessageLevel.Error, GH_RuntimeMessageLevel.Warning, GH_RuntimeMessageLevel.Remark })
					foreach (string message in c.RuntimeMessages(level))
						Console.WriteLine("  " + level + ": " + message);
				foreach (IGH_Param param in c.Params.Output)
					foreach (object item in param.VolatileData.AllData(false))
						Console.WriteLine("  " + param.NickName + " = " + item);
			}
			Console.WriteLine(File.Exists(output) ? "written: " + output + " (" + new FileInfo(output).Length + " bytes)" : "not written: " + output);
			return File.Exists(output) ? 0 : 1;
		}
	}
}
