using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Calculation
{
    /// <summary>
    /// Represents a simple soilwieghtinterpolation interval.
    /// </summary>
    public class SoilWeightInterpolationInterval
    {
        /// <summary>
        /// Gets or sets the top level.
        /// </summary>
        public double TopLevel { get; set; }

        /// <summary>
        /// Gets or sets the bottom level.
        /// </summary>
        public double BottomLevel { get; set; }

        /// <summary>
        /// Gets or sets the soil belonging to the interval.
        /// </summary>
        public Soil Soil { get; set; }

        /// <summary>
        /// Gets or sets the type of the soil saturation.
        /// </summary>
        public SoilSaturationType SoilSaturation { get; set; }

        /// <summary>
        ///Gets the unit weight of the soil above or below the phreatic level. 
        /// </summary>
        public double GetSoilUnitWeight()
        {
            // Undetermined saturation gives NaN, and that NaN carries into any weight sum that
            // includes it.
            switch (SoilSaturation)
            {
                case SoilSaturationType.Unsaturated:
                    return Soil.AbovePhreaticLevel;
                case SoilSaturationType.Saturated:
                    return Soil.BelowPhreaticLevel;
                default:
                    return double.NaN;
            }
        }
    }

    /// <summary>
    /// The exception is thrown when there are any problems
    /// while dealing with the <see cref="SoilWeightInterpolationProfile"/> class.
    /// </summary>
    public class SoilWeightInterpolationProfileException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SoilWeightInterpolationProfileException"/> class.
        /// </summary>
        /// <param name="message">The message of the exception.</param>
        public SoilWeightInterpolationProfileException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Class that represents a soil nature at a cross section in a 2D material point computation.
    /// Phreatic levels correspond with the boundaries of the <see cref="SoilWeightInterpolationInterval"/>.
    /// </summary>
    public class SoilWeightInterpolationProfile
    {
        /// <summary>
        /// Gets or sets the intervals.
        /// </summary>
        public List<SoilWeightInterpolationInterval> Intervals { get; set; } = new List<SoilWeightInterpolationInterval>();

        /// <summary>
        /// Initializes a new instance of the <see cref="SoilWeightInterpolationProfile" /> class.
        /// This intialisation is based on the Soil.
        /// </summary>
        /// <param name="soilProfile1D">The soil profile 1D.</param>
        public SoilWeightInterpolationProfile(SoilProfile1D soilProfile1D)
        {
            // Sorts the caller's layer list in place. The code below expects index 0 to be the top
            // layer.
            soilProfile1D.Layers.Sort();
            foreach (var soilLayer in soilProfile1D.Layers)
            {
                var interval = new SoilWeightInterpolationInterval
                {
                    TopLevel = soilLayer.TopLevel,
                    BottomLevel = soilLayer.BottomLevel,
                    Soil = soilLayer.Soil,
                    SoilSaturation = SoilSaturationType.Undetermined
                };
                
                Intervals.Add(interval);
            }
        }

        /// <summary>
        /// Inserts the phreatic levels.
        /// </summary>
        /// <param name="phreaticLevels">The phreatic levels to be inserted</param>
        public void InsertPhreaticLevels(List<double> phreaticLevels)
        {
            // Check runs before any split, while Intervals[0] is still the original top layer.
            ThrowWhenSeveralPhreaticLevelsAreDefinedAboveSurfaceLine(phreaticLevels);

            foreach (var phreaticLevel in phreaticLevels)
            {
                // find corresponding interval for splitting
                SoilWeightInterpolationInterval interval = Intervals.Find(p => p.TopLevel > phreaticLevel && p.BottomLevel < phreaticLevel);
                if (interval != null)
                {
                    SplitIntervalAtZ(interval, phreaticLevel);
                }
            }

            AssignSoilSaturationType(phreaticLevels);
        }

        private void AssignSoilSaturationType(List<double> phreaticLevels)
        {
            // case: no phreatic line is defined, unsaturated
            if (phreaticLevels.Count == 0)
            {
                Intervals.ForEach(i => i.SoilSaturation = SoilSaturationType.Unsaturated);
                return;
            }

            AssignSoilSaturationTypeAboveLowestPhreaticLevel(phreaticLevels);

            // Must run after the pass above so that only intervals below the lowest level are
            // still Undetermined.
            AssignSoilSaturationTypeBelowLowestPhreaticLevel();
        }

        private void AssignSoilSaturationTypeBelowLowestPhreaticLevel()
        {
            SoilWeightInterpolationInterval lowestIntervalWithSoilSaturation =
                Intervals
                    .Where(i => i.SoilSaturation != SoilSaturationType.Undetermined)
                    .OrderByDescending(i => i.TopLevel)
                    .LastOrDefault();
            
            foreach (
                var interval in
                Intervals.Where(interval => interval.SoilSaturation == SoilSaturationType.Undetermined))
            {
                // The state flips relative to the interval just above. If none exists, the
                // intervals are saturated.
                interval.SoilSaturation = lowestIntervalWithSoilSaturation != null
                        ? lowestIntervalWithSoilSaturation.SoilSaturation == SoilSaturationType.Saturated
                            ? SoilSaturationType.Unsaturated
                            : SoilSaturationType.Saturated
                        : SoilSaturationType.Saturated;
            }
        }

        private void AssignSoilSaturationTypeAboveLowestPhreaticLevel(List<double> phreaticLevels)
        {
            for (int i = 0; i < phreaticLevels.Count; i++)
            {
                foreach (
                    var interval in
                    Intervals.Where(interval => ComputeDoubles.IsLessThan(phreaticLevels[i], interval.TopLevel, 0.000000001)
                                                && interval.SoilSaturation == SoilSaturationType.Undetermined))
                {
                    var isEven = IsEven(i);
                    interval.SoilSaturation = isEven
                        ? SoilSaturationType.Unsaturated
                        : SoilSaturationType.Saturated;
                }
            }
        }

        private void ThrowWhenSeveralPhreaticLevelsAreDefinedAboveSurfaceLine(List<double> phreaticLevels)
        {
            // More than one level above the top of the profile cannot be handled by the
            // alternation, so this throws.
            if (phreaticLevels.Count(pl => ComputeDoubles.IsLessThan(Intervals[0].TopLevel, pl, 0.000000001)) > 1)
            {
                throw new SoilWeightInterpolationProfileException("Several phreatic levels are defined above the surface line. This is unexpected.");
            }
        }

        private void SplitIntervalAtZ(SoilWeightInterpolationInterval interval, double z)
        {
            var newIntervalAbovePhreatic = new SoilWeightInterpolationInterval
            {
                TopLevel = interval.TopLevel,
                BottomLevel = z,
                Soil = interval.Soil,
                SoilSaturation = SoilSaturationType.Undetermined
            };

            var newIntervalBelowPhreatic = new SoilWeightInterpolationInterval
            {
                TopLevel = z,
                BottomLevel = interval.BottomLevel,
                Soil = interval.Soil,
                SoilSaturation = SoilSaturationType.Undetermined
            };

            Intervals.Add(newIntervalAbovePhreatic);
            Intervals.Add(newIntervalBelowPhreatic);
            Intervals.Remove(interval);

            // Restores the top-to-bottom order that the saturation and weight loops depend on.
            // This also replaces the list instance.
            Intervals = Intervals.OrderByDescending(t => t.TopLevel).ToList();
        }

        private static bool IsEven(int number)
        {
            return number % 2 == 0;
        }
    }
}
