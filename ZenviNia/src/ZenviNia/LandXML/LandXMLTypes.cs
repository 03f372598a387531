using System.Xml.Serialization;

namespace ZenviNia.LandXML
{
    /// <summary>LandXML 1.2 simple type clockwise: the turning sense of a curve</summary>
    [XmlType(Namespace = "http://www.landxml.org/schema/LandXML-1.2")]
    public enum clockwise
    {
        cw,
        ccw,
    }

    /// <summary>LandXML 1.2 simple type spiralType</summary>
    [XmlType(Namespace = "http://www.landxml.org/schema/LandXML-1.2")]
    public enum spiralType
    {
        biquadratic,
        bloss,
        clothoid,
        cosine,
        cubic,
        sinusoid,
        revBiquadratic,
        revBloss,
        revCosine,
        revSinusoid,
        sineHalfWave,
        biquadraticParabola,
        cubicParabola,
        japaneseCubic,
        radioid,
        weinerBogen,
    }

    /// <summary>LandXML 1.2 simple type stateType</summary>
    [XmlType(Namespace = "http://www.landxml.org/schema/LandXML-1.2")]
    public enum stateType
    {
        abandoned,
        destroyed,
        existing,
        proposed,
    }

    /// <summary>LandXML 1.2 simple type surfTypeEnum</summary>
    [XmlType(Namespace = "http://www.landxml.org/schema/LandXML-1.2")]
    public enum surfTypeEnum
    {
        TIN,
        grid,
    }

    /// <summary>LandXML 1.2 simple type staIncrement: the direction of station values along an alignment</summary>
    [XmlType(Namespace = "http://www.landxml.org/schema/LandXML-1.2")]
    public enum staIncrement
    {
        increasing,
        decreasing,
    }

    /// <summary>LandXML 1.2 simple type angularType</summary>
    [XmlType(Namespace = "http://www.landxml.org/schema/LandXML-1.2")]
    public enum angularType
    {
        radians,
        grads,
        [XmlEnum("decimal degrees")]
        decimal_degrees,
        [XmlEnum("decimal dd.mm.ss")]
        decimal_dd_mm_ss,
    }

    /// <summary>LandXML 1.2 simple type impLinear: imperial linear units</summary>
    [XmlType(Namespace = "http://www.landxml.org/schema/LandXML-1.2")]
    public enum impLinear
    {
        foot,
        USSurveyFoot,
        inch,
        mile,
    }

    /// <summary>LandXML 1.2 simple type metLinear: metric linear units</summary>
    [XmlType(Namespace = "http://www.landxml.org/schema/LandXML-1.2")]
    public enum metLinear
    {
        millimeter,
        centimeter,
        meter,
        kilometer,
    }

    /// <summary>LandXML 1.2 simple type pipeNetworkType</summary>
    [XmlType(Namespace = "http://www.landxml.org/schema/LandXML-1.2")]
    public enum pipeNetworkType
    {
        sanitary,
        storm,
        water,
        other,
    }
}
