namespace Quarovan.Stability.Calculation.Inner
{
    /// <summary>
    /// Zone numbers as TZones.GetZoneNr returns them.
    /// </summary>
    public enum TCalculatedZones
    {
        cz1CriticalCylinder = 1,
        cz2RemoldingUserThin = 2,
        cz3RemoldingCritical = 3,
        cz4Remolding = 4
    }
}
