/*
 * Converts a deserialized XML input model into the kernel's domain model. Soils, search-algorithm
 * options, slip-plane definitions, stability settings, construction stages and preprocessing data
 * are copied in that fixed order into a new KernelModel. One Dictionary<int, object> holds every
 * keyed object created along the way, so later steps resolve integer references from the XML to
 * the instances created earlier: a curve's points, a loop's curves, a layer's soil, a waternet
 * line's head line, a consolidation value's partners. Lookups use the dictionary indexer, so a key
 * must be registered before it is read; that is why soils come before construction stages and,
 * inside a stage, points come before curves, loops, surfaces and layers. Most optional scalar
 * inputs follow the XML serializer's Specified-flag pattern and are copied only when their flag is
 * set, leaving domain defaults otherwise.
 */
using Quarovan.Geo.Common.Geometry;
using Quarovan.MacroStability.Data;
using Quarovan.MacroStability.Io.XmlInput;
using Quarovan.MacroStability.Kernel;
using Quarovan.MacroStability.Preprocessing;
using Quarovan.SearchAlgorithms;
using Quarovan.SoilStress.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Quarovan.WaternetCreator.Creator;

namespace Quarovan.MacroStability.Interface
{
    /// <summary>
    /// Domain - XML input conversion objects.
    /// Function<see cref="FillDomainFromXmlInput"/> to convert Xml input objects to domain objects.
    /// </summary>
    public static class FillDomainFromXmlInput
    {
        /// <summary>
        /// Fills the domain classes from a xml input file <see cref="FullInputModelType"/>.
        /// </summary>
        /// <param name="fullInputModel">appinput xml structure read from data file.</param>
        /// <returns>domain classes that represents a <see cref="KernelModel"/>.</returns>
        public static KernelModel CreateKernelModel(FullInputModelType fullInputModel)
        {
            // A fresh dictionary per call means keys from one input never resolve to objects built
            // for another; callers that need the key-to-object map afterwards use the overload
            // that takes it as a parameter.
            var keyDictionary = new Dictionary<int, object>();
            return CreateKernelModel(fullInputModel, keyDictionary);
        }

        /// <summary>
        /// Fills the domain classes from a xml input file <see cref="FullInputModelType"/>.
        /// </summary>
        /// <param name="fullInputModel">appinput xml structure read from data file.</param>
        /// <param name="keyDictionary">dictionary of keys</param>
        /// <returns>domain classes that represents a <see cref="KernelModel"/>.</returns>
        public static KernelModel CreateKernelModel(FullInputModelType fullInputModel,
            Dictionary<int, object> keyDictionary)
        {
            // The StabilityModel is created up front, so the returned model never has a null
            // StabilityModel, even when the input has no stability section.
            var result = new KernelModel
            {
                StabilityModel = new StabilityModel()
            };
            // Without a stability section nothing else is transferred, including version info and
            // preprocessing input, and the caller gets an otherwise default KernelModel.
            if (fullInputModel.StabilityModel != null)
            {
                // The domain model option is set here, but TransferSlipPlanes switches on the
                // input's own ModelOption value rather than on this converted one.
                result.StabilityModel.ModelOption = ConversionHelper.ConvertToDomainType(fullInputModel.StabilityModel.ModelOption);

                TransferVersionInfo(fullInputModel.VersionInfo, result.ModelVersionInfo);
                // Soils must go first: they fill keyDictionary with Soil objects that soil layers
                // and fixed soil stresses in the construction stages look up by key, and a missing
                // key makes the indexer throw KeyNotFoundException.
                TransferSoils(fullInputModel.StabilityModel.Soils, result.StabilityModel.Soils, keyDictionary);
                // TransferSearchAlgorithm receives the whole input model because it reads its
                // option sections from fullInputModel.StabilityModel itself.
                TransferSearchAlgorithm(fullInputModel, result.StabilityModel);
                // TransferSlipPlanes throws ArgumentException for a model option it does not
                // handle, which aborts the whole conversion before any construction stage is
                // built.
                TransferSlipPlanes(fullInputModel.StabilityModel, result.StabilityModel);
                TransferStabilityModelProperties(fullInputModel.StabilityModel, result.StabilityModel);
                // Construction stages share the caller's keyDictionary, so an object keyed in one
                // stage, such as a soil layer, head line, uniform load or earthquake, is reused by
                // reference in every later stage that names the same key.
                TransferConstructionStages(fullInputModel.StabilityModel.ConstructionStages,
                           result.StabilityModel.ConstructionStages, keyDictionary);
                // Preprocessing runs after the slip planes are set, since it reads
                // StabilityModel.GetTangentLine() and writes tangent-line settings into whatever
                // object that returns.
                TransferPreprocessingModel(fullInputModel.PreprocessingInput, result);
            }
            return result;
        }
        /// <summary>
        /// Copies preprocessing input into kernelModel.PreprocessingModel: first the search-area
        /// conditions, which may also adjust the tangent line already on the stability model, then
        /// the pre-construction stages with their surface lines and waternet-creation input.
        /// </summary>
        private static void TransferPreprocessingModel(PreprocessingInputType preprocessingInput, KernelModel kernelModel)
        {
            // A null preprocessing section leaves kernelModel.PreprocessingModel untouched.
            if (preprocessingInput == null)
            {
                return;
            }

            var inputSearchAreaConditions = preprocessingInput.SearchAreaConditions;
            var searchAreaConditions = kernelModel.PreprocessingModel.SearchAreaConditions;
            // The tangent line may be null; TransferSearchAreaConditions then skips the
            // tangent-line settings but still applies the other search-area options.
            var slipCircleTangentLine = kernelModel.StabilityModel.GetTangentLine();

            TransferSearchAreaConditions(inputSearchAreaConditions, searchAreaConditions, slipCircleTangentLine);
            TransferPreConstructionStages(preprocessingInput.PreConstructionStages, kernelModel.PreprocessingModel.PreProcessingConstructionStages);
        }

        /// <summary>
        /// Rebuilds the preprocessing stage list from scratch, one stage per input entry in input
        /// order; the input array must not be null because the loop runs over it directly. Each
        /// stage gets a surface line built from the input's characteristic points and one location
        /// added in this call, which carries waternet-creation input only when the input stage asks
        /// for it.
        /// </summary>
        private static void TransferPreConstructionStages(PreConstructionStageType[] inputPreConstructionStages, IList<PreprocessingConstructionStage> preprocessingConstructionStages)
        {
            preprocessingConstructionStages.Clear();

            foreach (var preConstructionStageTyp in inputPreConstructionStages)
            {
                // GeometryMustContainPoint is set to true on the new characteristic-point set
                // before any point is added, so that setting is already in force when
                // TransferSurfaceLine registers each point.
                preprocessingConstructionStages.Add(
                    new PreprocessingConstructionStage
                    {
                        SurfaceLine = new SurfaceLine2
                        {
                            CharacteristicPoints = new CharacteristicPointSet
                            {
                                GeometryMustContainPoint = true
                            }
                        }
                    });

                // The stage just added is read back from the end of the list; it is the same
                // instance built above, so the surface line and locations filled below belong to
                // the stored stage.
                var preProcessingConstructionStage = preprocessingConstructionStages[preprocessingConstructionStages.Count - 1];
                var inputPreConstructionStage = preConstructionStageTyp.Surfaceline;
                
                var domainPreProcessingConstructionStage = preProcessingConstructionStage.SurfaceLine;
                TransferSurfaceLine(inputPreConstructionStage, domainPreProcessingConstructionStage);

                // Every location starts with CreateWaternet false; it stays false and carries no
                // waternet values when the input stage does not request waternet creation.
                var domainLocation = new MacroStabilityWaternetModelInput
                {
                    CreateWaternet = false
                };

                if (preConstructionStageTyp.CreateWaternet)
                {
                    var inputWaternetInput = preConstructionStageTyp.WaternetInput;

                    // On this branch the Locations list is emptied before the filled location is
                    // added below, so it ends with that single location.
                    preProcessingConstructionStage.Locations.Clear();
                    TransferWaternetInput(inputWaternetInput, domainLocation);
                    domainLocation.CreateWaternet = true;
                }

                // Both branches add the location, so each pre-construction stage receives exactly
                // one location from this call.
                preProcessingConstructionStage.Locations.Add(domainLocation);
            }
        }

        /// <summary>
        /// Copies waternet-creation settings field by field from the XML type to the domain
        /// location; the input must not be null. Apart from the dike soil scenario, which goes
        /// through ConversionHelper, values are copied unchanged, and only UnitWeightWater is
        /// conditional.
        /// </summary>
        private static void TransferWaternetInput(WaternetInputType waternetInput, MacroStabilityWaternetModelInput location)
        {
            location.DikeSoilScenario = ConversionHelper.ConvertToDomainType(waternetInput.DikeSoilScenario);
            location.WaterLevelRiver = waternetInput.WaterLevelRiver;
            location.WaterLevelRiverAverage = waternetInput.WaterLevelRiverAverage;
            location.WaterLevelRiverLow = waternetInput.WaterLevelRiverLow;
            location.WaterLevelPolder = waternetInput.WaterLevelPolder;
            location.DrainageConstructionPresent = waternetInput.DrainageConstructionPresent;
            location.XCoordMiddleDrainageConstruction = waternetInput.XCoordMiddleDrainageConstruction;
            location.ZCoordMiddleDrainageConstruction = waternetInput.ZCoordMiddleDrainageConstruction;
            location.MinimumLevelPhreaticLineAtDikeTopRiver = waternetInput.MinimumLevelPhreaticLineAtDikeTopRiver;
            location.MinimumLevelPhreaticLineAtDikeTopPolder = waternetInput.MinimumLevelPhreaticLineAtDikeTopPolder;
            location.UseDefaultOffsets = waternetInput.UseDefaultOffsets;
            location.PlLineOffsetBelowPointBRingtoetsWti2017 = waternetInput.PlLineOffsetBelowPointBRingtoetsWti2017;
            location.PlLineOffsetBelowDikeTopAtPolder = waternetInput.PlLineOffsetBelowDikeTopAtPolder;
            location.PlLineOffsetBelowShoulderBaseInside = waternetInput.PlLineOffsetBelowShoulderBaseInside;
            location.PlLineOffsetBelowDikeToeAtPolder = waternetInput.PlLineOffsetBelowDikeToeAtPolder;
            // Input names use the PLLine spelling while domain names use PlLine; the four head
            // values map one to one.
            location.HeadInPlLine2Inwards = waternetInput.HeadInPLLine2Inwards;
            location.HeadInPlLine2Outwards = waternetInput.HeadInPLLine2Outwards;
            location.HeadInPlLine3 = waternetInput.HeadInPLLine3;
            location.HeadInPlLine4 = waternetInput.HeadInPLLine4;
            location.AdjustPl3And4ForUplift = waternetInput.AdjustPl3And4ForUplift;
            location.PenetrationLength = waternetInput.PenetrationLength;
            location.LeakageLengthOutwardsPl3 = waternetInput.LeakageLengthOutwardsPl3;
            location.LeakageLengthInwardsPl3 = waternetInput.LeakageLengthInwardsPl3;
            location.LeakageLengthOutwardsPl4 = waternetInput.LeakageLengthOutwardsPl4;
            location.LeakageLengthInwardsPl4 = waternetInput.LeakageLengthInwardsPl4;
            // When the unit weight of water is not specified, the location keeps the value it
            // already had rather than taking the unspecified input value.
            if (waternetInput.UnitWeightWaterSpecified)
            {
                location.UnitWeightWater = waternetInput.UnitWeightWater;
            }
        }

        /// <summary>
        /// Builds the surface line's geometry from the input's characteristic points: each point
        /// becomes one GeometryPoint that is both appended to the geometry and registered as a
        /// characteristic point of exactly one converted type. Points are added in input order, so
        /// the geometry follows the XML order, and calculation points are synchronised once after
        /// all points are in place.
        /// </summary>
        private static void TransferSurfaceLine(SurfaceLineType inputSurfaceLine, SurfaceLine2 domainSurfaceLine)
        {
            foreach (var characteristicPoint in inputSurfaceLine.CharacteristicPoints)
            {
                // The same GeometryPoint instance goes into the geometry and into the
                // characteristic-point registration, so both refer to one object rather than two
                // copies with equal coordinates.
                var point = new GeometryPoint
                {
                    X = characteristicPoint.GeometryPoint.X,
                    Z = characteristicPoint.GeometryPoint.Z
                };

                domainSurfaceLine.Geometry.Points.Add(point);
                domainSurfaceLine.AddCharacteristicPoint(point, new[]
                {
                    ConversionHelper.ConvertToDomainType(characteristicPoint.CharacteristicPointType)
                });
            }

            domainSurfaceLine.Geometry.SyncCalcPoints();
        }

        /// <summary>
        /// Applies search-area options only where the XML marks them as specified, leaving each
        /// unspecified option at its current domain value; a null input section changes nothing.
        /// Tangent-line top, bottom and count go to the tangent line passed in, and are dropped
        /// when it is null even if the input specifies them.
        /// </summary>
        private static void TransferSearchAreaConditions(SearchAreaConditionsType inputSearchAreaConditions,
                                                         SearchAreaConditions searchAreaConditions,
                                                         SlipCircleTangentLine slipCircleTangentLine)
        {
            if (inputSearchAreaConditions != null)
            {
                if (inputSearchAreaConditions.AutoSearchAreaSpecified)
                {
                    searchAreaConditions.AutoSearchArea = inputSearchAreaConditions.AutoSearchArea;
                }
                if (inputSearchAreaConditions.AutoTangentLinesSpecified)
                {
                    searchAreaConditions.AutoTangentLines = inputSearchAreaConditions.AutoTangentLines;
                }
                if (inputSearchAreaConditions.OnlyAbovePleistoceenSpecified)
                {
                    searchAreaConditions.OnlyAbovePleistoceen = inputSearchAreaConditions.OnlyAbovePleistoceen;
                }
                if (inputSearchAreaConditions.MaxSpacingBetweenBoundariesSpecified)
                {
                    searchAreaConditions.MaxSpacingBetweenBoundaries = inputSearchAreaConditions.MaxSpacingBetweenBoundaries;
                }
                if (inputSearchAreaConditions.SlipPlanePositionSpecified)
                {
                    // SlipPlanePosition is the only search-area option that needs a type
                    // conversion; the others are copied as they are.
                    searchAreaConditions.SlipPlanePosition =
                        ConversionHelper.ConvertToDomainType(inputSearchAreaConditions.SlipPlanePosition);
                }
                if (inputSearchAreaConditions.AutomaticForbiddenZonesSpecified)
                {
                    searchAreaConditions.AutomaticForbiddenZones = inputSearchAreaConditions.AutomaticForbiddenZones;
                }
                if (inputSearchAreaConditions.AutoGeneticAlgorithmOptionsSpecified)
                {
                    searchAreaConditions.AutoGeneticAlgorithmOptions =
                        inputSearchAreaConditions.AutoGeneticAlgorithmOptions;
                }
                if (inputSearchAreaConditions.AutoLevenbergMarquardtOptionsSpecified)
                {
                    searchAreaConditions.AutoLevenbergMarquardtOptions =
                        inputSearchAreaConditions.AutoLevenbergMarquardtOptions;
                }
                if (slipCircleTangentLine != null)
                {
                    if (inputSearchAreaConditions.TangentLineZTopSpecified)
                    {
                        slipCircleTangentLine.TangentLineZTop = inputSearchAreaConditions.TangentLineZTop;
                    }
                    if (inputSearchAreaConditions.TangentLineZBottomSpecified)
                    {
                        slipCircleTangentLine.TangentLineZBottom = inputSearchAreaConditions.TangentLineZBottom;
                    }
                    if (inputSearchAreaConditions.TangentLineNumberSpecified)
                    {
                        slipCircleTangentLine.TangentLineNumber = inputSearchAreaConditions.TangentLineNumber;
                    }
                }
            }
        }

        /// <summary>
        /// Records both the assembly running this conversion and the name and versions read from
        /// the file. The running name and version come from Assembly.GetExecutingAssembly, which is
        /// the assembly containing this class. The input version info must not be null, as its
        /// properties are read without a check.
        /// </summary>
        private static void TransferVersionInfo(VersionInfoType inputVersionInfo, VersionInfo domainVersionInfo)
        {
            domainVersionInfo.FileVersionAsRead = inputVersionInfo.FileVersion;
            domainVersionInfo.AssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            domainVersionInfo.AssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            domainVersionInfo.AssemblyNameAsRead = inputVersionInfo.AssemblyName;
            domainVersionInfo.AssemblyVersionAsRead = inputVersionInfo.AssemblyVersion;
        }

        /// <summary>
        /// Copies grid and slice settings; Orientation is converted unconditionally, while every
        /// other setting is copied only when its Specified flag is set.
        /// </summary>
        private static void TransferStabilityModelProperties(StabilityInputType inputStabilityModel,
                                                            StabilityModel stabilityModel)
        {
            stabilityModel.GridOrientation = ConversionHelper.ConvertToDomainType(inputStabilityModel.Orientation);
            if (inputStabilityModel.MoveGridSpecified)
            {
                stabilityModel.MoveGrid = inputStabilityModel.MoveGrid;
            }
            if (inputStabilityModel.MaximumSliceWidthSpecified)
            {
                stabilityModel.MaximumSliceWidth = inputStabilityModel.MaximumSliceWidth;
            }
            if (inputStabilityModel.MaxAllowedAngleBetweenSlicesSpecified)
            {
                stabilityModel.MaxAllowedAngleBetweenSlices = inputStabilityModel.MaxAllowedAngleBetweenSlices;
            }
            if (inputStabilityModel.RequiredForcePointsInSlicesSpecified)
            {
                stabilityModel.RequiredForcePointsInSlices = inputStabilityModel.RequiredForcePointsInSlices;
            }
            if (inputStabilityModel.TraversalGridPointsSpecified)
            {
                stabilityModel.TraversalGridPoints = inputStabilityModel.TraversalGridPoints;
            }
            if (inputStabilityModel.TraversalRefinementsSpecified)
            {
                stabilityModel.TraversalRefinements = inputStabilityModel.TraversalRefinements;
            }
            if (inputStabilityModel.MaxGridMovesSpecified)
            {
                stabilityModel.MaxGridMoves = inputStabilityModel.MaxGridMoves;
            }
            // The MoveGrid input drives two domain settings, MoveGrid above and MoveTangentLines
            // here, so when the flag is set both receive the same value.
            if (inputStabilityModel.MoveGridSpecified)
            {
                stabilityModel.MoveTangentLines = inputStabilityModel.MoveGrid;
            }
            if (inputStabilityModel.NumberOfRefinementsGridSpecified)
            {
                stabilityModel.NumberOfRefinementsGrid = inputStabilityModel.NumberOfRefinementsGrid;
            }
            if (inputStabilityModel.NumberOfRefinementsTangentLinesSpecified)
            {
                stabilityModel.NumberOfRefinementsTangentLines = inputStabilityModel.NumberOfRefinementsTangentLines;
            }
        }

        /// <summary>
        /// Replaces the domain stage list with one new ConstructionStage per input stage, in input
        /// order; the input array must not be null. Each stage is filled completely before it is
        /// added to the list.
        /// </summary>
        private static void TransferConstructionStages(
            ConstructionStageInputType[] inputConstructionStages, IList<ConstructionStage> constructionStages, Dictionary<int, object> keyDictionary)
        {
            constructionStages.Clear();
            foreach (var inputConstructionStage in inputConstructionStages)
            {
                var domainConstructionStage = new ConstructionStage();
                TransferConstructionStage(inputConstructionStage, domainConstructionStage, keyDictionary);
                constructionStages.Add(domainConstructionStage);
            }
        }

        /// <summary>
        /// Fills one construction stage. Order matters where keys are involved: the soil profile
        /// registers points, curves, loops, surfaces and soil layers, the yield-stress field
        /// registers its stress points, the waternet registers its phreatic line and head lines,
        /// and the consolidation matrix comes last because its entries may refer to any of these
        /// keyed objects.
        /// </summary>
        private static void TransferConstructionStage(ConstructionStageInputType inputConstructionStage, ConstructionStage constructionStage,
                                                      Dictionary<int, object> keyDictionary)
        {
            TransferSoilProfile(inputConstructionStage, constructionStage, keyDictionary);
            TransferEarthquake(inputConstructionStage, constructionStage, keyDictionary);
            TransferLineLoads(inputConstructionStage, constructionStage);
            TransferUniformLoads(inputConstructionStage, constructionStage, keyDictionary);
            TransferTreesOnSlope(inputConstructionStage, constructionStage);
            TransferForbiddenLines(inputConstructionStage, constructionStage);
            TransferGeotextiles(inputConstructionStage, constructionStage);
            TransferNails(inputConstructionStage, constructionStage);
            TransferYieldStressField(inputConstructionStage, constructionStage, keyDictionary);
            TransferPreconsolidationStresses(inputConstructionStage, constructionStage);
            // TransferWaternet hands back null when the stage has no waternet, and that null is
            // assigned, so such a stage ends with a null CurrentWaternet.
            Waternet waternet;
            TransferWaternet(inputConstructionStage.Waternet, out waternet, keyDictionary);
            constructionStage.GeotechnicsData.CurrentWaternet = waternet;
            TransferMultiplicationFactorsCPhiForUplift(inputConstructionStage, constructionStage);
            TransferFixedSoilStresses(inputConstructionStage, constructionStage, keyDictionary);
            TransferConsolidationMatrix(inputConstructionStage, constructionStage, keyDictionary);
        }

        /// <summary>
        /// Appends one FixedSoilStress per input entry, each tagged as a POP value for the soil
        /// looked up by key. The soil must already be registered by TransferSoils, otherwise the
        /// indexer throws KeyNotFoundException, and the cast throws InvalidCastException if the key
        /// belongs to another kind of object. A null list adds nothing, and existing stresses are
        /// not cleared.
        /// </summary>
        private static void TransferFixedSoilStresses(ConstructionStageInputType inputConstructionStage,
            ConstructionStage constructionStage, Dictionary<int, object> keyDictionary)
        {
            if (inputConstructionStage.FixedSoilStresses == null)
            {
                return;
            }
            foreach (var fixedSoilStress in inputConstructionStage.FixedSoilStresses)
            {
                constructionStage.SoilStresses.Add(
                    new FixedSoilStress((Soil) keyDictionary[fixedSoilStress.Soil],
                        StressValueType.POP, fixedSoilStress.POP));
            }
        }

        /// <summary>
        /// Rebuilds the preconsolidation stresses from the input points, one per entry with its X,
        /// Z and stress value. The input array must be present, since the loop runs over it
        /// directly.
        /// </summary>
        private static void TransferPreconsolidationStresses(ConstructionStageInputType inputConstructionStage, ConstructionStage constructionStage)
        {
            constructionStage.PreconsolidationStresses.Clear();
            foreach (var preconsolidationStress in inputConstructionStage.PreconsolidationStresses)
            {
                constructionStage.PreconsolidationStresses.Add(
                    new PreConsolidationStress()
                    {
                        X = preconsolidationStress.Point.X,
                        Z = preconsolidationStress.Point.Z,
                        StressValue = preconsolidationStress.StressValue
                    });
            }
        }

        /// <summary>
        /// Adds one consolidation value per input entry, resolving both partners through
        /// keyDictionary without a cast, so either may be any keyed object created earlier. A null
        /// or empty list leaves the matrix untouched. Because this runs last for the stage, it can
        /// refer to soil layers, head lines and other objects registered in this stage or earlier
        /// ones.
        /// </summary>
        private static void TransferConsolidationMatrix(ConstructionStageInputType inputConstructionStage, ConstructionStage constructionStage,
            Dictionary<int, object> keyDictionary)
        {
            
            if (inputConstructionStage.ConsolidationValues != null && inputConstructionStage.ConsolidationValues.Length > 0)
            {

                var consolidationMatrix = constructionStage.ConsolidationMatrix;
                foreach (var consolidationValuesTypeConsolidationValue in inputConstructionStage.ConsolidationValues)
                {
                    consolidationMatrix.ConsolidationValues.Add(
                        new ConsolidationValue()
                        {
                            Consolidator = keyDictionary[consolidationValuesTypeConsolidationValue.Consolidator],
                            Consolidated = keyDictionary[consolidationValuesTypeConsolidationValue.Consolidated],
                            Value = consolidationValuesTypeConsolidationValue.Value
                        });
                }
            }
        }

        /// <summary>
        /// Appends each uplift factor with its multiplication factor in input order; a null list
        /// adds nothing and existing entries are kept.
        /// </summary>
        private static void TransferMultiplicationFactorsCPhiForUplift(
            ConstructionStageInputType inputConstructionStage, ConstructionStage constructionStage)
        {
            if (inputConstructionStage.MultiplicationFactorsCPhiForUplift != null)
            {
                foreach (
                    var multiplicationFactorCPhiForUpliftType in
                        inputConstructionStage.MultiplicationFactorsCPhiForUplift)
                {
                    constructionStage.MultiplicationFactorsCPhiForUpliftList.Add(new MultiplicationFactorOnCPhiForUplift
                    {
                        UpliftFactor = multiplicationFactorCPhiForUpliftType.UpliftFactor,
                        MultiplicationFactor = multiplicationFactorCPhiForUpliftType.MultiplicationFactor
                    });
                }
            }
        }

        /// <summary>
        /// Builds a Waternet from the input, or yields null when there is none. The phreatic line
        /// is always stored under its key, overwriting any earlier entry, whereas a repeated
        /// head-line key reuses the stored instance. Waternet lines are not keyed; they resolve
        /// their associated head line through the dictionary, so that key must already name the
        /// phreatic line or a head line registered here or in an earlier stage.
        /// </summary>
        private static void TransferWaternet(WaternetType inputWaternet, out Waternet waternet, Dictionary<int, object> keyDictionary)
        {
            // The out parameter must be assigned on every path, so it starts as null for the
            // no-waternet case.
            waternet = null;
            if (inputWaternet != null)
            {
                waternet = new Waternet
                {
                    Name = inputWaternet.Name
                };

                if (inputWaternet.UnitWeightWaterSpecified)
                {
                    waternet.UnitWeightWater = inputWaternet.UnitWeightWater;
                }

                if (inputWaternet.PhreaticLine != null)
                {
                    waternet.PhreaticLine = new HeadLine();
                    CopyWaternetLineToGeometryPointString(inputWaternet.PhreaticLine.WaternetLine, waternet.PhreaticLine);
                    var key = inputWaternet.PhreaticLine.Key;
                    // The indexer set overwrites any entry with the same key, so a phreatic line
                    // repeated in a later stage replaces the earlier one in the dictionary, while
                    // stages already built keep their own instance.
                    keyDictionary[key] =  waternet.PhreaticLine;
                }

                if (inputWaternet.HeadLines != null)
                {
                    foreach (var headLineType in inputWaternet.HeadLines)
                    {
                        var key = headLineType.Key;
                        // A head-line key seen before, for instance in an earlier stage, reuses
                        // that instance instead of copying the points again; key 7 in stage 1 and
                        // in stage 2 gives both waternets the same HeadLine object.
                        if (!keyDictionary.ContainsKey(key))
                        {
                            var headLine = new HeadLine();
                            CopyWaternetLineToGeometryPointString(headLineType.WaternetLine, headLine);
                            keyDictionary[key] = headLine;
                            waternet.HeadLineList.Add(headLine);
                        }
                        else
                            waternet.HeadLineList.Add((HeadLine) keyDictionary[key]);
                    }
                }
                if (inputWaternet.WaternetLines != null)
                {
                    foreach (var waternetLine in inputWaternet.WaternetLines)
                    {
                        var domainWaternetLine = new WaternetLine();
                        CopyWaternetLineToGeometryPointString(waternetLine, domainWaternetLine);
                        // The associated head line is resolved as a GeometryPointString, which
                        // lets it point at the phreatic line as well as a head line; a phreatic
                        // line with key 10 and AssociatedHeadLine 10 links this waternet line to
                        // the phreatic line object.
                        if (waternetLine.AssociatedHeadLineSpecified)
                        {
                            domainWaternetLine.HeadLine = (GeometryPointString) keyDictionary[waternetLine.AssociatedHeadLine];
                        }
                        waternet.WaternetLineList.Add(domainWaternetLine);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the name and then the points, in order, into an existing point string, and
        /// synchronises its calculation points afterwards. Points are appended, so any points
        /// already in the target stay ahead of the copied ones.
        /// </summary>
        private static void CopyWaternetLineToGeometryPointString(WaternetLineType inputWaternetLine, GeometryPointString geometryPointString)
        {
            geometryPointString.Name = inputWaternetLine.Name;
            foreach (var point in inputWaternetLine.Points)
            {
                geometryPointString.Points.Add(new GeometryPoint
                {
                    X = point.X,
                    Z = point.Z
                });
            }
            geometryPointString.SyncCalcPoints();
        }

        private static void TransferSoilProfile(ConstructionStageInputType inputConstructionStage,
            ConstructionStage constructionStage, Dictionary<int, object> keyDictionary)
        {
            // Without geometry or soil surfaces the stage keeps its existing soil profile; the
            // null-conditional operator also covers a missing SoilProfile element.
            if (inputConstructionStage.SoilProfile?.Geometry == null || inputConstructionStage.SoilProfile.SoilSurfaces == null)
            {
                return;
            }

            constructionStage.SoilProfile = new SoilProfile2D();
            var geometry = inputConstructionStage.SoilProfile.Geometry;
            // The four geometry steps run in dependency order: curves look up points, loops look
            // up curves, and surfaces look up loops, each by key.
            TransferGeometryPoints(constructionStage, geometry, keyDictionary);
            TransferGeometryCurves(constructionStage, geometry, keyDictionary);
            TransferGeometryLoops(constructionStage, geometry, keyDictionary);
            TransferGeometrySurfaces(constructionStage, geometry, keyDictionary);
            // Soil surfaces come after the geometry because each layer looks up its
            // GeometrySurface and its Soil by key.
            foreach (var soilSurface in inputConstructionStage.SoilProfile.SoilSurfaces)
            {
                var key = soilSurface.Key;
                // A layer key already registered, for instance by an earlier stage, reuses that
                // SoilLayer2D object together with its surface and soil, and the other fields of
                // this entry are ignored.
                if (!keyDictionary.ContainsKey(key))
                {

                    var soilLayer = new SoilLayer2D
                    {
                        Name = soilSurface.Name,
                        IsAquifer = soilSurface.IsAquifer,
                        WaterpressureInterpolationModel = ConversionHelper.ConvertToDomainType(soilSurface.WaterPressureInterpolationModel),
                        GeometrySurface = (GeometrySurface) keyDictionary[soilSurface.GeometrySurface],
                        Soil = (Soil) keyDictionary[soilSurface.Soil]
                    };
                    var domainSoilLayer = soilLayer;
                    keyDictionary[key] = domainSoilLayer;
                    constructionStage.SoilProfile.Surfaces.Add(domainSoilLayer);
                }
                else
                    constructionStage.SoilProfile.Surfaces.Add((SoilLayer2D) keyDictionary[key]);
            }
        }

        /// <summary>
        /// Creates or reuses each geometry surface, resolving its outer loop and each inner loop
        /// through keyDictionary, so every referenced loop must already be registered by
        /// TransferGeometryLoops.
        /// </summary>
        private static void TransferGeometrySurfaces(ConstructionStage constructionStage,
            GeometryType geometry, Dictionary<int, object> keyDictionary)
        {
            foreach (var geometrySurface in geometry.GeometrySurfaces)
            {
                var key = geometrySurface.Key;
                if (!keyDictionary.ContainsKey(key))
                {
                    var domainGeometrySurface = new GeometrySurface
                    {
                        OuterLoop = (GeometryLoop)keyDictionary[geometrySurface.OuterLoop],
                    };
                    foreach (var innerLoop in geometrySurface.InnerLoops)
                    {
                        domainGeometrySurface.InnerLoops.Add((GeometryLoop)keyDictionary[innerLoop.Loop]);
                    }
                    keyDictionary[key] = domainGeometrySurface;
                    constructionStage.SoilProfile.Geometry.Surfaces.Add(domainGeometrySurface);
                }
                else
                    constructionStage.SoilProfile.Geometry.Surfaces.Add((GeometrySurface)keyDictionary[key]);
            }
        }

        /// <summary>
        /// Creates or reuses each loop, filling its curve list in input order by resolving each
        /// curve key through keyDictionary.
        /// </summary>
        private static void TransferGeometryLoops(ConstructionStage constructionStage,
            GeometryType geometry, Dictionary<int, object> keyDictionary)
        {
            foreach (var loop in geometry.Loops)
            {
                var key = loop.Key;
                if (!keyDictionary.ContainsKey(key))
                {
                    var domainLoop = new GeometryLoop();
                    foreach (var curve in loop.Curves)
                    {
                        domainLoop.CurveList.Add((GeometryCurve) keyDictionary[curve.Curve]);
                    }
                    keyDictionary[key] = domainLoop;
                    constructionStage.SoilProfile.Geometry.Loops.Add(domainLoop);
                }
                else
                    constructionStage.SoilProfile.Geometry.Loops.Add((GeometryLoop) keyDictionary[key]);
            }
        }

        /// <summary>
        /// Creates or reuses each curve; its head and end points are the Point2D instances
        /// registered by TransferGeometryPoints, so curves that share a point key share one point
        /// object.
        /// </summary>
        private static void TransferGeometryCurves(ConstructionStage constructionStage, GeometryType geometry, Dictionary<int, object> keyDictionary)
        {
            foreach (var curve in geometry.Curves)
            {
                var key = curve.Key;
                if (!keyDictionary.ContainsKey(key))
                {
                    var domainGeometryCurve = new GeometryCurve
                    {
                        HeadPoint = (Point2D) keyDictionary[curve.HeadPoint],
                        EndPoint = (Point2D) keyDictionary[curve.EndPoint]
                    };
                    keyDictionary[key] = domainGeometryCurve;
                    constructionStage.SoilProfile.Geometry.Curves.Add(domainGeometryCurve);
                }
                else
                    constructionStage.SoilProfile.Geometry.Curves.Add((GeometryCurve) keyDictionary[key]);
            }
        }

        /// <summary>
        /// Registers each point under its key, or reuses the stored instance for a known key, and
        /// adds it to the profile geometry. The left, right and bottom bounds are set only after
        /// the loop, so they reflect the complete point set.
        /// </summary>
        private static void TransferGeometryPoints(ConstructionStage constructionStage,
            GeometryType geometry, Dictionary<int, object> keyDictionary)
        {
            foreach (var point in geometry.Points)
            {
                var key = point.Key;
                if (!keyDictionary.ContainsKey(key))
                {
                    var domainPoint2D = new Point2D
                    {
                        X = point.X,
                        Z = point.Z
                    };
                    constructionStage.SoilProfile.Geometry.Points.Add(domainPoint2D);
                    keyDictionary[key] = domainPoint2D;
                }
                else
                    constructionStage.SoilProfile.Geometry.Points.Add((Point2D) keyDictionary[key]);
            }

            // adjust boundary box
            constructionStage.SoilProfile.Geometry.Left = constructionStage.SoilProfile.Geometry.MinGeometryPointsX;
            constructionStage.SoilProfile.Geometry.Right = constructionStage.SoilProfile.Geometry.MaxGeometryPointsX;
            constructionStage.SoilProfile.Geometry.Bottom = constructionStage.SoilProfile.Geometry.MinGeometryPointsZ;
        }

        /// <summary>
        /// An earthquake with a known key is shared with the stage that first created it; a new key
        /// creates an Earthquake from the free-water, horizontal and vertical factors. A stage
        /// without an earthquake keeps its current value.
        /// </summary>
        private static void TransferEarthquake(ConstructionStageInputType inputConstructionStage, ConstructionStage constructionStage, Dictionary<int, object> keyDictionary)
        {
            if (inputConstructionStage.Earthquake != null)
            {
                var key = inputConstructionStage.Earthquake.Key;
                if (!keyDictionary.ContainsKey(key))
                {
                    constructionStage.Earthquake = new Earthquake
                    {
                        FreeWaterFactor = inputConstructionStage.Earthquake.FreeWaterFactor,
                        HorizontalQuakeFactor = inputConstructionStage.Earthquake.HorizontalFactor,
                        VerticalQuakeFactor = inputConstructionStage.Earthquake.VerticalFactor
                    };
                    keyDictionary[key] = constructionStage.Earthquake;
                }
                else
                    constructionStage.Earthquake = (Earthquake)keyDictionary[key];
            }
        }

        /// <summary>
        /// Replaces the stage's line loads only when the input has a list; a null list leaves
        /// existing loads in place. Line loads are not keyed, so each stage gets its own instances.
        /// </summary>
        private static void TransferLineLoads(ConstructionStageInputType inputConstructionStage, ConstructionStage constructionStage)
        {
            if (inputConstructionStage.LineLoads != null)
            {
                constructionStage.LineLoads.Clear();
                foreach (var lineLoad in inputConstructionStage.LineLoads)
                {
                    // The input YCentre supplies the domain ZCentre, matching the X-Z coordinates
                    // used throughout this conversion.
                    var domainLineLoad = new LineLoad
                    {
                        Name = lineLoad.Name,
                        XCentre = lineLoad.XCentre,
                        ZCentre = lineLoad.YCentre,
                        Force = lineLoad.Force,
                        DirectionAngle = lineLoad.DirectionAngle,
                        DistributionAngle = lineLoad.DistributionAngle
                    };
                    constructionStage.LineLoads.Add(domainLineLoad);
                }
            }
        }

        /// <summary>
        /// Replaced only when the input has a list, like line loads, but uniform loads are keyed,
        /// so a key used in several stages yields one shared UniformLoad whose fields come from its
        /// first occurrence.
        /// </summary>
        private static void TransferUniformLoads(ConstructionStageInputType inputConstructionStage, ConstructionStage constructionStage, Dictionary<int, object> keyDictionary)
        {
            if (inputConstructionStage.UniformLoads != null)
            {
                constructionStage.UniformLoads.Clear();
                foreach (var uniformLoad in inputConstructionStage.UniformLoads)
                {
                    var key = uniformLoad.Key;
                    if (!keyDictionary.ContainsKey(key))
                    {
                        var domainUniformLoad = new UniformLoad
                        {
                            Name = uniformLoad.Name,
                            XStart = uniformLoad.XStart,
                            XEnd = uniformLoad.XEnd,
                            Pressure = uniformLoad.Pressure,
                            DistributionAngle = uniformLoad.DistributionAngle
                        };
                        keyDictionary[key] = domainUniformLoad;
                        constructionStage.UniformLoads.Add(domainUniformLoad);
                    }
                    else
                        constructionStage.UniformLoads.Add((UniformLoad) keyDictionary[key]);
                }
            }
        }

        /// <summary>
        /// Replaces trees only for a non-null input list; each tree is a new object with position,
        /// root-zone width, wind force and distribution angle copied unchanged.
        /// </summary>
        private static void TransferTreesOnSlope(ConstructionStageInputType inputConstructionStage,
            ConstructionStage constructionStage)
        {
            if (inputConstructionStage.TreesOnSlope != null)
            {
                constructionStage.TreeOnSlopes.Clear();
                foreach (var treeOnSlope in inputConstructionStage.TreesOnSlope)
                {
                    var domainTreeOnSlope = new TreeOnSlope
                    {
                        Name = treeOnSlope.Name,
                        X = treeOnSlope.X,
                        Z = treeOnSlope.Z,
                        WidthOfRootZone = treeOnSlope.WidthOfRootZone,
                        WindForce = treeOnSlope.WindForce,
                        AngleOfDistribution = treeOnSlope.AngleOfDistribution
                    };

                    constructionStage.TreeOnSlopes.Add(domainTreeOnSlope);
                }
            }
        }

        /// <summary>
        /// Each forbidden line gets two new Point2D objects, so it is not linked to the keyed
        /// soil-geometry points even at equal coordinates; the input StartPoint becomes BeginPoint.
        /// </summary>
        private static void TransferForbiddenLines(ConstructionStageInputType inputConstructionStage,
            ConstructionStage constructionStage)
        {
            if (inputConstructionStage.ForbiddenLines != null)
            {
                constructionStage.ForbiddenLines.Clear();
                foreach (var forbiddenLine in inputConstructionStage.ForbiddenLines)
                {
                    var domainForbiddenLine = new ForbiddenLine
                    {
                        BeginPoint = new Point2D
                        {
                            X = forbiddenLine.StartPoint.X,
                            Z = forbiddenLine.StartPoint.Z
                        },
                        EndPoint = new Point2D
                        {
                            X = forbiddenLine.EndPoint.X,
                            Z = forbiddenLine.EndPoint.Z
                        }
                    };
                    constructionStage.ForbiddenLines.Add(domainForbiddenLine);
                }
            }
        }

        /// <summary>
        /// Geotextiles are rebuilt the same way for a non-null list, with fresh end points and the
        /// reduction-zone length and tensile strength copied unchanged.
        /// </summary>
        private static void TransferGeotextiles(ConstructionStageInputType inputConstructionStage,
            ConstructionStage constructionStage)
        {
            if (inputConstructionStage.Geotextiles != null)
            {
                constructionStage.Geotextiles.Clear();
                foreach (var geotextile in inputConstructionStage.Geotextiles)
                {
                    var domainGeotextile = new Geotextile
                    {
                        BeginPoint = new Point2D
                        {
                            X = geotextile.BeginPoint.X,
                            Z = geotextile.BeginPoint.Z
                        },
                        EndPoint = new Point2D
                        {
                            X = geotextile.EndPoint.X,
                            Z = geotextile.EndPoint.Z
                        },
                        LengthOfReductionZone = geotextile.LengthOfReductionZone,
                        EffectiveTensileStrength = geotextile.EffectiveTensileStrength
                    };
                    constructionStage.Geotextiles.Add(domainGeotextile);
                }
            }
        }

        /// <summary>
        /// Replaces nails for a non-null list. Both stress curves of each input nail are read
        /// directly, so every input nail must carry a lateral and a shear stress curve; their
        /// entries are appended to the new Nail's curves, with AverageStress becoming Sigma.
        /// </summary>
        private static void TransferNails(ConstructionStageInputType inputConstructionStage, ConstructionStage constructionStage)
        {
            if (inputConstructionStage.Nails != null)
            {
                constructionStage.Nails.Clear();
                foreach (var inputNail in inputConstructionStage.Nails)
                {
                    var domainNail = new Nail
                    {
                        Name = inputNail.Name,
                        X = inputNail.X,
                        Z = inputNail.Z,
                        HorizontalSpacing = inputNail.HorizontalSpacing,
                        Length = inputNail.Length,
                        DiameterNail = inputNail.DiameterNail,
                        DiameterGrout = inputNail.DiameterGrout,
                        CriticalAngle = inputNail.CriticalAngle,
                        MaxPullForce = inputNail.MaxPullForce,
                        PlasticMoment = inputNail.PlasticMoment,
                        BendingStiffness = inputNail.BendingStiffness,
                        UseFacing = inputNail.UseFacing,
                        UseLateralStress = inputNail.UseLateralStress,
                        UseShearStress = inputNail.UseShearStress,
                        Direction = inputNail.Direction
                    };
                    
                    foreach (var shearStress in inputNail.LateralStressCurve.ShearStresses)
                    {
                        domainNail.LateralStressCurve.ShearStresses.Add(new ShearStress
                        {
                            Sigma = shearStress.AverageStress,
                            Distance = shearStress.Distance
                        });
                    }

                    foreach (var shearStress in inputNail.ShearStressCurve.ShearStresses)
                    {
                        domainNail.ShearStressCurve.ShearStresses.Add(new ShearStress
                        {
                            Sigma = shearStress.AverageStress,
                            Distance = shearStress.Distance
                        });
                    }

                    constructionStage.Nails.Add(domainNail);
                }
            }
        }

        /// <summary>
        /// Sets the interpolation type first because every stress point's value is stored through
        /// SetValue with that type. Each line gets its points, then its stress points, which are
        /// also registered in keyDictionary under their keys, overwriting earlier entries. Lines
        /// are appended; existing lines are not cleared.
        /// </summary>
        private static void TransferYieldStressField(ConstructionStageInputType inputConstructionStage, ConstructionStage constructionStage, Dictionary<int, object> keyDictionary)
        {
            if (inputConstructionStage.YieldStressField != null)
            {
                constructionStage.YieldStressField.InterpolationType = ConversionHelper.ConvertToDomainType(inputConstructionStage.YieldStressField.InterpolationType);

                foreach (var yieldStressLine in inputConstructionStage.YieldStressField.YieldStressLines)
                {
                    var domainYieldStressLine = new YieldStressLine
                    {
                        Priority = ConversionHelper.ConvertToDomainType(yieldStressLine.Priority)
                    };
                    foreach (var linePoint in yieldStressLine.LinePoints)
                    {
                        domainYieldStressLine.Points.Add(new GeometryPoint
                        {
                            X = linePoint.X,
                            Z = linePoint.Z
                        });
                    }

                    foreach (var inputStressPoint in yieldStressLine.StressPoints)
                    {
                        var domainStressPoint = new YieldStressPoint
                        {
                            X = inputStressPoint.X,
                            Z = inputStressPoint.Z,
                            AboveLine = inputStressPoint.AboveLine,
                            BelowLine = inputStressPoint.BelowLine
                        };
                        domainYieldStressLine.StressPoints.Add(domainStressPoint);
                        // The element just added is the same instance as domainStressPoint, so
                        // SetValue acts on the point that is registered in the dictionary below.
                        domainYieldStressLine.StressPoints[domainYieldStressLine.StressPoints.Count - 1].SetValue(
                            constructionStage.YieldStressField.InterpolationType, inputStressPoint.Value);

                        keyDictionary[inputStressPoint.Key] = domainStressPoint;
                    }

                    // Calculation points are synchronised once, after all of the line's points
                    // have been added.
                    domainYieldStressLine.SyncCalcPoints();

                    constructionStage.YieldStressField.YieldStressLines.Add(domainYieldStressLine);
                }
            }
        }

        /// <summary>
        /// Builds the slip-plane definition for the chosen model: a slip circle for both Bishop
        /// options, left and right grids with tangent lines for Uplift-Van, and explicit point
        /// lists for full Spencer. Any other option throws ArgumentException naming it. Constraints
        /// are applied afterwards for every supported option.
        /// </summary>
        private static void TransferSlipPlanes(StabilityInputType stabilityInputModel, StabilityModel stabilityModel)
        {
            switch (stabilityInputModel.ModelOption)
            {
                case StabilityModelOption.Bishop:
                case StabilityModelOption.BishopBjerrumSpencer:
                    stabilityModel.SlipCircle = new SlipCircle();

                    TransferBishopCalculationCircle(stabilityInputModel.BishopCalculationCircle, stabilityModel.SlipCircle);

                    break;
                case StabilityModelOption.UpliftVan:
                    stabilityModel.SlipPlaneUpliftVan = new SlipPlaneUpliftVan();

                    TransferUpliftVanCalculationGrid(stabilityInputModel.UpliftVanCalculationGrid, stabilityModel.SlipPlaneUpliftVan);
                    break;
                case StabilityModelOption.FullSpencer:
                    TransferSpencerSlipPlanes(stabilityInputModel.SpencerSlipPlanes, stabilityModel.SpencerSlipPlanes);
                    break;
                default:
                    throw new ArgumentException(
                        string.Format("Model '{0}' is not supported", stabilityInputModel.ModelOption));
            }

            TransferSlipPlaneConstraints(stabilityInputModel, stabilityModel);
        }

        /// <summary>
        /// Entry limits become the left limits and exit limits the right limits; without a
        /// constraints section the model's SlipPlaneConstraints is left unchanged.
        /// </summary>
        private static void TransferSlipPlaneConstraints(StabilityInputType stabilityInputModel, StabilityModel stabilityModel)
        {
            if (stabilityInputModel.SlipPlaneConstraints != null)
            {
                stabilityModel.SlipPlaneConstraints = new SlipPlaneConstraints
                {
                    SlipPlaneMinLength = stabilityInputModel.SlipPlaneConstraints.SlipPlaneMinLength,
                    SlipPlaneMinDepth = stabilityInputModel.SlipPlaneConstraints.SlipPlaneMinDepth,
                    XLeftMin = stabilityInputModel.SlipPlaneConstraints.XEntryMin,
                    XLeftMax = stabilityInputModel.SlipPlaneConstraints.XEntryMax,
                    XRightMin = stabilityInputModel.SlipPlaneConstraints.XExitMin,
                    XRightMax = stabilityInputModel.SlipPlaneConstraints.XExitMax,
                };
            }
        }

        /// <summary>
        /// Copies up to two Spencer planes. A lower plane clears the list and occupies index 0; an
        /// upper plane is appended and then filled through index 1, which is that new plane only
        /// when the list held exactly one plane before it, as it does after a lower plane was
        /// added.
        /// </summary>
        private static void TransferSpencerSlipPlanes(SpencerSlipPlanesType inputSpencerSlipPlanes, IList<SpencerSlipPlane> domainSpencerSlipPlanes)
        {
            if (inputSpencerSlipPlanes.LowerSlipPlane != null)
            {
                domainSpencerSlipPlanes.Clear();
                domainSpencerSlipPlanes.Add(new SpencerSlipPlane());

                foreach (var point in inputSpencerSlipPlanes.LowerSlipPlane)
                {
                    domainSpencerSlipPlanes[0].Points.Add(new GeometryPoint
                    {
                        X = point.X,
                        Z = point.Z
                    });
                }

                domainSpencerSlipPlanes[0].SyncCalcPoints();
            }

            if (inputSpencerSlipPlanes.UpperSlipPlane != null)
            {
                domainSpencerSlipPlanes.Add(new SpencerSlipPlane());

                foreach (var point in inputSpencerSlipPlanes.UpperSlipPlane)
                {
                    domainSpencerSlipPlanes[1].Points.Add(new GeometryPoint
                    {
                        X = point.X,
                        Z = point.Z
                    });
                }

                domainSpencerSlipPlanes[1].SyncCalcPoints();
            }
        }

        /// <summary>
        /// Each grid is created only when present, with its X and Z extents and point counts copied
        /// unchanged. Each input tangent-line height becomes one TangentLine added in input order,
        /// so the tangent-line list must be present.
        /// </summary>
        private static void TransferUpliftVanCalculationGrid(
            UpliftVanCalculationGridType upliftVanCalculationGrid, SlipPlaneUpliftVan slipPlaneUpliftVan)
        {
            if (upliftVanCalculationGrid.LeftGrid != null)
            {
                slipPlaneUpliftVan.SlipPlaneLeftGrid = new SlipCircleGrid
                {
                    GridXLeft = upliftVanCalculationGrid.LeftGrid.GridXLeft,
                    GridXRight = upliftVanCalculationGrid.LeftGrid.GridXRight,
                    GridZTop = upliftVanCalculationGrid.LeftGrid.GridZTop,
                    GridZBottom = upliftVanCalculationGrid.LeftGrid.GridZBottom,
                    GridXNumber = upliftVanCalculationGrid.LeftGrid.GridXNumber,
                    GridZNumber = upliftVanCalculationGrid.LeftGrid.GridZNumber
                };
            }

            if (upliftVanCalculationGrid.RightGrid != null)
            {
                slipPlaneUpliftVan.SlipPlaneRightGrid = new SlipCircleGrid
                {
                    GridXLeft = upliftVanCalculationGrid.RightGrid.GridXLeft,
                    GridXRight = upliftVanCalculationGrid.RightGrid.GridXRight,
                    GridZTop = upliftVanCalculationGrid.RightGrid.GridZTop,
                    GridZBottom = upliftVanCalculationGrid.RightGrid.GridZBottom,
                    GridXNumber = upliftVanCalculationGrid.RightGrid.GridXNumber,
                    GridZNumber = upliftVanCalculationGrid.RightGrid.GridZNumber
                };
            }

            slipPlaneUpliftVan.SlipPlaneTangentLine = new SlipCircleTangentLine();
            foreach (var boundaryHeight in upliftVanCalculationGrid.TangentLines)
            {
                slipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights.Add(new TangentLine
                {
                    Height = boundaryHeight
                });
            }
        }

        /// <summary>
        /// The fixed point is created only when UseFixedPoint is set, and the grid only when
        /// present; otherwise those properties stay as they are on the new SlipCircle. A fresh
        /// tangent line gets one TangentLine per input height, in order, so the tangent-line list
        /// must be present.
        /// </summary>
        private static void TransferBishopCalculationCircle(BishopCalculationCircle bishopCalculationCircle, SlipCircle slipCircle)
        {
            slipCircle.UseFixedPoint = bishopCalculationCircle.UseFixedPoint;

            if (bishopCalculationCircle.UseFixedPoint)
            {
                slipCircle.FixedPoint = new SlipCircleFixedPoint
                {
                    XFixed = bishopCalculationCircle.FixedPointX,
                    ZFixed = bishopCalculationCircle.FixedPointZ
                };
            }

            if (bishopCalculationCircle.Grid != null)
            {
                slipCircle.SlipCircleGrid = new SlipCircleGrid
                {
                    GridXLeft = bishopCalculationCircle.Grid.GridXLeft,
                    GridXRight = bishopCalculationCircle.Grid.GridXRight,
                    GridZTop = bishopCalculationCircle.Grid.GridZTop,
                    GridZBottom = bishopCalculationCircle.Grid.GridZBottom,
                    GridXNumber = bishopCalculationCircle.Grid.GridXNumber,
                    GridZNumber = bishopCalculationCircle.Grid.GridZNumber
                };
            }

            slipCircle.SlipCircleTangentLine = new SlipCircleTangentLine();
            foreach (var boundaryHeight in bishopCalculationCircle.TangentLines)
            {
                slipCircle.SlipCircleTangentLine.BoundaryHeights.Add(new TangentLine
                {
                    Height = boundaryHeight
                });
            }
        }

        /// <summary>
        /// The search algorithm and the Levenberg-Marquardt finalisation flag come from one
        /// conversion call. Options are created only for the selected algorithm; any other value
        /// leaves all option objects unset. When finalisation is requested, Levenberg-Marquardt
        /// options are created again from the same input, replacing any set in the switch, so they
        /// exist alongside the primary algorithm's options.
        /// </summary>
        private static void TransferSearchAlgorithm(FullInputModelType fullInputModel, StabilityModel stabilityModel)
        {
            bool finalizeWithLevenbergMarquardt;
            stabilityModel.SearchAlgorithm = ConversionHelper.ConvertToDomainType(fullInputModel.StabilityModel.SearchAlgorithm, out finalizeWithLevenbergMarquardt);
            stabilityModel.FinalizeWithLevenbergMarquardt = finalizeWithLevenbergMarquardt;
            switch (stabilityModel.SearchAlgorithm)
            {
                case SearchAlgorithm.GeneticAlgorithm:
                    stabilityModel.GeneticAlgorithmOptions = new GeneticAlgorithmOptions();
                    TransferGeneticAlgorithm(fullInputModel.StabilityModel.GeneticAlgorithmOptions, stabilityModel.GeneticAlgorithmOptions);
                    break;
                case SearchAlgorithm.BeesAlgorithm:
                    stabilityModel.BeeswarmOptions = new BeeswarmOptions();
                    TransferBeeSwarmAlgorithm(fullInputModel.StabilityModel.BeeswarmAlgorithmOptions, stabilityModel.BeeswarmOptions);
                    break;
                case SearchAlgorithm.LevenbergMarquardt:
                    stabilityModel.LevenbergMarquardtOptions = new LevenbergMarquardtOptions();
                    TransferLevenbergMarquardtAlgorithm(fullInputModel.StabilityModel.LevenbergMarquardtOptions, stabilityModel.LevenbergMarquardtOptions);
                    break;
            }
            if (finalizeWithLevenbergMarquardt)
            {
                stabilityModel.LevenbergMarquardtOptions = new LevenbergMarquardtOptions();
                TransferLevenbergMarquardtAlgorithm(fullInputModel.StabilityModel.LevenbergMarquardtOptions, stabilityModel.LevenbergMarquardtOptions);
            }
        }

        /// <summary>
        /// A null input leaves the freshly created options at their defaults instead of throwing.
        /// </summary>
        private static void TransferLevenbergMarquardtAlgorithm(LevenbergMarquardtOptionsType levenbergMarquardtOptionsType, LevenbergMarquardtOptions levenbergMarquardtOptions)
        {
            if (levenbergMarquardtOptionsType != null)
            {
                levenbergMarquardtOptions.DriftGrant = levenbergMarquardtOptionsType.DriftGrant;
                levenbergMarquardtOptions.IterationCount = levenbergMarquardtOptionsType.IterationCount;
                levenbergMarquardtOptions.ParameterCount = levenbergMarquardtOptionsType.ParameterCount;
                levenbergMarquardtOptions.Shift = levenbergMarquardtOptionsType.Shift;
                levenbergMarquardtOptions.VariableCount = levenbergMarquardtOptionsType.VariableCount;
            }
        }

        /// <summary>
        /// The bee-swarm input is read without a check, so it must be present whenever that
        /// algorithm is chosen; MaximumNonImprovingGenerations maps to
        /// StopAfterNonImprovingGenerations.
        /// </summary>
        private static void TransferBeeSwarmAlgorithm(BeeSwarmAlgorithmOptionsType beeswarmAlgorithmOptionsType,
            BeeswarmOptions beeswarmOptions)
        {
            beeswarmOptions.Delta = beeswarmAlgorithmOptionsType.Delta;
            beeswarmOptions.Beta = beeswarmAlgorithmOptionsType.Beta;
            beeswarmOptions.DifferentialWeight = beeswarmAlgorithmOptionsType.DifferentialWeight;
            beeswarmOptions.CrossOver = beeswarmAlgorithmOptionsType.CrossOver;
            beeswarmOptions.PopulationCount = beeswarmAlgorithmOptionsType.PopulationCount;
            beeswarmOptions.GenerationCount = beeswarmAlgorithmOptionsType.GenerationCount;
            beeswarmOptions.EliteCount = beeswarmAlgorithmOptionsType.EliteCount;
            beeswarmOptions.StopAfterNonImprovingGenerations = beeswarmAlgorithmOptionsType.MaximumNonImprovingGenerations;
            beeswarmOptions.Seed = beeswarmAlgorithmOptionsType.Seed;
        }

        /// <summary>
        /// Copies the genetic-algorithm fractions, counts, rate and seed unchanged; only the
        /// population initialisation method needs conversion. The input must be present when this
        /// algorithm is chosen.
        /// </summary>
        private static void TransferGeneticAlgorithm(GeneticAlgorithmOptionsType geneticAlgorithmOptionsType,
            GeneticAlgorithmOptions geneticAlgorithmOptions)
        {
            geneticAlgorithmOptions.CrossOverDoublePointFraction = geneticAlgorithmOptionsType.CrossOverDoublePointFraction;
            geneticAlgorithmOptions.CrossOverScatterFraction = geneticAlgorithmOptionsType.CrossOverScatterFraction;
            geneticAlgorithmOptions.CrossOverSinglePointFraction = geneticAlgorithmOptionsType.CrossOverSinglePointFraction;
            geneticAlgorithmOptions.EliteCount = geneticAlgorithmOptionsType.EliteCount;
            geneticAlgorithmOptions.GenerationCount = geneticAlgorithmOptionsType.GenerationCount;
            geneticAlgorithmOptions.MutationCreepFraction = geneticAlgorithmOptionsType.MutationCreepFraction;
            geneticAlgorithmOptions.MutationCreepReduction = geneticAlgorithmOptionsType.MutationCreepReduction;
            geneticAlgorithmOptions.MutationInverseFraction = geneticAlgorithmOptionsType.MutationInverseFraction;
            geneticAlgorithmOptions.MutationJumpFraction = geneticAlgorithmOptionsType.MutationJumpFraction;
            geneticAlgorithmOptions.MutationRate = geneticAlgorithmOptionsType.MutationRate;
            geneticAlgorithmOptions.PopulationCount = geneticAlgorithmOptionsType.PopulationCount;
            geneticAlgorithmOptions.Seed = geneticAlgorithmOptionsType.Seed;
            geneticAlgorithmOptions.InitializePopulationMethod =
                ConversionHelper.ConvertToDomainType(geneticAlgorithmOptionsType.InitializePopulationMethod);
        }

        /// <summary>
        /// Registers one Soil per new key and appends it to the list, which is not cleared first. A
        /// key already in the dictionary is skipped entirely, with no soil added and nothing
        /// updated, so two entries with key 3 yield one Soil holding the first entry's values. All
        /// object kinds share one dictionary, so a soil key must not match any key already
        /// registered.
        /// </summary>
        private static void TransferSoils(SoilType[] inputSoils, IList<Soil> soils, Dictionary<int, object> keyDictionary)
        {
            foreach (var soil in inputSoils)
            {
                var key = soil.Key;
                if (!keyDictionary.ContainsKey(key))
                {
                    var domainSoil = new Soil
                    {
                        Name = soil.Name,
                        AbovePhreaticLevel = soil.AbovePhreaticLevel,
                        BelowPhreaticLevel = soil.BelowPhreaticLevel,
                        Dilatancy = soil.Dilatancy,
                        Cohesion = soil.Cohesion,
                        FrictionAngle = soil.FrictionAngle,
                        RatioCuPc = soil.RatioCuPc,
                        StrengthIncreaseExponent = soil.StrengthIncreaseExponent,
                        RheologicalCoefficient = soil.RheologicalCoefficient,
                        RRatio = soil.RRatio,
                        ShearStrengthAbovePhreaticLevelModel = ConversionHelper.ConvertToDomainType(soil.ShearStrengthAbovePhreaticLevelModel),
                        ShearStrengthBelowPhreaticLevelModel = ConversionHelper.ConvertToDomainType(soil.ShearStrengthBelowPhreaticLevelModel),
                        UseSoilType = soil.UseSoilClassification,
                        SoilType = ConversionHelper.ConvertToDomainType(soil.SoilClassification)
                    };
                    // Both curves are cleared before filling so only the input's points end up in
                    // them; a null curve in the input leaves the domain curve empty.
                    domainSoil.BondStressCurve.BondStresses.Clear();
                    if (soil.BondStressCurve != null)
                    {
                        foreach (var bondStress in soil.BondStressCurve)
                        {
                            domainSoil.BondStressCurve.BondStresses.Add(new BondStress
                            {
                                Sigma = bondStress.Sigma,
                                Tau = bondStress.Tau
                            });
                        }
                    }

                    domainSoil.SuTableCurve.SuTablePoints.Clear();
                    if (soil.SuTable != null)
                    {
                        
                        foreach (var suTablePoint in soil.SuTable)
                        {
                            domainSoil.SuTableCurve.SuTablePoints.Add(new SuTablePoint
                            {
                                EffectiveStress = suTablePoint.EffectiveStress,
                                Su = suTablePoint.Su
                            });
                        }
                    }

                    
                    
                    // The soil is registered before any construction stage runs, which is what
                    // lets layers and fixed soil stresses resolve it by key later.
                    keyDictionary[key] = domainSoil;
                    soils.Add(domainSoil);
                }
            }
        }
    }
}
