/*
 * Shared helpers for LandXML readers: angle conversion, namespace-prefix stripping and an empty
 * text constant.
 */
using System;

internal class LandXmlBase
{
    public virtual string Prefix { get { return ""; } }
    protected double NormalizeAngle(double rotationRadians)
    {
        double TWO_PI = 2 * Math.PI;
        double range = (Math.PI / 2) + (TWO_PI - rotationRadians); // North North Est RotationInLandXML is Right Handed, IFC is Left Handed
        // Example: 0 radians gives 2.5π, which wraps to π/2.
        if (range > TWO_PI)
            return range - TWO_PI;
        return range;
    }
    protected static string StripNamespacePrefix(string name)
    {
        if (string.IsNullOrEmpty(name))
            return name;
        int p = name.IndexOf(':');
        // A name with no colon, or a colon at index 0, is returned unchanged.
        if (p <= 0)
            return name;
        return name.Substring(p + 1);
    }
    internal static string EmptyText = "";
}
