/*
 * Copies five optional attributes of a LandXML element into string properties. There is no child
 * parsing and no defaults, so every attribute that is absent leaves its property null.
 */
using System.Xml;

  class ProjectInfo : LandXmlBase
  {
    #region Attributes
    private string reference;
    internal string Reference { get { return reference; } set { reference = value; } }
    private string source;
    internal string Source { get { return source; } set { source = value; } }
    private string scope;
    internal string Scope { get { return scope; } set { scope = value; } }
    private string category;
    internal string Category { get { return category; } set { category = value; } }
    private string remarks;
    internal string Remarks { get { return remarks; } set { remarks = value; } }

    public override string Prefix { get { return ReferenceKind; } }
    #endregion Attributes

    #region Constructors
    internal ProjectInfo() { }
    #endregion Constructors

    #region Methods
    /// <summary>
    /// Each attribute is looked up independently, so any subset may be present, in any order in the
    /// source element.
    /// </summary>
    internal static ProjectInfo Parse(XmlNode n)
    {
      ProjectInfo info = new ProjectInfo();
      XmlAttribute y = n.Attributes[StringTable.DecodeString(17977)];
      if (y != null) { info.Source = y.Value; }
      y = n.Attributes[StringTable.DecodeString(17922)];
      if (y != null) { info.Reference = y.Value; }
      y = n.Attributes[StringTable.DecodeString(18027)];
      if (y != null) { info.Scope = y.Value; }
      y = n.Attributes[StringTable.DecodeString(17996)];
      if (y != null) { info.Category = y.Value; }
      y = n.Attributes[StringTable.DecodeString(18348)];
      if (y != null) { info.Remarks = y.Value; }
      return info;
    }
    #endregion Methods

    #region Fields

    /// <summary>
    /// A static value, initialized once for the type and returned by Prefix for every instance.
    /// </summary>
    internal static string ReferenceKind = StringTable.DecodeString(18397);

    #endregion Fields
  }
