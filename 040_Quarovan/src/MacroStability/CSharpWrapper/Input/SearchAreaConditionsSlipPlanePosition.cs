namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Low or high position of the slip planes of the automatic search area.
    /// </summary>
    public enum SearchAreaConditionsSlipPlanePosition
    {
        High,
        Low
    }
}
