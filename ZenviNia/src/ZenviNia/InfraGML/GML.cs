using System.Xml.Serialization;

namespace ZenviNia.InfraGML
{
    /// <summary>GML 3.2 attribute group of a property that refers to its value (xlink attributes, nilReason)</summary>
    public interface AssociationAttributeGroup
    {
    }
    /// <summary>GML 3.2 attribute group of a property that owns its value</summary>
    public interface OwnershipAttributeGroup
    {
    }
}

namespace ZenviNia.InfraGML.GML
{
    /// <summary>GML 3.2 AbstractFeature: the base of every feature of a dataset</summary>
    [XmlType(Namespace = "http://www.opengis.net/gml/3.2")]
    public abstract class AbstractFeature
    {
    }
    /// <summary>GML 3.2 AbstractCurve: the base of every curve geometry</summary>
    [XmlType(Namespace = "http://www.opengis.net/gml/3.2")]
    public abstract class AbstractCurve
    {
    }
}
