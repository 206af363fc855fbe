namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The zones of the stability calculation (safety zones of the dike table).
    /// </summary>
    public enum MStabZonesType
    {
        NoZones,
        ZoneAreas,
        ForbiddenZone,
        BishopBruteForce,
        Layer,
        Spencer,
    }
}
