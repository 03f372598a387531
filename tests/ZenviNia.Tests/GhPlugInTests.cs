/*
 * Drives the plug-in's Grasshopper components through GhHarness and the Grasshopper document
 * server. It checks three things: a component solves only after GhHarness.Load(true); each open
 * document gets its own belvaFenPriority databases; and every public component or parameter type
 * can be built and queried the way Grasshopper does when it loads an assembly. The document test
 * replaces the databases held by belvaFenPriority.Instance and puts them back in a finally block.
 * The loading test collects every fault into one list and asserts once, so a single run reports
 * all failing types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Grasshopper.Kernel;
using Xunit;
using ZenviNia.GH;
using ZenviNia.GH.IFC;
using ZenviNia.Ifc;

namespace ZenviNia.Tests
{
	/// <summary>The Grasshopper plug-in's components solved through the Grasshopper stand-in.</summary>
	public class GhPlugInTests
	{
		[Fact]
		public void ComponentsStopAtTheLicenceCheckAndWorkBehindIt()
		{
			// With false, solving reports errors and leaves output 0 null; the same call after
			// Load(true) yields an IfcMaterial named by the input.
			GhHarness.Load(false);
			ggCreateIFCMaterial stopped = GhHarness.Solve(new ggCreateIFCMaterial(), "Concrete");
			Assert.NotEmpty(GhHarness.Errors(stopped));
			Assert.Null(GhHarness.Out(stopped, 0));
			GhHarness.Load(true);
			ggCreateIFCMaterial material = GhHarness.Solve(new ggCreateIFCMaterial(), "Concrete");
			Assert.Equal("Concrete", ((IfcMaterial)GhHarness.Out(material, 0)).Name);
		}

		[Fact]
		public void EachOpenDocumentSolvesIntoItsOwnDatabases()
		{
			GhHarness.Load(true);
			// Saved here and restored in finally, because adding documents replaces these instance
			// fields and other tests read them.
			DatabaseIfc shared = belvaFenPriority.Instance.Database, shared4 = belvaFenPriority.Instance.Ifc4Database;
			GH_Document first = new GH_Document(), second = new GH_Document();
			try
			{
				Grasshopper.Instances.DocumentServer.AddDocument(first);
				// Solving the first document makes its databases the current ones, so ofFirst is
				// that document's database.
				first.NewSolution(false);
				DatabaseIfc ofFirst = belvaFenPriority.Instance.Database;
				// Adding a second document switches Database to a different instance, as the next
				// assert checks.
				Grasshopper.Instances.DocumentServer.AddDocument(second);
				Assert.NotSame(ofFirst, belvaFenPriority.Instance.Database);
				DatabaseIfc ofSecond4 = belvaFenPriority.Instance.Ifc4Database;
				// Solving the first document again must bring back the very same database object,
				// not a fresh one.
				first.NewSolution(false);
				Assert.Same(ofFirst, belvaFenPriority.Instance.Database);
				// closing the other document empties its model and keeps the active one's
				DatabaseIfc ofFirst4 = belvaFenPriority.Instance.Ifc4Database;
				Grasshopper.Instances.DocumentServer.RemoveDocument(second);
				Assert.Equal(new[] { true, false }, new[] { ofFirst4.Any(), ofSecond4.Any() });
			}
			finally
			{
				// Both documents are removed here even if an assert failed, then the saved
				// databases are put back.
				Grasshopper.Instances.DocumentServer.RemoveDocument(first);
				Grasshopper.Instances.DocumentServer.RemoveDocument(second);
				belvaFenPriority.Instance.Database = shared;
				belvaFenPriority.Instance.Ifc4Database = shared4;
			}
		}

		[Fact]
		public void EveryComponentAndParameterLoadsAsGrasshopperLoadsIt()
		{
			// Load(false) is the state in which the first test's component reports errors;
			// construction and the properties read below must still succeed in it.
			GhHarness.Load(false);
			List<string> failures = new List<string>();
			// Maps each ComponentGuid to the last type seen with it, so a later type repeating the
			// id can name the earlier owner.
			Dictionary<Guid, Type> ids = new Dictionary<Guid, Type>();
			// Only types Grasshopper could create itself are checked: public, concrete, with no
			// open generic parameters, derived from GH_DocumentObject and with a parameterless
			// constructor.
			foreach (Type type in typeof(belvaFenPriority).Assembly.GetTypes().Where(t => t.IsPublic && !t.IsAbstract && !t.ContainsGenericParameters && typeof(GH_DocumentObject).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null))
			{
				try
				{
					// Activator wraps a constructor's exception in TargetInvocationException; the
					// last catch unwraps it so the message shows the real cause.
					GH_DocumentObject obj = (GH_DocumentObject)Activator.CreateInstance(type);
					// Found with NonPublic because Icon is non-public; a getter declared in
					// Grasshopper's own assembly is not checked for null, only one declared in
					// this plug-in's assembly.
					PropertyInfo icon = type.GetProperty("Icon", BindingFlags.Instance | BindingFlags.NonPublic);
					if (icon.DeclaringType.Assembly == type.Assembly && icon.GetValue(obj) == null)
						failures.Add(type + ": null Icon");
					// Reading these properties runs their getters so any exception they throw
					// reaches the catch; the values themselves are discarded.
					GC.KeepAlive(new object[] { obj.Name, obj.NickName, obj.Category, obj.SubCategory, obj.Exposure });
					// A component whose registration left Input or Output unset, or put a null
					// parameter in the list, is reported.
					if (obj is GH_Component component && (component.Params.Input == null || component.Params.Output == null || component.Params.Any(p => p == null)))
						failures.Add(type + ": parameters not registered");
					Guid id = obj.ComponentGuid;
					// A repeated id is a failure unless the repeating type is in s_sharedIds;
					// either way ids[id] is then overwritten.
					if (ids.ContainsKey(id) && !s_sharedIds.Contains(type.Name))
						failures.Add(type + ": ComponentGuid " + id + " also of " + ids[id]);
					ids[id] = type;
				}
				catch (FormatException) when (HiddenStringGuid(type) || s_unreadableIds.Contains(type.Name)) { }
				catch (Exception ex) { failures.Add(type + ": " + (ex is TargetInvocationException ? ex.InnerException : ex)); }
			}
			// Joining the failures into the message lists every failing type and its cause in one
			// test result.
			Assert.True(failures.Count == 0, string.Join("\n", failures));
		}
		/// <summary>First-commit ComponentGuid texts that are no Guid and not a plain slip (encoded or garbled): no Guid is made up for them.</summary>
		static readonly string[] s_unreadableIds = { "ggCreateIFCElementsByLayerBlocks", "ggCreateIFCElementsByLayerBlocks_OBSOLETE", "ggCreateIFCProductDefinitionShape", "ggCreateIFCRecurrencePattern", "ggCreateIFCRepresentationMapRhinoIds", "ggCreateIFCShapeRepresentation", "ggDimensionStyle", "ggGeometryConvertOptions_OBSOLETE", "ggCreateIFCShape3_OBSOLETE", "ggCreateIFCQto_RoofBaseQuantities", "ParamIfcSensorType", "ggCreateIFCFacetedSweptDiskSolid_OBSOLETE", "ggCreateIFCIfcAlignmentVerticalCurveSegments" };
		/// <summary>First-commit components whose ComponentGuid is the same as another's (placeholder ids, an obsolete copy's id).</summary>
		static readonly string[] s_sharedIds = { "prireVikAlignment", "prireVikAlignment1_OBSOLETE", "prireVikRepresentationMap_OBSOLETE", "prireVikRepresentation_OBSOLETE" };
		/// <summary>The README's limit: a ComponentGuid parsed from a hidden string, whose accessor gives decimal text.</summary>
		static bool HiddenStringGuid(Type type)
		{
			// Reads the raw IL of the ComponentGuid getter rather than calling it.
			MethodInfo getter = type.GetProperty("ComponentGuid").GetMethod;
			byte[] il = getter.GetMethodBody().GetILAsByteArray();
			// Scans for three consecutive 5-byte CIL instructions: ldc.i4 (0x20) with an int
			// operand, call (0x28) with a method token, and newobj (0x73) with a token for a Guid
			// constructor. i + 15 <= Length keeps every operand read in range. When the call's
			// declaring type is awn or StringTable, that accessor is invoked with the loaded int,
			// and the type counts only if every character of the result is a digit.
			for (int i = 0; i + 15 <= il.Length; i++)
				if (il[i] == 0x20 && il[i + 5] == 0x28 && il[i + 10] == 0x73 && getter.Module.ResolveMethod(BitConverter.ToInt32(il, i + 11)).DeclaringType == typeof(Guid)
					&& getter.Module.ResolveMethod(BitConverter.ToInt32(il, i + 6)) is MethodInfo accessor && (accessor.DeclaringType.Name == "awn" || accessor.DeclaringType.Name == "StringTable"))
					return ((string)accessor.Invoke(null, new object[] { BitConverter.ToInt32(il, i + 1) })).All(char.IsDigit);
			// No match makes the FormatException filter false, so the exception falls to the
			// general catch and the type is recorded as a failure.
			return false;
		}
	}
}
