/*
 * Limits for slip planes: minimum depth and length, entry and exit X ranges, and allowed
 * directions.
 */
using Quarovan.Geo.Common.Standard;

namespace Quarovan.MacroStability.Data
{
    public class SlipPlaneConstraints
    {
        [Unit(UnitType.Z)]
        public double SlipPlaneMinDepth { get; set; }

        [Unit(UnitType.Z)]
        public double SlipPlaneMinLength { get; set; }

        /// <summary>
        /// The four X range limits default to NaN, while all three direction flags default to true.
        /// </summary>
        public double XLeftMin { get; set; } = double.NaN;

        public double XLeftMax { get; set; } = double.NaN;

        public double XRightMin { get; set; } = double.NaN;

        public double XRightMax { get; set; } = double.NaN;

        public bool AllowSwapLeftRight { get; set; } = true;

        public bool AllowLeftToRight { get; set; } = true;

        public bool AllowRightToLeft { get; set; } = true;
    }
}
