namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Class that describes a particular point with yield stress on a yield stress line.
    /// </summary>
    public class YieldStressPoint
    {
        /// <summary>
        /// Gets or sets the x coordinate of the position where the yield stress will act.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the z coordinate of the position where the yield stress will act.
        /// </summary>
        public double Z { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the x and z coordinates are above the yield stress line. This is exclusive with Below Line.
        /// </summary>
        public bool AboveLine { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the x and z coordinates are below the yield stress line. This is exclusive with Above Line.
        /// </summary>
        public bool BelowLine { get; set; }

        /// <summary>
        /// Gets or sets the stress value at the x and z coordinates.
        /// </summary>
        public double Value { get; set; }
    }
}
