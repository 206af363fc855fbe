namespace Quarovan.SoilStress.Calculation
{
    /// <summary>
    /// Saturation state of the soil at a point.
    /// </summary>
    public enum SoilSaturationType
    {
        Undetermined,
        Saturated,
        Unsaturated
    }
}
