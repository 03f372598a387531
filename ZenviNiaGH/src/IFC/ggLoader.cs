namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// The start of the components when the Rhino plug-in could not be loaded: the priority instance (its
    /// two databases) is made without the priority load, so that components have a model to write to.
    /// </summary>
    internal class ggLoader
    {
        internal void Start()
        {
            new belvaFenPriority();
        }
    }
}
