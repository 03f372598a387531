using System;
using System.Collections.Generic;
using System.Xml;
using ZenviNia.LandXML;

/// <summary>
/// Profile holding profile alignments.
/// </summary>
internal class AlignmentProfile : LandXmlBase
{
    /// <summary>
    /// The element tag
    /// </summary>
    internal static string ElementTag = StringTable.DecodeString(32432);
    /// <summary>
    /// Gets the prefix.
    /// </summary>
    public override string Prefix { get { return ElementTag; } }
    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    internal string Description { get; set; }
    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    internal string Name { get; set; }
    /// <summary>
    /// Gets or sets the state.
    /// </summary>
    internal stateType State { get; set; }
    /// <summary>
    /// The profile alignments
    /// </summary>
    internal List<ProfileAlignment> ProfileAlignments = new List<ProfileAlignment>();

    internal AlignmentProfile()
    {
    }

    /// <summary>
    /// Parses the specified node.
    /// </summary>
    internal static AlignmentProfile Parse(XmlNode n)
    {
        AlignmentProfile profile = new AlignmentProfile();
        foreach (XmlNode nn in n.ChildNodes)
        {
            // Only profile alignment children are collected, in document order; other children are
            // skipped.
            if (string.Compare(nn.Name, ProfileAlignment.ElementTag, true) != 0)
                continue;
            profile.ProfileAlignments.Add(ProfileAlignment.Parse(nn));
        }
        XmlAttribute attr = n.Attributes[StringTable.DecodeString(32122)];
        if (attr != null)
            profile.Name = attr.Value;
        attr = n.Attributes[StringTable.DecodeString(32065)];
        if (attr != null)
            profile.Description = attr.Value;
        attr = n.Attributes[StringTable.DecodeString(32074)];
        if (attr != null)
        {
            stateType st = stateType.proposed;
            // State keeps its default when the attribute text is not a valid state name.
            if (Enum.TryParse(attr.Value, out st))
                profile.State = st;
        }
        return profile;
    }
}
