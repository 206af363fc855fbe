/*
 * Converts soil strength and stiffness parameters between mean values and design values, and picks
 * which of the two a calculation uses. GetSoilParameterValue reads the raw input through
 * GetInputVariables and, depending on the model, the calculation type and whether the inputs are
 * means or design values, returns it as-is or converts it. GetDesignFromMean and GetMeanFromDesign
 * choose the soil field and where the partial factor and spread come from, then pass them to
 * distribution-specific formula helpers. UpdateSoilWithDefaults writes default distributions and
 * factors into a soil and derives its standard deviations, so the distributions must be set before
 * the conversions that read them. The class keeps no state between calls.
 */
using System;

namespace Quarovan.Stability.Calculation.Inner
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of soils and calls.
    /// </summary>
    public class TSoilParameterConversion
    {
        public TSoilParameterConversion()
        {
        }
        /// <summary>
        /// Converts the mean input value of one soil parameter into its design value. It returns 0
        /// for a null soil or for a parameter kind that no switch case handles.
        /// </summary>
        public double GetDesignFromMean(TConvertTypeSet AConvert, TStabSoilData ASoil, TProbabilisticDefaults ADefault)
        {
            // Stays 0 when ASoil is null or AConvert matches no case.
            double lResult = 0;
            if (ASoil != null)
            {
                // With defaults, the partial factor, design standard-deviation multiplier and
                // coefficient of variation come from ADefault, and only the mean and distribution
                // are read from the soil. ADefault is dereferenced only in this branch.
                if (ASoil.UseProbDefaults)
                {                                                   //Defaults
                    switch (AConvert)
                    {
                        case TConvertTypeSet.ctCohesion:
                            // The coefficient of variation is relative, so the helper scales it by
                            // the mean to get the spread.
                            lResult = GetDefaultDesignFromMean(ASoil.DistCohesion, ADefault.CohesionDesignPartial, ASoil.Cohesion, ADefault.CohesionDesignStdDev, ADefault.CohesionVariationTotal);
                            break;
                        case TConvertTypeSet.ctPhi:
                            lResult = GetDefaultDesignFromMean(ASoil.DistPhi, ADefault.PhiDesignPartial, ASoil.Phi, ADefault.PhiDesignStdDev, ADefault.PhiVariationTotal);
                            break;
                        case TConvertTypeSet.ctRatioCuPc:
                            lResult = GetDefaultDesignFromMean(ASoil.DistRatioCuPc, ADefault.RatioCuPcDesignPartial, ASoil.RatioCuPc, ADefault.RatioCuPcDesignStdDev, ADefault.RatioCuPcVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuTop:
                            // All plain Cu values (top, bottom, passive, active) share DistCu and
                            // the Cu default factors; only the mean passed in differs.
                            lResult = GetDefaultDesignFromMean(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuTop, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuBottom:
                            lResult = GetDefaultDesignFromMean(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuBottom, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuGradientTop:
                            // The gradient-top kind reads the CuTop value but takes its
                            // distribution from DistCuTop, unlike ctCuTop, which uses DistCu.
                            lResult = GetDefaultDesignFromMean(ASoil.DistCuTop, ADefault.CuDesignPartial, ASoil.CuTop, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuGradient:
                            lResult = GetDefaultDesignFromMean(ASoil.DistCuGradient, ADefault.CuDesignPartial, ASoil.CuGradient, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctRatioCuPcPassive:
                            // In the defaults branch the passive and active ratios use the shared
                            // DistRatioCuPc, while the user branch reads their own distributions.
                            lResult = GetDefaultDesignFromMean(ASoil.DistRatioCuPc, ADefault.RatioCuPcDesignPartial, ASoil.RatioCuPcPassive, ADefault.RatioCuPcDesignStdDev, ADefault.RatioCuPcVariationTotal);
                            break;
                        case TConvertTypeSet.ctRatioCuPcActive:
                            lResult = GetDefaultDesignFromMean(ASoil.DistRatioCuPc, ADefault.RatioCuPcDesignPartial, ASoil.RatioCuPcActive, ADefault.RatioCuPcDesignStdDev, ADefault.RatioCuPcVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuPassiveTop:
                            lResult = GetDefaultDesignFromMean(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuPassiveTop, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuPassiveBottom:
                            lResult = GetDefaultDesignFromMean(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuPassiveBottom, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuActiveTop:
                            lResult = GetDefaultDesignFromMean(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuActiveTop, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuActiveBottom:
                            lResult = GetDefaultDesignFromMean(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuActiveBottom, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctStressTabFactor:
                            // The stress table factor has no soil value, so a fixed mean of 100 is
                            // converted with the stress table defaults.
                            lResult = GetDefaultDesignFromMean(ASoil.DistStressTable, ADefault.StressTableDesignPartial, 100, ADefault.StressTableDesignStdDev, ADefault.StressTableVariationTotal);
                            break;
                        case TConvertTypeSet.ctPop:
                            lResult = GetDefaultDesignFromMean(ASoil.DistPOP, ADefault.POPDesignPartial, ASoil.POP, ADefault.POPDesignStdDev, ADefault.POPVariationTotal);
                            break;
                        case TConvertTypeSet.ctRRatio:
                            // The RRatio value is paired with the compression-ratio defaults.
                            lResult = GetDefaultDesignFromMean(ASoil.DistRRatio, ADefault.CompressionRatioDesignPartial, ASoil.RRatio, ADefault.CompressionRatioDesignStdDev, ADefault.CompressionRatioVariationTotal);
                            break;

                    }
                }
                else
                {                                               //User
                    // With user values, the soil's own partial factor, design multiplier and
                    // absolute standard deviation are used instead of a coefficient of variation.
                    switch (AConvert)
                    {
                        case TConvertTypeSet.ctCohesion:
                            lResult = GetUserDesignFromMean(ASoil.DistCohesion, ASoil.DesignPartialCohesion, ASoil.Cohesion, ASoil.DesignStdCohesion, ASoil.StdCohesion);
                            break;
                        case TConvertTypeSet.ctPhi:
                            lResult = GetUserDesignFromMean(ASoil.DistPhi, ASoil.DesignPartialPhi, ASoil.Phi, ASoil.DesignStdPhi, ASoil.StdPhi);
                            break;
                        case TConvertTypeSet.ctRatioCuPc:
                            lResult = GetUserDesignFromMean(ASoil.DistRatioCuPc, ASoil.DesignPartialRatioCuPc, ASoil.RatioCuPc, ASoil.DesignStdRatioCuPc, ASoil.StdRatioCuPc);
                            break;
                        case TConvertTypeSet.ctCuTop:
                            // Cu top, bottom, passive and active all share DesignPartialCu,
                            // DesignStdCu and StdCu, so one spread applies to every Cu value of
                            // the soil.
                            lResult = GetUserDesignFromMean(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuTop, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        case TConvertTypeSet.ctCuBottom:
                            lResult = GetUserDesignFromMean(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuBottom, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        case TConvertTypeSet.ctCuGradientTop:
                            // The gradient-top kind uses StdCuTop and the gradient kind uses
                            // StdCuGradient rather than the shared StdCu.
                            lResult = GetUserDesignFromMean(ASoil.DistCuTop, ASoil.DesignPartialCu, ASoil.CuTop, ASoil.DesignStdCu, ASoil.StdCuTop);
                            break;
                        case TConvertTypeSet.ctCuGradient:
                            lResult = GetUserDesignFromMean(ASoil.DistCuGradient, ASoil.DesignPartialCu, ASoil.CuGradient, ASoil.DesignStdCu, ASoil.StdCuGradient);
                            break;
                        case TConvertTypeSet.ctRatioCuPcPassive:
                            // Passive and active ratios have their own distribution and standard
                            // deviation but share the RatioCuPc partial factor and design
                            // multiplier.
                            lResult = GetUserDesignFromMean(ASoil.DistRatioCuPcPassive, ASoil.DesignPartialRatioCuPc, ASoil.RatioCuPcPassive, ASoil.DesignStdRatioCuPc, ASoil.StdRatioCuPcPassive);
                            break;
                        case TConvertTypeSet.ctRatioCuPcActive:
                            lResult = GetUserDesignFromMean(ASoil.DistRatioCuPcActive, ASoil.DesignPartialRatioCuPc, ASoil.RatioCuPcActive, ASoil.DesignStdRatioCuPc, ASoil.StdRatioCuPcActive);
                            break;
                        case TConvertTypeSet.ctCuPassiveTop:
                            lResult = GetUserDesignFromMean(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuPassiveTop, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        case TConvertTypeSet.ctCuPassiveBottom:
                            lResult = GetUserDesignFromMean(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuPassiveBottom, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        case TConvertTypeSet.ctCuActiveTop:
                            lResult = GetUserDesignFromMean(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuActiveTop, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        case TConvertTypeSet.ctCuActiveBottom:
                            lResult = GetUserDesignFromMean(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuActiveBottom, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        case TConvertTypeSet.ctStressTabFactor:
                            // For user values the stress table factor is not converted and -1 is
                            // returned instead.
                            lResult = -1;
                            break;
                        case TConvertTypeSet.ctPop:
                            lResult = GetUserDesignFromMean(ASoil.DistPOP, ASoil.DesignPartialPOP, ASoil.POP, ASoil.DesignStdPOP, ASoil.StdPOP);
                            break;
                        case TConvertTypeSet.ctRRatio:
                            lResult = GetUserDesignFromMean(ASoil.DistRRatio, ASoil.DesignPartialRRatio, ASoil.RRatio, ASoil.DesignStdRRatio, ASoil.StdRRatio);
                            break;

                    }
                }
            }
            // Kinds not listed in the active switch leave the result at 0.
            return lResult;
        }
        /// <summary>
        /// Inverse of GetDesignFromMean: treats the stored soil value as a design value and
        /// recovers the mean. Field choice, factor sources and the null and unhandled-kind results
        /// of 0 are the same as in GetDesignFromMean.
        /// </summary>
        public double GetMeanFromDesign(TConvertTypeSet AConvert, TStabSoilData ASoil, TProbabilisticDefaults ADefault)
        {
            double lResult = 0;
            if (ASoil != null)
            {
                // Default branch: pairs each parameter with the ADefault factors exactly as
                // GetDesignFromMean does, so converting to design and back returns the starting
                // value for normal, lognormal and static distributions.
                if (ASoil.UseProbDefaults)
                {                                                   //Defaults
                    switch (AConvert)
                    {
                        case TConvertTypeSet.ctCohesion:
                            lResult = GetDefaultMeanFromDesign(ASoil.DistCohesion, ADefault.CohesionDesignPartial, ASoil.Cohesion, ADefault.CohesionDesignStdDev, ADefault.CohesionVariationTotal);
                            break;
                        case TConvertTypeSet.ctPhi:
                            lResult = GetDefaultMeanFromDesign(ASoil.DistPhi, ADefault.PhiDesignPartial, ASoil.Phi, ADefault.PhiDesignStdDev, ADefault.PhiVariationTotal);
                            break;
                        case TConvertTypeSet.ctRatioCuPc:
                            lResult = GetDefaultMeanFromDesign(ASoil.DistRatioCuPc, ADefault.RatioCuPcDesignPartial, ASoil.RatioCuPc, ADefault.RatioCuPcDesignStdDev, ADefault.RatioCuPcVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuTop:
                            lResult = GetDefaultMeanFromDesign(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuTop, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuBottom:
                            lResult = GetDefaultMeanFromDesign(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuBottom, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuGradientTop:
                            lResult = GetDefaultMeanFromDesign(ASoil.DistCuTop, ADefault.CuDesignPartial, ASoil.CuTop, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuGradient:
                            lResult = GetDefaultMeanFromDesign(ASoil.DistCuGradient, ADefault.CuDesignPartial, ASoil.CuGradient, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctRatioCuPcPassive:
                            lResult = GetDefaultMeanFromDesign(ASoil.DistRatioCuPc, ADefault.RatioCuPcDesignPartial, ASoil.RatioCuPcPassive, ADefault.RatioCuPcDesignStdDev, ADefault.RatioCuPcVariationTotal);
                            break;
                        case TConvertTypeSet.ctRatioCuPcActive:
                            lResult = GetDefaultMeanFromDesign(ASoil.DistRatioCuPc, ADefault.RatioCuPcDesignPartial, ASoil.RatioCuPcActive, ADefault.RatioCuPcDesignStdDev, ADefault.RatioCuPcVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuPassiveTop:
                            lResult = GetDefaultMeanFromDesign(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuPassiveTop, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuPassiveBottom:
                            lResult = GetDefaultMeanFromDesign(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuPassiveBottom, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuActiveTop:
                            lResult = GetDefaultMeanFromDesign(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuActiveTop, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctCuActiveBottom:
                            lResult = GetDefaultMeanFromDesign(ASoil.DistCu, ADefault.CuDesignPartial, ASoil.CuActiveBottom, ADefault.CuDesignStdDev, ADefault.CuVariationTotal);
                            break;
                        case TConvertTypeSet.ctStressTabFactor:
                            // The fixed value 100 is treated as a design value here, so the result
                            // is the mean whose design value would be 100.
                            lResult = GetDefaultMeanFromDesign(ASoil.DistStressTable, ADefault.StressTableDesignPartial, 100, ADefault.StressTableDesignStdDev, ADefault.StressTableVariationTotal);
                            break;
                        case TConvertTypeSet.ctPop:
                            lResult = GetDefaultMeanFromDesign(ASoil.DistPOP, ADefault.POPDesignPartial, ASoil.POP, ADefault.POPDesignStdDev, ADefault.POPVariationTotal);
                            break;
                        case TConvertTypeSet.ctRRatio:
                            lResult = GetDefaultMeanFromDesign(ASoil.DistRRatio, ADefault.CompressionRatioDesignPartial, ASoil.RRatio, ADefault.CompressionRatioDesignStdDev, ADefault.CompressionRatioVariationTotal);
                            break;

                    }
                }
                else
                {                                               //User
                    // User branch: uses the soil's own partial factors and absolute standard
                    // deviations, with the same field pairing as the design conversion.
                    switch (AConvert)
                    {
                        case TConvertTypeSet.ctCohesion:
                            lResult = GetUserMeanFromDesign(ASoil.DistCohesion, ASoil.DesignPartialCohesion, ASoil.Cohesion, ASoil.DesignStdCohesion, ASoil.StdCohesion);
                            break;
                        case TConvertTypeSet.ctPhi:
                            lResult = GetUserMeanFromDesign(ASoil.DistPhi, ASoil.DesignPartialPhi, ASoil.Phi, ASoil.DesignStdPhi, ASoil.StdPhi);
                            break;
                        case TConvertTypeSet.ctRatioCuPc:
                            lResult = GetUserMeanFromDesign(ASoil.DistRatioCuPc, ASoil.DesignPartialRatioCuPc, ASoil.RatioCuPc, ASoil.DesignStdRatioCuPc, ASoil.StdRatioCuPc);
                            break;
                        case TConvertTypeSet.ctCuTop:
                            lResult = GetUserMeanFromDesign(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuTop, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        case TConvertTypeSet.ctCuBottom:
                            lResult = GetUserMeanFromDesign(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuBottom, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        case TConvertTypeSet.ctCuGradientTop:
                            lResult = GetUserMeanFromDesign(ASoil.DistCuTop, ASoil.DesignPartialCu, ASoil.CuTop, ASoil.DesignStdCu, ASoil.StdCuTop);
                            break;
                        case TConvertTypeSet.ctCuGradient:
                            lResult = GetUserMeanFromDesign(ASoil.DistCuGradient, ASoil.DesignPartialCu, ASoil.CuGradient, ASoil.DesignStdCu, ASoil.StdCuGradient);
                            break;
                        case TConvertTypeSet.ctRatioCuPcPassive:
                            lResult = GetUserMeanFromDesign(ASoil.DistRatioCuPcPassive, ASoil.DesignPartialRatioCuPc, ASoil.RatioCuPcPassive, ASoil.DesignStdRatioCuPc, ASoil.StdRatioCuPcPassive);
                            break;
                        case TConvertTypeSet.ctRatioCuPcActive:
                            lResult = GetUserMeanFromDesign(ASoil.DistRatioCuPcActive, ASoil.DesignPartialRatioCuPc, ASoil.RatioCuPcActive, ASoil.DesignStdRatioCuPc, ASoil.StdRatioCuPcActive);
                            break;
                        case TConvertTypeSet.ctCuPassiveTop:
                            lResult = GetUserMeanFromDesign(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuPassiveTop, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        case TConvertTypeSet.ctCuPassiveBottom:
                            lResult = GetUserMeanFromDesign(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuPassiveBottom, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        case TConvertTypeSet.ctCuActiveTop:
                            lResult = GetUserMeanFromDesign(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuActiveTop, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        case TConvertTypeSet.ctCuActiveBottom:
                            lResult = GetUserMeanFromDesign(ASoil.DistCu, ASoil.DesignPartialCu, ASoil.CuActiveBottom, ASoil.DesignStdCu, ASoil.StdCu);
                            break;
                        case TConvertTypeSet.ctStressTabFactor:
                            // Matches the design conversion: no user conversion exists for the
                            // stress table factor.
                            lResult = -1;
                            break;
                        case TConvertTypeSet.ctPop:
                            lResult = GetUserMeanFromDesign(ASoil.DistPOP, ASoil.DesignPartialPOP, ASoil.POP, ASoil.DesignStdPOP, ASoil.StdPOP);
                            break;
                        case TConvertTypeSet.ctRRatio:
                            lResult = GetUserMeanFromDesign(ASoil.DistRRatio, ASoil.DesignPartialRRatio, ASoil.RRatio, ASoil.DesignStdRRatio, ASoil.StdRRatio);
                            break;

                    }
                }
            }
            return lResult;
        }
        /// <summary>
        /// Returns the value of one soil parameter that the calculation should use. It reads
        /// ASoil.ProbInputValues and AModelData first, so both must be non-null. It returns 0 when
        /// the raw input is 0.001 or less and a conversion would be needed, and also for any
        /// probabilistic calculation type not handled below.
        /// </summary>
        public double GetSoilParameterValue(TConvertTypeSet AConvert, TStabSoilData ASoil, TCalculationOptions ACalculationOptions, TModelData AModelData, TProbabilisticDefaults AProbabilisticDefaults)
        {
            double lValue;
            TProbInputValuesSet lProbInputValues;
            // pivNone means the soil has no setting of its own, so the model-wide choice applies;
            // ProbInputValuesType resolves it the same way.
            if (ASoil.ProbInputValues == TProbInputValuesSet.pivNone)
            {
                lProbInputValues = AModelData.DefaultInputValues;
            }
            else
            {
                lProbInputValues = ASoil.ProbInputValues;
            }
            // Stays 0 when a conversion is skipped by the 0.001 guard or the calculation type
            // matches neither branch.
            lValue = 0;
            // Only a probabilistic model converts anything; otherwise the input is used as
            // entered.
            if (AModelData.IsProbabilistic)
            {
                // A probabilistic run needs mean values. pctNone is handled the same way as
                // pctProbabilistic.
                if (ACalculationOptions.ProbabilisticCalculationType == TProbCalculationType.pctNone ||
                    ACalculationOptions.ProbabilisticCalculationType == TProbCalculationType.pctProbabilistic)
                {                                                                   //Probabilistic
                    // Inputs already entered as means are returned unchanged.
                    if (lProbInputValues == TProbInputValuesSet.pivMean)
                    {
                        lValue = GetInputVariables(AConvert, ASoil);
                    }
                    else
                    {
                        // Design inputs are converted only when positive above 0.001. For example,
                        // a cohesion of 0 entered as a design value gives 0 instead of passing 0
                        // into the lognormal logarithms.
                        if (GetInputVariables(AConvert, ASoil) > 0.001)
                        {
                            lValue = GetMeanFromDesign(AConvert, ASoil, AProbabilisticDefaults);
                        }
                    }
                }
                // A deterministic design run needs design values, so the roles of mean and design
                // inputs are the reverse of the probabilistic branch.
                if (ACalculationOptions.ProbabilisticCalculationType == TProbCalculationType.pctDeterministicDesign)
                {                                                                    //Deterministic
                    if (lProbInputValues == TProbInputValuesSet.pivMean)
                    {
                        // Mean inputs above 0.001 are converted to design values; smaller ones
                        // give 0.
                        if (GetInputVariables(AConvert, ASoil) > 0.001)
                        {
                            lValue = GetDesignFromMean(AConvert, ASoil, AProbabilisticDefaults);
                        }
                    }
                    else
                    {
                        // Inputs entered as design values are already what this calculation needs.
                        lValue = GetInputVariables(AConvert, ASoil);
                    }
                }
            }
            else
            {                                                                   //Deterministic
                // In a non-probabilistic model every kind returns its raw input, including the
                // fixed 100 for the stress table factor.
                lValue = GetInputVariables(AConvert, ASoil);
            }
            return lValue;
        }

        /// <summary>
        /// Overwrites a soil's distributions, partial factors, design multipliers and standard
        /// deviations with the probabilistic defaults, but only when the soil is flagged to use
        /// them. Soils with UseProbDefaults false are left as they are.
        /// </summary>
        public void UpdateSoilWithDefaults(TProbabilisticDefaults AProbabilisticDefaults, TProbInputValuesSet ADefaultInputValues, ref TStabSoilData ASoil)
        {
            //Update soil layer if it uses defaults.
            if (ASoil.UseProbDefaults)
            {
                // These distribution assignments must come before the standard-deviation step
                // below. GetMeanFromDesign reads these Dist fields, so moving them later would
                // convert with the soil's previous distributions.
                ASoil.DistCohesion = AProbabilisticDefaults.CohesionDistribution;
                ASoil.DistPhi = AProbabilisticDefaults.PhiDistribution;
                ASoil.DistStressTable = AProbabilisticDefaults.StressTableDistribution;
                ASoil.DistRatioCuPc = AProbabilisticDefaults.RatioCuPcDistribution;
                ASoil.DistCu = AProbabilisticDefaults.CuDistribution;
                // Cu top and Cu gradient get the same distribution as the general Cu value.
                ASoil.DistCuTop = AProbabilisticDefaults.CuDistribution;
                ASoil.DistCuGradient = AProbabilisticDefaults.CuDistribution;
                ASoil.DistPOP = AProbabilisticDefaults.POPDistribution;
                ASoil.DistRRatio = AProbabilisticDefaults.CompressionRatioDistribution;
                ASoil.DistRatioCuPcPassive = AProbabilisticDefaults.RatioCuPcDistribution;
                ASoil.DistRatioCuPcActive = AProbabilisticDefaults.RatioCuPcDistribution;
                // The hydraulic pressure deviation is copied as an absolute value, not scaled by a
                // soil value like the deviations below.
                ASoil.StdPn = AProbabilisticDefaults.HydraulicPressureTotalStdDev;
                ASoil.DistPn = AProbabilisticDefaults.HydraulicPressureDistribution;
                // Copies the default partial factors so the soil-based user fields match what the
                // defaults branch of the conversions reads.
                ASoil.DesignPartialCohesion = AProbabilisticDefaults.CohesionDesignPartial;
                ASoil.DesignPartialPhi = AProbabilisticDefaults.PhiDesignPartial;
                ASoil.DesignPartialStressTable = AProbabilisticDefaults.StressTableDesignPartial;
                ASoil.DesignPartialRatioCuPc = AProbabilisticDefaults.RatioCuPcDesignPartial;
                ASoil.DesignPartialCu = AProbabilisticDefaults.CuDesignPartial;
                ASoil.DesignPartialPOP = AProbabilisticDefaults.POPDesignPartial;
                ASoil.DesignPartialRRatio = AProbabilisticDefaults.CompressionRatioDesignPartial;
                // Copies the default design standard-deviation multipliers.
                ASoil.DesignStdCohesion = AProbabilisticDefaults.CohesionDesignStdDev;
                ASoil.DesignStdPhi = AProbabilisticDefaults.PhiDesignStdDev;
                ASoil.DesignStdStressTable = AProbabilisticDefaults.StressTableDesignStdDev;
                ASoil.DesignStdRatioCuPc = AProbabilisticDefaults.RatioCuPcDesignStdDev;
                ASoil.DesignStdCu = AProbabilisticDefaults.CuDesignStdDev;
                ASoil.DesignStdPOP = AProbabilisticDefaults.POPDesignStdDev;
                ASoil.DesignStdRRatio = AProbabilisticDefaults.CompressionRatioDesignStdDev;
                // Each standard deviation is the parameter's mean times the default coefficient of
                // variation. The mean is taken directly when inputs are means, and recovered from
                // the design input otherwise.
                if (ProbInputValuesType(ASoil, ADefaultInputValues) == TProbInputValuesSet.pivMean)
                {
                    // Example: cohesion 5 with CohesionVariationTotal 0.2 gives StdCohesion 1.
                    ASoil.StdCohesion = ASoil.Cohesion * AProbabilisticDefaults.CohesionVariationTotal;
                    ASoil.StdPhi = ASoil.Phi * AProbabilisticDefaults.PhiVariationTotal;
                    ASoil.StdRatioCuPc = ASoil.RatioCuPc * AProbabilisticDefaults.RatioCuPcVariationTotal;
                    // StdCu uses the average of top and bottom Cu. Example: CuTop 10, CuBottom 20
                    // and CuVariationTotal 0.2 give (10 + 20) / 2 * 0.2 = 3.
                    ASoil.StdCu = (ASoil.CuTop + ASoil.CuBottom) / 2 * AProbabilisticDefaults.CuVariationTotal;
                    ASoil.StdCuTop = ASoil.CuTop * AProbabilisticDefaults.CuVariationTotal;
                    ASoil.StdCuGradient = ASoil.CuGradient * AProbabilisticDefaults.CuVariationTotal;
                    ASoil.StdPOP = ASoil.POP * AProbabilisticDefaults.POPVariationTotal;
                    ASoil.StdRRatio = ASoil.RRatio * AProbabilisticDefaults.CompressionRatioVariationTotal;
                    ASoil.StdRatioCuPcPassive = ASoil.RatioCuPcPassive * AProbabilisticDefaults.RatioCuPcVariationTotal;
                    ASoil.StdRatioCuPcActive = ASoil.RatioCuPcActive * AProbabilisticDefaults.RatioCuPcVariationTotal;
                }
                else
                {
                    // UseProbDefaults is true here, so GetMeanFromDesign takes its defaults branch
                    // and uses the distributions assigned above.
                    ASoil.StdCohesion = GetMeanFromDesign(TConvertTypeSet.ctCohesion, ASoil, AProbabilisticDefaults) * AProbabilisticDefaults.CohesionVariationTotal;
                    ASoil.StdPhi = GetMeanFromDesign(TConvertTypeSet.ctPhi, ASoil, AProbabilisticDefaults) * AProbabilisticDefaults.PhiVariationTotal;
                    ASoil.StdRatioCuPc = GetMeanFromDesign(TConvertTypeSet.ctRatioCuPc, ASoil, AProbabilisticDefaults) * AProbabilisticDefaults.RatioCuPcVariationTotal;
                    // Top and bottom design values are converted to means separately and then
                    // averaged, mirroring the mean-input case.
                    ASoil.StdCu = (GetMeanFromDesign(TConvertTypeSet.ctCuTop, ASoil, AProbabilisticDefaults) + GetMeanFromDesign(TConvertTypeSet.ctCuBottom, ASoil, AProbabilisticDefaults)) / 2 * AProbabilisticDefaults.CuVariationTotal;
                    // ctCuGradientTop converts the CuTop value with DistCuTop, which was just set
                    // to the Cu distribution.
                    ASoil.StdCuTop = GetMeanFromDesign(TConvertTypeSet.ctCuGradientTop, ASoil, AProbabilisticDefaults) * AProbabilisticDefaults.CuVariationTotal;
                    ASoil.StdCuGradient = GetMeanFromDesign(TConvertTypeSet.ctCuGradient, ASoil, AProbabilisticDefaults) * AProbabilisticDefaults.CuVariationTotal;
                    ASoil.StdPOP = GetMeanFromDesign(TConvertTypeSet.ctPop, ASoil, AProbabilisticDefaults) * AProbabilisticDefaults.POPVariationTotal;
                    ASoil.StdRRatio = GetMeanFromDesign(TConvertTypeSet.ctRRatio, ASoil, AProbabilisticDefaults) * AProbabilisticDefaults.CompressionRatioVariationTotal;
                    ASoil.StdRatioCuPcPassive = GetMeanFromDesign(TConvertTypeSet.ctRatioCuPcPassive, ASoil, AProbabilisticDefaults) * AProbabilisticDefaults.RatioCuPcVariationTotal;
                    ASoil.StdRatioCuPcActive = GetMeanFromDesign(TConvertTypeSet.ctRatioCuPcActive, ASoil, AProbabilisticDefaults) * AProbabilisticDefaults.RatioCuPcVariationTotal;
                }
            }
        }

        /// <summary>
        /// Resolves whether a soil's inputs are means or design values: the soil's own setting,
        /// unless it is pivNone, in which case the supplied default is returned.
        /// </summary>
        public TProbInputValuesSet ProbInputValuesType(TStabSoilData ASoil, TProbInputValuesSet ADefaultInputValues)
        {
            if (ASoil.ProbInputValues == TProbInputValuesSet.pivNone)
            {
                return ADefaultInputValues;
            }
            else
            {
                return ASoil.ProbInputValues;
            }
        }


        /// <summary>
        /// Design value for a normal distribution defined by a relative coefficient of variation:
        /// mean * (1 + k * V) / partial. Example: mean 10, k -1.645, V 0.1 and partial 1.25 give 10
        /// * 0.8355 / 1.25 = 6.684. A zero partial factor makes the result infinite.
        /// </summary>
        private double getDefaultNormalDesignFromMean(double ADesignPartial, double AMean, double ADesignStdDev, double AVariationCoef)
        {
            try
            {
                return 1 / ADesignPartial * AMean * (1 + ADesignStdDev * AVariationCoef);
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Design value for a lognormal distribution defined by a coefficient of variation: the
        /// mean and V are turned into the mean and spread of ln(x), the value k spreads away is
        /// taken, and the result is divided by the partial factor.
        /// </summary>
        private double getDefaultLogNormalDesignFromMean(double ADesignPartial, double AMean, double ADesignStdDev, double AVariationCoef)
        {
            try
            {
                // Standard deviation of ln(x): sqrt(ln(1 + V²)). For V 0.1 this is about 0.0998.
                double lStdDevLn = Math.Sqrt(Math.Log(1 + AVariationCoef * AVariationCoef));
                // Mean of ln(x): ln(mean / sqrt(1 + V²)), written as half the log of mean² / (1 +
                // V²). For mean 10 and V 0.1 this is about 2.2976.
                double lM = 0.5 * Math.Log(AMean * AMean / (AVariationCoef * AVariationCoef + 1));
                // Continuing the example with k -1.645 and partial 1: exp(2.2976 - 0.1641) ≈ 8.44.
                return 1 / ADesignPartial * Math.Exp(lM + ADesignStdDev * lStdDevLn);
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Picks the formula by distribution. Normal, lognormal and static are the only cases, so
        /// any other distribution value returns 0.
        /// </summary>
        private double GetDefaultDesignFromMean(TDistributionTypeSet ADistribution, double ADesignPartial, double AMean, double ADesignStdDev, double AVariationCoef)
        {
            double lResult = 0;
            if (ADistribution == TDistributionTypeSet.dsNormal)
            {
                lResult = getDefaultNormalDesignFromMean(ADesignPartial, AMean, ADesignStdDev, AVariationCoef);
            };
            if (ADistribution == TDistributionTypeSet.dsLogNormal)
            {
                lResult = getDefaultLogNormalDesignFromMean(ADesignPartial, AMean, ADesignStdDev, AVariationCoef);
            };
            if (ADistribution == TDistributionTypeSet.dsStatic)
            {
                // A static (non-spread) parameter is only divided by its partial factor. Example:
                // 12 with partial 1.5 gives 8.
                lResult = AMean / ADesignPartial;
            };
            return lResult;
        }

        /// <summary>
        /// Normal design value from an absolute standard deviation: (mean + k * σ) / partial.
        /// Example: mean 20, σ 4, k -1.645 and partial 1.2 give (20 - 6.58) / 1.2 ≈ 11.18.
        /// </summary>
        private double getNormalDesignFromMean(double ADesignPartial, double AMean, double ADesignStdDev, double AStdDev)
        {
            try
            {
                return 1 / ADesignPartial * (AMean + ADesignStdDev * AStdDev);
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Lognormal design value from an absolute standard deviation, which is first turned into a
        /// coefficient of variation so the same log-space formulas as the default version apply.
        /// </summary>
        private double getLogNormalDesignFromMean(double ADesignPartial, double AMean, double ADesignStdDev, double AStdDev)
        {
            try
            {
                double a = 1 / ADesignPartial;
                // Relative spread σ / mean. Example: σ 2 and mean 10 give 0.2.
                double v = AStdDev / AMean;
                double lStdDevLn = Math.Sqrt(Math.Log(1 + v * v));
                double lM = 0.5 * Math.Log(AMean * AMean / (v * v + 1));
                return a * Math.Exp(lM + ADesignStdDev * lStdDevLn);
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Same dispatch as GetDefaultDesignFromMean, but the spread argument is an absolute
        /// standard deviation. Unknown distributions give 0.
        /// </summary>
        private double GetUserDesignFromMean(TDistributionTypeSet ADistribution, double ADesignPartial, double AMean, double ADesignStdDev, double AStdDev)
        {
            double lResult = 0;
            if (ADistribution == TDistributionTypeSet.dsNormal)
            {
                lResult = getNormalDesignFromMean(ADesignPartial, AMean, ADesignStdDev, AStdDev);
            };
            if (ADistribution == TDistributionTypeSet.dsLogNormal)
            {
                lResult = getLogNormalDesignFromMean(ADesignPartial, AMean, ADesignStdDev, AStdDev);
            };
            if (ADistribution == TDistributionTypeSet.dsStatic)
            {
                lResult = AMean / ADesignPartial;
            };
            return lResult;
        }

        /// <summary>
        /// Exact inverse of getDefaultLogNormalDesignFromMean. Because V is given directly, the
        /// log-space spread does not depend on the unknown mean, so no iteration is needed.
        /// </summary>
        private double getDefaultLogNormalMeanFromDesign(double ADesignPartial, double ADesignValue, double ADesignStdDev, double AVariationCoef)
        {
            try
            {
                double a = 1 / ADesignPartial;
                double lStdDevLn = Math.Sqrt(Math.Log(1 + AVariationCoef * AVariationCoef));
                // Removes the partial factor (design * partial) and the k-sigma shift to recover
                // the mean of ln(x).
                double lM = Math.Log(ADesignValue / a) - ADesignStdDev * lStdDevLn;
                // Going back from the log-space mean adds half the log variance. Example: a design
                // value of 8.4445 with V 0.1, k -1.645 and partial 1 returns about 10.0, reversing
                // the forward example.
                return Math.Exp(lM + 0.5 * lStdDevLn * lStdDevLn);
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Exact inverse of getDefaultNormalDesignFromMean: design * partial / (1 + k * V).
        /// </summary>
        private double getDefaultNormalMeanFromDesign(double ADesignPartial, double ADesignValue, double ADesignStdDev, double AVariationCoef)
        {
            try
            {
                double a = 1 / ADesignPartial;
                // Example: design 6.684, partial 1.25, k -1.645 and V 0.1 give 6.684 / (0.8 *
                // 0.8355) = 10. If 1 + k * V is 0, the result is infinite or NaN.
                return ADesignValue / (a * (1 + ADesignStdDev * AVariationCoef));
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Dispatches the default mean-from-design conversions by distribution, mirroring
        /// GetDefaultDesignFromMean. Unknown distributions give 0.
        /// </summary>
        private double GetDefaultMeanFromDesign(TDistributionTypeSet ADistribution, double ADesignPartial, double ADesignValue, double ADesignStdDev, double AVariationCoef)
        {
            double lResult = 0;
            if (ADistribution == TDistributionTypeSet.dsNormal)
            {
                lResult = getDefaultNormalMeanFromDesign(ADesignPartial, ADesignValue, ADesignStdDev, AVariationCoef);
            };
            if (ADistribution == TDistributionTypeSet.dsLogNormal)
            {
                lResult = getDefaultLogNormalMeanFromDesign(ADesignPartial, ADesignValue, ADesignStdDev, AVariationCoef);
            };
            if (ADistribution == TDistributionTypeSet.dsStatic)
            {
                // The static inverse just multiplies by the partial factor. Example: 8 with
                // partial 1.5 gives 12.
                lResult = ADesignValue * ADesignPartial;
            };
            return lResult;
        }

        /// <summary>
        /// Exact inverse of getNormalDesignFromMean.
        /// </summary>
        private double getNormalMeanFromDesign(double ADesignPartial, double ADesignValue, double ADesignStdDev, double AStdDev)
        {
            try
            {
                double a = 1 / ADesignPartial;
                // Simplifies to design * partial - k * σ. Example: 11.18 * 1.2 + 1.645 * 4 ≈ 20,
                // reversing the forward example.
                return (ADesignValue - a * ADesignStdDev * AStdDev) / a;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Inverse of getLogNormalDesignFromMean. V = σ / mean depends on the mean being solved
        /// for, so the method repeatedly guesses the mean, derives V from the guess, and recomputes
        /// the mean until two guesses agree.
        /// </summary>
        private double getLogNormalMeanFromDesign(double ADesignPartial, double ADesignValue, double ADesignStdDev, double AStdDev)
        {
            try
            {
                double a = 1 / ADesignPartial;
                double v;
                // First guess: the design value shifted by k * σ / partial. Example: design 8,
                // partial 1, k -1.645 and σ 2 give 8 + 3.29 = 11.29.
                double b = ADesignValue - a * ADesignStdDev * AStdDev;
                double lMean, lStdDevLn, lM;
                // Counts passes. With the test lLast <= 20 after the increment, the loop runs at
                // most 21 times.
                int lLast = 0;

                bool lNotDone;
                // In the example, the guess 11.29 gives V ≈ 0.177 and a new mean of about 10.85.
                // That differs by more than 0.008, so another pass runs.
                do
                {
                    // Coefficient of variation implied by the current guess.
                    v = AStdDev / b;
                    lStdDevLn = Math.Sqrt(Math.Log(1 + v * v));
                    // Log-space mean, recovered the same way as in the default inverse.
                    lM = Math.Log(ADesignValue / a) - ADesignStdDev * lStdDevLn;
                    lMean = Math.Exp(lM + 0.5 * lStdDevLn * lStdDevLn);
                    // The tolerance is 0.1% of the design value. For a design value of 0 or less
                    // the test can never pass, so all 21 passes run.
                    lNotDone = !(Math.Abs(b - lMean) < 0.001 * ADesignValue);
                    // The new mean becomes the next guess. The loop ends after the assignment, so
                    // lMean and b hold the same value.
                    b = lMean;
                    lLast++;
                } while (lNotDone && (lLast <= 20));

                // Returns the last estimate even when the tolerance was not reached within the
                // pass limit.
                return lMean;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Dispatches the user mean-from-design conversions by distribution, mirroring
        /// GetUserDesignFromMean. Unknown distributions give 0.
        /// </summary>
        private double GetUserMeanFromDesign(TDistributionTypeSet ADistribution, double ADesignPartial, double ADesignValue, double ADesignStdDev, double AStdDev)
        {
            double lResult = 0;
            if (ADistribution == TDistributionTypeSet.dsNormal)
            {
                lResult = getNormalMeanFromDesign(ADesignPartial, ADesignValue, ADesignStdDev, AStdDev);
            };
            if (ADistribution == TDistributionTypeSet.dsLogNormal)
            {
                lResult = getLogNormalMeanFromDesign(ADesignPartial, ADesignValue, ADesignStdDev, AStdDev);
            };
            if (ADistribution == TDistributionTypeSet.dsStatic)
            {
                // Static inverse: multiply by the partial factor.
                lResult = ADesignValue * ADesignPartial;
            };
            return lResult;
        }


        /// <summary>
        /// Reads the raw entered value for one parameter kind, with no conversion. ASoil is
        /// dereferenced without a null check, and kinds not listed give 0.
        /// </summary>
        private double GetInputVariables(TConvertTypeSet AConvert, TStabSoilData ASoil)
        {
            double lResult = 0;
            switch (AConvert)
            {
                case TConvertTypeSet.ctCohesion:
                    lResult = ASoil.Cohesion;
                    break;
                case TConvertTypeSet.ctPhi:
                    lResult = ASoil.Phi;
                    break;
                case TConvertTypeSet.ctRatioCuPc:
                    lResult = ASoil.RatioCuPc;
                    break;
                case TConvertTypeSet.ctCuTop:
                    lResult = ASoil.CuTop;
                    break;
                case TConvertTypeSet.ctCuBottom:
                    lResult = ASoil.CuBottom;
                    break;
                case TConvertTypeSet.ctCuGradientTop:
                    // The gradient-top kind reads the same stored value as ctCuTop.
                    lResult = ASoil.CuTop;
                    break;
                case TConvertTypeSet.ctCuGradient:
                    lResult = ASoil.CuGradient;
                    break;
                case TConvertTypeSet.ctRatioCuPcPassive:
                    lResult = ASoil.RatioCuPcPassive;
                    break;
                case TConvertTypeSet.ctRatioCuPcActive:
                    lResult = ASoil.RatioCuPcActive;
                    break;
                case TConvertTypeSet.ctCuPassiveTop:
                    lResult = ASoil.CuPassiveTop;
                    break;
                case TConvertTypeSet.ctCuPassiveBottom:
                    lResult = ASoil.CuPassiveBottom;
                    break;
                case TConvertTypeSet.ctCuActiveTop:
                    lResult = ASoil.CuActiveTop;
                    break;
                case TConvertTypeSet.ctCuActiveBottom:
                    lResult = ASoil.CuActiveBottom;
                    break;
                case TConvertTypeSet.ctStressTabFactor:
                    // The stress table factor has no stored value, so the fixed 100 used by the
                    // default conversions is returned. This also passes the 0.001 guard in
                    // GetSoilParameterValue.
                    lResult = 100;
                    break;
                case TConvertTypeSet.ctPop:
                    lResult = ASoil.POP;
                    break;
                case TConvertTypeSet.ctRRatio:
                    lResult = ASoil.RRatio;
                    break;
            }
            // The caller compares this value with 0.001 to decide whether a conversion is worth
            // doing.
            return lResult;
        }
    }
}
