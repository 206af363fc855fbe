namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Values of <see cref="ProbabilisticSettings.DpOption"/>, the kind of realization that is tracked.
    /// </summary>
    public static class RealizationType
    {
        /// <summary>
        /// The design point is tracked.
        /// </summary>
        public const int Design = 3;
    }
}
