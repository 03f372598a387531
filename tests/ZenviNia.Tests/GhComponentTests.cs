using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using Xunit;
using ZenviNia.GH;
using ZenviNia.Ifc;

namespace ZenviNia.Tests
{
	/// <summary>Every component of the Grasshopper plug-in solved behind the licence checks, as Grasshopper solves a definition:
	/// a component's IFC inputs are the results of the components solved before it.</summary>
	public partial class GhComponentTests : IDisposable
	{
		/// <summary>Inputs a component takes where the made ones don't fit it (index-aligned; null leaves the input to be made; a Type is an earlier result of that class or goo; a ResultOf the first result of the component named; a Func is made when solving; an object[] is a list of these), or why it can't give its result here.</summary>
		internal sealed class Case
		{
			internal string Component, CannotHere;
			internal object[] Inputs = new object[0];
			internal ReleaseVersion Release = ReleaseVersion.IFC4A1;
			internal bool OwnDatabase;
			/// <summary>What the solved component must show: each value lands where its label names it.</summary>
			internal Func<GH_Component, bool> Check;
			internal Case Then(Func<GH_Component, bool> check) { Check = check; return this; }
		}
		internal static Case Inputs(string component, params object[] inputs) { return new Case { Component = component, Inputs = inputs }; }
		internal static Case Inputs(ReleaseVersion release, string component, params object[] inputs) { return new Case { Component = component, Inputs = inputs, Release = release }; }
		/// <summary>Solved in a database of its own (as a definition's one project is), its results kept from the others.</summary>
		internal static Case InOwnDatabase(string component, params object[] inputs) { return new Case { Component = component, Inputs = inputs, OwnDatabase = true }; }
		internal static Case Cannot(string component, string reason) { return new Case { Component = component, CannotHere = reason }; }
		/// <summary>An input given the first result of the component named (as a wire from it).</summary>
		internal sealed class ResultOf { internal string Component; internal ResultOf(string component) { Component = component; } }

		/// <summary>Files that components write under a made name land in the tests' own folder.</summary>
		readonly string m_directory = Environment.CurrentDirectory;
		public GhComponentTests()
		{
			Environment.CurrentDirectory = TestModel.Folder;
			GhHarness.Load(true);
			FileValidator.Validator.SetStatusForTest(FileValidator.VALIDATE.VALID);
		}
		public void Dispose()
		{
			Environment.CurrentDirectory = m_directory;
			FileValidator.Validator.SetStatusForTest(FileValidator.VALIDATE.NOTLICENSED);
			belvaFenPriority.Instance.Database.mRelease = ReleaseVersion.IFC2x3;
			ZenviNia.Structure.StructureModel.mCatalogue = new ZenviNia.SectionCatalogue.StructCatalogueCollection();
		}

		static PolylineCurve Rectangle() { return new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(4, 2, 0), new Point3d(0, 2, 0), new Point3d(0, 0, 0) }); }
		static Box UnitBox() { return new Box(Plane.WorldXY, new Interval(0, 1), new Interval(0, 1), new Interval(0, 1)); }
		static Mesh Tetrahedron()
		{
			Mesh mesh = new Mesh();
			mesh.Vertices.Add(0, 0, 0); mesh.Vertices.Add(1, 0, 0); mesh.Vertices.Add(0, 1, 0); mesh.Vertices.Add(0, 0, 1);
			mesh.Faces.AddFace(0, 2, 1); mesh.Faces.AddFace(0, 1, 3); mesh.Faces.AddFace(0, 3, 2); mesh.Faces.AddFace(1, 2, 3);
			return mesh;
		}
		/// <summary>A plain value of the parameter's kind; null for the plug-in's own objects.</summary>
		static object Made(IGH_Param param)
		{
			switch (param)
			{
				case Param_Number _: return 1.5;
				case Param_Integer _: return 1;
				case Param_String _: return "A";
				case Param_Boolean _: return true;
				case Param_Point _: return new Point3d(1, 2, 0);
				case Param_Vector _: return Vector3d.ZAxis;
				case Param_Plane _: return Plane.WorldXY;
				case Param_Line _: return new Line(Point3d.Origin, new Point3d(5, 0, 0));
				case Param_Curve _: return Rectangle();
				case Param_Brep _: return Brep.CreateFromBox(UnitBox());
				case Param_Mesh _: return Tetrahedron();
				case Param_Box _: return UnitBox();
				case Param_Interval _: return new Interval(0, 1);
				case Param_Colour _: return System.Drawing.Color.Red;
				case Param_Time _: return new DateTime(2024, 1, 2);
				case Param_Guid _: return Guid.NewGuid();
				default: return null;
			}
		}

		/// <summary>The results of the components solved so far, one of each kind of goo and value.</summary>
		readonly List<object> m_results = new List<object>();
		readonly Dictionary<string, object> m_resultOf = new Dictionary<string, object>();
		static object Value(object goo) { return goo?.GetType().GetProperty("Value")?.GetValue(goo); }
		static IEnumerable<Type> Lineage(Type type) { for (; type != null && type != typeof(object); type = type.BaseType) yield return type; }
		static string Letters(string name) { return new string((name ?? "").Where(char.IsLetter).ToArray()).ToLowerInvariant(); }
		/// <summary>The result whose value's class (or a base) the parameter's name names best.</summary>
		object ByName(IGH_Param param)
		{
			string name = Letters(param.Name);
			object best = null;
			int score = 0;
			foreach (object goo in m_results)
				foreach (Type type in Lineage(Value(goo).GetType()))
				{
					string kind = Letters(type.Name.StartsWith("Ifc") ? type.Name.Substring(3) : type.Name);
					int s = kind.Length < 3 ? 0 : name == kind || name == "ifc" + kind ? 100 + kind.Length : name.Contains(kind) ? 50 + kind.Length : kind.Contains(name) && name.Length >= 4 ? 20 + name.Length : 0;
					if (s > score) { score = s; best = goo; }
				}
			return best;
		}
		/// <summary>The result held by the goo class named (GH_IFCWall) or whose value is of the class it wraps (IfcWall).</summary>
		object ByGoo(string gooName)
		{
			string wrapped = gooName.StartsWith("GH_IFC") ? "Ifc" + gooName.Substring(6) : gooName.StartsWith("GH_") ? gooName.Substring(3) : gooName;
			return m_results.FirstOrDefault(g => Lineage(g.GetType()).Any(t => t.Name == gooName))
				?? m_results.FirstOrDefault(g => Lineage(Value(g).GetType()).Any(t => string.Equals(t.Name, wrapped, StringComparison.OrdinalIgnoreCase)));
		}
		object ByType(Type type) { return m_results.FirstOrDefault(g => type.IsInstanceOfType(g) || type.IsInstanceOfType(Value(g))); }

		/// <summary>A given input as the component gets it: a Func made, a Type or ResultOf the earlier result (or "no result of ..." when there is none yet).</summary>
		object Given(object value)
		{
			if (value is Func<object> make)
				return make();
			if (value is Type kind)
				return ByType(kind) ?? "no result of " + kind.Name + " yet";
			if (value is ResultOf from)
				return m_resultOf.TryGetValue(from.Component, out object result) ? result : "no result of " + from.Component + " yet";
			return value;
		}
		/// <summary>Solves the component; null when it gave a result, else what it ended in. A cast it refuses names the goo it wants, and the input is given again.</summary>
		string Solve(Type type, Case given)
		{
			Dictionary<int, object> chosen = new Dictionary<int, object>();
			string outcome = null;
			for (int attempt = 0; attempt < 5; attempt++)
			{
				GH_Component component = (GH_Component)Activator.CreateInstance(type);
				belvaFenPriority.Instance.Database.mRelease = given?.Release ?? ReleaseVersion.IFC4A1;
				object[] inputs = new object[component.Params.Input.Count];
				for (int i = 0; i < inputs.Length; i++)
				{
					IGH_Param param = component.Params.Input[i];
					object value = given != null && i < given.Inputs.Length ? given.Inputs[i] : null;
					if (value is object[] list)
						value = list.Select(Given).ToArray();
					else if (value != null)
						value = Given(value);
					if (value is string missing && missing.StartsWith("no result of "))
						return missing + " for " + param.Name;
					else if (value == null && chosen.ContainsKey(i))
						value = chosen[i];
					else if (value == null && !param.Optional)
						value = param is Param_Geometry || param is Param_GenericObject || Made(param) == null ? ByName(param) ?? (param is Param_GenericObject ? (object)"A" : Rectangle()) : Made(param);
					inputs[i] = value;
				}
				GhHarness.Solve(component, inputs);
				string[] errors = GhHarness.Errors(component);
				List<object> results = component.Params.Output.SelectMany(o => o.VolatileData.AllData(true).Cast<object>()).Where(x => x != null).ToList();
				if (errors.Length == 0 && (results.Count > 0 || component.Params.Output.Count == 0))
				{
					if (given?.Check != null && !given.Check(component))
						return "its inputs don't land where their labels name them";
					if (results.Count > 0)
						m_resultOf[type.Name] = results[0];
					foreach (object goo in results)
						if (given?.OwnDatabase != true && Value(goo) != null && !m_results.Any(g => g.GetType() == goo.GetType() && Value(g).GetType() == Value(goo).GetType()))
							m_results.Add(goo);
					return null;
				}
				outcome = errors.Length > 0 ? string.Join(" / ", errors) : "no result " + string.Join(" / ", component.RuntimeMessages(GH_RuntimeMessageLevel.Warning));
				Match refused = Regex.Match(outcome, @"Invalid cast: ([\w:.`]+) » ([\w`]+)");
				object wanted = refused.Success ? ByGoo(refused.Groups[2].Value) : null;
				string refusedKind = refused.Groups[1].Value;
				int input = -1;
				for (int i = 0; i < inputs.Length && input < 0; i++)
					if (inputs[i] != null && !chosen.ContainsKey(i) && (refusedKind == (Value(inputs[i]) ?? inputs[i]).GetType().Name || refusedKind == inputs[i].GetType().Name || refusedKind == "Text" && inputs[i] is string || refusedKind == "Curve" && inputs[i] is Curve))
						input = i;
				if (wanted == null || input < 0)
					break;
				chosen[input] = wanted;
			}
			return outcome;
		}

		[Fact]
		public void EveryComponentTurnsItsInputsIntoItsResult()
		{
			Dictionary<string, Case> cases = typeof(GhComponentTests).GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(Case[])).SelectMany(f => (Case[])f.GetValue(null)).ToDictionary(c => c.Component);
			List<Type> components = typeof(belvaFenPriority).Assembly.GetTypes().Where(t => t.IsPublic && !t.IsAbstract && !t.ContainsGenericParameters && typeof(GH_Component).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null).OrderBy(t => t.Name, StringComparer.Ordinal).ToList();
			Dictionary<string, string> outcomes = new Dictionary<string, string>();
			for (int pass = 0; pass < 4; pass++)
				foreach (Type type in components.Where(t => !outcomes.ContainsKey(t.Name) || outcomes[t.Name] != null))
				{
					cases.TryGetValue(type.Name, out Case given);
					if (given?.CannotHere == null)
					{
						DatabaseIfc shared = belvaFenPriority.Instance.Database;
						if (given?.OwnDatabase == true)
							belvaFenPriority.Instance.Database = new DatabaseIfc(false, shared.ModelView);
						outcomes[type.Name] = Solve(type, given);
						belvaFenPriority.Instance.Database = shared;
					}
				}
			List<string> failures = components.Where(t => !cases.ContainsKey(t.Name) || cases[t.Name].CannotHere == null).Where(t => outcomes[t.Name] != null).Select(t => t.Name + ": " + outcomes[t.Name]).ToList();
			Assert.True(failures.Count == 0, failures.Count + " components:\n" + string.Join("\n", failures));
		}
	}
}
