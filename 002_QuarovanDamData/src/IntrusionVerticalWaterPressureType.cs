namespace Quarovan.Dam.Data
{
    /// <summary>
    /// How the vertical water pressure in an intrusion layer is taken.
    /// </summary>
    public enum IntrusionVerticalWaterPressureType
    {
        Standard,
        Linear,
        FullHydroStatic,
        HydroStatic,
        SemiTimeDependent,
    }
}
