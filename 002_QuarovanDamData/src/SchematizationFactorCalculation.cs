using System;
using System.Linq;
using Quarovan.Standard;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The kinds of schematization factor: for the representative 1D profile.
    /// </summary>
    public enum SchematizationType
    {
        SF_1DRepresentative,
    }

    /// <summary>
    /// The schematization factor of a location, with its representative (basic) profile.
    /// </summary>
    public class RWSchematizationFactorResult
    {
        public string LocationName { get; set; }
        public SchematizationType SchematizationType { get; set; }
        public string SoilProfileName { get; set; }
        public double SummedProfileProbability { get; set; }
        public double SchematizationFactor { get; set; }
        public double DetrimentFactor { get; set; }
        public CalculationResult CalculationResult { get; set; }
    }

    /// <summary>
    /// Determines the schematization factor of a location from the results of its regional scenarios.
    /// The decisive scenario is the succeeded one with the lowest safety factor. Its profiles, from
    /// high to low safety factor, are summed until the required probability is reached: that
    /// profile is the representative one. A safety factor F has the failure probability
    /// Phi(-(F - 0.48) / 0.13); the allowed probability is that of the detriment factor. The
    /// schematization factor is the first step from the smallest factor (up to the largest) at which
    /// the failure probability of the decisive scenario, with the safety factors of its profiles
    /// divided by the factor, reaches the allowed probability.
    /// </summary>
    public class SchematizationFactorCalculation
    {
        private const double SafetyFactorAtReliabilityZero = 0.48;
        private const double SafetyFactorPerReliability = 0.13;

        public Location Location { get; set; }
        public RWScenariosResult ScenariosResult { get; set; }
        public SchematizationFactorData SchematizationFactorData { get; set; }
        public double DetrimentFactor { get; set; }

        public double DetermineAllowedProbabilty()
        {
            return FailureProbability(DetrimentFactor);
        }

        public RWSchematizationFactorResult CalculateSchematizationFactorResultForType(SchematizationType schematizationType)
        {
            var result = new RWSchematizationFactorResult
            {
                LocationName = Location.Name,
                SchematizationType = schematizationType,
                DetrimentFactor = DetrimentFactor,
                CalculationResult = CalculationResult.RunFailed
            };
            var decisiveScenario = ScenariosResult.RWScenarioResults.Where(s => s.CalculationResult == CalculationResult.Succeeded)
                                                  .OrderBy(s => s.SafetyFactor).FirstOrDefault();
            var profileResults = decisiveScenario?.RWScenarioProfileResults.Where(p => p.CalculationResult == CalculationResult.Succeeded).ToList();
            if (profileResults == null || profileResults.Count == 0)
            {
                return result;
            }

            var intermediates = new SchematizationFactorIntermediateList();
            intermediates.SchematizationFactorIntermediates.AddRange(profileResults.Select(p => new SchematizationFactorIntermediate
            {
                SoilProfile = p.SoilGeometryProbability.SoilProfile,
                SafetyFactor = p.SafetyFactor,
                ProbPercentage = p.SoilGeometryProbability.Probability
            }));
            intermediates.SortBySafetyFactor();
            intermediates.SumSoilProfileProbabilities();
            var basic = intermediates.SchematizationFactorIntermediates[intermediates.GetBasicSchematization(SchematizationFactorData.RequiredProbability)];

            var allowedProbability = DetermineAllowedProbabilty();
            var factor = SchematizationFactorData.SchematizationFactorMin;
            while (factor < SchematizationFactorData.SchematizationFactorMax &&
                   ScenarioFailureProbability(profileResults, factor) < allowedProbability)
            {
                factor = Math.Min(factor + SchematizationFactorData.SchematizationFactorDelta, SchematizationFactorData.SchematizationFactorMax);
            }

            result.SoilProfileName = basic.SoilProfile.Name;
            result.SummedProfileProbability = basic.SummedProbPercentage;
            result.SchematizationFactor = Math.Round(factor, 10);
            result.CalculationResult = CalculationResult.Succeeded;
            return result;
        }

        private static double ScenarioFailureProbability(System.Collections.Generic.IEnumerable<RWScenarioProfileResult> profileResults, double factor)
        {
            return profileResults.Sum(p => p.SoilGeometryProbability.Probability / 100.0 * FailureProbability(p.SafetyFactor / factor));
        }

        private static double FailureProbability(double safetyFactor)
        {
            var reliability = (safetyFactor - SafetyFactorAtReliabilityZero) / SafetyFactorPerReliability;
            return Probabilistic.Probabilistic.NormalDistribution(-reliability);
        }
    }
}
