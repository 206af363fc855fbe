namespace Quarovan.Mathematics
{
    /// <summary>
    /// Bounds calculation for variational values
    /// </summary>
    public struct TBounds
    {
        /// <summary>
        /// Increment bound.
        /// </summary>
        public double Inc;
        /// <summary>
        /// Minimum bound
        /// </summary>
        public double Min;
        public TBounds(double min, double inc)
        {
            // The minimum comes first here, the reverse of the field order.
            Min = min;
            Inc = inc;
        }
    }

    /// <summary>
    /// This class describes the object by which the value of the genome is calculated.
    /// </summary>
    public abstract class VariationalCalculus
    {
        /// <summary>
        /// Holds one entry per genome index. GetBounds and SetBounds index it directly, so it must
        /// be assigned and long enough, or they throw.
        /// </summary>
        public TBounds[] BoundsPtr { get; set; }

        /// <summary>
        ///  default BoundsMin-value
        /// </summary>
        public int DefaultBoundsMin { get; set; }

        /// <summary>
        ///  default BoundsInc-value
        /// </summary>
        public int DefaultBoundsInc { get; set; }

        public double InvalidResult { get; set; }

        /// <summary>
        /// Gets the bounds for determined genome
        /// </summary>
        /// <param name="genomeIndex">The genome index.</param>
        /// <returns>TBounds.</returns>
        public TBounds GetBounds(int genomeIndex)
        {
            // TBounds is a struct, so the caller gets a copy. Changing that copy alters nothing
            // stored until it is passed back through SetBounds.
            return BoundsPtr[genomeIndex];
        }

        /// <summary>
        /// Sets the bounds for the given genome
        /// </summary>
        /// <param name="genomeIndex">The genome index.</param>
        /// <param name="value">The value.</param>
        public void SetBounds(int genomeIndex, TBounds value)
        {
            BoundsPtr[genomeIndex] = value;
        }

        /// <summary>
        /// Calculates the genome.
        /// </summary>
        public abstract void Calculation();
    }
}
