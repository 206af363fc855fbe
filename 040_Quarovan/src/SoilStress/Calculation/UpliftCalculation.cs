namespace Quarovan.SoilStress.Calculation
{
    /// <summary>
    /// Executes the calculation for uplift factors.
    /// </summary>
    public class UpliftCalculation
    {
        /// <summary>
        /// Gets or sets the calculation for soilprofile.
        /// </summary>        
        public SoilProfileCalculation SoilProfileCalculation { get; set; }

        /// <summary>
        /// Gets or sets the calculation for hydraulic pressures.
        /// </summary>        
        public HydraulicPressureCalculation HydraulicPressureCalculation { get; set; }

        /// <summary>
        /// Gets the uplift factor.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="z">The z.</param>
        /// <returns>The uplift factor</returns>
        public double GetUpliftFactor(double x, double z)
        {
            double soilWeight = SoilProfileCalculation.GetSoilWeight(x, z);
            double freeWaterPressure = SoilProfileCalculation.GetFreeWaterPressure(x, z);
            double porePressure = HydraulicPressureCalculation.GetPorePressure(x, z);

            // Zero or negative pore pressure returns 999 instead of dividing. Example: soil weight
            // 30, free water pressure 10, pore pressure 20 gives 2.0.
            if (porePressure <= 0)
            {
                return 999.0;
            }

            return (soilWeight + freeWaterPressure) / porePressure;
        }
    }
}
