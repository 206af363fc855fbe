/*
 * Represents a normal distribution with Mean and Deviation, cut off outside Minimum and Maximum
 * and rescaled. Each method standardizes the bounds and takes the normal mass below Minimum (pA)
 * and above Maximum (qB). It then scales by c, the reciprocal of the mass kept between the bounds.
 */
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using System;

namespace Quarovan.Probabilistic.Distributions
{
    [XmlOldName("Quarovan.Probabilistic.TruncatedNormalDistribution")]
    public class TruncatedNormalDistribution : Distribution
    {
        public override double GetXFromU(double u, IStochastProperties stochast)
        {
            // a and b should be in standard normal units
            var a = (stochast.Minimum - stochast.Mean) / stochast.Deviation;
            var b = (stochast.Maximum - stochast.Mean) / stochast.Deviation;

            var pA = Reliability.GetPQFromU(a).p;
            var qB = Reliability.GetPQFromU(b).q;

            var c = 1 / (1 - pA - qB);

            var pq = Reliability.GetPQFromU(u);

            double value;
            // Uses the upper tail when q < 0.5 and the lower tail otherwise. Example: Mean 0,
            // Deviation 1, Minimum 0 and a far Maximum give pA 0.5, qB about 0 and c about 2. u =
            // 0 has q = 0.5, so the second branch looks up the u with exceedance 0.75 and flips
            // it, giving about 0.674, the median of a half-normal.
            if (pq.q < 0.5)
            {
                value = Reliability.GetUFromQ(pq.q / c + qB);
            }
            else
            {
                value = -Reliability.GetUFromQ(pq.p / c + pA);
            }

            return stochast.Mean + value * stochast.Deviation;
        }

        public override double GetUFromX(double x, IStochastProperties stochast)
        {
            // a and b should be in standard normal units
            var a = (stochast.Minimum - stochast.Mean) / stochast.Deviation;
            var b = (stochast.Maximum - stochast.Mean) / stochast.Deviation;

            var pA = Reliability.GetPQFromU(a).p;
            var qB = Reliability.GetPQFromU(b).q;

            var c = 1 / (1 - pA - qB);

            // The exceedance of x under the full normal, minus the mass cut off above Maximum and
            // scaled by c, is its exceedance inside the truncated range; that value is then turned
            // into u.
            return Reliability.GetUFromQ((Reliability.GetPQFromU((x - stochast.Mean) / stochast.Deviation).q - qB) * c);
        }

        public override double GetPDF(double x, IStochastProperties stochast)
        {
            if (x < stochast.Minimum || x > stochast.Maximum)
            {
                return 0;
            }

            // a and b should be in standard normal units
            var a = (stochast.Minimum - stochast.Mean) / stochast.Deviation;
            var b = (stochast.Maximum - stochast.Mean) / stochast.Deviation;

            var pA = Reliability.GetPQFromU(a).p;
            var qB = Reliability.GetPQFromU(b).q;

            var c = 1 / (1 - pA - qB);

            var d = 1 / (stochast.Deviation * Math.Sqrt(2 * Math.PI)); // gaussian normalization
            var exponent = -(x - stochast.Mean) * (x - stochast.Mean) / (2 * stochast.Deviation * stochast.Deviation);

            // The plain normal density times c, so the area between the bounds is 1.
            return c * d * Math.Exp(exponent);
        }
        
        public override bool IsVarying(IStochastProperties stochast)
        {
            return !(stochast.Deviation == 0);
        }

        public override StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {
            var values = new System.Collections.Generic.List<StochastValue>();

            // NaN bounds add no points. Each present bound gets a point on the bound with its
            // density and one 1e-7 outside with density 0, so the cut shows as a jump.
            if (!double.IsNaN(stochast.Minimum))
            {
                values.Add(new StochastValue(stochast.Minimum - 1e-7, 0, 0));
                values.Add(new StochastValue(stochast.Minimum, GetPDF(stochast.Minimum, stochast), 0));
            }

            if (!double.IsNaN(stochast.Maximum))
            {
                values.Add(new StochastValue(stochast.Maximum, GetPDF(stochast.Maximum, stochast), 1));
                values.Add(new StochastValue(stochast.Maximum + 1e-7, 0, 1));
            }

            return values.ToArray();
        }

        public override bool IsVisible(string property)
        {
            if (property == "Mean" || property == "Deviation" 
                                   || property == "Minimum"
                                   || property == "Maximum")
            {
                return true;
            }

            return false;
        }
    }
}
