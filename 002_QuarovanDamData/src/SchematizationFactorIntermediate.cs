using Quarovan.Geotechnics.Soils;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// This class contains information about this material
    /// </summary>
    public class SchematizationFactorIntermediate
    {
        /// <summary>
        /// Instance variables
        /// </summary>
        private SoilProfile1D soilProfile;
        /// <summary>
        /// The fields are plain values with no validation; percentages are summed as given, with no
        /// check that they stay within 0 to 100.
        /// </summary>
        private double safetyFactor;
        private double probPercentage;
        private double summedProbPercentage;

        /// <summary>
        /// Gets or sets the soil profile
        /// </summary>
        public SoilProfile1D SoilProfile
        {
            get { return soilProfile; }
            set { soilProfile = value; }
        }

        /// <summary>
        /// Gets or sets the safety factor
        /// </summary>
        public double SafetyFactor
        {
            get { return safetyFactor; }
            set { safetyFactor = value; }
        }

        /// <summary>
        /// Gets or sets the probperc
        /// </summary>
        public double ProbPercentage
        {
            get { return probPercentage; }
            set { probPercentage = value; }
        }

        /// <summary>
        /// Gets or sets the summed prob percentage
        /// </summary>
        public double SummedProbPercentage
        {
            get { return summedProbPercentage; }
            set { summedProbPercentage = value; }
        }
    }
}
