/*
 * Copies a kernel model's domain objects into a new FullInputModelType graph: preprocessing input,
 * version info, soils, search-algorithm options, slip-plane definitions, every construction stage
 * and the remaining grid settings. Objects that point at other objects (a soil surface naming its
 * soil, a curve naming its points, a waternet line naming its head line) are written as integer
 * keys taken from one dictionary that is passed through all the steps. An object must therefore be
 * registered before anything that refers to it is copied. That is why soils come before
 * construction stages, and why inside a stage's geometry, points come before curves, curves before
 * loops, loops before surfaces and surfaces before soil layers. Many scalar fields are paired with
 * a ...Specified flag set to true so that the value is written.
 */
namespace Quarovan.MacroStability.Interface
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using Quarovan.Geo.Common.Geometry;
    using Quarovan.MacroStability.Data;
    using Quarovan.MacroStability.Io;
    using Quarovan.MacroStability.Io.XmlInput;
    using Quarovan.MacroStability.Kernel;
    using Quarovan.MacroStability.Preprocessing;
    using Quarovan.WaternetCreator.Creator;
    using Quarovan.SearchAlgorithms;
    using Quarovan.SoilStress.Data;

    /// <summary>
    /// Every member is static and the class keeps no fields, so the only state carried from one
    /// step to the next is the key dictionary passed as an argument.
    /// </summary>
    public class FillXmlInputFromDomain
    {
        /// <summary>
        /// Runs the conversion with a fresh, empty key dictionary that is dropped when the call
        /// returns. Use the other overload when the object-to-key mapping written into the result
        /// is needed afterwards.
        /// </summary>
        public static FullInputModelType CreateStabilityInput(KernelModel kernelModel)
        {
            var keyDictionary = new Dictionary<Object, Int32>();
            return CreateStabilityInput(kernelModel, keyDictionary);
        }

        /// <summary>
        /// The dictionary is filled in place and keeps its entries after return, so a caller can
        /// map domain objects back to the keys that appear in the result. If a later step throws,
        /// for example for an unsupported model option in TransferSlipPlanes, the entries added
        /// before the exception stay in the dictionary.
        /// </summary>
        public static FullInputModelType CreateStabilityInput(KernelModel kernelModel, Dictionary<Object, Int32> keyDictionary)
        {
            // This check runs before anything is built or registered, so a rejected model leaves
            // the caller's dictionary unchanged.
            if (kernelModel.StabilityModel.IsImportedWithUsePopInSoilParameter)
            {
                throw new NotSupportedException("The project was imported with UsePop defined in the soil parameters and therefore cannot be serialized to XML");
            }

            var fullInputModel = new FullInputModelType
                             {
                                 PreprocessingInput = new PreprocessingInputType()
                             };
            // Preprocessing is copied first. It reads only the kernel model and never touches the
            // key dictionary, so its place in the sequence does not affect which keys are handed
            // out.
            TransferPreprocessingModel(kernelModel, fullInputModel.PreprocessingInput);

            // The converted model option is stored here, but TransferSlipPlanes and
            // TransferPreprocessingModel switch on the domain value, not on this converted one.
            fullInputModel.StabilityModel = new StabilityInputType
                                            {
                                                ModelOption = kernelModel.StabilityModel.ModelOption.ConvertToInputType(),
                                            };

            // GetExecutingAssembly is used, so the name and version recorded are those of the
            // assembly containing this converter, not of whatever assembly called it.
            TransferVersionInfo(fullInputModel);

            // The array is sized to the domain list and TransferSoils fills it slot by slot, so
            // both have the same length and order.
            fullInputModel.StabilityModel.Soils = new SoilType[kernelModel.StabilityModel.Soils.Count];
            // Soils must be registered before construction stages are converted. Soil surfaces and
            // fixed soil stresses look up keyDictionary[...Soil], and the indexer throws
            // KeyNotFoundException for a soil that was not registered here.
            TransferSoils(kernelModel.StabilityModel.Soils, fullInputModel.StabilityModel.Soils, keyDictionary);
            // The search algorithm is copied before slip planes. Neither step uses the key
            // dictionary, so their relative order only matters for which parts are already filled
            // if a later step throws.
            TransferSearchAlgorithm(kernelModel.StabilityModel, fullInputModel.StabilityModel);
            // This step throws ArgumentException for any model option outside the Bishop,
            // Uplift-Van and Spencer cases. By then preprocessing, version info, soils and search
            // options are already filled, and the soils are already registered.
            TransferSlipPlanes(kernelModel.StabilityModel, fullInputModel.StabilityModel);
            fullInputModel.StabilityModel.ConstructionStages = new ConstructionStageInputType[kernelModel.StabilityModel.ConstructionStages.Count];
            // Stages are converted in list order and share one dictionary. An object registered
            // while converting an earlier stage, such as a head line, is already present when a
            // later stage looks it up.
            TransferConstructionStages(kernelModel.StabilityModel.ConstructionStages, fullInputModel.StabilityModel.ConstructionStages, keyDictionary);

            // The grid and slicing settings are copied last. They use no keys, so moving this call
            // would not change the result.
            TransferStabilityModelProperties(kernelModel.StabilityModel, fullInputModel.StabilityModel);

            return fullInputModel;
        }

        /// <summary>
        /// Chooses which tangent line feeds the search-area conditions, based on the domain model
        /// option, and then converts the pre-construction stages.
        /// </summary>
        private static void TransferPreprocessingModel(KernelModel kernelModel, PreprocessingInputType preprocessingInput)
        {
            SlipCircleTangentLine tangentLine;
            // Bishop and Bishop-Uplift-Van read the slip circle's tangent line, and Uplift-Van
            // reads the Uplift-Van slip plane's tangent line. Every other option, Spencer
            // included, passes null, so the tangent-line fields of the search-area conditions stay
            // unspecified.
            switch (kernelModel.StabilityModel.ModelOption)
            {
                case ModelOptions.BishopCircle:
                case ModelOptions.BishopUpliftVan:
                    tangentLine = kernelModel.StabilityModel.SlipCircle.SlipCircleTangentLine;
                    break;
                case ModelOptions.UpliftVan:
                    tangentLine = kernelModel.StabilityModel.SlipPlaneUpliftVan.SlipPlaneTangentLine;
                    break;
                default:
                    tangentLine = null;
                    break;
            }

            preprocessingInput.SearchAreaConditions = new SearchAreaConditionsType();
            TransferSearchAreaConditions(kernelModel.PreprocessingModel.SearchAreaConditions, tangentLine, preprocessingInput.SearchAreaConditions);

            // The array is sized to the number of domain stages, and TransferPreConstructionStages
            // fills each slot by index.
            preprocessingInput.PreConstructionStages = new PreConstructionStageType[kernelModel.PreprocessingModel.PreProcessingConstructionStages.Count];
            TransferPreConstructionStages(kernelModel.PreprocessingModel.PreProcessingConstructionStages, preprocessingInput.PreConstructionStages);
        }

        /// <summary>
        /// For each pre-construction stage this copies the surface line's characteristic points
        /// and, when requested, the waternet creation input. Output slot i always corresponds to
        /// domain stage i.
        /// </summary>
        private static void TransferPreConstructionStages(IList<PreprocessingConstructionStage> preConstructionStages, PreConstructionStageType[] inputPreConstructionStages)
        {
            for (int i = 0; i < preConstructionStages.Count; i++)
            {
                PreprocessingConstructionStage preConstructionStage = preConstructionStages[i];
                // The empty SurfaceLineType is created here so that TransferSurfaceLine can fill
                // the instance that is already attached to the stage.
                inputPreConstructionStages[i] = new PreConstructionStageType {Surfaceline = new SurfaceLineType()};
                var inputSurfaceLine = inputPreConstructionStages[i].Surfaceline;
                TransferSurfaceLine(preConstructionStage.SurfaceLine, inputSurfaceLine);

                // The flag is set to false explicitly first. A stage with no locations, or whose
                // first location does not ask for waternet creation, then reports false and gets
                // no WaternetInput.
                inputPreConstructionStages[i].CreateWaternet = false;
                // Only the first location is used. Any further locations in the list are not
                // copied.
                if (preConstructionStage.Locations.Count > 0)
                {
                    MacroStabilityWaternetModelInput location = preConstructionStage.Locations[0];
                    if (location.CreateWaternet)
                    {
                        // The waternet input is attached and the flag is set to true together, so
                        // CreateWaternet is true exactly when WaternetInput is present.
                        var waternetInput = new WaternetInputType();
                        TransferWaternetInput(location, waternetInput);
                        inputPreConstructionStages[i].WaternetInput = waternetInput;
                        inputPreConstructionStages[i].CreateWaternet = true;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the waternet creation parameters one field at a time. Most names match; some
        /// differ only in casing, such as HeadInPlLine2Outwards being written to
        /// HeadInPLLine2Outwards.
        /// </summary>
        private static void TransferWaternetInput(MacroStabilityWaternetModelInput location, WaternetInputType waternetInput)
        {
            // The dike soil scenario goes through ConvertToInputType because the input model uses
            // its own enumeration, not the domain one.
            waternetInput.DikeSoilScenario = location.DikeSoilScenario.ConvertToInputType();
            waternetInput.WaterLevelRiver = location.WaterLevelRiver;
            waternetInput.WaterLevelRiverAverage = location.WaterLevelRiverAverage;
            waternetInput.WaterLevelRiverLow = location.WaterLevelRiverLow;
            waternetInput.WaterLevelPolder = location.WaterLevelPolder;
            waternetInput.DrainageConstructionPresent = location.DrainageConstructionPresent;
            waternetInput.XCoordMiddleDrainageConstruction = location.XCoordMiddleDrainageConstruction;
            waternetInput.ZCoordMiddleDrainageConstruction = location.ZCoordMiddleDrainageConstruction;
            waternetInput.MinimumLevelPhreaticLineAtDikeTopRiver = location.MinimumLevelPhreaticLineAtDikeTopRiver;
            waternetInput.MinimumLevelPhreaticLineAtDikeTopPolder = location.MinimumLevelPhreaticLineAtDikeTopPolder;
            waternetInput.UseDefaultOffsets = location.UseDefaultOffsets;
            waternetInput.PlLineOffsetBelowPointBRingtoetsWti2017 = location.PlLineOffsetBelowPointBRingtoetsWti2017;
            waternetInput.PlLineOffsetBelowDikeTopAtPolder = location.PlLineOffsetBelowDikeTopAtPolder;
            waternetInput.PlLineOffsetBelowShoulderBaseInside = location.PlLineOffsetBelowShoulderBaseInside;
            waternetInput.PlLineOffsetBelowDikeToeAtPolder = location.PlLineOffsetBelowDikeToeAtPolder;
            waternetInput.HeadInPLLine2Outwards = location.HeadInPlLine2Outwards;
            waternetInput.HeadInPLLine2Inwards = location.HeadInPlLine2Inwards;
            waternetInput.HeadInPLLine3 = location.HeadInPlLine3;
            waternetInput.HeadInPLLine4 = location.HeadInPlLine4;
            waternetInput.AdjustPl3And4ForUplift = location.AdjustPl3And4ForUplift;
            waternetInput.PenetrationLength = location.PenetrationLength;
            waternetInput.LeakageLengthOutwardsPl3 = location.LeakageLengthOutwardsPl3;
            waternetInput.LeakageLengthInwardsPl3 = location.LeakageLengthInwardsPl3;
            waternetInput.LeakageLengthOutwardsPl4 = location.LeakageLengthOutwardsPl4;
            waternetInput.LeakageLengthInwardsPl4 = location.LeakageLengthInwardsPl4;
            // Unit weight of water is the only value in this block with a Specified flag. Setting
            // the flag to true makes the serializer write the value no matter what it is.
            waternetInput.UnitWeightWaterSpecified = true;
            waternetInput.UnitWeightWater = location.UnitWeightWater;
        }

        /// <summary>
        /// Only the characteristic points of the surface line are written. Each one becomes a
        /// converted point type plus its X and Z, in the same order as in the domain list, and an
        /// empty list gives an empty array.
        /// </summary>
        private static void TransferSurfaceLine(SurfaceLine2 surfaceLine, SurfaceLineType inputSurfaceLine)
        {
            inputSurfaceLine.CharacteristicPoints = new SurfaceLineTypeCharacteristicPoint[surfaceLine.CharacteristicPoints.Count];
            for (var i = 0; i < surfaceLine.CharacteristicPoints.Count; i++)
            {
                CharacteristicPoint domainCharacteristicPoint = surfaceLine.CharacteristicPoints[i];
                inputSurfaceLine.CharacteristicPoints[i] = new SurfaceLineTypeCharacteristicPoint
                {
                    CharacteristicPointType = domainCharacteristicPoint.CharacteristicPointType.ConvertToInputType(),
                    GeometryPoint = new Point2DType
                    {
                        X = domainCharacteristicPoint.X,
                        Z = domainCharacteristicPoint.Z
                    }
                };
            }
        }

        /// <summary>
        /// Every search-area flag and setting is copied with its Specified flag set to true, so all
        /// of them are written. The three tangent-line values are copied only when the caller chose
        /// a tangent line.
        /// </summary>
        private static void TransferSearchAreaConditions(SearchAreaConditions searchAreaConditions, SlipCircleTangentLine slipCircleTangentLine, SearchAreaConditionsType inputSearchAreaConditions)
        {
            inputSearchAreaConditions.AutoSearchArea = searchAreaConditions.AutoSearchArea;
            inputSearchAreaConditions.AutoSearchAreaSpecified = true;
            inputSearchAreaConditions.AutoTangentLines = searchAreaConditions.AutoTangentLines;
            inputSearchAreaConditions.AutoTangentLinesSpecified = true;
            inputSearchAreaConditions.OnlyAbovePleistoceen = searchAreaConditions.OnlyAbovePleistoceen;
            inputSearchAreaConditions.OnlyAbovePleistoceenSpecified = true;
            inputSearchAreaConditions.MaxSpacingBetweenBoundaries = searchAreaConditions.MaxSpacingBetweenBoundaries;
            inputSearchAreaConditions.MaxSpacingBetweenBoundariesSpecified = true;
            // The slip-plane position is converted to the input enumeration and, like the flags
            // around it, is marked as specified no matter what its value is.
            inputSearchAreaConditions.SlipPlanePosition = searchAreaConditions.SlipPlanePosition.ConvertToInputType();
            inputSearchAreaConditions.SlipPlanePositionSpecified = true;
            inputSearchAreaConditions.AutomaticForbiddenZones = searchAreaConditions.AutomaticForbiddenZones;
            inputSearchAreaConditions.AutomaticForbiddenZonesSpecified = true;
            inputSearchAreaConditions.AutoGeneticAlgorithmOptions = searchAreaConditions.AutoGeneticAlgorithmOptions;
            inputSearchAreaConditions.AutoGeneticAlgorithmOptionsSpecified = true;
            inputSearchAreaConditions.AutoLevenbergMarquardtOptions = searchAreaConditions.AutoLevenbergMarquardtOptions;
            inputSearchAreaConditions.AutoLevenbergMarquardtOptionsSpecified = true;
            // A null tangent line, which happens for Spencer and any option other than the Bishop
            // and Uplift-Van cases, leaves TangentLineZTop, TangentLineZBottom and
            // TangentLineNumber unspecified, so none of the three is written.
            if (slipCircleTangentLine != null)
            {
                inputSearchAreaConditions.TangentLineZTop = slipCircleTangentLine.TangentLineZTop;
                inputSearchAreaConditions.TangentLineZTopSpecified = true;
                inputSearchAreaConditions.TangentLineZBottom = slipCircleTangentLine.TangentLineZBottom;
                inputSearchAreaConditions.TangentLineZBottomSpecified = true;
                inputSearchAreaConditions.TangentLineNumberSpecified = true;
                inputSearchAreaConditions.TangentLineNumber = slipCircleTangentLine.TangentLineNumber;
            }
        }

        /// <summary>
        /// Builds the version block. The file version is a fixed constant, while the assembly name
        /// and version are read at run time from the executing assembly.
        /// </summary>
        private static void TransferVersionInfo(FullInputModelType fullInputModel)
        {
            fullInputModel.VersionInfo = new VersionInfoType
                                         {
                                             FileVersion = 100,
                                             AssemblyName = Assembly.GetExecutingAssembly().GetName().Name,
                                             AssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString()
                                         };
        }

        /// <summary>
        /// Copies grid orientation, grid movement and slice settings. Every value here is marked as
        /// specified, so all of them are written even when they hold the type's default value.
        /// </summary>
        private static void TransferStabilityModelProperties(StabilityModel domainStabilityModel, StabilityInputType stabilityModel)
        {
            // Orientation has no Specified flag and is converted from the domain enumeration to
            // the input one.
            stabilityModel.Orientation = domainStabilityModel.GridOrientation.ConvertToInputType();
            stabilityModel.MoveGrid = domainStabilityModel.MoveGrid;
            stabilityModel.MoveGridSpecified = true;
            stabilityModel.MaximumSliceWidth = domainStabilityModel.MaximumSliceWidth;
            stabilityModel.MaximumSliceWidthSpecified = true;
            stabilityModel.MaxAllowedAngleBetweenSlices = domainStabilityModel.MaxAllowedAngleBetweenSlices;
            stabilityModel.MaxAllowedAngleBetweenSlicesSpecified = true;
            stabilityModel.RequiredForcePointsInSlices = domainStabilityModel.RequiredForcePointsInSlices;
            stabilityModel.RequiredForcePointsInSlicesSpecified = true;
            stabilityModel.TraversalGridPoints = domainStabilityModel.TraversalGridPoints;
            stabilityModel.TraversalGridPointsSpecified = true;
            stabilityModel.TraversalRefinements = domainStabilityModel.TraversalRefinements;
            stabilityModel.TraversalRefinementsSpecified = true;
            stabilityModel.MaxGridMoves = domainStabilityModel.MaxGridMoves;
            stabilityModel.MaxGridMovesSpecified = true;
            stabilityModel.NumberOfRefinementsTangentLines = domainStabilityModel.NumberOfRefinementsTangentLines;
            stabilityModel.NumberOfRefinementsTangentLinesSpecified = true;
            stabilityModel.NumberOfRefinementsGrid = domainStabilityModel.NumberOfRefinementsGrid;
            stabilityModel.NumberOfRefinementsGridSpecified = true;
        }

        /// <summary>
        /// Creates one input stage per domain stage and fills it in place. The caller sizes the
        /// target array to the domain count, so index i stays in range.
        /// </summary>
        private static void TransferConstructionStages(IList<ConstructionStage> domainConstructionStages, ConstructionStageInputType[] constructionStages, Dictionary<Object, Int32> keyDictionary)
        {
            for (int i = 0; i < domainConstructionStages.Count; i++)
            {
                constructionStages[i] = new ConstructionStageInputType();
                TransferConstructionStage(domainConstructionStages[i], constructionStages[i], keyDictionary);
            }
        }

        /// <summary>
        /// Converts one stage. Several steps register objects: the soil profile registers its
        /// points, curves, loops, surfaces and layers; the earthquake, uniform loads, yield stress
        /// points and waternet lines register themselves. The consolidation matrix is converted
        /// last and looks up both of its ends, so every object it names must already be registered,
        /// whether by an earlier step of this stage, by an earlier stage or by TransferSoils.
        /// </summary>
        private static void TransferConstructionStage(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage, Dictionary<Object, Int32> keyDictionary)
        {
            TransferSoilProfile(domainConstructionStage, constructionStage, keyDictionary);
            TransferEarthQuake(domainConstructionStage, constructionStage, keyDictionary);
            TransferLineLoads(domainConstructionStage, constructionStage);
            TransferUniformLoads(domainConstructionStage, constructionStage, keyDictionary);
            TransferTreeOnSlopes(domainConstructionStage, constructionStage);
            TransferForbiddenLines(domainConstructionStage, constructionStage);
            TransferGeotextiles(domainConstructionStage, constructionStage);
            TransferNails(domainConstructionStage, constructionStage);
            TransferYieldStressLines(domainConstructionStage, constructionStage, keyDictionary);
            TransferPreconsolidationStresses(domainConstructionStage, constructionStage);

            WaternetType inputWaternet;
            // The waternet comes back through the out parameter. It is null when the stage's
            // current waternet is null, and in that case the stage's Waternet stays null.
            TransferWaternet(domainConstructionStage.GeotechnicsData.CurrentWaternet, out inputWaternet, keyDictionary);
            constructionStage.Waternet = inputWaternet;

            // Uplift multiplication factors are copied as plain pairs and use no keys.
            TransferMultiplicationFactorsCPhiForUplift(domainConstructionStage, constructionStage);
            // Fixed soil stresses look up each soil's key. That lookup works because TransferSoils
            // registered all soils before any stage was converted.
            TransferFixedSoilStresses(domainConstructionStage, constructionStage, keyDictionary);
            TransferConsolidationMatrix(domainConstructionStage, constructionStage, keyDictionary);
        }

        /// <summary>
        /// A null SoilStresses list leaves FixedSoilStresses unset. A non-null list always produces
        /// an array, which may be empty.
        /// </summary>
        private static void TransferFixedSoilStresses(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage, Dictionary<object, int> keyDictionary)
        {
            if (domainConstructionStage.SoilStresses == null)
            {
                return;
            }

            var fixedSoilStresses = new List<FixedSoilStressType>();
            foreach (var soilStress in domainConstructionStage.SoilStresses)
            {
                // Entries with TopBottom set are skipped, and only the centre POP is written for
                // the rest. For example, three soil stresses with one marked TopBottom give an
                // array of two.
                if (soilStress.TopBottom) continue;

                fixedSoilStresses.Add(new FixedSoilStressType
                                      {
                                          Soil = keyDictionary[soilStress.Soil],
                                          POP = soilStress.CenterStressValue.POP
                                      });
            }
            // ToArray is used because the number of kept entries is known only after filtering,
            // unlike the other transfers here that size their arrays up front.
            constructionStage.FixedSoilStresses = fixedSoilStresses.ToArray();
        }

        /// <summary>
        /// Copies each preconsolidation stress as a point plus its value. A null collection leaves
        /// the field unset, and an empty one gives an empty array.
        /// </summary>
        private static void TransferPreconsolidationStresses(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage)
        {
            if (domainConstructionStage.PreconsolidationStresses != null)
            {
                constructionStage.PreconsolidationStresses = new PreconsolidationStressType[domainConstructionStage.PreconsolidationStresses.Count];
                // A manual index is used because the collection is walked with foreach. The array
                // has exactly Count slots, so i never goes out of range.
                var i = 0;
                foreach (PreConsolidationStress preconsolidationStress in domainConstructionStage.PreconsolidationStresses)
                {
                    constructionStage.PreconsolidationStresses[i] = new PreconsolidationStressType
                    {
                        Point = new Point2DType {X = preconsolidationStress.X, Z = preconsolidationStress.Z},
                        StressValue = preconsolidationStress.StressValue
                    };
                    i++;
                }
            }
        }

        /// <summary>
        /// Writes one entry per consolidation value, with both ends of the entry given as keys.
        /// </summary>
        private static void TransferConsolidationMatrix(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage, Dictionary<object, int> keyDictionary)
        {
            DegreeofConsolidationMatrix consolidationMatrix = domainConstructionStage.ConsolidationMatrix;
            // A null matrix or a matrix with no values leaves ConsolidationValues unset (null)
            // rather than empty. Fixed soil stresses behave differently and give an empty array
            // for an empty list.
            if (consolidationMatrix != null && consolidationMatrix.ConsolidationValues.Count > 0)
            {
                constructionStage.ConsolidationValues = new ConsolidationValuesTypeConsolidationValue[consolidationMatrix.ConsolidationValues.Count];
                var i = 0;
                foreach (var consolidationValue in consolidationMatrix.ConsolidationValues)
                {
                    // Both ends are read with the dictionary indexer. An object that nothing
                    // registered earlier makes this throw KeyNotFoundException.
                    constructionStage.ConsolidationValues[i] = new ConsolidationValuesTypeConsolidationValue
                                                               {
                                                                   Consolidator = keyDictionary[consolidationValue.Consolidator],
                                                                   Consolidated = keyDictionary[consolidationValue.Consolidated],
                                                                   Value = consolidationValue.Value
                                                               };
                    i++;
                }
            }
        }

        private static void TransferMultiplicationFactorsCPhiForUplift(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage)
        {
            // Count is read directly, so the list is expected to be non-null. An empty list leaves
            // the output field unset.
            if (domainConstructionStage.MultiplicationFactorsCPhiForUpliftList.Count > 0)
            {
                constructionStage.MultiplicationFactorsCPhiForUplift = new MultiplicationFactorsCPhiForUpliftTypeMultiplicationFactorCPhiForUplift[domainConstructionStage.MultiplicationFactorsCPhiForUpliftList.Count];
                for (var i = 0; i < domainConstructionStage.MultiplicationFactorsCPhiForUpliftList.Count; i++)
                {
                    constructionStage.MultiplicationFactorsCPhiForUplift[i] = new MultiplicationFactorsCPhiForUpliftTypeMultiplicationFactorCPhiForUplift
                                                                              {
                                                                                  UpliftFactor = domainConstructionStage.MultiplicationFactorsCPhiForUpliftList[i].UpliftFactor,
                                                                                  MultiplicationFactor = domainConstructionStage.MultiplicationFactorsCPhiForUpliftList[i].MultiplicationFactor
                                                                              };
                }
            }
        }

        /// <summary>
        /// Builds the waternet in three parts: the phreatic line, the listed head lines, and the
        /// waternet lines. Each waternet line refers to its head line by key. Keys go into the
        /// shared dictionary, so they stay visible to later stages and to the caller.
        /// </summary>
        private static void TransferWaternet(Waternet waternet, out WaternetType inputWaternet, Dictionary<object, int> keyDictionary)
        {
            // The out parameter is given null first, so a null domain waternet returns null rather
            // than leaving the value unassigned.
            inputWaternet = null;
            if (waternet != null)
            {
                inputWaternet = new WaternetType
                                {
                                    Name = waternet.Name,
                                    UnitWeightWaterSpecified = true,
                                    UnitWeightWater = waternet.UnitWeightWater
                                };
                // The phreatic line is written only when it exists and has at least one point;
                // otherwise PhreaticLine stays null. When written, it is registered, so a waternet
                // line that names the same object as its head line finds the key and does not
                // append a copy.
                if (waternet.PhreaticLine != null && waternet.PhreaticLine.Count > 0)
                {
                    inputWaternet.PhreaticLine = new HeadLineType();
                    inputWaternet.PhreaticLine.WaternetLine = new WaternetLineType();
                    CopyGeometryPointStringToWaternetLine(waternet.PhreaticLine, inputWaternet.PhreaticLine.WaternetLine);

                    keyDictionary.AddKey(waternet.PhreaticLine);
                    inputWaternet.PhreaticLine.Key = keyDictionary[waternet.PhreaticLine];
                }

                // HeadLines starts as an empty array. This means a non-null waternet always
                // produces a HeadLines array, and Array.Resize below always has a non-null array
                // to grow.
                inputWaternet.HeadLines = new HeadLineType[0];
                // All listed head lines are registered, in list order, before any waternet line is
                // processed, so the lookups by waternet lines below find them.
                if (waternet.HeadLineList != null && waternet.HeadLineList.Count > 0)
                {
                    inputWaternet.HeadLines = new HeadLineType[waternet.HeadLineList.Count];
                    for (int i = 0; i < waternet.HeadLineList.Count; i++)
                    {
                        HeadLine domainHeadLine = waternet.HeadLineList[i];
                        HeadLineType inputHeadLine = new HeadLineType();
                        TransferHeadLine(keyDictionary, domainHeadLine, inputHeadLine);
                        inputWaternet.HeadLines[i] = inputHeadLine;
                    }
                }

                // WaternetLines stays null when the domain list is null or empty. This differs
                // from HeadLines, which is always at least an empty array.
                if (waternet.WaternetLineList != null && waternet.WaternetLineList.Count > 0)
                {
                    inputWaternet.WaternetLines = new WaternetTypeWaternetLine[waternet.WaternetLineList.Count];
                    for (int i = 0; i < waternet.WaternetLineList.Count; i++)
                    {
                        inputWaternet.WaternetLines[i] = new WaternetTypeWaternetLine();
                        CopyGeometryPointStringToWaternetLine(waternet.WaternetLineList[i], inputWaternet.WaternetLines[i]);

                        // A waternet line without a head line keeps AssociatedHeadLineSpecified
                        // false and gets no AssociatedHeadLine key.
                        if (waternet.WaternetLineList[i].HeadLine != null)
                        {
                            inputWaternet.WaternetLines[i].AssociatedHeadLineSpecified = true;

                            GeometryPointString geometryPointString = waternet.WaternetLineList[i].HeadLine;

                            // A head line that is not yet in the dictionary (not listed in this
                            // waternet, not the phreatic line, and not registered by an earlier
                            // stage) is registered here and appended to HeadLines. For example,
                            // with two listed head lines and one waternet line pointing at an
                            // unlisted head line, HeadLines grows to three and the new entry is at
                            // index 2. A second waternet line that points at the same head line
                            // then finds it registered and appends nothing.
                            if (!keyDictionary.ContainsKey(geometryPointString))
                            {
                                // Add missing head lines
                                HeadLineType inputHeadLine = new HeadLineType();
                                TransferHeadLine(keyDictionary, geometryPointString, inputHeadLine);
                                // The new length is one more than the current one, because exactly
                                // one head line is appended per missing reference.
                                int num = inputWaternet.HeadLines.Length + 1;
                                HeadLineType[] array = inputWaternet.HeadLines;
                                // Array.Resize creates a new array and updates only the local
                                // variable, so the result has to be assigned back to HeadLines
                                // below.
                                Array.Resize(ref array, num);
                                array[num - 1] = inputHeadLine;
                                inputWaternet.HeadLines = array;
                            }

                            // The lookup succeeds whether the head line was registered earlier or
                            // just above.
                            inputWaternet.WaternetLines[i].AssociatedHeadLine = keyDictionary[geometryPointString];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers the head line, copies its name and points, and stores its key. The lookup in
        /// the last line relies on AddKey having put the object into the dictionary.
        /// </summary>
        private static void TransferHeadLine(Dictionary<object, int> keyDictionary,
                                             GeometryPointString domainHeadLine,
                                             HeadLineType inputHeadLine)
        {
            keyDictionary.AddKey(domainHeadLine);
            inputHeadLine.WaternetLine = new WaternetLineType();
            CopyGeometryPointStringToWaternetLine(domainHeadLine, inputHeadLine.WaternetLine);
            inputHeadLine.Key = keyDictionary[domainHeadLine];
        }

        /// <summary>
        /// Copies the name and each point's X and Z, in order. A point string with Count zero gives
        /// an empty Points array. The loop reads Points[i] for every i below Count.
        /// </summary>
        private static void CopyGeometryPointStringToWaternetLine(GeometryPointString geometryPointString,
                                                                  WaternetLineType inputWaternetLine)
        {
            inputWaternetLine.Name = geometryPointString.Name;
            inputWaternetLine.Points = new Point2DType[geometryPointString.Count];
            // Only X and Z are copied, because the input point type has just those two
            // coordinates.
            for (int i = 0; i < geometryPointString.Count; i++)
            {
                inputWaternetLine.Points[i] = new Point2DType
                                              {
                                                  X = geometryPointString.Points[i].X,
                                                  Z = geometryPointString.Points[i].Z
                                              };
            }
        }

        /// <summary>
        /// Copies the stage's geometry and soil layers, all keyed. The method returns without
        /// creating a SoilProfile when the profile, geometry data, its points or the profile's
        /// surfaces are missing, or when the geometry data has three or fewer points. For example,
        /// with exactly three points the stage's SoilProfile stays null.
        /// </summary>
        private static void TransferSoilProfile(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage, Dictionary<object, Int32> keyDictionary)
        {
            if (domainConstructionStage.SoilProfile == null ||
                domainConstructionStage.GeometryData == null ||
                domainConstructionStage.GeometryData.Points == null ||
                domainConstructionStage.GeometryData.Points.Count <= 3 ||
                domainConstructionStage.SoilProfile.Surfaces == null)
            {
                return;
            }

            constructionStage.SoilProfile = new SoilProfileType();

            constructionStage.SoilProfile.Geometry = new GeometryType();
            GeometryData geometry = domainConstructionStage.SoilProfile.Geometry;
            // The order of these four calls is required. Curves look up point keys, loops look up
            // curve keys, and surfaces look up loop keys; calling any of them earlier would throw
            // KeyNotFoundException.
            TransferGeometryPoints(constructionStage, geometry, keyDictionary);
            TransferGeometryCurves(constructionStage, geometry, keyDictionary);
            TransferGeometryLoops(constructionStage, geometry, keyDictionary);
            TransferGeometrySurfaces(constructionStage, geometry, keyDictionary);

            // Soil layers are converted after the geometry surfaces, because each layer looks up
            // the key of its GeometrySurface.
            IList<SoilLayer2D> soilLayer2DList = domainConstructionStage.SoilProfile.Surfaces;
            constructionStage.SoilProfile.SoilSurfaces = new SoilSurfaceType[soilLayer2DList.Count];
            var soilSurfaceIndex = 0;
            foreach (var soilLayer2D in soilLayer2DList)
            {
                // Each layer is registered before its key is read. GeometrySurface and Soil are
                // looked up with the indexer and need the surfaces registered just above and the
                // soils registered by TransferSoils.
                keyDictionary.AddKey(soilLayer2D);
                // The interpolation model is always converted, but it is marked as specified only
                // for Automatic or Wti2017. For any other value the flag is false and the
                // serializer leaves the field out.
                constructionStage.SoilProfile.SoilSurfaces[soilSurfaceIndex] = new SoilSurfaceType
                {
                    Name = soilLayer2D.Name,
                    Key = keyDictionary[soilLayer2D],
                    GeometrySurface = keyDictionary[soilLayer2D.GeometrySurface],
                    Soil = keyDictionary[soilLayer2D.Soil],
                    IsAquifer = soilLayer2D.IsAquifer,
                    WaterPressureInterpolationModelSpecified = soilLayer2D.WaterpressureInterpolationModel == WaterpressureInterpolationModel.Automatic ||
                                                               soilLayer2D.WaterpressureInterpolationModel == WaterpressureInterpolationModel.Wti2017,
                    WaterPressureInterpolationModel = soilLayer2D.WaterpressureInterpolationModel.ConvertToInputType(),
                };
                // The index follows the foreach position, so SoilSurfaces keeps the same order as
                // the domain Surfaces list.
                ++soilSurfaceIndex;
            }
        }

        /// <summary>
        /// Writes each geometry surface with its own key, the key of its outer loop and one entry
        /// per inner loop. Loops must already be registered. A surface with no inner loops gets an
        /// empty InnerLoops array.
        /// </summary>
        private static void TransferGeometrySurfaces(
            ConstructionStageInputType constructionStage, GeometryData geometry, Dictionary<object, Int32> keyDictionary)
        {
            constructionStage.SoilProfile.Geometry.GeometrySurfaces = new GeometrySurfaceType[geometry.Surfaces.Count];
            var geometrySurfaceIndex = 0;
            foreach (var geometrySurface in geometry.Surfaces)
            {
                // The surface is registered here, and TransferSoilProfile later uses that key when
                // soil layers look up their GeometrySurface.
                keyDictionary.AddKey(geometrySurface);
                constructionStage.SoilProfile.Geometry.GeometrySurfaces[geometrySurfaceIndex] = new GeometrySurfaceType
                {
                    Key = keyDictionary[geometrySurface],
                    OuterLoop = keyDictionary[geometrySurface.OuterLoop],
                    InnerLoops = new GeometrySurfaceTypeInnerLoop[geometrySurface.InnerLoops.Count]
                };
                var innerLoopIndex = 0;
                // Inner loops are written as keys in their domain order, and each one must be a
                // loop registered by TransferGeometryLoops.
                foreach (var innerLoop in geometrySurface.InnerLoops)
                {
                    constructionStage.SoilProfile.Geometry.GeometrySurfaces[geometrySurfaceIndex].InnerLoops[innerLoopIndex] =
                        new GeometrySurfaceTypeInnerLoop
                        {
                            Loop = keyDictionary[innerLoop]
                        };
                    innerLoopIndex++;
                }
                geometrySurfaceIndex++;
            }
        }

        /// <summary>
        /// Writes each loop as its own key plus the keys of its curves, in list order. Curves must
        /// already be registered by TransferGeometryCurves, and a loop with no curves gets an empty
        /// Curves array.
        /// </summary>
        private static void TransferGeometryLoops(
            ConstructionStageInputType constructionStage, GeometryData geometry, Dictionary<object, Int32> keyDictionary)
        {
            constructionStage.SoilProfile.Geometry.Loops = new LoopType[geometry.Loops.Count];
            var loopIndex = 0;
            foreach (var geometryLoop in geometry.Loops)
            {
                // Loops are registered here so that TransferGeometrySurfaces, which runs next, can
                // resolve the outer and inner loops.
                keyDictionary.AddKey(geometryLoop);
                constructionStage.SoilProfile.Geometry.Loops[loopIndex] = new LoopType
                {
                    Key = keyDictionary[geometryLoop],
                    Curves = new LoopTypeCurve[geometryLoop.CurveList.Count]
                };
                var curveIndex1 = 0;
                foreach (var curve in geometryLoop.CurveList)
                {
                    constructionStage.SoilProfile.Geometry.Loops[loopIndex].Curves[curveIndex1] =
                        new LoopTypeCurve
                        {
                            Curve = keyDictionary[curve]
                        };
                    curveIndex1++;
                }
                loopIndex++;
            }
        }

        /// <summary>
        /// Writes each curve as its own key plus the keys of its head and end points. Both points
        /// must already be registered by TransferGeometryPoints, or the indexer throws.
        /// </summary>
        private static void TransferGeometryCurves(
            ConstructionStageInputType constructionStage, GeometryData geometry, Dictionary<object, Int32> keyDictionary)
        {
            constructionStage.SoilProfile.Geometry.Curves = new CurveType[geometry.Curves.Count];
            var curveIndex2 = 0;
            foreach (var curve in geometry.Curves)
            {
                // Curves are registered here so that TransferGeometryLoops can resolve the curves
                // of each loop.
                keyDictionary.AddKey(curve);
                constructionStage.SoilProfile.Geometry.Curves[curveIndex2] = new CurveType
                {
                    Key = keyDictionary[curve],
                    HeadPoint = keyDictionary[curve.HeadPoint],
                    EndPoint = keyDictionary[curve.EndPoint]
                };
                curveIndex2++;
            }
        }

        /// <summary>
        /// Registers and writes every geometry point with its coordinates. This step has no lookups
        /// of its own, which is why it runs first among the geometry transfers.
        /// </summary>
        private static void TransferGeometryPoints(
            ConstructionStageInputType constructionStage, GeometryData geometry, Dictionary<object, Int32> keyDictionary)
        {
            constructionStage.SoilProfile.Geometry.Points = new PointType[geometry.Points.Count];
            var pointIndex = 0;
            foreach (var geometryPoint in geometry.Points)
            {
                keyDictionary.AddKey(geometryPoint);
                constructionStage.SoilProfile.Geometry.Points[pointIndex] = new PointType
                {
                    Key = keyDictionary[geometryPoint],
                    X = geometryPoint.X,
                    Z = geometryPoint.Z
                };
                pointIndex++;
            }

            // The extent written is the smallest and largest point X plus the smallest point Z. No
            // top value is written.
            constructionStage.SoilProfile.Geometry.Left = geometry.MinGeometryPointsX;
            constructionStage.SoilProfile.Geometry.Right = geometry.MaxGeometryPointsX;
            constructionStage.SoilProfile.Geometry.Bottom = geometry.MinGeometryPointsZ;
        }

        /// <summary>
        /// Converts the yield stress field. Line points are plain coordinates, while each stress
        /// point is also registered and keyed. A null field leaves the output field unset.
        /// </summary>
        private static void TransferYieldStressLines(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage, Dictionary<Object, Int32> keyDictionary)
        {
            if (domainConstructionStage.YieldStressField != null)
            {
                constructionStage.YieldStressField = new YieldStressField
                                                     {
                                                         InterpolationType = domainConstructionStage.YieldStressField.InterpolationType.ConvertToInputType()
                                                     };

                YieldStressField yieldStressField = constructionStage.YieldStressField;
                // The lines array is sized to the domain list, and each slot is filled by index in
                // the loop below.
                yieldStressField.YieldStressLines = new YieldStressLineType[domainConstructionStage.YieldStressField.YieldStressLines.Count];

                for (int yieldStressLineIndex = 0; yieldStressLineIndex < domainConstructionStage.YieldStressField.YieldStressLines.Count; yieldStressLineIndex++)
                {
                    YieldStressLine domainYieldStressLine = domainConstructionStage.YieldStressField.YieldStressLines[yieldStressLineIndex];

                    // Both point arrays are sized up front from the domain counts, and the two
                    // loops below fill them by index.
                    yieldStressField.YieldStressLines[yieldStressLineIndex] = new YieldStressLineType
                                                                              {
                                                                                  LinePoints = new Point2DType[domainYieldStressLine.Points.Count],
                                                                                  StressPoints = new YieldStressPointType[domainYieldStressLine.StressPoints.Count],
                                                                                  Priority = domainYieldStressLine.Priority.ConvertToInputType()
                                                                              };

                    for (int pointIndex = 0; pointIndex < domainYieldStressLine.Points.Count; pointIndex++)
                    {
                        yieldStressField.YieldStressLines[yieldStressLineIndex].LinePoints[pointIndex] = new Point2DType
                                                                                                         {
                                                                                                             X = domainYieldStressLine.Points[pointIndex].X,
                                                                                                             Z = domainYieldStressLine.Points[pointIndex].Z
                                                                                                         };
                    }

                    for (int yieldStressPointIndex = 0; yieldStressPointIndex < domainYieldStressLine.StressPoints.Count; yieldStressPointIndex++)
                    {
                        YieldStressPoint domainYieldStressPoint = domainYieldStressLine.StressPoints[yieldStressPointIndex];

                        // Stress points are registered here, which makes their keys available to
                        // any later lookup in this stage, such as the consolidation matrix.
                        keyDictionary.AddKey(domainYieldStressPoint);
                        yieldStressField.YieldStressLines[yieldStressLineIndex].StressPoints[yieldStressPointIndex] = new YieldStressPointType
                                                                                                                      {
                                                                                                                          Key = keyDictionary[domainYieldStressPoint],
                                                                                                                          X = domainYieldStressPoint.X,
                                                                                                                          Z = domainYieldStressPoint.Z,
                                                                                                                          AboveLine = domainYieldStressPoint.AboveLine,
                                                                                                                          BelowLine = domainYieldStressPoint.BelowLine,
                                                                                                                      };
                        // The stored value is computed by GetValue using the field's interpolation
                        // type, so the same domain point may give a different value depending on
                        // that setting.
                        yieldStressField.YieldStressLines[yieldStressLineIndex].StressPoints[yieldStressPointIndex].Value = domainYieldStressPoint.GetValue(domainConstructionStage.YieldStressField.InterpolationType);
                    }
                }
            }
        }

        /// <summary>
        /// Copies each nail's scalar properties and its two stress curves. A null Nails list leaves
        /// the output unset.
        /// </summary>
        private static void TransferNails(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage)
        {
            if (domainConstructionStage.Nails != null)
            {
                constructionStage.Nails = new ConstructionStageInputTypeNail[domainConstructionStage.Nails.Count];

                for (int nailIndex = 0; nailIndex < domainConstructionStage.Nails.Count; nailIndex++)
                {
                    Nail domainNail = domainConstructionStage.Nails[nailIndex];
                    ConstructionStageInputTypeNail nail = new ConstructionStageInputTypeNail();

                    nail.Name = domainNail.Name;
                    nail.X = domainNail.X;
                    nail.Z = domainNail.Z;
                    nail.HorizontalSpacing = domainNail.HorizontalSpacing;
                    nail.Length = domainNail.Length;
                    nail.DiameterNail = domainNail.DiameterNail;
                    nail.DiameterGrout = domainNail.DiameterGrout;
                    nail.CriticalAngle = domainNail.CriticalAngle;
                    nail.MaxPullForce = domainNail.MaxPullForce;
                    nail.PlasticMoment = domainNail.PlasticMoment;
                    nail.BendingStiffness = domainNail.BendingStiffness;
                    nail.UseFacing = domainNail.UseFacing;
                    nail.UseLateralStress = domainNail.UseLateralStress;
                    nail.UseShearStress = domainNail.UseShearStress;
                    nail.Direction = domainNail.Direction;

                    // Both curve objects are created for every nail, even when the domain curve is
                    // missing. Their ShearStresses arrays stay null unless the transfers below
                    // find entries.
                    nail.LateralStressCurve = new ShearStressCurveType();
                    nail.ShearStressCurve = new ShearStressCurveType();

                    // The lateral curve is filled from the domain LateralStressCurve, and the
                    // shear curve from the domain ShearStressCurve. Both use the same
                    // ShearStressType, with Sigma written as AverageStress.
                    TransferLateralStresses(domainNail, nail);
                    TransferShearStresses(domainNail, nail);
                    
                    constructionStage.Nails[nailIndex] = nail;
                }
            }
        }

        /// <summary>
        /// Copies the shear stress points as pairs of average stress and distance, in domain order.
        /// </summary>
        private static void TransferShearStresses(Nail domainNail, ConstructionStageInputTypeNail nail)
        {
            // The null-conditional chain gives null when the curve or its list is null, and null >
            // 0 is false. So a missing curve, a missing list or an empty list all skip the copy.
            if (domainNail.ShearStressCurve?.ShearStresses?.Count > 0)
            {
                nail.ShearStressCurve.ShearStresses = new ShearStressType[domainNail.ShearStressCurve.ShearStresses.Count];

                for (var index = 0; index < domainNail.ShearStressCurve.ShearStresses.Count; index++)
                {
                    nail.ShearStressCurve.ShearStresses[index] = new ShearStressType
                    {
                        AverageStress = domainNail.ShearStressCurve.ShearStresses[index].Sigma,
                        Distance = domainNail.ShearStressCurve.ShearStresses[index].Distance
                    };
                }
            }
        }

        /// <summary>
        /// Same mapping as TransferShearStresses, but it reads the domain lateral stress curve and
        /// writes into the nail's LateralStressCurve.
        /// </summary>
        private static void TransferLateralStresses(Nail domainNail, ConstructionStageInputTypeNail nail)
        {
            // A null curve, a null list or an empty list skips the copy, because the lifted
            // comparison with null is false.
            if (domainNail.LateralStressCurve?.ShearStresses?.Count > 0)
            {
                nail.LateralStressCurve.ShearStresses = new ShearStressType[domainNail.LateralStressCurve.ShearStresses.Count];

                for (var index = 0; index < domainNail.LateralStressCurve.ShearStresses.Count; index++)
                {
                    nail.LateralStressCurve.ShearStresses[index] = new ShearStressType
                    {
                        AverageStress = domainNail.LateralStressCurve.ShearStresses[index].Sigma,
                        Distance = domainNail.LateralStressCurve.ShearStresses[index].Distance
                    };
                }
            }
        }

        /// <summary>
        /// Copies each geotextile's begin and end points, its reduction-zone length and its tensile
        /// strength. A null list leaves the output unset, and nothing here is keyed.
        /// </summary>
        private static void TransferGeotextiles(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage)
        {
            if (domainConstructionStage.Geotextiles != null)
            {
                constructionStage.Geotextiles = new GeotextileType[domainConstructionStage.Geotextiles.Count];
                for (int i = 0; i < domainConstructionStage.Geotextiles.Count; i++)
                {
                    var geotextileType = new GeotextileType
                                         {
                                             BeginPoint = new Point2DType
                                                          {
                                                              X = domainConstructionStage.Geotextiles[i].BeginPoint.X,
                                                              Z = domainConstructionStage.Geotextiles[i].BeginPoint.Z
                                                          },
                                             EndPoint = new Point2DType
                                                        {
                                                            X = domainConstructionStage.Geotextiles[i].EndPoint.X,
                                                            Z = domainConstructionStage.Geotextiles[i].EndPoint.Z
                                                        },
                                             LengthOfReductionZone = domainConstructionStage.Geotextiles[i].LengthOfReductionZone,
                                             EffectiveTensileStrength = domainConstructionStage.Geotextiles[i].EffectiveTensileStrength
                                         };

                    constructionStage.Geotextiles[i] = geotextileType;
                }
            }
        }

        /// <summary>
        /// Copies each forbidden line's two end points, with the domain BeginPoint written as
        /// StartPoint. A null list leaves the output unset.
        /// </summary>
        private static void TransferForbiddenLines(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage)
        {
            if (domainConstructionStage.ForbiddenLines != null)
            {
                constructionStage.ForbiddenLines = new ForbiddenLinesTypeForbiddenLine[domainConstructionStage.ForbiddenLines.Count];
                for (int i = 0; i < domainConstructionStage.ForbiddenLines.Count; i++)
                {
                    var forbiddenLine = new ForbiddenLinesTypeForbiddenLine
                                        {
                                            StartPoint = new Point2DType
                                                         {
                                                             X = domainConstructionStage.ForbiddenLines[i].BeginPoint.X,
                                                             Z = domainConstructionStage.ForbiddenLines[i].BeginPoint.Z
                                                         },
                                            EndPoint = new Point2DType
                                            {
                                                X = domainConstructionStage.ForbiddenLines[i].EndPoint.X,
                                                Z = domainConstructionStage.ForbiddenLines[i].EndPoint.Z
                                            }
                                        };

                    constructionStage.ForbiddenLines[i] = forbiddenLine;
                }
            }
        }

        /// <summary>
        /// Copies each tree's position, root zone width, wind force and distribution angle into the
        /// TreesOnSlope array. A null list leaves the output unset.
        /// </summary>
        private static void TransferTreeOnSlopes(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage)
        {
            if (domainConstructionStage.TreeOnSlopes != null)
            {
                constructionStage.TreesOnSlope = new TreeOnSlopeType[domainConstructionStage.TreeOnSlopes.Count];
                for (int i = 0; i < domainConstructionStage.TreeOnSlopes.Count; i++)
                {
                    var tree = new TreeOnSlopeType
                               {
                                   Name = domainConstructionStage.TreeOnSlopes[i].Name,
                                   X = domainConstructionStage.TreeOnSlopes[i].X,
                                   Z = domainConstructionStage.TreeOnSlopes[i].Z,
                                   WidthOfRootZone = domainConstructionStage.TreeOnSlopes[i].WidthOfRootZone,
                                   WindForce = domainConstructionStage.TreeOnSlopes[i].WindForce,
                                   AngleOfDistribution = domainConstructionStage.TreeOnSlopes[i].AngleOfDistribution
                               };

                    constructionStage.TreesOnSlope[i] = tree;
                }
            }
        }

        /// <summary>
        /// Copies the uniform loads. Unlike line loads, each uniform load is registered and written
        /// with its key. A null list leaves the output unset.
        /// </summary>
        private static void TransferUniformLoads(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage, Dictionary<Object, Int32> keyDictionary)
        {
            if (domainConstructionStage.UniformLoads != null)
            {
                constructionStage.UniformLoads = new UniformLoadType[domainConstructionStage.UniformLoads.Count];
                for (int i = 0; i < domainConstructionStage.UniformLoads.Count; i++)
                {
                    // The load is registered before its key is read, so the lookup in the
                    // initializer below finds it.
                    keyDictionary.AddKey(domainConstructionStage.UniformLoads[i]);
                    var uniformLoad = new UniformLoadType
                                      {
                                          Key = keyDictionary[domainConstructionStage.UniformLoads[i]],
                                          Name = domainConstructionStage.UniformLoads[i].Name,
                                          XStart = domainConstructionStage.UniformLoads[i].XStart,
                                          XEnd = domainConstructionStage.UniformLoads[i].XEnd,
                                          Pressure = domainConstructionStage.UniformLoads[i].Pressure,
                                          DistributionAngle = domainConstructionStage.UniformLoads[i].DistributionAngle
                                      };

                    constructionStage.UniformLoads[i] = uniformLoad;
                }
            }
        }

        /// <summary>
        /// Copies the line loads, which carry no key. The domain ZCentre is written to YCentre. A
        /// null list leaves the output unset.
        /// </summary>
        private static void TransferLineLoads(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage)
        {
            if (domainConstructionStage.LineLoads != null)
            {
                constructionStage.LineLoads = new LineLoadType[domainConstructionStage.LineLoads.Count];
                for (int i = 0; i < domainConstructionStage.LineLoads.Count; i++)
                {
                    var lineLoad = new LineLoadType
                                   {
                                       Name = domainConstructionStage.LineLoads[i].Name,
                                       XCentre = domainConstructionStage.LineLoads[i].XCentre,
                                       YCentre = domainConstructionStage.LineLoads[i].ZCentre,
                                       Force = domainConstructionStage.LineLoads[i].Force,
                                       DirectionAngle = domainConstructionStage.LineLoads[i].DirectionAngle,
                                       DistributionAngle = domainConstructionStage.LineLoads[i].DistributionAngle
                                   };

                    constructionStage.LineLoads[i] = lineLoad;
                }
            }
        }

        /// <summary>
        /// Registers the earthquake and writes its key and three factors. The domain
        /// HorizontalQuakeFactor and VerticalQuakeFactor become HorizontalFactor and
        /// VerticalFactor.
        /// </summary>
        private static void TransferEarthQuake(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage, Dictionary<Object, Int32> keyDictionary)
        {
            if (domainConstructionStage.Earthquake != null)
            {
                keyDictionary.AddKey(domainConstructionStage.Earthquake);
                constructionStage.Earthquake = new EarthquakeType
                                               {
                                                   Key = keyDictionary[domainConstructionStage.Earthquake],
                                                   FreeWaterFactor = domainConstructionStage.Earthquake.FreeWaterFactor,
                                                   HorizontalFactor = domainConstructionStage.Earthquake.HorizontalQuakeFactor,
                                                   VerticalFactor = domainConstructionStage.Earthquake.VerticalQuakeFactor
                                               };
            }
        }

        /// <summary>
        /// Fills exactly one slip-plane block chosen by the domain model option: Bishop-type
        /// options get the calculation circle, Uplift-Van gets the two grids, and Spencer gets the
        /// fixed slip planes.
        /// </summary>
        private static void TransferSlipPlanes(StabilityModel stabilityModel, StabilityInputType stabilityInputType)
        {
            switch (stabilityModel.ModelOption)
            {
                case ModelOptions.BishopCircle:
                case ModelOptions.BishopUpliftVan:
                    stabilityInputType.BishopCalculationCircle = new BishopCalculationCircle();
                    TransferBishopCalculationCircle(stabilityModel.SlipCircle, stabilityInputType.BishopCalculationCircle);
                    break;
                case ModelOptions.UpliftVan:
                    stabilityInputType.UpliftVanCalculationGrid = new UpliftVanCalculationGridType();
                    TransferUpliftVanCalculationGrid(stabilityModel.SlipPlaneUpliftVan, stabilityInputType.UpliftVanCalculationGrid);
                    break;
                case ModelOptions.Spencer:
                    stabilityInputType.SpencerSlipPlanes = new SpencerSlipPlanesType();
                    TransferSpencerSlipPlanes(stabilityModel.SpencerSlipPlanes, stabilityInputType.SpencerSlipPlanes);
                    break;
                default:
                    // Any other option throws before the constraints are copied, and this also
                    // ends CreateStabilityInput.
                    throw new ArgumentException($"Model '{stabilityModel.ModelOption}' is not supported");
            }

            // Constraints are copied for every supported option, not only one model type.
            TransferSlipPlaneConstraints(stabilityModel, stabilityInputType);
        }

        /// <summary>
        /// A null constraints object leaves the output unset. The domain left and right bounds
        /// become the entry and exit bounds: XLeftMin and XLeftMax go to XEntryMin and XEntryMax,
        /// and XRightMin and XRightMax go to XExitMin and XExitMax.
        /// </summary>
        private static void TransferSlipPlaneConstraints(StabilityModel stabilityModel, StabilityInputType stabilityInput)
        {
            if (stabilityModel.SlipPlaneConstraints != null)
            {
                stabilityInput.SlipPlaneConstraints = new SlipPlaneConstraintsType
                                                      {
                                                          SlipPlaneMinLength = stabilityModel.SlipPlaneConstraints.SlipPlaneMinLength,
                                                          SlipPlaneMinDepth = stabilityModel.SlipPlaneConstraints.SlipPlaneMinDepth,
                                                          XEntryMin = stabilityModel.SlipPlaneConstraints.XLeftMin,
                                                          XEntryMax = stabilityModel.SlipPlaneConstraints.XLeftMax,
                                                          XExitMin = stabilityModel.SlipPlaneConstraints.XRightMin,
                                                          XExitMax = stabilityModel.SlipPlaneConstraints.XRightMax,
                                                      };
            }
        }

        /// <summary>
        /// The first domain slip plane becomes the lower plane and the second becomes the upper
        /// plane. Any further planes are not copied. An empty list leaves both planes null, and the
        /// list itself is expected to be non-null.
        /// </summary>
        private static void TransferSpencerSlipPlanes(IList<SpencerSlipPlane> spencerSlipPlanes, SpencerSlipPlanesType inputSpencerSlipPlanes)
        {
            if (spencerSlipPlanes.Count > 0)
            {
                inputSpencerSlipPlanes.LowerSlipPlane = new Point2DType[spencerSlipPlanes[0].Count];
                for (int i = 0; i < spencerSlipPlanes[0].Count; i++)
                {
                    inputSpencerSlipPlanes.LowerSlipPlane[i] = new Point2DType
                                                               {
                                                                   X = spencerSlipPlanes[0].Points[i].X,
                                                                   Z = spencerSlipPlanes[0].Points[i].Z
                                                               };
                }
                // With exactly one domain plane, UpperSlipPlane stays null.
                if (spencerSlipPlanes.Count > 1)
                {
                    inputSpencerSlipPlanes.UpperSlipPlane = new Point2DType[spencerSlipPlanes[1].Count];
                    for (int i = 0; i < spencerSlipPlanes[1].Count; i++)
                    {
                        inputSpencerSlipPlanes.UpperSlipPlane[i] = new Point2DType
                                                                   {
                                                                       X = spencerSlipPlanes[1].Points[i].X,
                                                                       Z = spencerSlipPlanes[1].Points[i].Z
                                                                   };
                    }
                }
            }
        }

        /// <summary>
        /// Copies the left and right search grids field by field. Tangent lines are written as a
        /// plain array of heights, in the order the boundary heights are enumerated.
        /// </summary>
        private static void TransferUpliftVanCalculationGrid(SlipPlaneUpliftVan slipPlaneUpliftVan, UpliftVanCalculationGridType upliftVanCalculationGrid)
        {
            upliftVanCalculationGrid.LeftGrid = new CalculationGridType
                                                {
                                                    GridXLeft = slipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft,
                                                    GridXRight = slipPlaneUpliftVan.SlipPlaneLeftGrid.GridXRight,
                                                    GridZTop = slipPlaneUpliftVan.SlipPlaneLeftGrid.GridZTop,
                                                    GridZBottom = slipPlaneUpliftVan.SlipPlaneLeftGrid.GridZBottom,
                                                    GridXNumber = slipPlaneUpliftVan.SlipPlaneLeftGrid.GridXNumber,
                                                    GridZNumber = slipPlaneUpliftVan.SlipPlaneLeftGrid.GridZNumber
                                                };

            upliftVanCalculationGrid.RightGrid = new CalculationGridType
                                                     {
                                                         GridXLeft = slipPlaneUpliftVan.SlipPlaneRightGrid.GridXLeft,
                                                         GridXRight = slipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight,
                                                         GridZTop = slipPlaneUpliftVan.SlipPlaneRightGrid.GridZTop,
                                                         GridZBottom = slipPlaneUpliftVan.SlipPlaneRightGrid.GridZBottom,
                                                         GridXNumber = slipPlaneUpliftVan.SlipPlaneRightGrid.GridXNumber,
                                                         GridZNumber = slipPlaneUpliftVan.SlipPlaneRightGrid.GridZNumber
                                                     };
            // The heights here come from the Uplift-Van object's SlipCircleTangentLine, while
            // TransferPreprocessingModel reads its SlipPlaneTangentLine for the search-area
            // conditions.
            upliftVanCalculationGrid.TangentLines = new double[slipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights.Count];
            int tangentLineIndex = 0;

            foreach (TangentLine tangentLine in slipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights)
            {
                upliftVanCalculationGrid.TangentLines[tangentLineIndex] = tangentLine.Height;
                tangentLineIndex++;
            }
        }

        /// <summary>
        /// Copies the fixed-point setting, the grid and the tangent-line heights for a Bishop-type
        /// slip circle.
        /// </summary>
        private static void TransferBishopCalculationCircle(SlipCircle slipCircle, BishopCalculationCircle bishopCalculationCircle)
        {
            bishopCalculationCircle.UseFixedPoint = slipCircle.UseFixedPoint;
            // Both coordinate Specified flags follow UseFixedPoint, so the coordinates are written
            // only when a fixed point is in use.
            bishopCalculationCircle.FixedPointXSpecified = slipCircle.UseFixedPoint;
            bishopCalculationCircle.FixedPointZSpecified = slipCircle.UseFixedPoint;

            // FixedPoint is read only inside this branch, so it is not accessed when UseFixedPoint
            // is false.
            if (slipCircle.UseFixedPoint)
            {
                bishopCalculationCircle.FixedPointX = slipCircle.FixedPoint.XFixed;
                bishopCalculationCircle.FixedPointZ = slipCircle.FixedPoint.ZFixed;
            }

            bishopCalculationCircle.Grid = new CalculationGridType
                                           {
                                               GridXLeft = slipCircle.SlipCircleGrid.GridXLeft,
                                               GridXRight = slipCircle.SlipCircleGrid.GridXRight,
                                               GridZTop = slipCircle.SlipCircleGrid.GridZTop,
                                               GridZBottom = slipCircle.SlipCircleGrid.GridZBottom,
                                               GridXNumber = slipCircle.SlipCircleGrid.GridXNumber,
                                               GridZNumber = slipCircle.SlipCircleGrid.GridZNumber
                                           };
            // One height is written per boundary height, in enumeration order. The manual index
            // stays within the array, which is sized to that same count.
            bishopCalculationCircle.TangentLines = new double[slipCircle.SlipCircleTangentLine.BoundaryHeights.Count];
            int tangentLineIndex = 0;

            foreach (TangentLine tangentLine in slipCircle.SlipCircleTangentLine.BoundaryHeights)
            {
                bishopCalculationCircle.TangentLines[tangentLineIndex] = tangentLine.Height;
                tangentLineIndex++;
            }
        }

        /// <summary>
        /// Writes the search algorithm and the option blocks that algorithm needs.
        /// </summary>
        private static void TransferSearchAlgorithm(StabilityModel stabilityModel, StabilityInputType stabilityInputModel)
        {
            // ConvertToInputType also takes FinalizeWithLevenbergMarquardt, so one domain
            // algorithm can map to a plain variant or to a variant followed by
            // Levenberg-Marquardt.
            stabilityInputModel.SearchAlgorithm = stabilityModel.SearchAlgorithm.ConvertToInputType(stabilityModel.FinalizeWithLevenbergMarquardt);

            // The switch uses the converted value. Combined variants fill two option blocks, and a
            // value not listed fills none.
            switch (stabilityInputModel.SearchAlgorithm)
            {
                case SearchAlgorithmType.GeneticAlgorithm:
                    stabilityInputModel.GeneticAlgorithmOptions = new GeneticAlgorithmOptionsType();
                    TransferGeneticAlgorithm(stabilityModel.GeneticAlgorithmOptions, stabilityInputModel.GeneticAlgorithmOptions);
                    break;
                case SearchAlgorithmType.GeneticAlgorithmFollowedByLevenbergMarwuardt:
                    stabilityInputModel.GeneticAlgorithmOptions = new GeneticAlgorithmOptionsType();
                    TransferGeneticAlgorithm(stabilityModel.GeneticAlgorithmOptions, stabilityInputModel.GeneticAlgorithmOptions);
                    stabilityInputModel.LevenbergMarquardtOptions = new LevenbergMarquardtOptionsType();
                    TransferLevenbergMarquardtAlgorithm(stabilityModel.LevenbergMarquardtOptions, stabilityInputModel.LevenbergMarquardtOptions);
                    break;
                case SearchAlgorithmType.BeeswarmSearch:
                    stabilityInputModel.BeeswarmAlgorithmOptions = new BeeSwarmAlgorithmOptionsType();
                    TransferBeeSwarmAlgorithm(stabilityModel.BeeswarmOptions, stabilityInputModel.BeeswarmAlgorithmOptions);
                    break;
                case SearchAlgorithmType.BeeswarmSearchFollowedByLevenbergMarwuardt:
                    stabilityInputModel.BeeswarmAlgorithmOptions = new BeeSwarmAlgorithmOptionsType();
                    TransferBeeSwarmAlgorithm(stabilityModel.BeeswarmOptions, stabilityInputModel.BeeswarmAlgorithmOptions);
                    stabilityInputModel.LevenbergMarquardtOptions = new LevenbergMarquardtOptionsType();
                    TransferLevenbergMarquardtAlgorithm(stabilityModel.LevenbergMarquardtOptions, stabilityInputModel.LevenbergMarquardtOptions);
                    break;
                case SearchAlgorithmType.LevenbergMarquardt:
                    stabilityInputModel.LevenbergMarquardtOptions = new LevenbergMarquardtOptionsType();
                    TransferLevenbergMarquardtAlgorithm(stabilityModel.LevenbergMarquardtOptions, stabilityInputModel.LevenbergMarquardtOptions);
                    break;
            }
        }

        /// <summary>
        /// Copies the five Levenberg-Marquardt settings one to one.
        /// </summary>
        private static void TransferLevenbergMarquardtAlgorithm(LevenbergMarquardtOptions levenbergMarquardtOptions, LevenbergMarquardtOptionsType levenbergMarquardtOptionsType)
        {
            levenbergMarquardtOptionsType.DriftGrant = levenbergMarquardtOptions.DriftGrant;
            levenbergMarquardtOptionsType.IterationCount = levenbergMarquardtOptions.IterationCount;
            levenbergMarquardtOptionsType.ParameterCount = levenbergMarquardtOptions.ParameterCount;
            levenbergMarquardtOptionsType.Shift = levenbergMarquardtOptions.Shift;
            levenbergMarquardtOptionsType.VariableCount = levenbergMarquardtOptions.VariableCount;
        }

        /// <summary>
        /// Copies the bee swarm settings. The domain StopAfterNonImprovingGenerations is written as
        /// MaximumNonImprovingGenerations.
        /// </summary>
        private static void TransferBeeSwarmAlgorithm(BeeswarmOptions beeswarmOptions, BeeSwarmAlgorithmOptionsType beeswarmAlgorithmOptionsType)
        {
            beeswarmAlgorithmOptionsType.Delta = beeswarmOptions.Delta;
            beeswarmAlgorithmOptionsType.Beta = beeswarmOptions.Beta;
            beeswarmAlgorithmOptionsType.DifferentialWeight = beeswarmOptions.DifferentialWeight;
            beeswarmAlgorithmOptionsType.CrossOver = beeswarmOptions.CrossOver;
            beeswarmAlgorithmOptionsType.PopulationCount = beeswarmOptions.PopulationCount;
            beeswarmAlgorithmOptionsType.GenerationCount = beeswarmOptions.GenerationCount;
            beeswarmAlgorithmOptionsType.EliteCount = beeswarmOptions.EliteCount;
            beeswarmAlgorithmOptionsType.MaximumNonImprovingGenerations = beeswarmOptions.StopAfterNonImprovingGenerations;
            beeswarmAlgorithmOptionsType.Seed = beeswarmOptions.Seed;
        }

        /// <summary>
        /// Copies the genetic algorithm fractions, counts, rate and seed. The population
        /// initialization method is converted to the input enumeration.
        /// </summary>
        private static void TransferGeneticAlgorithm(GeneticAlgorithmOptions geneticAlgorithmOptions, GeneticAlgorithmOptionsType geneticAlgorithmOptionsType)
        {
            geneticAlgorithmOptionsType.CrossOverDoublePointFraction = geneticAlgorithmOptions.CrossOverDoublePointFraction;
            geneticAlgorithmOptionsType.CrossOverScatterFraction = geneticAlgorithmOptions.CrossOverScatterFraction;
            geneticAlgorithmOptionsType.CrossOverSinglePointFraction = geneticAlgorithmOptions.CrossOverSinglePointFraction;
            geneticAlgorithmOptionsType.EliteCount = geneticAlgorithmOptions.EliteCount;
            geneticAlgorithmOptionsType.GenerationCount = geneticAlgorithmOptions.GenerationCount;
            geneticAlgorithmOptionsType.MutationCreepFraction = geneticAlgorithmOptions.MutationCreepFraction;
            geneticAlgorithmOptionsType.MutationCreepReduction = geneticAlgorithmOptions.MutationCreepReduction;
            geneticAlgorithmOptionsType.MutationInverseFraction = geneticAlgorithmOptions.MutationInverseFraction;
            geneticAlgorithmOptionsType.MutationJumpFraction = geneticAlgorithmOptions.MutationJumpFraction;
            geneticAlgorithmOptionsType.MutationRate = geneticAlgorithmOptions.MutationRate;
            geneticAlgorithmOptionsType.PopulationCount = geneticAlgorithmOptions.PopulationCount;
            geneticAlgorithmOptionsType.Seed = geneticAlgorithmOptions.Seed;
            geneticAlgorithmOptionsType.InitializePopulationMethod = geneticAlgorithmOptions.InitializePopulationMethod.ConvertToInputType();
        }

        /// <summary>
        /// Registers every soil, in list order, and writes it into the slot with the same index. It
        /// must run before any construction stage, because later lookups of soil keys depend on
        /// these registrations.
        /// </summary>
        private static void TransferSoils(IList<Soil> soils, SoilType[] inputSoils, Dictionary<Object, Int32> keyDictionary)
        {
            for (var i = 0; i < soils.Count; i++)
            {
                Soil domainSoil = soils[i];

                // Each soil is registered before its key is read, so the lookup a few lines below
                // finds it.
                keyDictionary.AddKey(domainSoil);
                // The braces after this line only group the scalar assignments. They do not form
                // an object initializer.
                var inputSoil = new SoilType();
                {
                    inputSoil.Key = keyDictionary[domainSoil];
                    inputSoil.Name = domainSoil.Name;
                    inputSoil.AbovePhreaticLevel = domainSoil.AbovePhreaticLevel;
                    inputSoil.BelowPhreaticLevel = domainSoil.BelowPhreaticLevel;
                    inputSoil.Dilatancy = domainSoil.Dilatancy;
                    inputSoil.Cohesion = domainSoil.Cohesion;
                    inputSoil.FrictionAngle = domainSoil.FrictionAngle;
                    inputSoil.RatioCuPc = domainSoil.RatioCuPc;
                    inputSoil.ShearStrengthAbovePhreaticLevelModel = domainSoil.ShearStrengthAbovePhreaticLevelModel.ConvertToInputType();
                    inputSoil.ShearStrengthBelowPhreaticLevelModel = domainSoil.ShearStrengthBelowPhreaticLevelModel.ConvertToInputType();
                    inputSoil.StrengthIncreaseExponent = domainSoil.StrengthIncreaseExponent;
                    inputSoil.RheologicalCoefficient = domainSoil.RheologicalCoefficient;
                    inputSoil.RRatio = domainSoil.RRatio;

                    inputSoil.UseSoilClassification = domainSoil.UseSoilType;
                    // The classification is written even when UseSoilClassification is false; the
                    // flag above is the only thing that tells whether it applies.
                    inputSoil.SoilClassification = domainSoil.SoilType.ConvertToInputType();
                }

                // A null bond stress curve leaves BondStressCurve unset. A curve that is present
                // has its BondStresses list read directly, so that list is expected to be
                // non-null.
                if (domainSoil.BondStressCurve != null)
                {
                    inputSoil.BondStressCurve = new SoilTypeBondstress[domainSoil.BondStressCurve.BondStresses.Count];
                    for (var index = 0; index < domainSoil.BondStressCurve.BondStresses.Count; index++)
                    {
                        inputSoil.BondStressCurve[index] = new SoilTypeBondstress
                        {
                            Sigma = domainSoil.BondStressCurve.BondStresses[index].Sigma,
                            Tau = domainSoil.BondStressCurve.BondStresses[index].Tau,
                        };
                    }
                }

                // A null Su table curve leaves SuTable unset. Otherwise each point's effective
                // stress and Su are copied in order.
                if (domainSoil.SuTableCurve != null)
                {
                    inputSoil.SuTable = new SoilTypeSuTablePoint[domainSoil.SuTableCurve.SuTablePoints.Count];
                    for (var index = 0; index < domainSoil.SuTableCurve.SuTablePoints.Count; index++)
                    {
                        inputSoil.SuTable[index] = new SoilTypeSuTablePoint
                        {
                            EffectiveStress = domainSoil.SuTableCurve.SuTablePoints[index].EffectiveStress,
                            Su = domainSoil.SuTableCurve.SuTablePoints[index].Su,
                        };
                    }
                }

                // The finished soil goes into the same index as the domain soil, which keeps the
                // output array's order equal to the domain list.
                inputSoils[i] = inputSoil;
            }
        }
    }
}
