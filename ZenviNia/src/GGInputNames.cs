/// <summary>
/// The section and keys under which the IFC export dialog keeps its choices in the document
/// strings. The section and the plane name are those the export reads the model coordinates from.
/// </summary>
static class GGInputNames
{
    internal static readonly string Section = StringTable.DecodeString(6392);
    internal static readonly string PlaneName = StringTable.DecodeString(6396);
    internal const string MVD = nameof(MVD);
    internal const string CplxBreps = nameof(CplxBreps);
    internal const string ExportCurves = nameof(ExportCurves);
    internal const string ExportText = nameof(ExportText);
    internal const string Triangulate = nameof(Triangulate);
    internal const string CoPlanarFaces = nameof(CoPlanarFaces);
    internal const string HideProxies = nameof(HideProxies);
    internal const string WriteStandards = nameof(WriteStandards);
}
