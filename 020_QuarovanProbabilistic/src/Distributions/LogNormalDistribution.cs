/*
 * Represents a shifted log-normal stochast stored as Mean, Deviation and Shift, converted to
 * log-space parameters on each call. Scale is σ = sqrt(ln(1 + V²)) with V = Deviation/(Mean −
 * Shift), and location is μ = ln(Mean − Shift) − σ²/2. Location and Scale are exposed as derived
 * properties: reading one computes it, and writing one rebuilds Mean and Deviation while keeping
 * the other. When Deviation is 0 or Mean is not above Shift, the stochast is non-varying and
 * collapses to Mean.
 */
using System;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Distributions
{
    /// <summary>
    ///     https://en.wikipedia.org/wiki/Log-normal_distribution
    /// </summary>
    [XmlOldName("Quarovan.Probabilistic.LogNormalDistribution")]
    public class LogNormalDistribution : Distribution
    {
        /// <inheritdoc/>
        public override bool IsDerivedProperty(string property)
        {
            switch (property)
            {
                // These names are matched as literal strings and are the only derived properties
                // here; any other name goes to the base class, which answers false.
                case "Location":
                case "Scale":
                    return true;
            }

            return base.IsDerivedProperty(property);
        }

        /// <inheritdoc/>
        public override double GetDerivedValue(IStochastProperties stochast, string property)
        {
            switch (property)
            {
                case "Location":
                    return GetLocation(stochast);
                case "Scale":
                    return GetScale(stochast);
                default:
                    // The base implementation throws NotSupportedException for any other name.
                    return base.GetDerivedValue(stochast, property);
            }
        }

        /// <inheritdoc/>
        public override void SetDerivedValue(IStochastProperties stochast, string property, double value)
        {
            switch (property)
            {
                case "Location":
                    // The current Scale is read before Mean and Deviation are rewritten, so
                    // setting Location keeps σ unchanged.
                    UpdateMeanAndDeviation(stochast, value, GetScale(stochast));
                    break;
                case "Scale":
                    UpdateMeanAndDeviation(stochast, GetLocation(stochast), value);
                    break;
                default:
                    base.SetDerivedValue(stochast, property, value);
                    break;
            }
        }

        /// <inheritdoc/>
        public override double GetXFromU(double u, IStochastProperties stochast)
        {
            if (!IsVarying(stochast))
            {
                return stochast.Mean;
            }

            var scale = GetScale(stochast);
            // x = exp(μ + u·σ) + Shift; with Mean 10, Deviation 2 and Shift 0, V = 0.2, σ ≈ 0.198
            // and μ ≈ 2.283, so u = 0 gives about 9.81, the median, which lies below the mean.
            return Math.Exp(GetLocation(stochast) + u * scale) + stochast.Shift;
        }

        /// <inheritdoc/>
        public override double GetUFromX(double x, IStochastProperties stochast)
        {
            if (!IsVarying(stochast))
            {
                return 0;
            }

            var scale = GetScale(stochast);
            var location = GetLocation(stochast);
            // Inverse of GetXFromU: with the example above, x = 9.81 gives u ≈ 0.
            return (Math.Log(x - stochast.Shift) - location) / scale;
        }

        /// <inheritdoc/>
        public override void SetXAtU(double x, double u, Stochast stochast)
        {
            // When the stochast reports that it is not varying, x becomes Mean directly; otherwise
            // the base bisection adjusts Mean until the value at u equals x.
            if (!stochast.IsVarying())
            {
                stochast.Mean = x;
                return;
            }

            base.SetXAtU(x, u, stochast);
        }

        /// <inheritdoc/>
        public override double GetPDF(double x, IStochastProperties stochast)
        {
            if (x <= stochast.Shift)
            {
                return 0;
            }

            // Recomputes σ and μ inline with the same formulas as GetScale and GetLocation.
            var variationCoefficient = stochast.Deviation / (stochast.Mean - stochast.Shift);
            var scale = Math.Sqrt(Math.Log(1.0 + variationCoefficient * variationCoefficient));
            var location = Math.Log(stochast.Mean - stochast.Shift) - 0.5 * scale * scale;

            var factor1 = 1.0 / ((x - stochast.Shift) * scale * Math.Sqrt(2.0 * Math.PI));
            var sub = Math.Log(x - stochast.Shift) - location;
            var factor2 = -(sub * sub) / (2.0 * scale * scale);

            return factor1 * Math.Exp(factor2);
        }

        /// <inheritdoc/>
        public override StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {
            var point1 = new StochastValue(stochast.Shift, 0, 0);
            return new[]
            {
                point1
            };
        }

        /// <inheritdoc/>
        public override bool IsValid(IStochastProperties stochast)
        {
            // Deviation 0 or Mean equal to Shift still counts as valid, but such a stochast is
            // non-varying.
            return stochast.Deviation >= 0 && stochast.Mean >= stochast.Shift;
        }

        /// <inheritdoc/>
        public override bool IsVarying(IStochastProperties stochast)
        {
            return stochast.Deviation != 0 && stochast.Mean > stochast.Shift;
        }

        /// <inheritdoc/>
        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case nameof(IStochastProperties.Mean):
                case nameof(IStochastProperties.Deviation):
                case nameof(IStochastProperties.Shift):
                    return true;
            }

            return false;
        }

        private double GetScale(IStochastProperties stochast)
        {
            var variationCoefficient = stochast.Deviation / (stochast.Mean - stochast.Shift);
            return Math.Sqrt(Math.Log(1 + variationCoefficient * variationCoefficient));
        }

        private double GetLocation(IStochastProperties stochast)
        {
            var scale = GetScale(stochast);
            return Math.Log(stochast.Mean - stochast.Shift) - 0.5 * scale * scale;
        }

        private void UpdateMeanAndDeviation(IStochastProperties stochast, double location, double scale)
        {
            // Inverts the scale formula to V = sqrt(e^(σ²) − 1); feeding back σ ≈ 0.198 and μ ≈
            // 2.283 with Shift 0 restores Mean 10 and Deviation 2.
            var variationCoefficient = Math.Sqrt(Math.Exp(scale * scale) - 1.0);

            // Mean must be written before Deviation, because Deviation is scaled from the new Mean
            // − Shift.
            stochast.Mean = Math.Exp(location + 0.5 * scale * scale) + stochast.Shift;
            stochast.Deviation = variationCoefficient * (stochast.Mean - stochast.Shift);
        }
    }
}
