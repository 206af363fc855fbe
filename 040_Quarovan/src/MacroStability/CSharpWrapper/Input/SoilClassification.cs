namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Soil classification used for the waternet creator.
    /// </summary>
    public enum SoilClassification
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
