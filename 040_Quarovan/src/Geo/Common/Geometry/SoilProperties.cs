namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// All properties for a <see cref="SoilLayer"/>
    /// </summary>
    public class SoilProperties
    {
        /// <summary>
        /// Get or set the <see cref="SoilType"/>.
        /// </summary>
        public SoilType SoilType { get; set; }

        /// <summary>
        /// Gets or sets the type of strength model to calculate the strength of a soil.
        /// </summary>
        public ShearStrengthModel ShearStrengthModel { get; set; } = ShearStrengthModel.MohrCoulomb;

        /// <summary>
        /// Gets or sets the dilatancy angle (in degrees) of the material.
        /// </summary>
        public double Dilatancy { get; set; } = double.NaN;

        /// <summary>
        /// Gets or sets whole apparent unit weight for situation above phreatic level.
        /// </summary>
        public double UnitWeight { get; set; } = double.NaN;

        /// <summary>
        /// Gets or sets cohesion.
        /// </summary>
        public double Cohesion { get; set; } = double.NaN;

        /// <summary>
        /// Gets or sets Undrained shear strength / Preconsolidation pressure (su/pc).
        /// </summary>
        public double RatioCuPc { get; set; } = double.NaN;

        /// <summary>
        /// Gets or sets the strength increase exponent.
        /// </summary>
        public double StrengthIncreaseExponent { get; set; } = double.NaN;

        /// <summary>
        /// Gets or sets the friction angle in degrees.
        /// </summary>
        public double FrictionAngle { get; set; } = double.NaN;

        /// <summary>
        /// Gets or sets the r-ratio for Mohr-Coulomb CUR.
        /// </summary>
        public double RRatio { get; set; } = 1.0;

        /// <summary>
        /// Gets or sets the stress-dependent bond stress curve.
        /// </summary>
        public BondStressCurve BondStressCurve { get; set; } = new BondStressCurve();

        /// <summary>
        /// Gets or sets the Su table curve.
        /// </summary>
        public SuTableCurve SuTableCurve { get; set; } = new SuTableCurve();

        /// <summary>
        /// Gets or sets the sigma, tau table.
        /// </summary>
        public SigmaTauTable SigmaTauTable { get; set; } = new SigmaTauTable();

        /// <summary>
        /// Gets or sets the rheological coefficient.
        /// </summary>
        public double RheologicalCoefficient { get; set; } = 1.0;

        /// <summary>
        /// Gets or sets the factor that Su will be multiplied with.
        /// </summary>
        public double SuMultiplier { get; set; } = 1.0;

        /// <summary>
        /// Gets or sets the factor that Tau will be multiplied with.
        /// </summary>
        public double TauMultiplier { get; set; } = 1.0;
    }
}
