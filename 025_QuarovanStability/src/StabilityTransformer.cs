/*
 * Converts soil strength parameters and preconsolidation stresses between mean values and design
 * values for the stability model, as an ITransformer. GetTransformedValue maps a property name to
 * one of a soil's stochasts, picks a partial design factor that is shared within the ratio family
 * and within the Cu family, and derives a design value from the mean according to the distribution
 * type. SetTransformedValue runs the inverse and writes the resulting mean back into the soil's
 * stochast. For a preconsolidation stress, StressValue becomes a 5% quantile divided by a factor
 * taken from StabilitySettings, else StabilityModel, else 1.0, so assign those before
 * transforming.
 */
using System;
using Quarovan.Standard;
using Quarovan.Probabilistic;

namespace Quarovan.Stability
{
    /// <summary>
    /// Its only state is the two optional references that GetPreconsolidationStressFactor consults.
    /// Either may stay null.
    /// </summary>
    public class StabilityTransformer : ITransformer
    {

        private StabilityModel stabilityModel;
        private StabilitySettings stabilitySettings;

        #region ITransformer Members

        public StabilityTransformer()
        {
        }

        public StabilitySettings StabilitySettings
        {
            get { return stabilitySettings; }
            set { stabilitySettings = value; }
        }

        public StabilityModel StabilityModel
        {
            get { return stabilityModel; }
            set { stabilityModel = value; }
        }

        /// <summary>
        /// Returns defaultValue unchanged in these cases: an unrecognized owner, a
        /// StabilityDikeLocationInfo owner, a soil property with no mapped stochast, and any
        /// PreConsolidationStress property other than StressValue.
        /// </summary>
        public double GetTransformedValue(object owner, string property, double defaultValue)
        {
            if (owner is Quarovan.Geotechnics.Soils.Soil)
            {
                Quarovan.Geotechnics.Soils.Soil soil = (Quarovan.Geotechnics.Soils.Soil)owner;
                // The lookup goes by the requested property name, while GetDesignFactor goes by
                // the stochast's own AssociatedPropertyName.
                Quarovan.Probabilistic.Stochast stochast = GetStochast(soil, property);
                if (stochast != null)
                {
                    return this.GetDesignFromMean(stochast, GetDesignFactor(stochast));
                }
                else
                {
                    return defaultValue;
                }
            }
            else if (owner is StabilityDikeLocationInfo)
            {
                StabilityDikeLocationInfo r = (StabilityDikeLocationInfo)owner;
            }
            else if (owner is Quarovan.Geotechnics.Soils.PreConsolidationStress)
            {
                switch (property)
                {
                    case "StressValue":
                        // Takes the value of the stress stochast at probability 0.05 and divides
                        // it by the factor. For example, 105 with a factor of 1.05 gives 100.
                        return ((Quarovan.Geotechnics.Soils.PreConsolidationStress)owner).StressStochast.GetXFromP(0.05) / GetPreconsolidationStressFactor();
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Inverts GetTransformedValue for soils only and returns the stored mean, not the design
        /// value. Other owners, and unmapped soil properties, get transformedValue back with
        /// nothing changed. There is no preconsolidation-stress branch here.
        /// </summary>
        public double SetTransformedValue(object owner, string property, double transformedValue)
        {
            if (owner is Quarovan.Geotechnics.Soils.Soil)
            {
                Quarovan.Geotechnics.Soils.Soil soil = (Quarovan.Geotechnics.Soils.Soil)owner;
                Quarovan.Probabilistic.Stochast stochast = GetStochast(soil, property);
                if (stochast != null)
                {
                    // Deviation, Variation and the design factor are read before Mean is assigned,
                    // with the same arguments as the forward direction. Reading a value and
                    // writing it back therefore gives back the same mean up to rounding.
                    stochast.Mean = GetMeanFromDesign(stochast, GetDesignFactor(stochast), transformedValue);
                    return stochast.Mean;
                }
            }
            else if (owner is StabilityDikeLocationInfo)
            {
                StabilityDikeLocationInfo r = (StabilityDikeLocationInfo)owner;
            }
            return transformedValue;
        }

        #endregion

        /// <summary>
        /// RRatio and RatioCuPc both resolve to RatioCuPcStochast. Any other name, including one
        /// that differs only in letter case, yields null.
        /// </summary>
        private Quarovan.Probabilistic.Stochast GetStochast(Quarovan.Geotechnics.Soils.Soil soil, string property)
        {
            switch (property)
            {
                case "Cohesion":
                    return soil.CohesionStochast;
                case "FrictionAngle":
                    return soil.FrictionAngleStochast;
                case "RRatio":
                    return soil.RatioCuPcStochast;
                case "RatioCuPc":
                    return soil.RatioCuPcStochast;
                case "RatioCuPcActive":
                    return soil.RatioCuPcActiveStochast;
                case "RatioCuPcPassive":
                    return soil.RatioCuPcPassiveStochast;
                case "CuTop":
                    return soil.CuTopStochast;
                case "CuPassiveTop":
                    return soil.CuPassiveTopStochast;
                case "CuActiveTop":
                    return soil.CuActiveTopStochast;
                case "CuBottom":
                    return soil.CuBottomStochast;
                case "CuPassiveBottom":
                    return soil.CuPassiveBottomStochast;
                case "CuActiveBottom":
                    return soil.CuActiveBottomStochast;
                case "CuGradient":
                    return soil.CuGradientStochast;
                case "POP":
                    return soil.POPStochast;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Within a soil, every ratio name takes RRatioStochast's DesignFactor and every Cu name
        /// takes CuStochast's, so one factor governs each family. A CuActiveBottom stochast is
        /// divided by CuStochast's factor even if its own differs. Other names, such as Cohesion or
        /// POP, and stochasts owned by something other than a soil use their own DesignFactor.
        /// </summary>
        private double GetDesignFactor(Quarovan.Probabilistic.Stochast stochast)
        {
            if (stochast.Owner is Quarovan.Geotechnics.Soils.Soil)
            {
                Quarovan.Geotechnics.Soils.Soil soil = (Quarovan.Geotechnics.Soils.Soil)stochast.Owner;
                switch (stochast.AssociatedPropertyName)
                {
                    case "RRatio": //backwards compatibility suite 
                        return soil.RRatioStochast.DesignFactor;
                    case "RatioCuPc":
                        return soil.RRatioStochast.DesignFactor;
                    case "RatioCuPcActive":
                        return soil.RRatioStochast.DesignFactor;
                    case "RatioCuPcPassive":
                        return soil.RRatioStochast.DesignFactor;
                    case "CuTop": //backwards compatibility suite 
                        return soil.CuStochast.DesignFactor;
                    case "CuPassiveTop":
                        return soil.CuStochast.DesignFactor;
                    case "CuActiveTop":
                        return soil.CuStochast.DesignFactor;
                    case "CuBottom": //backwards compatibility suite 
                        return soil.CuStochast.DesignFactor;
                    case "CuPassiveBottom":
                        return soil.CuStochast.DesignFactor;
                    case "CuActiveBottom":
                        return soil.CuStochast.DesignFactor;
                    case "CuGradient": //backwards compatibility suite 
                        return soil.CuStochast.DesignFactor;
                    default:
                        return stochast.DesignFactor;
                }
            }

            return stochast.DesignFactor;
        }



        /// <summary>
        /// The settings take precedence over the model when both are set. With neither set, 1.0
        /// leaves the quantile undivided.
        /// </summary>
        private double GetPreconsolidationStressFactor()
        {
            if (stabilitySettings != null)
                return stabilitySettings.PreconsolidationStressFactor;
            if (stabilityModel != null)
                return stabilityModel.PreconsolidationStressModelFactor;
            return 1.0;
        }

        /// <summary>
        /// design = mean * (1 + designStdDev * V) / partialDesignFactor. For example, mean 10,
        /// designStdDev 0.5, V 0.2 and factor 1.25 give 10 * 1.1 / 1.25 = 8.8.
        /// </summary>
        private double GetNormalDesignFromMean(double partialDesignFactor, double mean, double designStdDev, double variationCoefficient)
        {
            try
            {
                return 1 / partialDesignFactor * mean * (1 + designStdDev * variationCoefficient);
            }
            catch { return 0; }
        }
        private double GetLogNormalDesignFromMean(double partialDesignFactor, double mean, double designStdDev, double variationCoefficient)
        {
            try
            {
                // These are the log-normal parameters from the coefficient of variation: sigma =
                // sqrt(ln(1 + V^2)) and mu = ln(mean) - sigma^2 / 2. The code writes mu as half
                // the log of mean^2 / (1 + V^2).
                double stdLnY = Math.Sqrt(Math.Log(1 + variationCoefficient * variationCoefficient));
                double muLnY = 0.5 * Math.Log(mean * mean / (variationCoefficient * variationCoefficient + 1));
                // Moves designStdDev sigmas away from mu in log space, returns to the linear scale
                // with exp, and divides by the factor.
                return 1 / partialDesignFactor * Math.Exp(muLnY + designStdDev * stdLnY);
            }
            catch { return 0; }
        }
        /// <summary>
        /// The stochast's Deviation goes in as the designStdDev multiplier and its Variation as the
        /// coefficient of variation. Deterministic and any other distribution just divide the mean
        /// by the factor, e.g. 10 / 1.25 = 8.
        /// </summary>
        private double GetDesignFromMean(Quarovan.Probabilistic.Stochast stochast, double partialDesignFactor)
        {
            switch (stochast.DistributionType)
            {
                case DistributionType.Normal:
                    return GetNormalDesignFromMean(partialDesignFactor, stochast.Mean, stochast.Deviation, stochast.Variation);
                case DistributionType.LogNormal:
                    return GetLogNormalDesignFromMean(partialDesignFactor, stochast.Mean, stochast.Deviation, stochast.Variation);
                case DistributionType.Deterministic:
                    return stochast.Mean / partialDesignFactor;
                default:
                    return stochast.Mean / partialDesignFactor;
            }
        }

        /// <summary>
        /// Mirrors GetDesignFromMean case by case with the same arguments. Deterministic and any
        /// other distribution multiply instead, e.g. 8 * 1.25 = 10.
        /// </summary>
        private double GetMeanFromDesign(Quarovan.Probabilistic.Stochast stochast, double partialDesignFactor, double designValue)
        {
            switch (stochast.DistributionType)
            {
                case DistributionType.Normal:
                    return GetNormalMeanFromDesign(partialDesignFactor, designValue, stochast.Deviation, stochast.Variation);
                case DistributionType.LogNormal:
                    return GetLogNormalMeanFromDesign(partialDesignFactor, designValue, stochast.Deviation, stochast.Variation);
                case DistributionType.Deterministic:
                    return designValue * partialDesignFactor;
                default:
                    return designValue * partialDesignFactor;
            }
        }

        /// <summary>
        /// Inverts the normal formula with a variation coefficient: mean = design * factor / (1 + k
        /// * V).
        /// </summary>
        private double GetNormalMeanFromDesign(double partialDesignFactor, double designValue, double designStdDev, double stdDev)
        {
            try
            {
                double temp = 1 / partialDesignFactor;
                // Dividing by temp multiplies by the factor. With the numbers from
                // GetNormalDesignFromMean, 8.8 * 1.25 / 1.1 = 10. The parameter named stdDev
                // receives the coefficient of variation.
                return designValue / temp / (1 + designStdDev * stdDev);
            }
            catch { return 0; }
        }
        /// <summary>
        /// The mean is refined through the variation coefficient until two estimates differ by
        /// less than 0.1 percent of the design value.
        /// </summary>
        private double GetLogNormalMeanFromDesign(double partialDesignFactor, double designValue, double designStdDev, double stdDev)
        {
            // iteratively solved
            try
            {
                double temp = 1 / partialDesignFactor;
                // Z serves only as the first estimate to compare against. The formula inside the
                // loop does not use it.
                double Z = designValue - temp * designStdDev * stdDev;
                int curIter = 0;
                double result;
                bool stop = false;
                do
                {
                    double COV = stdDev;
                    double stdLnY = Math.Sqrt(Math.Log(1 + COV * COV));
                    // Subtracting designStdDev * sigma from ln(designValue * factor) undoes the
                    // forward exp(mu + designStdDev * sigma) / factor. exp(mu + sigma^2 / 2) is
                    // then the mean that GetLogNormalDesignFromMean maps back to designValue.
                    double muLnY = Math.Log(designValue / temp) - designStdDev * stdLnY;
                    result = Math.Exp(muLnY + 0.5 * stdLnY * stdLnY);
                    // The tolerance scales with designValue. When designValue is 0 or negative, or
                    // result is NaN, the test never passes.
                    stop = Math.Abs(Z - result) < (0.001 * designValue);
                    Z = result;
                    ++curIter;
                } while (!stop && curIter <= 20);

                return result;
            }
            catch { return 0; }
        }
    }

}
