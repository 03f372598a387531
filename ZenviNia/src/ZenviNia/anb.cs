namespace ZenviNia
{
    /// <summary>
    /// A Rhino layer read for the IFC attributes its user strings give.
    /// </summary>
    internal class anb
    {
        internal Rhino.DocObjects.Layer mLayer;
        internal anb(Rhino.DocObjects.Layer layer) { mLayer = layer; }
    }
}
