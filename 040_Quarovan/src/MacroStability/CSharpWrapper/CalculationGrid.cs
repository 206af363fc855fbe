namespace Quarovan.MacroStability.CSharpWrapper
{
    /// <summary>
    /// Grid used for calculation.
    /// </summary>
    public class CalculationGrid
    {
        /// <summary>
        /// The minimal value of point X coordinate (in meters).
        /// </summary>
        public double GridXLeft { get; set; }

        /// <summary>
        /// The maximal value of point X coordinate (in meters).
        /// </summary>
        public double GridXRight { get; set; }

        /// <summary>
        /// The number of points in X direction.
        /// </summary>
        public int GridXNumber { get; set; }

        /// <summary>
        /// The maximal value of point center Z coordinate (in meters).
        /// </summary>
        public double GridZTop { get; set; }

        /// <summary>
        /// The minimal value of point center Z coordinate (in meters).
        /// </summary>
        public double GridZBottom { get; set; }

        /// <summary>
        /// The number of points in Z direction.
        /// </summary>
        public int GridZNumber { get; set; }
    }
}
