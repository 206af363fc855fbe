/*
 * Looks up Sigma at a distance by linear interpolation between stored points, which the search
 * expects in increasing Distance order.
 */
using System.Collections.Generic;

namespace Quarovan.Geo.Common.Geometry
{
    public class ShearStressCurve
    {
        public List<ShearStress> ShearStresses { get; } = new List<ShearStress>();

        /// <summary>
        /// An empty curve gives 0 and a single point gives its Sigma. Past the last point the last
        /// Sigma is used, and below the first point the first two are extrapolated. Example: points
        /// (0,10) and (2,20) at distance 1 give 0.5·10 + 0.5·20 = 15.
        /// </summary>
        public double GetSigmaAtDistance(double distance)
        {
            var sigma = 0.0;

            if (ShearStresses.Count > 1)
            {
                var ii = 1;
                while ((ii < ShearStresses.Count - 1) && (distance > ShearStresses[ii].Distance))
                {
                    ii++;
                }
                if (distance > ShearStresses[ii].Distance)
                {
                    sigma = ShearStresses[ii].Sigma;
                }
                else
                {
                    var fx2 = (distance - ShearStresses[ii - 1].Distance) / (ShearStresses[ii].Distance - ShearStresses[ii - 1].Distance);
                    return (1 - fx2) * ShearStresses[ii - 1].Sigma + fx2 * ShearStresses[ii].Sigma;
                }
            }
            else if (ShearStresses.Count == 1)
            {
                sigma = ShearStresses[0].Sigma;
            }
            return sigma;
        }
    }
}
