using System.Collections.Generic;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// A curve of shear stresses along a distance.
    /// </summary>
    public class ShearStressCurve
    {
        /// <summary>
        /// Gets the sigma at the given distance by linear interpolation.
        /// </summary>
        /// <param name="distance">The distance.</param>
        /// <returns></returns>
        public double GetSigmaAtDistance(double distance)
        {
            // An empty curve yields 0. A single point yields its sigma at any distance.
            var sigma = 0.0;
            if (ShearStresses.Count > 1)
            {
                var index = 1;
                // Assumes the distances are in ascending order. The loop stops at the last point,
                // so index never passes the final entry.
                while (index < ShearStresses.Count - 1 && distance > ShearStresses[index].Distance)
                {
                    index++;
                }

                if (distance > ShearStresses[index].Distance)
                {
                    // Past the last distance, sigma is held at the final value instead of being
                    // extrapolated.
                    sigma = ShearStresses[index].Sigma;
                }
                else
                {
                    // Distances before the first point extrapolate along the first segment,
                    // because fraction goes negative. Example: points (0,10) and (2,20) at
                    // distance 1 give fraction 0.5 and sigma 15.
                    var fraction = (distance - ShearStresses[index - 1].Distance) /
                                   (ShearStresses[index].Distance - ShearStresses[index - 1].Distance);
                    return (1.0 - fraction) * ShearStresses[index - 1].Sigma + fraction * ShearStresses[index].Sigma;
                }
            }
            else if (ShearStresses.Count == 1)
            {
                sigma = ShearStresses[0].Sigma;
            }
            return sigma;
        }

        /// <summary>
        /// Gets the shear stresses.
        /// </summary>
        /// <value>The shear stresses.</value>
        public List<ShearStress> ShearStresses { get; } = new List<ShearStress>();
    }
}
