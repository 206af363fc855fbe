using System;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Regional assessment: judges whether the boezem (the regional waterway) is in open contact
    /// with the aquifer under the dike, a hydraulic shortcut. None when the head in the aquifer
    /// (PL3) is not below the boezem level of the load situation (flood and wind: the top level
    /// Tp, else the high level Hbp), as no boezem water then flows into the aquifer. Otherwise a
    /// shortcut when less than <see cref="MinimalAquitardThickness"/> of heavy enough cover layer
    /// (see <see cref="AquitardEvaluator"/>) lies between the bottom of the boezem and the aquifer:
    /// that bottom is the dredging depth, or the tip of a sheet pile when that reaches deeper.
    /// </summary>
    public class HydraulicShortcutRWEvaluator
    {
        /// <summary>The least cover layer under the boezem bottom that seals it off from the aquifer (m).</summary>
        public const double MinimalAquitardThickness = 2.0;

        /// <summary>
        /// The hydraulic shortcut (a <see cref="HydraulicShortcutType"/>) of the location with the
        /// 1D profile of the geometry; previousChoices[0] holds the <see cref="LoadSituation"/>.
        /// </summary>
        public Enum Evaluate(Location location, SoilGeometry soilGeometry, Enum[] previousChoices)
        {
            var boezemLevel = (LoadSituation) previousChoices[0] == LoadSituation.FloodAndWind ? location.BoezemLevelTp : location.BoezemLevelHbp;
            if (location.HeadPl3.HasValue && location.HeadPl3.Value >= boezemLevel)
            {
                return HydraulicShortcutType.NoBure;
            }
            var boezemBottom = location.DredgingDepth;
            if (location.SheetPileLength > 0 && location.LocalXZSheetPilePoint != null)
            {
                boezemBottom = Math.Min(boezemBottom, location.LocalXZSheetPilePoint.Z - location.SheetPileLength);
            }
            var aquitardThickness = new AquitardEvaluator(soilGeometry.SoilProfile).DetermineAquitardThicknessWithMinimalWeight(boezemBottom, null);
            return aquitardThickness < MinimalAquitardThickness ? HydraulicShortcutType.Bure : HydraulicShortcutType.NoBure;
        }
    }
}
