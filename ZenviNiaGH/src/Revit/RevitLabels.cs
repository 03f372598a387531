// The names, nicknames, descriptions and messages the Revit floor and roof components read as UI.*. They are the
// program's own texts and are not part of this source: each stands for its own member name, as the other component
// labels do.
namespace ZenviNia.GH.Revit
{
    /// <summary>
    /// Each constant's value is its own identifier through nameof. Renaming a member therefore also
    /// changes the text a component shows, and the nested classes group the names without adding
    /// anything to the strings.
    /// </summary>
    internal static class RevitLabels
    {
        internal const string Path = nameof(Path);
        internal const string Tag = nameof(Tag);
        internal const string TagDescription = nameof(TagDescription);
        internal const string Parameter = nameof(Parameter);
        internal const string Parameters = nameof(Parameters);
        internal const string Parameter2Description = nameof(Parameter2Description);
        internal const string Brep = nameof(Brep);
        internal static class Optional
        {
            internal const string PreviousNode = nameof(PreviousNode);
            internal const string PreviousNodeDescription = nameof(PreviousNodeDescription);
        }
        /// <summary>
        /// The enclosing class name does not enter the text: BuildingBlocksCategory here yields
        /// just "BuildingBlocksCategory".
        /// </summary>
        internal static class ggTabRevit
        {
            internal const string BuildingBlocksCategory = nameof(BuildingBlocksCategory);
            internal const string CreatePanel = nameof(CreatePanel);
        }
        internal static class Revit
        {
            internal static class BuildingBlocks
            {
                internal const string CreateFloor = nameof(CreateFloor);
                internal const string CreateFloorCommand = nameof(CreateFloorCommand);
                internal const string CreateFloorDescription = nameof(CreateFloorDescription);
                internal const string CreateRoof = nameof(CreateRoof);
                /// <summary>
                /// Unlike CreateFloorCommand and CreateFloorDescription, these two keep a gg
                /// prefix, and nameof puts that prefix into the shown text as well, giving
                /// "ggCreateRoofCommand".
                /// </summary>
                internal const string ggCreateRoofCommand = nameof(ggCreateRoofCommand);
                internal const string ggCreateRoofDescription = nameof(ggCreateRoofDescription);
                internal const string Type = nameof(Type);
                internal const string RevitSlabTypeDescription = nameof(RevitSlabTypeDescription);
                internal const string RevitRoofTypeDescription = nameof(RevitRoofTypeDescription);
                internal const string TypeError = nameof(TypeError);
            }
            internal static class Doors
            {
                /// <summary>
                /// Grouped under Doors, yet its text is just "NonPlanarError", because nameof
                /// yields only the member name and not the class path.
                /// </summary>
                internal const string NonPlanarError = nameof(NonPlanarError);
            }
        }
    }
}
