/*
 * Holds the limits on where a slip plane may start and end: minimum and maximum x on each side,
 * flags for swapping or direction, and a minimum depth and length.
 */
using Quarovan.Geo.Common.Standard;

namespace Quarovan.MacroStability.Data
{
    /// <summary>
    /// Container for slip plane constraints
    /// </summary>
    public class SlipPlaneConstraints
    {
        /// <summary>
        /// The x limits start as NaN, and any ordinary comparison with NaN is false.
        /// </summary>
        public double XLeftMin { get; set; } = double.NaN;

        public double XLeftMax { get; set; } = double.NaN;

        public double XRightMin { get; set; } = double.NaN;

        public double XRightMax { get; set; } = double.NaN;

        public bool AllowSwapLeftRight { get; set; } = true;

        public bool AllowLeftToRight { get; set; } = true;

        public bool AllowRightToLeft { get; set; } = true;

        [Unit(UnitType.Length)]
        public double SlipPlaneMinDepth { get; set; }

        [Unit(UnitType.Length)]
        public double SlipPlaneMinLength { get; set; }
    }
}
