namespace Quarovan.MacroStability.Data
{
    /// <summary>
    /// Shared tolerances, iteration limits and unit conversions for the stability calculation; all
    /// values are compile-time constants.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Gets the accuracy safety factor.
        /// </summary>
        /// <value>
        /// The accuracy safety factor.
        /// </value>
        public const double AccuracySafetyFactor = 0.001;

        /// <summary>
        /// Gets the minimum moment allowed.
        /// </summary>
        /// <value>
        /// The minimum allowed moment.
        /// </value>
        public const double MinimumAllowedMoment = 0.001;

        /// <summary>
        /// Gets the minimum safetyfactor allowed.
        /// </summary>
        /// <value>
        /// The minimum allowed safetyfactor.
        /// </value>
        public const double MinimumAllowedSafetyFactor = 0.001;

        /// <summary>
        /// The maximum iterations for safety factor.
        /// </summary>
        public const int CMaxIterationsFoS = 15;

        /// <summary>
        /// Maximum number of iterations for uplift-moment equilibrium.
        /// </summary>
        public const int CMaxIterUpliftEquilibrium = 20;

        /// <summary>
        /// The relaxation factor for the uplift-moment equilibrium iteration.
        /// </summary>
        public const double RelaxationFactorUpliftMomentEquilibrium = 0.7;

        /// <summary>
        /// The maximum number of Spencer iterations. (To select an appropriate value
        /// for the interslice forces.)
        /// </summary>
        public const int CMaxSpencerIterations = 10;

        /// <summary>
        /// The maximum iterations sigma tau table
        /// </summary>
        public const int CMaxIterationsSigmaTauTable = 5;

        /// <summary>
        /// The accuracy sigma tau table
        /// </summary>
        public const double AccuracySigmaTauTable = 0.01;

        /// <summary>
        /// The accuracy of the Spencer safety factor calculation
        /// </summary>
        public const double CSafetyAccuracySpencer = 0.0001;

        /// <summary>
        /// The accuracy of the function value for evaluating the lamda_spencer in
        /// the  calculation.
        /// </summary>
        public const double CDeltaAccuracySpencer = 0.0001;

        /// <summary>
        /// Minimum slice width
        /// </summary>
        public const double MinimumSliceWidth = 0.001;

        /// <summary>
        /// The f minimum start
        /// </summary>
        public const double FMinStart = 9999.999;

        /// <summary>
        /// To convert degrees to radians.
        /// </summary>
        public const double CDegreeToRad = 0.017453292519943295d; // Pi / 180.0; 

        /// <summary>
        /// The radian to degree
        /// </summary>
        public const double RadianToDegree = 57.29577951308232d; // 180.0 / Pi;

        /// <summary>
        /// A very small value, so that 0.0 versus a number that is very near to zero can be checked
        /// </summary>
        public const double CAlmostZero = 0.000000001;

        /// <summary>
        /// Vertical geometry accuracy
        /// </summary>
        public const double VerticalGeoAccu = 0.01;

        /// <summary>
        /// Constant geometry epsilon.
        /// </summary>
        public const double CGeoEps = 0.0005;

        /// <summary>
        /// The nmax digits vertices
        /// </summary>
        public const int MaxDigitsVertices = 9;

        /// <summary>
        /// The vertical delta for polylines with vertical parts.
        /// </summary>
        public const double DeltaVerticalVerticesDiscontinuous = 9.999999999999999e-05;
    }
}
