using System;
using System.Collections.Generic;
using System.ComponentModel;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The stability part of a scenario: the results of the stability calculations per soil profile
    /// (or 2D geometry name), and the water levels of the advanced probabilistic calculation.
    /// </summary>
    public partial class Scenario
    {
        private Dictionary<object, MStabResults?> mStabResults;
        private Dictionary<object, double?> failureProbabilitiesStability;

        /// <summary>The height over which the river level's exceedance frequency falls tenfold.</summary>
        [Browsable(false)]
        public double WaterHeightDecimeringsHoogte { get; set; }

        /// <summary>The highest river level that can occur; null when there is no such limit.</summary>
        [Browsable(false)]
        public double? MaxWaterLevel { get; set; }

        /// <summary>
        /// The river levels of the advanced probabilistic calculation: one decimeringshoogte above
        /// the river level, the river level itself and one below, each at most MaxWaterLevel.
        /// </summary>
        public double[] DetermineProperWaterlevelsForProbabilisticAdvanced()
        {
            var riverLevel = RiverLevel ?? Location.RiverLevel;
            var levels = new[] { riverLevel + WaterHeightDecimeringsHoogte, riverLevel, riverLevel - WaterHeightDecimeringsHoogte };
            for (int i = 0; i < levels.Length; i++)
            {
                if (MaxWaterLevel.HasValue)
                {
                    levels[i] = Math.Min(levels[i], MaxWaterLevel.Value);
                }
            }
            return levels;
        }

        public MStabResults? GetMStabResults(SoilProfile1D soilProfile, string soilGeometry2DName)
        {
            return Get(mStabResults, GetObjectAsKey(soilProfile, soilGeometry2DName));
        }

        public void SetMStabResults(SoilProfile1D soilProfile, string soilGeometry2DName, MStabResults? results)
        {
            mStabResults[GetObjectAsKey(soilProfile, soilGeometry2DName)] = results;
        }

        public double? GetFailureProbabilityStability(SoilProfile1D soilProfile, string soilGeometry2DName)
        {
            return Get(failureProbabilitiesStability, GetObjectAsKey(soilProfile, soilGeometry2DName));
        }

        public void SetFailureProbabilityStability(SoilProfile1D soilProfile, string soilGeometry2DName, double? failureProbability)
        {
            failureProbabilitiesStability[GetObjectAsKey(soilProfile, soilGeometry2DName)] = failureProbability;
        }

        private void ClearStabilityResults()
        {
            mStabResults = new Dictionary<object, MStabResults?>();
            failureProbabilitiesStability = new Dictionary<object, double?>();
        }

        private static T? Get<T>(Dictionary<object, T?> values, object key) where T : struct
        {
            return key != null && values.TryGetValue(key, out var value) ? value : null;
        }
    }
}
