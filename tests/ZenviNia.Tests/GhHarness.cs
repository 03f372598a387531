using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using ZenviNia.GH;

namespace ZenviNia.Tests
{
	/// <summary>The Grasshopper plug-in as Grasshopper loads it, and components solved as the host solves them.</summary>
	static class GhHarness
	{
		static belvaFenPriority s_priority;
		/// <summary>The plug-in loaded once; the licence check answers as the test asks.</summary>
		internal static void Load(bool licensed)
		{
			if (s_priority == null)
			{
				s_priority = new belvaFenPriority();
				s_priority.PriorityLoad();
			}
			belvaFenPriority.Instance.SetStatusForTest(licensed ? VALIDATE.VALID : VALIDATE.NOTLICENSED);
		}
		/// <summary>Solves the component in a document of its own (saved in the tests' folder), each input given as the host sets data (null leaves it).</summary>
		internal static T Solve<T>(T component, params object[] inputs) where T : GH_Component
		{
			GH_Document doc = new GH_Document { FilePath = System.IO.Path.Combine(TestModel.Folder, "definition.gh") };
			doc.AddObject(component, false);
			for (int i = 0; i < inputs.Length; i++)
				if (inputs[i] is object[] list)
					component.Params.Input[i].AddVolatileDataList(new GH_Path(0), list);
				else if (inputs[i] != null)
					component.Params.Input[i].AddVolatileData(new GH_Path(0), 0, inputs[i]);
			doc.NewSolution(false);
			return component;
		}
		/// <summary>The first item of the output, unwrapped from its goo where it has a Value.</summary>
		internal static object Out(GH_Component component, int output)
		{
			object item = component.Params.Output[output].VolatileData.AllData(true).Cast<object>().FirstOrDefault();
			return item?.GetType().GetProperty("Value")?.GetValue(item) ?? item;
		}
		internal static string[] Errors(GH_Component component) { return component.RuntimeMessages(GH_RuntimeMessageLevel.Error).ToArray(); }
	}
}
