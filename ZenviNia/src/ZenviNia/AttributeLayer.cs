namespace ZenviNia
{
    /// <summary>
    /// A Rhino layer read for the IFC attributes its user strings give.
    /// </summary>
    internal class AttributeLayer
    {
        internal Rhino.DocObjects.Layer mLayer;
        internal AttributeLayer(Rhino.DocObjects.Layer layer) { mLayer = layer; }
    }
}
