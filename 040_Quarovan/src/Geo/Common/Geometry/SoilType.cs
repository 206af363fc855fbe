namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Classification of a soil.
    /// </summary>
    public enum SoilType
    {
        Sand,
        Loam,
        Clay,
        Peat,
        Gravel,
        TertClay,
        SandyLoam,
        ClayeySand
    }
}
