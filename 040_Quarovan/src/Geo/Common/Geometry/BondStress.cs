/*
 * Holds one sigma/tau pair of a bond stress curve, in kN/m2; the parameterless constructor starts
 * both values at zero.
 */
namespace Quarovan.Geo.Common.Geometry
{
    public class BondStress
    {
        public BondStress()
        {
            this.Tau = 0.0;
            this.Sigma = 0.0;
        }

        public BondStress(double tau, double sigma)
        {
            this.Tau = tau;
            this.Sigma = sigma;
        }

        // kN/m2
        public double Sigma { get; set; }

        // kN/m2
        public double Tau { get; set; }
    }
}
