// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
// Prompts answer from one queue of words, in order, as Rhino's scripted command line does: a host
// or test fills it (RhinoApp.RunScript puts the words after the command name in it). An empty
// queue answers Cancel; "_Enter" answers Nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.Input
{
	public enum GetResult { NoResult = 0, Cancel = 1, Nothing = 2, Option = 3, Number = 4, Color = 5, Undo = 6, Miss = 7, Point = 8, Point2d = 9, Line2d = 10, Rectangle2d = 11, Object = 12, String = 13, CustomMessage = 14, Timeout = 15, Circle = 16, Plane = 17, Cylinder = 18, Sphere = 19, Angle = 20, Distance = 21, Direction = 22, Frame = 23, ExitRhino = 0x0FFFFFFF }

	internal static class ScriptQueue
	{
		static Queue<string> s_words = new Queue<string>();
		// Starts a queue of its own for a script and hands back the one it replaces.
		internal static Queue<string> Begin(IEnumerable<string> words)
		{
			Queue<string> outer = s_words;
			s_words = new Queue<string>(words);
			return outer;
		}
		internal static void End(Queue<string> outer) { s_words = outer; }
		internal static bool IsEmpty => s_words.Count == 0;
		internal static bool NextIsEnter => s_words.Count > 0 && IsEnter(s_words.Peek());
		internal static void Push(IEnumerable<string> words) { foreach (string w in words) s_words.Enqueue(w); }
		internal static bool TryNext(out string word)
		{
			if (s_words.Count == 0) { word = null; return false; }
			word = s_words.Dequeue();
			return true;
		}
		internal static bool IsEnter(string word) { return string.Equals(word.TrimStart('_', '-'), "Enter", StringComparison.OrdinalIgnoreCase); }
		// Words split at white space; double quotes keep a word with spaces together.
		internal static List<string> Split(string script)
		{
			List<string> words = new List<string>();
			if (script == null) return words;
			StringBuilder w = new StringBuilder();
			bool quoted = false, any = false;
			foreach (char c in script)
			{
				if (c == '"') { quoted = !quoted; any = true; continue; }
				if (char.IsWhiteSpace(c) && !quoted)
				{
					if (any) words.Add(w.ToString());
					w.Clear();
					any = false;
					continue;
				}
				w.Append(c);
				any = true;
			}
			if (any) words.Add(w.ToString());
			return words;
		}
	}

	public static class RhinoGet
	{
		public static Result GetString(string prompt, bool acceptNothing, ref string outputString)
		{
			Custom.GetString gs = new Custom.GetString();
			gs.SetCommandPrompt(prompt);
			gs.AcceptNothing(acceptNothing);
			GetResult r = gs.Get();
			if (r == GetResult.String) { outputString = gs.StringResult(); return Result.Success; }
			return r == GetResult.Nothing ? Result.Nothing : Result.Cancel;
		}
		public static Result GetOneObject(string prompt, bool acceptNothing, ObjectType filter, out ObjRef rhObject)
		{
			Custom.GetObject go = new Custom.GetObject();
			go.SetCommandPrompt(prompt);
			go.GeometryFilter = filter;
			go.AcceptNothing(acceptNothing);
			GetResult r = go.Get();
			rhObject = r == GetResult.Object ? go.Object(0) : null;
			return r == GetResult.Object ? Result.Success : (r == GetResult.Nothing ? Result.Nothing : Result.Cancel);
		}
		public static Result GetBox(out Box box)
		{
			// Two corner points answer the box.
			box = Box.Unset;
			Custom.GetPoint gp = new Custom.GetPoint();
			if (gp.Get() != GetResult.Point) return Result.Cancel;
			Point3d a = gp.Point();
			if (gp.Get() != GetResult.Point) return Result.Cancel;
			Point3d b = gp.Point();
			box = new Box(new BoundingBox(new Point3d[] { a, b }));
			return Result.Success;
		}
		public static Result GetView(string commandPrompt, out Display.RhinoView view)
		{
			view = null;
			string name;
			if (!ScriptQueue.TryNext(out name)) return Result.Cancel;
			if (ScriptQueue.IsEnter(name)) { view = RhinoDoc.ActiveDoc.Views.ActiveView; return Result.Success; }
			view = RhinoDoc.ActiveDoc.Views.Find(name, false);
			return view == null ? Result.Failure : Result.Success;
		}
	}
}

namespace Rhino.Input.Custom
{
	public class OptionToggle
	{
		public OptionToggle(bool initialValue, string offValue, string onValue) { CurrentValue = initialValue; OffValue = offValue; OnValue = onValue; }
		public bool CurrentValue { get; set; }
		internal string OffValue { get; }
		internal string OnValue { get; }
	}
	public class OptionDouble
	{
		public OptionDouble(double initialValue) { CurrentValue = initialValue; }
		public OptionDouble(double initialValue, double lowerLimit, double upperLimit) { CurrentValue = initialValue; m_lower = lowerLimit; m_upper = upperLimit; }
		public OptionDouble(double initialValue, bool setLowerLimit, double limit) { CurrentValue = initialValue; if (setLowerLimit) m_lower = limit; else m_upper = limit; }
		double? m_lower, m_upper;
		public double CurrentValue { get; set; }
		internal bool Accept(double v) { return (!m_lower.HasValue || v >= m_lower.Value) && (!m_upper.HasValue || v <= m_upper.Value); }
	}
	public class OptionInteger
	{
		public OptionInteger(int initialValue) { CurrentValue = initialValue; }
		public OptionInteger(int initialValue, int lowerLimit, int upperLimit) { CurrentValue = initialValue; m_lower = lowerLimit; m_upper = upperLimit; }
		public OptionInteger(int initialValue, bool setLowerLimit, int limit) { CurrentValue = initialValue; if (setLowerLimit) m_lower = limit; else m_upper = limit; }
		int? m_lower, m_upper;
		public int CurrentValue { get; set; }
		internal bool Accept(int v) { return (!m_lower.HasValue || v >= m_lower.Value) && (!m_upper.HasValue || v <= m_upper.Value); }
	}
	public class CommandLineOption
	{
		internal CommandLineOption(int index, string englishName) { Index = index; EnglishName = englishName; }
		public int Index { get; }
		public string EnglishName { get; }
		/// <summary>
		/// This always gives the English name, while RhinoCommon gives the option name in the
		/// current Rhino language.
		/// </summary>
		public string LocalName => EnglishName;
		internal string[] ListValues;
		public int CurrentListOptionIndex { get; internal set; } = -1;
		internal Func<string, bool> SetValue;
		public string StringOptionValue { get; internal set; } = "";
	}

	// The part that all getters share: prompt, options and the answer.
	public abstract class GetBaseClass : IDisposable
	{
		readonly List<CommandLineOption> m_options = new List<CommandLineOption>();
		bool m_acceptNothing, m_acceptNumber, m_acceptString;
		protected string m_stringResult;
		protected double m_number = RhinoMath.UnsetValue;
		CommandLineOption m_option;
		/// <summary>
		/// Dispose has an empty body in this stub, while a RhinoCommon getter releases its native
		/// getter object here.
		/// </summary>
		public void Dispose() { }
		public string Prompt { get; private set; } = "";
		public void SetCommandPrompt(string prompt) { Prompt = prompt; }
		public void AcceptNothing(bool enable) { m_acceptNothing = enable; }
		/// <summary>
		/// The acceptZero argument is ignored, so a typed 0 is taken as a number. RhinoCommon's
		/// AcceptNumber rejects zero when acceptZero is false.
		/// </summary>
		public void AcceptNumber(bool enable, bool acceptZero) { m_acceptNumber = enable; }
		public void AcceptString(bool enable) { m_acceptString = enable; }
		public void ClearCommandOptions() { m_options.Clear(); }
		public CommandLineOption Option() { return m_option; }
		public int OptionIndex() { return m_option?.Index ?? -1; }
		public string StringResult() { return m_stringResult; }
		public double Number() { return m_number; }
		public GetResult Result() { return LastResult; }
		public Commands.Result CommandResult()
		{
			// An accepted Enter (Nothing) is a valid answer, as any other but a cancel.
			return LastResult == GetResult.Cancel || LastResult == GetResult.NoResult ? Commands.Result.Cancel : Commands.Result.Success;
		}
		protected GetResult LastResult { get; set; } = GetResult.NoResult;
		CommandLineOption NewOption(string englishName)
		{
			CommandLineOption o = new CommandLineOption(m_options.Count + 1, englishName);
			m_options.Add(o);
			return o;
		}
		public int AddOption(string englishOption) { return NewOption(englishOption).Index; }
		public int AddOption(string englishOption, string englishOptionValue) { return AddOption(englishOption, englishOptionValue, false); }
		/// <summary>
		/// The hiddenOptionValue argument is ignored: the value is stored the same way either way.
		/// Rhino leaves the value out of the command prompt when this is true.
		/// </summary>
		public int AddOption(string englishOption, string englishOptionValue, bool hiddenOptionValue)
		{
			CommandLineOption o = NewOption(englishOption);
			o.StringOptionValue = englishOptionValue;
			return o.Index;
		}
		public int AddOptionDouble(string englishName, ref OptionDouble numberValue) { return AddOptionDouble(englishName, ref numberValue, null); }
		/// <summary>
		/// The prompt argument is ignored here. The new value comes from the text after '=' or the
		/// next queued word, while Rhino shows this prompt when it asks for the number.
		/// </summary>
		public int AddOptionDouble(string englishName, ref OptionDouble numberValue, string prompt)
		{
			OptionDouble v = numberValue;
			CommandLineOption o = NewOption(englishName);
			o.SetValue = s => { double d; if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) || !v.Accept(d)) return false; v.CurrentValue = d; return true; };
			return o.Index;
		}
		public int AddOptionInteger(string englishName, ref OptionInteger intValue) { return AddOptionInteger(englishName, ref intValue, null); }
		/// <summary>
		/// As with doubles, the prompt argument is ignored, and the integer comes from the text
		/// after '=' or the next queued word.
		/// </summary>
		public int AddOptionInteger(string englishName, ref OptionInteger intValue, string prompt)
		{
			OptionInteger v = intValue;
			CommandLineOption o = NewOption(englishName);
			o.SetValue = s => { int i; if (!int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) || !v.Accept(i)) return false; v.CurrentValue = i; return true; };
			return o.Index;
		}
		public int AddOptionToggle(string englishName, ref OptionToggle toggleValue)
		{
			OptionToggle v = toggleValue;
			CommandLineOption o = NewOption(englishName);
			o.SetValue = s =>
			{
				if (string.Equals(s, v.OnValue, StringComparison.OrdinalIgnoreCase)) v.CurrentValue = true;
				else if (string.Equals(s, v.OffValue, StringComparison.OrdinalIgnoreCase)) v.CurrentValue = false;
				else return false;
				return true;
			};
			return o.Index;
		}
		public int AddOptionList(string englishOptionName, IEnumerable<string> listValues, int listCurrentIndex)
		{
			CommandLineOption o = NewOption(englishOptionName);
			o.ListValues = listValues.ToArray();
			o.CurrentListOptionIndex = listCurrentIndex;
			o.SetValue = s =>
			{
				int i = Array.FindIndex(o.ListValues, x => string.Equals(x, s, StringComparison.OrdinalIgnoreCase));
				if (i < 0) return false;
				o.CurrentListOptionIndex = i;
				return true;
			};
			return o.Index;
		}
		public int AddOptionEnumList<T>(string englishOptionName, T defaultValue) where T : struct, IConvertible
		{
			T[] values = (T[])Enum.GetValues(typeof(T));
			return AddOptionList(englishOptionName, values.Select(v => v.ToString()), Array.IndexOf(values, defaultValue));
		}
		public int AddOptionEnumSelectionList<T>(string englishOptionName, IEnumerable<T> enumSelection, int listCurrentIndex) where T : struct, IConvertible
		{
			return AddOptionList(englishOptionName, enumSelection.Select(v => v.ToString()), listCurrentIndex);
		}
		public T GetSelectedEnumValue<T>() where T : struct, IConvertible
		{
			CommandLineOption o = m_option;
			if (o == null || o.ListValues == null || o.CurrentListOptionIndex < 0) throw new InvalidOperationException("No enum option was selected.");
			return (T)Enum.Parse(typeof(T), o.ListValues[o.CurrentListOptionIndex]);
		}
		// The next word of the queue as an option ("Name" or "Name=Value"; a plain option's value
		// stays as added, as in Rhino), a number, the end ("_Enter"), or the word itself for the
		// getter to read. False when the queue is empty.
		protected GetResult Next(out string word)
		{
			m_option = null;
			if (!Input.ScriptQueue.TryNext(out word))
				return LastResult = GetResult.Cancel;
			if (Input.ScriptQueue.IsEnter(word))
				return LastResult = m_acceptNothing ? GetResult.Nothing : GetResult.Cancel;
			string name = word.TrimStart('_', '-'), value = null;
			int eq = name.IndexOf('=');
			if (eq > 0) { value = name.Substring(eq + 1); name = name.Substring(0, eq); }
			CommandLineOption o = m_options.FirstOrDefault(x => string.Equals(x.EnglishName, name, StringComparison.OrdinalIgnoreCase));
			if (o != null)
			{
				if (o.SetValue != null && value == null && Input.ScriptQueue.TryNext(out value) == false)
					return LastResult = GetResult.Cancel;
				if (o.SetValue != null && !o.SetValue(value))
					return LastResult = GetResult.Cancel;
				m_option = o;
				return LastResult = GetResult.Option;
			}
			double d;
			if (m_acceptNumber && double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
			{
				m_number = d;
				return LastResult = GetResult.Number;
			}
			if (m_acceptString)
			{
				m_stringResult = word;
				return LastResult = GetResult.String;
			}
			return LastResult = GetResult.NoResult;
		}
	}

	public class GetString : GetBaseClass
	{
		public GetString() { AcceptString(true); }
		// The default is shown in the prompt only; Enter answers Nothing with an empty string.
		public void SetDefaultString(string defaultValue) { }
		public GetResult Get()
		{
			string w;
			m_stringResult = "";
			return Next(out w);
		}
	}

	public class GetOption : GetBaseClass
	{
		public GetResult Get()
		{
			string w;
			GetResult r = Next(out w);
			return r == GetResult.NoResult || r == GetResult.String ? (LastResult = GetResult.Cancel) : r;
		}
	}

	public class GetNumber : GetBaseClass
	{
		public GetNumber() { AcceptNumber(true, true); }
		double m_lower = double.MinValue, m_upper = double.MaxValue;
		/// <summary>
		/// In this stub the default is only stored as the current number, and Enter still answers
		/// Nothing or Cancel through Next. RhinoCommon returns the default number when Enter is
		/// pressed.
		/// </summary>
		public void SetDefaultNumber(double defaultNumber) { m_number = defaultNumber; }
		public GetResult Get()
		{
			string w;
			GetResult r = Next(out w);
			if (r == GetResult.Number && (m_number < m_lower || m_number > m_upper)) return LastResult = GetResult.Cancel;
			return r == GetResult.NoResult ? (LastResult = GetResult.Cancel) : r;
		}
	}


	public class GetPoint : GetBaseClass
	{
		Point3d m_point = Point3d.Unset;
		public Point3d Point() { return m_point; }
		public GetResult Get()
		{
			string w;
			GetResult r = Next(out w);
			if (r != GetResult.NoResult) return r;
			Point3d p;
			if (!Point3d.TryParse(w, out p)) return LastResult = GetResult.Cancel;
			m_point = p;
			return LastResult = GetResult.Point;
		}
	}

	// Objects are answered by the object ids in the queue; "_Enter" takes the objects already
	// selected in the document when pre-selection is allowed.
	public class GetObject : GetBaseClass
	{
		readonly List<ObjRef> m_objects = new List<ObjRef>();
		bool m_preselect = true;
		public ObjectType GeometryFilter { get; set; } = ObjectType.AnyObject;
		public void EnablePreSelect(bool enable, bool ignoreUnacceptablePreselectedObjects) { m_preselect = enable; }
		public int ObjectCount => m_objects.Count;
		public ObjRef Object(int index) { return m_objects[index]; }
		public ObjRef[] Objects() { return m_objects.ToArray(); }
		public virtual bool CustomGeometryFilter(RhinoObject rhObject, GeometryBase geometry, ComponentIndex componentIndex) { return true; }
		bool Accept(RhinoObject o) { return o != null && (o.ObjectType & GeometryFilter) != 0 && CustomGeometryFilter(o, o.Geometry, new ComponentIndex()); }
		public GetResult Get() { return GetMultiple(1, 1); }
		public GetResult GetMultiple(int minimumNumber, int maximumNumber)
		{
			m_objects.Clear();
			RhinoDoc doc = RhinoDoc.ActiveDoc;
			if (m_preselect)
				m_objects.AddRange(doc.Objects.GetSelectedObjects(false, false).Where(Accept).Select(o => new ObjRef(o)));
			if (m_objects.Count >= Math.Max(minimumNumber, 1))
			{
				if (maximumNumber > 0 && m_objects.Count > maximumNumber) m_objects.RemoveRange(maximumNumber, m_objects.Count - maximumNumber);
				return LastResult = GetResult.Object;
			}
			m_objects.Clear();
			while (maximumNumber <= 0 || m_objects.Count < maximumNumber)
			{
				// The end of the words ends a selection that has objects, as Enter does.
				if (m_objects.Count > 0 && Input.ScriptQueue.IsEmpty) break;
				if (m_objects.Count > 0 && Input.ScriptQueue.NextIsEnter) { string enter; Input.ScriptQueue.TryNext(out enter); break; }
				string w;
				GetResult r = Next(out w);
				if (r == GetResult.Nothing)
				{
					if (m_objects.Count == 0) return r;
					break;
				}
				if (r != GetResult.NoResult && r != GetResult.String) return r;
				Guid id;
				RhinoObject o = Guid.TryParse(w, out id) ? doc.Objects.Find(id) : null;
				if (!Accept(o)) return LastResult = GetResult.Cancel;
				m_objects.Add(new ObjRef(o));
			}
			return LastResult = m_objects.Count >= Math.Max(minimumNumber, 1) ? GetResult.Object : GetResult.Cancel;
		}
	}
}

namespace Rhino.Geometry
{
	public enum ComponentIndexType { InvalidType = 0, BrepVertex = 1, BrepEdge = 2, BrepFace = 3, BrepTrim = 4, BrepLoop = 5, MeshVertex = 11, MeshTopologyVertex = 12, MeshTopologyEdge = 13, MeshFace = 14, NoType = 0xFFFFFFF }
	public struct ComponentIndex
	{
		public ComponentIndex(ComponentIndexType type, int index) { ComponentIndexType = type; Index = index; }
		public ComponentIndexType ComponentIndexType { get; }
		public int Index { get; }
	}
}
