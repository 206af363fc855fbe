/*
 * Implements a Gamma distribution on Shape and Scale. The cumulative probability is MathNet's
 * lower incomplete gamma divided by the complete gamma, and the inverse comes from the base class
 * bisection over GetCDF. A zero or negative Shape is treated as all probability sitting at zero.
 */
using System;
using MathNet.Numerics;

namespace Quarovan.Probabilistic
{
    public class GammaDistribution : Distribution
    {
        public override double GetInverseCDF(double p, IStochastProperties stochast)
        {
            if (stochast.Shape <= 0.0)
            {
                return 0.0;
            }

            // The bisection starts in [0, 1].
            return GetInverseCDFByIteration(p, stochast);
        }

        public override double GetCDF(double x, IStochastProperties stochast)
        {
            if (stochast.Shape <= 0.0)
            {
                return x <= 0.0 ? 0 : 1;
            }
            if (x < 0.0)
            {
                return 0;
            }
            // Scale enters only as x/Scale; with Shape 1 this reduces to 1 - exp(-x/Scale).
            return SpecialFunctions.GammaLowerIncomplete(stochast.Shape, x / stochast.Scale) / SpecialFunctions.Gamma(stochast.Shape);
        }

        public override double GetPDF(double x, IStochastProperties stochast)
        {
            if (stochast.Shape <= 0.0)
            {
                return x == 0.0 ? 1 : 0;
            }
            if (x < 0.0)
            {
                return 0;
            }
            // With Shape 1, Scale 2 and x = 0 this gives 1·1/(2·1) = 0.5, since Math.Pow(0, 0) is
            // 1.
            return Math.Pow(x, stochast.Shape - 1.0) * Math.Exp(-x / stochast.Scale) /
                   (Math.Pow(stochast.Scale, stochast.Shape) * SpecialFunctions.Gamma(stochast.Shape));
        }

        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case "Scale":
                case "Shape":
                    return true;
                default:
                    return false;
            }
        }
    }
}
