/*
 * Converts a sequence of input soils into an array of SoilType, one entry per soil in input order.
 * Each soil is copied field by field, and its key comes from the registry. Its shear-strength
 * models and classification pass through their own creators, and its bond-stress curve, Su table
 * and sigma-tau table are projected into point arrays.
 */
namespace Quarovan.MacroStability.CSharpWrapper
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Quarovan.MacroStability.CSharpWrapper.Input;
    using Quarovan.MacroStability.Io.XmlInput;

    internal static class SoilTypeCreator
    {
        /// <summary>
        /// The registry is checked before the soils, so a null registry throws even when soils is
        /// null. A null sequence returns null, and an empty one returns an empty array.
        /// </summary>
        public static SoilType[] CreateSoils(IEnumerable<Soil> soils, ObjectRegistry registry)
        {
            if (registry == null)
            {
                throw new ArgumentNullException(nameof(registry));
            }

            return soils == null
                       ? null
                       : soils.Select(s => CreateSoil(s, registry)).ToArray();
        }

        /// <summary>
        /// Builds one SoilType. The bond-stress curve goes through a null-conditional and stays
        /// null when absent, while the Su and sigma-tau tables are passed straight to their
        /// converters.
        /// </summary>
        private static SoilType CreateSoil(Soil soil, ObjectRegistry registry)
        {
            return new SoilType
            {
                AbovePhreaticLevel = soil.AbovePhreaticLevel,
                BelowPhreaticLevel = soil.BelowPhreaticLevel,
                BondStressCurve = soil.BondStressCurve?.Select(CreateBondStress).ToArray(),
                Cohesion = soil.Cohesion,
                Dilatancy = soil.Dilatancy,
                FrictionAngle = soil.FrictionAngle,
                Key = registry.GetId(soil),
                Name = soil.Name,
                RatioCuPc = soil.RatioCuPc,
                RheologicalCoefficient = soil.RheologicalCoefficient,
                RRatio = soil.RRatio,
                ShearStrengthAbovePhreaticLevelModel = InputShearStrengthModelTypeCreator.Create(soil.ShearStrengthAbovePhreaticLevelModel),
                ShearStrengthBelowPhreaticLevelModel = InputShearStrengthModelTypeCreator.Create(soil.ShearStrengthBelowPhreaticLevelModel),
                SoilClassification = SoilClassificationTypeCreator.Create(soil.SoilClassification),
                StrengthIncreaseExponent = soil.StrengthIncreaseExponent,
                UseSoilClassification = soil.UseSoilClassification,
                SuTable = CreateSuTable(soil.SuTable),
                SigmaTauTable = CreateSigmaTauTable(soil.SigmaTauTable)
            };
        }

        /// <summary>
        /// Copies each effective-stress and Su pair into a SoilTypeSuTablePoint and keeps their
        /// order; for example, three input points give a three-element array in the same order.
        /// </summary>
        private static SoilTypeSuTablePoint[] CreateSuTable(IEnumerable<SuTablePoint> suTable)
        {
            return suTable.Select(s => new SoilTypeSuTablePoint
            {
                EffectiveStress = s.EffectiveStress,
                Su = s.Su
            }).ToArray();
        }

        /// <summary>
        /// Copies each sigma and tau pair into a SoilTypeSigmaTauTablePoint, keeping input order.
        /// </summary>
        private static SoilTypeSigmaTauTablePoint[] CreateSigmaTauTable(IEnumerable<SigmaTauTablePoint> sigmaTauTable)
        {
            return sigmaTauTable.Select(s => new SoilTypeSigmaTauTablePoint
            {
                Sigma = s.Sigma,
                Tau = s.Tau
            }).ToArray();
        }

        /// <summary>
        /// Copies one bond-stress point's sigma and tau; CreateSoil uses it as a method group.
        /// </summary>
        private static SoilTypeBondstress CreateBondStress(SoilBondStress bondStress)
        {
            return new SoilTypeBondstress
            {
                Sigma = bondStress.Sigma,
                Tau = bondStress.Tau
            };
        }
    }
}
