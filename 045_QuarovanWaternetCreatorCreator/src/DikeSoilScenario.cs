namespace Quarovan.WaternetCreator.Creator
{
    /// <summary>
    /// All Dike Soil Scenarios.
    /// </summary>
    public enum DikeSoilScenario
    {
        /// <summary>
        /// Dike built of clay on a layer of clay.
        /// </summary>
        ClayDikeOnClay,

        /// <summary>
        /// Dike built of sand on a layer of clay.
        /// </summary>
        SandDikeOnClay,

        /// <summary>
        /// Dike built of clay on a layer of sand.
        /// </summary>
        ClayDikeOnSand,

        /// <summary>
        /// Dike built of sand on a layer of sand.
        /// </summary>
        SandDikeOnSand,
        HomogenousSand
    }
}
