namespace ZenviNia.GH.Revit
{
    /// <summary>
    /// Revit categories and usages offered by the Revit definition components as named integer inputs.
    /// </summary>
    public enum RevitArchCategories { Casework, Ceiling, Column, CurtainPanel, Door, Floor, Furniture, FurnitureSystem, GenericModel, LightingFixture, Railing, Ramp, Roof, Stair, Wall }
    public enum RevitArchAdaptiveCategories { Column, CurtainPanel, Door, Furniture, GenericModel }
    public enum RevitStructCategories { StructConnections, StructuralColumns, StructuralFoundation, StructuralFraming, StructuralStiffener }
    public enum RevitStructGenericModelCategories { Column, Connection, Foundation, Framing, Stiffener }
    public enum RevitStructuralInstanceUsage { Brace, Column, Girder, HorizontalBracing, Joist, KickerBracing, Other, Purlin, Rafter, TrussChord }
    /// <summary>
    /// Index 0 is the girder usage.
    /// </summary>
    public enum RevitStructuralFramingUsage { Girder, Secondary, Tertiary, VerticalBracing, PlanBracing, KickerBracing, Other }
    /// <summary>
    /// Indices 0 to 8 are cardinal points 1 to 9 of the section, index 9 its default point.
    /// </summary>
    public enum RvtJustification { BottomLeft, BottomCenter, BottomRight, MiddleLeft, MiddleCenter, MiddleRight, TopLeft, TopCenter, TopRight, Default }
    public enum RevitViewDiscipline { Architectural }
    public enum RevitPlaneViewNature { General, Area }
    public enum RevitMaterialLayerFunction { Structure, ThermalAirLayer }
}
