/// <summary>
/// Carries deviation, angle-scale and angle tolerances plus a cubic-transition flag into alignment
/// generation.
/// </summary>
internal class ConversionTolerances
{
    public bool ForceCubicTransitions;
    public double DeviationTolerance = 0.005;
    public double AngleScale = 1;
    public double AngleToleranceRadians = 0.0017453292519943296;

    public ConversionTolerances()
    {

    }
}
