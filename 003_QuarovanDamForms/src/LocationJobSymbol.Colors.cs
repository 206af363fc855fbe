using System.Drawing;

namespace Quarovan.Dam.Forms
{
    public partial class LocationJobSymbol
    {
        /// <summary>
        /// The largest safety factor shown in a colour band; a larger one (no real failure found)
        /// shows gray.
        /// </summary>
        public const double MaximumColoredSafetyFactor = 10;

        /// <summary>
        /// The colours of the safety factors of the locations: none (NaN or negative) white, up to
        /// 1.00 red, to 1.05 orange, to 1.16 yellow, to the maximum lime, beyond it gray.
        /// </summary>
        private void RegisterSafetyFactorColors()
        {
            RegisterColorAndLabel("No safety factor", Color.White, v => double.IsNaN(v) || v < 0);
            RegisterColorAndLabel("<= 1.00", Color.Red, v => v >= 0 && v <= 1.00);
            RegisterColorAndLabel("1.00 - 1.05", Color.Orange, v => v > 1.00 && v <= 1.05);
            RegisterColorAndLabel("1.05 - 1.16", Color.Yellow, v => v > 1.05 && v <= 1.16);
            RegisterColorAndLabel("1.16 - " + MaximumColoredSafetyFactor, Color.Lime, v => v > 1.16 && v <= MaximumColoredSafetyFactor);
            RegisterColorAndLabel("> " + MaximumColoredSafetyFactor, Color.Gray, v => v > MaximumColoredSafetyFactor);
        }
    }
}
