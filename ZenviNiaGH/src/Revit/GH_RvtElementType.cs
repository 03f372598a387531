namespace ZenviNia.GH.Revit
{
    /// <summary>
    /// The Revit element kinds whose description names the panel of a Revit definition component.
    /// </summary>
    public enum GH_RvtElementType { TopMemberVertical, Footing_Spot }
    internal static class GH_RvtElementTypeExtensions
    {
        /// <summary>
        /// The description texts are not part of this source: a kind stands for its own name.
        /// </summary>
        internal static string GetDescription(this GH_RvtElementType type) { return type.ToString(); }
    }
}
