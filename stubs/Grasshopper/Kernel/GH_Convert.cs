// Stand-in of the Grasshopper host: conversions between plain values and goo.
using System;
using System.Collections.Generic;
using System.Globalization;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
	public enum GH_Conversion { Primary, Secondary, Both }

	public static partial class GH_Convert
	{
		/// <summary>Goo type for each plain value type (filled further by the geometry part).</summary>
		private static readonly Dictionary<Type, Func<IGH_Goo>> s_gooTypes = new Dictionary<Type, Func<IGH_Goo>>
		{
			{ typeof(double), () => new GH_Number() },
			{ typeof(float), () => new GH_Number() },
			{ typeof(int), () => new GH_Integer() },
			{ typeof(short), () => new GH_Integer() },
			{ typeof(long), () => new GH_Integer() },
			{ typeof(bool), () => new GH_Boolean() },
			{ typeof(string), () => new GH_String() },
			{ typeof(System.Drawing.Color), () => new GH_Colour() },
			{ typeof(Guid), () => new GH_Guid() },
			{ typeof(DateTime), () => new GH_Time() },
		};

		static GH_Convert()
		{
			AddGeometryGooTypes(s_gooTypes);
		}
		static partial void AddGeometryGooTypes(Dictionary<Type, Func<IGH_Goo>> gooTypes);

		/// <summary>The plain value inside a goo (or the object itself).</summary>
		internal static object Unwrap(object source)
		{
			IGH_Goo goo = source as IGH_Goo;
			return goo == null ? source : goo.ScriptVariable();
		}

		internal static bool ToDouble(object source, out double value)
		{
			object data = Unwrap(source);
			value = 0;
			switch (data)
			{
				case double d: value = d; return true;
				case float f: value = f; return true;
				case int i: value = i; return true;
				case short s: value = s; return true;
				case long l: value = l; return true;
				case bool b: value = b ? 1 : 0; return true;
				case Enum e: value = Convert.ToInt64(e, CultureInfo.InvariantCulture); return true;
				case string text: return double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
			}
			return false;
		}

		/// <summary>Casts a number to the numeric, text or goo type asked for.</summary>
		internal static bool CastNumber<Q>(double number, out Q target)
		{
			Type q = typeof(Q);
			object result = null;
			if (q == typeof(double) || q == typeof(object)) result = number;
			else if (q == typeof(int)) { if (number >= int.MinValue && number <= int.MaxValue) result = (int)Math.Round(number); }
			else if (q == typeof(short)) { if (number >= short.MinValue && number <= short.MaxValue) result = (short)Math.Round(number); }
			else if (q == typeof(long)) result = (long)Math.Round(number);
			else if (q == typeof(float)) result = (float)number;
			else if (q == typeof(bool)) result = number != 0;
			else if (q == typeof(string)) result = number.ToString(CultureInfo.InvariantCulture);
			else if (q == typeof(GH_Number)) result = new GH_Number(number);
			else if (q == typeof(GH_Integer)) { if (number >= int.MinValue && number <= int.MaxValue) result = new GH_Integer((int)Math.Round(number)); }
			else if (q == typeof(GH_Boolean)) result = new GH_Boolean(number != 0);
			else if (q == typeof(GH_String)) result = new GH_String(number.ToString(CultureInfo.InvariantCulture));
			if (result == null)
			{
				target = default(Q);
				return false;
			}
			target = (Q)result;
			return true;
		}

		/// <summary>Wraps a value in its goo type; anything without one goes into a GH_ObjectWrapper.</summary>
		public static IGH_Goo ToGoo(object data)
		{
			if (data == null)
				return null;
			if (data is IGH_Goo goo)
				return goo;
			Func<IGH_Goo> create;
			for (Type t = data.GetType(); t != null; t = t.BaseType)
			{
				if (s_gooTypes.TryGetValue(t, out create))
				{
					IGH_Goo typed = create();
					if (typed.CastFrom(data))
						return typed;
				}
			}
			return new GH_ObjectWrapper(data);
		}

		/// <summary>Converts an item of data to the type T, as IGH_DataAccess.GetData does.</summary>
		internal static bool ToType<T>(object data, out T target)
		{
			target = default(T);
			if (data == null)
				return false;
			if (data is T direct)
			{
				target = direct;
				return true;
			}
			IGH_Goo goo = ToGoo(data is GH_ObjectWrapper wrapper ? wrapper.Value : data);
			if (goo == null)
				return false;
			if (goo is T wrapped)
			{
				target = wrapped;
				return true;
			}
			if (goo.CastTo(out target))
				return true;
			Type t = typeof(T);
			Func<IGH_Goo> create;
			IGH_Goo made = null;
			if (typeof(IGH_Goo).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && t.GetConstructor(Type.EmptyTypes) != null)
				made = (IGH_Goo)Activator.CreateInstance(t);
			else if (s_gooTypes.TryGetValue(t, out create))
				made = create();
			if (made != null && (made.CastFrom(goo) || made.CastFrom(goo.ScriptVariable())))
			{
				if (made is T madeT)
				{
					target = madeT;
					return true;
				}
				return made.CastTo(out target);
			}
			if (t.IsEnum)
			{
				if (goo.ScriptVariable() is string name && Enum.IsDefined(t, name))
				{
					target = (T)Enum.Parse(t, name);
					return true;
				}
				double number;
				if (ToDouble(goo, out number))
				{
					target = (T)Enum.ToObject(t, (long)number);
					return true;
				}
			}
			return false;
		}
	}
}

namespace Grasshopper.Kernel.Types
{
	public static partial class GH_TypeLib
	{
		public static readonly Type t_gh_int = typeof(GH_Integer);
		public static readonly Type t_int16 = typeof(short);
		public static readonly Type t_int32 = typeof(int);
		public static readonly Type t_int64 = typeof(long);
	}
}
