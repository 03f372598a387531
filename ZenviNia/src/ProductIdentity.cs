/// <summary>
/// Holds a product's GlobalId text, name and description, all empty by default, and converts
/// between the encoded GlobalId and a Guid through ParserIfc.
/// </summary>
class ProductIdentity {

    internal string GlobalIdText = "";
    internal string Name = "";
    internal string Description = "";

    internal ProductIdentity ()
    {
    }

    internal ProductIdentity (System.Guid globalId, string name, string description)
    {
        // An empty Guid leaves GlobalIdText empty; name and description are stored trimmed and
        // must not be null.
        if (globalId != System.Guid.Empty)
        {
            GlobalIdText = ZenviNia.Ifc.ParserIfc.EncodeGuid (globalId);
        }
        Name = name.Trim ();
        Description = description.Trim ();
    }

    internal System.Guid GlobalGuid
    {
        get
        {
            return ZenviNia.Ifc.ParserIfc.DecodeGlobalID (GlobalIdText);
        }
        set
        {
            // Setting an empty Guid stores a newly generated one, so this setter never leaves the
            // id empty.
            GlobalIdText = ZenviNia.Ifc.ParserIfc.EncodeGuid (value == System.Guid.Empty ? System.Guid.NewGuid () : value);
        }
    }

    public override string ToString ()
    {
        // Each empty part is replaced by a string-table text and each filled part is wrapped in
        // string-table delimiters, in the order GlobalId, name, description.
        return (string.IsNullOrEmpty (GlobalIdText) ? StringTable.DecodeString(99884) : StringTable.DecodeString(100043) + GlobalIdText + StringTable.DecodeString(100045)) + (string.IsNullOrEmpty (Name) ? StringTable.DecodeString(99884) : StringTable.DecodeString(100043) + Name + StringTable.DecodeString(100045)) + (string.IsNullOrEmpty (Description) ? StringTable.DecodeString(99857) : StringTable.DecodeString(100043) + Description + StringTable.DecodeString(100043));
    }
}
