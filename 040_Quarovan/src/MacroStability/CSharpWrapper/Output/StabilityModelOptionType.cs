namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    /// <summary>
    /// Stability model of a calculation.
    /// </summary>
    public enum StabilityModelOptionType
    {
        Bishop,
        Spencer,
        UpliftVan
    }
}
