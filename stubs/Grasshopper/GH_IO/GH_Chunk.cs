// Stand-in of the Grasshopper host: GH_IO chunk/item store (GH_IReader, GH_IWriter, GH_Chunk, GH_Item, GH_Archive).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using GH_IO.Types;

namespace GH_IO.Serialization
{
	/// <summary>
	/// A chunk tree: each GH_Chunk keeps values by name and index (-1 when none) and nested chunks,
	/// and GH_Archive writes the root chunk to XML text and reads it back through GH_Chunk.WriteXml
	/// and ReadXml. This stub covers only boolean, integer, double, string, Guid and 3D point
	/// values, unlike Grasshopper's GH_IO, which also stores other value types such as bytes, dates
	/// and colours. Its reader also has no GetDouble, so a double can be read here only through
	/// TryGetDouble.
	/// </summary>
	public interface GH_IChunk
	{
		string Name { get; }
		int Index { get; }
		int ItemCount { get; }
		int ChunkCount { get; }
	}

	public interface GH_IReader : GH_IChunk
	{
		bool ItemExists(string item_name);
		bool ChunkExists(string name);
		GH_IReader FindChunk(string name);
		GH_IReader FindChunk(string name, int index);
		bool RemoveChunk(GH_IChunk chunk);
		bool GetBoolean(string item_name);
		int GetInt32(string item_name);
		string GetString(string item_name);
		Guid GetGuid(string item_name);
		bool TryGetBoolean(string item_name, ref bool value);
		bool TryGetInt32(string item_name, ref int value);
		bool TryGetDouble(string item_name, ref double value);
		bool TryGetString(string item_name, ref string value);
		bool TryGetGuid(string item_name, ref Guid value);
		bool TryGetPoint3D(string item_name, ref GH_Point3D value);
	}

	public interface GH_IWriter : GH_IChunk
	{
		GH_IWriter CreateChunk(string name);
		GH_IWriter CreateChunk(string name, int index);
		void SetBoolean(string item_name, bool item_value);
		void SetInt32(string item_name, int item_value);
		void SetDouble(string item_name, double item_value);
		void SetString(string item_name, string item_value);
		void SetGuid(string item_name, Guid item_value);
		void SetPoint3D(string item_name, GH_Point3D item_value);
	}

	internal enum GH_Types { unset = 0, gh_bool = 1, gh_int32 = 3, gh_double = 6, gh_string = 10, gh_guid = 13, gh_point3d = 51 }

	/// <summary>One named (and indexed) value of a chunk.</summary>
	internal class GH_Item
	{
		private readonly string m_name;
		private readonly int m_index;
		private readonly GH_Types m_type;
		private readonly object m_value;
		internal GH_Item(string name, int index, GH_Types type, object value) { m_name = name; m_index = index; m_type = type; m_value = value; }
		public string Name { get { return m_name; } }
		public int Index { get { return m_index; } }
		public GH_Types Type { get { return m_type; } }
		public object InternalData { get { return m_value; } }
		public bool _bool { get { return (bool)m_value; } }
		public int _int32 { get { return (int)m_value; } }
		public string _string { get { return (string)m_value; } }
		public Guid _guid { get { return (Guid)m_value; } }
		public GH_Point3D _point3d { get { return (GH_Point3D)m_value; } }

		internal string ValueText()
		{
			switch (m_type)
			{
				case GH_Types.gh_bool: return _bool ? "true" : "false";
				case GH_Types.gh_int32: return _int32.ToString(CultureInfo.InvariantCulture);
				case GH_Types.gh_double: return ((double)m_value).ToString("R", CultureInfo.InvariantCulture);
				case GH_Types.gh_guid: return _guid.ToString();
				case GH_Types.gh_point3d: GH_Point3D p = _point3d; return string.Join(" ", p.x.ToString("R", CultureInfo.InvariantCulture), p.y.ToString("R", CultureInfo.InvariantCulture), p.z.ToString("R", CultureInfo.InvariantCulture));
				default: return m_value == null ? "" : (string)m_value;
			}
		}
		internal static object ParseValue(GH_Types type, string text)
		{
			switch (type)
			{
				case GH_Types.gh_bool: return text == "true";
				case GH_Types.gh_int32: return int.Parse(text, CultureInfo.InvariantCulture);
				case GH_Types.gh_double: return double.Parse(text, CultureInfo.InvariantCulture);
				case GH_Types.gh_guid: return new Guid(text);
				case GH_Types.gh_point3d:
					string[] f = text.Split(' ');
					return new GH_Point3D(double.Parse(f[0], CultureInfo.InvariantCulture), double.Parse(f[1], CultureInfo.InvariantCulture), double.Parse(f[2], CultureInfo.InvariantCulture));
				default: return text;
			}
		}
	}

	/// <summary>A named (and indexed) node holding items and nested chunks.</summary>
	public class GH_Chunk : GH_IReader, GH_IWriter
	{
		private readonly string m_name;
		private readonly int m_index;
		private readonly List<GH_Item> m_items = new List<GH_Item>();
		private readonly List<GH_Chunk> m_chunks = new List<GH_Chunk>();

		public GH_Chunk(string name) : this(name, -1) { }
		public GH_Chunk(string name, int index) { m_name = name; m_index = index; }

		public string Name { get { return m_name; } }
		public int Index { get { return m_index; } }
		public int ItemCount { get { return m_items.Count; } }
		public int ChunkCount { get { return m_chunks.Count; } }

		private static bool Same(string a, string b) { return string.Equals(a, b, StringComparison.OrdinalIgnoreCase); }

		private GH_Item FindItem(string name, int index)
		{
			foreach (GH_Item item in m_items)
				if (item.Index == index && Same(item.Name, name))
					return item;
			return null;
		}
		private void SetItem(string name, int index, GH_Types type, object value)
		{
			if (name == null)
				throw new ArgumentNullException("item_name");
			GH_Item existing = FindItem(name, index);
			if (existing != null)
				m_items.Remove(existing);
			m_items.Add(new GH_Item(name, index, type, value));
		}
		private GH_Item GetItem(string name, int index)
		{
			GH_Item item = FindItem(name, index);
			if (item == null)
				throw new KeyNotFoundException("Item '" + name + (index >= 0 ? "(" + index + ")" : "") + "' was not found in chunk '" + m_name + "'");
			return item;
		}
		private bool TryGet<T>(string name, int index, GH_Types type, ref T value)
		{
			GH_Item item = FindItem(name, index);
			if (item == null || item.Type != type)
				return false;
			value = (T)item.InternalData;
			return true;
		}

		public bool ItemExists(string item_name) { return FindItem(item_name, -1) != null; }
		public bool ChunkExists(string name) { return FindChunk(name) != null; }
		public GH_IReader FindChunk(string name) { return FindChunk(name, -1); }
		public GH_IReader FindChunk(string name, int index)
		{
			foreach (GH_Chunk chunk in m_chunks)
				if (chunk.m_index == index && Same(chunk.m_name, name))
					return chunk;
			return null;
		}
		public bool RemoveChunk(GH_IChunk chunk) { return m_chunks.Remove(chunk as GH_Chunk); }

		public GH_IWriter CreateChunk(string name) { return CreateChunk(name, -1); }
		public GH_IWriter CreateChunk(string name, int index)
		{
			GH_Chunk chunk = new GH_Chunk(name, index);
			m_chunks.Add(chunk);
			return chunk;
		}

		public void SetBoolean(string item_name, bool item_value) { SetItem(item_name, -1, GH_Types.gh_bool, item_value); }
		public void SetInt32(string item_name, int item_value) { SetItem(item_name, -1, GH_Types.gh_int32, item_value); }
		public void SetDouble(string item_name, double item_value) { SetItem(item_name, -1, GH_Types.gh_double, item_value); }
		public void SetString(string item_name, string item_value) { SetItem(item_name, -1, GH_Types.gh_string, item_value); }
		public void SetGuid(string item_name, Guid item_value) { SetItem(item_name, -1, GH_Types.gh_guid, item_value); }
		public void SetPoint3D(string item_name, GH_Point3D item_value) { SetItem(item_name, -1, GH_Types.gh_point3d, item_value); }

		public bool GetBoolean(string item_name) { return GetItem(item_name, -1)._bool; }
		public int GetInt32(string item_name) { return GetItem(item_name, -1)._int32; }
		public string GetString(string item_name) { return GetItem(item_name, -1)._string; }
		public Guid GetGuid(string item_name) { return GetItem(item_name, -1)._guid; }

		public bool TryGetBoolean(string item_name, ref bool value) { return TryGet(item_name, -1, GH_Types.gh_bool, ref value); }
		public bool TryGetInt32(string item_name, ref int value) { return TryGet(item_name, -1, GH_Types.gh_int32, ref value); }
		public bool TryGetDouble(string item_name, ref double value) { return TryGet(item_name, -1, GH_Types.gh_double, ref value); }
		public bool TryGetString(string item_name, ref string value) { return TryGet(item_name, -1, GH_Types.gh_string, ref value); }
		public bool TryGetGuid(string item_name, ref Guid value) { return TryGet(item_name, -1, GH_Types.gh_guid, ref value); }
		public bool TryGetPoint3D(string item_name, ref GH_Point3D value) { return TryGet(item_name, -1, GH_Types.gh_point3d, ref value); }

		internal void WriteXml(XmlWriter xml, string element)
		{
			xml.WriteStartElement(element);
			xml.WriteAttributeString("name", m_name);
			if (m_index >= 0)
				xml.WriteAttributeString("index", m_index.ToString(CultureInfo.InvariantCulture));
			xml.WriteStartElement("items");
			xml.WriteAttributeString("count", m_items.Count.ToString(CultureInfo.InvariantCulture));
			foreach (GH_Item item in m_items)
			{
				xml.WriteStartElement("item");
				xml.WriteAttributeString("name", item.Name);
				if (item.Index >= 0)
					xml.WriteAttributeString("index", item.Index.ToString(CultureInfo.InvariantCulture));
				xml.WriteAttributeString("type_name", item.Type.ToString());
				xml.WriteAttributeString("type_code", ((int)item.Type).ToString(CultureInfo.InvariantCulture));
				xml.WriteString(item.ValueText());
				xml.WriteEndElement();
			}
			xml.WriteEndElement();
			xml.WriteStartElement("chunks");
			xml.WriteAttributeString("count", m_chunks.Count.ToString(CultureInfo.InvariantCulture));
			foreach (GH_Chunk chunk in m_chunks)
				chunk.WriteXml(xml, "chunk");
			xml.WriteEndElement();
			xml.WriteEndElement();
		}
		internal static GH_Chunk ReadXml(XmlElement element)
		{
			string index = element.GetAttribute("index");
			GH_Chunk chunk = new GH_Chunk(element.GetAttribute("name"), string.IsNullOrEmpty(index) ? -1 : int.Parse(index, CultureInfo.InvariantCulture));
			foreach (XmlNode node in element.ChildNodes)
			{
				XmlElement group = node as XmlElement;
				if (group == null)
					continue;
				foreach (XmlNode child in group.ChildNodes)
				{
					XmlElement e = child as XmlElement;
					if (e == null)
						continue;
					if (group.Name == "items" && e.Name == "item")
					{
						string itemIndex = e.GetAttribute("index");
						GH_Types type = (GH_Types)int.Parse(e.GetAttribute("type_code"), CultureInfo.InvariantCulture);
						chunk.SetItem(e.GetAttribute("name"), string.IsNullOrEmpty(itemIndex) ? -1 : int.Parse(itemIndex, CultureInfo.InvariantCulture), type, GH_Item.ParseValue(type, e.InnerText));
					}
					else if (group.Name == "chunks" && e.Name == "chunk")
						chunk.m_chunks.Add(ReadXml(e));
				}
			}
			return chunk;
		}
	}

	/// <summary>The archive: one root chunk, serialised to XML text and back.</summary>
	public class GH_Archive
	{
		private GH_Chunk m_root;

		public GH_Archive() { }

		public GH_Chunk GetRootNode { get { return m_root; } }
		public GH_Chunk CreateTopLevelNode(string name)
		{
			m_root = new GH_Chunk(name);
			return m_root;
		}

		public string Serialize_Xml()
		{
			if (m_root == null)
				return null;
			StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
			XmlWriterSettings settings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = false };
			using (XmlWriter xml = XmlWriter.Create(text, settings))
			{
				xml.WriteStartDocument();
				m_root.WriteXml(xml, "Archive");
				xml.WriteEndDocument();
			}
			return text.ToString();
		}
		public bool Deserialize_Xml(string xml)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(xml);
				m_root = GH_Chunk.ReadXml(doc.DocumentElement);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
		public bool ReadFromFile(string filename)
		{
			if (!File.Exists(filename))
				return false;
			return Deserialize_Xml(File.ReadAllText(filename));
		}
		public bool WriteToFile(string filename, bool overwrite, bool createBackup)
		{
			if (File.Exists(filename))
			{
				if (!overwrite)
					return false;
				if (createBackup)
					File.Copy(filename, filename + ".bak", true);
			}
			string xml = Serialize_Xml();
			if (xml == null)
				return false;
			File.WriteAllText(filename, xml);
			return true;
		}
	}
}
