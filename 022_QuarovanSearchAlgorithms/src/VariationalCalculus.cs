namespace Quarovan.SearchAlgorithms
{
    /// <summary>
    /// Represents the actual calculation engine of the extreme search algorithm.
    /// </summary>
    public abstract class VariationalCalculus : ExtremeSearchAlgorithm
    {
        /// <summary>
        /// Evaluates the model.
        /// </summary>
        /// <param name="sample">The model sample.</param>
        public abstract ModelSample Calculation(ModelSample sample);
        
        /// <summary>
        /// Gets the bounds.
        /// </summary>
        /// <param name="genomeIndex">Index of the genome.</param>
        public ComputationalBoundaries GetBounds(int genomeIndex)
        {
            // Indexes the array directly, so ComputationalBoundariesPtr must be assigned and be
            // large enough for genomeIndex.
            return ComputationalBoundariesPtr[genomeIndex];
        }

        /// <summary>
        /// Sets the bounds.
        /// </summary>
        /// <param name="genomeIndex">Index of the genome.</param>
        /// <param name="value">The new bounds.</param>
        public void SetBounds(int genomeIndex, ComputationalBoundaries value)
        {
            ComputationalBoundariesPtr[genomeIndex] = value;
        }

        /// <summary>
        /// Gets or sets the bounds.
        /// </summary>
        /// <value>
        /// The bounds.
        /// </value>
        public ComputationalBoundaries[] ComputationalBoundariesPtr { get; set; }

        /// <summary>
        /// Gets or sets the invalid value that should be 'thrown out'.
        /// </summary>
        /// <value>
        /// The invalid result.
        /// </value>
        public double InvalidResult { get; set; }
    }

    /// <summary>
    /// Represents the bounds of a certain search area.
    /// </summary>
    public struct ComputationalBoundaries
    {
        /// <summary>
        /// The increment.
        /// </summary>
        public double Inc;
        /// <summary>
        /// The minimum value.
        /// </summary>
        public double Min;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComputationalBoundaries"/> struct.
        /// </summary>
        /// <param name="min">The minimum value.</param>
        /// <param name="inc">The increment.</param>
        public ComputationalBoundaries(double min, double inc)
        {
            Min = min;
            Inc = inc;
        }
    }
}
