namespace Quarovan.MacroStability.CSharpWrapper
{
    /// <summary>
    /// Represents a point containing x and z coordinate.
    /// </summary>
    public class Point2D
    {
        /// <summary>
        /// Creates a new instance of <see cref="Point2D"/>.
        /// </summary>
        /// <param name="x">X value.</param>
        /// <param name="z">Z value.</param>
        public Point2D(double x, double z)
        {
            // Immutable: both coordinates are fixed at construction.
            X = x;
            Z = z;
        }

        /// <summary>
        /// Gets the x coordinate.
        /// </summary>
        public double X { get; }

        /// <summary>
        /// Gets the z coordinate.
        /// </summary>
        public double Z { get; }
    }
}
