/*
 * Converts an in-memory stability calculation model into the object tree of the XML input format,
 * mapping each domain object onto its generated input type field by field. CreateStabilityInput
 * runs a fixed sequence of transfers: preprocessing data, model option, version info, soils,
 * search algorithm, slip planes, construction stages and finally grid settings. One dictionary
 * from domain object to integer key is passed through every transfer that either registers objects
 * or refers to them. Objects must be keyed before anything looks them up, so the order of calls
 * matters: soils come before the stages that reference them, and inside a stage points come before
 * curves, loops and surfaces.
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
using SoilType = Quarovan.MacroStability.Io.XmlInput.SoilType;
using YieldStressField = Quarovan.MacroStability.Io.XmlInput.YieldStressField;
using Quarovan.MacroStability.Interface;

namespace Quarovan.MacroStability.XmlConversion
{
    /// <summary>
    /// Class supporting initializing a <see cref="FullInputModelType"/> by using
    /// a <see cref="KernelModel"/> instance.
    /// </summary>
    public static class FillXmlInputFromDomain
    {
        /// <summary>
        /// Creates a <see cref="FullInputModelType"/> based upon the given <see cref="KernelModel"/>.
        /// </summary>
        /// <param name="kernelModel">The model to transfer to the input model.</param>
        /// <returns>The initialized input model.</returns>
        public static FullInputModelType CreateStabilityInput(KernelModel kernelModel)
        {
            // A fresh dictionary on each call means keys are assigned only to objects met during
            // this conversion, and nothing from an earlier call can leak in.
            var keyDictionary = new Dictionary<object, int>();
            // The dictionary is filled as a side effect and then dropped. Callers who need to map
            // domain objects to their keys afterwards should use the overload that takes the
            // dictionary.
            FullInputModelType inputModel = CreateStabilityInput(kernelModel, keyDictionary);
            return inputModel;
        }

        /// <summary>
        /// Creates a <see cref="FullInputModelType"/> based upon the given <see cref="KernelModel"/>
        /// using the given <see cref="Dictionary{TKey,TValue}"/>.
        /// </summary>
        /// <param name="kernelModel">The model to transfer to the input model.</param>
        /// <param name="keyDictionary">The dictionary with references to keys. This dictionary
        /// is used internally to keep references between (interrelated) entities.</param>
        /// <returns>The initialized input model.</returns>
        public static FullInputModelType CreateStabilityInput(KernelModel kernelModel, Dictionary<object, int> keyDictionary)
        {
            // The check runs before any output object is built, so an unsupported model fails fast
            // and returns no half-filled input model.
            if (kernelModel.StabilityModel.IsImportedWithUsePopInSoilParameter)
            {
                throw new NotSupportedException("The project was imported with UsePop defined in the soil parameters and therefore cannot be serialized to XML");
            }

            // PreprocessingInput is created up front because TransferPreprocessingModel writes
            // into it and does not allocate it itself.
            var fullInputModelType = new FullInputModelType
            {
                PreprocessingInput = new PreprocessingInputType()
            };
            // Preprocessing is transferred before the slip planes. With an unsupported model
            // option, this step finishes with no tangent line, and the exception comes only later
            // from TransferSlipPlanes.
            TransferPreprocessingModel(kernelModel, fullInputModelType.PreprocessingInput);
            // ModelOption is set in the initializer because TransferSearchAlgorithm and
            // TransferSlipPlanes fill in other members of this same StabilityInputType object.
            fullInputModelType.StabilityModel = new StabilityInputType
            {
                ModelOption = kernelModel.StabilityModel.ModelOption.ConvertToInputType()
            };
            TransferVersionInfo(fullInputModelType);
            // The array is sized to the soil count, and TransferSoils fills it by index, so both
            // use the same list order.
            fullInputModelType.StabilityModel.Soils = new SoilType[kernelModel.StabilityModel.Soils.Count];
            // Soils must be keyed before construction stages are transferred, because soil
            // surfaces and fixed soil stresses look up each soil's key with the dictionary
            // indexer. That indexer throws KeyNotFoundException for an object that was never
            // added.
            TransferSoils(kernelModel.StabilityModel.Soils, fullInputModelType.StabilityModel.Soils, keyDictionary);
            TransferSearchAlgorithm(kernelModel.StabilityModel, fullInputModelType.StabilityModel);
            TransferSlipPlanes(kernelModel.StabilityModel, fullInputModelType.StabilityModel);
            // The stages array is sized here and filled in place by index. Each stage receives a
            // new ConstructionStageInputType before its content is transferred.
            fullInputModelType.StabilityModel.ConstructionStages = new ConstructionStageInputType[kernelModel.StabilityModel.ConstructionStages.Count];
            // All stages share one dictionary, so an object that several stages reference gets
            // registered once and keeps the same key across stages.
            TransferConstructionStages(kernelModel.StabilityModel.ConstructionStages, fullInputModelType.StabilityModel.ConstructionStages, keyDictionary);
            // Grid and slice settings are copied last. They depend on no keys and read only scalar
            // model properties.
            TransferStabilityModelProperties(kernelModel.StabilityModel, fullInputModelType.StabilityModel);

            return fullInputModelType;
        }

        /// <summary>
        /// Builds the search-area conditions and the pre-construction stages. It picks the tangent
        /// line whose Z range and count go into the search-area conditions, based on the model
        /// option.
        /// </summary>
        private static void TransferPreprocessingModel(KernelModel kernelModel, PreprocessingInputType preprocessingInput)
        {
            ModelOptions modelOption = kernelModel.StabilityModel.ModelOption;
            SlipCircleTangentLine slipCircleTangentLine;
            // Bishop and Fellenius share the slip-circle tangent line, and UpliftVan uses its own
            // plane tangent line. Any other option, such as Spencer, yields null, so no
            // tangent-line fields are written for it.
            switch (modelOption)
            {
                case ModelOptions.Bishop:
                case ModelOptions.Fellenius:
                    slipCircleTangentLine = kernelModel.StabilityModel.SlipCircle.SlipCircleTangentLine;
                    break;
                case ModelOptions.UpliftVan:
                    slipCircleTangentLine = kernelModel.StabilityModel.SlipPlaneUpliftVan.SlipPlaneTangentLine;
                    break;
                default:
                    slipCircleTangentLine = null;
                    break;
            }
            // The conditions object is allocated here because TransferSearchAreaConditions only
            // assigns its members.
            preprocessingInput.SearchAreaConditions = new SearchAreaConditionsType();
            TransferSearchAreaConditions(kernelModel.PreprocessingModel.SearchAreaConditions, slipCircleTangentLine, preprocessingInput.SearchAreaConditions);
            // The array is sized to match the domain list exactly, and
            // TransferPreConstructionStages fills every slot by position.
            preprocessingInput.PreConstructionStages = new PreConstructionStageType[kernelModel.PreprocessingModel.PreProcessingConstructionStages.Count];
            TransferPreConstructionStages(kernelModel.PreprocessingModel.PreProcessingConstructionStages, preprocessingInput.PreConstructionStages);
        }

        /// <summary>
        /// Copies each pre-construction stage's surface line. A stage gets waternet input only when
        /// its first location asks for a waternet to be created.
        /// </summary>
        private static void TransferPreConstructionStages(IList<PreprocessingConstructionStage> preConstructionStages, PreConstructionStageType[] inputPreConstructionStages)
        {
            for (int i = 0; i < preConstructionStages.Count; i++)
            {
                // Each slot gets a new stage that already has an empty surface line, which
                // TransferSurfaceLine then fills.
                inputPreConstructionStages[i] = new PreConstructionStageType {Surfaceline = new SurfaceLineType()};
                SurfaceLineType inputSurfaceLine = inputPreConstructionStages[i].Surfaceline;
                SurfaceLine2 surfaceLine = preConstructionStages[i].SurfaceLine;
                TransferSurfaceLine(surfaceLine, inputSurfaceLine);
                // Defaults to false, so a stage with no locations, or whose first location does
                // not request a waternet, is marked as not creating one and leaves WaternetInput
                // unset.
                inputPreConstructionStages[i].CreateWaternet = false;
                if (preConstructionStages[i].Locations.Count > 0)
                {
                    // Only the first location is read. Any further locations in the list do not
                    // affect the output.
                    MacroStabilityWaternetModelInput location = preConstructionStages[i].Locations[0];
                    if (location.CreateWaternet)
                    {
                        var waternetInput = new WaternetInputType();
                        // WaternetInput and CreateWaternet are set together, so a true flag always
                        // comes with its input data.
                        TransferWaternetInput(location, waternetInput);
                        inputPreConstructionStages[i].WaternetInput = waternetInput;
                        inputPreConstructionStages[i].CreateWaternet = true;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the first location's water levels, drainage settings, phreatic-line offsets,
        /// heads, leakage lengths and penetration length one to one. Only the dike soil scenario
        /// needs an enum conversion.
        /// </summary>
        private static void TransferWaternetInput(MacroStabilityWaternetModelInput location, WaternetInputType waternetInput)
        {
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
            // The source and target property names match exactly, including the version-specific
            // suffix, so this is a direct value copy.
            waternetInput.PlLineOffsetBelowPointBRingtoetsWti2017 = location.PlLineOffsetBelowPointBRingtoetsWti2017;
            waternetInput.PlLineOffsetBelowDikeTopAtPolder = location.PlLineOffsetBelowDikeTopAtPolder;
            waternetInput.PlLineOffsetBelowShoulderBaseInside = location.PlLineOffsetBelowShoulderBaseInside;
            waternetInput.PlLineOffsetBelowDikeToeAtPolder = location.PlLineOffsetBelowDikeToeAtPolder;
            // Source names use "Pl" and target names use "PL". The values are copied unchanged.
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
            // The specified flag is set right before the value so that the unit weight of water is
            // always marked as present in this waternet input.
            waternetInput.UnitWeightWaterSpecified = true;
            waternetInput.UnitWeightWater = location.UnitWeightWater;
        }

        /// <summary>
        /// Copies only the characteristic points of the surface line, as typed points with X and Z.
        /// The output array has the same length and order as the domain list.
        /// </summary>
        private static void TransferSurfaceLine(SurfaceLine2 surfaceLine, SurfaceLineType inputSurfaceLine)
        {
            inputSurfaceLine.CharacteristicPoints = new SurfaceLineTypeCharacteristicPoint[surfaceLine.CharacteristicPoints.Count];
            for (int i = 0; i < surfaceLine.CharacteristicPoints.Count; i++)
            {
                CharacteristicPoint characteristicPoint = surfaceLine.CharacteristicPoints[i];
                inputSurfaceLine.CharacteristicPoints[i] = new SurfaceLineTypeCharacteristicPoint
                {
                    CharacteristicPointType = characteristicPoint.CharacteristicPointType.ConvertToInputType(),
                    GeometryPoint = new Point2DType
                    {
                        X = characteristicPoint.X,
                        Z = characteristicPoint.Z
                    }
                };
            }
        }

        /// <summary>
        /// Copies the search-area flags, each paired with a Specified flag set to true so the value
        /// counts as present even when it is false. The tangent-line fields are added only when a
        /// tangent line was chosen by the caller.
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
            // SlipPlanePosition is an enum and needs conversion. The other flags in this group are
            // copied as plain values.
            inputSearchAreaConditions.SlipPlanePosition = searchAreaConditions.SlipPlanePosition.ConvertToInputType();
            inputSearchAreaConditions.SlipPlanePositionSpecified = true;
            inputSearchAreaConditions.AutomaticForbiddenZones = searchAreaConditions.AutomaticForbiddenZones;
            inputSearchAreaConditions.AutomaticForbiddenZonesSpecified = true;
            inputSearchAreaConditions.AutoGeneticAlgorithmOptions = searchAreaConditions.AutoGeneticAlgorithmOptions;
            inputSearchAreaConditions.AutoGeneticAlgorithmOptionsSpecified = true;
            inputSearchAreaConditions.AutoLevenbergMarquardtOptions = searchAreaConditions.AutoLevenbergMarquardtOptions;
            inputSearchAreaConditions.AutoLevenbergMarquardtOptionsSpecified = true;
            // The tangent-line branch is skipped when there is no tangent line, as for Spencer.
            // Those three fields then keep their Specified flags false.
            if (slipCircleTangentLine != null)
            {
                inputSearchAreaConditions.TangentLineZTop = slipCircleTangentLine.TangentLineZTop;
                inputSearchAreaConditions.TangentLineZTopSpecified = true;
                inputSearchAreaConditions.TangentLineZBottom = slipCircleTangentLine.TangentLineZBottom;
                inputSearchAreaConditions.TangentLineZBottomSpecified = true;
                // Setting the specified flag before the value is harmless. Both are plain
                // assignments, and their order does not change the result.
                inputSearchAreaConditions.TangentLineNumberSpecified = true;
                inputSearchAreaConditions.TangentLineNumber = slipCircleTangentLine.TangentLineNumber;
            }
        }

        /// <summary>
        /// Writes a fixed file version together with the name and version of the assembly that
        /// contains this code. The output therefore records which build produced it.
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
        /// Copies the calculation-grid and slice settings, turning on each Specified flag.
        /// Orientation is the one value that needs an enum conversion and has no flag.
        /// </summary>
        private static void TransferStabilityModelProperties(StabilityModel domainStabilityModel, StabilityInputType stabilityModel)
        {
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
        /// Fills each pre-sized slot with a new stage object and transfers the matching domain
        /// stage into it, one index at a time.
        /// </summary>
        private static void TransferConstructionStages(IList<ConstructionStage> domainConstructionStages, ConstructionStageInputType[] constructionStages, Dictionary<object, int> keyDictionary)
        {
            for (int i = 0; i < domainConstructionStages.Count; i++)
            {
                constructionStages[i] = new ConstructionStageInputType();
                TransferConstructionStage(domainConstructionStages[i], constructionStages[i], keyDictionary);
            }
        }

        /// <summary>
        /// The order of the steps matters. The soil profile keys points, curves, loops, surfaces
        /// and soil layers. The earthquake, uniform loads, yield-stress points, waternet lines and
        /// mesh points are keyed as they are met. The consolidation matrix comes last because it
        /// looks up keys of objects that must already be registered.
        /// </summary>
        private static void TransferConstructionStage(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage, Dictionary<object, int> keyDictionary)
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
            // The water definition is converted as an enum. The waternet and the water mesh are
            // transferred separately, and either one may come back null.
            constructionStage.WaterDefinition = domainConstructionStage.WaterDefinition.ConvertToInputType();
            Waternet currentWaternet = domainConstructionStage.GeotechnicsData.CurrentWaternet;
            // The current waternet from the geotechnics data is the one exported. If it is null,
            // the stage's Waternet becomes null.
            TransferWaternet(currentWaternet, out WaternetType waternetType, keyDictionary);
            constructionStage.Waternet = waternetType;
            WaterMeshModel waterMeshModel = domainConstructionStage.WaterMeshModel;
            // The water mesh is optional. A null model yields a null WaterMesh on the stage.
            TransferWaterMesh(waterMeshModel, out WaterMeshType waterMeshType, keyDictionary);
            constructionStage.WaterMesh = waterMeshType;
            TransferMultiplicationFactorsCPhiForUplift(domainConstructionStage, constructionStage);
            TransferFixedSoilStresses(domainConstructionStage, constructionStage, keyDictionary);
            TransferConsolidationMatrix(domainConstructionStage, constructionStage, keyDictionary);
        }

        /// <summary>
        /// Mesh points are keyed first so that each triangular element can refer to its three nodes
        /// by key. The phreatic line is then copied as plain coordinates without keys.
        /// </summary>
        private static void TransferWaterMesh(WaterMeshModel waterMeshModel, out WaterMeshType waterMesh, Dictionary<object, int> keyDictionary)
        {
            // The out parameter must be assigned on every path, so it starts as null and stays
            // null when there is no mesh model.
            waterMesh = null;
            if (waterMeshModel != null)
            {
                waterMesh = new WaterMeshType
                {
                    UnitWeightWaterSpecified = true,
                    UnitWeightWater = waterMeshModel.UnitWeightWater,
                    MeshPoints = new MeshPointType[waterMeshModel.MeshPoints.Count]
                };
                int i = 0;
                // A separate counter drives the array index because MeshPoints is enumerated with
                // foreach. Points keep their enumeration order in the output.
                foreach (WaterMeshPoint waterMeshPoint in waterMeshModel.MeshPoints)
                {
                    var meshPointType = new MeshPointType
                    {
                        X = waterMeshPoint.X,
                        Z = waterMeshPoint.Z,
                        TotalPorePressure = waterMeshPoint.TotalPorePressure,
                    };
                    // The lookup on the next line relies on AddKey having registered this point.
                    // Without that, the indexer would throw KeyNotFoundException.
                    InterfaceHelper.AddKey(keyDictionary, waterMeshPoint);
                    meshPointType.Key = keyDictionary[waterMeshPoint];
                    waterMesh.MeshPoints[i] = meshPointType;
                    i++;
                }

                waterMesh.MeshElements = new MeshElementType[waterMeshModel.MeshElements.Count];
                int j = 0;
                // Each node reference must point to a mesh point keyed in the loop above. A node
                // outside MeshPoints that has not been keyed elsewhere makes the indexer throw.
                foreach (WaterMeshElement waterMeshElement in waterMeshModel.MeshElements)
                {
                    var meshElementType = new MeshElementType
                    {
                        Node1Index = keyDictionary[waterMeshElement.Node1],
                        Node2Index = keyDictionary[waterMeshElement.Node2],
                        Node3Index = keyDictionary[waterMeshElement.Node3]
                    };
                    waterMesh.MeshElements[j] = meshElementType;
                    j++;
                }

                // The phreatic line array is sized from the point count and filled in order.
                // MeshPhreaticLine is read without a null check.
                waterMesh.PhreaticLine = new WaternetLineType {Points = new Point2DType[waterMeshModel.MeshPhreaticLine.Points.Count]};
                int k = 0;
                foreach (GeometryPoint point in waterMeshModel.MeshPhreaticLine.Points)
                {
                    var point2DType = new Point2DType
                    {
                        X = point.X,
                        Z = point.Z
                    };
                    waterMesh.PhreaticLine.Points[k] = point2DType;
                    k++;
                }
            }
        }

        /// <summary>
        /// Exports one entry per fixed soil stress whose TopBottom flag is false, storing the
        /// soil's key and the POP of its center value. Stresses with TopBottom set are left out.
        /// </summary>
        private static void TransferFixedSoilStresses(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage, Dictionary<object, int> keyDictionary)
        {
            // A null list leaves FixedSoilStresses unset. An empty list, or one with only
            // top/bottom stresses, produces an empty array instead.
            if (domainConstructionStage.SoilStresses == null)
            {
                return;
            }

            var fixedSoilStressTypes = new List<FixedSoilStressType>();
            foreach (FixedSoilStress fixedSoilStress in domainConstructionStage.SoilStresses)
            {
                if (!fixedSoilStress.TopBottom)
                {
                    // The soil must already have a key from TransferSoils. If three stresses are
                    // listed and one has TopBottom true, the output array holds the other two, in
                    // list order.
                    fixedSoilStressTypes.Add(new FixedSoilStressType {Soil = keyDictionary[fixedSoilStress.Soil], POP = fixedSoilStress.CenterStressValue.POP});
                }
            }

            constructionStage.FixedSoilStresses = fixedSoilStressTypes.ToArray();
        }

        /// <summary>
        /// Copies each preconsolidation stress as a point with its stress value. A null list leaves
        /// the array unset, while an empty list gives an empty array.
        /// </summary>
        private static void TransferPreconsolidationStresses(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage)
        {
            if (domainConstructionStage.PreconsolidationStresses != null)
            {
                constructionStage.PreconsolidationStresses = new PreconsolidationStressType[domainConstructionStage.PreconsolidationStresses.Count];
                int i = 0;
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
        /// Writes each consolidation value as a pair of keys plus the degree value. Both referenced
        /// objects must already be in the dictionary, which is why this is the last step of a
        /// stage.
        /// </summary>
        private static void TransferConsolidationMatrix(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage, Dictionary<object, int> keyDictionary)
        {
            DegreeofConsolidationMatrix consolidationMatrix = domainConstructionStage.ConsolidationMatrix;
            // Both a null matrix and an empty value list leave ConsolidationValues unset, rather
            // than giving an empty array.
            if (consolidationMatrix != null && consolidationMatrix.ConsolidationValues.Count > 0)
            {
                constructionStage.ConsolidationValues = new ConsolidationValuesTypeConsolidationValue[consolidationMatrix.ConsolidationValues.Count];
                int i = 0;
                foreach (ConsolidationValue consolidationValue in consolidationMatrix.ConsolidationValues)
                {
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

        /// <summary>
        /// Copies uplift-factor and multiplication-factor pairs by index. An empty list leaves the
        /// output array unset. The list itself is read without a null check.
        /// </summary>
        private static void TransferMultiplicationFactorsCPhiForUplift(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage)
        {
            if (domainConstructionStage.MultiplicationFactorsCPhiForUpliftList.Count > 0)
            {
                constructionStage.MultiplicationFactorsCPhiForUplift = new MultiplicationFactorsCPhiForUpliftTypeMultiplicationFactorCPhiForUplift[domainConstructionStage.MultiplicationFactorsCPhiForUpliftList.Count];
                for (int i = 0; i < domainConstructionStage.MultiplicationFactorsCPhiForUpliftList.Count; i++)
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
        /// Copies the waternet's name, unit weight, phreatic line, head lines and waternet lines.
        /// Each line is keyed so that waternet lines can refer to their head line by key.
        /// </summary>
        private static void TransferWaternet(Waternet waternet, out WaternetType inputWaternet, Dictionary<object, int> keyDictionary)
        {
            inputWaternet = null;
            if (waternet != null)
            {
                inputWaternet = new WaternetType
                {
                    Name = waternet.Name,
                    UnitWeightWaterSpecified = true,
                    UnitWeightWater = waternet.UnitWeightWater
                };
                // The phreatic line is written only when it exists and has points. It is keyed
                // after its points are copied, and the key is read back immediately.
                if (waternet.PhreaticLine != null && waternet.PhreaticLine.Count > 0)
                {
                    inputWaternet.PhreaticLine = new HeadLineType { WaternetLine = new WaternetLineType () };
                    CopyGeometryPointStringToWaternetLine(waternet.PhreaticLine, inputWaternet.PhreaticLine.WaternetLine);
                    InterfaceHelper.AddKey(keyDictionary, waternet.PhreaticLine);
                    inputWaternet.PhreaticLine.Key = keyDictionary[waternet.PhreaticLine];
                }

                // HeadLines starts as an empty array, not null. This lets the append logic below
                // resize it even when the waternet has no head-line list.
                inputWaternet.HeadLines = new HeadLineType[0];
                if (waternet.HeadLineList != null && waternet.HeadLineList.Count > 0)
                {
                    inputWaternet.HeadLines = new HeadLineType[waternet.HeadLineList.Count];
                    for (int i = 0; i < waternet.HeadLineList.Count; i++)
                    {
                        HeadLine headLine = waternet.HeadLineList[i];
                        var inputHeadLine = new HeadLineType();
                        // Head lines from the list are keyed here, before the waternet lines are
                        // processed. Waternet lines that refer to these head lines then find them
                        // already in the dictionary.
                        TransferHeadLine(keyDictionary, headLine, inputHeadLine);
                        inputWaternet.HeadLines[i] = inputHeadLine;
                    }
                }

                if (waternet.WaternetLineList != null && waternet.WaternetLineList.Count > 0)
                {
                    inputWaternet.WaternetLines = new WaternetTypeWaternetLine[waternet.WaternetLineList.Count];
                    for (int i = 0; i < waternet.WaternetLineList.Count; i++)
                    {
                        inputWaternet.WaternetLines[i] = new WaternetTypeWaternetLine();
                        CopyGeometryPointStringToWaternetLine(waternet.WaternetLineList[i], inputWaternet.WaternetLines[i]);
                        // A waternet line without a head line gets no association, and its
                        // AssociatedHeadLineSpecified flag stays false.
                        if (waternet.WaternetLineList[i].HeadLine != null)
                        {
                            inputWaternet.WaternetLines[i].AssociatedHeadLineSpecified = true;
                            GeometryPointString headLine = waternet.WaternetLineList[i].HeadLine;
                            // A head line already in the dictionary, whether from this waternet's
                            // list or from an earlier transfer sharing the dictionary, is not
                            // added again. Only its key is referenced.
                            if (!keyDictionary.ContainsKey(headLine))
                            {
                                var inputHeadLine = new HeadLineType();
                                TransferHeadLine(keyDictionary, headLine, inputHeadLine);
                                // The array grows by one slot for each newly met head line. For
                                // example, with two head lines already present, newIndex is 3, the
                                // array is resized to length 3 and the new line goes into index 2.
                                int newIndex = inputWaternet.HeadLines.Length + 1;
                                HeadLineType[] inputHeadLines = inputWaternet.HeadLines;
                                Array.Resize(ref inputHeadLines, newIndex);
                                inputHeadLines[newIndex - 1] = inputHeadLine;
                                // Array.Resize replaces the local reference with a new array, so
                                // the property has to be assigned back for the new element to show
                                // up.
                                inputWaternet.HeadLines = inputHeadLines;
                            }

                            // After the branch above, the head line is always in the dictionary,
                            // so this lookup succeeds whether the line was new or already known.
                            inputWaternet.WaternetLines[i].AssociatedHeadLine = keyDictionary[waternet.WaternetLineList[i].HeadLine];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers the head line, copies its name and points into a new waternet line, and stores
        /// its key. The same helper serves both the listed head lines and those first met through a
        /// waternet line.
        /// </summary>
        private static void TransferHeadLine(Dictionary<object, int> keyDictionary, GeometryPointString domainHeadLine, HeadLineType inputHeadLine)
        {
            InterfaceHelper.AddKey(keyDictionary, domainHeadLine);
            inputHeadLine.WaternetLine = new WaternetLineType();
            CopyGeometryPointStringToWaternetLine(domainHeadLine, inputHeadLine.WaternetLine);
            inputHeadLine.Key = keyDictionary[domainHeadLine];
        }

        /// <summary>
        /// Copies the name and each point's X and Z by index. The array length comes from the point
        /// string's Count, so Count and Points must agree.
        /// </summary>
        private static void CopyGeometryPointStringToWaternetLine(GeometryPointString geometryPointString, WaternetLineType inputWaternetLine)
        {
            inputWaternetLine.Name = geometryPointString.Name;
            inputWaternetLine.Points = new Point2DType[geometryPointString.Count];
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
        /// The profile is written only when the profile, its geometry data with more than three
        /// points, and its surfaces all exist. Otherwise SoilProfile stays unset for this stage.
        /// </summary>
        private static void TransferSoilProfile(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage, Dictionary<object, int> keyDictionary)
        {
            if (domainConstructionStage.SoilProfile != null && domainConstructionStage.GeometryData != null
                && domainConstructionStage.GeometryData.Points != null && domainConstructionStage.GeometryData.Points.Count > 3
                && domainConstructionStage.SoilProfile.Surfaces != null)
            {
                constructionStage.SoilProfile = new SoilProfileType {Geometry = new GeometryType()};
                // The geometry objects are taken from the soil profile's own Geometry. The guard
                // above checks the stage's GeometryData instead.
                GeometryData geometry = domainConstructionStage.SoilProfile.Geometry;
                // These four calls must stay in this order. Curves look up point keys, loops look
                // up curve keys and surfaces look up loop keys, so each level has to be keyed
                // before the next one runs.
                TransferGeometryPoints(constructionStage, geometry, keyDictionary);
                TransferGeometryCurves(constructionStage, geometry, keyDictionary);
                TransferGeometryLoops(constructionStage, geometry, keyDictionary);
                TransferGeometrySurfaces(constructionStage, geometry, keyDictionary);
                IList<SoilLayer2D> surfaces = domainConstructionStage.SoilProfile.Surfaces;
                constructionStage.SoilProfile.SoilSurfaces = new SoilSurfaceType[surfaces.Count];
                int i = 0;
                foreach (SoilLayer2D soilLayer2D in surfaces)
                {
                    // A soil layer is keyed before its own key is read. Its GeometrySurface and
                    // Soil must already have keys from the geometry transfer above and from
                    // TransferSoils.
                    InterfaceHelper.AddKey(keyDictionary, soilLayer2D);
                    constructionStage.SoilProfile.SoilSurfaces[i] = new SoilSurfaceType
                    {
                        Name = soilLayer2D.Name,
                        Key = keyDictionary[soilLayer2D],
                        GeometrySurface = keyDictionary[soilLayer2D.GeometrySurface],
                        Soil = keyDictionary[soilLayer2D.Soil],
                        IsAquifer = soilLayer2D.IsAquifer,
                        WaterPressureInterpolationModelSpecified = soilLayer2D.WaterpressureInterpolationModel == WaterpressureInterpolationModel.Automatic ||
                                                                   soilLayer2D.WaterpressureInterpolationModel == WaterpressureInterpolationModel.Hydrostatic,
                        WaterPressureInterpolationModel = soilLayer2D.WaterpressureInterpolationModel.ConvertToInputType()
                    };
                    i++;
                }
            }
        }

        /// <summary>
        /// Writes each geometry surface with its key, its outer-loop key and its inner-loop keys.
        /// Every loop must already be keyed by TransferGeometryLoops.
        /// </summary>
        private static void TransferGeometrySurfaces(ConstructionStageInputType constructionStage, GeometryData geometry, Dictionary<object, int> keyDictionary)
        {
            constructionStage.SoilProfile.Geometry.GeometrySurfaces = new GeometrySurfaceType[geometry.Surfaces.Count];
            int j = 0;
            foreach (GeometrySurface surface in geometry.Surfaces)
            {
                InterfaceHelper.AddKey(keyDictionary, surface);
                constructionStage.SoilProfile.Geometry.GeometrySurfaces[j] = new GeometrySurfaceType
                {
                    Key = keyDictionary[surface],
                    OuterLoop = keyDictionary[surface.OuterLoop],
                    InnerLoops = new GeometrySurfaceTypeInnerLoop[surface.InnerLoops.Count]
                };
                int k = 0;
                // Inner loops are written in enumeration order using a separate index k. A surface
                // with no inner loops gets an empty array.
                foreach (GeometryLoop innerLoop in surface.InnerLoops)
                {
                    constructionStage.SoilProfile.Geometry.GeometrySurfaces[j].InnerLoops[k] = new GeometrySurfaceTypeInnerLoop {Loop = keyDictionary[innerLoop]};
                    k++;
                }

                j++;
            }
        }

        /// <summary>
        /// Keys each loop and lists the keys of its curves in order. It relies on
        /// TransferGeometryCurves having run first.
        /// </summary>
        private static void TransferGeometryLoops(ConstructionStageInputType constructionStage, GeometryData geometry, Dictionary<object, int> keyDictionary)
        {
            constructionStage.SoilProfile.Geometry.Loops = new LoopType[geometry.Loops.Count];
            int j = 0;
            foreach (GeometryLoop loop in geometry.Loops)
            {
                InterfaceHelper.AddKey(keyDictionary, loop);
                constructionStage.SoilProfile.Geometry.Loops[j] = new LoopType
                {
                    Key = keyDictionary[loop],
                    Curves = new LoopTypeCurve[loop.CurveList.Count]
                };
                int k = 0;
                foreach (GeometryCurve curve in loop.CurveList)
                {
                    constructionStage.SoilProfile.Geometry.Loops[j].Curves[k] = new LoopTypeCurve {Curve = keyDictionary[curve]};
                    k++;
                }

                j++;
            }
        }

        /// <summary>
        /// Keys each curve and stores the keys of its head and end points. This depends on
        /// TransferGeometryPoints having keyed those points first.
        /// </summary>
        private static void TransferGeometryCurves(ConstructionStageInputType constructionStage, GeometryData geometry, Dictionary<object, int> keyDictionary)
        {
            constructionStage.SoilProfile.Geometry.Curves = new CurveType[geometry.Curves.Count];
            int j = 0;
            foreach (GeometryCurve curve in geometry.Curves)
            {
                InterfaceHelper.AddKey(keyDictionary, curve);
                constructionStage.SoilProfile.Geometry.Curves[j] = new CurveType
                {
                    Key = keyDictionary[curve],
                    HeadPoint = keyDictionary[curve.HeadPoint],
                    EndPoint = keyDictionary[curve.EndPoint]
                };
                j++;
            }
        }

        /// <summary>
        /// Keys every geometry point and copies its coordinates. It then records the geometry's
        /// left, right and bottom limits, taken from the extremes of the point coordinates.
        /// </summary>
        private static void TransferGeometryPoints(ConstructionStageInputType constructionStage, GeometryData geometry, Dictionary<object, int> keyDictionary)
        {
            constructionStage.SoilProfile.Geometry.Points = new PointType[geometry.Points.Count];
            int j = 0;
            foreach (Point2D point in geometry.Points)
            {
                InterfaceHelper.AddKey(keyDictionary, point);
                constructionStage.SoilProfile.Geometry.Points[j] = new PointType
                {
                    Key = keyDictionary[point],
                    X = point.X,
                    Z = point.Z
                };
                j++;
            }

            // Left and Right come from the minimum and maximum X, and Bottom from the minimum Z.
            // No top limit is written.
            constructionStage.SoilProfile.Geometry.Left = geometry.MinGeometryPointsX;
            constructionStage.SoilProfile.Geometry.Right = geometry.MaxGeometryPointsX;
            constructionStage.SoilProfile.Geometry.Bottom = geometry.MinGeometryPointsZ;
        }

        /// <summary>
        /// Copies the yield-stress field's interpolation type and its lines. Line points are plain
        /// coordinates, while stress points are keyed and carry both their line flags and a value.
        /// </summary>
        private static void TransferYieldStressLines(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage, Dictionary<object, int> keyDictionary)
        {
            if (domainConstructionStage.YieldStressField != null)
            {
                constructionStage.YieldStressField = new YieldStressField {InterpolationType = domainConstructionStage.YieldStressField.InterpolationType.ConvertToInputType()};
                YieldStressField yieldStressField = constructionStage.YieldStressField;
                yieldStressField.YieldStressLines = new YieldStressLineType[domainConstructionStage.YieldStressField.YieldStressLines.Count];
                for (int i = 0; i < domainConstructionStage.YieldStressField.YieldStressLines.Count; i++)
                {
                    YieldStressLine yieldStressLine = domainConstructionStage.YieldStressField.YieldStressLines[i];
                    yieldStressField.YieldStressLines[i] = new YieldStressLineType
                    {
                        LinePoints = new Point2DType[yieldStressLine.Points.Count],
                        StressPoints = new YieldStressPointType[yieldStressLine.StressPoints.Count],
                        Priority = yieldStressLine.Priority.ConvertToInputType()
                    };
                    for (int j = 0; j < yieldStressLine.Points.Count; j++)
                    {
                        yieldStressField.YieldStressLines[i].LinePoints[j] = new Point2DType {X = yieldStressLine.Points[j].X, Z = yieldStressLine.Points[j].Z};
                    }

                    for (int j = 0; j < yieldStressLine.StressPoints.Count; j++)
                    {
                        YieldStressPoint yieldStressPoint = yieldStressLine.StressPoints[j];
                        InterfaceHelper.AddKey(keyDictionary, yieldStressPoint);
                        yieldStressField.YieldStressLines[i].StressPoints[j] = new YieldStressPointType
                        {
                            Key = keyDictionary[yieldStressPoint],
                            X = yieldStressPoint.X,
                            Z = yieldStressPoint.Z,
                            AboveLine = yieldStressPoint.AboveLine,
                            BelowLine = yieldStressPoint.BelowLine,
                            Value = yieldStressPoint.GetValue(domainConstructionStage.YieldStressField.InterpolationType)
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Copies every nail's scalar properties. Both stress curves always get an object, even
        /// when the source has no stresses, and are filled by the two helpers afterwards.
        /// </summary>
        private static void TransferNails(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage)
        {
            if (domainConstructionStage.Nails != null)
            {
                constructionStage.Nails = new ConstructionStageInputTypeNail[domainConstructionStage.Nails.Count];
                for (int i = 0; i < domainConstructionStage.Nails.Count; i++)
                {
                    Nail domainNail = domainConstructionStage.Nails[i];

                    var constructionStageNail = new ConstructionStageInputTypeNail
                    {
                        Name = domainNail.Name,
                        X = domainNail.X,
                        Z = domainNail.Z,
                        HorizontalSpacing = domainNail.HorizontalSpacing,
                        Length = domainNail.Length,
                        DiameterNail = domainNail.DiameterNail,
                        DiameterGrout = domainNail.DiameterGrout,
                        CriticalAngle = domainNail.CriticalAngle,
                        MaxPullForce = domainNail.MaxPullForce,
                        PlasticMoment = domainNail.PlasticMoment,
                        BendingStiffness = domainNail.BendingStiffness,
                        UseFacing = domainNail.UseFacing,
                        UseLateralStress = domainNail.UseLateralStress,
                        UseShearStress = domainNail.UseShearStress,
                        Direction = domainNail.Direction,
                        LateralStressCurve = new ShearStressCurveType(),
                        ShearStressCurve = new ShearStressCurveType()
                    };
                    // Each curve object is created empty in the initializer above. The helpers
                    // fill its ShearStresses array only when the source curve has at least one
                    // entry.
                    TransferLateralStresses(domainNail, constructionStageNail);
                    TransferShearStresses(domainNail, constructionStageNail);
                    constructionStage.Nails[i] = constructionStageNail;
                }
            }
        }

        /// <summary>
        /// Maps each source shear stress to a target entry, with Sigma becoming AverageStress and
        /// Distance kept. The null-conditional chain skips a missing curve or a missing list.
        /// </summary>
        private static void TransferShearStresses(Nail domainNail, ConstructionStageInputTypeNail nail)
        {
            // A null curve, a null list or an empty list all make the comparison false, so
            // ShearStresses is left unset.
            if (domainNail.ShearStressCurve?.ShearStresses?.Count > 0)
            {
                nail.ShearStressCurve.ShearStresses = new ShearStressType[domainNail.ShearStressCurve.ShearStresses.Count];
                for (int j = 0; j < domainNail.ShearStressCurve.ShearStresses.Count; j++)
                {
                    nail.ShearStressCurve.ShearStresses[j] = new ShearStressType
                    {
                        AverageStress = domainNail.ShearStressCurve.ShearStresses[j].Sigma,
                        Distance = domainNail.ShearStressCurve.ShearStresses[j].Distance
                    };
                }
            }
        }

        /// <summary>
        /// Does the same for the lateral stress curve, which uses the same target type with Sigma
        /// becoming AverageStress. The guard skips a missing or empty curve in the same way.
        /// </summary>
        private static void TransferLateralStresses(Nail domainNail, ConstructionStageInputTypeNail nail)
        {
            if (domainNail.LateralStressCurve?.ShearStresses?.Count > 0)
            {
                nail.LateralStressCurve.ShearStresses = new ShearStressType[domainNail.LateralStressCurve.ShearStresses.Count];
                for (int j = 0; j < domainNail.LateralStressCurve.ShearStresses.Count; j++)
                {
                    nail.LateralStressCurve.ShearStresses[j] = new ShearStressType
                    {
                        AverageStress = domainNail.LateralStressCurve.ShearStresses[j].Sigma,
                        Distance = domainNail.LateralStressCurve.ShearStresses[j].Distance
                    };
                }
            }
        }

        /// <summary>
        /// Copies each geotextile's begin and end points, reduction-zone length and tensile
        /// strength. A null list leaves Geotextiles unset.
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
                        BeginPoint = new Point2DType {X = domainConstructionStage.Geotextiles[i].BeginPoint.X, Z = domainConstructionStage.Geotextiles[i].BeginPoint.Z},
                        EndPoint = new Point2DType {X = domainConstructionStage.Geotextiles[i].EndPoint.X, Z = domainConstructionStage.Geotextiles[i].EndPoint.Z},
                        LengthOfReductionZone = domainConstructionStage.Geotextiles[i].LengthOfReductionZone,
                        EffectiveTensileStrength = domainConstructionStage.Geotextiles[i].EffectiveTensileStrength
                    };
                    constructionStage.Geotextiles[i] = geotextileType;
                }
            }
        }

        /// <summary>
        /// Copies each forbidden line's two points. The domain BeginPoint becomes StartPoint in the
        /// output.
        /// </summary>
        private static void TransferForbiddenLines(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage)
        {
            if (domainConstructionStage.ForbiddenLines != null)
            {
                constructionStage.ForbiddenLines = new ForbiddenLinesTypeForbiddenLine[domainConstructionStage.ForbiddenLines.Count];
                for (int i = 0; i < domainConstructionStage.ForbiddenLines.Count; i++)
                {
                    var forbiddenLinesTypeForbiddenLine = new ForbiddenLinesTypeForbiddenLine
                    {
                        StartPoint = new Point2DType {X = domainConstructionStage.ForbiddenLines[i].BeginPoint.X, Z = domainConstructionStage.ForbiddenLines[i].BeginPoint.Z},
                        EndPoint = new Point2DType {X = domainConstructionStage.ForbiddenLines[i].EndPoint.X, Z = domainConstructionStage.ForbiddenLines[i].EndPoint.Z}
                    };
                    constructionStage.ForbiddenLines[i] = forbiddenLinesTypeForbiddenLine;
                }
            }
        }

        /// <summary>
        /// Copies each tree's name, position, root-zone width, wind force and distribution angle.
        /// The output property is TreesOnSlope.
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
        /// Uniform loads are keyed so that other parts of the input can refer to them by key. Line
        /// loads, by contrast, are not keyed.
        /// </summary>
        private static void TransferUniformLoads(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage, Dictionary<object, int> keyDictionary)
        {
            if (domainConstructionStage.UniformLoads != null)
            {
                constructionStage.UniformLoads = new UniformLoadType[domainConstructionStage.UniformLoads.Count];
                for (int i = 0; i < domainConstructionStage.UniformLoads.Count; i++)
                {
                    InterfaceHelper.AddKey(keyDictionary, domainConstructionStage.UniformLoads[i]);
                    var uniformLoadType = new UniformLoadType
                    {
                        Key = keyDictionary[domainConstructionStage.UniformLoads[i]],
                        Name = domainConstructionStage.UniformLoads[i].Name,
                        XStart = domainConstructionStage.UniformLoads[i].XStart,
                        XEnd = domainConstructionStage.UniformLoads[i].XEnd,
                        Pressure = domainConstructionStage.UniformLoads[i].Pressure,
                        DistributionAngle = domainConstructionStage.UniformLoads[i].DistributionAngle
                    };
                    constructionStage.UniformLoads[i] = uniformLoadType;
                }
            }
        }

        /// <summary>
        /// Copies each line load by index. The domain ZCentre is written to the output's YCentre.
        /// </summary>
        private static void TransferLineLoads(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage)
        {
            if (domainConstructionStage.LineLoads != null)
            {
                constructionStage.LineLoads = new LineLoadType[domainConstructionStage.LineLoads.Count];
                for (int i = 0; i < domainConstructionStage.LineLoads.Count; i++)
                {
                    var lineLoadType = new LineLoadType
                    {
                        Name = domainConstructionStage.LineLoads[i].Name,
                        XCentre = domainConstructionStage.LineLoads[i].XCentre,
                        YCentre = domainConstructionStage.LineLoads[i].ZCentre,
                        Force = domainConstructionStage.LineLoads[i].Force,
                        DirectionAngle = domainConstructionStage.LineLoads[i].DirectionAngle,
                        DistributionAngle = domainConstructionStage.LineLoads[i].DistributionAngle
                    };
                    constructionStage.LineLoads[i] = lineLoadType;
                }
            }
        }

        /// <summary>
        /// The earthquake is keyed before its factors are copied. A null earthquake leaves the
        /// stage's Earthquake unset.
        /// </summary>
        private static void TransferEarthQuake(ConstructionStage domainConstructionStage, ConstructionStageInputType constructionStage, Dictionary<object, int> keyDictionary)
        {
            if (domainConstructionStage.Earthquake != null)
            {
                InterfaceHelper.AddKey(keyDictionary, domainConstructionStage.Earthquake);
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
        /// Writes the slip-plane definition matching the model option. Bishop and Fellenius share
        /// the circle form, UpliftVan writes two grids and Spencer writes explicit planes. Any
        /// other option throws, and the constraints are transferred only after a supported option.
        /// </summary>
        private static void TransferSlipPlanes(StabilityModel stabilityModel, StabilityInputType stabilityInputType)
        {
            ModelOptions modelOptions = stabilityModel.ModelOption;
            switch (modelOptions)
            {
                case ModelOptions.Bishop:
                case ModelOptions.Fellenius:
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
                    throw new ArgumentException($"Model '{stabilityModel.ModelOption}' is not supported");
            }

            TransferSlipPlaneConstraints(stabilityModel, stabilityInputType);
        }

        /// <summary>
        /// Copies the slip-plane constraints when present. The domain's left and right X limits
        /// become the entry and exit limits in the output.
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
                    XExitMax = stabilityModel.SlipPlaneConstraints.XRightMax
                };
            }
        }

        /// <summary>
        /// The first domain plane becomes the lower slip plane and the second the upper one. Any
        /// further planes are not exported, and an empty list leaves both unset.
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
        /// Copies the left and right grids' bounds and point counts. The tangent-line heights are
        /// taken from SlipCircleTangentLine in enumeration order.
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
                GridZNumber = slipPlaneUpliftVan.SlipPlaneLeftGrid.GridZNumber,
            };
            upliftVanCalculationGrid.RightGrid = new CalculationGridType
            {
                GridXLeft = slipPlaneUpliftVan.SlipPlaneRightGrid.GridXLeft,
                GridXRight = slipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight,
                GridZTop = slipPlaneUpliftVan.SlipPlaneRightGrid.GridZTop,
                GridZBottom = slipPlaneUpliftVan.SlipPlaneRightGrid.GridZBottom,
                GridXNumber = slipPlaneUpliftVan.SlipPlaneRightGrid.GridXNumber,
                GridZNumber = slipPlaneUpliftVan.SlipPlaneRightGrid.GridZNumber,
            };
            upliftVanCalculationGrid.TangentLines = new double[slipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights.Count];
            int j = 0;
            foreach (TangentLine tangentLine in slipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights)
            {
                upliftVanCalculationGrid.TangentLines[j] = tangentLine.Height;
                j++;
            }
        }

        /// <summary>
        /// The fixed point is written only when UseFixedPoint is true. Both coordinate flags follow
        /// that setting, so they are never marked present without a value.
        /// </summary>
        private static void TransferBishopCalculationCircle(SlipCircle slipCircle, BishopCalculationCircle bishopCalculationCircle)
        {
            bishopCalculationCircle.UseFixedPoint = slipCircle.UseFixedPoint;
            bishopCalculationCircle.FixedPointXSpecified = slipCircle.UseFixedPoint;
            bishopCalculationCircle.FixedPointZSpecified = slipCircle.UseFixedPoint;
            if (slipCircle.UseFixedPoint)
            {
                bishopCalculationCircle.FixedPointX = slipCircle.FixedPoint.XFixed;
                bishopCalculationCircle.FixedPointZ = slipCircle.FixedPoint.ZFixed;
            }

            // The circle grid and the tangent-line heights are copied in the same way as for the
            // UpliftVan grids.
            bishopCalculationCircle.Grid = new CalculationGridType
            {
                GridXLeft = slipCircle.SlipCircleGrid.GridXLeft,
                GridXRight = slipCircle.SlipCircleGrid.GridXRight,
                GridZTop = slipCircle.SlipCircleGrid.GridZTop,
                GridZBottom = slipCircle.SlipCircleGrid.GridZBottom,
                GridXNumber = slipCircle.SlipCircleGrid.GridXNumber,
                GridZNumber = slipCircle.SlipCircleGrid.GridZNumber,
            };
            bishopCalculationCircle.TangentLines = new double[slipCircle.SlipCircleTangentLine.BoundaryHeights.Count];
            int j = 0;
            foreach (TangentLine tangentLine in slipCircle.SlipCircleTangentLine.BoundaryHeights)
            {
                bishopCalculationCircle.TangentLines[j] = tangentLine.Height;
                j++;
            }
        }

        /// <summary>
        /// The algorithm enum is built from the search algorithm together with the
        /// finalize-with-Levenberg-Marquardt flag. The switch then fills in only the option blocks
        /// that the combined value needs.
        /// </summary>
        private static void TransferSearchAlgorithm(StabilityModel stabilityModel, StabilityInputType stabilityInputModel)
        {
            stabilityInputModel.SearchAlgorithm = stabilityModel.SearchAlgorithm.ConvertToInputType(stabilityModel.FinalizeWithLevenbergMarquardt);
            // The switch has no default branch, so an algorithm value not listed here gets no
            // option blocks at all.
            switch (stabilityInputModel.SearchAlgorithm)
            {
                case SearchAlgorithmType.Genetic:
                    stabilityInputModel.GeneticAlgorithmOptions = new GeneticAlgorithmOptionsType();
                    TransferGeneticAlgorithm(stabilityModel.GeneticAlgorithmOptions, stabilityInputModel.GeneticAlgorithmOptions);
                    break;
                case SearchAlgorithmType.GeneticAndLevenbergMarquardt:
                    stabilityInputModel.GeneticAlgorithmOptions = new GeneticAlgorithmOptionsType();
                    TransferGeneticAlgorithm(stabilityModel.GeneticAlgorithmOptions, stabilityInputModel.GeneticAlgorithmOptions);
                    stabilityInputModel.LevenbergMarquardtOptions = new LevenbergMarquardtOptionsType();
                    TransferLevenbergMarquardtAlgorithm(stabilityModel.LevenbergMarquardtOptions, stabilityInputModel.LevenbergMarquardtOptions);
                    break;
                case SearchAlgorithmType.Beeswarm:
                    stabilityInputModel.BeeswarmAlgorithmOptions = new BeeSwarmAlgorithmOptionsType();
                    TransferBeeSwarmAlgorithm(stabilityModel.BeeswarmOptions, stabilityInputModel.BeeswarmAlgorithmOptions);
                    break;
                case SearchAlgorithmType.BeeswarmAndLevenbergMarquardt:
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
        /// Copies the Levenberg-Marquardt settings one to one.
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
        /// Copies the bee-swarm settings. StopAfterNonImprovingGenerations is written to the
        /// output's MaximumNonImprovingGenerations.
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
        /// Copies the genetic-algorithm fractions, counts, rate and seed. Only the population
        /// initialization method needs an enum conversion.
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
        /// Keys each soil in list order and copies its strength parameters. The optional
        /// bond-stress curve and Su table are added only when they are present.
        /// </summary>
        private static void TransferSoils(IList<Soil> soils, SoilType[] inputSoils, Dictionary<object, int> keyDictionary)
        {
            for (int i = 0; i < soils.Count; i++)
            {
                Soil soil = soils[i];
                // The soil's key is assigned here. Later soil surfaces and fixed soil stresses in
                // the construction stages look it up.
                InterfaceHelper.AddKey(keyDictionary, soil);
                var soilType = new SoilType
                {
                    Key = keyDictionary[soil],
                    Name = soil.Name,
                    AbovePhreaticLevel = soil.AbovePhreaticLevel,
                    BelowPhreaticLevel = soil.BelowPhreaticLevel,
                    Dilatancy = soil.Dilatancy,
                    Cohesion = soil.Cohesion,
                    FrictionAngle = soil.FrictionAngle,
                    RatioCuPc = soil.RatioCuPc,
                    ShearStrengthAbovePhreaticLevelModel = soil.ShearStrengthAbovePhreaticLevelModel.ConvertToInputType(),
                    ShearStrengthBelowPhreaticLevelModel = soil.ShearStrengthBelowPhreaticLevelModel.ConvertToInputType(),
                    StrengthIncreaseExponent = soil.StrengthIncreaseExponent,
                    RheologicalCoefficient = soil.RheologicalCoefficient,
                    RRatio = soil.RRatio,
                    UseSoilClassification = soil.UseSoilType,
                    SoilClassification = soil.SoilType.ConvertToInputType()
                };
                // A null curve leaves BondStressCurve unset. Otherwise each Sigma and Tau pair is
                // copied in order.
                if (soil.BondStressCurve != null)
                {
                    soilType.BondStressCurve = new SoilTypeBondstress[soil.BondStressCurve.BondStresses.Count];
                    for (int j = 0; j < soil.BondStressCurve.BondStresses.Count; j++)
                    {
                        soilType.BondStressCurve[j] = new SoilTypeBondstress
                        {
                            Sigma = soil.BondStressCurve.BondStresses[j].Sigma,
                            Tau = soil.BondStressCurve.BondStresses[j].Tau
                        };
                    }
                }

                // The Su table is copied only when present, with the effective stress and Su of
                // each point in order.
                if (soil.SuTableCurve != null)
                {
                    soilType.SuTable = new SoilTypeSuTablePoint[soil.SuTableCurve.SuTablePoints.Count];
                    for (int j = 0; j < soil.SuTableCurve.SuTablePoints.Count; j++)
                    {
                        soilType.SuTable[j] = new SoilTypeSuTablePoint
                        {
                            EffectiveStress = soil.SuTableCurve.SuTablePoints[j].EffectiveStress,
                            Su = soil.SuTableCurve.SuTablePoints[j].Su
                        };
                    }
                }

                // The finished entry goes into the slot with the same index as the source soil, so
                // the input array keeps the domain order.
                inputSoils[i] = soilType;
            }
        }
    }
}
