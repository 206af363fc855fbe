namespace Quarovan.WaternetCreator.Creator
{
    /// <summary>
    /// Definition of Constants.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Minimum of the Leakage Adjustment.
        /// </summary>
        public const double MinLeakageLength = 1.0;

        /// <summary>
        /// Minimum of the Penetration Length.
        /// </summary>
        public const double MinPenetrationLength = 0.0;

        /// <summary>
        /// Minimum of the Offset under the Outer Crest.
        /// </summary>
        public const double MinOffsetUnderOuterCrestLine = 0.0;

        /// <summary>
        /// Minimum of the Offset under the Inner Crest.
        /// </summary>
        public const double MinOffsetUnderInnerCrestLine = 0.0;

        /// <summary>
        /// Almost zero, for example for the Lane Factor.
        /// </summary>
        public const double CAlmostZero = 1e-9;

        /// <summary>
        /// Minimum value for unit weight water.
        /// </summary>
        public const double CMinUnitWeightWater = 8.0;

        /// <summary>
        /// Maximum value for unit weight water.
        /// </summary>
        public const double CMaxUnitWeightWater = 15.0;

        /// <summary>
        /// Suffix appended to a message when a value falls below its limit; the leading space
        /// separates it from the preceding text, and {0} takes the limit through string.Format, so
        /// a limit of 8.0 gives " (&lt;8)".
        /// </summary>
        internal const string CLessWarning = " (<{0})";
        /// <summary>
        /// Counterpart for values above their limit; a limit of 15.0 gives " (&gt;15)".
        /// </summary>
        internal const string CMoreWarning = " (>{0})";
    }
}
