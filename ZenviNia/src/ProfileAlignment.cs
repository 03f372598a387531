using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Profile alignment holding profile segments and features.
/// </summary>
internal class ProfileAlignment : LandXmlBase
{
    /// <summary>
    /// The element tag
    /// </summary>
    internal static string ElementTag = StringTable.DecodeString(32380);
    /// <summary>
    /// Gets the prefix.
    /// </summary>
    public override string Prefix { get { return ElementTag; } }
    /// <summary>
    /// Gets or sets the length.
    /// </summary>
    internal double Length { get; set; }
    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    internal string Name { get; set; }
    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    internal string Description { get; set; }
    /// <summary>
    /// The profile segments
    /// </summary>
    internal List<ProfileSegment> ProfileSegments = new List<ProfileSegment>();
    /// <summary>
    /// The features
    /// </summary>
    internal List<PropertySetNode> Features = new List<PropertySetNode>();

    internal ProfileAlignment()
    {
    }

    /// <summary>
    /// Parses the specified node.
    /// </summary>
    internal static ProfileAlignment Parse(XmlNode n)
    {
        ProfileAlignment alignment = new ProfileAlignment();
        foreach (XmlNode nn in n.ChildNodes)
        {
            string name = nn.Name;
            // Segments and features are collected separately, each keeping document order;
            // unmatched children are ignored.
            if (string.Compare(name, ProfileSegment.ElementTag, true) == 0)
                alignment.ProfileSegments.Add(ProfileSegment.Parse(nn));
            else if (string.Compare(name, PropertySetNode.TagText, true) == 0)
                alignment.Features.Add(PropertySetNode.Parse(nn));
        }
        XmlAttribute attr = n.Attributes[StringTable.DecodeString(32313)];
        if (attr != null)
            alignment.Name = attr.Value;
        attr = n.Attributes[StringTable.DecodeString(32270)];
        if (attr != null)
            alignment.Description = attr.Value;
        attr = n.Attributes[StringTable.DecodeString(32275)];
        if (attr != null)
        {
            // Length stays zero when the attribute is missing or not a number.
            double d = 0;
            if (double.TryParse(attr.Value, out d))
                alignment.Length = d;
        }
        return alignment;
    }
}
