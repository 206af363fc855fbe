/*
 * Describes a uniform distribution stored as Mean and half-width Deviation, with Minimum and
 * Maximum derived as Mean - Deviation and Mean + Deviation. Setting one bound recomputes Mean and
 * Deviation so that the other bound stays where it was. The CDF, inverse and density then work on
 * Minimum and Maximum.
 */
using Quarovan.Standard;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Distributions
{
    [XmlOldName("Quarovan.Probabilistic.UniformDistribution")]
    public class UniformDistribution : Distribution
    {
        public override bool IsDerivedProperty(string property)
        {
            if(property == "Minimum" || property == "Maximum")
            {
                return true;
            }

            return base.IsDerivedProperty(property);
        }

        public override double GetDerivedValue(IStochastProperties stochast, string property)
        {
            switch (property)
            {
                case "Minimum":
                    return stochast.Mean - stochast.Deviation;
                case "Maximum":
                    return stochast.Mean + stochast.Deviation;
                default:
                    return base.GetDerivedValue(stochast, property);
            }
        }

        public override void SetDerivedValue(IStochastProperties stochast, string property, double value)
        {
            switch (property)
            {
                case "Minimum":
                    // Maximum is read before Mean changes, so it is the old upper bound. Example:
                    // Mean 5 and Deviation 2 span 3 to 7; setting Minimum 1 gives Mean 4 and
                    // Deviation 3, spanning 1 to 7.
                    stochast.Mean = (value + stochast.Maximum) / 2;
                    stochast.Deviation = stochast.Mean - value;
                    break;
                case "Maximum":
                    stochast.Mean = (stochast.Minimum + value) / 2;
                    stochast.Deviation = value - stochast.Mean;
                    break;
                default:
                    base.SetDerivedValue(stochast, property, value);
                    break;
            }
        }

        public override void SetXAtU(double x, double u, Stochast stochast)
        {
            var minCDF = Reliability.GetPQFromU(u).p;

            if (stochast.Minimum == stochast.Maximum)
            {
                stochast.Mean = x;
            }
            else
            {
                // Inside the range, x at u is Mean + (2p - 1)·Deviation, so solving for Mean
                // shifts the range without resizing it. For example, p = 0.75, Deviation 2 and x =
                // 10 give Mean 9. With equal bounds the whole mass sits at Mean, so Mean simply
                // becomes x.
                stochast.Mean = x - (2 * minCDF - 1) * stochast.Deviation;
            }
        }

        public override double GetInverseCDF(double p, IStochastProperties stochast) => stochast.Minimum + p * (stochast.Maximum - stochast.Minimum);
        public override double GetCDF(double x, IStochastProperties stochast) => x >= stochast.Maximum ? 1.0 : x <= stochast.Minimum ? 0.0 : 1.0 - (stochast.Maximum - x) / (stochast.Maximum - stochast.Minimum);

        public override double GetPDF(double x, IStochastProperties stochast)
        {
            if (stochast.Minimum == stochast.Maximum)
            {
                return (x == stochast.Mean) ? 1 : 0;
            }

            if ((x >= stochast.Minimum) && (x <= stochast.Maximum))
            {
                return 1.0 / (stochast.Maximum - stochast.Minimum);
            }

            return 0;
        }

        public override bool IsValid(IStochastProperties stochast)
        {
            // Equal bounds are valid, giving a single value that IsVarying reports as not varying
            // when Deviation is 0.
            return stochast.Minimum <= stochast.Maximum;
        }

        public override bool IsVarying(IStochastProperties stochast)
        {
            return !(stochast.Deviation == 0);
        }

        public override StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {
            // For a non-zero width, the density at Mean equals the flat height 1/(Maximum -
            // Minimum). It is used at both bounds, with zero-density points 1e-7 outside so the
            // edges of the rectangle show.
            var pdfMean = GetPDF(stochast.Mean, stochast);
            return new[]{
                new StochastValue(stochast.Minimum - 1e-7, 0, 0),
                new StochastValue(stochast.Minimum, pdfMean, 0),
                new StochastValue(stochast.Maximum, pdfMean, 1),
                new StochastValue(stochast.Maximum + 1e-7, 0, 1)
            };
        }

        public override bool IsVisible(string property)
        {
            if (property == "Mean" || property == "Deviation" || 
                property == "Minimum" || property == "Maximum")
            {
                return true;
            }

            return false;
        }
    }
}
