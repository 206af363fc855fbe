using System;

namespace Quarovan.MacroStability.Data
{
    public class Constants
    {
        // For convergence option in MStab
        public const int CMaxIter = 15;
        /// <summary>
        /// Upper bound on iterations of the uplift equilibrium loop; relaxation factor 0.7 means
        /// each step takes 70% of the computed change, damping oscillation.
        /// </summary>
        public const int CMaxIterUpliftEquilibrium = 20;
        public const double RelaxationFactorUpliftMomentEquilibrium = 0.7;
        // Parameters for iteration process in Spencer method
        public const int CMaxSpencerIterations = 10;
        /// <summary>
        /// Spencer iteration stops once both the safety factor and the delta change by less than
        /// 0.0001, or after CMaxSpencerIterations.
        /// </summary>
        public const double CSafetyAccuracySpencer = 0.0001;
        public const double CDeltaAccuracySpencer = 0.0001;
        // Minimum slice width when calculating the uplift pressure using the Kruse or Van method
        // If the slice width is smaller, then the slice is not taken into account anymore.
        public const double MinimumSliceWidth = 0.001;

        /// <summary>
        /// Start value for a minimum search, larger than any realistic safety factor so the first
        /// real result replaces it.
        /// </summary>
        public const double FMinStart = 9999.999;           // Minimum safety factor

        /// <summary>
        /// Multiply degrees by this to get radians, e.g. 90 * CDegreeToRad = pi/2.
        /// </summary>
        public const double CDegreeToRad = Math.PI / 180.0;
        public const double RadianToDegree = 180 / Math.PI;
        public const double CAlmostZero = 0.000000001;      // Used for comparison when geometry coordinates are very small.
        public const double VerticalGeoAccu = 0.01;         // Vertical tolerance (checking whether points are below eachother).

        /// <summary>
        /// 0.0005 m, so two coordinates closer than half a millimetre count as equal.
        /// </summary>
        public const double CGeoEps = 0.0005; // Tolerance for geometric calculations in meters (0.05 cm)
        public const double CMaxCoor = 99999999.99; // Max coordinate as is displayed in PersistableStructure
    }
}
