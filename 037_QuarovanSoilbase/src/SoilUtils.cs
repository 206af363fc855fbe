/*
 * Converts a Soil to and from flat key/value form: a map of doubles for database storage, a map of
 * invariant-formatted strings for text exchange, and a parser that applies one string pair back
 * onto a Soil. Most fields are written only when the Soil reports them as assigned. Stochast
 * deviations, distribution types and design values that have no such flag are written only when
 * they differ from a freshly constructed Soil kept in DefaultSoil. Numeric database values go back
 * in through SetSoilParameter, which formats the double invariantly and reuses the string parser,
 * so both directions share one set of key names.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.IO;
using Quarovan.Geotechnics.Soils;
using Quarovan.Probabilistic;

namespace Quarovan.Soilbase
{
    /// <summary>
    /// Stateless apart from the read-only DefaultSoil baseline, so the methods can be called in any
    /// order and each call works only on the Soil passed in.
    /// </summary>
    public static class SoilUtils
    {
        /// <summary>
        /// Baseline for fields that Soil cannot report as assigned. A value equal to this fresh
        /// instance's value is left out of the output, so the omitted value is the one a new Soil
        /// starts with. Changing this instance's stochasts would change which keys every later call
        /// emits.
        /// </summary>
        private static readonly Soil DefaultSoil = new Soil();
        /// <summary>
        /// Returns the parameters from the soil that are stored in db
        /// </summary>
        public static Dictionary<string, double> GetDatabaseParameterList(Soil soil)
        {
            // Colour and soil type have no assigned check and are always present, so the smallest
            // result has exactly these two entries. The colour is stored as its packed ARGB
            // integer and the soil type as its enum's integer value, both widened to double.
            Dictionary<string, double> parameterList = new Dictionary<string, double>
            {
                {"SoilColor", soil.Color.ToArgb()},
                {"SoilSoilType", (int) soil.SoilType},
            };
            // Pattern for the rest of the method: each key is added only when
            // GetPropertyIsAssigned reports the named property as set, so an untouched Soil yields
            // a short map rather than a full set of default numbers. Every key is added in one
            // branch only. Dictionary.Add throws ArgumentException on a repeated key, so a new
            // entry needs a name not already used below.
            if (soil.GetPropertyIsAssigned("DiameterD70"))
            {
                parameterList.Add("SoilDiameterD70", soil.DiameterD70);
            }
            if (soil.GetPropertyIsAssigned("WhitesConstant"))
            {
                parameterList.Add("SoilWhitesConstant", soil.WhitesConstant);
            }
            if (soil.GetPropertyIsAssigned("BeddingAngle"))
            {
                parameterList.Add("SoilBeddingAngle", soil.BeddingAngle);
            }
            if (soil.GetPropertyIsAssigned("PermeabKx"))
            {
                parameterList.Add("SoilPermeabKx", soil.PermeabKx);
            }
            if (soil.GetPropertyIsAssigned("StdDiameterD70"))
            {
                // The deviation is read from the stochast, but whether it is written depends on
                // the Soil's own "StdDiameterD70" flag, not on the deviation's value.
                parameterList.Add("SoilStdDiameterD70", soil.DiameterD70Stochast.Deviation);
            }
            if (soil.GetPropertyIsAssigned("DistDiameterD70"))
            {
                // Distribution types are stored as their enum's integer value.
                // SetParameterFromNameValuePair later parses that number back with Enum.Parse,
                // which accepts numeric strings.
                parameterList.Add("SoilDistDiameterD70", (int)soil.DiameterD70Stochast.DistributionType);
            }
            if (soil.GetPropertyIsAssigned("StdPermeabKx"))
            {
                parameterList.Add("SoilStdPermeabKx", soil.PermeabKxStochast.Deviation);
            }
            if (soil.GetPropertyIsAssigned("StdWhitesConstant"))
            {
                parameterList.Add("SoilStdWhitesConstant", soil.WhitesConstantStochast.Deviation);
            }
            if (soil.GetPropertyIsAssigned("DistPermeabKx"))
            {
                parameterList.Add("SoilDistPermeabKx", (int)soil.PermeabKxStochast.DistributionType);
            }
            if (soil.GetPropertyIsAssigned("DistWhitesConstant"))
            {
                parameterList.Add("SoilDistWhitesConstant", (int)soil.WhitesConstantStochast.DistributionType);
            }
            if (soil.GetPropertyIsAssigned("DistBeddingAngle"))
            {
                parameterList.Add("SoilDistBeddingAngle", (int)soil.BeddingAngleStochast.DistributionType);
            }
            if (soil.GetPropertyIsAssigned("StdBeddingAngle"))
            {
                parameterList.Add("SoilStdBeddingAngle", soil.BeddingAngleStochast.Deviation);
            }
            if (soil.GetPropertyIsAssigned("AbovePhreaticLevel"))
            {
                // The stored key names differ from the property names here and in the next two
                // branches: AbovePhreaticLevel goes under "SoilGamDry", BelowPhreaticLevel under
                // "SoilGamWet" and DryUnitWeight under "SoilGamOvenDry". The setter maps the same
                // keys back.
                parameterList.Add("SoilGamDry", soil.AbovePhreaticLevel);
            }
            if (soil.GetPropertyIsAssigned("BelowPhreaticLevel"))
            {
                parameterList.Add("SoilGamWet", soil.BelowPhreaticLevel);
            }
            if (soil.GetPropertyIsAssigned("DryUnitWeight"))
            {
                parameterList.Add("SoilGamOvenDry", soil.DryUnitWeight);
            }
            if (soil.GetPropertyIsAssigned("ExcessPorePressure"))
            {
                parameterList.Add("SoilExcessPorePressure", soil.ExcessPorePressure);
            }
            if (soil.GetPropertyIsAssigned("PorePressureFactor"))
            {
                parameterList.Add("SoilPorePressureFactor", soil.PorePressureFactor);
            }
            if (soil.GetPropertyIsAssigned("Cohesion"))
            {
                parameterList.Add("SoilCohesion", soil.Cohesion);
            }
            if (soil.GetPropertyIsAssigned("FrictionAngle"))
            {
                // FrictionAngle is stored under the key "SoilPhi", and the same key is used in the
                // string map and the setter.
                parameterList.Add("SoilPhi", soil.FrictionAngle);
            }
            if (soil.GetPropertyIsAssigned("CuTop"))
            {
                parameterList.Add("SoilCuTop", soil.CuTop);
            }
            if (soil.GetPropertyIsAssigned("CuGradient"))
            {
                parameterList.Add("SoilCuGradient", soil.CuGradient);
            }
            if (soil.GetPropertyIsAssigned("RatioCuPc"))
            {
                parameterList.Add("SoilRatioCuPc", soil.RatioCuPc);
            }
            if (soil.GetPropertyIsAssigned("RatioCuPcActive"))
            {
                parameterList.Add("SoilRatioCuPcActive", soil.RatioCuPcActive);
            }
            if (soil.GetPropertyIsAssigned("RatioCuPcPassive"))
            {
                parameterList.Add("SoilRatioCuPcPassive", soil.RatioCuPcPassive);
            }
            if (soil.GetPropertyIsAssigned("ShearStrengthModel"))
            {
                parameterList.Add("SoilShearStrengthModel", (int)soil.ShearStrengthModel);
            }
            if (soil.GetPropertyIsAssigned("useDefaultProbabilisticValues"))
            {
                // The flag becomes 1.0 or 0.0 so it fits the double-valued map. Reading it back,
                // the value "1" or "0" is turned into "true" or "false" before Convert.ToBoolean.
                parameterList.Add("SoilUseProbDefaults", ToInt(soil.UseDefaultProbabilisticValues));
            }
            // From here to the design values, there is no assigned flag, so the test is exact
            // double inequality against DefaultSoil. For example, a deviation differing from the
            // default only in the last bit is still written.
            if (soil.CohesionStochast.Deviation != DefaultSoil.CohesionStochast.Deviation)
            {
                parameterList.Add("SoilStdCohesion", soil.CohesionStochast.Deviation);
            }
            if (soil.FrictionAngleStochast.Deviation != DefaultSoil.FrictionAngleStochast.Deviation)
            {
                parameterList.Add("SoilStdPhi", soil.FrictionAngleStochast.Deviation);
            }
            if (soil.PnStochast.Deviation != DefaultSoil.PnStochast.Deviation)
            {
                parameterList.Add("SoilStdPn", soil.PnStochast.Deviation);
            }
            if (soil.POPStochast.Deviation != DefaultSoil.POPStochast.Deviation)
            {
                parameterList.Add("SoilStdPOP", soil.POPStochast.Deviation);
            }
            // Distribution types are compared as enum values, so only a type that differs from a
            // new Soil's stochast is stored.
            if (soil.CohesionStochast.DistributionType != DefaultSoil.CohesionStochast.DistributionType)
            {
                parameterList.Add("SoilDistCohesion", (int)soil.CohesionStochast.DistributionType);
            }
            if (soil.FrictionAngleStochast.DistributionType != DefaultSoil.FrictionAngleStochast.DistributionType)
            {
                parameterList.Add("SoilDistPhi", (int)soil.FrictionAngleStochast.DistributionType);
            }
            if (soil.StressTableStochast.DistributionType != DefaultSoil.StressTableStochast.DistributionType)
            {
                parameterList.Add("SoilDistStressTable", (int)soil.StressTableStochast.DistributionType);
            }
            if (soil.PnStochast.DistributionType != DefaultSoil.PnStochast.DistributionType)
            {
                parameterList.Add("SoilDistPn", (int)soil.PnStochast.DistributionType);
            }
            if (soil.POPStochast.DistributionType != DefaultSoil.POPStochast.DistributionType)
            {
                parameterList.Add("SoilDistPOP", (int)soil.POPStochast.DistributionType);
            }
            if (soil.GetPropertyIsAssigned("CorrelationCPhi"))
            {
                parameterList.Add("SoilCorrelationCPhi", soil.CorrelationCPhi);
            }
            if (soil.GetPropertyIsAssigned("POP"))
            {
                parameterList.Add("SoilPOP", soil.POP);
            }
            if (soil.GetPropertyIsAssigned("StrengthIncreaseExponent"))
            {
                parameterList.Add("StrengthIncreaseExponent", soil.StrengthIncreaseExponent);
            }
            // Design factor and design deviation are tested and written separately, so a soil can
            // store one without the other.
            if (soil.CohesionStochast.DesignFactor != DefaultSoil.CohesionStochast.DesignFactor)
            {
                parameterList.Add("SoilDesignPartialCohesion", soil.CohesionStochast.DesignFactor);
            }
            if (soil.CohesionStochast.DesignDeviation != DefaultSoil.CohesionStochast.DesignDeviation)
            {
                parameterList.Add("SoilDesignStdCohesion", soil.CohesionStochast.DesignDeviation);
            }
            if (soil.FrictionAngleStochast.DesignFactor != DefaultSoil.FrictionAngleStochast.DesignFactor)
            {
                parameterList.Add("SoilDesignPartialPhi", soil.FrictionAngleStochast.DesignFactor);
            }
            if (soil.FrictionAngleStochast.DesignDeviation != DefaultSoil.FrictionAngleStochast.DesignDeviation)
            {
                parameterList.Add("SoilDesignStdPhi", soil.FrictionAngleStochast.DesignDeviation);
            }
            if (soil.StressTableStochast.DesignFactor != DefaultSoil.StressTableStochast.DesignFactor)
            {
                parameterList.Add("SoilDesignPartialStressTable", soil.StressTableStochast.DesignFactor);
            }
            if (soil.StressTableStochast.DesignDeviation != DefaultSoil.StressTableStochast.DesignDeviation)
            {
                parameterList.Add("SoilDesignStdStressTable", soil.StressTableStochast.DesignDeviation);
            }
            if (soil.POPStochast.DesignFactor != DefaultSoil.POPStochast.DesignFactor)
            {
                parameterList.Add("SoilDesignPartialPOP", soil.POPStochast.DesignFactor);
            }
            if (soil.POPStochast.DesignDeviation != DefaultSoil.POPStochast.DesignDeviation)
            {
                parameterList.Add("SoilDesignStdPOP", soil.POPStochast.DesignDeviation);
            }
            if (soil.RRatioStochast.DesignFactor != DefaultSoil.RRatioStochast.DesignFactor)
            {
                parameterList.Add("SoilDesignPartialRRatio", soil.RRatioStochast.DesignFactor);
            }
            if (soil.RRatioStochast.DesignDeviation != DefaultSoil.RRatioStochast.DesignDeviation)
            {
                parameterList.Add("SoilDesignStdRRatio", soil.RRatioStochast.DesignDeviation);
            }
            if (soil.GetPropertyIsAssigned("SoilGroup"))
            {
                parameterList.Add("SoilSoilGroup", soil.SoilGroup);
            }
            if (soil.GetPropertyIsAssigned("UseSoilType"))
            {
                // Stored as 1.0 or 0.0 through ToInt, gated by the assigned flag. The string
                // version below uses a comparison with the default instead.
                parameterList.Add("SoilUseSoilType", ToInt(soil.UseSoilType));
            }
            if (soil.GetPropertyIsAssigned("RRatio"))
            {
                parameterList.Add("SoilRRatio", soil.RRatio);
            }
            // The caller receives a new dictionary each call. Its entries are plain copies of
            // numbers and do not follow later changes to the Soil.
            return parameterList;
        }

        /// <summary>
        /// Returns the parameters from the soil as name/value pairs. The values are written with a fixed
        /// number format, as ToString on its own is not culture invariant.
        /// </summary>
        public static Dictionary<string, string> GetParametersAsNameValuePairs(Soil soil)
        {
            // A fresh NumberFormatInfo is not tied to the machine's culture, so doubles are
            // written with '.' as the decimal separator wherever this runs. The setter parses with
            // the same format.
            NumberFormatInfo format = new NumberFormatInfo {NumberDecimalSeparator = "."};

            // Same keys and gating as GetDatabaseParameterList, but values are text. Numbers use
            // the fixed format, while enums and booleans use their names.
            Dictionary<string, string> parameterList = new Dictionary<string, string>
            {
                {"SoilColor", soil.Color.ToArgb().ToString(format)},
                {"SoilSoilType", soil.SoilType.ToString()},
            };
            if (soil.GetPropertyIsAssigned("DiameterD70"))
            {
                parameterList.Add("SoilDiameterD70", soil.DiameterD70.ToString(format));
            }
            if (soil.GetPropertyIsAssigned("WhitesConstant"))
            {
                parameterList.Add("SoilWhitesConstant", soil.WhitesConstant.ToString(format));
            }
            if (soil.GetPropertyIsAssigned("BeddingAngle"))
            {
                parameterList.Add("SoilBeddingAngle", soil.BeddingAngle.ToString(format));
            }
            if (soil.GetPropertyIsAssigned("PermeabKx"))
            {
                parameterList.Add("SoilPermeabKx", soil.PermeabKx.ToString(format));
            }
            if (soil.GetPropertyIsAssigned("StdDiameterD70"))
            {
                // The deviation text is the stochast's value as held. The setter applies its own
                // conversion when this key is read back.
                parameterList.Add("SoilStdDiameterD70", soil.DiameterD70Stochast.Deviation.ToString(format));
            }
            if (soil.GetPropertyIsAssigned("DistDiameterD70"))
            {
                parameterList.Add("SoilDistDiameterD70", soil.DiameterD70Stochast.DistributionType.ToString());
            }
            if (soil.GetPropertyIsAssigned("StdPermeabKx"))
            {
                parameterList.Add("SoilStdPermeabKx", soil.PermeabKxStochast.Deviation.ToString(format));
            }
            if (soil.GetPropertyIsAssigned("StdWhitesConstant"))
            {
                parameterList.Add("SoilStdWhitesConstant", soil.WhitesConstantStochast.Deviation.ToString(format));
            }
            if (soil.GetPropertyIsAssigned("DistPermeabKx"))
            {
                parameterList.Add("SoilDistPermeabKx", soil.PermeabKxStochast.DistributionType.ToString());
            }
            if (soil.GetPropertyIsAssigned("DistWhitesConstant"))
            {
                parameterList.Add("SoilDistWhitesConstant", soil.WhitesConstantStochast.DistributionType.ToString());
            }
            if (soil.GetPropertyIsAssigned("DistBeddingAngle"))
            {
                parameterList.Add("SoilDistBeddingAngle", soil.BeddingAngleStochast.DistributionType.ToString());
            }
            if (soil.GetPropertyIsAssigned("StdBeddingAngle"))
            {
                parameterList.Add("SoilStdBeddingAngle", soil.BeddingAngleStochast.Deviation.ToString(format));
            }
            if (soil.GetPropertyIsAssigned("AbovePhreaticLevel"))
            {
                parameterList.Add("SoilGamDry", soil.AbovePhreaticLevel.ToString(format));
            }
            if (soil.GetPropertyIsAssigned("BelowPhreaticLevel"))
            {
                parameterList.Add("SoilGamWet", soil.BelowPhreaticLevel.ToString(format));
            }
            if (soil.GetPropertyIsAssigned("DryUnitWeight"))
            {
                parameterList.Add("SoilGamOvenDry", soil.DryUnitWeight.ToString(format));
            }
            if (soil.GetPropertyIsAssigned("ExcessPorePressure"))
            {
                parameterList.Add("SoilExcessPorePressure", soil.ExcessPorePressure.ToString(format));
            }
            if (soil.GetPropertyIsAssigned("PorePressureFactor"))
            {
                parameterList.Add("SoilPorePressureFactor", soil.PorePressureFactor.ToString(format));
            }
            if (soil.GetPropertyIsAssigned("Cohesion"))
            {
                parameterList.Add("SoilCohesion", soil.Cohesion.ToString(format));
            }
            if (soil.GetPropertyIsAssigned("FrictionAngle"))
            {
                parameterList.Add("SoilPhi", soil.FrictionAngle.ToString(format));
            }
            if (soil.GetPropertyIsAssigned("RatioCuPc"))
            {
                parameterList.Add("SoilRatioCuPc", soil.RatioCuPc.ToString(format));
            }
            if (soil.GetPropertyIsAssigned("RatioCuPcActive"))
            {
                parameterList.Add("SoilRatioCuPcActive", soil.RatioCuPcActive.ToString(format));
            }
            if (soil.GetPropertyIsAssigned("RatioCuPcPassive"))
            {
                parameterList.Add("SoilRatioCuPcPassive", soil.RatioCuPcPassive.ToString(format));
            }
            if (soil.GetPropertyIsAssigned("ShearStrengthModel"))
            {
                parameterList.Add("SoilShearStrengthModel", soil.ShearStrengthModel.ToString());
            }
            if (soil.GetPropertyIsAssigned("useDefaultProbabilisticValues"))
            {
                // A bool's ToString gives "True" or "False" and ignores the format.
                // Convert.ToBoolean in the setter accepts these case-insensitively.
                parameterList.Add("SoilUseProbDefaults", soil.UseDefaultProbabilisticValues.ToString(format));
            }
            // As in the database map, these stochast values are written only when they differ from
            // DefaultSoil, here as invariant text.
            if (soil.CohesionStochast.Deviation != DefaultSoil.CohesionStochast.Deviation)
            {
                parameterList.Add("SoilStdCohesion", soil.CohesionStochast.Deviation.ToString(format));
            }
            if (soil.FrictionAngleStochast.Deviation != DefaultSoil.FrictionAngleStochast.Deviation)
            {
                parameterList.Add("SoilStdPhi", soil.FrictionAngleStochast.Deviation.ToString(format));
            }
            if (soil.PnStochast.Deviation != DefaultSoil.PnStochast.Deviation)
            {
                parameterList.Add("SoilStdPn", soil.PnStochast.Deviation.ToString(format));
            }
            if (soil.POPStochast.Deviation != DefaultSoil.POPStochast.Deviation)
            {
                parameterList.Add("SoilStdPOP", soil.POPStochast.Deviation.ToString(format));
            }
            if (soil.CohesionStochast.DistributionType != DefaultSoil.CohesionStochast.DistributionType)
            {
                parameterList.Add("SoilDistCohesion", soil.CohesionStochast.DistributionType.ToString());
            }
            if (soil.FrictionAngleStochast.DistributionType != DefaultSoil.FrictionAngleStochast.DistributionType)
            {
                parameterList.Add("SoilDistPhi", soil.FrictionAngleStochast.DistributionType.ToString());
            }
            if (soil.StressTableStochast.DistributionType != DefaultSoil.StressTableStochast.DistributionType)
            {
                parameterList.Add("SoilDistStressTable", soil.StressTableStochast.DistributionType.ToString());
            }
            if (soil.PnStochast.DistributionType != DefaultSoil.PnStochast.DistributionType)
            {
                parameterList.Add("SoilDistPn", soil.PnStochast.DistributionType.ToString());
            }
            if (soil.POPStochast.DistributionType != DefaultSoil.POPStochast.DistributionType)
            {
                parameterList.Add("SoilDistPOP", soil.POPStochast.DistributionType.ToString());
            }
            if (soil.GetPropertyIsAssigned("CorrelationCPhi"))
            {
                parameterList.Add("SoilCorrelationCPhi", soil.CorrelationCPhi.ToString(format));
            }
            if (soil.GetPropertyIsAssigned("POP"))
            {
                parameterList.Add("SoilPOP", soil.POP.ToString(format));
            }
            if (soil.GetPropertyIsAssigned("StrengthIncreaseExponent"))
            {
                parameterList.Add("StrengthIncreaseExponent", soil.StrengthIncreaseExponent.ToString(format));
            }
            if (soil.CohesionStochast.DesignFactor != DefaultSoil.CohesionStochast.DesignFactor)
            {
                parameterList.Add("SoilDesignPartialCohesion", soil.CohesionStochast.DesignFactor.ToString(format));
            }
            if (soil.CohesionStochast.DesignDeviation != DefaultSoil.CohesionStochast.DesignDeviation)
            {
                parameterList.Add("SoilDesignStdCohesion", soil.CohesionStochast.DesignDeviation.ToString(format));
            }
            if (soil.FrictionAngleStochast.DesignFactor != DefaultSoil.FrictionAngleStochast.DesignFactor)
            {
                parameterList.Add("SoilDesignPartialPhi", soil.FrictionAngleStochast.DesignFactor.ToString(format));
            }
            if (soil.FrictionAngleStochast.DesignDeviation != DefaultSoil.FrictionAngleStochast.DesignDeviation)
            {
                parameterList.Add("SoilDesignStdPhi", soil.FrictionAngleStochast.DesignDeviation.ToString(format));
            }
            if (soil.StressTableStochast.DesignFactor != DefaultSoil.StressTableStochast.DesignFactor)
            {
                parameterList.Add("SoilDesignPartialStressTable", soil.StressTableStochast.DesignFactor.ToString(format));
            }
            if (soil.StressTableStochast.DesignDeviation != DefaultSoil.StressTableStochast.DesignDeviation)
            {
                parameterList.Add("SoilDesignStdStressTable", soil.StressTableStochast.DesignDeviation.ToString(format));
            }
            if (soil.POPStochast.DesignFactor != DefaultSoil.POPStochast.DesignFactor)
            {
                parameterList.Add("SoilDesignPartialPOP", soil.POPStochast.DesignFactor.ToString(format));
            }
            if (soil.POPStochast.DesignDeviation != DefaultSoil.POPStochast.DesignDeviation)
            {
                parameterList.Add("SoilDesignStdPOP", soil.POPStochast.DesignDeviation.ToString(format));
            }
            if (soil.RRatioStochast.DesignFactor != DefaultSoil.RRatioStochast.DesignFactor)
            {
                parameterList.Add("SoilDesignPartialRRatio", soil.RRatioStochast.DesignFactor.ToString(format));
            }
            if (soil.RRatioStochast.DesignDeviation != DefaultSoil.RRatioStochast.DesignDeviation)
            {
                parameterList.Add("SoilDesignStdRRatio", soil.RRatioStochast.DesignDeviation.ToString(format));
            }
            if (soil.GetPropertyIsAssigned("SoilGroup"))
            {
                parameterList.Add("SoilSoilGroup", soil.SoilGroup.ToString(format));
            }
            // Unlike the database map, this flag is written when it differs from the default
            // Soil's value, whether or not it was assigned. For example, an assigned value equal
            // to the default is left out here but kept there.
            if (soil.UseSoilType != DefaultSoil.UseSoilType)
            {
                parameterList.Add("SoilUseSoilType", soil.UseSoilType.ToString());
            }
            if (soil.GetPropertyIsAssigned("RRatio"))
            {
                parameterList.Add("SoilRRatio", soil.RRatio.ToString(format));
            }
            // Returns a new string map whose keys match the database map except for the few gated
            // differently above.
            return parameterList;
        }

        /// <summary>
        /// Sets the properties from the name/value list on the soil object.
        /// </summary>
        /// <param name="soil">The soil.</param>
        /// <param name="parameterName">Name</param>
        /// <param name="parameterValue">Value</param>
        public static void SetParameterFromNameValuePair(Soil soil, string parameterName, string parameterValue)
        {
            // Same separator setup as GetParametersAsNameValuePairs, so text produced there parses
            // here regardless of the current culture.
            NumberFormatInfo format = new NumberFormatInfo {NumberDecimalSeparator = "."};

            // Each branch is a separate if without else, so the name is tested against every key.
            // An unknown name changes nothing and raises no error. Conversion failures such as a
            // FormatException from Convert or an ArgumentException from Enum.Parse propagate to
            // the caller, and the Soil keeps any value set before the throw.
            if (parameterName.Equals("SoilColor"))
            {
                // No format provider is passed, so the current culture parses the integer. ARGB
                // text written by the getter is plain digits with an optional '-'.
                soil.Color = Color.FromArgb(Convert.ToInt32(parameterValue));
            }
            if (parameterName.Equals("SoilSoilType"))
            {
                // Enum.Parse takes either a name such as the getter writes or a numeric string
                // such as SetSoilParameter supplies, and it is case-sensitive by default.
                soil.SoilType = (SoilType)Enum.Parse(typeof(SoilType), parameterValue);
            }
            if (parameterName.Equals("SoilDiameterD70"))
            {
                soil.DiameterD70 = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilWhitesConstant"))
            {
                soil.WhitesConstant = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilBeddingAngle"))
            {
                soil.BeddingAngle = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilPermeabKx"))
            {
                soil.PermeabKx = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilStdDiameterD70"))
            {
                soil.DiameterD70Stochast.Deviation = Convert.ToDouble(parameterValue, format)*1e-6;
            }
            if (parameterName.Equals("SoilDistDiameterD70"))
            {
                soil.DiameterD70Stochast.DistributionType = (DistributionType)Enum.Parse(typeof(DistributionType), parameterValue);
            }
            if (parameterName.Equals("SoilStdPermeabKx"))
            {
                soil.PermeabKxStochast.Deviation = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilDistPermeabKx"))
            {
                soil.PermeabKxStochast.DistributionType = (DistributionType)Enum.Parse(typeof(DistributionType), parameterValue);
            }
            if (parameterName.Equals("SoilStdWhitesConstant"))
            {
                soil.WhitesConstantStochast.Deviation = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilDistWhitesConstant"))
            {
                soil.WhitesConstantStochast.DistributionType = (DistributionType)Enum.Parse(typeof(DistributionType), parameterValue);
            }
            if (parameterName.Equals("SoilStdBeddingAngle"))
            {
                soil.BeddingAngleStochast.Deviation = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilDistBeddingAngle"))
            {
                soil.BeddingAngleStochast.DistributionType = (DistributionType)Enum.Parse(typeof(DistributionType), parameterValue);
            }
            if (parameterName.Equals("SoilGamDry"))
            {
                soil.AbovePhreaticLevel = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilGamWet"))
            {
                soil.BelowPhreaticLevel = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilGamOvenDry"))
            {
                soil.DryUnitWeight = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilExcessPorePressure"))
            {
                soil.ExcessPorePressure = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilPorePressureFactor"))
            {
                soil.PorePressureFactor = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilCohesion"))
            {
                soil.Cohesion = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilPhi"))
            {
                soil.FrictionAngle = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilRatioCuPc"))
            {
                soil.RatioCuPc = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilRatioCuPcActive"))
            {
                soil.RatioCuPcActive = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilRatioCuPcPassive"))
            {
                soil.RatioCuPcPassive = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilShearStrengthModel"))
            {
                soil.ShearStrengthModel = (ShearStrengthModel)Enum.Parse(typeof(ShearStrengthModel), parameterValue);
            }
            if (parameterName.Equals("SoilUseProbDefaults"))
            {
                // Database flags arrive as "1" or "0", which Convert.ToBoolean rejects, so they
                // are first rewritten to "true" or "false". Text such as "True" passes through
                // unchanged.
                parameterValue = AdaptNumericBooleanInput(parameterValue);
                soil.UseDefaultProbabilisticValues = Convert.ToBoolean(parameterValue);
            }
            if (parameterName.Equals("SoilStdCohesion"))
            {
                soil.CohesionStochast.Deviation = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilStdPhi"))
            {
                soil.FrictionAngleStochast.Deviation = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilStdPn"))
            {
                soil.PnStochast.Deviation = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilStdPOP"))
            {
                soil.POPStochast.Deviation = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilDistCohesion"))
            {
                soil.CohesionStochast.DistributionType = (DistributionType)Enum.Parse(typeof(DistributionType), parameterValue);
            }
            if (parameterName.Equals("SoilDistPhi"))
            {
                soil.FrictionAngleStochast.DistributionType = (DistributionType)Enum.Parse(typeof(DistributionType), parameterValue);
            }
            if (parameterName.Equals("SoilDistStressTable"))
            {
                soil.StressTableStochast.DistributionType = (DistributionType)Enum.Parse(typeof(DistributionType), parameterValue);
            }
            if (parameterName.Equals("SoilDistPn"))
            {
                soil.PnStochast.DistributionType = (DistributionType)Enum.Parse(typeof(DistributionType), parameterValue);
            }
            if (parameterName.Equals("SoilDistPOP"))
            {
                soil.POPStochast.DistributionType = (DistributionType)Enum.Parse(typeof(DistributionType), parameterValue);
            }
            if (parameterName.Equals("SoilCorrelationCPhi"))
            {
                soil.CorrelationCPhi = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilCorrelationCPhi"))
            {
                soil.CorrelationCPhi = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilPOP"))
            {
                soil.POP = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("StrengthIncreaseExponent"))
            {
                soil.StrengthIncreaseExponent = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilDesignPartialCohesion"))
            {
                soil.CohesionStochast.DesignFactor = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilDesignStdCohesion"))
            {
                soil.CohesionStochast.DesignDeviation = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilDesignPartialPhi"))
            {
                soil.FrictionAngleStochast.DesignFactor = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilDesignStdPhi"))
            {
                soil.FrictionAngleStochast.DesignDeviation = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilDesignPartialStressTable"))
            {
                soil.StressTableStochast.DesignFactor = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilDesignStdStressTable"))
            {
                soil.StressTableStochast.DesignDeviation = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilDesignPartialPOP"))
            {
                soil.POPStochast.DesignFactor = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilDesignStdPOP"))
            {
                soil.POPStochast.DesignDeviation = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilDesignPartialRRatio"))
            {
                soil.RRatioStochast.DesignFactor = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilDesignStdRRatio"))
            {
                soil.RRatioStochast.DesignDeviation = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilSoilGroup"))
            {
                // Integer conversion: text with a fractional part throws FormatException instead
                // of rounding.
                soil.SoilGroup = Convert.ToInt32(parameterValue, format);
            }
            if (parameterName.Equals("SoilUseSoilType"))
            {
                parameterValue = AdaptNumericBooleanInput(parameterValue);
                // Same numeric-flag handling as SoilUseProbDefaults. The format argument does not
                // affect how booleans parse.
                soil.UseSoilType = Convert.ToBoolean(parameterValue, format);
            }
            if (parameterName.Equals("SoilRRatio"))
            {
                soil.RRatio = Convert.ToDouble(parameterValue, format);
            }
            // These three keys are read here but are not produced by either of the two maps above.
            if (parameterName.Equals("SoilStdRRatio"))
            {
                soil.RRatioStochast.Deviation = Convert.ToDouble(parameterValue, format);
            }
            if (parameterName.Equals("SoilDistRRatio"))
            {
                soil.RRatioStochast.DistributionType = (DistributionType)Enum.Parse(typeof(DistributionType), parameterValue);
            }
            if (parameterName.Equals("EMod"))
            {
                soil.EMod = Convert.ToDouble(parameterValue, format);
            }
        }

        /// <summary>
        /// Database flags are numbers: a value that rounds to 0 is false, any other true.
        /// </summary>
        public static bool DoubleToBool(double value)
        {
            // Math.Round rounds halves to even by default, so 0.5 gives 0 and false, 1.5 gives 2
            // and true, and -0.4 gives 0 and false.
            return (int) Math.Round(value) != 0;
        }

        /// <summary>
        /// Sets the soil parameter of a database key (the keys of GetDatabaseParameterList) from its
        /// numeric value, through the same branches as SetParameterFromNameValuePair.
        /// </summary>
        public static void SetSoilParameter(Soil soil, string parameterName, double value)
        {
            // The "R" format with the invariant culture gives text that parses back to the same
            // double with '.' as the separator. Whole numbers come out without a decimal part: 1.0
            // becomes "1", which the boolean branches turn into true, and 3.0 becomes "3", which
            // Enum.Parse and Convert.ToInt32 accept. Keys with no branch in the parser are
            // ignored.
            SetParameterFromNameValuePair(soil, parameterName, value.ToString("R", CultureInfo.InvariantCulture));
        }

        #region NonDatabaseParameters

        /// <summary>
        /// Names of soil parameters that are kept outside the database maps. "Porosity" has no key
        /// in any of the three conversions above.
        /// </summary>
        public static class NonDatabaseParameters
        {
            public static IList<string> ParameterNames
            {
                // Each read builds a new list, so a caller may change the returned list without
                // affecting later reads.
                get { return FillNamesList(); }
            }

            /// <summary>
            /// Holds exactly two names. The second is a constant defined on SoilProperties.
            /// </summary>
            private static List<string> FillNamesList()
            {
                return new List<string>() { "Porosity", SoilProperties.OverConsolidationRatio};
            }

           
        }

        #endregion

        /// <summary>
        /// Returns a double despite its name, so a flag can be added directly to the double-valued
        /// database map: true gives 1.0 and false gives 0.0.
        /// </summary>
        static double ToInt(bool b)
        {
            return b ? 1 : 0;
        }

        /// <summary>
        /// Only the exact strings "0" and "1" are rewritten. Any other text, including "1.0" or "
        /// 1", is returned unchanged and left for Convert.ToBoolean to accept or reject.
        /// </summary>
        static string AdaptNumericBooleanInput(string parameterValue)
        {
            string valueAsText = parameterValue;
            // The two checks cannot both match, so their order does not matter, and the original
            // value is kept when neither matches.
            if (parameterValue == "0")
            {
                valueAsText = "false";
            }
            if (parameterValue == "1")
            {
                valueAsText = "true";
            }
            return valueAsText;
        }
    }
}
