using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.STEP
{
	/// <summary>
	/// The entity instances of a STEP physical file, by instance number, with its header.
	/// </summary>
	public class DatabaseSTEP<T> : IEnumerable<T> where T : STEPEntity
	{
		private SortedDictionary<int, T> mObjects = new SortedDictionary<int, T>();
		private int mLastKey = 0;
		private string mFolderPath = "";
		internal List<string> mErrors = new List<string>();
		#region Header
		internal List<string> mFileDescription = new List<string>();
		internal string mImplementationLevel = "2;1";
		internal string mHeaderFileName = "", mTimeStamp = "", mPreprocessorVersion = "", mOriginatingSystem = "", mAuthorization = "";
		internal List<string> mAuthors = new List<string>(), mOrganizations = new List<string>();
		internal List<string> mFileSchema = new List<string>();
		#endregion
		public string FolderPath { get { return mFolderPath; } set { mFolderPath = value; } }

		protected DatabaseSTEP() { }
		/// <summary>
		/// Null when no instance has the number; setting null removes the instance.
		/// </summary>
		public virtual T this[int index]
		{
			get { T result = null; lock (mObjects) { mObjects.TryGetValue(index, out result); } return result; }
			set
			{
				lock (mObjects)
				{
					if (value == null)
						mObjects.Remove(index);
					else
					{
						value.StepId = index;
						mObjects[index] = value;
						if (index > mLastKey)
							mLastKey = index;
					}
				}
			}
		}
		/// <summary>
		/// Records a problem met while reading or editing the model.
		/// </summary>
		internal void ErrorLog(string message) { lock (mErrors) mErrors.Add(message); }
		/// <summary>
		/// The highest instance number used so far.
		/// </summary>
		public int LastKey() { return mLastKey; }
		/// <summary>
		/// Stores the entity under the next free instance number.
		/// </summary>
		internal void AddEntity(T entity)
		{
			lock (mObjects)
				this[mLastKey + 1] = entity;
		}
		public IEnumerator<T> GetEnumerator()
		{
			List<T> objects = null;
			lock (mObjects)
				objects = mObjects.Values.ToList();
			return objects.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		internal void ClearEntities()
		{
			lock (mObjects)
			{
				mObjects.Clear();
				mLastKey = 0;
			}
		}
		/// <summary>
		/// Reads a header record: FILE_DESCRIPTION, FILE_NAME or FILE_SCHEMA, with or without
		/// its closing semicolon.
		/// </summary>
		protected void decodeHeader(string line)
		{
			line = line.Trim().TrimEnd(';').Trim();
			int open = line.IndexOf('(');
			if (open < 0 || !line.EndsWith(")"))
				return;
			string keyword = line.Substring(0, open).Trim().ToUpper();
			string str = line.Substring(open + 1, line.Length - open - 2);
			int pos = 0, len = str.Length;
			if (keyword == "FILE_DESCRIPTION")
			{
				mFileDescription = headerStrings(ParserSTEP.StripField(str, ref pos, len));
				mImplementationLevel = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			}
			else if (keyword == "FILE_NAME")
			{
				mHeaderFileName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
				mTimeStamp = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
				mAuthors = headerStrings(ParserSTEP.StripField(str, ref pos, len));
				mOrganizations = headerStrings(ParserSTEP.StripField(str, ref pos, len));
				mPreprocessorVersion = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
				mOriginatingSystem = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
				mAuthorization = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			}
			else if (keyword == "FILE_SCHEMA")
				mFileSchema = headerStrings(ParserSTEP.StripField(str, ref pos, len));
		}
		private static List<string> headerStrings(string list)
		{
			return ParserSTEP.SplitList(list).ConvertAll(x => x.Length > 1 ? ParserSTEP.Decode(x.Substring(1, x.Length - 2)) : "");
		}
		/// <summary>
		/// The HEADER section of a file written now, for the given schema; with comments, each
		/// attribute is preceded by its name in ISO 10303-21.
		/// </summary>
		internal string HeaderString(string schema, bool comments)
		{
			Func<string, string> c = x => comments ? "/* " + x + " */ " : "";
			return "HEADER;\r\nFILE_DESCRIPTION(" + c("description") + "(" + string.Join(",", mFileDescription.Select(x => "'" + ParserSTEP.Encode(x) + "'")) + ")," + c("implementation_level") + "'" + mImplementationLevel + "');\r\n" +
				"FILE_NAME(" + c("name") + "'" + ParserSTEP.Encode(mHeaderFileName) + "'," + c("time_stamp") + "'" + DateTime.Now.ToString("s") + "'," + c("author") + "(" + headerList(mAuthors) + ")," + c("organization") + "(" + headerList(mOrganizations) + ")," +
				c("preprocessor_version") + "'" + ParserSTEP.Encode(mPreprocessorVersion) + "'," + c("originating_system") + "'" + ParserSTEP.Encode(mOriginatingSystem) + "'," + c("authorization") + "'" + ParserSTEP.Encode(mAuthorization) + "');\r\n" +
				"FILE_SCHEMA(" + c("schema_identifiers") + "('" + schema + "'));\r\nENDSEC;\r\n";
		}
		private static string headerList(List<string> strings)
		{
			if (strings.Count == 0)
				return "''";
			return string.Join(",", strings.Select(x => "'" + ParserSTEP.Encode(x) + "'"));
		}
	}
}
