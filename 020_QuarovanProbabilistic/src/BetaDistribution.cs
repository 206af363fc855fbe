/*
 * Evaluates a Beta distribution on Shape and ShapeB. The density uses the closed formula. The
 * cumulative probability uses MathNet's regularized incomplete beta function. The inverse uses the
 * base class bisection, which calls GetCDF repeatedly. When either shape is zero or negative, the
 * three methods instead describe all probability sitting at zero.
 */
using System;
using MathNet.Numerics;

namespace Quarovan.Probabilistic
{
    /// <summary>
    /// Beta distribution on shapes Shape and ShapeB. It is treated as valid only when both shapes
    /// are positive.
    /// </summary>
    public class BetaDistribution : Distribution
    {
        public override double GetInverseCDF(double p, IStochastProperties stochast)
        {
            if (!IsValidStochast(stochast))
            {
                return 0.0;
            }

            // The bisection starts in [0, 1].
            return GetInverseCDFByIteration(p, stochast);
        }

        public override double GetCDF(double x, IStochastProperties stochast)
        {
            if (!IsValidStochast(stochast))
            {
                return x <= 0.0 ? 0 : 1;
            }

            // Any exception from BetaRegularized is caught and answered with the same step at zero
            // that is used for invalid shapes.
            try
            {
                return SpecialFunctions.BetaRegularized(stochast.Shape, stochast.ShapeB, x);
            }
            catch 
            {
                return x <= 0.0 ? 0 : 1;
            }
        }

        public override double GetPDF(double x, IStochastProperties stochast)
        {
            if (!IsValidStochast(stochast))
            {
                return x == 0.0 ? 1 : 0;
            }

            // x^(Shape-1)·(1-x)^(ShapeB-1)/B(Shape, ShapeB); with Shape = ShapeB = 2 and x = 0.5
            // this is 0.25 / (1/6) = 1.5.
            return Math.Pow(x, stochast.Shape - 1.0) * Math.Pow(1.0 - x, stochast.ShapeB - 1.0) / SpecialFunctions.Beta(stochast.Shape, stochast.ShapeB);
        }

        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case "Shape":
                case "ShapeB":
                    return true;
                default:
                    return false;
            }
        }

        bool IsValidStochast(IStochastProperties stochast)
        {
            if (stochast.Shape <= 0.0 || stochast.ShapeB <= 0.0)
            {
                return false;
            }
            return true;
        }
    }
}
