namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// The inputs of the horizontal alignment segment components, whose names serve as their nicknames.
    /// </summary>
    public enum HorizontalCurveAxis { Start, Direction, Length, Radius }
}
