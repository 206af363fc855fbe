namespace Quarovan.Standard.Units
{
    class ReliabilityConverter : IUnitConverter
    {
        /// <summary>
        /// Converts the value for display.
        /// </summary>
        /// <param name="value">The value.</param>
        public double GetUserValue(double value)
        {
            // The stored base value is q, and the value shown to the user is the u derived from
            // it.
            return Reliability.GetUFromQ(value);
        }

        /// <summary>
        /// Converts the value back to its original form.
        /// </summary>
        /// <param name="value">The value.</param>
        public double GetBaseValue(double value)
        {
            // Only the q part of the pair derived from u is kept as the base value.
            return Reliability.GetPQFromU(value).q;
        }
    }
}
