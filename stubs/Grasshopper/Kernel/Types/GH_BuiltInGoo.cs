// Stand-in of the Grasshopper host: the built-in goo types for plain values and their casts.
using System;
using System.Drawing;
using System.Globalization;

namespace Grasshopper.Kernel.Types
{
	public class GH_Number : GH_Goo<double>
	{
		public GH_Number() { }
		public GH_Number(double internal_data) : base(internal_data) { }
		public GH_Number(GH_Number other) : base(other.m_value) { }
		public override bool IsValid { get { return !double.IsNaN(m_value) && !double.IsInfinity(m_value); } }
		public override string TypeName { get { return "Number"; } }
		public override string TypeDescription { get { return "A double precision floating point number"; } }
		public override IGH_Goo Duplicate() { return new GH_Number(m_value); }
		public override string ToString() { return m_value.ToString(CultureInfo.InvariantCulture); }
		public override bool CastFrom(object source)
		{
			double value;
			if (GH_Convert.ToDouble(source, out value))
			{
				m_value = value;
				return true;
			}
			return false;
		}
		public override bool CastTo<Q>(out Q target)
		{
			return GH_Convert.CastNumber(m_value, out target);
		}
	}

	public class GH_Integer : GH_Goo<int>
	{
		public GH_Integer() { }
		public GH_Integer(int internal_data) : base(internal_data) { }
		public GH_Integer(GH_Integer other) : base(other.m_value) { }
		public override bool IsValid { get { return true; } }
		public override string TypeName { get { return "Integer"; } }
		public override string TypeDescription { get { return "A 32-bit signed integer"; } }
		public override IGH_Goo Duplicate() { return new GH_Integer(m_value); }
		public override string ToString() { return m_value.ToString(CultureInfo.InvariantCulture); }
		public override bool CastFrom(object source)
		{
			double value;
			if (GH_Convert.ToDouble(source, out value) && !double.IsNaN(value) && value >= int.MinValue && value <= int.MaxValue)
			{
				m_value = (int)Math.Round(value);
				return true;
			}
			return false;
		}
		public override bool CastTo<Q>(out Q target)
		{
			return GH_Convert.CastNumber(m_value, out target);
		}
	}

	public class GH_Boolean : GH_Goo<bool>
	{
		public GH_Boolean() { }
		public GH_Boolean(bool internal_data) : base(internal_data) { }
		public GH_Boolean(GH_Boolean other) : base(other.m_value) { }
		public override bool IsValid { get { return true; } }
		public override string TypeName { get { return "Boolean"; } }
		public override string TypeDescription { get { return "A boolean value (True or False)"; } }
		public override IGH_Goo Duplicate() { return new GH_Boolean(m_value); }
		public override string ToString() { return m_value ? "True" : "False"; }
		public override bool CastFrom(object source)
		{
			object value = GH_Convert.Unwrap(source);
			if (value is bool b) { m_value = b; return true; }
			if (value is string s)
			{
				switch (s.Trim().ToLowerInvariant())
				{
					case "true": case "yes": case "y": case "1": m_value = true; return true;
					case "false": case "no": case "n": case "0": m_value = false; return true;
				}
				return false;
			}
			double d;
			if (GH_Convert.ToDouble(value, out d))
			{
				m_value = d != 0;
				return true;
			}
			return false;
		}
		public override bool CastTo<Q>(out Q target)
		{
			if (typeof(Q).IsAssignableFrom(typeof(bool))) { target = (Q)(object)m_value; return true; }
			return GH_Convert.CastNumber(m_value ? 1 : 0, out target);
		}
	}

	public class GH_String : GH_Goo<string>
	{
		public GH_String() { m_value = string.Empty; }
		public GH_String(string internal_data) : base(internal_data) { }
		public GH_String(GH_String other) : base(other.m_value) { }
		public override bool IsValid { get { return m_value != null; } }
		public override string TypeName { get { return "Text"; } }
		public override string TypeDescription { get { return "A string of characters"; } }
		public override IGH_Goo Duplicate() { return new GH_String(m_value); }
		public override string ToString() { return m_value; }
		public override bool CastFrom(object source)
		{
			object value = GH_Convert.Unwrap(source);
			if (value == null)
				return false;
			if (value is IFormattable formattable)
				m_value = formattable.ToString(null, CultureInfo.InvariantCulture);
			else
				m_value = value.ToString();
			return true;
		}
		public override bool CastTo<Q>(out Q target)
		{
			if (typeof(Q).IsAssignableFrom(typeof(string))) { target = (Q)(object)m_value; return true; }
			if (typeof(Q) == typeof(Guid) || typeof(Q) == typeof(GH_Guid))
			{
				Guid id;
				if (Guid.TryParse(m_value, out id))
				{
					target = typeof(Q) == typeof(Guid) ? (Q)(object)id : (Q)(object)new GH_Guid(id);
					return true;
				}
				target = default(Q);
				return false;
			}
			if (typeof(Q) == typeof(bool) || typeof(Q) == typeof(GH_Boolean))
			{
				GH_Boolean b = new GH_Boolean();
				if (b.CastFrom(m_value))
				{
					target = typeof(Q) == typeof(bool) ? (Q)(object)b.Value : (Q)(object)b;
					return true;
				}
				target = default(Q);
				return false;
			}
			double d;
			if (GH_Convert.ToDouble(m_value, out d))
				return GH_Convert.CastNumber(d, out target);
			target = default(Q);
			return false;
		}
	}

	public class GH_Colour : GH_Goo<Color>
	{
		public GH_Colour() { }
		public GH_Colour(Color internal_data) : base(internal_data) { }
		public GH_Colour(GH_Colour other) : base(other.m_value) { }
		public override bool IsValid { get { return true; } }
		public override string TypeName { get { return "Colour"; } }
		public override string TypeDescription { get { return "A 32-bit ARGB colour"; } }
		public override IGH_Goo Duplicate() { return new GH_Colour(m_value); }
		public override string ToString() { return m_value.A + "," + m_value.R + "," + m_value.G + "," + m_value.B; }
		public override bool CastFrom(object source)
		{
			object value = GH_Convert.Unwrap(source);
			if (value is Color c) { m_value = c; return true; }
			if (value is int argb) { m_value = Color.FromArgb(argb); return true; }
			if (value is string s)
			{
				string[] f = s.Split(',');
				int a = 255, r, g, b;
				if (f.Length == 3 && int.TryParse(f[0], out r) && int.TryParse(f[1], out g) && int.TryParse(f[2], out b))
				{
					m_value = Color.FromArgb(a, r, g, b);
					return true;
				}
				if (f.Length == 4 && int.TryParse(f[0], out a) && int.TryParse(f[1], out r) && int.TryParse(f[2], out g) && int.TryParse(f[3], out b))
				{
					m_value = Color.FromArgb(a, r, g, b);
					return true;
				}
				Color named = Color.FromName(s.Trim());
				if (named.IsKnownColor)
				{
					m_value = named;
					return true;
				}
			}
			return false;
		}
	}

	public class GH_Guid : GH_Goo<Guid>
	{
		public GH_Guid() { }
		public GH_Guid(Guid internal_data) : base(internal_data) { }
		public GH_Guid(GH_Guid other) : base(other.m_value) { }
		public override bool IsValid { get { return true; } }
		public override string TypeName { get { return "Guid"; } }
		public override string TypeDescription { get { return "A globally unique identifier"; } }
		public override IGH_Goo Duplicate() { return new GH_Guid(m_value); }
		public override string ToString() { return m_value.ToString(); }
		public override bool CastFrom(object source)
		{
			object value = GH_Convert.Unwrap(source);
			if (value is Guid id) { m_value = id; return true; }
			if (value is string s && Guid.TryParse(s, out id)) { m_value = id; return true; }
			return false;
		}
		public override bool CastTo<Q>(out Q target)
		{
			if (typeof(Q).IsAssignableFrom(typeof(Guid))) { target = (Q)(object)m_value; return true; }
			if (typeof(Q).IsAssignableFrom(typeof(string))) { target = (Q)(object)m_value.ToString(); return true; }
			if (typeof(Q).IsAssignableFrom(typeof(GH_String))) { target = (Q)(object)new GH_String(m_value.ToString()); return true; }
			target = default(Q);
			return false;
		}
	}

	public class GH_Time : GH_Goo<DateTime>
	{
		public GH_Time() { }
		public GH_Time(DateTime internal_data) : base(internal_data) { }
		public GH_Time(GH_Time other) : base(other.m_value) { }
		public override bool IsValid { get { return true; } }
		public override string TypeName { get { return "Time"; } }
		public override string TypeDescription { get { return "A date and time"; } }
		public override IGH_Goo Duplicate() { return new GH_Time(m_value); }
		public override string ToString() { return m_value.ToString(CultureInfo.InvariantCulture); }
		public override bool CastFrom(object source)
		{
			object value = GH_Convert.Unwrap(source);
			if (value is DateTime t) { m_value = t; return true; }
			if (value is string s && DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out t)) { m_value = t; return true; }
			return false;
		}
		public override bool CastTo<Q>(out Q target)
		{
			if (typeof(Q).IsAssignableFrom(typeof(DateTime))) { target = (Q)(object)m_value; return true; }
			if (typeof(Q).IsAssignableFrom(typeof(string))) { target = (Q)(object)m_value.ToString(CultureInfo.InvariantCulture); return true; }
			if (typeof(Q).IsAssignableFrom(typeof(GH_String))) { target = (Q)(object)new GH_String(m_value.ToString(CultureInfo.InvariantCulture)); return true; }
			target = default(Q);
			return false;
		}
	}

	/// <summary>Wraps any object that has no goo type of its own.</summary>
	public class GH_ObjectWrapper : GH_Goo<object>
	{
		public GH_ObjectWrapper() { }
		public GH_ObjectWrapper(object internal_data) : base(internal_data) { }
		public GH_ObjectWrapper(GH_ObjectWrapper other) : base(other.m_value) { }
		public override bool IsValid { get { return m_value != null; } }
		public override string TypeName { get { return m_value == null ? "Null" : m_value.GetType().Name; } }
		public override string TypeDescription { get { return "A wrapper for " + TypeName; } }
		public override IGH_Goo Duplicate() { return new GH_ObjectWrapper(m_value); }
		public override bool CastFrom(object source)
		{
			m_value = GH_Convert.Unwrap(source);
			return true;
		}
		public override bool CastTo<Q>(out Q target)
		{
			if (m_value is Q value) { target = value; return true; }
			if (m_value is IGH_Goo goo)
				return goo.CastTo(out target);
			target = default(Q);
			return false;
		}
	}
}
