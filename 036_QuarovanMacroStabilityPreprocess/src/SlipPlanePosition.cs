namespace Quarovan.MacroStability.Preprocessing
{
    /// <summary>
    /// Enumeration of available slip plane positions
    /// </summary>
    public enum SlipPlanePosition
    {
        /// <summary>
        /// High position
        /// </summary>
        High,
        /// <summary>
        /// Low position
        /// </summary>
        Low
    }
}
