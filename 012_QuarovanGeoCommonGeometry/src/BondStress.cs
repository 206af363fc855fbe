/*
 * Holds one pair of values, Tau and Sigma, that BondStressCurve treats as a point on its curve.
 * Both values start at zero.
 */
namespace Quarovan.Geo.Common.Geometry
{
    public class BondStress
    {
        public BondStress()
        {
            Tau = 0.0;
            Sigma = 0.0;
        }

        public BondStress(double tau, double sigma)
        {
            Tau = tau;
            Sigma = sigma;
        }

        public double Sigma { get; set; }
        public double Tau { get; set; }
    }
}
