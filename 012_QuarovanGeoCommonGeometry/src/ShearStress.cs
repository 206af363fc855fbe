/*
 * Holds one point of a shear stress curve, a Distance and its Sigma, both zero by default.
 */
namespace Quarovan.Geo.Common.Geometry
{
    public class ShearStress
    {
        public ShearStress()
        {
            Distance = 0.0;
            Sigma = 0.0;
        }

        public ShearStress(double distance, double sigma)
        {
            Distance = distance;
            Sigma = sigma;
        }

        public double Distance { get; set; }
        public double Sigma { get; set; }
    }
}
