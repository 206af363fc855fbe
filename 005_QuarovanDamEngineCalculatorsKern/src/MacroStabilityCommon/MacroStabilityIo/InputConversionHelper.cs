/*
 * Translates values between the DAM engine's data model and the macro-stability kernel's XML input
 * types, with one static method per direction for search methods, stability models, grid
 * orientation, characteristic points, soils, water pressure interpolation and shear strength
 * models. Each enum conversion builds a fresh dictionary on every call and indexes it, so a value
 * missing from the map throws KeyNotFoundException. ConvertToDamSearchMethod and
 * ConvertToMacroStabilityModelOption check their input first and throw ArgumentException instead.
 * Several maps are not one-to-one, so a value sent to the kernel and converted back can return as
 * a different member. The soil conversions use the private shear-strength maps at the end, and the
 * class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using Quarovan.DamEngine.Data.General;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon.MacroStabilityIo;

public static class InputConversionHelper
{
    public static StabilitySearchMethod ConvertToDamSearchMethod(SearchAlgorithmType searchAlgorithm)
    {
        // The guard makes an unlisted algorithm fail with an ArgumentException that names the
        // value, rather than with the KeyNotFoundException the lookup below would raise.
        if (searchAlgorithm is not (SearchAlgorithmType.FullGridNonTangentCircles or SearchAlgorithmType.BishopBruteForce or SearchAlgorithmType.Fellenius))
        {
            throw new ArgumentException($"Unsupported search algorithm: {searchAlgorithm}");
        }

        // Two kernel algorithms collapse onto one DAM method: FullGridNonTangentCircles and
        // BishopBruteForce both become BishopBruteForce.
        var searchMethodMap = new Dictionary<SearchAlgorithmType, StabilitySearchMethod>
        {
            { SearchAlgorithmType.FullGridNonTangentCircles, StabilitySearchMethod.BishopBruteForce },
            { SearchAlgorithmType.BishopBruteForce, StabilitySearchMethod.BishopBruteForce },
            { SearchAlgorithmType.Fellenius, StabilitySearchMethod.Fellenius }
        };

        return searchMethodMap[searchAlgorithm];
    }

    public static SearchAlgorithmType ConvertToMacroStabilitySearchMethod(StabilitySearchMethod stabilitySearchMethod)
    {
        // Only two DAM methods are mapped, and DAM BishopBruteForce goes to
        // FullGridNonTangentCircles, so a kernel BishopBruteForce converted to DAM and back
        // returns as FullGridNonTangentCircles; any other DAM method throws KeyNotFoundException.
        var searchMapping = new Dictionary<StabilitySearchMethod, SearchAlgorithmType>
        {
            { StabilitySearchMethod.BishopBruteForce, SearchAlgorithmType.FullGridNonTangentCircles },
            { StabilitySearchMethod.Fellenius, SearchAlgorithmType.Fellenius }
        };
        return searchMapping[stabilitySearchMethod];
    }

    public static StabilityModelOption ConvertToMacroStabilityModelOption(StabilityModelType stabilityModelType)
    {
        // Only Bishop and Spencer pass; any other model type throws ArgumentException with the
        // value in the message.
        if (stabilityModelType is not (StabilityModelType.Bishop or StabilityModelType.Spencer))
        {
            throw new ArgumentException($"Unsupported MStabModelType: {stabilityModelType}");
        }

        // Spencer pairs with Uplift_VanSimplified and Bishop with UpliftVanModified;
        // ConvertToDamStabilityModelType holds the inverse pairs, so these two values round-trip
        // unchanged.
        var stabilityModelMap = new Dictionary<StabilityModelType, StabilityModelOption>
        {
            { StabilityModelType.Spencer, StabilityModelOption.Uplift_VanSimplified },
            { StabilityModelType.Bishop, StabilityModelOption.UpliftVanModified }
        };

        return stabilityModelMap[stabilityModelType];
    }

    public static StabilityModelType ConvertToDamStabilityModelType(StabilityModelOption stabilityModelOption)
    {
        // There is no guard here, so a kernel option outside these two keys throws
        // KeyNotFoundException from the indexer.
        var stabilityModelMap = new Dictionary<StabilityModelOption, StabilityModelType>
        {
            { StabilityModelOption.Uplift_VanSimplified, StabilityModelType.Spencer },
            { StabilityModelOption.UpliftVanModified, StabilityModelType.Bishop }
        };

        return stabilityModelMap[stabilityModelOption];
    }

    public static OrientationType ConvertToMacroStabilityGridOrientation(StabilityGridPosition stabilityGridPosition)
    {
        // Horizontal and Vertical map by name, so this method and ConvertToDamGridPosition are
        // exact inverses over these two members.
        var gridMap = new Dictionary<StabilityGridPosition, OrientationType>
        {
            { StabilityGridPosition.Horizontal, OrientationType.Horizontal },
            { StabilityGridPosition.Vertical, OrientationType.Vertical }
        };

        return gridMap[stabilityGridPosition];
    }

    public static StabilityGridPosition ConvertToDamGridPosition(OrientationType gridOrientation)
    {
        var gridMap = new Dictionary<OrientationType, StabilityGridPosition>
        {
            { OrientationType.Horizontal, StabilityGridPosition.Horizontal },
            { OrientationType.Vertical, StabilityGridPosition.Vertical }
        };

        return gridMap[gridOrientation];
    }

    public static CharacteristicPointType ConvertToMacroStabilityCharacteristicPointType(Data.Geotechnics.CharacteristicPointType damCharacteristicPointType)
    {
        // Eighteen DAM point types are mapped, and HRD and HRDStress both become
        // LandwardFootHeavePoint, so the reverse map can only return HRD for that point; a DAM
        // type without an entry throws KeyNotFoundException.
        var characteristicPointTypeMap = new Dictionary<Data.Geotechnics.CharacteristicPointType, 
            CharacteristicPointType>
        {
            { Data.Geotechnics.CharacteristicPointType.TrafficLoadStress, CharacteristicPointType.TrafficLoadCenter },
            { Data.Geotechnics.CharacteristicPointType.HeadLineTrafficLoad, CharacteristicPointType.LoadTrafficOnPhreaticLevel },
            { Data.Geotechnics.CharacteristicPointType.HFLS, CharacteristicPointType.WaterlineOnLandside },
            { Data.Geotechnics.CharacteristicPointType.DryWetInterface, CharacteristicPointType.GrondDryWetInterface },
            { Data.Geotechnics.CharacteristicPointType.CrestOuterwardOutside, CharacteristicPointType.CrestKout },
            { Data.Geotechnics.CharacteristicPointType.TrafficLoadEdgeLand, CharacteristicPointType.EdgeTrafficLoadOnLandside },
            { Data.Geotechnics.CharacteristicPointType.CrestInnerwardOutside, CharacteristicPointType.CrestKin },
            { Data.Geotechnics.CharacteristicPointType.CrestInnerwardInside, CharacteristicPointType.CrestBinnen },
            { Data.Geotechnics.CharacteristicPointType.HRDStress, CharacteristicPointType.LandwardFootHeavePoint },
            { Data.Geotechnics.CharacteristicPointType.HRD, CharacteristicPointType.LandwardFootHeavePoint },
            { Data.Geotechnics.CharacteristicPointType.PLLStress, CharacteristicPointType.AfterHeavening },
            { Data.Geotechnics.CharacteristicPointType.HeadLineHFLSewerPipe, CharacteristicPointType.SewerPipeWaterlineOnLandside },
            { Data.Geotechnics.CharacteristicPointType.HFLBSStress, CharacteristicPointType.TrafficLoadOnWaterLineWaterSide },
            { Data.Geotechnics.CharacteristicPointType.HeadLineHFLBS, CharacteristicPointType.WaterlineOnWaterside },
            { Data.Geotechnics.CharacteristicPointType.BottomNAP, CharacteristicPointType.NapBottom },
            { Data.Geotechnics.CharacteristicPointType.MaintenanceLevel, CharacteristicPointType.MaintenanceLevel },
            { Data.Geotechnics.CharacteristicPointType.TopNAP, CharacteristicPointType.TopNap },
            { Data.Geotechnics.CharacteristicPointType.TrafficLoadEdgeWaterSide, CharacteristicPointType.EdgeTrafficLoadOnWaterside }
        };

        return characteristicPointTypeMap[damCharacteristicPointType];
    }

    public static Data.Geotechnics.CharacteristicPointType ConvertToDamCharacteristicPointType(CharacteristicPointType kernelCharacteristicPointType)
    {
        // Seventeen kernel types, one for each distinct value of the forward map;
        // LandwardFootHeavePoint returns HRD, so a DAM HRDStress point converted to the kernel and
        // back comes out as HRD.
        var characteristicPointTypeMap = new Dictionary<CharacteristicPointType, Data.Geotechnics.CharacteristicPointType>
        {
            { CharacteristicPointType.EdgeTrafficLoadOnLandside, Data.Geotechnics.CharacteristicPointType.TrafficLoadEdgeLand },
            { CharacteristicPointType.EdgeTrafficLoadOnWaterside, Data.Geotechnics.CharacteristicPointType.TrafficLoadEdgeWaterSide },
            { CharacteristicPointType.NapBottom, Data.Geotechnics.CharacteristicPointType.BottomNAP },
            { CharacteristicPointType.CrestBinnen, Data.Geotechnics.CharacteristicPointType.CrestInnerwardInside },
            { CharacteristicPointType.SewerPipeWaterlineOnLandside, Data.Geotechnics.CharacteristicPointType.HeadLineHFLSewerPipe },
            { CharacteristicPointType.AfterHeavening, Data.Geotechnics.CharacteristicPointType.PLLStress },
            { CharacteristicPointType.CrestKin, Data.Geotechnics.CharacteristicPointType.CrestInnerwardOutside },
            { CharacteristicPointType.CrestKout, Data.Geotechnics.CharacteristicPointType.CrestOuterwardOutside },
            { CharacteristicPointType.GrondDryWetInterface, Data.Geotechnics.CharacteristicPointType.DryWetInterface },
            { CharacteristicPointType.LandwardFootHeavePoint, Data.Geotechnics.CharacteristicPointType.HRD },
            { CharacteristicPointType.LoadTrafficOnPhreaticLevel, Data.Geotechnics.CharacteristicPointType.HeadLineTrafficLoad },
            { CharacteristicPointType.MaintenanceLevel, Data.Geotechnics.CharacteristicPointType.MaintenanceLevel },
            { CharacteristicPointType.TopNap, Data.Geotechnics.CharacteristicPointType.TopNAP },
            { CharacteristicPointType.TrafficLoadCenter, Data.Geotechnics.CharacteristicPointType.TrafficLoadStress },
            { CharacteristicPointType.TrafficLoadOnWaterLineWaterSide, Data.Geotechnics.CharacteristicPointType.HFLBSStress },
            { CharacteristicPointType.WaterlineOnLandside, Data.Geotechnics.CharacteristicPointType.HFLS },
            { CharacteristicPointType.WaterlineOnWaterside, Data.Geotechnics.CharacteristicPointType.HeadLineHFLBS }
        };

        return characteristicPointTypeMap[kernelCharacteristicPointType];
    }

    public static SoilType ConvertToMacroStabilitySoil(Data.Geotechnics.Soil soil)
    {
        // Scalar properties are copied directly, the classification flag is switched off and no
        // bond-stress curve is sent. Both table arrays are sized from the DAM curves' point counts
        // up front and filled by index below. A NaN StrengthIncreaseExponent becomes 1.0 only
        // under the SuTable model: SuTable with NaN sends 1.0, while Cpphi with NaN sends NaN
        // unchanged.
        var kernelSoil = new SoilType
        {
            Name = soil.Name,
            AbovePhreaticLevel = soil.AbovePhreaticLevel,
            BelowPhreaticLevel = soil.BelowPhreaticLevel,
            Cohesion = soil.Cohesion,
            FrictionAngle = soil.FrictionAngle,
            Dilatancy = soil.FrictionAngle,
            RatioCuPc = soil.RatioCuPc,
            StrengthIncreaseExponent = soil.ShearStrengthModel == Data.Geotechnics.ShearStrengthModel.SuTable && double.IsNaN(soil.StrengthIncreaseExponent)
                ? 1.0
                : soil.StrengthIncreaseExponent,
            UseSoilClassification = false,
            BondStressCurve = null,
            SigmaTauTable = new SoilTypeSigmaTauTablePoint[soil.SigmaTauCurve.Points.Count],
            SuTable = new SoilTypeSuTablePoint[soil.SuTableCurve.Points.Count]
        };

        // When the DAM soil has no shear strength model, both kernel model properties keep their
        // defaults; otherwise the same model is written for above and below the phreatic level.
        if (soil.ShearStrengthModel.HasValue)
        {
            kernelSoil.ShearStrengthAbovePhreaticLevelModel = ConvertToMacroStabilityShearStrengthModel(soil.ShearStrengthModel.Value);
            kernelSoil.ShearStrengthBelowPhreaticLevelModel = ConvertToMacroStabilityShearStrengthModel(soil.ShearStrengthModel.Value);
        }

        if (soil.SigmaTauCurve != null)
        {
            // The counter moves through the array allocated above in the curve's enumeration
            // order, so three points fill slots 0, 1 and 2.
            var i = 0;
            foreach (var point in soil.SigmaTauCurve.Points)
            {
                var sigmaTauTablePoint = new SoilTypeSigmaTauTablePoint
                {
                    Sigma = point.Sigma,
                    Tau = point.Tau
                };
                kernelSoil.SigmaTauTable[i] = sigmaTauTablePoint;
                i++;
            }
        }

        if (soil.SuTableCurve != null)
        {
            var i = 0;
            foreach (var point in soil.SuTableCurve.Points)
            {
                // The DAM point's Sigma is sent as the kernel's EffectiveStress, together with its
                // Su.
                var sigmaTauTablePoint = new SoilTypeSuTablePoint
                {
                    Su = point.Su,
                    EffectiveStress = point.Sigma
                };
                kernelSoil.SuTable[i] = sigmaTauTablePoint;
                i++;
            }
        }


        return kernelSoil;
    }

    /// <summary>
    /// Builds a DAM soil from a kernel soil and reads only the above-phreatic shear strength model;
    /// the below-phreatic model and the dilatancy are not carried back.
    /// </summary>
    public static Data.Geotechnics.Soil ConvertToDamSoil(SoilType soil)
    {
        var damSoil = new Data.Geotechnics.Soil
        {
            Name = soil.Name,
            AbovePhreaticLevel = soil.AbovePhreaticLevel,
            BelowPhreaticLevel = soil.BelowPhreaticLevel,
            Cohesion = soil.Cohesion,
            FrictionAngle = soil.FrictionAngle,
            RatioCuPc = soil.RatioCuPc,
            StrengthIncreaseExponent = soil.StrengthIncreaseExponent,
            ShearStrengthModel = ConvertToDamShearStrengthModel(soil.ShearStrengthAbovePhreaticLevelModel),
        };

        // A curve is created only when the kernel table is present, and its points are appended in
        // table order.
        if (soil.SigmaTauTable != null)
        {
            damSoil.SigmaTauCurve = new Data.Geotechnics.SigmaTauCurve();
            foreach (var sigmaTauTablePoint in soil.SigmaTauTable)
            {
                // The initializer replaces the (0, 0) passed to the constructor with the table
                // values at once.
                var sigmaTauPoint = new Data.Geotechnics.SigmaTauPoint(0.0, 0.0)
                {
                    Sigma = sigmaTauTablePoint.Sigma,
                    Tau = sigmaTauTablePoint.Tau
                };
                damSoil.SigmaTauCurve.Points.Add(sigmaTauPoint);
            }
        }

        if (soil.SuTable != null)
        {
            damSoil.SuTableCurve = new Data.Geotechnics.SuTableCurve();
            foreach (var sigmaTauTablePoint in soil.SuTable)
            {
                // EffectiveStress maps back into Sigma, the inverse of the pairing used in
                // ConvertToMacroStabilitySoil.
                var sigmaTauPoint = new Data.Geotechnics.SigmaSuPoint(0.0, 0.0)
                {
                    Sigma = sigmaTauTablePoint.EffectiveStress,
                    Su = sigmaTauTablePoint.Su
                };
                damSoil.SuTableCurve.Points.Add(sigmaTauPoint);
            }
        }
            
        return damSoil;
    }

    public static WaterPressureInterpolationModelType ConvertToMacroStabilityWaterPressureInterpolationModel(Data.Geotechnics.WaterpressureInterpolationModel waterPressureInterpolationModel)
    {
        // DIjkmaGemiddeld pairs with Phreatic and Bilineair with Bilinear; the reverse method
        // holds the same pairs inverted, so these two round-trip exactly, and any other value
        // throws KeyNotFoundException.
        var waterPressureInterpolationModelMap = new Dictionary<Data.Geotechnics.WaterpressureInterpolationModel, WaterPressureInterpolationModelType>
        {
            { Data.Geotechnics.WaterpressureInterpolationModel.DIjkmaGemiddeld, WaterPressureInterpolationModelType.Phreatic },
            { Data.Geotechnics.WaterpressureInterpolationModel.Bilineair, WaterPressureInterpolationModelType.Bilinear }
        };

        return waterPressureInterpolationModelMap[waterPressureInterpolationModel];
    }

    public static Data.Geotechnics.WaterpressureInterpolationModel ConvertToDamWaterPressureInterpolationModel(WaterPressureInterpolationModelType waterpressureInterpolationModel)
    {
        var waterPressureInterpolationModelMap = new Dictionary<WaterPressureInterpolationModelType, Data.Geotechnics.WaterpressureInterpolationModel>
        {
            { WaterPressureInterpolationModelType.Phreatic, Data.Geotechnics.WaterpressureInterpolationModel.DIjkmaGemiddeld },
            { WaterPressureInterpolationModelType.Bilinear, Data.Geotechnics.WaterpressureInterpolationModel.Bilineair }
        };

        return waterPressureInterpolationModelMap[waterpressureInterpolationModel];
    }

    private static ShearStrengthModelType ConvertToMacroStabilityShearStrengthModel(Data.Geotechnics.ShearStrengthModel damShearStrengthModel)
    {
        // Used for both phreatic levels of a kernel soil; SigmaTauTable becomes Tauphi and SuTable
        // becomes Sutable.
        var shearStrengthModelTypeMap = new Dictionary<Data.Geotechnics.ShearStrengthModel, ShearStrengthModelType>
        {
            { Data.Geotechnics.ShearStrengthModel.Cpphi, ShearStrengthModelType.Cpphi },
            { Data.Geotechnics.ShearStrengthModel.CpphiC, ShearStrengthModelType.Cpphic },
            { Data.Geotechnics.ShearStrengthModel.SigmaTauTable, ShearStrengthModelType.Tauphi },
            { Data.Geotechnics.ShearStrengthModel.SuTable, ShearStrengthModelType.Sutable }
        };

        return shearStrengthModelTypeMap[damShearStrengthModel];
    }

    private static Data.Geotechnics.ShearStrengthModel ConvertToDamShearStrengthModel(ShearStrengthModelType kernelShearStrengthModel)
    {
        // The exact inverse of the map above, over the same four models.
        var dictionary = new Dictionary<ShearStrengthModelType, Data.Geotechnics.ShearStrengthModel>
        {
            { ShearStrengthModelType.Cpphi, Data.Geotechnics.ShearStrengthModel.Cpphi },
            { ShearStrengthModelType.Cpphic, Data.Geotechnics.ShearStrengthModel.CpphiC },
            { ShearStrengthModelType.Tauphi, Data.Geotechnics.ShearStrengthModel.SigmaTauTable },
            { ShearStrengthModelType.Sutable, Data.Geotechnics.ShearStrengthModel.SuTable }
        };

        return dictionary[kernelShearStrengthModel];
    }
}
