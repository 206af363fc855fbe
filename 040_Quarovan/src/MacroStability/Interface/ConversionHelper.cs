/*
 * Translates enumeration values between the macro-stability domain model and the enumerations of
 * the XML input, XML output and Waternet-creator output schemas, as extension methods that code
 * reading or writing XML can call directly on a value. Each method builds a fresh lookup
 * dictionary on every call and indexes it with the argument, so a value with no entry makes the
 * indexer throw KeyNotFoundException instead of falling back to a default. Most pairs are
 * one-to-one, and their forward and reverse tables mirror each other, so a round trip returns the
 * starting value. The search-algorithm pair folds a separate boolean into combined enum members
 * and unpacks it again, and the log-message pairs collapse several domain levels into fewer schema
 * levels. No method shares state with another, so calls can happen in any order.
 */
namespace Quarovan.MacroStability.Interface
{
    using Quarovan.Geo.Common.Geometry;
    using Quarovan.Geo.Common.Standard;
    using Quarovan.MacroStability.Calculation;
    using Quarovan.MacroStability.Data;
    using Quarovan.MacroStability.Io.XmlInput;
    using Quarovan.MacroStability.Io.XmlOutput;
    using Quarovan.MacroStability.Io.XmlWaternetCreatorOutput;
    using Quarovan.MacroStability.Preprocessing;
    using Quarovan.SearchAlgorithms;
    using Quarovan.WaternetCreator.Creator;
    using System;
    using System.Collections.Generic;
    using ShearStrengthModelType = Quarovan.MacroStability.Io.XmlInput.ShearStrengthModelType;
    using StabilityModelOption = Quarovan.MacroStability.Io.XmlInput.StabilityModelOption;
    using StressValueType = Quarovan.MacroStability.Io.XmlInput.StressValueType;
    using YieldStressLinePriority = Quarovan.MacroStability.Io.XmlInput.YieldStressLinePriority;
    using CharacteristicPointType = Quarovan.MacroStability.Io.XmlInput.CharacteristicPointType;
    using MessageType = Quarovan.MacroStability.Io.XmlOutput.MessageType;
    using WaternetCreatorOutput = Quarovan.MacroStability.Io.XmlWaternetCreatorOutput;
    using SoilType = Quarovan.Geo.Common.Geometry.SoilType;

    /// <summary>
    /// Holds only static extension methods. The using aliases above bind the unqualified names
    /// ShearStrengthModelType, StabilityModelOption, StressValueType, YieldStressLinePriority and
    /// CharacteristicPointType to the XML input schema, and MessageType to the XML output schema.
    /// That is why the domain versions of those enums appear fully qualified under
    /// Geo.Common.Geometry, and the output versions under Io.XmlOutput. When a member is added to
    /// any enum handled here, both the forward and the reverse table need an entry, or the
    /// direction without one throws at run time.
    /// </summary>
    public static class ConversionHelper
    {
        #region Domain Type to XML Input Type

        /// <summary>
        /// Maps each of the three shear strength models one-to-one.
        /// ConvertToDomainType(ShearStrengthModelType) below holds the inverse table, so
        /// MohrCoulomb goes to the input MohrCoulomb and comes back as MohrCoulomb.
        /// </summary>
        public static ShearStrengthModelType ConvertToInputType(this ShearStrengthModel shearStrengthModel)
        {
            // The table is a local rebuilt on every call, so nothing outside this method can
            // change it, at the cost of one allocation per conversion.
            Dictionary<ShearStrengthModel, ShearStrengthModelType> shearStrengthModelDictionary =
                new Dictionary<ShearStrengthModel, ShearStrengthModelType>
                {
                    {ShearStrengthModel.MohrCoulomb, ShearStrengthModelType.MohrCoulomb},
                    {ShearStrengthModel.SuTable, ShearStrengthModelType.SuTable},
                    {ShearStrengthModel.Shansep, ShearStrengthModelType.Shansep}
                };

            // Indexing throws KeyNotFoundException for any value outside the three keys, such as
            // an integer cast to the enum, so bad input fails immediately rather than mapping to
            // some default member.
            ShearStrengthModelType inputType = shearStrengthModelDictionary[shearStrengthModel];
            return inputType;
        }

        /// <summary>
        /// Turns a domain algorithm plus a separate flag into a single schema value, because the
        /// input schema has combined members such as GridAndLevenbergMarquardt that carry both
        /// pieces of information at once.
        /// </summary>
        public static SearchAlgorithmType ConvertToInputType(this SearchAlgorithm searchAlgorithm, bool finalizeWithLevenbergMarquardt)
        {
            // This table maps the domain search algorithms to their five plain schema members
            // only. The combined members are reached solely through the switch below.
            Dictionary<SearchAlgorithm, SearchAlgorithmType> shearStrengthModelDictionary =
                new Dictionary<SearchAlgorithm, SearchAlgorithmType>
                {
                    {SearchAlgorithm.Beeswarm, SearchAlgorithmType.Beeswarm},
                    {SearchAlgorithm.Genetic, SearchAlgorithmType.Genetic},
                    {SearchAlgorithm.Grid, SearchAlgorithmType.Grid},
                    {SearchAlgorithm.LevenbergMarquardt, SearchAlgorithmType.LevenbergMarquardt},
                    {SearchAlgorithm.Single, SearchAlgorithmType.Single},
                };

            SearchAlgorithmType inputType = shearStrengthModelDictionary[searchAlgorithm];

            // The flag is applied after the plain lookup, so an unknown algorithm throws
            // KeyNotFoundException before the flag is examined. Example: Beeswarm with true gives
            // BeeswarmAndLevenbergMarquardt, and Beeswarm with false gives Beeswarm.
            if (finalizeWithLevenbergMarquardt)
            {
                var searchAlgorithmLmSupport = inputType;
                // Only Grid, Beeswarm and Genetic have combined members. Single and
                // LevenbergMarquardt match no case, and the switch has no default, so for them the
                // flag leaves the plain value unchanged.
                switch (searchAlgorithmLmSupport)
                {
                    case SearchAlgorithmType.Grid:
                        inputType = SearchAlgorithmType.GridAndLevenbergMarquardt;
                        break;
                    case SearchAlgorithmType.Beeswarm:
                        inputType = SearchAlgorithmType.BeeswarmAndLevenbergMarquardt;
                        break;
                    case SearchAlgorithmType.Genetic:
                        inputType = SearchAlgorithmType.GeneticAndLevenbergMarquardt;
                        break;
                }
            }

            return inputType;
        }

        /// <summary>
        /// Maps the two population initialization methods, Uniform and Parabolic, one-to-one. The
        /// reverse table in the XML-input-to-domain region mirrors it.
        /// </summary>
        public static InitializePopulationMethodType ConvertToInputType(this InitializePopulationMethod initializePopulationMethod)
        {
            Dictionary<InitializePopulationMethod, InitializePopulationMethodType> methodDictionary =
                new Dictionary<InitializePopulationMethod, InitializePopulationMethodType>
                {
                    {InitializePopulationMethod.Uniform, InitializePopulationMethodType.Uniform},
                    {InitializePopulationMethod.Parabolic, InitializePopulationMethodType.Parabolic}
                };

            // Any value other than the two keys throws KeyNotFoundException from the indexer.
            InitializePopulationMethodType initializePopulationMethodType = methodDictionary[initializePopulationMethod];
            return initializePopulationMethodType;
        }

        /// <summary>
        /// Maps the four stability models (Bishop, UpliftVan, Spencer, Fellenius) to the input
        /// schema's StabilityModelOption. The output schema has its own enum with the same names,
        /// handled by ConvertToOutputType(ModelOptions) further down. The two are distinct types,
        /// so the compiler keeps them from being mixed up.
        /// </summary>
        public static StabilityModelOption ConvertToInputType(this ModelOptions modelOption)
        {
            Dictionary<ModelOptions, StabilityModelOption> modelOptionsDictionary =
                new Dictionary<ModelOptions, StabilityModelOption>
                {
                    {ModelOptions.Bishop, StabilityModelOption.Bishop},
                    {ModelOptions.UpliftVan, StabilityModelOption.UpliftVan},
                    {ModelOptions.Spencer, StabilityModelOption.Spencer},
                    {ModelOptions.Fellenius, StabilityModelOption.Fellenius}
                };

            StabilityModelOption inputType = modelOptionsDictionary[modelOption];
            return inputType;
        }

        /// <summary>
        /// Through the alias, SoilType here is the Geo.Common.Geometry enum. Its eight members each
        /// map to the SoilClassificationType member of the same name.
        /// </summary>
        public static SoilClassificationType ConvertToInputType(this SoilType soilType)
        {
            Dictionary<SoilType, SoilClassificationType> soilClassificationTypeDictionary =
                new Dictionary<SoilType, SoilClassificationType>
                {
                    {SoilType.Clay, SoilClassificationType.Clay},
                    {SoilType.ClayeySand, SoilClassificationType.ClayeySand},
                    {SoilType.Gravel, SoilClassificationType.Gravel},
                    {SoilType.Loam, SoilClassificationType.Loam},
                    {SoilType.Peat, SoilClassificationType.Peat},
                    {SoilType.Sand, SoilClassificationType.Sand},
                    {SoilType.SandyLoam, SoilClassificationType.SandyLoam},
                    {SoilType.TertClay, SoilClassificationType.TertClay}
                };

            SoilClassificationType inputType = soilClassificationTypeDictionary[soilType];
            return inputType;
        }

        /// <summary>
        /// Takes the Geo.Common.Geometry stress value kind and returns the input schema's
        /// StressValueType, which the alias makes the unqualified name. All five members keep their
        /// names across the two enums.
        /// </summary>
        public static StressValueType ConvertToInputType(this Geo.Common.Geometry.StressValueType domainStressValueType)
        {
            Dictionary<Geo.Common.Geometry.StressValueType, StressValueType> stressValueTypeDictionary =
                new Dictionary<Geo.Common.Geometry.StressValueType, StressValueType>
                {
                    {Geo.Common.Geometry.StressValueType.Measured, StressValueType.Measured},
                    {Geo.Common.Geometry.StressValueType.OCR, StressValueType.OCR},
                    {Geo.Common.Geometry.StressValueType.POP, StressValueType.POP},
                    {Geo.Common.Geometry.StressValueType.Qt, StressValueType.Qt},
                    {Geo.Common.Geometry.StressValueType.Yield, StressValueType.Yield}
                };

            StressValueType inputType = stressValueTypeDictionary[domainStressValueType];
            return inputType;
        }

        /// <summary>
        /// The parameter is the domain enum, written fully qualified because the unqualified name
        /// means the XML input type. Line, Preconsolidation and Soil are the only accepted values.
        /// </summary>
        public static YieldStressLinePriority ConvertToInputType(this Geo.Common.Geometry.YieldStressLinePriority domainYieldStressLinePriority)
        {
            Dictionary<Geo.Common.Geometry.YieldStressLinePriority, YieldStressLinePriority> yieldStressLinePriorityDictionary =
                new Dictionary<Geo.Common.Geometry.YieldStressLinePriority, YieldStressLinePriority>
                {
                    {Geo.Common.Geometry.YieldStressLinePriority.Line, YieldStressLinePriority.Line},
                    {Geo.Common.Geometry.YieldStressLinePriority.Preconsolidation, YieldStressLinePriority.Preconsolidation},
                    {Geo.Common.Geometry.YieldStressLinePriority.Soil, YieldStressLinePriority.Soil}
                };

            YieldStressLinePriority inputType = yieldStressLinePriorityDictionary[domainYieldStressLinePriority];
            return inputType;
        }

        /// <summary>
        /// The domain enum is WaterpressureInterpolationModel and the schema enum is
        /// WaterPressureInterpolationModelType. Only Automatic and Hydrostatic have entries, and
        /// any other value throws KeyNotFoundException.
        /// </summary>
        public static WaterPressureInterpolationModelType ConvertToInputType(this WaterpressureInterpolationModel waterPressureInterpolationModel)
        {
            Dictionary<WaterpressureInterpolationModel, WaterPressureInterpolationModelType> waterPressureInterpolationModelDictionary =
                new Dictionary<WaterpressureInterpolationModel, WaterPressureInterpolationModelType>
                {
                    {WaterpressureInterpolationModel.Automatic, WaterPressureInterpolationModelType.Automatic},
                    {WaterpressureInterpolationModel.Hydrostatic, WaterPressureInterpolationModelType.Hydrostatic}
                };

            WaterPressureInterpolationModelType inputType = waterPressureInterpolationModelDictionary[waterPressureInterpolationModel];
            return inputType;
        }

        /// <summary>
        /// GridOrientation has two mapped members, Inwards and Outwards, each sent to the
        /// OrientationType member of the same name.
        /// </summary>
        public static OrientationType ConvertToInputType(this GridOrientation domainOrientation)
        {
            Dictionary<GridOrientation, OrientationType> orientationTypeDictionary =
                new Dictionary<GridOrientation, OrientationType>
                {
                    {GridOrientation.Inwards, OrientationType.Inwards},
                    {GridOrientation.Outwards, OrientationType.Outwards}
                };

            OrientationType inputType = orientationTypeDictionary[domainOrientation];
            return inputType;
        }

        /// <summary>
        /// Maps the slip plane position to a schema enum named under search-area conditions. Only
        /// Low and High have entries.
        /// </summary>
        public static SearchAreaConditionsTypeSlipPlanePosition ConvertToInputType(this SlipPlanePosition domainSlipPlanePosition)
        {
            Dictionary<SlipPlanePosition, SearchAreaConditionsTypeSlipPlanePosition> slipPlanePositionDictionary =
                new Dictionary<SlipPlanePosition, SearchAreaConditionsTypeSlipPlanePosition>
                {
                    {SlipPlanePosition.Low, SearchAreaConditionsTypeSlipPlanePosition.Low},
                    {SlipPlanePosition.High, SearchAreaConditionsTypeSlipPlanePosition.High}
                };

            SearchAreaConditionsTypeSlipPlanePosition inputType = slipPlanePositionDictionary[domainSlipPlanePosition];
            return inputType;
        }

        /// <summary>
        /// Covers None as well as the sixteen named points, so None converts like any other member
        /// instead of throwing.
        /// </summary>
        public static CharacteristicPointType ConvertToInputType(this Geo.Common.Geometry.CharacteristicPointType domainCharacteristicPoint)
        {
            // Entries are listed in the same order as the reverse table in ConvertToDomainType,
            // which makes the two easy to compare entry by entry when a point type is added.
            Dictionary<Geo.Common.Geometry.CharacteristicPointType, CharacteristicPointType> characteristicPointTypeDictionary =
                new Dictionary<Geo.Common.Geometry.CharacteristicPointType, CharacteristicPointType>
                {
                    {Geo.Common.Geometry.CharacteristicPointType.None, CharacteristicPointType.None},
                    {Geo.Common.Geometry.CharacteristicPointType.SurfaceLevelOutside, CharacteristicPointType.SurfaceLevelOutside},
                    {Geo.Common.Geometry.CharacteristicPointType.DikeToeAtRiver, CharacteristicPointType.DikeToeAtRiver},
                    {Geo.Common.Geometry.CharacteristicPointType.ShoulderTopOutside, CharacteristicPointType.ShoulderTopOutside},
                    {Geo.Common.Geometry.CharacteristicPointType.ShoulderBaseOutside, CharacteristicPointType.ShoulderBaseOutside},
                    {Geo.Common.Geometry.CharacteristicPointType.DikeTopAtRiver, CharacteristicPointType.DikeTopAtRiver},
                    {Geo.Common.Geometry.CharacteristicPointType.TrafficLoadOutside, CharacteristicPointType.TrafficLoadOutside},
                    {Geo.Common.Geometry.CharacteristicPointType.TrafficLoadInside, CharacteristicPointType.TrafficLoadInside},
                    {Geo.Common.Geometry.CharacteristicPointType.DikeTopAtPolder, CharacteristicPointType.DikeTopAtPolder},
                    {Geo.Common.Geometry.CharacteristicPointType.ShoulderBaseInside, CharacteristicPointType.ShoulderBaseInside},
                    {Geo.Common.Geometry.CharacteristicPointType.ShoulderTopInside, CharacteristicPointType.ShoulderTopInside},
                    {Geo.Common.Geometry.CharacteristicPointType.DikeToeAtPolder, CharacteristicPointType.DikeToeAtPolder},
                    {Geo.Common.Geometry.CharacteristicPointType.DitchDikeSide, CharacteristicPointType.DitchDikeSide},
                    {Geo.Common.Geometry.CharacteristicPointType.BottomDitchDikeSide, CharacteristicPointType.BottomDitchDikeSide},
                    {Geo.Common.Geometry.CharacteristicPointType.BottomDitchPolderSide, CharacteristicPointType.BottomDitchPolderSide},
                    {Geo.Common.Geometry.CharacteristicPointType.DitchPolderSide, CharacteristicPointType.DitchPolderSide},
                    {Geo.Common.Geometry.CharacteristicPointType.SurfaceLevelInside, CharacteristicPointType.SurfaceLevelInside},
                };

            CharacteristicPointType inputType = characteristicPointTypeDictionary[domainCharacteristicPoint];
            return inputType;
        }

        /// <summary>
        /// Each of the four dike soil scenarios maps to the schema member of the same name. A fifth
        /// domain value would need an entry here and in the reverse table.
        /// </summary>
        public static DikeSoilScenarioType ConvertToInputType(this DikeSoilScenario domainDikeSoilScenario)
        {
            Dictionary<DikeSoilScenario, DikeSoilScenarioType> dikeSoilScenarioDictionary =
                new Dictionary<DikeSoilScenario, DikeSoilScenarioType>
                {
                    {DikeSoilScenario.ClayDikeOnClay, DikeSoilScenarioType.ClayDikeOnClay},
                    {DikeSoilScenario.ClayDikeOnSand, DikeSoilScenarioType.ClayDikeOnSand},
                    {DikeSoilScenario.SandDikeOnClay, DikeSoilScenarioType.SandDikeOnClay},
                    {DikeSoilScenario.SandDikeOnSand, DikeSoilScenarioType.SandDikeOnSand},
                };

            DikeSoilScenarioType inputType = dikeSoilScenarioDictionary[domainDikeSoilScenario];
            return inputType;
        }

        /// <summary>
        /// Maps the three water definition choices, WaterNone, WaterNet and WaterMesh, to the
        /// schema enum. The inverse is ConvertToDomainType(WaterDefinitionType).
        /// </summary>
        public static WaterDefinitionType ConvertToInputType(this WaterDefinitionOptions waterDefinition)
        {
            Dictionary<WaterDefinitionOptions, WaterDefinitionType> waterDefinitionDictionary = new Dictionary<WaterDefinitionOptions, WaterDefinitionType>
                                                                                                    {
                                                                                                        {
                                                                                                            WaterDefinitionOptions.WaterNone, 
                                                                                                            WaterDefinitionType.WaterNone
                                                                                                        },
                                                                                                        {
                                                                                                            WaterDefinitionOptions.WaterNet, 
                                                                                                            WaterDefinitionType.WaterNet
                                                                                                        },
                                                                                                        {
                                                                                                            WaterDefinitionOptions.WaterMesh,
                                                                                                            WaterDefinitionType.WaterMesh
                                                                                                        }
                                                                                                    };
            WaterDefinitionType inputType = waterDefinitionDictionary[waterDefinition];
            return inputType;
        }

        #endregion

        #region XML Input Type to Domain Type

        /// <summary>
        /// Inverse of ConvertToInputType(ShearStrengthModel). Through the alias, the parameter is
        /// the XML input enum, and the result is the domain ShearStrengthModel.
        /// </summary>
        public static ShearStrengthModel ConvertToDomainType(this ShearStrengthModelType shearStrengthModel)
        {
            Dictionary<ShearStrengthModelType, ShearStrengthModel> shearStrengthModelDictionary =
                new Dictionary<ShearStrengthModelType, ShearStrengthModel>
                {
                    {ShearStrengthModelType.MohrCoulomb, ShearStrengthModel.MohrCoulomb},
                    {ShearStrengthModelType.SuTable, ShearStrengthModel.SuTable},
                    {ShearStrengthModelType.Shansep, ShearStrengthModel.Shansep}
                };

            ShearStrengthModel domainModel = shearStrengthModelDictionary[shearStrengthModel];
            return domainModel;
        }

        /// <summary>
        /// Splits one schema value back into a domain algorithm and the Levenberg-Marquardt flag,
        /// undoing ConvertToInputType(SearchAlgorithm, bool). Example: GridAndLevenbergMarquardt
        /// returns Grid with the flag true, and Grid returns Grid with the flag false.
        /// </summary>
        public static SearchAlgorithm ConvertToDomainType(this SearchAlgorithmType searchAlgorithmType, out bool finalizeWithLevenbergMarquardt)
        {
            // Each combined member maps to the same domain algorithm as its plain member, so the
            // table alone loses the difference between them. That is why the switch below sets the
            // out flag separately.
            Dictionary<SearchAlgorithmType, SearchAlgorithm> searchAlgorithmDictionary =
                new Dictionary<SearchAlgorithmType, SearchAlgorithm>
                {
                    {SearchAlgorithmType.Beeswarm, SearchAlgorithm.Beeswarm},
                    {SearchAlgorithmType.BeeswarmAndLevenbergMarquardt, SearchAlgorithm.Beeswarm},
                    {SearchAlgorithmType.Genetic, SearchAlgorithm.Genetic},
                    {SearchAlgorithmType.GeneticAndLevenbergMarquardt, SearchAlgorithm.Genetic},
                    {SearchAlgorithmType.Grid, SearchAlgorithm.Grid},
                    {SearchAlgorithmType.GridAndLevenbergMarquardt, SearchAlgorithm.Grid},
                    {SearchAlgorithmType.LevenbergMarquardt, SearchAlgorithm.LevenbergMarquardt},
                    {SearchAlgorithmType.Single, SearchAlgorithm.Single},
                };

            // The flag is set on every path of the switch, which the compiler requires for an out
            // parameter. The plain LevenbergMarquardt and Single members land in default, so they
            // yield false.
            switch (searchAlgorithmType)
            {
                case SearchAlgorithmType.BeeswarmAndLevenbergMarquardt:
                case SearchAlgorithmType.GeneticAndLevenbergMarquardt:
                case SearchAlgorithmType.GridAndLevenbergMarquardt:
                    finalizeWithLevenbergMarquardt = true;
                    break;
                default:
                    finalizeWithLevenbergMarquardt = false;
                    break;
            }

            // A schema value outside the eight keys throws KeyNotFoundException here. As a traced
            // round trip, LevenbergMarquardt sent with the flag true comes back with the flag
            // false, because no combined member exists for it.
            SearchAlgorithm domainType = searchAlgorithmDictionary[searchAlgorithmType];
            return domainType;
        }

        /// <summary>
        /// Inverse of the population method conversion. Uniform and Parabolic are the only accepted
        /// values, and anything else throws from the indexer.
        /// </summary>
        public static InitializePopulationMethod ConvertToDomainType(this InitializePopulationMethodType initializePopulationMethodType)
        {
            Dictionary<InitializePopulationMethodType, InitializePopulationMethod> methodDictionary =
                new Dictionary<InitializePopulationMethodType, InitializePopulationMethod>
                {
                    {InitializePopulationMethodType.Uniform, InitializePopulationMethod.Uniform},
                    {InitializePopulationMethodType.Parabolic, InitializePopulationMethod.Parabolic}
                };

            InitializePopulationMethod method = methodDictionary[initializePopulationMethodType];
            return method;
        }

        /// <summary>
        /// Reads the input schema's StabilityModelOption into the domain ModelOptions. The output
        /// schema's enum of the same simple name goes through ConvertOutputToDomainType instead.
        /// </summary>
        public static ModelOptions ConvertToDomainType(this StabilityModelOption stabilityModelOption)
        {
            Dictionary<StabilityModelOption, ModelOptions> modelOptionsDictionary =
                new Dictionary<StabilityModelOption, ModelOptions>
                {
                    {StabilityModelOption.Bishop, ModelOptions.Bishop},
                    {StabilityModelOption.UpliftVan, ModelOptions.UpliftVan},
                    {StabilityModelOption.Spencer, ModelOptions.Spencer},
                    {StabilityModelOption.Fellenius, ModelOptions.Fellenius}
                };

            ModelOptions domainType = modelOptionsDictionary[stabilityModelOption];
            return domainType;
        }

        /// <summary>
        /// The parameter holds the schema classification. The result is the Geo.Common.Geometry
        /// SoilType named by the alias, with the same eight members as the forward table.
        /// </summary>
        public static SoilType ConvertToDomainType(this SoilClassificationType soilType)
        {
            Dictionary<SoilClassificationType, SoilType> soilTypeDictionary =
                new Dictionary<SoilClassificationType, SoilType>
                {
                    {SoilClassificationType.Clay, SoilType.Clay},
                    {SoilClassificationType.ClayeySand, SoilType.ClayeySand},
                    {SoilClassificationType.Gravel, SoilType.Gravel},
                    {SoilClassificationType.Loam, SoilType.Loam},
                    {SoilClassificationType.Peat, SoilType.Peat},
                    {SoilClassificationType.Sand, SoilType.Sand},
                    {SoilClassificationType.SandyLoam, SoilType.SandyLoam},
                    {SoilClassificationType.TertClay, SoilType.TertClay}
                };

            SoilType domainType = soilTypeDictionary[soilType];
            return domainType;
        }

        /// <summary>
        /// Returns the domain enum, written fully qualified because the unqualified StressValueType
        /// is the XML input type. The five entries are the exact inverse of the forward table.
        /// </summary>
        public static Geo.Common.Geometry.StressValueType ConvertToDomainType(this StressValueType inputStressValueType)
        {
            Dictionary<StressValueType, Geo.Common.Geometry.StressValueType> stressValueTypeDictionary =
                new Dictionary<StressValueType, Geo.Common.Geometry.StressValueType>
                {
                    {StressValueType.Measured, Geo.Common.Geometry.StressValueType.Measured},
                    {StressValueType.OCR, Geo.Common.Geometry.StressValueType.OCR},
                    {StressValueType.POP, Geo.Common.Geometry.StressValueType.POP},
                    {StressValueType.Qt, Geo.Common.Geometry.StressValueType.Qt},
                    {StressValueType.Yield, Geo.Common.Geometry.StressValueType.Yield}
                };

            Geo.Common.Geometry.StressValueType domainType = stressValueTypeDictionary[inputStressValueType];
            return domainType;
        }

        /// <summary>
        /// Reverse of the yield stress line priority conversion over the same three members, so
        /// every value round-trips unchanged.
        /// </summary>
        public static Geo.Common.Geometry.YieldStressLinePriority ConvertToDomainType(this YieldStressLinePriority inputYieldStressLinePriority)
        {
            Dictionary<YieldStressLinePriority, Geo.Common.Geometry.YieldStressLinePriority> yieldStressLinePriorityDictionary =
                new Dictionary<YieldStressLinePriority, Geo.Common.Geometry.YieldStressLinePriority>
                {
                    {YieldStressLinePriority.Line, Geo.Common.Geometry.YieldStressLinePriority.Line},
                    {YieldStressLinePriority.Preconsolidation, Geo.Common.Geometry.YieldStressLinePriority.Preconsolidation},
                    {YieldStressLinePriority.Soil, Geo.Common.Geometry.YieldStressLinePriority.Soil}
                };

            Geo.Common.Geometry.YieldStressLinePriority domainType = yieldStressLinePriorityDictionary[inputYieldStressLinePriority];
            return domainType;
        }

        /// <summary>
        /// Reverse of the water pressure interpolation conversion. Automatic and Hydrostatic come
        /// back as the domain members of the same names.
        /// </summary>
        public static WaterpressureInterpolationModel ConvertToDomainType(this WaterPressureInterpolationModelType waterPressureInterpolationModelType)
        {
            Dictionary<WaterPressureInterpolationModelType, WaterpressureInterpolationModel> waterPressureInterpolationModelDictionary =
                new Dictionary<WaterPressureInterpolationModelType, WaterpressureInterpolationModel>
                {
                    {WaterPressureInterpolationModelType.Automatic, WaterpressureInterpolationModel.Automatic},
                    {WaterPressureInterpolationModelType.Hydrostatic, WaterpressureInterpolationModel.Hydrostatic}
                };

            WaterpressureInterpolationModel domainType = waterPressureInterpolationModelDictionary[waterPressureInterpolationModelType];
            return domainType;
        }

        /// <summary>
        /// Reverse of the orientation conversion. An OrientationType outside Inwards and Outwards
        /// throws KeyNotFoundException.
        /// </summary>
        public static GridOrientation ConvertToDomainType(this OrientationType inputOrientation)
        {
            Dictionary<OrientationType, GridOrientation> orientationTypeDictionary =
                new Dictionary<OrientationType, GridOrientation>
                {
                    {OrientationType.Inwards, GridOrientation.Inwards},
                    {OrientationType.Outwards, GridOrientation.Outwards}
                };

            GridOrientation domainType = orientationTypeDictionary[inputOrientation];
            return domainType;
        }

        /// <summary>
        /// Reverse of the slip plane position conversion. Only Low and High are accepted.
        /// </summary>
        public static SlipPlanePosition ConvertToDomainType(this SearchAreaConditionsTypeSlipPlanePosition inputSlipPlanePosition)
        {
            Dictionary<SearchAreaConditionsTypeSlipPlanePosition, SlipPlanePosition> slipPlanePositionDictionary =
                new Dictionary<SearchAreaConditionsTypeSlipPlanePosition, SlipPlanePosition>
                {
                    {SearchAreaConditionsTypeSlipPlanePosition.Low, SlipPlanePosition.Low},
                    {SearchAreaConditionsTypeSlipPlanePosition.High, SlipPlanePosition.High}
                };

            SlipPlanePosition domainType = slipPlanePositionDictionary[inputSlipPlanePosition];
            return domainType;
        }

        /// <summary>
        /// Accepts None as well, and mirrors the forward table entry for entry, so all seventeen
        /// characteristic point kinds round-trip.
        /// </summary>
        public static Geo.Common.Geometry.CharacteristicPointType ConvertToDomainType(this CharacteristicPointType inputCharacteristicPoint)
        {
            Dictionary<CharacteristicPointType, Geo.Common.Geometry.CharacteristicPointType> characteristicPointTypeDictionary =
                new Dictionary<CharacteristicPointType, Geo.Common.Geometry.CharacteristicPointType>
                {
                    {CharacteristicPointType.None, Geo.Common.Geometry.CharacteristicPointType.None},
                    {CharacteristicPointType.SurfaceLevelOutside, Geo.Common.Geometry.CharacteristicPointType.SurfaceLevelOutside},
                    {CharacteristicPointType.DikeToeAtRiver, Geo.Common.Geometry.CharacteristicPointType.DikeToeAtRiver},
                    {CharacteristicPointType.ShoulderTopOutside, Geo.Common.Geometry.CharacteristicPointType.ShoulderTopOutside},
                    {CharacteristicPointType.ShoulderBaseOutside, Geo.Common.Geometry.CharacteristicPointType.ShoulderBaseOutside},
                    {CharacteristicPointType.DikeTopAtRiver, Geo.Common.Geometry.CharacteristicPointType.DikeTopAtRiver},
                    {CharacteristicPointType.TrafficLoadOutside, Geo.Common.Geometry.CharacteristicPointType.TrafficLoadOutside},
                    {CharacteristicPointType.TrafficLoadInside, Geo.Common.Geometry.CharacteristicPointType.TrafficLoadInside},
                    {CharacteristicPointType.DikeTopAtPolder, Geo.Common.Geometry.CharacteristicPointType.DikeTopAtPolder},
                    {CharacteristicPointType.ShoulderBaseInside, Geo.Common.Geometry.CharacteristicPointType.ShoulderBaseInside},
                    {CharacteristicPointType.ShoulderTopInside, Geo.Common.Geometry.CharacteristicPointType.ShoulderTopInside},
                    {CharacteristicPointType.DikeToeAtPolder, Geo.Common.Geometry.CharacteristicPointType.DikeToeAtPolder},
                    {CharacteristicPointType.DitchDikeSide, Geo.Common.Geometry.CharacteristicPointType.DitchDikeSide},
                    {CharacteristicPointType.BottomDitchDikeSide, Geo.Common.Geometry.CharacteristicPointType.BottomDitchDikeSide},
                    {CharacteristicPointType.BottomDitchPolderSide, Geo.Common.Geometry.CharacteristicPointType.BottomDitchPolderSide},
                    {CharacteristicPointType.DitchPolderSide, Geo.Common.Geometry.CharacteristicPointType.DitchPolderSide},
                    {CharacteristicPointType.SurfaceLevelInside, Geo.Common.Geometry.CharacteristicPointType.SurfaceLevelInside},
                };

            Geo.Common.Geometry.CharacteristicPointType domainType = characteristicPointTypeDictionary[inputCharacteristicPoint];
            return domainType;
        }

        /// <summary>
        /// Reverse of the dike soil scenario conversion. The four entries are the exact inverse of
        /// the forward table.
        /// </summary>
        public static DikeSoilScenario ConvertToDomainType(this DikeSoilScenarioType inputDikeSoilScenario)
        {
            Dictionary<DikeSoilScenarioType, DikeSoilScenario> dikeSoilScenarioDictionary =
                new Dictionary<DikeSoilScenarioType, DikeSoilScenario>
                {
                    {DikeSoilScenarioType.ClayDikeOnClay, DikeSoilScenario.ClayDikeOnClay},
                    {DikeSoilScenarioType.ClayDikeOnSand, DikeSoilScenario.ClayDikeOnSand},
                    {DikeSoilScenarioType.SandDikeOnClay, DikeSoilScenario.SandDikeOnClay},
                    {DikeSoilScenarioType.SandDikeOnSand, DikeSoilScenario.SandDikeOnSand},
                };

            DikeSoilScenario domainType = dikeSoilScenarioDictionary[inputDikeSoilScenario];
            return domainType;
        }

        /// <summary>
        /// Reverse of the water definition conversion. The three entries mirror the forward table,
        /// so WaterNet comes back as WaterNet.
        /// </summary>
        public static WaterDefinitionOptions ConvertToDomainType(this WaterDefinitionType waterDefinitionType)
        {
            Dictionary<WaterDefinitionType, WaterDefinitionOptions> waterDefinitionTypeDictionary = new Dictionary<WaterDefinitionType, WaterDefinitionOptions>
                                                                            {
                                                                                {
                                                                                    WaterDefinitionType.WaterNone,
                                                                                    WaterDefinitionOptions.WaterNone
                                                                                },
                                                                                {
                                                                                    WaterDefinitionType.WaterNet,
                                                                                    WaterDefinitionOptions.WaterNet
                                                                                },
                                                                                {
                                                                                    WaterDefinitionType.WaterMesh,
                                                                                    WaterDefinitionOptions.WaterMesh
                                                                                }
                                                                            };

            WaterDefinitionOptions domainType = waterDefinitionTypeDictionary[waterDefinitionType];
            return domainType;
        }

        #endregion

        #region XML Output Type to Domain Type

        /// <summary>
        /// This region holds conversions in both directions between the domain and the XML output
        /// schema. Output enums are written with the Io.XmlOutput prefix because the unqualified
        /// names resolve to the input schema.
        /// </summary>
        public static Io.XmlOutput.ShearStrengthModelType ConvertToOutputType(this ShearStrengthModel shearStrengthModel)
        {
            Dictionary<ShearStrengthModel, Io.XmlOutput.ShearStrengthModelType> shearStrengthModelDictionary =
                new Dictionary<ShearStrengthModel, Io.XmlOutput.ShearStrengthModelType>
                {
                    {ShearStrengthModel.MohrCoulomb, Io.XmlOutput.ShearStrengthModelType.MohrCoulomb},
                    {ShearStrengthModel.SuTable, Io.XmlOutput.ShearStrengthModelType.SuTable},
                    {ShearStrengthModel.Shansep, Io.XmlOutput.ShearStrengthModelType.Shansep}
                };

            Io.XmlOutput.ShearStrengthModelType outputType = shearStrengthModelDictionary[shearStrengthModel];
            return outputType;
        }

        /// <summary>
        /// Uses the name ConvertOutputToDomainType, separate from the ConvertToDomainType that
        /// takes the input enum of the same simple name. The output and input
        /// ShearStrengthModelType are distinct types, so a value from one schema cannot reach the
        /// other's table.
        /// </summary>
        public static ShearStrengthModel ConvertOutputToDomainType(this Io.XmlOutput.ShearStrengthModelType shearStrengthModel)
        {
            Dictionary<Io.XmlOutput.ShearStrengthModelType, ShearStrengthModel> shearStrengthModelDictionary =
                new Dictionary<Io.XmlOutput.ShearStrengthModelType, ShearStrengthModel>
                {
                    {Io.XmlOutput.ShearStrengthModelType.MohrCoulomb, ShearStrengthModel.MohrCoulomb},
                    {Io.XmlOutput.ShearStrengthModelType.SuTable, ShearStrengthModel.SuTable},
                    {Io.XmlOutput.ShearStrengthModelType.Shansep, ShearStrengthModel.Shansep}
                };

            ShearStrengthModel domainModel = shearStrengthModelDictionary[shearStrengthModel];
            return domainModel;
        }

        /// <summary>
        /// Maps the four domain stability models to the output schema's StabilityModelOption. The
        /// entries match the input-schema version one for one.
        /// </summary>
        public static Io.XmlOutput.StabilityModelOption ConvertToOutputType(this ModelOptions modelOption)
        {
            Dictionary<ModelOptions, Io.XmlOutput.StabilityModelOption> modelOptionsDictionary =
                new Dictionary<ModelOptions, Io.XmlOutput.StabilityModelOption>
                {
                    {ModelOptions.Bishop, Io.XmlOutput.StabilityModelOption.Bishop},
                    {ModelOptions.UpliftVan, Io.XmlOutput.StabilityModelOption.UpliftVan},
                    {ModelOptions.Spencer, Io.XmlOutput.StabilityModelOption.Spencer},
                    {ModelOptions.Fellenius, Io.XmlOutput.StabilityModelOption.Fellenius}
                };

            Io.XmlOutput.StabilityModelOption outputType = modelOptionsDictionary[modelOption];
            return outputType;
        }

        /// <summary>
        /// Inverse of the output stability model conversion. Each of the four members round-trips
        /// unchanged.
        /// </summary>
        public static ModelOptions ConvertOutputToDomainType(this Io.XmlOutput.StabilityModelOption stabilityModelOption)
        {
            Dictionary<Io.XmlOutput.StabilityModelOption, ModelOptions> modelOptionsDictionary =
                new Dictionary<Io.XmlOutput.StabilityModelOption, ModelOptions>
                {
                    {Io.XmlOutput.StabilityModelOption.Bishop, ModelOptions.Bishop},
                    {Io.XmlOutput.StabilityModelOption.UpliftVan, ModelOptions.UpliftVan},
                    {Io.XmlOutput.StabilityModelOption.Spencer, ModelOptions.Spencer},
                    {Io.XmlOutput.StabilityModelOption.Fellenius, ModelOptions.Fellenius}
                };

            ModelOptions domainType = modelOptionsDictionary[stabilityModelOption];
            return domainType;
        }

        /// <summary>
        /// Maps each of the nine calculation outcomes, from NoRun to UserAbort, to the output
        /// schema's Result member of the same name.
        /// </summary>
        public static Result ConvertToOutputType(this CalculationResult calculationResult)
        {
            Dictionary<CalculationResult, Result> calculationResultDictionary =
                new Dictionary<CalculationResult, Result>
                {
                    {CalculationResult.NoRun, Result.NoRun},
                    {CalculationResult.InvalidInputData, Result.InvalidInputData},
                    {CalculationResult.InvalidInputStructure, Result.InvalidInputStructure},
                    {CalculationResult.NoInput, Result.NoInput},
                    {CalculationResult.NoLicense, Result.NoLicense},
                    {CalculationResult.RunFailed, Result.RunFailed},
                    {CalculationResult.Succeeded, Result.Succeeded},
                    {CalculationResult.UnexpectedError, Result.UnexpectedError},
                    {CalculationResult.UserAbort, Result.UserAbort}
                };

            Result outputType = calculationResultDictionary[calculationResult];
            return outputType;
        }

        /// <summary>
        /// Named ConvertToDomainType rather than ConvertOutputToDomainType, it is still the exact
        /// inverse of the outcome table above, so every one of the nine outcomes survives a round
        /// trip.
        /// </summary>
        public static CalculationResult ConvertToDomainType(this Result result)
        {
            Dictionary<Result, CalculationResult> calculationResultDictionary =
                new Dictionary<Result, CalculationResult>
                {
                    {Result.NoRun, CalculationResult.NoRun},
                    {Result.InvalidInputData, CalculationResult.InvalidInputData},
                    {Result.InvalidInputStructure, CalculationResult.InvalidInputStructure},
                    {Result.NoInput, CalculationResult.NoInput},
                    {Result.NoLicense, CalculationResult.NoLicense},
                    {Result.RunFailed, CalculationResult.RunFailed},
                    {Result.Succeeded, CalculationResult.Succeeded},
                    {Result.UnexpectedError, CalculationResult.UnexpectedError},
                    {Result.UserAbort, CalculationResult.UserAbort}
                };

            CalculationResult domainType = calculationResultDictionary[result];
            return domainType;
        }

        /// <summary>
        /// Collapses five domain log levels onto the output schema's three message types. Debug,
        /// Info and Trace all become Info, while Error and Warning keep their names.
        /// </summary>
        public static MessageType ConvertToOutputType(this LogMessageType logMessageType)
        {
            Dictionary<LogMessageType, MessageType> logMessageTypeDictionary =
                new Dictionary<LogMessageType, MessageType>
                {
                    {LogMessageType.Error, MessageType.Error},
                    {LogMessageType.Debug, MessageType.Info},
                    {LogMessageType.Info, MessageType.Info},
                    {LogMessageType.Trace, MessageType.Info},
                    {LogMessageType.Warning, MessageType.Warning},
                };

            // Any value outside the five listed members raises ArgumentException with the value in
            // its message, instead of a KeyNotFoundException from the lookup. Each member that
            // passes the switch has a table entry, so the lookup below cannot then fail.
            switch (logMessageType)
            {
                case LogMessageType.Error:
                case LogMessageType.Debug:
                case LogMessageType.Info:
                case LogMessageType.Trace:
                case LogMessageType.Warning:
                    break;
                default:
                    throw new ArgumentException("'" + logMessageType + "' is not a supported log message type.");
            }

            MessageType messageType = logMessageTypeDictionary[logMessageType];
            return messageType;
        }

        /// <summary>
        /// Reverses the message type conversion, but Info always comes back as Info, so a Debug or
        /// Trace message written out cannot be recovered. Example: Trace becomes Info on output and
        /// stays Info on the way back.
        /// </summary>
        public static LogMessageType ConvertOutputToDomainType(this MessageType messageType)
        {
            Dictionary<MessageType, LogMessageType> messageTypeDictionary =
                new Dictionary<MessageType, LogMessageType>
                {
                    {MessageType.Error, LogMessageType.Error},
                    {MessageType.Info, LogMessageType.Info},
                    {MessageType.Warning, LogMessageType.Warning}
                };

            // An output MessageType outside Error, Info and Warning throws KeyNotFoundException.
            // This method has no switch guard, so no ArgumentException is raised.
            LogMessageType domainType = messageTypeDictionary[messageType];
            return domainType;
        }

        #endregion

        #region XML Waternetcreator Output Type to Domain Type

        /// <summary>
        /// Performs the same collapse as ConvertToOutputType(LogMessageType), but targets the
        /// Waternet-creator output schema's MessageType, reached through the WaternetCreatorOutput
        /// namespace alias.
        /// </summary>
        public static WaternetCreatorOutput.MessageType ConvertToWaternetCreatorOutputType(this LogMessageType domainMessageType)
        {
            Dictionary<LogMessageType, WaternetCreatorOutput.MessageType> logMessageTypeDictionary =
                new Dictionary<LogMessageType, WaternetCreatorOutput.MessageType>
                {
                    {LogMessageType.Error, WaternetCreatorOutput.MessageType.Error},
                    {LogMessageType.Debug, WaternetCreatorOutput.MessageType.Info},
                    {LogMessageType.Info, WaternetCreatorOutput.MessageType.Info},
                    {LogMessageType.Trace, WaternetCreatorOutput.MessageType.Info},
                    {LogMessageType.Warning, WaternetCreatorOutput.MessageType.Warning},
                };

            // This guard is identical to the one in the XML output version. Anything other than
            // the five known levels throws ArgumentException before the lookup, and all five have
            // table entries.
            switch (domainMessageType)
            {
                case LogMessageType.Error:
                case LogMessageType.Debug:
                case LogMessageType.Info:
                case LogMessageType.Trace:
                case LogMessageType.Warning:
                    break;
                default:
                    throw new ArgumentException("'" + domainMessageType + "' is not a supported log message type.");
            }

            WaternetCreatorOutput.MessageType messageType = logMessageTypeDictionary[domainMessageType];
            return messageType;
        }

        /// <summary>
        /// Reverse conversion for the Waternet-creator schema. As in the XML output version, Debug
        /// and Trace come back as Info, and any value outside the three keys throws
        /// KeyNotFoundException.
        /// </summary>
        public static LogMessageType ConvertWaternetCreatorOutputToDomainType(this WaternetCreatorOutput.MessageType messageType)
        {
            Dictionary<WaternetCreatorOutput.MessageType, LogMessageType> messageTypeDictionary =
                new Dictionary<WaternetCreatorOutput.MessageType, LogMessageType>
                {
                    {WaternetCreatorOutput.MessageType.Error, LogMessageType.Error},
                    {WaternetCreatorOutput.MessageType.Info, LogMessageType.Info},
                    {WaternetCreatorOutput.MessageType.Warning, LogMessageType.Warning}
                };

            LogMessageType domainType = messageTypeDictionary[messageType];
            return domainType;
        }

        #endregion
    }
}
