/*
 * Implements a normal distribution cut to the range Minimum to Maximum and rescaled inside it.
 * Each method recomputes P, the p part at the standardized Minimum, and Q, the q part at the
 * standardized Maximum, then C = 1/(1 − P − Q). u and x are mapped through the untruncated normal
 * with those corrections, and GetPDF multiplies the normal density by C.
 */
namespace Quarovan.Probabilistic
{
    using System;
    using System.Collections.Generic;
    using Quarovan.Standard;

    public class TruncatedNormalDistribution : Distribution
    {
        #region Public Methods

        public override double GetXFromU(double u, IStochastProperties stochast)
        {
            // first step, get uSeg and uSeg^{b}
            var uSeg = (stochast.Minimum - stochast.Mean) / stochast.Deviation;
            var uSegB = (stochast.Maximum - stochast.Mean) / stochast.Deviation;
            var P = uSeg.GetPQFromU().p;
            var Q = uSegB.GetPQFromU().q;

            // With P = 0.1 and Q = 0.2, C = 1/0.7 ≈ 1.43, the factor the untruncated density is
            // raised by inside the bounds.
            double C = 1.0/(1 - P - Q);

            var pq = u.GetPQFromU();

            double val;

            // Works from whichever tail value of u is below 0.5: that value is divided by C and
            // offset by the cut-off mass on its side before converting back, and the lower branch
            // negates the result to mirror it.
            if (pq.q < 0.5)
            {
                var temp1 = pq.q;
                var temp2 = temp1/C + Q;
                val = temp2.GetUFromQ();
            }
            else
            {
                var temp1 = pq.p;
                var temp2 = temp1/C + P;
                val = -temp2.GetUFromQ();
            }

            return stochast.Mean + val*stochast.Deviation;
        }

        public override double GetUFromX(double x, IStochastProperties stochast)
        {
            // first step, get uSeg and uSeg^{b}
            var uSeg = (stochast.Minimum - stochast.Mean) / stochast.Deviation;
            var uSegB = (stochast.Maximum - stochast.Mean) / stochast.Deviation;
            var P = uSeg.GetPQFromU().p;
            var Q = uSegB.GetPQFromU().q;

            double C = 1.0 / (1 - P - Q);

            var u = (x - stochast.Mean) / stochast.Deviation;

            var q = u.GetPQFromU().q;

            // Reverses the offset and scaling in GetXFromU: with the example P and Q, a normal q
            // of 0.55 gives (0.55 − 0.2)·1.43 = 0.5.
            var tempVal = (q - Q)*C;

            return tempVal.GetUFromQ();
        }

        public override double GetPDF(double x, IStochastProperties stochast)
        {
            // Bounds are inclusive, so x at Minimum or Maximum still gets the scaled density.
            if (x < stochast.Minimum || x > stochast.Maximum)
            {
                return 0;
            }

            var uSeg = (stochast.Minimum - stochast.Mean) / stochast.Deviation;
            var uSegB = (stochast.Maximum - stochast.Mean) / stochast.Deviation;
            var P = uSeg.GetPQFromU().p;
            var Q = uSegB.GetPQFromU().q;
            double C = 1.0 / (1 - P - Q);

            var constantFactor = 1.0 / (stochast.Deviation * Math.Sqrt(2 * Math.PI)); // the term before the exponent
            
            double exponentTerm = -((x - stochast.Mean) * (x - stochast.Mean)) / (2 * stochast.Deviation * stochast.Deviation);
            return C*constantFactor * Math.Exp(exponentTerm);
        }

        public override bool IsVarying(IStochastProperties stochast)
        {
            return stochast.Deviation != 0.0;
        }
        #endregion
        public override StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {
            var points = new List<StochastValue>();

            // A NaN bound adds no points; otherwise each bound gets a zero-density point 1e-07
            // outside it and a point at the bound with its density, marking the step.
            if (!double.IsNaN(stochast.Minimum))
            {
                points.Add(new StochastValue(stochast.Minimum - 1e-07, 0.0, 0.0));
                points.Add(new StochastValue(stochast.Minimum, GetPDF(stochast.Minimum, stochast), 0.0));
            }

            if (!double.IsNaN(stochast.Maximum))
            {
                points.Add(new StochastValue(stochast.Maximum, GetPDF(stochast.Maximum, stochast), 1.0));
                points.Add(new StochastValue(stochast.Maximum + 1e-07, 0.0, 1.0));
            }

            return points.ToArray();
        }

        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case "Mean":
                case "Deviation":
                case "Minimum":
                case "Maximum":
                    return true;
                default:
                    return false;
            }
        }
    }
}
