/*
 * Models the component part of a BCF viewpoint under BcfComponents: view setup hints, a list of
 * components, a default visibility with exceptions, and coloring groups. Each type has a Parse
 * that builds it from an XML node and a ToXml that writes it back under names decoded from
 * StringTable. BcfComponents delegates to the other types' Parse and ToXml for its children, and
 * every list entry is a BcfComponent. Parsing matches child names case-insensitively and ignores
 * unknown ones, while writing follows a fixed order and leaves out absent parts.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using ZenviNia.BCF;

namespace ZenviNia.BCF;

/// <summary>
/// All four parts are optional. SetupHints and VisibilityInfo stay null, and the two lists stay
/// empty, when their elements are absent.
/// </summary>
internal class BcfComponents : BcfEntity
{
    internal ViewSetupHints SetupHints = null;
    internal BcfComponentVisibility VisibilityInfo = null;
    public override string getKW { get { return ComponentsKeyword; } }
    internal List<BcfComponent> ComponentList = new List<BcfComponent>();
    internal List<BcfComponentsColoring> ColoringList = new List<BcfComponentsColoring>();
    internal static string ComponentsKeyword = StringTable.DecodeString(9573);
    internal BcfComponents() { }
    /// <summary>
    /// Each child of a list element is parsed as a component or a coloring, whatever its own name.
    /// A repeated list element adds to the same list rather than replacing it.
    /// </summary>
    internal static BcfComponents Parse(XmlNode n)
    {
        BcfComponents c = new BcfComponents();
        foreach (XmlNode m in n.ChildNodes)
        {
            if (string.Compare(m.Name, StringTable.DecodeString(9609), true) == 0)
                c.SetupHints = ViewSetupHints.Parse(m);
            else if (string.Compare(m.Name, StringTable.DecodeString(9709), true) == 0)
            {
                foreach (XmlNode x in m.ChildNodes)
                    c.ComponentList.Add(BcfComponent.Parse(x));
            }
            else if (string.Compare(m.Name, StringTable.DecodeString(9667), true) == 0)
                c.VisibilityInfo = BcfComponentVisibility.Parse(m);
            else if (string.Compare(m.Name, StringTable.DecodeString(9516), true) == 0)
            {
                foreach (XmlNode x in m.ChildNodes)
                    c.ColoringList.Add(BcfComponentsColoring.Parse(x));
            }
        }
        return c;
    }
    /// <summary>
    /// Writes hints, the component list, visibility and coloring in that order, skipping null parts
    /// and empty lists.
    /// </summary>
    internal override XmlElement ToXml(XmlDocument xmlDoc, double bcfVersion)
    {
        XmlElement element = xmlDoc.CreateElement(ComponentsKeyword);
        if (SetupHints != null)
            element.AppendChild(SetupHints.ToXml(xmlDoc, bcfVersion));
        if (ComponentList.Count > 0)
        {
            XmlElement child = xmlDoc.CreateElement(StringTable.DecodeString(9528));
            element.AppendChild(child);
            foreach (BcfComponent component in ComponentList)
                child.AppendChild(component.ToXml(xmlDoc, bcfVersion));
        }
        if (VisibilityInfo != null)
            element.AppendChild(VisibilityInfo.ToXml(xmlDoc, bcfVersion));
        else if (bcfVersion < 3)
            element.AppendChild(xmlDoc.CreateElement(StringTable.DecodeString(9482)));
        if (ColoringList.Count > 0)
        {
            XmlElement child = xmlDoc.CreateElement(StringTable.DecodeString(9492));
            element.AppendChild(child);
            foreach (BcfComponentsColoring coloring in ColoringList)
                child.AppendChild(coloring.ToXml(xmlDoc, bcfVersion));
        }
        return element;
    }
}
/// <summary>
/// Three flags kept as attributes, all false by default.
/// </summary>
internal class ViewSetupHints : BcfEntity
{
    internal bool SpacesVisible = false, SpaceBoundariesVisible = false, OpeningsVisible = false;
    public override string getKW { get { return ViewSetupHintsKeyword; } }
    internal static string ViewSetupHintsKeyword = StringTable.DecodeString(9961);
    internal ViewSetupHints() { }
    internal ViewSetupHints(bool spacesVisible, bool spaceBoundariesVisible, bool openingsVisible)
    {
        SpacesVisible = spacesVisible;
        SpaceBoundariesVisible = spaceBoundariesVisible;
        OpeningsVisible = openingsVisible;
    }
    /// <summary>
    /// A missing attribute leaves its flag false. A value that bool.TryParse rejects also gives
    /// false, because TryParse sets its output to false on failure. True and false are accepted in
    /// any case.
    /// </summary>
    internal static ViewSetupHints Parse(XmlNode n)
    {
        ViewSetupHints h = new ViewSetupHints();
        XmlAttribute attribute = n.Attributes[StringTable.DecodeString(9588)];
        if (attribute != null)
            bool.TryParse(attribute.Value, out h.SpacesVisible);
        attribute = n.Attributes[StringTable.DecodeString(9542)];
        if (attribute != null)
            bool.TryParse(attribute.Value, out h.SpaceBoundariesVisible);
        attribute = n.Attributes[StringTable.DecodeString(9561)];
        if (attribute != null)
            bool.TryParse(attribute.Value, out h.OpeningsVisible);
        return h;
    }
    internal override XmlElement ToXml(XmlDocument xmlDoc, double bcfVersion)
    {
        XmlElement element = xmlDoc.CreateElement(ViewSetupHintsKeyword);
        // bool.ToString gives True or False, so ToLower yields the lowercase forms, which Parse
        // also accepts.
        element.SetAttribute(StringTable.DecodeString(9900), SpacesVisible.ToString().ToLower());
        element.SetAttribute(StringTable.DecodeString(9918), SpaceBoundariesVisible.ToString().ToLower());
        element.SetAttribute(StringTable.DecodeString(9873), OpeningsVisible.ToString().ToLower());
        return element;
    }
}
/// <summary>
/// Stores a default visibility for all components plus the components that are exceptions to it.
/// </summary>
internal class BcfComponentVisibility : BcfEntity
{
    internal bool DefaultVisibility = false;
    public override string getKW { get { return VisibilityKeyword; } }
    internal List<BcfComponent> ExceptionList = new List<BcfComponent>();
    internal static string VisibilityKeyword = StringTable.DecodeString(9756);
    internal BcfComponentVisibility() { }
    internal BcfComponentVisibility(bool defaultVisibility)
    {
        DefaultVisibility = defaultVisibility;
    }
    /// <summary>
    /// Reads only the default attribute and the children of the exceptions element, each child
    /// becoming one BcfComponent.
    /// </summary>
    internal static BcfComponentVisibility Parse(XmlNode n)
    {
        BcfComponentVisibility v = new BcfComponentVisibility();
        XmlAttribute attribute = n.Attributes[StringTable.DecodeString(9920)];
        if (attribute != null)
            bool.TryParse(attribute.Value, out v.DefaultVisibility);
        foreach (XmlNode m in n.ChildNodes)
        {
            if (string.Compare(m.Name, StringTable.DecodeString(9941), true) == 0)
            {
                foreach (XmlNode x in m.ChildNodes)
                    v.ExceptionList.Add(BcfComponent.Parse(x));
            }
        }
        return v;
    }
    internal override XmlElement ToXml(XmlDocument xmlDoc, double bcfVersion)
    {
        return BuildVisibilityElement(xmlDoc, VisibilityKeyword, bcfVersion);
    }
    /// <summary>
    /// Takes the element name as a parameter so the same content can be written under another
    /// keyword. The exceptions element appears only when the list is non-empty, but the default
    /// attribute is always set.
    /// </summary>
    internal XmlElement BuildVisibilityElement(XmlDocument xmlDoc, string keyword, double bcfVersion)
    {
        XmlElement element = xmlDoc.CreateElement(keyword);
        if (ExceptionList.Count > 0)
        {
            XmlElement child = xmlDoc.CreateElement(StringTable.DecodeString(9771));
            element.AppendChild(child);
            foreach (BcfComponent component in ExceptionList)
                child.AppendChild(component.ToXml(xmlDoc, bcfVersion));
        }
        element.SetAttribute(StringTable.DecodeString(9784), DefaultVisibility.ToString().ToLower());
        return element;
    }
}
/// <summary>
/// Groups components that share one tint. TintColor stays Color.Empty when no readable color is
/// given.
/// </summary>
internal class BcfComponentsColoring : BcfEntity
{
    public override string getKW { get { return ColoringKeyword; } }
    internal List<BcfComponent> ColoredComponents = new List<BcfComponent>();
    internal Color TintColor = Color.Empty;
    internal static string ColoringKeyword = StringTable.DecodeString(10163);
    internal BcfComponentsColoring() { }
    /// <summary>
    /// components must not be null, since List.AddRange throws ArgumentNullException on null.
    /// </summary>
    internal BcfComponentsColoring(IEnumerable<BcfComponent> components, Color color)
    {
        ColoredComponents.AddRange(components);
        TintColor = color;
    }
    /// <summary>
    /// Every child is parsed as a component, as ToXml writes them.
    /// </summary>
    internal static BcfComponentsColoring Parse(XmlNode n)
    {
        BcfComponentsColoring c = new BcfComponentsColoring();
        XmlAttribute attribute = n.Attributes[StringTable.DecodeString(9845)];
        if (attribute != null)
        {
            try
            {
                // Joins the decoded prefix to the attribute text before calling
                // ColorTranslator.FromHtml. Any exception from an unreadable value is swallowed,
                // leaving TintColor empty.
                c.TintColor = ColorTranslator.FromHtml(StringTable.DecodeString(9815) + attribute.InnerText);
            }
            catch (Exception) { }
        }
        foreach (XmlNode x in n.ChildNodes)
            c.ColoredComponents.Add(BcfComponent.Parse(x));
        return c;
    }
    internal override XmlElement ToXml(XmlDocument xmlDoc, double bcfVersion)
    {
        return BuildColoringElement(xmlDoc, ColoringKeyword, bcfVersion);
    }
    internal XmlElement BuildColoringElement(XmlDocument xmlDoc, string keyword, double bcfVersion)
    {
        XmlElement element = xmlDoc.CreateElement(keyword);
        foreach (BcfComponent component in ColoredComponents)
            element.AppendChild(component.ToXml(xmlDoc, bcfVersion));
        // An empty tint writes no color attribute. Otherwise the first character of the
        // ColorTranslator.ToHtml result is dropped before writing.
        if (TintColor != Color.Empty)
        {
            string color = ColorTranslator.ToHtml(TintColor);
            color = color.Substring(1, color.Length - 1);
            element.SetAttribute(StringTable.DecodeString(9813), color);
        }
        return element;
    }
}
internal class BcfComponent : BcfEntity
{
    /// <summary>
    /// Empty strings stand for absent values: ToXml skips the id attribute and both text children
    /// when they are empty.
    /// </summary>
    internal string ComponentId = "";
    internal string OriginatingSystem = "";
    internal string AuthoringToolId = "";
    internal bool Visible = false, Selected = false;
    public override string getKW { get { return ComponentKeyword; } }
    internal static string ComponentKeyword = StringTable.DecodeString(10092);
    internal BcfComponent() { }
    internal BcfComponent(string componentId)
        : this()
    {
        ComponentId = componentId;
    }
    /// <summary>
    /// Unlike the other Parse methods here, Visible and Selected go through bool.Parse. It throws
    /// FormatException on any value other than true or false.
    /// </summary>
    internal static BcfComponent Parse(XmlNode n)
    {
        BcfComponent c = new BcfComponent();
        XmlAttribute attribute = n.Attributes[StringTable.DecodeString(10129)];
        if (attribute != null)
            c.ComponentId = attribute.Value;
        attribute = n.Attributes[StringTable.DecodeString(10228)];
        if (attribute != null)
            c.Visible = bool.Parse(attribute.Value);
        attribute = n.Attributes[StringTable.DecodeString(10237)];
        if (attribute != null)
            c.Selected = bool.Parse(attribute.Value);
        foreach (XmlNode m in n.ChildNodes)
        {
            if (string.Compare(m.Name, StringTable.DecodeString(10181), true) == 0)
                c.OriginatingSystem = m.InnerText;
            else if (string.Compare(m.Name, StringTable.DecodeString(10203), true) == 0)
                c.AuthoringToolId = m.InnerText;
        }
        return c;
    }
    /// <summary>
    /// Writes only the id attribute and the text children that are non-empty.
    /// </summary>
    internal override XmlElement ToXml(XmlDocument xmlDoc, double bcfVersion)
    {
        XmlElement element = xmlDoc.CreateElement(ComponentKeyword);
        if (!string.IsNullOrEmpty(ComponentId))
            element.SetAttribute(StringTable.DecodeString(10032), ComponentId);
        XmlElement child;
        if (!string.IsNullOrEmpty(OriginatingSystem))
        {
            child = xmlDoc.CreateElement(StringTable.DecodeString(9985));
            child.InnerText = OriginatingSystem;
            element.AppendChild(child);
        }
        if (!string.IsNullOrEmpty(AuthoringToolId))
        {
            child = xmlDoc.CreateElement(StringTable.DecodeString(10007));
            child.InnerText = AuthoringToolId;
            element.AppendChild(child);
        }
        return element;
    }
}
