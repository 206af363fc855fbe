namespace Quarovan.WaternetCreator.Creator
{
    /// <summary>
    /// Scenarios for Waternet construction.
    /// </summary>
    public enum WaternetScenario
    {
        /// <summary>
        /// High water level > 0.0m - Summerdike.
        /// </summary>
        WbiHighWater,

        /// <summary>
        /// Low water level &lt; 0.0m - Winterdike.
        /// </summary>
        WbiLowWater,
        Standard,
        Both
    }
}
