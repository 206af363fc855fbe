/*
 * Computes an uplift factor at a point: soil weight plus free water pressure from the soil
 * profile, divided by hydraulic pore pressure; both properties must be set first.
 */
using Quarovan.SoilStress.Data;

namespace Quarovan.SoilStress.Calculation
{
    public class UpliftCalculation
    {
        public SoilProfileCalculation SoilProfileCalculation { get; set; }
        public HydraulicPressureCalculation HydraulicPressureCalculation { get; set; }

        public double GetUpliftFactor(double x, double z)
        {
            double soilWeight = SoilProfileCalculation.GetSoilWeight(x, z);
            double waterPressure = SoilProfileCalculation.GetFreeWaterPressure(x, z);
            double porePressure = HydraulicPressureCalculation.GetPorePressure(x, z);
            // Non-positive pore pressure returns 999 instead of dividing.
            if (porePressure <= 0.0)
            {
                return 999;
            }
            double res = (soilWeight + waterPressure) / porePressure;
            return res;
        }
    }
}
