using System.Collections.Generic;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    public class BondStressCurve
    {
        #region + Public methods +

        public List<BondStress> BondStresses { get; } = new List<BondStress>();

        /// <summary>
        /// Assigns the bond stress curve in line with another bond stress curve.
        /// </summary>
        /// <param name="bondStressCurve">The bond stress curve to assign from.</param>
        public void Assign(BondStressCurve bondStressCurve)
        {
            // Each point is copied into a new BondStress, so later edits to either curve stay
            // apart.
            this.BondStresses.Clear();
            foreach (BondStress bondStress in bondStressCurve.BondStresses)
            {
                this.BondStresses.Add(new BondStress(bondStress.Tau, bondStress.Sigma));
            }
        }

        /// <summary>
        /// Checks whether the bond stress curve is in line with another bond stress curve.
        /// </summary>
        /// <param name="bondStressCurve">The bond stress curve to check with.</param>
        /// <returns>Boolean indicating whether the bond stress curves are in line.</returns>
        public bool IsEqual(BondStressCurve bondStressCurve)
        {
            // The comparison is order-sensitive, with a tolerance of 0.0001 on each value.
            if (this.BondStresses.Count != bondStressCurve.BondStresses.Count)
            {
                return false;
            }

            for (int i = 0; i < this.BondStresses.Count; i++)
            {
                if (!this.BondStresses[i].Tau.AlmostEquals(bondStressCurve.BondStresses[i].Tau, 0.0001)
                    || !this.BondStresses[i].Sigma.AlmostEquals(bondStressCurve.BondStresses[i].Sigma, 0.0001))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets the tau value at a given sigma.
        /// </summary>
        /// <param name="sigma">The sigma value to get the corresponding tau from.</param>
        /// <returns>The corresponding tau value to the supplied sigma.</returns>
        public double GetTauAtSigma(double sigma)
        {
            double result = 0.0;

            // Assumes points sorted by ascending sigma. An empty curve gives 0; one point gives
            // its tau for any sigma.
            if (this.BondStresses.Count > 1)
            {
                int index = 1;
                // Starting at 1 keeps index - 1 valid; the loop never goes past the last point.
                for (; index < this.BondStresses.Count - 1; index++)
                {
                    if (sigma <= this.BondStresses[index].Sigma)
                    {
                        break;
                    }
                }

                // Beyond the last sigma, tau stays at the last value.
                if (sigma > this.BondStresses[index].Sigma)
                {
                    result = this.BondStresses[index].Tau;
                }
                else
                {
                    // With points sigma 0/tau 0 and sigma 10/tau 5, sigma 4 gives p = 0.4 and tau
                    // = 2. Below the first sigma p is negative, so it extrapolates.
                    double p = (sigma - this.BondStresses[index - 1].Sigma) /
                               (this.BondStresses[index].Sigma - this.BondStresses[index - 1].Sigma);
                    return (1 - p) * this.BondStresses[index - 1].Tau + (p * this.BondStresses[index].Tau);
                }
            }
            else if (this.BondStresses.Count == 1)
            {
                result = this.BondStresses[0].Tau;
            }

            return result;
        }
        #endregion
    }
}
