/*
 * Converts a deserialized XML input model into the kernel's domain model: a KernelModel with its
 * StabilityModel, construction stages and preprocessing model. CreateKernelModel runs a fixed
 * sequence of Transfer methods, and each one copies one input section into newly built domain
 * objects or into objects already stored on the model. A single dictionary from integer input keys
 * to created objects is passed through all of these calls. Later sections use it to resolve
 * references by key: soils, geometry points, curves, loops, surfaces, head lines, mesh points and
 * loads. Many sections reuse the object already stored under a repeated key instead of building a
 * new one. Because lookups index the dictionary directly, call order matters: soils come before
 * stages, and within a stage the geometry is built bottom-up before soil layers and consolidation
 * values refer to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.WaterMesh;
using Quarovan.MacroStability.Data;
using Quarovan.MacroStability.Io.XmlInput;
using Quarovan.MacroStability.Kernel;
using Quarovan.MacroStability.Preprocessing;
using Quarovan.SearchAlgorithms;
using Quarovan.SoilStress.Data;
using GeometryPoint = Quarovan.Geo.Common.Geometry.GeometryPoint;
using SoilType = Quarovan.MacroStability.Io.XmlInput.SoilType;

namespace Quarovan.MacroStability.Interface
{
    /// <summary>
    /// Has only constant fields, so everything one conversion needs lives in the objects and the
    /// key dictionary handed from method to method.
    /// </summary>
    public static class FillDomainFromXmlInput
    {
        /// <summary>
        /// Tolerance used by TransferConsolidationMatrix when it decides whether a consolidation
        /// value counts as equal to maxConsolidationPercentage.
        /// </summary>
        private const double consolidationAccuracy = 0.001;

        /// <summary>
        /// Full consolidation in percent. Input consolidation values within consolidationAccuracy
        /// of this number are not stored in the matrix.
        /// </summary>
        private const int maxConsolidationPercentage = 100;

        /// <summary>
        /// Reads a <see cref="FullInputModelType"/> and fills up a <see cref="KernelModel"/>.
        /// </summary>
        /// <param name="fullInputModel">The full input model.</param>
        public static KernelModel CreateKernelModel(FullInputModelType fullInputModel)
        {
            // A fresh dictionary means nothing from an earlier conversion can be reused. The
            // caller cannot read the key-to-object mapping afterwards, so use the other overload
            // when that mapping is needed.
            var keyDictionary = new Dictionary<int, object>();
            KernelModel kernelModel = CreateKernelModel(fullInputModel, keyDictionary);
            return kernelModel;
        }

        /// <summary>
        /// Reads a <see cref="FullInputModelType"/> and fills up a <see cref="KernelModel"/>.
        /// </summary>
        /// <param name="fullInputModel">The full input model.</param>
        /// <param name="keyDictionary">Dictionary that maps key to object.</param>
        public static KernelModel CreateKernelModel(FullInputModelType fullInputModel,
                                                            Dictionary<int, object> keyDictionary)
        {
            // The StabilityModel constructor reads PreprocessingInput.SearchAreaConditions before
            // the null check further down. A missing PreprocessingInput or SearchAreaConditions
            // gives no automatic search area here.
            var kernelModel = new KernelModel
            {
                StabilityModel = new StabilityModel(fullInputModel.PreprocessingInput?.SearchAreaConditions?.AutoSearchArea ?? false)
            };
            // Without a stability model every Transfer step is skipped. The caller then gets a
            // kernel model whose StabilityModel holds only its constructor state: no version info,
            // soils, stages or preprocessing data are filled.
            bool hasStabilityModel = fullInputModel.StabilityModel != null;
            if (hasStabilityModel)
            {
                // The converted option is stored first. TransferSlipPlanes later switches on the
                // input option to decide which slip plane structure to build, and throws for
                // options it does not handle, which aborts the whole conversion.
                kernelModel.StabilityModel.ModelOption = fullInputModel.StabilityModel.ModelOption.ConvertToDomainType();
                TransferVersionInfo(fullInputModel.VersionInfo, kernelModel.ModelVersionInfo);
                // Soils must be registered in the dictionary before construction stages are read.
                // Soil layers and fixed soil stresses look soils up with the plain indexer, which
                // throws KeyNotFoundException for a key that is absent.
                TransferSoils(fullInputModel.StabilityModel.Soils, kernelModel.StabilityModel.Soils, keyDictionary);
                TransferSearchAlgorithm(fullInputModel, kernelModel.StabilityModel);
                // Runs before TransferPreprocessingModel, so the slip circle or Uplift-Van slip
                // plane already exists when the preprocessing step asks the stability model for
                // its tangent line.
                TransferSlipPlanes(fullInputModel.StabilityModel, kernelModel.StabilityModel);
                // Applies grid and slice settings after slip planes and search options are in
                // place. Only the values flagged as specified in the XML overwrite what is already
                // on the model.
                TransferStabilityModelProperties(fullInputModel.StabilityModel, kernelModel.StabilityModel);
                // Every stage shares the same dictionary. For example, if point key 5 appears in
                // stage one and stage two, both stages' geometry point lists hold the object
                // created for stage one.
                TransferConstructionStages(fullInputModel.StabilityModel.ConstructionStages, kernelModel.StabilityModel.ConstructionStages, keyDictionary);
                // Runs last. It fetches the tangent line through GetTangentLine from a stability
                // model whose slip planes are already filled, and writes search-area tangent
                // settings onto that object.
                TransferPreprocessingModel(fullInputModel.PreprocessingInput, kernelModel);
            }
            return kernelModel;
        }

        private static void TransferPreprocessingModel(PreprocessingInputType preprocessingInput,
                                                       KernelModel kernelModel)
        {
            // When there is no preprocessing input, the preprocessing model keeps whatever the
            // KernelModel constructor gave it, and pre-construction stages are left untouched.
            bool preprocessingInputExists = preprocessingInput != null;
            if (preprocessingInputExists)
            {
                SearchAreaConditionsType inputSearchAreaConditions = preprocessingInput.SearchAreaConditions;
                SearchAreaConditions domainSearchAreaConditions = kernelModel.PreprocessingModel.SearchAreaConditions;
                // May be null. TransferSearchAreaConditions then skips the three tangent line
                // settings but still copies the other search-area flags.
                SlipCircleTangentLine slipCircleTangentLine = kernelModel.StabilityModel.GetTangentLine();
                TransferSearchAreaConditions(inputSearchAreaConditions, domainSearchAreaConditions, slipCircleTangentLine);

                // PreConstructionStages is read without a null check, so a present preprocessing
                // input must carry the array. An empty array yields an empty stage list, because
                // the target list is cleared first.
                TransferPreConstructionStages(preprocessingInput.PreConstructionStages,
                                              kernelModel.PreprocessingModel.PreProcessingConstructionStages);
            }
        }

        private static void TransferPreConstructionStages(PreConstructionStageType[] inputPreConstructionStages,
                                                          IList<PreprocessingConstructionStage>
                                                              preprocessingConstructionStages)
        {
            // The target list is cleared so it mirrors the input exactly. Stages are appended in
            // input order, and each one is filled immediately after being added.
            preprocessingConstructionStages.Clear();
            int preConstructionStagesCount = inputPreConstructionStages.Length;
            for (int i = 0; i < preConstructionStagesCount; i++)
            {
                PreConstructionStageType inputPreConstructionStage = inputPreConstructionStages[i];
                // Each stage starts with an empty surface line whose characteristic point set is
                // flagged GeometryMustContainPoint. TransferSurfaceLine adds every point to the
                // geometry before registering it as characteristic, which matches that flag.
                preprocessingConstructionStages.Add(new PreprocessingConstructionStage
                {
                    SurfaceLine = new SurfaceLine2
                    {
                        CharacteristicPoints = new CharacteristicPointSet
                        {
                            GeometryMustContainPoint = true
                        }
                    }
                });
                // Reads back the entry just appended at the end of the list, so the following
                // steps fill the instance the list actually holds.
                PreprocessingConstructionStage preprocessingConstructionStage = preprocessingConstructionStages[preprocessingConstructionStages.Count - 1];
                SurfaceLineType inputSurfaceLine = inputPreConstructionStage.Surfaceline;
                SurfaceLine2 domainSurfaceLine = preprocessingConstructionStage.SurfaceLine;
                TransferSurfaceLine(inputSurfaceLine, domainSurfaceLine);
                // Built with CreateWaternet false. When the input does not ask for a waternet,
                // this unfilled location is still added, so the loop gives every stage exactly one
                // location of its own.
                var macroStabilityWaternetModelInput = new MacroStabilityWaternetModelInput
                {
                    CreateWaternet = false
                };
                if (inputPreConstructionStage.CreateWaternet)
                {
                    WaternetInputType inputWaternet = inputPreConstructionStage.WaternetInput;
                    // Only in this branch is the stage's location list emptied before the filled
                    // location is appended. That makes the filled location the sole entry.
                    preprocessingConstructionStage.Locations.Clear();
                    TransferWaternetInput(inputWaternet, macroStabilityWaternetModelInput);
                    // The flag is raised only after all waternet input has been copied onto the
                    // location.
                    macroStabilityWaternetModelInput.CreateWaternet = true;
                }
                preprocessingConstructionStage.Locations.Add(macroStabilityWaternetModelInput);
            }
        }

        private static void TransferWaternetInput(WaternetInputType waternetInput,
                                                  MacroStabilityWaternetModelInput location)
        {
            // A plain field-by-field copy. Values are taken as given, with no range or consistency
            // checks at this point.
            location.DikeSoilScenario = waternetInput.DikeSoilScenario.ConvertToDomainType();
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
            // The unit weight of water is overwritten only when the XML marks it as specified.
            // Otherwise the location keeps its own default value.
            if (waternetInput.UnitWeightWaterSpecified)
            {
                location.UnitWeightWater = waternetInput.UnitWeightWater;
            }
        }

        private static void TransferSurfaceLine(SurfaceLineType inputSurfaceLine,
                                                SurfaceLine2 domainSurfaceLine)
        {
            // Characteristic points are taken in input order. For example, input points (0,2),
            // (5,4) and (10,2) give three geometry points in that order, each also registered once
            // under its own converted characteristic point type. The CharacteristicPoints array
            // must not be null.
            int charPointsCount = inputSurfaceLine.CharacteristicPoints.Length;
            for (int i = 0; i < charPointsCount; i++)
            {
                SurfaceLineTypeCharacteristicPoint inputCharacteristicPoint = inputSurfaceLine.CharacteristicPoints[i];
                // The same geometryPoint variable is passed both to the geometry point list and to
                // AddCharacteristicPoint. A single input entry therefore feeds both collections.
                var geometryPoint = new GeometryPoint
                {
                    X = inputCharacteristicPoint.GeometryPoint.X,
                    Z = inputCharacteristicPoint.GeometryPoint.Z
                };
                domainSurfaceLine.Geometry.Points.Add(geometryPoint);
                domainSurfaceLine.AddCharacteristicPoint(geometryPoint,
                                                         new[]
                                                         {
                                                             inputCharacteristicPoint.CharacteristicPointType.
                                                                 ConvertToDomainType()
                                                         });
            }

            // Calculation points are synchronised once, after every point has been added, instead
            // of after each point.
            domainSurfaceLine.Geometry.SyncCalcPoints();
        }

        private static void TransferSearchAreaConditions(SearchAreaConditionsType inputSearchAreaConditions,
                                                         SearchAreaConditions searchAreaConditions,
                                                         SlipCircleTangentLine slipCircleTangentLine)
        {
            // A null input leaves every search-area setting as it was. Each setting is copied only
            // when its Specified flag is set, so an element absent from the XML keeps the domain
            // default instead of becoming false or zero.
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
                    searchAreaConditions.SlipPlanePosition = inputSearchAreaConditions.SlipPlanePosition.ConvertToDomainType();
                }
                if (inputSearchAreaConditions.AutomaticForbiddenZonesSpecified)
                {
                    searchAreaConditions.AutomaticForbiddenZones = inputSearchAreaConditions.AutomaticForbiddenZones;
                }
                if (inputSearchAreaConditions.AutoGeneticAlgorithmOptionsSpecified)
                {
                    searchAreaConditions.AutoGeneticAlgorithmOptions = inputSearchAreaConditions.AutoGeneticAlgorithmOptions;
                }
                if (inputSearchAreaConditions.AutoLevenbergMarquardtOptionsSpecified)
                {
                    searchAreaConditions.AutoLevenbergMarquardtOptions = inputSearchAreaConditions.AutoLevenbergMarquardtOptions;
                }
                // With no tangent line on the stability model, the input top, bottom and number of
                // tangent lines are not applied anywhere.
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

        private static void TransferVersionInfo(VersionInfoType inputVersionInfo,
                                                VersionInfo domainVersionInfo)
        {
            // Stores both the values read from the file (the AsRead fields) and the name and
            // version of the executing assembly, so the model records where its data came from and
            // which assembly converted it.
            domainVersionInfo.FileVersionAsRead = inputVersionInfo.FileVersion;
            domainVersionInfo.AssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            domainVersionInfo.AssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            domainVersionInfo.AssemblyNameAsRead = inputVersionInfo.AssemblyName;
            domainVersionInfo.AssemblyVersionAsRead = inputVersionInfo.AssemblyVersion;
        }

        private static void TransferStabilityModelProperties(StabilityInputType inputStabilityModel,
                                                             StabilityModel stabilityModel)
        {
            // Orientation is always converted. Every property below it is copied only when the XML
            // flags it as specified; otherwise the stability model keeps its current value.
            stabilityModel.GridOrientation = inputStabilityModel.Orientation.ConvertToDomainType();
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
            // The same MoveGrid input flag also drives MoveTangentLines, so one XML value controls
            // both settings.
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

        private static void TransferConstructionStages(ConstructionStageInputType[] inputConstructionStages,
                                                       IList<ConstructionStage> constructionStages,
                                                       Dictionary<int, object> keyDictionary)
        {
            // Existing stages are discarded and rebuilt in input order. The input array must be
            // non-null; an empty array leaves the kernel with no stages.
            constructionStages.Clear();
            int totalInputConstructionStages = inputConstructionStages.Length;
            for (int stageIndex = 0; stageIndex < totalInputConstructionStages; stageIndex++)
            {
                ConstructionStageInputType inputConstructionStage = inputConstructionStages[stageIndex];
                var constructionStage = new ConstructionStage();
                TransferConstructionStage(inputConstructionStage, constructionStage, keyDictionary);
                constructionStages.Add(constructionStage);
            }
        }

        private static void TransferConstructionStage(ConstructionStageInputType inputConstructionStage,
                                                      ConstructionStage constructionStage,
                                                      Dictionary<int, object> keyDictionary)
        {
            // Order matters within a stage. The soil profile comes first and registers points,
            // curves, loops, surfaces and soil layers. The consolidation matrix comes last, so its
            // Consolidator and Consolidated keys can name any object registered earlier, in this
            // stage or a previous one.
            TransferSoilProfile(inputConstructionStage, constructionStage, keyDictionary);
            TransferEarthquake(inputConstructionStage, constructionStage, keyDictionary);
            TransferLineLoads(inputConstructionStage, constructionStage);
            TransferUniformLoads(inputConstructionStage, constructionStage, keyDictionary);
            TransferTreesOnSlope(inputConstructionStage, constructionStage);
            TransferForbiddenLines(inputConstructionStage, constructionStage);
            TransferGeotextiles(inputConstructionStage, constructionStage);
            TransferNails(inputConstructionStage, constructionStage);
            TransferYieldStressField(inputConstructionStage, constructionStage, keyDictionary);
            TransferPreConsolidationStresses(inputConstructionStage, constructionStage);
            constructionStage.WaterDefinition = inputConstructionStage.WaterDefinition.ConvertToDomainType();
            WaternetType inputWaternet = inputConstructionStage.Waternet;
            Waternet waternet;
            // A null waternet in the input makes CurrentWaternet null for this stage rather than
            // leaving an earlier value.
            TransferWaternet(inputWaternet, out waternet, keyDictionary);
            constructionStage.GeotechnicsData.CurrentWaternet = waternet;
            WaterMeshType inputWaterMesh = inputConstructionStage.WaterMesh;
            WaterMeshModel waterMeshModel;
            // Likewise, a missing water mesh sets WaterMeshModel to null.
            TransferWaterMesh(inputWaterMesh, out waterMeshModel, keyDictionary);
            constructionStage.WaterMeshModel = waterMeshModel;
            TransferMultiplicationFactorsCPhiForUplift(inputConstructionStage, constructionStage);
            TransferFixedSoilStresses(inputConstructionStage, constructionStage, keyDictionary);
            TransferConsolidationMatrix(inputConstructionStage, constructionStage, keyDictionary);
        }

        private static void TransferWaterMesh(WaterMeshType inputWaterMesh,
                                              out WaterMeshModel waterMeshModel,
                                              Dictionary<int, object> keyDictionary)
        {
            // The out parameter must be assigned on every path; null is what callers see when the
            // input has no mesh.
            waterMeshModel = null;
            if (inputWaterMesh != null)
            {
                waterMeshModel = new WaterMeshModel
                {
                    MeshPoints = new List<WaterMeshPoint>(),
                    MeshElements = new List<WaterMeshElement>(),
                    MeshPhreaticLine = new HeadLine()
                };
                if (inputWaterMesh.UnitWeightWaterSpecified)
                {
                    waterMeshModel.UnitWeightWater = inputWaterMesh.UnitWeightWater;
                }
                int totalWaterMeshPoints = inputWaterMesh.MeshPoints.Length;
                for (int pointIndex = 0; pointIndex < totalWaterMeshPoints; pointIndex++)
                {
                    MeshPointType inputMeshPoint = inputWaterMesh.MeshPoints[pointIndex];
                    int meshPointId = inputMeshPoint.Key;
                    var waterMeshPoint = new WaterMeshPoint
                    {
                        X = inputMeshPoint.X,
                        Z = inputMeshPoint.Z,
                        TotalPorePressure = inputMeshPoint.TotalPorePressure
                    };
                    // Mesh point keys overwrite any earlier dictionary entry instead of reusing
                    // it. A repeated key therefore makes later lookups return the most recent
                    // point.
                    keyDictionary[meshPointId] = waterMeshPoint;
                    waterMeshModel.MeshPoints.Add(waterMeshPoint);
                }

                int totalWaterMeshElements = inputWaterMesh.MeshElements.Length;
                for (int elementIndex = 0; elementIndex < totalWaterMeshElements; elementIndex++)
                {
                    MeshElementType inputMeshElement = inputWaterMesh.MeshElements[elementIndex];
                    // Elements resolve their three node keys through the dictionary, so every node
                    // key must already be registered. A key registered by a different kind of
                    // object makes the cast throw InvalidCastException.
                    var waterMeshElement = new WaterMeshElement
                    {
                        Node1 = (WaterMeshPoint) keyDictionary[inputMeshElement.Node1Index],
                        Node2 = (WaterMeshPoint) keyDictionary[inputMeshElement.Node2Index],
                        Node3 = (WaterMeshPoint) keyDictionary[inputMeshElement.Node3Index]
                    };
                    waterMeshModel.MeshElements.Add(waterMeshElement);
                }

                // PhreaticLine and its Points array are read without null checks, so a mesh in the
                // input must carry a phreatic line, possibly with zero points.
                int totalMeshPhreaticLinePoints = inputWaterMesh.PhreaticLine.Points.Length;
                for (int pointIndex = 0; pointIndex < totalMeshPhreaticLinePoints; pointIndex++)
                {
                    Point2DType phreaticLinePoint = inputWaterMesh.PhreaticLine.Points[pointIndex];
                    var point2D = new GeometryPoint
                    {
                        X = phreaticLinePoint.X,
                        Z = phreaticLinePoint.Z
                    };
                    waterMeshModel.MeshPhreaticLine.Points.Add(point2D);
                }

                // Synchronisation runs only when at least one point was copied. An empty phreatic
                // line is left exactly as constructed.
                if (inputWaterMesh.PhreaticLine.Points.Length != 0)
                {
                    waterMeshModel.MeshPhreaticLine.SyncCalcPoints();
                }
            }
        }

        private static void TransferFixedSoilStresses(ConstructionStageInputType inputConstructionStage,
                                                      ConstructionStage constructionStage,
                                                      Dictionary<int, object> keyDictionary)
        {
            // A missing array adds nothing. Existing SoilStresses entries are never cleared by
            // this method, so stresses are appended to whatever the stage already holds.
            if (inputConstructionStage.FixedSoilStresses == null)
            {
                return;
            }
            int totalFixedSoilStresses = inputConstructionStage.FixedSoilStresses.Length;
            for (int i = 0; i < totalFixedSoilStresses; i++)
            {
                FixedSoilStressType inputFixedSoilStress = inputConstructionStage.FixedSoilStresses[i];

                // Each entry becomes a POP-type fixed stress on the soil registered under the
                // given key. That soil must have been created by TransferSoils, or the lookup
                // throws.
                constructionStage.SoilStresses.Add(
                    new FixedSoilStress((Soil) keyDictionary[inputFixedSoilStress.Soil], StressValueType.POP,
                                        inputFixedSoilStress.POP));
            }
        }

        private static void TransferPreConsolidationStresses(ConstructionStageInputType inputConstructionStage,
                                                             ConstructionStage constructionStage)
        {
            // Cleared before filling so the list holds only the input stresses. The array is read
            // without a null check.
            constructionStage.PreconsolidationStresses.Clear();
            int totalPreConsolidationStresses = inputConstructionStage.PreconsolidationStresses.Length;
            for (int i = 0; i < totalPreConsolidationStresses; i++)
            {
                PreconsolidationStressType inputPreconsolidationStress =
                    inputConstructionStage.PreconsolidationStresses[i];
                constructionStage.PreconsolidationStresses.Add(
                    new PreConsolidationStress
                    {
                        X = inputPreconsolidationStress.Point.X,
                        Z = inputPreconsolidationStress.Point.Z,
                        StressValue = inputPreconsolidationStress.StressValue
                    });
            }
        }

        private static void TransferConsolidationMatrix(ConstructionStageInputType inputConstructionStage,
                                                        ConstructionStage constructionStage,
                                                        Dictionary<int, object> keyDictionary)
        {
            // A null or empty array leaves the stage's consolidation matrix untouched.
            if (inputConstructionStage.ConsolidationValues != null && inputConstructionStage.ConsolidationValues.Length != 0)
            {
                DegreeofConsolidationMatrix inputConsolidationMatrix = constructionStage.ConsolidationMatrix;
                int totalInputConsolidationValues = inputConstructionStage.ConsolidationValues.Length;
                for (int i = 0; i < totalInputConsolidationValues; i++)
                {
                    ConsolidationValuesTypeConsolidationValue inputConsolidationValue =
                        inputConstructionStage.ConsolidationValues[i];
                    // Example: with full consolidation at 100 and tolerance 0.001, a value of
                    // 99.9995 gives |−0.0005| ≤ 0.001 and is skipped, while 50 gives 50 > 0.001
                    // and is stored. Only values that differ from full consolidation become matrix
                    // entries.
                    if (Math.Abs(inputConsolidationValue.Value - maxConsolidationPercentage) > consolidationAccuracy)
                    {
                        inputConsolidationMatrix.ConsolidationValues.Add(new ConsolidationValue
                        {
                            Consolidator = keyDictionary[inputConsolidationValue.Consolidator],
                            Consolidated = keyDictionary[inputConsolidationValue.Consolidated],
                            Value = inputConsolidationValue.Value
                        });
                    }
                }
            }
        }

        private static void TransferMultiplicationFactorsCPhiForUplift(ConstructionStageInputType inputConstructionStage,
                                                                       ConstructionStage domainConstructionStage)
        {
            // Factors are appended without clearing the list first; a null array adds nothing.
            if (inputConstructionStage.MultiplicationFactorsCPhiForUplift != null)
            {
                int totalInputMultiplicationFactors =
                    inputConstructionStage.MultiplicationFactorsCPhiForUplift.Length;
                for (int i = 0; i < totalInputMultiplicationFactors; i++)
                {
                    MultiplicationFactorsCPhiForUpliftTypeMultiplicationFactorCPhiForUplift inputMutiplicationFactorOnCPhiForUplift =
                        inputConstructionStage.MultiplicationFactorsCPhiForUplift[i];
                    domainConstructionStage.MultiplicationFactorsCPhiForUpliftList.Add(
                        new MultiplicationFactorOnCPhiForUplift
                        {
                            UpliftFactor = inputMutiplicationFactorOnCPhiForUplift.UpliftFactor,
                            MultiplicationFactor = inputMutiplicationFactorOnCPhiForUplift.MultiplicationFactor
                        });
                }
            }
        }

        private static void TransferWaternet(WaternetType inputWaternet,
                                             out Waternet waternet,
                                             Dictionary<int, object> keyDictionary)
        {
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
                    // A new phreatic line is always built, and its key overwrites any earlier
                    // dictionary entry. Waternet lines that name this key then get this instance.
                    waternet.PhreaticLine = new HeadLine();
                    CopyWaternetLineToGeometryPointString(inputWaternet.PhreaticLine.WaternetLine,
                                                          waternet.PhreaticLine);
                    int phreaticLinePointId = inputWaternet.PhreaticLine.Key;
                    keyDictionary[phreaticLinePointId] = waternet.PhreaticLine;
                }
                if (inputWaternet.HeadLines != null)
                {
                    int headLinesCount = inputWaternet.HeadLines.Length;
                    for (int i = 0; i < headLinesCount; i++)
                    {
                        HeadLineType inputHeadLineType = inputWaternet.HeadLines[i];
                        int headLineId = inputHeadLineType.Key;
                        // A head line key already in the dictionary reuses that HeadLine, so
                        // identical keys in several stages share one object. The points of the
                        // later occurrence are not read.
                        if (!keyDictionary.ContainsKey(headLineId))
                        {
                            var headLine = new HeadLine();
                            CopyWaternetLineToGeometryPointString(inputHeadLineType.WaternetLine,
                                                                  headLine);
                            keyDictionary[headLineId] = headLine;
                            waternet.HeadLineList.Add(headLine);
                        }
                        else
                        {
                            waternet.HeadLineList.Add((HeadLine) keyDictionary[headLineId]);
                        }
                    }
                }
                if (inputWaternet.WaternetLines != null)
                {
                    int inputWaternetLinesCount = inputWaternet.WaternetLines.Length;
                    for (int i = 0; i < inputWaternetLinesCount; i++)
                    {
                        WaternetTypeWaternetLine inputWaternetType = inputWaternet.WaternetLines[i];
                        var waternetLine = new WaternetLine();
                        CopyWaternetLineToGeometryPointString(inputWaternetType, waternetLine);
                        // The associated head line is looked up by key and cast to
                        // GeometryPointString. The phreatic line and head lines of this waternet
                        // are registered above, so within one waternet the section order makes
                        // those keys available.
                        if (inputWaternetType.AssociatedHeadLineSpecified)
                        {
                            waternetLine.HeadLine =
                                (GeometryPointString) keyDictionary[inputWaternetType.AssociatedHeadLine];
                        }
                        waternet.WaternetLineList.Add(waternetLine);
                    }
                }
            }
        }

        private static void CopyWaternetLineToGeometryPointString(WaternetLineType inputWaternetLine,
                                                                  GeometryPointString geometryPointString)
        {
            // Shared by phreatic lines, head lines and waternet lines, which all arrive here as a
            // GeometryPointString. Points are appended in input order, and the Points array must
            // not be null.
            geometryPointString.Name = inputWaternetLine.Name;
            int inputWaternetLinesCount = inputWaternetLine.Points.Length;
            for (int i = 0; i < inputWaternetLinesCount; i++)
            {
                Point2DType point2DType = inputWaternetLine.Points[i];
                geometryPointString.Points.Add(new GeometryPoint
                {
                    X = point2DType.X,
                    Z = point2DType.Z
                });
            }
            // Synchronises after every point is added, and does so even when the line has no
            // points.
            geometryPointString.SyncCalcPoints();
        }

        private static void TransferSoilProfile(ConstructionStageInputType inputConstructionStage,
                                                ConstructionStage constructionStage,
                                                Dictionary<int, object> keyDictionary)
        {
            // The profile is replaced only when both the geometry and the soil surfaces are
            // present. Otherwise the stage keeps whatever SoilProfile it was constructed with.
            if (inputConstructionStage.SoilProfile?.Geometry != null &&
                inputConstructionStage.SoilProfile.SoilSurfaces != null)
            {
                constructionStage.SoilProfile = new SoilProfile2D();
                GeometryType geometryType = inputConstructionStage.SoilProfile.Geometry;
                // Built bottom-up: points, curves, loops, then surfaces. Each step resolves keys
                // that the previous step registered, so this order cannot be changed without
                // breaking the lookups.
                TransferGeometryPoints(constructionStage, geometryType, keyDictionary);
                TransferGeometryCurves(constructionStage, geometryType, keyDictionary);
                TransferGeometryLoops(constructionStage, geometryType, keyDictionary);
                TransferGeometrySurfaces(constructionStage, geometryType, keyDictionary);

                int totalInputSoilSurfaces = inputConstructionStage.SoilProfile.SoilSurfaces.Length;
                for (int i = 0; i < totalInputSoilSurfaces; i++)
                {
                    SoilSurfaceType inputSoilSurfaceType = inputConstructionStage.SoilProfile.SoilSurfaces[i];
                    int soilId = inputSoilSurfaceType.Key;
                    // A repeated layer key reuses the SoilLayer2D from the earlier occurrence,
                    // including its surface and soil. The name, aquifer flag and interpolation
                    // model of the later occurrence are ignored.
                    if (!keyDictionary.ContainsKey(soilId))
                    {
                        var soil = new SoilLayer2D
                        {
                            Name = inputSoilSurfaceType.Name,
                            IsAquifer = inputSoilSurfaceType.IsAquifer,
                            WaterpressureInterpolationModel = inputSoilSurfaceType.WaterPressureInterpolationModel.ConvertToDomainType(),
                            GeometrySurface = (GeometrySurface) keyDictionary[inputSoilSurfaceType.GeometrySurface],
                            Soil = (Soil) keyDictionary[inputSoilSurfaceType.Soil]
                        };
                        keyDictionary[soilId] = soil;
                        constructionStage.SoilProfile.Surfaces.Add(soil);
                    }
                    else
                    {
                        constructionStage.SoilProfile.Surfaces.Add((SoilLayer2D) keyDictionary[soilId]);
                    }
                }
            }
        }

        private static void TransferGeometrySurfaces(ConstructionStage constructionStage,
                                                     GeometryType geometry,
                                                     Dictionary<int, object> keyDictionary)
        {
            int inputGeometrySurfacesCount = geometry.GeometrySurfaces.Length;
            for (int i = 0; i < inputGeometrySurfacesCount; i++)
            {
                GeometrySurfaceType inputGeometryType = geometry.GeometrySurfaces[i];
                int geometrySurfaceId = inputGeometryType.Key;
                // A repeated surface key reuses the existing GeometrySurface and adds it to this
                // stage's geometry again.
                if (!keyDictionary.ContainsKey(geometrySurfaceId))
                {
                    var geometrySurface = new GeometrySurface
                    {
                        OuterLoop = (GeometryLoop) keyDictionary[inputGeometryType.OuterLoop]
                    };
                    // InnerLoops is read without a null check. An empty array gives a surface with
                    // only its outer loop.
                    int inputInnerLoopsCount = inputGeometryType.InnerLoops.Length;
                    for (int j = 0; j < inputInnerLoopsCount; j++)
                    {
                        GeometrySurfaceTypeInnerLoop innerLoopType = inputGeometryType.InnerLoops[j];
                        geometrySurface.InnerLoops.Add((GeometryLoop) keyDictionary[innerLoopType.Loop]);
                    }
                    keyDictionary[geometrySurfaceId] = geometrySurface;
                    constructionStage.SoilProfile.Geometry.Surfaces.Add(geometrySurface);
                }
                else
                {
                    constructionStage.SoilProfile.Geometry.Surfaces.Add((GeometrySurface) keyDictionary[geometrySurfaceId]);
                }
            }
        }

        private static void TransferGeometryLoops(ConstructionStage constructionStage,
                                                  GeometryType geometry,
                                                  Dictionary<int, object> keyDictionary)
        {
            int inputLoopsCount = geometry.Loops.Length;
            for (int i = 0; i < inputLoopsCount; i++)
            {
                LoopType inputLoop = geometry.Loops[i];
                int loopId = inputLoop.Key;
                if (!keyDictionary.ContainsKey(loopId))
                {
                    var geometryLoop = new GeometryLoop();
                    int inputGeometryCurvesCount = inputLoop.Curves.Length;
                    for (int j = 0; j < inputGeometryCurvesCount; j++)
                    {
                        LoopTypeCurve inputCurve = inputLoop.Curves[j];
                        // Curves missing from the dictionary are skipped rather than looked up.
                        // Zero-length curves are never registered by TransferGeometryCurves, so
                        // loops leave them out instead of throwing.
                        if (keyDictionary.ContainsKey(inputCurve.Curve))
                        {
                            geometryLoop.CurveList.Add((GeometryCurve) keyDictionary[inputCurve.Curve]);
                        }
                    }
                    keyDictionary[loopId] = geometryLoop;
                    constructionStage.SoilProfile.Geometry.Loops.Add(geometryLoop);
                }
                else
                {
                    constructionStage.SoilProfile.Geometry.Loops.Add((GeometryLoop) keyDictionary[loopId]);
                }
            }
        }

        private static void TransferGeometryCurves(ConstructionStage constructionStage,
                                                   GeometryType geometry,
                                                   Dictionary<int, object> keyDictionary)
        {
            int inputGeometryCurvesCount = geometry.Curves.Length;
            for (int i = 0; i < inputGeometryCurvesCount; i++)
            {
                CurveType inputCurveType = geometry.Curves[i];
                // A curve whose head point key equals its end point key has zero length and is
                // dropped entirely: it is neither registered nor added. For example, HeadPoint 7
                // and EndPoint 7 are skipped.
                if (!inputCurveType.HeadPoint.Equals(inputCurveType.EndPoint))
                {
                    int curveId = inputCurveType.Key;
                    if (!keyDictionary.ContainsKey(curveId))
                    {
                        var geometryCurve = new GeometryCurve
                        {
                            HeadPoint = (Point2D) keyDictionary[inputCurveType.HeadPoint],
                            EndPoint = (Point2D) keyDictionary[inputCurveType.EndPoint]
                        };
                        keyDictionary[curveId] = geometryCurve;
                        constructionStage.SoilProfile.Geometry.Curves.Add(geometryCurve);
                    }
                    else
                    {
                        constructionStage.SoilProfile.Geometry.Curves.Add((GeometryCurve) keyDictionary[curveId]);
                    }
                }
            }
        }

        private static void TransferGeometryPoints(ConstructionStage constructionStage,
                                                   GeometryType geometry,
                                                   Dictionary<int, object> keyDictionary)
        {
            // Extents start at sentinel values so the first point sets all three. For example,
            // points with x = −10, 0 and 25 and z = −5, 2 and 3 give Left −10, Right 25 and Bottom
            // −5.
            double minX = double.MaxValue;
            double maxX = double.MinValue;
            double bottom = double.MaxValue;
            int inputGeometryPointsCount = geometry.Points.Length;
            for (int i = 0; i < inputGeometryPointsCount; i++)
            {
                PointType inputPoint = geometry.Points[i];
                minX = Math.Min(minX, inputPoint.X);
                maxX = Math.Max(maxX, inputPoint.X);
                bottom = Math.Min(bottom, inputPoint.Z);
                int pointId = inputPoint.Key;
                // Extents are updated from the input coordinates before the key lookup, so reused
                // points still count toward the bounds.
                if (!keyDictionary.ContainsKey(pointId))
                {
                    var point = new Point2D
                    {
                        X = inputPoint.X,
                        Z = inputPoint.Z
                    };
                    constructionStage.SoilProfile.Geometry.Points.Add(point);
                    keyDictionary[pointId] = point;
                }
                else
                {
                    constructionStage.SoilProfile.Geometry.Points.Add((Point2D) keyDictionary[pointId]);
                }
            }
            // The guard keeps the sentinels out of the geometry. With no points, Left, Right and
            // Bottom keep the SoilProfile2D defaults.
            if (inputGeometryPointsCount > 0)
            {
                constructionStage.SoilProfile.Geometry.Left = minX;
                constructionStage.SoilProfile.Geometry.Right = maxX;
                constructionStage.SoilProfile.Geometry.Bottom = bottom;
            }
        }

        private static void TransferEarthquake(ConstructionStageInputType inputConstructionStage,
                                               ConstructionStage constructionStage,
                                               Dictionary<int, object> keyDictionary)
        {
            if (inputConstructionStage.Earthquake != null)
            {
                int earthquakeId = inputConstructionStage.Earthquake.Key;
                // A repeated earthquake key makes this stage share the Earthquake of the earlier
                // stage, and the later factors are ignored.
                if (!keyDictionary.ContainsKey(earthquakeId))
                {
                    constructionStage.Earthquake = new Earthquake
                    {
                        FreeWaterFactor = inputConstructionStage.Earthquake.FreeWaterFactor,
                        HorizontalQuakeFactor = inputConstructionStage.Earthquake.HorizontalFactor,
                        VerticalQuakeFactor = inputConstructionStage.Earthquake.VerticalFactor
                    };
                    keyDictionary[earthquakeId] = constructionStage.Earthquake;
                }
                else
                {
                    constructionStage.Earthquake = (Earthquake) keyDictionary[earthquakeId];
                }
            }
        }

        private static void TransferLineLoads(ConstructionStageInputType inputConstructionStage,
                                              ConstructionStage constructionStage)
        {
            if (inputConstructionStage.LineLoads != null)
            {
                // A null array leaves the existing loads alone; otherwise the list is cleared and
                // refilled in input order.
                constructionStage.LineLoads.Clear();
                int inputLinesLoadsCount = inputConstructionStage.LineLoads.Length;
                for(int i=0;i<inputLinesLoadsCount;i++)
                {
                    LineLoadType inputLineLoad = inputConstructionStage.LineLoads[i];

                    // Line loads carry no key, so each stage gets its own objects even when the
                    // input repeats identical values.
                    var lineLoad = new LineLoad
                    {
                        Name = inputLineLoad.Name,
                        XCentre = inputLineLoad.XCentre,
                        ZCentre = inputLineLoad.YCentre,
                        Force = inputLineLoad.Force,
                        DirectionAngle = inputLineLoad.DirectionAngle,
                        DistributionAngle = inputLineLoad.DistributionAngle
                    };
                    constructionStage.LineLoads.Add(lineLoad);
                }
            }
        }

        private static void TransferUniformLoads(ConstructionStageInputType inputConstructionStage,
                                                 ConstructionStage constructionStage,
                                                 Dictionary<int, object> keyDictionary)
        {
            if (inputConstructionStage.UniformLoads != null)
            {
                constructionStage.UniformLoads.Clear();
                int inputUniformLoadsCount = inputConstructionStage.UniformLoads.Length;
                for (int i = 0; i < inputUniformLoadsCount; i++)
                {
                    UniformLoadType inputUniformLoad = inputConstructionStage.UniformLoads[i];
                    int uniformLoadId = inputUniformLoad.Key;
                    // Uniform loads are keyed. A repeated key adds the object from the earlier
                    // occurrence again and ignores the new values.
                    if (!keyDictionary.ContainsKey(uniformLoadId))
                    {
                        var uniformLoad = new UniformLoad
                        {
                            Name = inputUniformLoad.Name,
                            XStart = inputUniformLoad.XStart,
                            XEnd = inputUniformLoad.XEnd,
                            Pressure = inputUniformLoad.Pressure,
                            DistributionAngle = inputUniformLoad.DistributionAngle
                        };
                        keyDictionary[uniformLoadId] = uniformLoad;
                        constructionStage.UniformLoads.Add(uniformLoad);
                    }
                    else
                    {
                        constructionStage.UniformLoads.Add((UniformLoad) keyDictionary[uniformLoadId]);
                    }
                }
            }
        }

        private static void TransferTreesOnSlope(ConstructionStageInputType inputConstructionStage,
                                                 ConstructionStage constructionStage)
        {
            if (inputConstructionStage.TreesOnSlope != null)
            {
                // Trees are not keyed. The list is cleared and refilled only when the input array
                // exists.
                constructionStage.TreeOnSlopes.Clear();
                int inputTreesOnSlopeCount = inputConstructionStage.TreesOnSlope.Length;
                for (int i = 0; i < inputTreesOnSlopeCount; i++)
                {
                    TreeOnSlopeType inputTreeOnSlope = inputConstructionStage.TreesOnSlope[i];

                    TreeOnSlope treeOnSlope = new TreeOnSlope
                    {
                        Name = inputTreeOnSlope.Name,
                        X = inputTreeOnSlope.X,
                        Z = inputTreeOnSlope.Z,
                        WidthOfRootZone = inputTreeOnSlope.WidthOfRootZone,
                        WindForce = inputTreeOnSlope.WindForce,
                        AngleOfDistribution = inputTreeOnSlope.AngleOfDistribution
                    };
                    constructionStage.TreeOnSlopes.Add(treeOnSlope);
                }
            }
        }

        private static void TransferForbiddenLines(ConstructionStageInputType inputConstructionStage,
                                                   ConstructionStage constructionStage)
        {
            if (inputConstructionStage.ForbiddenLines != null)
            {
                constructionStage.ForbiddenLines.Clear();
                int inputForbiddenLinesCount = inputConstructionStage.ForbiddenLines.Length;
                for (int i = 0; i < inputForbiddenLinesCount; i++)
                {
                    var inputForbiddenLine = inputConstructionStage.ForbiddenLines[i];
                    // The begin and end points are new Point2D objects, not keyed soil profile
                    // points. A forbidden line therefore shares no point objects with the
                    // geometry.
                    var forbiddenLine = new ForbiddenLine
                    {
                        BeginPoint = new Point2D
                        {
                            X = inputForbiddenLine.StartPoint.X,
                            Z = inputForbiddenLine.StartPoint.Z
                        },
                        EndPoint = new Point2D
                        {
                            X = inputForbiddenLine.EndPoint.X,
                            Z = inputForbiddenLine.EndPoint.Z
                        }
                    };
                    constructionStage.ForbiddenLines.Add(forbiddenLine);
                }
            }
        }

        private static void TransferGeotextiles(ConstructionStageInputType inputConstructionStage,
                                                ConstructionStage constructionStage)
        {
            if (inputConstructionStage.Geotextiles != null)
            {
                // Geotextiles follow the same pattern: the list is cleared only for a present
                // array, and each entry gets its own unshared end points.
                constructionStage.Geotextiles.Clear();
                int inputGeotextilesCount = inputConstructionStage.Geotextiles.Length;
                for (int i = 0; i < inputGeotextilesCount; i++)
                {
                    GeotextileType inputGeotextile = inputConstructionStage.Geotextiles[i];
                    var geotextile = new Geotextile
                    {
                        BeginPoint = new Point2D
                        {
                            X = inputGeotextile.BeginPoint.X,
                            Z = inputGeotextile.BeginPoint.Z
                        },
                        EndPoint = new Point2D
                        {
                            X = inputGeotextile.EndPoint.X,
                            Z = inputGeotextile.EndPoint.Z
                        },
                        LengthOfReductionZone = inputGeotextile.LengthOfReductionZone,
                        EffectiveTensileStrength = inputGeotextile.EffectiveTensileStrength
                    };
                    constructionStage.Geotextiles.Add(geotextile);
                }
            }
        }

        private static void TransferNails(ConstructionStageInputType inputConstructionStage,
                                          ConstructionStage constructionStage)
        {
            if (inputConstructionStage.Nails != null)
            {
                constructionStage.Nails.Clear();
                int inputNailsCount = inputConstructionStage.Nails.Length;
                for (int i = 0; i < inputNailsCount; i++)
                {
                    ConstructionStageInputTypeNail inputNail = inputConstructionStage.Nails[i];
                    // Copies the nail's scalar properties one by one. The two stress curves are
                    // filled separately below.
                    var nail = new Nail()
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

                    // Both the lateral and the shear stress curves are read without null checks.
                    // In each curve AverageStress becomes Sigma, and entries are appended to the
                    // nail's curves in input order.
                    int lateralStiffnessCurveCount = inputNail.LateralStressCurve.ShearStresses.Length;
                    for (int j = 0; j < lateralStiffnessCurveCount; j++)
                    {
                        ShearStressType lateralStiffness = inputNail.LateralStressCurve.ShearStresses[j];
                        nail.LateralStressCurve.ShearStresses.Add(new ShearStress
                        {
                            Sigma = lateralStiffness.AverageStress,
                            Distance = lateralStiffness.Distance
                        });
                    }

                    int nailStiffnessCurveCount = inputNail.ShearStressCurve.ShearStresses.Length;
                    for (int j = 0; j < nailStiffnessCurveCount; j++)
                    {
                        ShearStressType nailStiffness = inputNail.ShearStressCurve.ShearStresses[j];
                        nail.ShearStressCurve.ShearStresses.Add(new ShearStress()
                        {
                            Sigma = nailStiffness.AverageStress,
                            Distance = nailStiffness.Distance
                        });
                    }
                    constructionStage.Nails.Add(nail);
                }
            }
        }

        private static void TransferYieldStressField(ConstructionStageInputType inputConstructionStage,
                                                     ConstructionStage constructionStage,
                                                     Dictionary<int, object> keyDictionary)
        {
            if (inputConstructionStage.YieldStressField != null)
            {
                // The interpolation type is set before any point is read, because every stress
                // point's SetValue call below passes it along with the raw value.
                constructionStage.YieldStressField.InterpolationType = inputConstructionStage.YieldStressField.InterpolationType.ConvertToDomainType();
                int yieldStressLinesCount =
                    inputConstructionStage.YieldStressField.YieldStressLines.Length;
                for (int i = 0; i < yieldStressLinesCount; i++)
                {
                    YieldStressLineType inputYieldStressLine =
                        inputConstructionStage.YieldStressField.YieldStressLines[i];
                    var yieldStressLine = new YieldStressLine
                    {
                        Priority = inputYieldStressLine.Priority.ConvertToDomainType()
                    };
                    int linePointsCount = inputYieldStressLine.LinePoints.Length;
                    for (int j = 0; j < linePointsCount; j++)
                    {
                        Point2DType linePoint = inputYieldStressLine.LinePoints[j];
                        yieldStressLine.Points.Add(new GeometryPoint
                        {
                            X = linePoint.X,
                            Z = linePoint.Z
                        });
                    }

                    int stressPointCount = inputYieldStressLine.StressPoints.Length;
                    for (int j = 0; j < stressPointCount; j++)
                    {
                        YieldStressPointType yieldStressPoint = inputYieldStressLine.StressPoints[j];
                        var stressPoint = new YieldStressPoint
                        {
                            X = yieldStressPoint.X,
                            Z = yieldStressPoint.Z,
                            AboveLine = yieldStressPoint.AboveLine,
                            BelowLine = yieldStressPoint.BelowLine
                        };

                        yieldStressLine.StressPoints.Add(stressPoint);
                        // The value is set on the element fetched from the end of the list, that
                        // is, the one just added.
                        YieldStressPoint tempStressPoint =yieldStressLine.StressPoints[yieldStressLine.StressPoints.Count-1];
                        tempStressPoint.SetValue(constructionStage.YieldStressField.InterpolationType,
                                                      yieldStressPoint.Value);
                        // Yield stress point keys overwrite earlier entries, making these points
                        // reachable by later key lookups in the same conversion.
                        keyDictionary[yieldStressPoint.Key] = stressPoint;
                    }
                    // Synchronises once per line, after both its line points and its stress points
                    // are in place.
                    yieldStressLine.SyncCalcPoints();
                    constructionStage.YieldStressField.YieldStressLines.Add(yieldStressLine);
                }
            }
        }

        private static void TransferSlipPlanes(StabilityInputType stabilityInputModel,
                                               StabilityModel stabilityModel)
        {
            StabilityModelOption stabilityModelOption = stabilityInputModel.ModelOption;
            // Bishop and Fellenius both build a slip circle, UpliftVan builds the two-grid slip
            // plane, and Spencer fills the existing slip plane list. Any other option throws
            // ArgumentException naming the option.
            switch (stabilityModelOption)
            {
                case StabilityModelOption.Bishop:
                case StabilityModelOption.Fellenius:
                    stabilityModel.SlipCircle = new SlipCircle();
                    TransferBishopCalculationCircle(stabilityInputModel.BishopCalculationCircle,
                                                    stabilityModel.SlipCircle);
                    break;
                case StabilityModelOption.UpliftVan:
                    stabilityModel.SlipPlaneUpliftVan = new SlipPlaneUpliftVan();
                    TransferUpliftVanCalculationGrid(stabilityInputModel.UpliftVanCalculationGrid,
                                                     stabilityModel.SlipPlaneUpliftVan);
                    break;
                case StabilityModelOption.Spencer:
                    TransferSpencerSlipPlanes(stabilityInputModel.SpencerSlipPlanes,
                                              stabilityModel.SpencerSlipPlanes);
                    break;
                default:
                    throw new ArgumentException(string.Format("Model '{0}' is not supported", stabilityInputModel.ModelOption));
            }
            // Constraints are copied for every supported option. Entry limits map to XLeftMin and
            // XLeftMax, and exit limits to XRightMin and XRightMax. A null input leaves the
            // current constraints untouched.
            TransferSlipPlaneConstraints(stabilityInputModel, stabilityModel);
        }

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
                    XRightMax = stabilityInputModel.SlipPlaneConstraints.XExitMax
                };
            }
        }

        private static void TransferSpencerSlipPlanes(SpencerSlipPlanesType inputSpencerSlipPlanes,
                                                      IList<SpencerSlipPlane> domainSpencerSlipPlanes)
        {
            // Only a present lower plane clears the list. It then always sits at index 0.
            if (inputSpencerSlipPlanes.LowerSlipPlane != null)
            {
                domainSpencerSlipPlanes.Clear();
                domainSpencerSlipPlanes.Add(new SpencerSlipPlane());
                int inputLowerSlipPlaneCount = inputSpencerSlipPlanes.LowerSlipPlane.Length;
                for (int i = 0; i < inputLowerSlipPlaneCount; i++)
                {
                    Point2DType inputPoint = inputSpencerSlipPlanes.LowerSlipPlane[i];
                    domainSpencerSlipPlanes[0].Points.Add(new GeometryPoint
                    {
                        X = inputPoint.X,
                        Z = inputPoint.Z
                    });
                }
                domainSpencerSlipPlanes[0].SyncCalcPoints();
            }
            // The upper plane is appended and filled through index 1, which expects exactly one
            // plane, the lower one, to be in the list before it.
            if (inputSpencerSlipPlanes.UpperSlipPlane != null)
            {
                domainSpencerSlipPlanes.Add(new SpencerSlipPlane());
                int inputUpperSlipPlaneCount = inputSpencerSlipPlanes.UpperSlipPlane.Length;
                for (int i = 0; i < inputUpperSlipPlaneCount; i++)
                {
                    Point2DType inputPoint = inputSpencerSlipPlanes.UpperSlipPlane[i];
                    domainSpencerSlipPlanes[1].Points.Add(new GeometryPoint
                    {
                        X = inputPoint.X,
                        Z = inputPoint.Z
                    });
                }
                domainSpencerSlipPlanes[1].SyncCalcPoints();
            }
        }

        private static void TransferUpliftVanCalculationGrid(UpliftVanCalculationGridType upliftVanCalculationGrid,
                                                             SlipPlaneUpliftVan slipPlaneUpliftVan)
        {
            // Each grid is optional and is replaced only when present, copying bounds and point
            // counts unchanged.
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
                slipPlaneUpliftVan.SlipPlaneRightGrid = new SlipCircleGrid()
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
            // TangentLines is read without a null check. Each height becomes one boundary height
            // in input order; for example, [−2, −4, −6] gives three tangent lines.
            int totalTangenLinesCount = upliftVanCalculationGrid.TangentLines.Length;
            for (int i = 0; i < totalTangenLinesCount; i++)
            {
                double height = upliftVanCalculationGrid.TangentLines[i];
                slipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights.Add(new TangentLine
                {
                    Height = height
                });
            }
        }

        private static void TransferBishopCalculationCircle(BishopCalculationCircle bishopCalculationCircle,
                                                            SlipCircle slipCircle)
        {
            // The flag is always copied, but a fixed point is built only when it is set. Otherwise
            // FixedPoint keeps its previous value.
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
            // A new tangent line object replaces any earlier one, and boundary heights are added
            // in input order. The TangentLines array must not be null.
            slipCircle.SlipCircleTangentLine = new SlipCircleTangentLine();
            int totalTangenLinesCount = bishopCalculationCircle.TangentLines.Length;
            for (int i = 0; i < totalTangenLinesCount; i++)
            {
                double height = bishopCalculationCircle.TangentLines[i];
                slipCircle.SlipCircleTangentLine.BoundaryHeights.Add(new TangentLine
                {
                    Height = height
                });
            }
        }

        private static void TransferSearchAlgorithm(FullInputModelType fullInputModel,
                                                    StabilityModel stabilityModel)
        {
            bool hasLevenbergMarquardtFinalizing;
            // The conversion returns the main algorithm and reports through the out flag whether a
            // Levenberg-Marquardt finalizing pass was requested.
            stabilityModel.SearchAlgorithm =
                fullInputModel.StabilityModel.SearchAlgorithm.ConvertToDomainType(out
                                                                                  hasLevenbergMarquardtFinalizing);
            stabilityModel.FinalizeWithLevenbergMarquardt = hasLevenbergMarquardtFinalizing;

            SearchAlgorithm searchAlgorithm = stabilityModel.SearchAlgorithm;
            // Only Genetic, Beeswarm and LevenbergMarquardt get options objects. Any other
            // algorithm value passes through without creating options.
            switch (searchAlgorithm)
            {
                case SearchAlgorithm.Genetic:
                    stabilityModel.GeneticAlgorithmOptions = new GeneticAlgorithmOptions();
                    TransferGeneticAlgorithm(fullInputModel.StabilityModel.GeneticAlgorithmOptions,
                                             stabilityModel.GeneticAlgorithmOptions);
                    break;
                case SearchAlgorithm.Beeswarm:
                    stabilityModel.BeeswarmOptions = new BeeswarmOptions();
                    TransferBeeSwarmAlgorithm(fullInputModel.StabilityModel.BeeswarmAlgorithmOptions,
                                              stabilityModel.BeeswarmOptions);
                    break;
                case SearchAlgorithm.LevenbergMarquardt:
                    stabilityModel.LevenbergMarquardtOptions = new LevenbergMarquardtOptions();
                    TransferLevenbergMarquardtAlgorithm(fullInputModel.StabilityModel.LevenbergMarquardtOptions,
                                                        stabilityModel.LevenbergMarquardtOptions);
                    break;
            }
            // Finalizing needs Levenberg-Marquardt options whatever the main algorithm is. When
            // the main algorithm is also Levenberg-Marquardt, the options are built again from the
            // same input and replace the first object.
            if (hasLevenbergMarquardtFinalizing)
            {
                stabilityModel.LevenbergMarquardtOptions = new LevenbergMarquardtOptions();
                TransferLevenbergMarquardtAlgorithm(fullInputModel.StabilityModel.LevenbergMarquardtOptions,
                stabilityModel.LevenbergMarquardtOptions);
            }
        }

        private static void TransferLevenbergMarquardtAlgorithm(LevenbergMarquardtOptionsType levenbergMarquardtOptionsType,
                                                                LevenbergMarquardtOptions levenbergMarquardtOptions)
        {
            // This is the only options transfer with a null check. A missing element leaves the
            // options at their constructor defaults.
            if (levenbergMarquardtOptionsType != null)
            {
                levenbergMarquardtOptions.DriftGrant = levenbergMarquardtOptionsType.DriftGrant;
                levenbergMarquardtOptions.IterationCount = levenbergMarquardtOptionsType.IterationCount;
                levenbergMarquardtOptions.ParameterCount = levenbergMarquardtOptionsType.ParameterCount;
                levenbergMarquardtOptions.Shift = levenbergMarquardtOptionsType.Shift;
                levenbergMarquardtOptions.VariableCount = levenbergMarquardtOptionsType.VariableCount;
            }
        }

        private static void TransferBeeSwarmAlgorithm(BeeSwarmAlgorithmOptionsType beeswarmAlgorithmOptionsType,
                                                      BeeswarmOptions beeswarmOptions)
        {
            // Read without a null check. MaximumNonImprovingGenerations from the input becomes
            // StopAfterNonImprovingGenerations.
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

        private static void TransferGeneticAlgorithm(GeneticAlgorithmOptionsType geneticAlgorithmOptionsType,
                                                     GeneticAlgorithmOptions geneticAlgorithmOptions)
        {
            // A direct copy of the genetic settings. Only InitializePopulationMethod needs
            // converting to its domain enum.
            geneticAlgorithmOptions.CrossOverDoublePointFraction =
                geneticAlgorithmOptionsType.CrossOverDoublePointFraction;
            geneticAlgorithmOptions.CrossOverScatterFraction =
                geneticAlgorithmOptionsType.CrossOverScatterFraction;
            geneticAlgorithmOptions.CrossOverSinglePointFraction =
                geneticAlgorithmOptionsType.CrossOverSinglePointFraction;
            geneticAlgorithmOptions.EliteCount = geneticAlgorithmOptionsType.EliteCount;
            geneticAlgorithmOptions.GenerationCount = geneticAlgorithmOptionsType.GenerationCount;
            geneticAlgorithmOptions.MutationCreepFraction =
                geneticAlgorithmOptionsType.MutationCreepFraction;
            geneticAlgorithmOptions.MutationCreepReduction =
                geneticAlgorithmOptionsType.MutationCreepReduction;
            geneticAlgorithmOptions.MutationInverseFraction =
                geneticAlgorithmOptionsType.MutationInverseFraction;
            geneticAlgorithmOptions.MutationJumpFraction =
                geneticAlgorithmOptionsType.MutationJumpFraction;
            geneticAlgorithmOptions.MutationRate = geneticAlgorithmOptionsType.MutationRate;
            geneticAlgorithmOptions.PopulationCount = geneticAlgorithmOptionsType.PopulationCount;
            geneticAlgorithmOptions.Seed = geneticAlgorithmOptionsType.Seed;
            geneticAlgorithmOptions.InitializePopulationMethod =
                geneticAlgorithmOptionsType.InitializePopulationMethod.ConvertToDomainType();
        }

        private static void TransferSoils(SoilType[] inputSoils,
                                          IList<Soil> soils,
                                          Dictionary<int, object> keyDictionary)
        {
            int totalSoils = inputSoils.Length;
            for (int i = 0; i < totalSoils; i++)
            {
                SoilType inputSoil = inputSoils[i];
                int id = inputSoil.Key;
                // A repeated soil key skips the entire entry. Unlike the geometry sections, the
                // existing soil is not added to the list a second time.
                if (!keyDictionary.ContainsKey(id))
                {
                    var soil = new Soil
                    {
                        Name = inputSoil.Name,
                        AbovePhreaticLevel = inputSoil.AbovePhreaticLevel,
                        BelowPhreaticLevel = inputSoil.BelowPhreaticLevel,
                        Dilatancy = inputSoil.Dilatancy,
                        Cohesion = inputSoil.Cohesion,
                        FrictionAngle = inputSoil.FrictionAngle,
                        RatioCuPc = inputSoil.RatioCuPc,
                        StrengthIncreaseExponent = inputSoil.StrengthIncreaseExponent,
                        RheologicalCoefficient = inputSoil.RheologicalCoefficient,
                        RRatio = inputSoil.RRatio,
                        ShearStrengthAbovePhreaticLevelModel = inputSoil.ShearStrengthAbovePhreaticLevelModel.ConvertToDomainType(),
                        ShearStrengthBelowPhreaticLevelModel = inputSoil.ShearStrengthBelowPhreaticLevelModel.ConvertToDomainType(),
                        UseSoilType = inputSoil.UseSoilClassification,
                        SoilType = inputSoil.SoilClassification.ConvertToDomainType()
                    };
            
                    // Cleared so the curve holds only input points. A null BondStressCurve leaves
                    // the curve empty.
                    soil.BondStressCurve.BondStresses.Clear();
                    if (inputSoil.BondStressCurve != null)
                    {
                        int inputBondStressPointsCount =
                            inputSoil.BondStressCurve.Length;
                        for (int j = 0; j < inputBondStressPointsCount; j++)
                        {
                            SoilTypeBondstress inputBondStress = inputSoil.BondStressCurve[j];
                            soil.BondStressCurve.BondStresses.Add(new BondStress()
                            {
                                Sigma = inputBondStress.Sigma,
                                Tau = inputBondStress.Tau
                            });
                        }
                    }

                    // The same rule applies to the Su table: it is emptied first and filled only
                    // from a present array.
                    soil.SuTableCurve.SuTablePoints.Clear();
                    if (inputSoil.SuTable != null)
                    {
                        int inputSuTablePointsCount = inputSoil.SuTable.Length;
                        for (int j = 0; j < inputSuTablePointsCount; j++)
                        {
                            SoilTypeSuTablePoint inputSuTablePoint = inputSoil.SuTable[j];
                            soil.SuTableCurve.SuTablePoints.Add(new SuTablePoint()
                            {
                                EffectiveStress = inputSuTablePoint.EffectiveStress,
                                Su = inputSuTablePoint.Su
                            });
                        }
                    }

                    // Registers the soil so later soil layers, fixed soil stresses and
                    // consolidation values can resolve it by key.
                    keyDictionary[id] = soil;
                    soils.Add(soil);
                }
            }
        }
    }
}
