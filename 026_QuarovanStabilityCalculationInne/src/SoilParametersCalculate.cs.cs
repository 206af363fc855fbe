/*
 * Converts soil parameters between mean values and design values under normal, lognormal or
 * deterministic distributions, and picks which of the two a calculation receives. The lowercase
 * helpers hold the formulas, and the Get...FromMean and Get...MeanFromDesign dispatchers choose
 * one by distribution type. The Default dispatchers use a variation coefficient from
 * TProbabilisticDefaults, while the User dispatchers use the soil's own standard deviation.
 * GetDesignFromMean and GetMeanFromDesign map a TConvertTypeSet key to the soil fields, choosing
 * between the two paths by UseProbDefaults, and GetSoilParameterValue decides whether to convert
 * at all. UpdateSoilWithDefaults writes the defaults into a soil record, including the Dist fields
 * those conversions read.
 */
using System;
using System.Linq;

namespace Quarovan.Stability.Calculation.Inner
{
    /// <summary>
    /// All members are static and keep no state between calls, so results depend only on the
    /// arguments passed and the soil record's current fields.
    /// </summary>
    public class SoilParametersCalculate
    {

        /// <summary>
        /// Get Design value from partial factor, characteristic mean, design standard deviation and variation coefficient
        /// </summary>
        public static double getDefaultNormalDesignFromMean(double ADesignPartial, double AMean, double ADesignStdDev, double AVariationCoef)
        {
            // Formula: design = mean * (1 + ADesignStdDev * AVariationCoef) / ADesignPartial. For
            // example, partial 1.25, mean 10, ADesignStdDev -1.645 and coefficient 0.2 give 10 *
            // 0.671 / 1.25 = 5.368. A negative ADesignStdDev moves the result below the mean.
            try
            {
                // A zero ADesignPartial makes the double division give infinity, not an exception,
                // so the result is infinite rather than 0.0.
                return 1.0 / ADesignPartial * AMean * (1.0 + ADesignStdDev * AVariationCoef);
            }
            catch
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Lognormal design value from a mean and a variation coefficient. The mean is turned into
        /// the log-space parameters mu and sigma, shifted by ADesignStdDev sigmas, mapped back with
        /// Exp and then divided by the partial factor.
        /// </summary>
        public static double getDefaultLogNormalDesignFromMean(double ADesignPartial, double AMean, double ADesignStdDev, double AVariationCoef)
        {
            double result;
            try
            {
                double mu;
                // sigma = sqrt(ln(1 + V^2)). For V = 0.2 this is sqrt(ln 1.04), about 0.198.
                double sigma = Math.Sqrt(Math.Log(1.0 + AVariationCoef * AVariationCoef));
                // mu = ln(mean) - sigma^2 / 2, written as half the log of mean^2 / (1 + V^2), so
                // exp(mu + sigma^2 / 2) gives back the mean. For mean 10 and V = 0.2, mu is about
                // 2.283.
                mu = 0.5 * Math.Log(AMean * AMean / (AVariationCoef * AVariationCoef + 1.0));

                // Continuing the example with ADesignStdDev -1.645 and partial 1.25: exp(2.283 -
                // 0.326) is about 7.08, and dividing by 1.25 gives about 5.66. That is higher than
                // the normal result of 5.368 for the same inputs.
                result = 1.0 / ADesignPartial * Math.Exp(mu + ADesignStdDev * sigma);
            }
            catch
            {
                result = 0.0;
            }
            return (result);
        }

        /// <summary>
        /// Dispatches on the distribution using the default-coefficient formulas. Any distribution
        /// value other than the three tested leaves the result at 0.0.
        /// </summary>
        public static double GetDefaultDesignFromMean(TDistributionTypeSet ADistribution, double ADesignPartial, double AMean, double ADesignStdDev, double AVariationCoef)
        {
            double result = 0.0;
            
            // The three ifs are independent rather than else-if, but at most one can match because
            // they test different values of the same argument.
            if (ADistribution == TDistributionTypeSet.dsNormal) result = getDefaultNormalDesignFromMean(ADesignPartial, AMean, ADesignStdDev, AVariationCoef);
            if (ADistribution == TDistributionTypeSet.dsLogNormal) result = getDefaultLogNormalDesignFromMean(ADesignPartial, AMean, ADesignStdDev, AVariationCoef);
            // Deterministic input ignores the spread and only divides by the partial factor. For
            // example, mean 10 and partial 1.25 give 8.
            if (ADistribution == TDistributionTypeSet.dsDeterministic) result = AMean / ADesignPartial;

            return result;
        }

        /// <summary>
        /// Get Design value from partial factor, characteristic mean, design standard deviation and standard deviation
        /// </summary>
        public static double getNormalDesignFromMean(double ADesignPartial, double AMean, double ADesignStdDev, double AStdDev)
        {
            // Formula: design = (mean + ADesignStdDev * AStdDev) / ADesignPartial. With mean 10,
            // standard deviation 2, ADesignStdDev -1.645 and partial 1.25 this gives 6.71 / 1.25 =
            // 5.368. That matches the coefficient form when AStdDev equals mean * V.
            try
            {
                return 1.0 / ADesignPartial * (AMean + ADesignStdDev * AStdDev);
            }
            catch
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Same lognormal transform as getDefaultLogNormalDesignFromMean, except that the variation
        /// coefficient is first derived from the given standard deviation and mean.
        /// </summary>
        public static double getLogNormalDesignFromMean(double ADesignPartial, double AMean, double ADesignStdDev, double AStdDev)
        {
            double result;
            try
            {
                double DesignPartial = 1.0 / ADesignPartial;
                // The coefficient is derived from the mean itself, so a mean of 2 with standard
                // deviation 0.5 gives V = 0.25. A zero mean makes this division non-finite.
                double VariationCoef = AStdDev / AMean;
                double sigma = Math.Sqrt(Math.Log(1.0 + VariationCoef * VariationCoef));
                double mu;
                mu = 0.5 * Math.Log(AMean * AMean / (VariationCoef * VariationCoef + 1.0));

                // Multiplies by the reciprocal partial factor from the previous step instead of
                // dividing, which gives the same value as the default variant.
                result = DesignPartial * Math.Exp(mu + ADesignStdDev * sigma);
            }
            catch
            {
                result = 0.0;
            }
            return result;
        }

        /// <summary>
        /// Dispatch for user-supplied spreads. AStdDev is an absolute standard deviation, not a
        /// coefficient, and any unlisted distribution gives 0.0.
        /// </summary>
        public static double GetUserDesignFromMean(TDistributionTypeSet ADistribution, double ADesignPartial, double AMean, double ADesignStdDev, double AStdDev)
        {
            double result = 0.0;
            if (ADistribution == TDistributionTypeSet.dsNormal) result = getNormalDesignFromMean(ADesignPartial, AMean, ADesignStdDev, AStdDev);
            if (ADistribution == TDistributionTypeSet.dsLogNormal) result = getLogNormalDesignFromMean(ADesignPartial, AMean, ADesignStdDev, AStdDev);
            // The deterministic case is identical to GetDefaultDesignFromMean: mean / partial.
            if (ADistribution == TDistributionTypeSet.dsDeterministic) result = AMean / ADesignPartial;
            return result;
        }

        /// <summary>
        /// Produces the design value for one soil parameter whose stored value is treated as a
        /// mean. A null soil returns 0.0. With UseProbDefaults set, partials, design multipliers
        /// and variation coefficients come from ADefault, which is then dereferenced without a
        /// check. Otherwise they come from the soil's own Design... and Std... fields. Keys without
        /// a case, such as ctRRatio, leave 0.0.
        /// </summary>
        public static double GetDesignFromMean(TConvertTypeSet AConvert, TStabSoilData ASoil, TProbabilisticDefaults ADefault)
        {
            double result = 0.0;
            if (ASoil != null)
            {
                // The Dist... distribution types are always read from the soil.
                // UpdateSoilWithDefaults copies the default distributions into those fields, so it
                // has to run first for this branch to use them.
                if (ASoil.UseProbDefaults)
                {
                    switch (AConvert)
                    {
                        // Each case pairs the stored value with the matching distribution and
                        // default factors. The four Cu top and bottom variants and the passive and
                        // active ones all share the Cu default factors.
                        case TConvertTypeSet.ctCohesion:
                            result = GetDefaultDesignFromMean(ASoil.DistCohesion, ADefault.CohesionDesignPartial, ASoil.Cohesion, ADefault.CohesionDesignStdDev, ADefault.CohesionVariationTotal);
                            break;
                        case TConvertTypeSet.ctPhi:
                            result = GetDefaultDesignFromMean(ASoil.DistPhi, ADefault.PhiDesignPartial, ASoil.Phi, ADefault.PhiDesignStdDev, ADefault.PhiVariationTotal);
                            break;
                        case TConvertTypeSet.ctRatioCuPc:
                            result = GetDefaultDesignFromMean(ASoil.DistRatioCuPc, ADefault.RatioCuPcDesignPartial, ASoil.RatioCuPc, ADefault.RatioCuPcDesignStdDev, ADefault.RatioCuPcVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuTop:
                            result = GetDefaultDesignFromMean(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuTop, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuBottom:
                            result = GetDefaultDesignFromMean(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuBottom, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        // Reads the same CuTop value as ctCuTop but with the DistCuTop
                        // distribution. The two keys only differ when those distributions differ.
                        case TConvertTypeSet.ctCuGradientTop:
                            result = GetDefaultDesignFromMean(ASoil.DistCuTop, ADefault.CuDesignPartial, ASoil.CuTop, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuGradient:
                            result = GetDefaultDesignFromMean(ASoil.DistCuGradient, ADefault.CuDesignPartial, ASoil.CuGradient, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        // The default path uses DistRatioCuPc for the passive and active ratios,
                        // while the user path uses DistRatioCuPcPassive and DistRatioCuPcActive.
                        // UpdateSoilWithDefaults sets all three from the same default, so they
                        // agree after it runs.
                        case TConvertTypeSet.ctRatioCuPcPassive:
                            result = GetDefaultDesignFromMean(ASoil.DistRatioCuPc, ADefault.RatioCuPcDesignPartial, ASoil.RatioCuPcPassive, ADefault.RatioCuPcDesignStdDev, ADefault.RatioCuPcVariationTotal);
                            break;
                        case TConvertTypeSet.ctRatioCuPcActive:
                            result = GetDefaultDesignFromMean(ASoil.DistRatioCuPc, ADefault.RatioCuPcDesignPartial, ASoil.RatioCuPcActive, ADefault.RatioCuPcDesignStdDev, ADefault.RatioCuPcVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuPassiveTop:
                            result = GetDefaultDesignFromMean(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuPassiveTop, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuPassiveBottom:
                            result = GetDefaultDesignFromMean(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuPassiveBottom, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuActiveTop:
                            result = GetDefaultDesignFromMean(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuActiveTop, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuActiveBottom:
                            result = GetDefaultDesignFromMean(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuActiveBottom, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        // The stress table factor has no stored soil value, so a fixed mean of 100
                        // is converted. The result is the design value of that 100.
                        case TConvertTypeSet.ctStressTabFactor:
                            result = GetDefaultDesignFromMean(ASoil.DistStressTable, ADefault.StressTableDesignPartial, 100, ADefault.StressTableDesignStdDev, ADefault.StressTableVariationTotal);
                            break;
                        case TConvertTypeSet.ctPop:
                            result = GetDefaultDesignFromMean(ASoil.DistPOP, ADefault.POPDesignPartial, ASoil.POP, ADefault.POPDesignStdDev, ADefault.POPVariationTotal);
                            break;
                    }
                }
                else
                {
                    // User path: each parameter uses its own standard deviation field. Most Cu
                    // variants share StdCu and DesignPartialCu, while the gradient-top and
                    // gradient keys use StdCuTop and StdCuGradient.
                    switch (AConvert)
                    {
                        case TConvertTypeSet.ctCohesion:
                            result = GetUserDesignFromMean(ASoil.DistCohesion, ASoil.DesignPartialCohesion, ASoil.Cohesion, ASoil.DesignStdCohesion, ASoil.StdCohesion);
                            break;
                        case TConvertTypeSet.ctPhi:
                            result = GetUserDesignFromMean(ASoil.DistPhi, ASoil.DesignPartialPhi, ASoil.Phi, ASoil.DesignStdPhi, ASoil.StdPhi);
                            break;
                        case TConvertTypeSet.ctRatioCuPc:
                            result = GetUserDesignFromMean(ASoil.DistRatioCuPc, ASoil.DesignPartialRatioCuPc, ASoil.RatioCuPc, ASoil.DesignStdRatioCuPc, ASoil.StdRatioCuPc);
                            break;
                        case TConvertTypeSet.ctCuTop:
                            result = GetUserDesignFromMean(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuTop, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        case TConvertTypeSet.ctCuBottom:
                            result = GetUserDesignFromMean(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuBottom, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        case TConvertTypeSet.ctCuGradientTop:
                            result = GetUserDesignFromMean(ASoil.DistCuTop, ASoil.DesignPartialCu, ASoil.CuTop, ASoil.DesignStdCu, ASoil.StdCuTop);
                            break;
                        case TConvertTypeSet.ctCuGradient:
                            result = GetUserDesignFromMean(ASoil.DistCuGradient, ASoil.DesignPartialCu, ASoil.CuGradient, ASoil.DesignStdCu, ASoil.StdCuGradient);
                            break;
                        case TConvertTypeSet.ctRatioCuPcPassive:
                            result = GetUserDesignFromMean(ASoil.DistRatioCuPcPassive, ASoil.DesignPartialRatioCuPc, ASoil.RatioCuPcPassive, ASoil.DesignStdRatioCuPc, ASoil.StdRatioCuPcPassive);
                            break;
                        case TConvertTypeSet.ctRatioCuPcActive:
                            result = GetUserDesignFromMean(ASoil.DistRatioCuPcActive, ASoil.DesignPartialRatioCuPc, ASoil.RatioCuPcActive, ASoil.DesignStdRatioCuPc, ASoil.StdRatioCuPcActive);
                            break;
                        case TConvertTypeSet.ctCuPassiveTop:
                            result = GetUserDesignFromMean(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuPassiveTop, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        case TConvertTypeSet.ctCuPassiveBottom:
                            result = GetUserDesignFromMean(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuPassiveBottom, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        case TConvertTypeSet.ctCuActiveTop:
                            result = GetUserDesignFromMean(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuActiveTop, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        case TConvertTypeSet.ctCuActiveBottom:
                            result = GetUserDesignFromMean(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuActiveBottom, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        // Without probabilistic defaults the stress table factor is not converted,
                        // and -1.0 is returned as the result.
                        case TConvertTypeSet.ctStressTabFactor:
                            result = -1.0;
                            break; 
                        case TConvertTypeSet.ctPop:
                            result = GetUserDesignFromMean(ASoil.DistPOP, ASoil.DesignPartialPOP, ASoil.POP, ASoil.DesignStdPOP, ASoil.StdPOP);
                            break;
                    }
                }
            }

            return (result);
        }

        /// <summary>
        /// Inverse of getDefaultLogNormalDesignFromMean. The design value times the partial factor
        /// is mapped into log space, ADesignStdDev sigmas are removed, and the mean is rebuilt as
        /// exp(mu + sigma^2 / 2).
        /// </summary>
        public static double getDefaultLogNormalMeanFromDesign(double ADesignPartial, double ADesignValue, double ADesignStdDev, double AVariationCoef)
        {
            double result;
            try
            {
                double DesignPartial = 1.0 / ADesignPartial;
                double mu;
                double sigma = Math.Sqrt(Math.Log(1.0 + AVariationCoef * AVariationCoef));
                // Dividing by the reciprocal partial equals multiplying by it. Design 5.66 with
                // partial 1.25 gives ln(7.08), about 1.957, and adding 1.645 * 0.198 brings mu
                // back to about 2.283.
                mu = Math.Log(ADesignValue / DesignPartial) - ADesignStdDev * sigma;
                // exp(2.283 + 0.0196) is about 10, the mean used in the design-from-mean example,
                // so the two methods round-trip.
                result = Math.Exp(mu + 0.5 * sigma * sigma);
            }
            catch
            {
                result = 0.0;
            }
            return result;
        }

        /// <summary>
        /// Inverse of getDefaultNormalDesignFromMean: mean = design / ((1 / partial) * (1 +
        /// ADesignStdDev * V)).
        /// </summary>
        public static double getDefaultNormalMeanFromDesign(double ADesignPartial, double ADesignValue, double ADesignStdDev, double AVariationCoef)
        {
            double result;
            try
            {
                double DesignPartial = 1.0 / ADesignPartial;
                // With design 5.368, partial 1.25, ADesignStdDev -1.645 and V 0.2: 5.368 / (0.8 *
                // 0.671) = 10. If 1 + ADesignStdDev * V is 0, the division yields infinity or NaN.
                result = ADesignValue / (DesignPartial * (1.0 + ADesignStdDev * AVariationCoef));
            }
            catch
            {
                result = 0.0;
            }
            return result;
        }

        /// <summary>
        /// Mirror of GetDefaultDesignFromMean. An unlisted distribution gives 0.0.
        /// </summary>
        public static double GetDefaultMeanFromDesign(TDistributionTypeSet ADistribution, double ADesignPartial, double ADesignValue, double ADesignStdDev, double AVariationCoef)
        {
            double result = 0.0;
            if (ADistribution == TDistributionTypeSet.dsNormal) result = getDefaultNormalMeanFromDesign(ADesignPartial, ADesignValue, ADesignStdDev, AVariationCoef);
            if (ADistribution == TDistributionTypeSet.dsLogNormal) result = getDefaultLogNormalMeanFromDesign(ADesignPartial, ADesignValue, ADesignStdDev, AVariationCoef);
            // Deterministic inverse is design * partial. For example, 8 * 1.25 = 10.
            if (ADistribution == TDistributionTypeSet.dsDeterministic) result = ADesignValue * ADesignPartial;

            return result;
        }

        /// <summary>
        /// Inverse of getNormalDesignFromMean, algebraically design * partial - ADesignStdDev *
        /// AStdDev.
        /// </summary>
        public static double getNormalMeanFromDesign(double ADesignPartial, double ADesignValue, double ADesignStdDev, double AStdDev)
        {
            double result;
            try
            {
                double DesignPartial = 1.0 / ADesignPartial;
                // With design 5.368, partial 1.25, ADesignStdDev -1.645 and standard deviation 2:
                // (5.368 + 0.8 * 3.29) / 0.8 = 10.
                result = (ADesignValue - DesignPartial * ADesignStdDev * AStdDev) / DesignPartial;
            }
            catch
            {
                result = 0.0;
            }
            return result;
        }

        /// <summary>
        /// Solves for the lognormal mean when only an absolute standard deviation is known. The
        /// variation coefficient AStdDev / mean depends on the unknown mean, so there is no closed
        /// form and the mean is found by fixed-point iteration.
        /// </summary>
        public static double getLogNormalMeanFromDesign(double ADesignPartial, double ADesignValue, double ADesignStdDev, double AStdDev)
        {
            double result;
            try
            {
                double DesignPartial = 1.0 / ADesignPartial;

                // Choose start value
                double mu, sigma, Mean;
                double variationCoef;
                // The start guess applies the normal-distribution inverse, in the
                // reciprocal-partial form used above. Design 5.6636, partial 1.25, ADesignStdDev
                // -1.645 and standard deviation 2 give 5.6636 + 2.632 = 8.2956.
                double valueNew = ADesignValue - DesignPartial * ADesignStdDev * AStdDev;
                int i = 0;
                bool converged;
                do
                {
                    // Each pass recomputes the coefficient from the latest mean estimate. A zero
                    // estimate makes it non-finite.
                    variationCoef = AStdDev / valueNew;
                    sigma = Math.Sqrt(Math.Log(1.0 + variationCoef * variationCoef));

                    // Same inverse as getDefaultLogNormalMeanFromDesign, using the current sigma.
                    mu = Math.Log(ADesignValue / DesignPartial) - ADesignStdDev * sigma;
                    Mean = Math.Exp(mu + 0.5 * sigma * sigma);
                    // Stops once two successive estimates differ by less than 0.1% of the design
                    // value, which is 0.0057 in the example. The estimates there alternate around
                    // 10: about 10.77, then 9.75, then 10.09. A design value of zero or less can
                    // never meet this test.
                    converged = (Math.Abs(valueNew - Mean) < 0.001 * ADesignValue);
                    valueNew = Mean;
                    // The loop ends after at most 21 passes. If it has not converged by then, the
                    // last estimate is returned anyway.
                    i++;

                } while ((!converged) && (i <= 20));

                result = Mean;
            }
            catch
            {
                result = 0.0;
            }

            return result;
        }

        /// <summary>
        /// Mirror of GetUserDesignFromMean. AStdDev is an absolute standard deviation, and an
        /// unlisted distribution gives 0.0.
        /// </summary>
        public static double GetUserMeanFromDesign(TDistributionTypeSet ADistribution, double ADesignPartial, double ADesignValue, double ADesignStdDev, double AStdDev)
        {
            double result = 0.0;
            if (ADistribution == TDistributionTypeSet.dsNormal) result = getNormalMeanFromDesign(ADesignPartial, ADesignValue, ADesignStdDev, AStdDev);
            if (ADistribution == TDistributionTypeSet.dsLogNormal) result = getLogNormalMeanFromDesign(ADesignPartial, ADesignValue, ADesignStdDev, AStdDev);
            if (ADistribution == TDistributionTypeSet.dsDeterministic) result = ADesignValue * ADesignPartial;
            return result;
        }

        /// <summary>
        /// Treats the stored soil value as a design value and returns the matching mean. It uses
        /// the same key-to-field mapping as GetDesignFromMean, with a null soil giving 0.0 and a
        /// missing key, such as ctRRatio, leaving 0.0.
        /// </summary>
        public static double GetMeanFromDesign(TConvertTypeSet AConvert, TStabSoilData ASoil, TProbabilisticDefaults ADefault)
        {
            double result = 0.0;
            if (ASoil != null)
            {
                if (ASoil.UseProbDefaults)
                {
                    switch (AConvert)
                    {
                        case TConvertTypeSet.ctCohesion:
                            result = GetDefaultMeanFromDesign(ASoil.DistCohesion, ADefault.CohesionDesignPartial, ASoil.Cohesion, ADefault.CohesionDesignStdDev, ADefault.CohesionVariationTotal);
                            break;
                        case TConvertTypeSet.ctPhi:
                            result = GetDefaultMeanFromDesign(ASoil.DistPhi, ADefault.PhiDesignPartial, ASoil.Phi, ADefault.PhiDesignStdDev, ADefault.PhiVariationTotal);
                            break;
                        case TConvertTypeSet.ctRatioCuPc:
                            result = GetDefaultMeanFromDesign(ASoil.DistRatioCuPc, ADefault.RatioCuPcDesignPartial, ASoil.RatioCuPc, ADefault.RatioCuPcDesignStdDev, ADefault.RatioCuPcVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuTop:
                            result = GetDefaultMeanFromDesign(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuTop, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuBottom:
                            result = GetDefaultMeanFromDesign(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuBottom, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuGradientTop:
                            result = GetDefaultMeanFromDesign(ASoil.DistCuTop, ADefault.CuDesignPartial, ASoil.CuTop, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuGradient:
                            result = GetDefaultMeanFromDesign(ASoil.DistCuGradient, ADefault.CuDesignPartial, ASoil.CuGradient, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctRatioCuPcActive:
                            result = GetDefaultMeanFromDesign(ASoil.DistRatioCuPc, ADefault.RatioCuPcDesignPartial, ASoil.RatioCuPcActive, ADefault.RatioCuPcDesignStdDev, ADefault.RatioCuPcVariationTotal);
                            break;
                        case TConvertTypeSet.ctRatioCuPcPassive:
                            result = GetDefaultMeanFromDesign(ASoil.DistRatioCuPc, ADefault.RatioCuPcDesignPartial, ASoil.RatioCuPcPassive, ADefault.RatioCuPcDesignStdDev, ADefault.RatioCuPcVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuPassiveTop:
                            result = GetDefaultMeanFromDesign(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuPassiveTop, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuPassiveBottom:
                            result = GetDefaultMeanFromDesign(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuPassiveBottom, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuActiveTop:
                            result = GetDefaultMeanFromDesign(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuActiveTop, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuActiveBottom:
                            result = GetDefaultMeanFromDesign(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuActiveBottom, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        // The stress table factor again uses a fixed 100, here read as the design
                        // value, so the result is the mean whose design value is 100.
                        case TConvertTypeSet.ctStressTabFactor:
                            result = GetDefaultMeanFromDesign(ASoil.DistStressTable, ADefault.StressTableDesignPartial, 100, ADefault.StressTableDesignStdDev, ADefault.StressTableVariationTotal);
                            break;
                        case TConvertTypeSet.ctPop:
                            result = GetDefaultMeanFromDesign(ASoil.DistPOP, ADefault.POPDesignPartial, ASoil.POP, ADefault.POPDesignStdDev, ADefault.POPVariationTotal);
                            break;
                    }
                }
                else
                {
                    // User path, using the soil's own partials and standard deviations. The
                    // lognormal cases go through the iterative solver.
                    switch (AConvert)
                    {
                        case TConvertTypeSet.ctCohesion:
                            result = GetUserMeanFromDesign(ASoil.DistCohesion, ASoil.DesignPartialCohesion, ASoil.Cohesion, ASoil.DesignStdCohesion, ASoil.StdCohesion);
                            break;
                        case TConvertTypeSet.ctPhi:
                            result = GetUserMeanFromDesign(ASoil.DistPhi, ASoil.DesignPartialPhi, ASoil.Phi, ASoil.DesignStdPhi, ASoil.StdPhi);
                            break;
                        case TConvertTypeSet.ctRatioCuPc:
                            result = GetUserMeanFromDesign(ASoil.DistRatioCuPc, ASoil.DesignPartialRatioCuPc, ASoil.RatioCuPc, ASoil.DesignStdRatioCuPc, ASoil.StdRatioCuPc);
                            break;
                        case TConvertTypeSet.ctCuTop:
                            result = GetUserMeanFromDesign(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuTop, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        case TConvertTypeSet.ctCuBottom:
                            result = GetUserMeanFromDesign(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuBottom, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        case TConvertTypeSet.ctCuGradientTop:
                            result = GetUserMeanFromDesign(ASoil.DistCuTop, ASoil.DesignPartialCu, ASoil.CuTop, ASoil.DesignStdCu, ASoil.StdCuTop);
                            break;
                        case TConvertTypeSet.ctCuGradient:
                            result = GetUserMeanFromDesign(ASoil.DistCuGradient, ASoil.DesignPartialCu, ASoil.CuGradient, ASoil.DesignStdCu, ASoil.StdCuGradient);
                            break;
                        case TConvertTypeSet.ctRatioCuPcPassive:
                            result = GetUserMeanFromDesign(ASoil.DistRatioCuPcPassive, ASoil.DesignPartialRatioCuPc, ASoil.RatioCuPcPassive, ASoil.DesignStdRatioCuPc, ASoil.StdRatioCuPcPassive);
                            break;
                        case TConvertTypeSet.ctRatioCuPcActive:
                            result = GetUserMeanFromDesign(ASoil.DistRatioCuPcActive, ASoil.DesignPartialRatioCuPc, ASoil.RatioCuPcActive, ASoil.DesignStdRatioCuPc, ASoil.StdRatioCuPcActive);
                            break;
                        case TConvertTypeSet.ctCuPassiveTop:
                            result = GetUserMeanFromDesign(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuPassiveTop, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        case TConvertTypeSet.ctCuPassiveBottom:
                            result = GetUserMeanFromDesign(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuPassiveBottom, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        case TConvertTypeSet.ctCuActiveTop:
                            result = GetUserMeanFromDesign(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuActiveTop, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        case TConvertTypeSet.ctCuActiveBottom:
                            result = GetUserMeanFromDesign(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuActiveBottom, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        // Without probabilistic defaults the stress table factor returns -1, as in
                        // GetDesignFromMean.
                        case TConvertTypeSet.ctStressTabFactor:
                            result = -1;
                            break;
                        case TConvertTypeSet.ctPop:
                            result = GetUserMeanFromDesign(ASoil.DistPOP, ASoil.DesignPartialPOP, ASoil.POP, ASoil.DesignStdPOP, ASoil.StdPOP);
                            break;

                    }
                }
            }

            return (result);
        }

        /// <summary>
        /// Returns the raw stored value for a key without any conversion. ASoil is dereferenced
        /// directly, so it must not be null. An unlisted key gives 0.0.
        /// </summary>
        public static double GetInputVariables(TConvertTypeSet AConvert, TStabSoilData ASoil)
        {
            double result = 0.0;
            switch (AConvert)
            {
                case TConvertTypeSet.ctCohesion:
                    result = ASoil.Cohesion;
                    break;
                case TConvertTypeSet.ctPhi:
                    result = ASoil.Phi;
                    break;
                case TConvertTypeSet.ctRatioCuPc:
                    result = ASoil.RatioCuPc;
                    break;
                case TConvertTypeSet.ctCuTop:
                    result = ASoil.CuTop;
                    break;
                case TConvertTypeSet.ctCuBottom:
                    result = ASoil.CuBottom;
                    break;
                // ctCuGradientTop reads CuTop, the same field as ctCuTop.
                case TConvertTypeSet.ctCuGradientTop:
                    result = ASoil.CuTop;
                    break;
                case TConvertTypeSet.ctCuGradient:
                    result = ASoil.CuGradient;
                    break;
                case TConvertTypeSet.ctRatioCuPcPassive:
                    result = ASoil.RatioCuPcPassive;
                    break;
                case TConvertTypeSet.ctRatioCuPcActive:
                    result = ASoil.RatioCuPcActive;
                    break;
                case TConvertTypeSet.ctCuPassiveTop:
                    result = ASoil.CuPassiveTop;
                    break;
                case TConvertTypeSet.ctCuPassiveBottom:
                    result = ASoil.CuPassiveBottom;
                    break;
                case TConvertTypeSet.ctCuActiveTop:
                    result = ASoil.CuActiveTop;
                    break;
                case TConvertTypeSet.ctCuActiveBottom:
                    result = ASoil.CuActiveBottom;
                    break;
                // The stress table factor is always 100 here, matching the fixed value fed to the
                // conversions.
                case TConvertTypeSet.ctStressTabFactor:
                    result = 100;
                    break;
                case TConvertTypeSet.ctPop:
                    result = ASoil.POP;
                    break;
                // ctRRatio is read only here. GetDesignFromMean and GetMeanFromDesign have no case
                // for it and would return 0.0.
                case TConvertTypeSet.ctRRatio:
                    result = ASoil.RRatio;
                    break;
            }
            return (result);
        }
        /// <summary>
        /// Chooses the value a calculation receives for one soil parameter. A non-probabilistic
        /// model always gets the stored value. A probabilistic model with calculation type none or
        /// probabilistic needs a mean. A deterministic design calculation needs a design value. The
        /// stored value is converted only when its kind (mean or design) differs from what is
        /// needed. Any other calculation type leaves 0.0. ASoil is dereferenced before any check.
        /// </summary>
        public static double GetSoilParameterValue(TConvertTypeSet AConvert, TStabSoilData ASoil, bool IsProbabilisticModel, TProbabilisticDefaults ADefault, TProbInputValuesSet ADefaultProbInput, TProbCalculationType AProbCalculationType)
        {
            double result;
            TProbInputValuesSet Values;
            // pivDefaults defers to the caller's default input kind, the same resolution
            // ProbInputValuesType performs.
            if (ASoil.ProbInputValues == TProbInputValuesSet.pivDefaults) Values = ADefaultProbInput; else Values = ASoil.ProbInputValues;
            result = 0.0;
            if (IsProbabilisticModel)
            {
                if ((AProbCalculationType == TProbCalculationType.pctNone) || (AProbCalculationType == TProbCalculationType.pctProbabilistic))
                {
                    // Mean input is passed through. For design input, a stored value of 0.001 or
                    // less, including any negative value, gives 0.0 instead of being converted.
                    if (Values == TProbInputValuesSet.pivMean) result = GetInputVariables(AConvert, ASoil); else if (GetInputVariables(AConvert, ASoil) > 0.001) result = GetMeanFromDesign(AConvert, ASoil, ADefault);
                }
                // This is a separate if rather than else-if, but the two tests check different
                // calculation types, so at most one block runs.
                if (AProbCalculationType == TProbCalculationType.pctDeterministicDesign)
                {
                    if (Values == TProbInputValuesSet.pivMean)
                    {
                        // Mean input converts to a design value only when the stored value exceeds
                        // 0.001. Otherwise the result stays 0.0. For example, a stored Cu of 0
                        // yields 0 rather than a converted value.
                        if (GetInputVariables(AConvert, ASoil) > 0.001) result = GetDesignFromMean(AConvert, ASoil, ADefault);
                    }
                    else
                    {
                        // Design input is already what a design calculation needs, so it is
                        // returned as stored.
                        result = GetInputVariables(AConvert, ASoil);
                    }
                }
            }
            else
            {
                // Outside a probabilistic model no distribution is applied, and the stored value
                // is used as entered.
                result = GetInputVariables(AConvert, ASoil);
            }
            return result;
        }

        /// <summary>
        /// Copies probabilistic defaults into a soil record, then derives each standard deviation
        /// as mean times the default variation coefficient. It only acts when UseProbDefaults is
        /// set, so a soil with its own values is left unchanged. The order matters: the Dist fields
        /// are written before the standard deviations because GetMeanFromDesign reads them.
        /// </summary>
        public static void UpdateSoilWithDefaults(TProbabilisticDefaults AProbabilisticDefaults, TProbInputValuesSet ADefaultInputValues, ref TStabSoilData ASoil)
        {

            if (ASoil.UseProbDefaults)
            {
                // DistCu, DistCuTop and DistCuGradient all take the single Cu default
                // distribution.
                ASoil.DistCohesion = AProbabilisticDefaults.CohesionDistribution;
                ASoil.DistPhi = AProbabilisticDefaults.PhiDistribution;
                ASoil.DistStressTable = AProbabilisticDefaults.StressTableDistribution;
                ASoil.DistRatioCuPc = AProbabilisticDefaults.RatioCuPcDistribution;
                ASoil.DistCu = AProbabilisticDefaults.CuDistribution;
                ASoil.DistCuTop = AProbabilisticDefaults.CuDistribution;
                ASoil.DistCuGradient = AProbabilisticDefaults.CuDistribution;
                ASoil.DistPOP = AProbabilisticDefaults.POPDistribution;

                // The passive and active ratio distributions get the same default as
                // DistRatioCuPc, which keeps the default-path conversions (they read
                // DistRatioCuPc) consistent with the soil fields.
                ASoil.DistRatioCuPcPassive = AProbabilisticDefaults.RatioCuPcDistribution;
                ASoil.DistRatioCuPcActive = AProbabilisticDefaults.RatioCuPcDistribution;
                // The Pn standard deviation is copied as an absolute value from the defaults, not
                // scaled by a stored mean like the fields below.
                ASoil.StdPn = AProbabilisticDefaults.HydraulicPressureTotalStdDev;
                ASoil.DistPn = AProbabilisticDefaults.HydraulicPressureDistribution;


                ASoil.DesignPartialCohesion = AProbabilisticDefaults.CohesionDesignPartial;
                ASoil.DesignPartialPhi = AProbabilisticDefaults.PhiDesignPartial;
                ASoil.DesignPartialStressTable = AProbabilisticDefaults.StressTableDesignPartial;
                ASoil.DesignPartialRatioCuPc = AProbabilisticDefaults.RatioCuPcDesignPartial;
                ASoil.DesignPartialCu = AProbabilisticDefaults.CuDesignPartial;
                ASoil.DesignPartialPOP = AProbabilisticDefaults.POPDesignPartial;
                ASoil.DesignPartialRRatio = AProbabilisticDefaults.CompressionRatioDesignPartial;

                ASoil.DesignStdCohesion = AProbabilisticDefaults.CohesionDesignStdDev;
                ASoil.DesignStdPhi = AProbabilisticDefaults.PhiDesignStdDev;
                ASoil.DesignStdStressTable = AProbabilisticDefaults.StressTableDesignStdDev;
                ASoil.DesignStdRatioCuPc = AProbabilisticDefaults.RatioCuPcDesignStdDev;
                ASoil.DesignStdCu = AProbabilisticDefaults.CuDesignStdDev;
                ASoil.DesignStdPOP = AProbabilisticDefaults.POPDesignStdDev;
                ASoil.DesignStdRRatio = AProbabilisticDefaults.CompressionRatioDesignStdDev;

                // The standard deviation needs a mean. If the soil holds means they are used
                // directly; if it holds design values they are first converted with
                // GetMeanFromDesign.
                if (ProbInputValuesType(ASoil, ADefaultInputValues) == TProbInputValuesSet.pivMean)
                {
                    // Standard deviation = mean * coefficient. For example, a cohesion of 10 with
                    // coefficient 0.2 gives 2.
                    ASoil.StdCohesion = ASoil.Cohesion * AProbabilisticDefaults.CohesionVariationTotal;
                    ASoil.StdPhi = ASoil.Phi * AProbabilisticDefaults.PhiVariationTotal;
                    ASoil.StdRatioCuPc = ASoil.RatioCuPc * AProbabilisticDefaults.RatioCuPcVariationTotal;
                    // StdCu scales the average of the top and bottom values. CuTop 10 and CuBottom
                    // 20 with coefficient 0.25 give 15 * 0.25 = 3.75.
                    ASoil.StdCu = (((ASoil.CuTop + ASoil.CuBottom) / 2) * AProbabilisticDefaults.CuVariationTotal);
                    ASoil.StdCuTop = ASoil.CuTop * AProbabilisticDefaults.CuVariationTotal;
                    ASoil.StdCuGradient = ASoil.CuGradient * AProbabilisticDefaults.CuVariationTotal;
                    ASoil.StdPOP = ASoil.POP * AProbabilisticDefaults.POPVariationTotal;
                    ASoil.StdRatioCuPcPassive = ASoil.RatioCuPcPassive * AProbabilisticDefaults.RatioCuPcVariationTotal;
                    ASoil.StdRatioCuPcActive = ASoil.RatioCuPcActive * AProbabilisticDefaults.RatioCuPcVariationTotal;

                }
                else
                {
                    // UseProbDefaults is true here, so GetMeanFromDesign takes its default branch
                    // with the distributions just copied. The Std... fields written in this block
                    // are not read by that branch.
                    ASoil.StdCohesion = GetMeanFromDesign(TConvertTypeSet.ctCohesion, ASoil, AProbabilisticDefaults) * AProbabilisticDefaults.CohesionVariationTotal;
                    ASoil.StdPhi = GetMeanFromDesign(TConvertTypeSet.ctPhi, ASoil, AProbabilisticDefaults) * AProbabilisticDefaults.PhiVariationTotal;
                    ASoil.StdRatioCuPc = GetMeanFromDesign(TConvertTypeSet.ctRatioCuPc, ASoil, AProbabilisticDefaults) * AProbabilisticDefaults.RatioCuPcVariationTotal;
                    // The Cu average uses the means recovered from the top and bottom design
                    // values, each converted separately.
                    ASoil.StdCu = ((GetMeanFromDesign(TConvertTypeSet.ctCuTop, ASoil, AProbabilisticDefaults) + GetMeanFromDesign(TConvertTypeSet.ctCuBottom, ASoil, AProbabilisticDefaults)) / 2) * AProbabilisticDefaults.CuVariationTotal;
                    ASoil.StdCuTop = GetMeanFromDesign(TConvertTypeSet.ctCuGradientTop, ASoil, AProbabilisticDefaults) * AProbabilisticDefaults.CuVariationTotal;
                    ASoil.StdCuGradient = GetMeanFromDesign(TConvertTypeSet.ctCuGradient, ASoil, AProbabilisticDefaults) * AProbabilisticDefaults.CuVariationTotal;
                    ASoil.StdPOP = GetMeanFromDesign(TConvertTypeSet.ctPop, ASoil, AProbabilisticDefaults) * AProbabilisticDefaults.POPVariationTotal;
                    ASoil.StdRatioCuPcPassive = GetMeanFromDesign(TConvertTypeSet.ctRatioCuPcPassive, ASoil, AProbabilisticDefaults) * AProbabilisticDefaults.RatioCuPcVariationTotal;
                    ASoil.StdRatioCuPcActive = GetMeanFromDesign(TConvertTypeSet.ctRatioCuPcActive, ASoil, AProbabilisticDefaults) * AProbabilisticDefaults.RatioCuPcVariationTotal;
                }
            }
        }

        /// <summary>
        /// Resolves the input kind for a soil: pivDefaults means the caller's ADefaultInputValues,
        /// and any other setting is the soil's own.
        /// </summary>
        public static TProbInputValuesSet ProbInputValuesType(TStabSoilData ASoil, TProbInputValuesSet ADefaultInputValues)
        {
            TProbInputValuesSet Result;
            if (ASoil.ProbInputValues == TProbInputValuesSet.pivDefaults) Result = ADefaultInputValues; else Result = ASoil.ProbInputValues;
            return Result;
        }

    }
}
