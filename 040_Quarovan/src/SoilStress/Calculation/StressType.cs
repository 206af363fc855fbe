namespace Quarovan.SoilStress.Calculation
{
    /// <summary>
    /// Kind of stress along a vertical.
    /// </summary>
    public enum StressType
    {
        TotalStress,
        TotalPorePressure
    }
}
