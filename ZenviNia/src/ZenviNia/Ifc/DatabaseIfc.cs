using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;

using Newtonsoft.Json.Linq;

using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// How the header of a STEP file is written.
	/// </summary>
	public class SerializationOptions
	{
		private bool mWriteHeaderComments = false, mWriteFullFilePath = false;
		/// <summary>
		/// Names each header attribute in a comment.
		/// </summary>
		public bool WriteHeaderComments { get { return mWriteHeaderComments; } set { mWriteHeaderComments = value; } }
		/// <summary>
		/// FILE_NAME gives the full path of the file rather than its name.
		/// </summary>
		public bool WriteFullFilePath { get { return mWriteFullFilePath; } set { mWriteFullFilePath = value; } }
	}
	/// <summary>
	/// An IFC model: its entities by instance number, the release and model view it is written
	/// for, its tolerances and units, and the factory that makes its shared entities.
	/// </summary>
	public partial class DatabaseIfc : DatabaseSTEP<BaseClassIfc>
	{
		private Guid mDatabaseId = Guid.NewGuid();
		internal ReleaseVersion mRelease = ReleaseVersion.IFC4;
		internal ModelView mModelView = ModelView.Ifc4NotAssigned;
		private double mTolerance = 0.0001, mToleranceAngleRadians = 0.0017453292519943296;
		internal int mLengthDigits = 5;
		private double mScaleSI = 1, mScaleAngle = 1;
		private FormatIfcSerialization mFormat = FormatIfcSerialization.STEP;
		private string mFileName = "";
		private FactoryIfc mFactory = null;
		internal int mDuplicateDepth = 0;
		internal const string mDefaultXmlNamespace = "http://www.buildingsmart-tech.org/ifcXML/IFC4/final";
		internal string mXmlNamespace = mDefaultXmlNamespace;
		internal IfcTransitionCurveSegment2D.CubicParabolaNature mCubicParobolaNature = IfcTransitionCurveSegment2D.CubicParabolaNature.CubicSpiral;

		public Guid DatabaseId { get { return mDatabaseId; } }
		public ReleaseVersion Release { get { return mRelease; } set { mRelease = value; } }
		public ModelView ModelView { get { return mModelView; } set { mModelView = value; } }
		/// <summary>
		/// The distance below which two points are the same; lengths are written to the digits it
		/// resolves (0.0001 gives 5).
		/// </summary>
		public double Tolerance
		{
			get { return mTolerance; }
			set
			{
				mTolerance = value;
				mLengthDigits = Math.Max(2, -1 * (int)(Math.Log10(value) - 1));
			}
		}
		public double ToleranceAngleRadians { get { return mToleranceAngleRadians; } set { mToleranceAngleRadians = value; } }
		/// <summary>
		/// Metres per length unit of the model.
		/// </summary>
		public double ScaleSI { get { return mScaleSI; } set { mScaleSI = value; } }
		/// <summary>
		/// Radians per angle unit of the model.
		/// </summary>
		public double ScaleAngle() { return mScaleAngle; }
		public FormatIfcSerialization Format { get { return mFormat; } set { mFormat = value; } }
		public string FileName { get { return mFileName; } set { mFileName = value; } }
		public FactoryIfc Factory { get { return mFactory; } }
		private SerializationOptions mSerializationOptions = new SerializationOptions();
		public SerializationOptions SerializationOptions { get { return mSerializationOptions; } }
		/// <summary>
		/// The spatial level down to which the spatial elements of a merged model join the first
		/// model's own: at and above it, one not found by GlobalId joins the first of its class
		/// below the same host (a storey, the one of its name); below it, it is added.
		/// </summary>
		public enum MergeNature { Project, Site, Building, Storey }
		/// <summary>
		/// The authorization of the file header.
		/// </summary>
		public string Authorization { get { return mAuthorization; } set { mAuthorization = value; } }

		#region Constructors
		public DatabaseIfc() : this(true, ModelView.Ifc4NotAssigned) { }
		public DatabaseIfc(ModelView view) : this(true, view) { }
		public DatabaseIfc(ReleaseVersion release) : this(true, release) { }
		/// <summary>
		/// generate: whether new objects are given an owner history.
		/// </summary>
		public DatabaseIfc(bool generate, ModelView view) : this(generate, translateMV(view)) { mModelView = view; }
		public DatabaseIfc(bool generate, ReleaseVersion release) : base()
		{
			mRelease = release;
			mModelView = notAssigned(release);
			mFactory = new FactoryIfc(this);
			mFactory.Options.GenerateOwnerHistory = generate;
		}
		/// <summary>
		/// An empty database with the settings of db.
		/// </summary>
		public DatabaseIfc(DatabaseIfc db) : this(db.mFactory.Options.GenerateOwnerHistory, db.mRelease)
		{
			mModelView = db.mModelView;
			Tolerance = db.mTolerance;
			mToleranceAngleRadians = db.mToleranceAngleRadians;
			mScaleSI = db.mScaleSI;
			mScaleAngle = db.mScaleAngle;
			mFormat = db.mFormat;
			mFactory.Options.AngleUnitsInRadians = db.mFactory.Options.AngleUnitsInRadians;
		}
		/// <summary>
		/// Reads an .ifc (STEP) file, an .ifczip holding one, or an ifcXML or ifcJSON file.
		/// </summary>
		public DatabaseIfc(string fileName) : this(true, ModelView.Ifc4NotAssigned)
		{
			ReadFile(fileName);
		}
		#endregion

		/// <summary>
		/// Setting an entity here also makes this its database.
		/// </summary>
		public override BaseClassIfc this[int index] { set { base[index] = value; if (value != null) value.mDatabase = this; } }
		/// <summary>
		/// The object of the GlobalId; null when there is none.
		/// </summary>
		public IfcRoot this[string globalId] { get { return this.OfType<IfcRoot>().FirstOrDefault(x => x.GlobalId == globalId); } }
		internal static ReleaseVersion translateMV(ModelView view)
		{
			if (view == ModelView.Ifc2x3Coordination || view == ModelView.Ifc2x3NotAssigned)
				return ReleaseVersion.IFC2x3;
			if (view == ModelView.Ifc4X1NotAssigned)
				return ReleaseVersion.IFC4X1;
			if (view == ModelView.Ifc4X2NotAssigned)
				return ReleaseVersion.IFC4X2;
			if (view == ModelView.Ifc4X3NotAssigned)
				return ReleaseVersion.IFC4X3;
			return ReleaseVersion.IFC4;
		}
		private static ModelView notAssigned(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return ModelView.Ifc2x3NotAssigned;
			if (release < ReleaseVersion.IFC4X1)
				return ModelView.Ifc4NotAssigned;
			if (release == ReleaseVersion.IFC4X1)
				return ModelView.Ifc4X1NotAssigned;
			if (release == ReleaseVersion.IFC4X2)
				return ModelView.Ifc4X2NotAssigned;
			return ModelView.Ifc4X3NotAssigned;
		}
		/// <summary>
		/// True while an entity is being duplicated into this database.
		/// </summary>
		internal bool DuplicateInProgress() { return mDuplicateDepth > 0; }
		public void Dispose() { ClearEntities(); }

		#region STEP schema and header
		/// <summary>
		/// The schema name FILE_SCHEMA gives for a release.
		/// </summary>
		internal static string SchemaName(ReleaseVersion release)
		{
			if (release == ReleaseVersion.IFC4A1 || release == ReleaseVersion.IFC4A2)
				return "IFC4";
			return release.ToString().ToUpper();
		}
		internal static ReleaseVersion ReleaseFromSchema(string schema)
		{
			string s = schema.Trim().ToUpper();
			foreach (ReleaseVersion release in Enum.GetValues(typeof(ReleaseVersion)))
			{
				if (string.Compare(s, release.ToString(), true) == 0)
					return release;
			}
			if (s.StartsWith("IFC4X3"))
				return ReleaseVersion.IFC4X3;
			if (s.StartsWith("IFC2X"))
				return ReleaseVersion.IFC2x3;
			return ReleaseVersion.IFC4;
		}
		private string viewDefinition()
		{
			if (mModelView == ModelView.Ifc2x3Coordination)
				return "CoordinationView_V2.0";
			if (mModelView == ModelView.Ifc4Reference)
				return "ReferenceView_V1.2";
			if (mModelView == ModelView.Ifc4DesignTransfer)
				return "DesignTransferView_V1.0";
			return "NotAssigned";
		}
		private void setModelViewFromHeader()
		{
			mModelView = notAssigned(mRelease);
			foreach (string description in mFileDescription)
			{
				if (description.Contains("CoordinationView") && mRelease < ReleaseVersion.IFC4)
					mModelView = ModelView.Ifc2x3Coordination;
				else if (description.Contains("ReferenceView"))
					mModelView = ModelView.Ifc4Reference;
				else if (description.Contains("DesignTransferView"))
					mModelView = ModelView.Ifc4DesignTransfer;
			}
		}
		#endregion

		#region Writing
		/// <summary>
		/// Writes to the file the model was read from or last written to; a model that has none (one
		/// made by a conversion or a copy) is written where the save dialog chooses.
		/// </summary>
		public bool WriteFile() { return WriteFile(string.IsNullOrEmpty(mFileName) ? UtilityIFC.SeekSavePath() : mFileName); }
		/// <summary>
		/// Writes a zip archive holding the model as an .ifc file and, when the document is saved,
		/// its .3dm file.
		/// </summary>
		internal bool WriteArchive(string fileName, Rhino.RhinoDoc doc)
		{
			if (File.Exists(fileName))
				File.Delete(fileName);
			mFileName = fileName;
			string name = Path.GetFileNameWithoutExtension(fileName) + ".ifc";
			using (ZipArchive archive = ZipFile.Open(fileName, ZipArchiveMode.Create))
			{
				using (StreamWriter writer = new StreamWriter(archive.CreateEntry(name).Open()))
					WriteSTEP(writer, name);
				if (!string.IsNullOrEmpty(doc.Path) && File.Exists(doc.Path))
					archive.CreateEntryFromFile(doc.Path, Path.GetFileName(doc.Path));
			}
			return true;
		}
		/// <summary>
		/// Writes the model as a STEP physical file (.ifc), zipped (.ifczip), as ifcXML (.ifcxml)
		/// or ifcJSON (.ifcjson, .json); a .ifc name takes the extension of Format when that is
		/// XML or JSON. False without a file name.
		/// </summary>
		public bool WriteFile(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
				return false;
			string extension = Path.GetExtension(fileName).ToLower();
			if (extension == ".ifc" && mFormat != FormatIfcSerialization.STEP)
				fileName = Path.ChangeExtension(fileName, mFormat == FormatIfcSerialization.XML ? ".ifcxml" : ".ifcjson");
			mFileName = fileName;
			FolderPath = Path.GetDirectoryName(Path.GetFullPath(fileName));
			string name = mSerializationOptions.WriteFullFilePath ? Path.GetFullPath(fileName) : Path.GetFileName(fileName);
			if (extension == ".ifczip")
			{
				if (File.Exists(fileName))
					File.Delete(fileName);
				using (ZipArchive archive = ZipFile.Open(fileName, ZipArchiveMode.Create))
				{
					ZipArchiveEntry entry = archive.CreateEntry(Path.GetFileNameWithoutExtension(fileName) + ".ifc");
					using (StreamWriter writer = new StreamWriter(entry.Open()))
						WriteSTEP(writer, Path.ChangeExtension(name, ".ifc"));
				}
			}
			else if (extension == ".ifcxml" || mFormat == FormatIfcSerialization.XML && extension != ".ifcjson" && extension != ".json")
				XmlDocument().Save(fileName);
			else if (extension == ".ifcjson" || extension == ".json" || mFormat == FormatIfcSerialization.JSON)
				File.WriteAllText(fileName, Json().ToString());
			else
			{
				using (StreamWriter writer = new StreamWriter(fileName))
					WriteSTEP(writer, name);
			}
			return true;
		}
		/// <summary>
		/// The products, with what they hold, written to a file of their own; without a file name its
		/// path is asked for. Gives the path written, empty when nothing was.
		/// </summary>
		public static string WriteFile(string fileName, List<IfcProduct> products)
		{
			List<IfcProduct> written = products.Where(x => x != null).ToList();
			if (written.Count == 0)
				return "";
			if (string.IsNullOrEmpty(fileName))
				fileName = UtilityIFC.SeekSavePath();
			if (string.IsNullOrEmpty(fileName))
				return "";
			DatabaseIfc db = new DatabaseIfc(written[0].Database);
			foreach (IfcProduct product in written)
				db.Factory.Duplicate(product, new DuplicateOptions(db.Tolerance) { DuplicateDownstream = true });
			return db.WriteFile(fileName) ? fileName : "";
		}
		/// <summary>
		/// The model as the text of a file in the format given.
		/// </summary>
		public string ToString(FormatIfcSerialization format)
		{
			if (format == FormatIfcSerialization.XML)
				return XmlDocument().OuterXml;
			if (format == FormatIfcSerialization.JSON)
				return Json().ToString();
			StringWriter writer = new StringWriter();
			WriteSTEP(writer, mFileName);
			return writer.ToString();
		}
		/// <summary>
		/// The file written in ASCII (ISO 10303-21): the header, then every entity in instance order.
		/// </summary>
		internal void WriteSTEP(TextWriter writer, string fileName)
		{
			mFileDescription = new List<string>() { "ViewDefinition [" + viewDefinition() + "]" };
			mImplementationLevel = "2;1";
			mHeaderFileName = fileName;
			mPreprocessorVersion = application();
			mOriginatingSystem = application();
			writer.Write("ISO-10303-21;\r\n" + HeaderString(SchemaName(mRelease), mSerializationOptions.WriteHeaderComments) + "\r\nDATA;\r\n");
			foreach (BaseClassIfc entity in this)
			{
				string line = entity.StringSTEP(mRelease);
				if (!string.IsNullOrEmpty(line))
					writer.Write(line + "\r\n");
			}
			writer.Write("ENDSEC;\r\n\r\nEND-ISO-10303-21;\r\n");
		}
		private static string application()
		{
			AssemblyName assembly = typeof(DatabaseIfc).Assembly.GetName();
			return assembly.Name + " " + assembly.Version.ToString();
		}
		/// <summary>
		/// ifcXML: every entity not already written inside another, in instance order.
		/// </summary>
		internal XmlDocument XmlDocument()
		{
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));
			XmlElement root = doc.CreateElement("ifcXML", mXmlNamespace);
			doc.AppendChild(root);
			Dictionary<string, XmlElement> processed = new Dictionary<string, XmlElement>();
			foreach (BaseClassIfc entity in this)
			{
				if (!processed.ContainsKey("i" + entity.StepId))
					root.AppendChild(entity.toXmlElement(doc, "", null, processed));
			}
			return doc;
		}
		/// <summary>
		/// ifcJSON: every entity not already written inside another, in instance order.
		/// </summary>
		internal JObject Json()
		{
			JObject obj = new JObject();
			obj["type"] = "ifcJSON";
			obj["schemaIdentifier"] = SchemaName(mRelease);
			obj["originatingSystem"] = application();
			obj["timeStamp"] = DateTime.Now.ToString("s");
			JArray data = new JArray();
			BaseClassIfc.SetJsonOptions options = new BaseClassIfc.SetJsonOptions();
			foreach (BaseClassIfc entity in this)
			{
				if (!options.mEncountered.Contains(entity.StepId))
					data.Add(entity.getJson(null, options));
			}
			obj["data"] = data;
			return obj;
		}
		/// <summary>
		/// The length of the model written as a STEP file.
		/// </summary>
		internal int StepLength()
		{
			using (StringWriter writer = new StringWriter())
			{
				WriteSTEP(writer, mFileName);
				return writer.ToString().Length;
			}
		}
		#endregion

		#region Reading
		internal void ReadFile(string fileName)
		{
			mFileName = fileName;
			FolderPath = Path.GetDirectoryName(Path.GetFullPath(fileName));
			string extension = Path.GetExtension(fileName).ToLower();
			if (extension == ".ifczip")
			{
				using (ZipArchive archive = ZipFile.OpenRead(fileName))
				{
					ZipArchiveEntry entry = archive.Entries.FirstOrDefault(x => Path.GetExtension(x.Name).StartsWith(".ifc", StringComparison.OrdinalIgnoreCase));
					if (entry == null)
						throw new InvalidDataException(fileName + " holds no IFC file");
					using (StreamReader reader = new StreamReader(entry.Open()))
						ReadText(reader.ReadToEnd());
				}
			}
			else
				ReadText(File.ReadAllText(fileName));
		}
		/// <summary>
		/// A model read from its text: STEP, ifcXML or ifcJSON (or a single entity of either).
		/// </summary>
		public static DatabaseIfc ParseString(string text)
		{
			DatabaseIfc db = new DatabaseIfc();
			db.ReadText(text);
			return db;
		}
		internal void ReadText(string text)
		{
			string trimmed = text.TrimStart();
			if (trimmed.StartsWith("<"))
			{
				mFormat = FormatIfcSerialization.XML;
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(trimmed);
				XmlElement root = doc.DocumentElement;
				if (string.Compare(root.LocalName, "ifcXML", true) != 0)
					ReadXmlElement<BaseClassIfc>(root);
				else
				{
					foreach (XmlNode node in root.ChildNodes)
						ReadXmlElement<BaseClassIfc>(node as XmlElement);
				}
			}
			else if (trimmed.StartsWith("{"))
			{
				mFormat = FormatIfcSerialization.JSON;
				ReadJSON(JObject.Parse(trimmed));
			}
			else
				ReadSTEP(text);
			// Lengths and angles read are in the units of the model's context.
			if (mContext != null && mContext.UnitsInContext != null)
			{
				mScaleSI = mContext.UnitsInContext.ScaleSI(IfcUnitEnum.LENGTHUNIT);
				mScaleAngle = mContext.UnitsInContext.ScaleSI(IfcUnitEnum.PLANEANGLEUNIT);
			}
		}
		/// <summary>
		/// Reads the text of a STEP physical file (or only entity instances, which keep the release
		/// of this database): each instance is made by its entity name first, then every instance
		/// reads its attributes, so references in either direction resolve. Instances keep their
		/// numbers.
		/// </summary>
		internal void ReadSTEP(string text)
		{
			mFormat = FormatIfcSerialization.STEP;
			List<Tuple<BaseClassIfc, string>> instances = new List<Tuple<BaseClassIfc, string>>();
			ConcurrentDictionary<int, BaseClassIfc> dictionary = new ConcurrentDictionary<int, BaseClassIfc>();
			bool header = false;
			foreach (string statement in SplitStatements(text))
			{
				if (statement.StartsWith("FILE_", StringComparison.OrdinalIgnoreCase))
				{
					header = true;
					decodeHeader(statement);
					continue;
				}
				int id = 0;
				string name = "", arguments = "";
				ParserSTEP.splitLine(statement, out id, out name, out arguments);
				if (id == 0)
					continue;
				if (name.Length == 0)
				{
					ErrorLog("#" + id + ": complex entity instances are not read");
					continue;
				}
				BaseClassIfc entity = Construct(name);
				if (entity == null)
				{
					ErrorLog("#" + id + ": " + name + " is not an IFC class");
					continue;
				}
				this[id] = entity;
				dictionary[id] = entity;
				instances.Add(new Tuple<BaseClassIfc, string>(entity, arguments));
			}
			if (header && mFileSchema.Count > 0)
			{
				mRelease = ReleaseFromSchema(mFileSchema[0]);
				setModelViewFromHeader();
			}
			foreach (Tuple<BaseClassIfc, string> instance in instances)
			{
				int pos = 0;
				try
				{
					instance.Item1.ParseStep(instance.Item2, ref pos, mRelease, instance.Item2.Length, dictionary);
				}
				catch (Exception e)
				{
					ErrorLog("#" + instance.Item1.StepId + "= " + instance.Item1.StepClassName + ": " + e.Message);
				}
			}
		}
		/// <summary>
		/// The statements of a STEP file, each without its semicolon: quoted strings are kept whole
		/// and comments left out.
		/// </summary>
		internal static List<string> SplitStatements(string text)
		{
			List<string> statements = new List<string>();
			StringBuilder sb = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (quoted)
				{
					sb.Append(c);
					if (c == '\'')
						quoted = false;
				}
				else if (c == '\'')
				{
					sb.Append(c);
					quoted = true;
				}
				else if (c == '/' && i + 1 < text.Length && text[i + 1] == '*')
				{
					int end = text.IndexOf("*/", i + 2);
					i = end < 0 ? text.Length : end + 1;
				}
				else if (c == ';')
				{
					statements.Add(sb.ToString().Trim());
					sb.Clear();
				}
				else if (c != '\r' && c != '\n')
					sb.Append(c);
			}
			return statements;
		}
		/// <summary>
		/// A new instance, without database, of the IFC class named (in any case); null when there is
		/// no such concrete class.
		/// </summary>
		internal static BaseClassIfc Construct(string className)
		{
			ConstructorInfo constructor = null;
			if (!STEPEntity.mConstructors.TryGetValue(className, out constructor))
			{
				Type type = STEPEntity.FindType(className, typeof(BaseClassIfc).Namespace);
				if (type != null && !type.IsAbstract && typeof(BaseClassIfc).IsAssignableFrom(type))
					constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				STEPEntity.mConstructors.TryAdd(className, constructor);
			}
			return constructor == null ? null : constructor.Invoke(new object[0]) as BaseClassIfc;
		}
		#endregion

		#region JSON and XML
		private Dictionary<string, BaseClassIfc> mReadIds = new Dictionary<string, BaseClassIfc>();
		/// <summary>
		/// The entity an object of getJson stands for: made here by its "type" (or T), or the one
		/// read before under its "href".
		/// </summary>
		public T ParseJsonObject<T>(JObject obj) where T : IBaseClassIfc
		{
			if (obj == null)
				return default(T);
			BaseClassIfc result = null;
			JToken href = obj["href"];
			if (href != null)
			{
				mReadIds.TryGetValue(href.ToString(), out result);
				return result is T ? (T)(object)result : default(T);
			}
			JToken type = obj["type"];
			result = Construct(type == null ? typeof(T).Name : type.ToString());
			if (result == null)
				return default(T);
			AddEntity(result);
			JToken id = obj["id"];
			if (id != null)
				mReadIds[id.ToString()] = result;
			result.parseJObject(obj);
			return result is T ? (T)(object)result : default(T);
		}
		/// <summary>
		/// The entities of an ifcJSON document (its "data", whose schema it takes), or the one
		/// entity obj is.
		/// </summary>
		public List<IBaseClassIfc> ReadJSON(JObject obj)
		{
			JArray data = obj["data"] as JArray;
			if (data == null)
				return new List<IBaseClassIfc>() { ParseJsonObject<BaseClassIfc>(obj) };
			JToken schema = obj["schemaIdentifier"];
			if (schema != null)
			{
				mRelease = ReleaseFromSchema(schema.ToString());
				mModelView = notAssigned(mRelease);
			}
			return data.OfType<JObject>().Select(x => ParseJsonObject<BaseClassIfc>(x) as IBaseClassIfc).ToList();
		}
		/// <summary>
		/// The entity an element of toXmlElement stands for: made here by its xsi:type, its name
		/// or T, or the one read before under its "ref".
		/// </summary>
		internal T ReadXmlElement<T>(XmlElement element) where T : IBaseClassIfc
		{
			if (element == null)
				return default(T);
			BaseClassIfc result = null;
			if (element.HasAttribute("ref"))
			{
				mReadIds.TryGetValue(element.GetAttribute("ref"), out result);
				return result is T ? (T)(object)result : default(T);
			}
			string type = element.GetAttribute("type", BaseClassIfc.mXsiNamespace);
			result = Construct(string.IsNullOrEmpty(type) ? element.LocalName : type);
			if (result == null)
				result = Construct(typeof(T).Name);
			if (result == null)
				return default(T);
			AddEntity(result);
			if (element.HasAttribute("id"))
				mReadIds[element.GetAttribute("id")] = result;
			result.ReadXml(element);
			return result is T ? (T)(object)result : default(T);
		}
		#endregion
	}
}
