/*
 * Maps each input Soil to a persistable soil with a fresh id, its advanced Mohr-Coulomb and Su
 * strength models, copies of its sigma-tau and Su tables, and its volumetric weights. As a side
 * effect, it records each input soil's new id in soilDictionary.
 * PersistableSoilLayerCollectionFactory indexes that dictionary, so this factory must run first
 * and with the same Soil instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Components.Persistence.Stability.Version2.Data;
using Quarovan.MacroStability.CSharpWrapper.Input;

namespace Quarovan.StixFileWriter;

internal static class PersistableSoilCollectionFactory
{
    public static PersistableSoilCollection Create(List<Soil> soils, IdFactory idFactory, Dictionary<Soil, string> soilDictionary)
    {
        if (soils == null) throw new ArgumentNullException(nameof(soils));
        if (idFactory == null) throw new ArgumentNullException(nameof(idFactory));
        if (soilDictionary == null) throw new ArgumentNullException(nameof(soilDictionary));

        return new PersistableSoilCollection
        {
            Soils = soils.Select(s => Create(idFactory, s, soilDictionary)).ToList()
        };
    }

    private static PersistableSoil Create(IdFactory idFactory, Soil inputSoil, Dictionary<Soil, string> soilDictionary)
    {
        var conversionHelper = new ConversionHelper();
        var soil = new PersistableSoil
        {
            Id = idFactory.Create(),
            Name = inputSoil.Name,
            IsProbabilistic = false,
            MohrCoulombClassicShearStrengthModel = null,
            MohrCoulombAdvancedShearStrengthModel = CreateMohrCoulombAdvancedShearStrengthModel(inputSoil),
            SuShearStrengthModel = CreateSuShearStrengthModel(inputSoil),
            SigmaTauTable = CreateSigmaTauTable(inputSoil.SigmaTauTable),
            SuTable = CreateSuTable(inputSoil.SuTable),
            ShearStrengthModelTypeAbovePhreaticLevel = conversionHelper.ConvertToShearStrengthModel(inputSoil.ShearStrengthAbovePhreaticLevelModel),
            ShearStrengthModelTypeBelowPhreaticLevel = conversionHelper.ConvertToShearStrengthModel(inputSoil.ShearStrengthBelowPhreaticLevelModel),
            VolumetricWeightAbovePhreaticLevel = inputSoil.AbovePhreaticLevel,
            VolumetricWeightBelowPhreaticLevel = inputSoil.BelowPhreaticLevel
        };
        // Code is built after the id is assigned. For example, Name "Clay" with Id "7" gives
        // "Clay-7".
        soil.Code = soil.Name + "-" + soil.Id;

        // Dictionary.Add throws ArgumentException if this soil is already a key. That happens when
        // the same soil appears twice in the list or is left over from an earlier call, and it
        // aborts the whole collection.
        soilDictionary.Add(inputSoil, soil.Id);
        return soil;
    }

    private static PersistableMohrCoulombAdvancedShearStrengthModel CreateMohrCoulombAdvancedShearStrengthModel(Soil inputSoil)
    {
        return new PersistableMohrCoulombAdvancedShearStrengthModel
        {
            Cohesion = inputSoil.Cohesion,
            FrictionAngle = inputSoil.FrictionAngle,
            CohesionAndFrictionAngleCorrelated = false,
            Dilatancy = inputSoil.Dilatancy
        };
    }

    private static PersistableSuShearStrengthModel CreateSuShearStrengthModel(Soil inputSoil)
    {
        return new PersistableSuShearStrengthModel()
        {
            ShearStrengthRatio = inputSoil.RatioCuPc,
            StrengthIncreaseExponent = inputSoil.StrengthIncreaseExponent,
            ShearStrengthRatioAndShearStrengthExponentCorrelated = false
        };
    }

    /// <summary>
    /// Copies the points in their input order, renaming Sigma to EffectiveStress and Tau to
    /// ShearStrength. A null table makes Select throw.
    /// </summary>
    private static PersistableSigmaTauTable CreateSigmaTauTable(ICollection<SigmaTauTablePoint> sigmaTauTable)
    {
        return new PersistableSigmaTauTable()
        {
            SigmaTauTablePoints = sigmaTauTable.Select(p => new PersistableSigmaTauTablePoint()
            {
                EffectiveStress = p.Sigma,
                ShearStrength = p.Tau
            }).ToList()
        };
    }

    /// <summary>
    /// Copies the points in their input order, field by field. A null table makes Select throw.
    /// </summary>
    private static PersistableSuTable CreateSuTable(ICollection<SuTablePoint> suTable)
    {
        return new PersistableSuTable()
        {
            SuTablePoints = suTable.Select(p => new PersistableSuTablePoint()
            {
                EffectiveStress = p.EffectiveStress,
                Su = p.Su
            }).ToList()
        };
    }
}
