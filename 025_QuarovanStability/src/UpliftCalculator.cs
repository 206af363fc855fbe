/*
 * Computes an uplift ratio at x. It takes a 1D profile from the 2D profile and divides total
 * vertical pressure by pore pressure at the top of the highest aquifer.
 */
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Soils;
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Units;


namespace Quarovan.Stability
{
    public class UpliftCalculator
    {
        public SoilProfile2D SoilProfile2D { get; set; }
        public Waternet Waternet { get; set; }

        public double DetermineUpliftPotentialAtXAtTopOfHighestAquiferFromA2DProfile(double x)
        {

            SoilProfile1D profile = SoilProfile2D.GetSoilProfile1D(x);
            double z = profile.GetTopLevelOfHighestAquifer();
           
            if (this.Waternet.PhreaticLine != null)
            {
                
                double yMaaiveveld = this.Waternet.PhreaticLine.GetZAtX(x);

                // The phreatic level at x is the water level used for the total pressure.
                double downPressureAtTopOfLayer = profile.GetTotalPressure(z, yMaaiveveld, this.Waternet.UnitWeight);
                double upPressureAtTopOfLayer = this.Waternet.PorePressureFromPiezoLevelLines(x, z);
                
                if (upPressureAtTopOfLayer <= 0)
                {
                    // 999 is returned when pore pressure is zero or negative, and also when there
                    // is no phreatic line.
                    return 999;
                }

                // For example, 150 down over 100 up gives 1.5.
                return downPressureAtTopOfLayer / upPressureAtTopOfLayer;
            }

            return 999;
        }
    }
}
