using System.Linq;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.Dam.Data
{
    public partial class Segment
    {
        /// <summary>
        /// The 1D profile of the segment with the highest probability for the mechanism (the first
        /// of equals); null when the segment has none for it.
        /// </summary>
        public SoilProfile1D GetMostProbableProfile(FailureMechanismSystemType? failureMechanismType)
        {
            return GetSoilProfileProbabilities(failureMechanismType).Where(p => p.SoilProfile != null)
                   .OrderByDescending(p => p.Probability).FirstOrDefault()?.SoilProfile;
        }

        /// <summary>
        /// The name of the 2D geometry of the segment with the highest probability for the mechanism
        /// (the first of equals); null when the segment has none for it.
        /// </summary>
        public string GetMostProbableGeometry2DName(FailureMechanismSystemType? failureMechanismType)
        {
            return GetSoilProfileProbabilities(failureMechanismType).Where(p => p.SoilGeometry2DName != null)
                   .OrderByDescending(p => p.Probability).FirstOrDefault()?.SoilGeometry2DName;
        }
    }
}
