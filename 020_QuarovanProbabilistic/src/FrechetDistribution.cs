/*
 * Implements a Fréchet distribution on Shape, Scale and Shift, all in closed form. The inverse CDF
 * solves exp(-z^-Shape) = p for z = (x - Shift)/Scale, and the density reuses GetCDF. Points at or
 * below Shift get zero density and probability. The chart's u range is narrowed at the top to 2.
 */
using System;

namespace Quarovan.Probabilistic
{
    public class FrechetDistribution : Distribution
    {
        public override double GetInverseCDF(double p, IStochastProperties stochast)
        {
            // Math.Log(0) would be infinite, so a probability of zero is answered with the
            // stochast's Mean.
            if (p == 0)
            {
                return stochast.Mean;
            }

            var t = -Math.Log(p); // reduced independent variable

            // x = Shift + Scale·(-ln p)^(-1/Shape); with Shape 1, Scale 2, Shift 0 and p = e^-1, t
            // = 1 and x = 2, which GetCDF maps back to exp(-1).
            var x = Math.Pow(t, -1.0 / stochast.Shape);
            x = (double)(x * stochast.Scale);
            x = (double)(x + stochast.Shift);

            return x;
        }

        public override double GetCDF(double x, IStochastProperties stochast)
        {
            var z = (double)((x - stochast.Shift) / stochast.Scale);
            if (z <= 0)
            {
                return 0;
            }

            var expression = Math.Pow(z, -stochast.Shape);
            return Math.Exp(-expression);
        }

        public override double GetPDF(double x, IStochastProperties stochast)
        {
            var z = (double)((x - stochast.Shift) / stochast.Scale);
            if (z <= 0)
            {
                return 0;
            }

            return (double)(stochast.Shape / stochast.Scale * Math.Pow(z, -1.0 - stochast.Shape) * GetCDF(x, stochast));
        }

        /// <summary>
        /// Shift is the lower end of the support, reported with zero density and probability.
        /// </summary>
        public override StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {
            return new StochastValue[1] { new StochastValue(stochast.Shift, 0.0, 0.0) };
        }

        public override bool IsValid(IStochastProperties stochast)
        {
            return stochast.Shape > 0.0 && stochast.Scale > 0.0;
        }

        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case "Shape":
                case "Scale":
                case "Shift":
                    return true;
                default:
                    return false;
            }
        }

        public override double GetMaxUForDisplay(Stochast stochast)
        {
            return 2.0;
        }

        public override double GetMinUForDisplay(Stochast stochast)
        {
            return -5.0;
        }
    }
}
