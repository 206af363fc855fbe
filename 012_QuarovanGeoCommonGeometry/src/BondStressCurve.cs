/*
 * Finds Tau for a given Sigma by linear interpolation between the points in BondStresses. The scan
 * expects the list to be sorted by ascending Sigma. An empty curve gives 0, and a curve with one
 * point gives that point's Tau.
 */
using System.Collections.Generic;

namespace Quarovan.Geo.Common.Geometry
{
    public class BondStressCurve
    {
        public List<BondStress> BondStresses { get; } = new List<BondStress>();


        public double GetTauAtSigma(double sigma)
        {
            double result = 0;
            if (BondStresses.Count > 1)
            {
                int i = 1;
                while ((i < BondStresses.Count - 1) && (sigma > BondStresses[i].Sigma))
                {
                    i++;
                }

                // This branch can only be taken at the last point, so past the end of the curve
                // Tau is held at its last value.
                if (sigma > BondStresses[i].Sigma)
                {
                    result = BondStresses[i].Tau;
                }
                else
                {
                    // Example: with points (Sigma 0, Tau 10) and (Sigma 10, Tau 20), a sigma of 4
                    // gives dfrac 0.4 and a result of 0.6*10 + 0.4*20 = 14. Below the first point
                    // dfrac goes negative, which extends the first segment.
                    double dfrac = (sigma - BondStresses[i - 1].Sigma) /
                                   (BondStresses[i].Sigma - BondStresses[i - 1].Sigma);
                    return ((1 - dfrac) * BondStresses[i - 1].Tau) + (dfrac * BondStresses[i].Tau);
                }
            }
            else if (BondStresses.Count == 1)
            {
                result = BondStresses[0].Tau;
            }

            return result;
        }
    }
}
