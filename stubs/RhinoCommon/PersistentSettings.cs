// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
// Settings are kept in memory for the run; nothing is read from or written to disk.
using System;
using System.Collections.Generic;
using System.Globalization;
using Rhino.Geometry;

namespace Rhino
{
	public class PersistentSettings
	{
		static readonly Dictionary<Guid, PersistentSettings> s_plugInSettings = new Dictionary<Guid, PersistentSettings>();
		readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
		readonly Dictionary<string, PersistentSettings> m_children = new Dictionary<string, PersistentSettings>();
		internal PersistentSettings() { }
		public static PersistentSettings FromPlugInId(Guid pluginId)
		{
			PersistentSettings s;
			if (!s_plugInSettings.TryGetValue(pluginId, out s)) s_plugInSettings[pluginId] = s = new PersistentSettings();
			return s;
		}
		public PersistentSettings AddChild(string key)
		{
			PersistentSettings s;
			if (!m_children.TryGetValue(key, out s)) m_children[key] = s = new PersistentSettings();
			return s;
		}
		public ICollection<string> Keys => m_values.Keys;
		public bool ContainsKey(string key) { return m_values.ContainsKey(key); }

		bool TryGet<T>(string key, out T value)
		{
			object o;
			// A value set under another type counts as missing in this stub, so GetDouble after
			// SetInteger gives the default; Rhino keeps settings as text and converts them when
			// read.
			if (m_values.TryGetValue(key, out o) && o is T t) { value = t; return true; }
			value = default(T);
			return false;
		}
		T Get<T>(string key)
		{
			T v;
			if (!TryGet(key, out v)) throw new KeyNotFoundException(key);
			return v;
		}
		T Get<T>(string key, T defaultValue) { T v; return TryGet(key, out v) ? v : defaultValue; }

		public void SetBool(string key, bool value) { m_values[key] = value; }
		public bool GetBool(string key, bool defaultValue) { return Get(key, defaultValue); }
		public bool TryGetBool(string key, out bool value) { return TryGet(key, out value); }
		public void SetInteger(string key, int value) { m_values[key] = value; }
		public int GetInteger(string key, int defaultValue) { return Get(key, defaultValue); }
		public void SetDouble(string key, double value) { m_values[key] = value; }
		public double GetDouble(string key, double defaultValue) { return Get(key, defaultValue); }
		public bool TryGetDouble(string key, out double value) { return TryGet(key, out value); }
		public void SetString(string key, string value) { m_values[key] = value; }
		public string GetString(string key) { return Get<string>(key); }
		public string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public bool TryGetString(string key, out string value) { return TryGet(key, out value); }
		public void SetGeometry(string key, GeometryBase value) { m_values[key] = value?.Duplicate(); }
		public GeometryBase GetGeometry(string key) { return Get<GeometryBase>(key)?.Duplicate(); }
		public void SetEnumValue<T>(string key, T enumValue) where T : struct, IConvertible { m_values[key] = enumValue.ToString(); }
		public T GetEnumValue<T>(string key) where T : struct, IConvertible { return (T)Enum.Parse(typeof(T), Get<string>(key)); }
		public T GetEnumValue<T>(string key, T defaultValue) where T : struct, IConvertible { T v; return TryGetEnumValue(key, out v) ? v : defaultValue; }
		public bool TryGetEnumValue<T>(string key, out T enumValue) where T : struct, IConvertible
		{
			string s;
			enumValue = default(T);
			return TryGet(key, out s) && Enum.TryParse(s, out enumValue);
		}
	}
}
