/*
 * Computes a triangular distribution between Minimum and Maximum whose peak sits at Mean, which
 * acts as the mode rather than an average. The CDF is quadratic on each side of the peak. The
 * inverse picks its side by comparing p with the CDF at the peak.
 */
using Quarovan.Standard.Attributes;
using System;

namespace Quarovan.Probabilistic.Distributions
{
    [XmlOldName("Quarovan.Probabilistic.TriangularDistribution")]
    public class TriangularDistribution : Distribution
    {
        public override double GetCDF(double x, IStochastProperties stochast)
        {
            if (x < stochast.Minimum)
            {
                return 0;
            }

            if (x > stochast.Maximum)
            {
                return 1;
            }

            if (x < stochast.Mean)
            {
                return (x - stochast.Minimum) * (x - stochast.Minimum) /
                       ((stochast.Mean - stochast.Minimum) *
                        (stochast.Maximum - stochast.Minimum));
            }
            else
            {
                var cu = (stochast.Maximum - x) * (stochast.Maximum - x) /
                         ((stochast.Maximum - stochast.Mean) *
                          (stochast.Maximum - stochast.Minimum));
                return 1 - cu;
            }
        }

        public override double GetInverseCDF(double p, IStochastProperties stochast)
        {
            var cu = 1 - p;
            // The split point is the CDF at the peak. Example: Minimum 0, Mean 1, Maximum 4 give a
            // split of 0.25. p = 0.1 returns sqrt(0.4) ≈ 0.632, and p = 0.25 takes the upper
            // branch, 4 - sqrt(0.75·3·4) = 1, which is the peak.
            if (p < (stochast.Mean - stochast.Minimum) / (stochast.Maximum - stochast.Minimum))
            {
                return stochast.Minimum +
                       Math.Sqrt(p * (stochast.Mean - stochast.Minimum) * (stochast.Maximum - stochast.Minimum));
            }

            return stochast.Maximum -
                   Math.Sqrt(cu * (stochast.Maximum - stochast.Mean) * (stochast.Maximum - stochast.Minimum));
        }

        public override double GetPDF(double x, IStochastProperties stochast)
        {
            // a is the peak height 2/(Maximum - Minimum), which keeps the area under the triangle
            // at 1.
            var a = 2 / (stochast.Maximum - stochast.Minimum);
            if (x <= stochast.Minimum || x >= stochast.Maximum)
            {
                return 0;
            }

            if (x < stochast.Mean)
            {
                return a * (x - stochast.Minimum) / (stochast.Mean - stochast.Minimum);
            }

            return a * (1 - ((x - stochast.Mean) / (stochast.Maximum - stochast.Mean)));
        }
        
        public override void SetXAtU(double x, double u, Stochast stochast)
        {
            // Moves all three points by the same amount, keeping the shape, so the value at u
            // becomes x.
            var currentValueAtU = GetXFromU(u, stochast);
            var difference = x - currentValueAtU;

            stochast.Maximum += difference;
            stochast.Mean += difference;
            stochast.Minimum += difference;
        }

        public override bool IsValid(IStochastProperties stochast)
        {
            // Mean may equal Minimum, leaving only the falling side, but it must lie strictly
            // below Maximum.
            return (stochast.Minimum <= stochast.Mean) && (stochast.Maximum > stochast.Mean);
        }
        
        public override bool IsVarying(IStochastProperties stochast)
        {
            return !(stochast.Minimum == stochast.Maximum);
        }

        public override StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {
            // The corners of the triangle: zero density at both ends, plus the peak density with
            // its CDF.
            return new[]{
                new StochastValue(stochast.Minimum, 0, 0),
                new StochastValue(stochast.Mean, GetPDF(stochast.Mean, stochast), GetCDF(stochast.Mean, stochast)),
                new StochastValue(stochast.Maximum, 0, 1)
            };
        }

        public override bool IsVisible(string property)
        {
            if (property == "Mean" || property == "Minimum" ||
                property == "Maximum")
            {
                return true;
            }

            return false;
        }
    }
}
