namespace Quarovan.Standard
{
	/// <summary>
	/// Physics Constants.
	/// </summary>
	public class Physics
	{
		/// <summary>
		/// The factor micrometer to meter.
		/// </summary>
		public const double FactorMicroMeterToMeter = 1E-6;

		/// <summary>
		/// The factor meter to micrometer.
		/// </summary>
		public const double FactorMeterToMicroMeter = 1E6;

		/// <summary>
		/// The gravity constant.
		/// </summary>
		public const double GravityConstant = 9.81;

	    /// <summary>
        /// The Density of water at 20 degrees celcius.
        /// </summary>
        public const double WaterDensity = 1e3;

        /// <summary>
        /// The Cinematic viscosity of water at 20 degrees celcius.
        /// </summary>
        public const double WaterViscosity = 1.33e-6;

	    /// <summary>
	    /// The Unit weight of water.
	    /// </summary>
	    public const double UnitWeightOfwater = GravityConstant;
    }
}
