namespace ZenviNia.GH
{
    /// <summary>
    /// The engineering units a component's unit input offers (the input's integer is the enum's
    /// position) and the factor of each: how many of the unit make one base unit (m, m2, m3, N, Nmm,
    /// Pa), so that a value divided by its factor is in the base unit.
    /// </summary>
    public static class Units
    {
        public enum Length { m, mm, cm, ft, inch }
        public enum Area { m2, mm2, ft2, inch2, yd2 }
        public enum Volume { m3, mm3, cm3, ft3, inch3, yd3 }
        public enum Force { N, kN }
        public enum ForcePerLength { NewtonPerMillimetre, KiloNewtonPerMetre }
        public enum Moment { NewtonMillimetre, kNm }
        public enum Stress { Pa, kPa }
        public enum Mass { kg }

        public static readonly double[] LengthFactors = { 1, 1000, 100, 1 / 0.3048, 1 / 0.0254 };

        public static double getAreaUnitFactor(Area unit)
        {
            double[] factors = { 1, 1e6, 1 / (0.3048 * 0.3048), 1 / (0.0254 * 0.0254), 1 / (0.9144 * 0.9144) };
            return factors[(int)unit];
        }
        public static double getVolumeUnitFactor(Volume unit)
        {
            double[] factors = { 1, 1e9, 1e6, 1 / (0.3048 * 0.3048 * 0.3048), 1 / (0.0254 * 0.0254 * 0.0254), 1 / (0.9144 * 0.9144 * 0.9144) };
            return factors[(int)unit];
        }
        public static double getForceUnitFactor(Force unit)
        {
            return unit == Force.kN ? 0.001 : 1;
        }
        public static double getForcePerLengthUnitFactor(ForcePerLength unit)
        {
            // One kilonewton per metre is one newton per millimetre.
            return 1;
        }
        public static double getMomentUnitFactor(Moment unit)
        {
            return unit == Moment.kNm ? 1e-6 : 1;
        }
        public static double GetPressureUnitFactor(Stress unit)
        {
            return unit == Stress.kPa ? 0.001 : 1;
        }
    }
}
