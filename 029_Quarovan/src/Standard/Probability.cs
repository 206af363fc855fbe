namespace Quarovan.Standard
{
    /// <summary>
    /// Probability and its complement.
    /// </summary>
    internal struct Probability
    {
        /// <summary>
        /// Probability p and its complement q are stored as separate fields.
        /// </summary>
        public double p;

        public double q;
    }
}
