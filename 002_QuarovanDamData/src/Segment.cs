using System.Collections.Generic;
using System.Linq;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A stretch of dike with one set of soil profiles and their probabilities, per failure
    /// mechanism.
    /// </summary>
    public partial class Segment
    {
        public string Name { get; set; }

        public List<SoilGeometryProbability> SoilProfileProbabilities { get; } = new List<SoilGeometryProbability>();

        public void AddSoilProfileProbability(SoilProfile1D soilProfile, double probability, FailureMechanismSystemType? failureMechanismType)
        {
            SoilProfileProbabilities.Add(new SoilGeometryProbability
            {
                SoilProfile = soilProfile,
                Probability = probability,
                SegmentFailureMechanismType = failureMechanismType
            });
        }

        public void AddSoilGeometry2DProbability(string soilGeometry2DName, double probability, FailureMechanismSystemType? failureMechanismType)
        {
            SoilProfileProbabilities.Add(new SoilGeometryProbability
            {
                SoilGeometry2DName = soilGeometry2DName,
                Probability = probability,
                SegmentFailureMechanismType = failureMechanismType
            });
        }

        /// <summary>
        /// The probability of the profile for the mechanism (an entry without mechanism counts for
        /// every mechanism); null when the profile is not in the segment for it.
        /// </summary>
        public double? GetSoilProfileProbability(SoilProfile1D soilProfile, FailureMechanismSystemType? failureMechanismType)
        {
            var entry = SoilProfileProbabilities.FirstOrDefault(p => p.SoilProfile == soilProfile && AppliesTo(p, failureMechanismType));
            return entry?.Probability;
        }

        /// <summary>
        /// The profiles (1D and 2D) of the segment that apply to the mechanism.
        /// </summary>
        public List<SoilGeometryProbability> GetSoilProfileProbabilities(FailureMechanismSystemType? failureMechanismType)
        {
            return SoilProfileProbabilities.Where(p => AppliesTo(p, failureMechanismType)).ToList();
        }

        internal static bool AppliesTo(SoilGeometryProbability probability, FailureMechanismSystemType? failureMechanismType)
        {
            return probability.SegmentFailureMechanismType == null || failureMechanismType == null ||
                   Inner(probability.SegmentFailureMechanismType) == Inner(failureMechanismType);
        }

        /// <summary>
        /// A segment's "Stability" profiles (segments.csv) are those of the inner slope, as the engine takes them.
        /// </summary>
        private static FailureMechanismSystemType? Inner(FailureMechanismSystemType? type) =>
            type == FailureMechanismSystemType.Stability ? FailureMechanismSystemType.StabilityInside : type;

        public override string ToString()
        {
            return Name;
        }
    }
}
