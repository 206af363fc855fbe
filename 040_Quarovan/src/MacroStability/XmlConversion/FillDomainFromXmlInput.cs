/*
 * Builds the calculation kernel's KernelModel from a deserialized XML input tree, copying each
 * input element into a newly created domain object. CreateKernelModel drives the work in a fixed
 * order: version info, soils, search algorithm, slip planes, model settings, construction stages
 * and finally the preprocessing input. One Dictionary<int, object> is passed through every step.
 * Each keyed item is registered there once created, and later items name their partners by key, so
 * a soil, point, curve or head line whose key is already present is reused rather than rebuilt.
 * Because lookups cast to the expected domain type, referenced items must be registered before the
 * items that refer to them, and keys must not be shared by items of different kinds.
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
using StressValueType = Quarovan.Geo.Common.Geometry.StressValueType;

namespace Quarovan.MacroStability.XmlConversion
{
    /// <summary>
    /// All members are static and keep no state between calls; everything a conversion needs
    /// travels in its arguments and in the shared key dictionary.
    /// </summary>
    public static class FillDomainFromXmlInput
    {
        /// <summary>
        /// Tolerance used to decide whether a degree of consolidation counts as the maximum; in
        /// TransferConsolidationMatrix a value within 0.001 of 100 is skipped.
        /// </summary>
        private const double consolidationAccuracy = 0.001;
        /// <summary>
        /// Degree of consolidation, in percent, that counts as full; input values at this level,
        /// within consolidationAccuracy, are not written to the matrix.
        /// </summary>
        private const int maxConsolidationPercentage = 100;

        /// <summary>
        /// Overload that starts from an empty key dictionary; use the other overload when the
        /// caller needs to look up the created domain objects by their input keys afterwards.
        /// </summary>
        public static KernelModel CreateKernelModel(FullInputModelType fullInputModel)
        {
            Dictionary<int, Object> keyDictionary = new Dictionary<int, object>();
            return CreateKernelModel(fullInputModel, keyDictionary);
        }

        /// <summary>
        /// Fills keyDictionary as a side effect: on return it maps every registered input key to
        /// the domain object created or reused for it. A dictionary that already holds keys makes
        /// matching input items be reused, or in the case of soils skipped, instead of rebuilt. The
        /// StabilityModel is constructed with the AutoSearchArea flag of the preprocessing search
        /// area conditions, and the null-conditional chain yields false when the preprocessing
        /// input or its conditions are missing.
        /// </summary>
        public static KernelModel CreateKernelModel(FullInputModelType fullInputModel,
            Dictionary<int, Object> keyDictionary)
        {
            KernelModel kernelModel = new KernelModel
            {
                StabilityModel = new StabilityModel(fullInputModel.PreprocessingInput?.SearchAreaConditions?.AutoSearchArea ?? false)
            };
            // Without a stability model element nothing else is read, not even the preprocessing
            // input, and the returned model holds only the StabilityModel built above.
            if (fullInputModel.StabilityModel != null)
            {
                kernelModel.StabilityModel.ModelOption = ConversionHelper
                                                              .ConvertToDomainType(fullInputModel.StabilityModel
                                                                                                 .ModelOption);
                // Version info goes onto the kernel model rather than the stability model; it
                // requires VersionInfo in the input to be non-null.
                TransferVersionInfo(fullInputModel.VersionInfo, kernelModel.ModelVersionInfo);
                // Soils are transferred before any construction stage because soil layers and
                // fixed soil stresses inside the stages look up their soil by key; with the order
                // reversed those lookups would throw KeyNotFoundException.
                TransferSoils(fullInputModel.StabilityModel.Soils, kernelModel.StabilityModel.Soils, keyDictionary);
                TransferSearchAlgorithm(fullInputModel, kernelModel.StabilityModel);
                // Neither the search algorithm nor the slip planes touch the dictionary;
                // TransferSlipPlanes throws ArgumentException for a model option other than
                // Bishop, Fellenius, UpliftVan or Spencer, which aborts the whole conversion.
                TransferSlipPlanes(fullInputModel.StabilityModel, kernelModel.StabilityModel);
                TransferStabilityModelProperties(fullInputModel.StabilityModel, kernelModel.StabilityModel);
                // Construction stages share keyDictionary with the soils and with each other, so
                // an item whose key appeared in an earlier stage is the same domain instance in
                // the later stage.
                TransferConstructionStages(fullInputModel.StabilityModel.ConstructionStages,
                                           kernelModel.StabilityModel.ConstructionStages,
                                           keyDictionary);
                // Preprocessing runs last, after the slip planes are in place, because it obtains
                // the tangent line through the stability model and may overwrite that line's top,
                // bottom and number.
                TransferPreprocessingModel(fullInputModel.PreprocessingInput, kernelModel);
            }

            return kernelModel;
        }

        /// <summary>
        /// Copies search area conditions and preprocessing construction stages onto the kernel
        /// model's existing PreprocessingModel; a null preprocessing input leaves that model as
        /// constructed.
        /// </summary>
        private static void TransferPreprocessingModel(PreprocessingInputType preprocessingInput,
                                                       KernelModel kernelModel)
        {
            if (preprocessingInput != null)
            {
                SearchAreaConditionsType inputSearchAreaConditions = preprocessingInput.SearchAreaConditions;
                SearchAreaConditions searchAreaConditions = kernelModel.PreprocessingModel.SearchAreaConditions;
                // The tangent line may be null; TransferSearchAreaConditions checks for that and
                // then skips the tangent-line overrides.
                SlipCircleTangentLine slipCircleTangentLine = kernelModel.StabilityModel.GetTangentLine();

                TransferSearchAreaConditions(inputSearchAreaConditions, searchAreaConditions, slipCircleTangentLine);
                TransferPreConstructionStages(preprocessingInput.PreConstructionStages,
                                              kernelModel.PreprocessingModel.PreProcessingConstructionStages);
            }
        }

        /// <summary>
        /// Replaces the preprocessing stage list with one stage per input stage, in input order,
        /// each holding its surface line and one waternet location. The input array must be
        /// non-null because its Length is read without a check, while an empty array leaves an
        /// empty list.
        /// </summary>
        private static void TransferPreConstructionStages(
            PreConstructionStageType[] inputPreConstructionStages,
            IList<PreprocessingConstructionStage> preprocessingConstructionStages)
        {
            // Clearing first makes the list mirror the input exactly, with no stages left over
            // from what the model held before.
            preprocessingConstructionStages.Clear();
            int numConstructionStages = inputPreConstructionStages.Length;
            for (int i = 0; i < numConstructionStages; ++i)
            {
                PreConstructionStageType inputPreConstructionStage = inputPreConstructionStages[i];
                // The characteristic point set is configured with GeometryMustContainPoint before
                // TransferSurfaceLine adds points; that method adds each point to the geometry
                // before registering it as characteristic.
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
                // Reads back the stage just appended from the end of the list; it is the same
                // instance created in the Add call above.
                PreprocessingConstructionStage preprocessingConstructionStage =
                    (preprocessingConstructionStages[preprocessingConstructionStages.Count - 1]);
                SurfaceLineType inputSurfaceLine = inputPreConstructionStage.Surfaceline;
                SurfaceLine2 surfaceLine = preprocessingConstructionStage.SurfaceLine;
                TransferSurfaceLine(inputSurfaceLine, surfaceLine);
                // Every stage receives a location, with CreateWaternet false unless the input asks
                // for a waternet.
                var location = new MacroStabilityWaternetModelInput
                {
                    CreateWaternet = false
                };
                // Only when a waternet is requested are the stage's existing locations cleared and
                // the waternet input copied, so the new location then becomes the stage's only
                // one; otherwise it is appended to whatever Locations already holds.
                if (inputPreConstructionStage.CreateWaternet)
                {
                    WaternetInputType inputWaternetInput = inputPreConstructionStage.WaternetInput;
                    preprocessingConstructionStage.Locations.Clear();
                    TransferWaternetInput(inputWaternetInput, location);
                    // The flag is set only after the copy, once the location's waternet inputs are
                    // filled.
                    location.CreateWaternet = true;
                }
                preprocessingConstructionStage.Locations.Add(location);
            }
        }

        /// <summary>
        /// Copies the waternet creation parameters one to one onto the location; only
        /// DikeSoilScenario passes through a type conversion. The waternet input must be non-null
        /// whenever CreateWaternet is set.
        /// </summary>
        private static void TransferWaternetInput(WaternetInputType waternetInput,
                                                  MacroStabilityWaternetModelInput location)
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
            // Unit weight of water is optional in the XML; when its Specified flag is false the
            // location keeps its own default.
            if (waternetInput.UnitWeightWaterSpecified)
            {
                location.UnitWeightWater = waternetInput.UnitWeightWater;
            }
        }

        /// <summary>
        /// Appends the input characteristic points, in input order, both as geometry points and as
        /// characteristic points of the converted type. The same GeometryPoint instance serves both
        /// roles. CharacteristicPoints must be non-null, and because points are appended rather
        /// than replaced, a line that already has points is extended.
        /// </summary>
        private static void TransferSurfaceLine(SurfaceLineType inputSurfaceLine, SurfaceLine2 domainSurfaceLine)
        {
            int numPoints = inputSurfaceLine.CharacteristicPoints.Length;
            for (int j = 0; j < numPoints; ++j)
            {
                // Read points
                SurfaceLineTypeCharacteristicPoint inputPreConstructionStageSurfaceLineCharacteristicPoint =
                    inputSurfaceLine.CharacteristicPoints[j];
                // Only X and Z are copied into the new point.
                var point = new GeometryPoint
                {
                    X = inputPreConstructionStageSurfaceLineCharacteristicPoint.GeometryPoint.X,
                    Z = inputPreConstructionStageSurfaceLineCharacteristicPoint.GeometryPoint.Z
                };
                domainSurfaceLine.Geometry.Points.Add(point);
                domainSurfaceLine.AddCharacteristicPoint(
                    point,
                    ConversionHelper.ConvertToDomainType(
                        inputPreConstructionStageSurfaceLineCharacteristicPoint.CharacteristicPointType));
            }
            // Calculation points are synchronised once, after every point has been added, rather
            // than per point.
            domainSurfaceLine.Geometry.SyncCalcPoints();
        }

        /// <summary>
        /// Applies each search area setting only when the XML marked it as specified, leaving
        /// domain defaults for the rest; a null input leaves everything untouched. The three
        /// tangent-line values go to the given tangent line and are skipped when that line is null,
        /// even if specified.
        /// </summary>
        private static void TransferSearchAreaConditions(
            SearchAreaConditionsType inputSearchAreaConditions,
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
                    searchAreaConditions.MaxSpacingBetweenBoundaries =
                        inputSearchAreaConditions.MaxSpacingBetweenBoundaries;
                }

                if (inputSearchAreaConditions.SlipPlanePositionSpecified)
                {
                    searchAreaConditions.SlipPlanePosition =
                        ConversionHelper.ConvertToDomainType(inputSearchAreaConditions.SlipPlanePosition);
                }

                if (inputSearchAreaConditions.AutomaticForbiddenZonesSpecified)
                {
                    searchAreaConditions.AutomaticForbiddenZones =
                        inputSearchAreaConditions.AutomaticForbiddenZones;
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

                // Tangent-line overrides need a line to write to; with none, TangentLineZTop,
                // TangentLineZBottom and TangentLineNumber are ignored.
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
        /// Stores both sides of the version data: the file version and the assembly name and
        /// version found in the input go into the AsRead fields, while AssemblyName and
        /// AssemblyVersion describe the assembly executing this code.
        /// </summary>
        private static void TransferVersionInfo(VersionInfoType inputVersionInfo, VersionInfo domainVersionInfo)
        {
            domainVersionInfo.FileVersionAsRead = inputVersionInfo.FileVersion;
            // GetExecutingAssembly returns the assembly containing this converter, not the
            // caller's.
            domainVersionInfo.AssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            domainVersionInfo.AssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            domainVersionInfo.AssemblyNameAsRead = inputVersionInfo.AssemblyName;
            domainVersionInfo.AssemblyVersionAsRead = inputVersionInfo.AssemblyVersion;
        }

        /// <summary>
        /// Grid orientation is always converted; every other model property is copied only when its
        /// Specified flag is set, so omitted values keep the StabilityModel defaults.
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
            if (inputStabilityModel.MinimumEffectiveStressSpecified)
            {
                stabilityModel.MinimumEffectiveStress = inputStabilityModel.MinimumEffectiveStress;
            }
        }

        /// <summary>
        /// Replaces the domain stage list with one new ConstructionStage per input stage, in input
        /// order. All stages share keyDictionary, so points, curves, loops, surfaces, soil layers,
        /// uniform loads, head lines and the earthquake whose keys were seen in an earlier stage
        /// become the same instance in later ones. The input array must be non-null.
        /// </summary>
        private static void TransferConstructionStages(ConstructionStageInputType[] inputConstructionStages,
                                                       IList<ConstructionStage> constructionStages,
                                                       Dictionary<int, object> keyDictionary)
        {
            // Clearing discards any stages the model started with, so the list matches the input
            // exactly.
            constructionStages.Clear();
            int numConstructionStages = inputConstructionStages.Length;

            for (int i = 0; i < numConstructionStages; ++i)
            {
                ConstructionStageInputType inputConstructionStage = inputConstructionStages[i];
                var constructionStage = new ConstructionStage();
                TransferConstructionStage(inputConstructionStage, constructionStage, keyDictionary);
                constructionStages.Add(constructionStage);
            }
        }

        /// <summary>
        /// Fills one stage. The soil profile comes first so its geometry and soil layers are
        /// registered, and the yield stress field, waternet and water mesh add further keys. The
        /// consolidation matrix is last, after every keyed object of the stage is in the
        /// dictionary, because each of its entries looks up both partners by key.
        /// </summary>
        private static void TransferConstructionStage(ConstructionStageInputType inputConstructionStage,
                                                      ConstructionStage constructionStage,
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
            // The preconsolidation stress array must be non-null, since its Length is read without
            // a check.
            TransferPreConsolidationStresses(inputConstructionStage, constructionStage);

            // The water definition is converted, and then the waternet and water mesh are both
            // transferred whatever its value; each becomes null when absent from the input.
            constructionStage.WaterDefinition = ConversionHelper.ConvertToDomainType(inputConstructionStage.WaterDefinition);
            WaternetType waternetType = inputConstructionStage.Waternet;
            Waternet currentWaternet;
            TransferWaternet(waternetType, out currentWaternet, keyDictionary);
            constructionStage.GeotechnicsData.CurrentWaternet = currentWaternet;
            WaterMeshType waterMeshInput = inputConstructionStage.WaterMesh;
            WaterMeshModel waterMeshModel;
            TransferWaterMesh(waterMeshInput, out waterMeshModel, keyDictionary);
            constructionStage.WaterMeshModel = waterMeshModel;

            TransferMultiplicationFactorsCPhiForUplift(inputConstructionStage, constructionStage);

            // Fixed soil stresses look up soils registered by TransferSoils, so they rely on the
            // soil step of CreateKernelModel having run first.
            TransferFixedSoilStresses(inputConstructionStage, constructionStage, keyDictionary);

            TransferConsolidationMatrix(inputConstructionStage, constructionStage, keyDictionary);
        }

        /// <summary>
        /// Builds the stage's water mesh, or leaves the out value null when the input has none.
        /// Mesh points are read first and registered by key because each element names its three
        /// nodes by point key. An unknown key throws KeyNotFoundException, and a key bound to a
        /// non-mesh object throws InvalidCastException. MeshPoints, MeshElements and PhreaticLine
        /// must be non-null; only the phreatic line's point array may be null.
        /// </summary>
        private static void TransferWaterMesh(WaterMeshType inputWaterMesh,
                                              out WaterMeshModel waterMeshModel,
                                              Dictionary<int, object> keyDictionary)
        {
            waterMeshModel = null;
            if (inputWaterMesh != null)
            {
                // To extract: waterMeshModel.ComputationalSurfaceLine
                // it's non-trivial, because it's a 'Surfaceline2' type, which includes characteristic points and
                // is therefore not just a geometry line
                // - At the time of writing we do not ever expect a 'change' in surface line within the stages.
                // - For one analyses, the trace we encountered, this exact surface line type was stored for all stages
                // too.
                // As such we propose NOT to extract it and only store it at the capital 'SurfaceLine' retrieval line.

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
                // An empty MeshPoints array leaves the mesh without points, and any element then
                // fails its node lookup unless its keys were registered elsewhere as mesh points.
                int numMeshPoints = inputWaterMesh.MeshPoints.Length;
                for (int i = 0; i < numMeshPoints; ++i)
                {
                    // Read points (first because they needed in the elements)
                    MeshPointType inputMeshPoint = inputWaterMesh.MeshPoints[i];
                    int key = inputMeshPoint.Key;
                    WaterMeshPoint meshPoint = new WaterMeshPoint
                    {
                        X = inputMeshPoint.X,
                        Z = inputMeshPoint.Z,
                        TotalPorePressure = inputMeshPoint.TotalPorePressure
                    };
                    // Plain assignment rather than a ContainsKey check: every stage gets new mesh
                    // points, and an entry already under this key, from an earlier stage or
                    // another item, now points at this mesh point.
                    keyDictionary[key] = meshPoint;
                    waterMeshModel.MeshPoints.Add(meshPoint);
                }
                int numMeshElements = inputWaterMesh.MeshElements.Length;
                for (int i = 0; i < numMeshElements; ++i)
                {
                    // Read elements
                    MeshElementType inputMeshElement = inputWaterMesh.MeshElements[i];
                    // Node indices are keys into keyDictionary, not positions in MeshPoints; with
                    // points keyed 10, 11 and 12, an element with Node1Index 10 gets the first
                    // point read.
                    var meshElement = new WaterMeshElement
                    {
                        Node1 = (WaterMeshPoint)keyDictionary[inputMeshElement.Node1Index],
                        Node2 = (WaterMeshPoint)keyDictionary[inputMeshElement.Node2Index],
                        Node3 = (WaterMeshPoint)keyDictionary[inputMeshElement.Node3Index]
                    };
                    waterMeshModel.MeshElements.Add(meshElement);
                }
                // A missing point array counts as zero points, leaving the phreatic line empty.
                int length = inputWaterMesh.PhreaticLine.Points?.Length ?? 0;
                for (int i = 0; i < length; ++i)
                {
                    Point2DType inputMeshPoint = inputWaterMesh.PhreaticLine.Points[i];
                    var point = new GeometryPoint
                    {
                        X = inputMeshPoint.X,
                        Z = inputMeshPoint.Z
                    };
                    waterMeshModel.MeshPhreaticLine.Points.Add(point);
                }
                // SyncCalcPoints is called only when the phreatic line received at least one
                // point.
                if (length > 0)
                {
                    waterMeshModel.MeshPhreaticLine.SyncCalcPoints();
                }
            }
        }

        /// <summary>
        /// Appends one POP-type fixed stress per input entry, resolving its soil by key and casting
        /// it to Soil. Nothing is cleared, so the entries add to what the new stage already has,
        /// and a null array adds nothing.
        /// </summary>
        private static void TransferFixedSoilStresses(ConstructionStageInputType inputConstructionStage,
                                                      ConstructionStage constructionStage,
                                                      Dictionary<int, object> keyDictionary)
        {
            if (inputConstructionStage.FixedSoilStresses == null)
            {
                return;
            }
            int fixedSoilStressesLength = inputConstructionStage.FixedSoilStresses.Length;
            for (int i = 0; i < fixedSoilStressesLength; ++i)
            {
                FixedSoilStressType inputFixedSoilStress = inputConstructionStage.FixedSoilStresses[i];
                constructionStage.SoilStresses.Add(new FixedSoilStress((Soil)(keyDictionary[inputFixedSoilStress.Soil]),
                                                                       StressValueType.POP, inputFixedSoilStress.POP));
            }
        }

        /// <summary>
        /// Replaces the stage's preconsolidation stresses with the input points, copying X, Z and
        /// the stress value per point; nothing is registered in the key dictionary here.
        /// </summary>
        private static void TransferPreConsolidationStresses(ConstructionStageInputType inputConstructionStage,
                                                             ConstructionStage constructionStage)
        {
            constructionStage.PreconsolidationStresses.Clear();
            int exceptionCauserSoilStressesLength = inputConstructionStage.PreconsolidationStresses.Length;
            for (int i = 0; i < exceptionCauserSoilStressesLength; ++i)
            {
                PreconsolidationStressType inputExceptionCauserSoilStress =
                    inputConstructionStage.PreconsolidationStresses[i];
                constructionStage.PreconsolidationStresses.Add(new PreConsolidationStress
                {
                    X = inputExceptionCauserSoilStress.Point.X,
                    Z = inputExceptionCauserSoilStress.Point.Z,
                    StressValue = inputExceptionCauserSoilStress.StressValue
                });
            }
        }

        /// <summary>
        /// Records degrees of consolidation between pairs of keyed objects. Consolidator and
        /// Consolidated are looked up without a cast, so any registered object can take part, but
        /// both keys must exist. Values equal to 100 within 0.001 are skipped, leaving that pair
        /// unset in the matrix.
        /// </summary>
        private static void TransferConsolidationMatrix(ConstructionStageInputType inputConstructionStage,
                                                        ConstructionStage constructionStage,
                                                        Dictionary<int, object> keys)
        {
            // A null or empty list leaves the stage's consolidation matrix as it was.
            if (inputConstructionStage.ConsolidationValues != null &&
                (inputConstructionStage.ConsolidationValues.Length != 0))
            {
                DegreeOfConsolidationMatrix consolidationMatrix = constructionStage.ConsolidationMatrix;
                int consolidationValuesLength = inputConstructionStage.ConsolidationValues.Length;
                for (int i = 0; i < consolidationValuesLength; i++)
                {
                    ConsolidationValuesTypeConsolidationValue inputConsolidationValue =
                        inputConstructionStage.ConsolidationValues[i];
                    // Example: 99.9995 gives |99.9995 − 100| = 0.0005, not above 0.001, so it is
                    // skipped; 80 gives 20 and is stored; 100.002 gives 0.002 and is stored.
                    if (Math.Abs(inputConsolidationValue.Value - maxConsolidationPercentage) >
                        consolidationAccuracy)
                    {
                        consolidationMatrix.SetConsolidation(keys[inputConsolidationValue.Consolidator],
                                                             keys[inputConsolidationValue.Consolidated],
                                                             inputConsolidationValue.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Appends each uplift factor with its multiplication factor, in input order; a null array
        /// adds nothing and existing entries are not cleared.
        /// </summary>
        private static void TransferMultiplicationFactorsCPhiForUplift(ConstructionStageInputType inputConstructionStage,
                                                                       ConstructionStage constructionStage)
        {
            if ((inputConstructionStage.MultiplicationFactorsCPhiForUplift != null))
            {
                int multiplicationFactorsCPhiForUpliftLength = inputConstructionStage.MultiplicationFactorsCPhiForUplift.Length;
                for (int i = 0; i < multiplicationFactorsCPhiForUpliftLength; i++)
                {
                    MultiplicationFactorsCPhiForUpliftTypeMultiplicationFactorCPhiForUplift multiplicationFactorCPhiForUplift = inputConstructionStage.MultiplicationFactorsCPhiForUplift[i];
                    constructionStage.MultiplicationFactorsCPhiForUpliftList.Add(new MultiplicationFactorOnCPhiForUplift()
                    {
                        UpliftFactor = multiplicationFactorCPhiForUplift.UpliftFactor,
                        MultiplicationFactor = multiplicationFactorCPhiForUplift.MultiplicationFactor
                    });
                }
            }
        }

        /// <summary>
        /// Builds the stage's waternet, or sets the out value to null when the input has none. The
        /// phreatic line is always new and is registered under its key before head lines are read.
        /// Head lines are reused when their key is already known, and waternet lines are always new
        /// and resolve their associated head line by key. This order lets a waternet line name the
        /// phreatic line's key, which then yields the phreatic line as its head line.
        /// </summary>
        private static void TransferWaternet(WaternetType inputWaternet, out Waternet waternet, Dictionary<int, object> keyDictionary)
        {
            waternet = null;
            if (inputWaternet != null)
            {
                // A new Waternet per stage, even though its head lines may be shared with earlier
                // stages.
                waternet = new Waternet{Name = inputWaternet.Name};
                if (inputWaternet.UnitWeightWaterSpecified)
                {
                    waternet.UnitWeightWater = inputWaternet.UnitWeightWater;
                }
                if (inputWaternet.PhreaticLine != null)
                {
                    waternet.PhreaticLine = new HeadLine();
                    CopyWaternetLineToGeometryPointString(inputWaternet.PhreaticLine.WaternetLine, waternet.PhreaticLine);
                    // Assignment overwrites any earlier entry under this key, so later lookups of
                    // the key get this stage's phreatic line.
                    int key = inputWaternet.PhreaticLine.Key;
                    keyDictionary[key] = waternet.PhreaticLine;
                }
                if (inputWaternet.HeadLines != null)
                {
                    int headLinesFileLength = inputWaternet.HeadLines.Length;
                    for (int j = 0; j < headLinesFileLength; j++)
                    {
                        // Read Headlines
                        HeadLineType inputHeadLine = inputWaternet.HeadLines[j];
                        int key = inputHeadLine.Key;
                        // A head line already registered, for instance by an earlier stage, is
                        // shared as is, and its input points are not read again.
                        if (!keyDictionary.ContainsKey(key))
                        {
                            HeadLine headLine = new HeadLine();
                            CopyWaternetLineToGeometryPointString(inputHeadLine.WaternetLine, headLine);
                            keyDictionary[key] = headLine;
                            waternet.HeadLineList.Add(headLine);
                        }
                        else
                        {
                            waternet.HeadLineList.Add((HeadLine)keyDictionary[key]);
                        }
                    }
                }
                if (inputWaternet.WaternetLines != null)
                {
                    int waternetLinesLength = inputWaternet.WaternetLines.Length;
                    for (int j = 0; j < waternetLinesLength; j++)
                    {
                        // read waternetlines
                        WaternetTypeWaternetLine inputWaternetLine = inputWaternet.WaternetLines[j];
                        var waternetLine = new WaternetLine();
                        CopyWaternetLineToGeometryPointString(inputWaternetLine, waternetLine);
                        // Without AssociatedHeadLineSpecified the waternet line gets no head line.
                        // With it, the key must already be registered as a HeadLine, from the
                        // phreatic line or from a head line of this or an earlier stage.
                        if (inputWaternetLine.AssociatedHeadLineSpecified)
                        {
                            waternetLine.HeadLine = (HeadLine)keyDictionary[inputWaternetLine.AssociatedHeadLine];
                        }
                        waternet.WaternetLineList.Add(waternetLine);
                    }
                }
            }
        }

        /// <summary>
        /// Shared by head lines, the phreatic line and waternet lines, which are all filled through
        /// their GeometryPointString base. It sets the name, appends each X,Z point and syncs
        /// calculation points once at the end. Points must be non-null, and an empty array still
        /// triggers the sync.
        /// </summary>
        private static void CopyWaternetLineToGeometryPointString(WaternetLineType inputWaternetLine, GeometryPointString geometryPointString)
        {
            geometryPointString.Name = inputWaternetLine.Name;
            int numPoints = inputWaternetLine.Points.Length;
            for (int i = 0; i < numPoints; i++)
            {
                Point2DType inputWaternetLinePoint = inputWaternetLine.Points[i];
                geometryPointString.Points.Add(new GeometryPoint
                {
                    X = inputWaternetLinePoint.X,
                    Z = inputWaternetLinePoint.Z
                });
            }
            geometryPointString.SyncCalcPoints();
        }

        /// <summary>
        /// Builds a new SoilProfile2D for the stage only when both geometry and soil surfaces are
        /// present; otherwise the stage's soil profile is left as it was. The geometry steps run in
        /// the order points, curves, loops, surfaces, because each one refers to keys registered by
        /// the one before.
        /// </summary>
        private static void TransferSoilProfile(ConstructionStageInputType inputConstructionStage,
                                                ConstructionStage constructionStage,
                                                Dictionary<int, Object> keyDictionary)
        {
            if ((inputConstructionStage.SoilProfile?.Geometry != null) &&
                (inputConstructionStage.SoilProfile.SoilSurfaces != null))
            {
                // A new profile is created each time; its point, curve, loop and surface lists are
                // then filled with new or shared instances.
                constructionStage.SoilProfile = new SoilProfile2D();
                GeometryType geometry = inputConstructionStage.SoilProfile.Geometry;
                TransferGeometryPoints(constructionStage, geometry, keyDictionary);
                TransferGeometryCurves(constructionStage, geometry, keyDictionary);
                TransferGeometryLoops(constructionStage, geometry, keyDictionary);
                TransferGeometrySurfaces(constructionStage, geometry, keyDictionary);
                // The profile geometry's surface line is synced only after all four geometry lists
                // are filled.
                constructionStage.SoilProfile.Geometry.SurfaceLine.SyncPoints();
                // SoilSurfaces may be empty, which gives a profile with geometry but no layers.
                int inputSoilSurfacesLength = inputConstructionStage.SoilProfile.SoilSurfaces.Length;
                for (int i = 0; i < inputSoilSurfacesLength; ++i)
                {
                    // Read SoilSurfaces
                    SoilSurfaceType inputSoilSurface = inputConstructionStage.SoilProfile.SoilSurfaces[i];
                    int key = inputSoilSurface.Key;
                    // A soil layer whose key is known is reused with its original name, soil and
                    // surface, and the new profile lists that shared instance.
                    if (!keyDictionary.ContainsKey(key))
                    {
                        // A new layer resolves its geometry surface and its soil by key; both must
                        // be registered, the soil by TransferSoils and the surface by
                        // TransferGeometrySurfaces just above.
                        var soilSurface = new SoilLayer2D
                        {
                            Name = inputSoilSurface.Name,
                            IsAquifer = inputSoilSurface.IsAquifer,
                            WaterpressureInterpolationModel =
                                ConversionHelper.ConvertToDomainType(
                                    inputSoilSurface.WaterPressureInterpolationModel),
                            GeometrySurface = (GeometrySurface)keyDictionary[inputSoilSurface.GeometrySurface],
                            Soil = (Soil)keyDictionary[inputSoilSurface.Soil]
                        };
                        keyDictionary[key] = soilSurface;
                        constructionStage.SoilProfile.Surfaces.Add(soilSurface);
                    }
                    else
                    {
                        constructionStage.SoilProfile.Surfaces.Add((SoilLayer2D)keyDictionary[key]);
                    }
                }
            }
        }

        /// <summary>
        /// Creates or reuses geometry surfaces. A new one takes its outer loop and each inner loop
        /// from the dictionary as a GeometryLoop, so those loop keys must have been read by
        /// TransferGeometryLoops. InnerLoops must be non-null, though it may be empty.
        /// </summary>
        private static void TransferGeometrySurfaces(ConstructionStage constructionStage,
                                                     GeometryType geometry,
                                                     Dictionary<int, object> keyDictionary)
        {
            int numGeometrySurfaces = geometry.GeometrySurfaces.Length;
            for (int i = 0; i < numGeometrySurfaces; i++)
            {
                // Read GeometrySurfaces
                GeometrySurfaceType inputGeometrySurface = geometry.GeometrySurfaces[i];
                int key = inputGeometrySurface.Key;
                if (!keyDictionary.ContainsKey(key))
                {
                    var geometrySurface = new GeometrySurface();
                    geometrySurface.OuterLoop = (GeometryLoop)keyDictionary[inputGeometrySurface.OuterLoop];
                    int numInnerLoops = inputGeometrySurface.InnerLoops.Length;
                    for (int k = 0; k < numInnerLoops; k++)
                    {
                        GeometrySurfaceTypeInnerLoop inputInnerLoop = inputGeometrySurface.InnerLoops[k];
                        geometrySurface.InnerLoops.Add((GeometryLoop)keyDictionary[inputInnerLoop.Loop]);
                    }
                    keyDictionary[key] = geometrySurface;
                    constructionStage.SoilProfile.Geometry.Surfaces.Add(geometrySurface);
                }
                else
                {
                    constructionStage.SoilProfile.Geometry.Surfaces.Add(
                        (GeometrySurface)keyDictionary[key]);
                }
            }
        }

        /// <summary>
        /// Creates or reuses loops. A curve key not in the dictionary is left out of the loop
        /// instead of throwing; this covers curves dropped by TransferGeometryCurves because both
        /// of their ends name the same point.
        /// </summary>
        private static void TransferGeometryLoops(ConstructionStage constructionStage,
                                                  GeometryType geometry,
                                                  Dictionary<int, object> keyDictionary)
        {
            int numLoops = geometry.Loops.Length;
            for (int i = 0; i < numLoops; i++)
            {
                // Read loops
                LoopType inputLoop = geometry.Loops[i];
                int key = inputLoop.Key;
                if (!keyDictionary.ContainsKey(key))
                {
                    var geometryLoop = new GeometryLoop();
                    int numCurves = inputLoop.Curves.Length;
                    for (int i1 = 0; i1 < numCurves; i1++)
                    {
                        LoopTypeCurve inputCurve = inputLoop.Curves[i1];
                        if (keyDictionary.ContainsKey(inputCurve.Curve))
                        {
                            geometryLoop.CurveList.Add((GeometryCurve)keyDictionary[inputCurve.Curve]);
                        }
                    }

                    keyDictionary[key] = geometryLoop;
                    constructionStage.SoilProfile.Geometry.Loops.Add(geometryLoop);
                }
                else
                {
                    constructionStage.SoilProfile.Geometry.Loops.Add((GeometryLoop)keyDictionary[key]);
                }
            }
        }

        /// <summary>
        /// Creates or reuses curves, each joining two points registered by TransferGeometryPoints
        /// and cast to Point2D.
        /// </summary>
        private static void TransferGeometryCurves(ConstructionStage constructionStage,
                                                   GeometryType geometry,
                                                   Dictionary<int, object> keyDictionary)
        {
            int geometryCurvesLength = geometry.Curves.Length;
            for (int i = 0; i < geometryCurvesLength; i++)
            {
                // Read curves
                CurveType inputCurve = geometry.Curves[i];
                // HeadPoint and EndPoint are point keys here. A curve whose ends name the same
                // key, such as 7 and 7, is skipped without being registered, so loops that name it
                // leave it out. Two different keys at equal coordinates are not caught by this
                // check.
                if (inputCurve.HeadPoint.Equals(inputCurve.EndPoint))
                {
                    continue;
                }

                int key = inputCurve.Key;
                if (!keyDictionary.ContainsKey(key))
                {
                    var curve = new GeometryCurve
                    {
                        HeadPoint = (Point2D)keyDictionary[inputCurve.HeadPoint],
                        EndPoint = (Point2D)keyDictionary[inputCurve.EndPoint]
                    };
                    keyDictionary[key] = curve;
                    constructionStage.SoilProfile.Geometry.Curves.Add(curve);
                }
                else
                {
                    constructionStage.SoilProfile.Geometry.Curves.Add((GeometryCurve)keyDictionary[key]);
                }
            }
        }

        /// <summary>
        /// Creates or reuses points and derives the profile's horizontal extent and bottom. Minimum
        /// and maximum are taken over every input point, reused ones included; for points (0, -5),
        /// (10, 2) and (30, -12), Left becomes 0, Right 30 and Bottom -12.
        /// </summary>
        private static void TransferGeometryPoints(ConstructionStage constructionStage, GeometryType geometry,
                                                   Dictionary<int, object> keyDictionary)
        {
            // The running values start at the opposite extremes so the first point sets all three.
            double minX = double.MaxValue;
            double maxX = double.MinValue;
            double minZ = double.MaxValue;
            int geometryPointsLength = geometry.Points.Length;
            for (int i = 0; i < geometryPointsLength; i++)
            {
                // Read points
                PointType inputPoints = geometry.Points[i];
                minX = Math.Min(minX, inputPoints.X);
                maxX = Math.Max(maxX, inputPoints.X);
                minZ = Math.Min(minZ, inputPoints.Z);
                int key = inputPoints.Key;
                // The first occurrence of a key creates the point; a repeat, in this or an earlier
                // stage, adds the same Point2D instance again, so every curve holding it shares
                // that one point.
                if (!keyDictionary.ContainsKey(key))
                {
                    var point = new Point2D
                                {
                                    X = inputPoints.X,
                                    Z = inputPoints.Z
                                };
                    constructionStage.SoilProfile.Geometry.Points.Add(point);
                    keyDictionary[key] = point;
                }
                else
                {
                    constructionStage.SoilProfile.Geometry.Points.Add((Point2D)keyDictionary[key]);
                }
            }

            // With no points the geometry keeps its own Left, Right and Bottom instead of the
            // starting extremes; no top is derived here.
            if (geometryPointsLength > 0)
            {
                constructionStage.SoilProfile.Geometry.Left = minX;
                constructionStage.SoilProfile.Geometry.Right = maxX;
                constructionStage.SoilProfile.Geometry.Bottom = minZ;
            }
        }

        /// <summary>
        /// Creates the stage's earthquake, or reuses the instance registered under the same key; a
        /// null input leaves the stage's earthquake as it was.
        /// </summary>
        private static void TransferEarthquake(ConstructionStageInputType inputConstructionStage, ConstructionStage constructionStage, Dictionary<int, Object> keys)
        {
            if (inputConstructionStage.Earthquake != null)
            {
                int inputEarthquakeKey = inputConstructionStage.Earthquake.Key;
                if (!keys.ContainsKey(inputEarthquakeKey))
                {
                    constructionStage.Earthquake = new Earthquake
                    {
                        FreeWaterFactor = inputConstructionStage.Earthquake.FreeWaterFactor,
                        HorizontalQuakeFactor = inputConstructionStage.Earthquake.HorizontalFactor,
                        VerticalQuakeFactor = inputConstructionStage.Earthquake.VerticalFactor
                    };
                    keys[inputEarthquakeKey] = constructionStage.Earthquake;
                }
                else
                {
                    constructionStage.Earthquake = (Earthquake)keys[inputEarthquakeKey];
                }
            }
        }

        /// <summary>
        /// Replaces the stage's line loads with new objects; line loads carry no key and are never
        /// shared between stages. The input's YCentre is stored as ZCentre. A null array leaves the
        /// existing list in place rather than clearing it.
        /// </summary>
        private static void TransferLineLoads(ConstructionStageInputType inputConstructionStage, ConstructionStage constructionStage)
        {
            if (inputConstructionStage.LineLoads != null)
            {
                constructionStage.LineLoads.Clear();
                int lineLoadsInputLength = inputConstructionStage.LineLoads.Length;
                for (int i = 0; i < lineLoadsInputLength; ++i)
                {
                    // Read LineLoads
                    LineLoadType inputLineLoad = inputConstructionStage.LineLoads[i];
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

        /// <summary>
        /// Replaces the stage's uniform loads. Unlike line loads these are keyed, so a load seen in
        /// an earlier stage is reused with its earlier values even if the input repeats it with
        /// different ones.
        /// </summary>
        private static void TransferUniformLoads(ConstructionStageInputType inputConstructionStage,
                                                 ConstructionStage constructionStage,
                                                 Dictionary<int, Object> keys)
        {
            if (inputConstructionStage.UniformLoads != null)
            {
                constructionStage.UniformLoads.Clear();
                int uniformLoadsInputLength = inputConstructionStage.UniformLoads.Length;
                for (int i = 0; i < uniformLoadsInputLength; ++i)
                {
                    // Read UniformLoads
                    UniformLoadType inputUniformLoad = inputConstructionStage.UniformLoads[i];
                    // The first occurrence of a key creates the load, and later ones share it.
                    int key = inputUniformLoad.Key;
                    if (!keys.ContainsKey(key))
                    {
                        var uniformLoad = new UniformLoad
                        {
                            Name = inputUniformLoad.Name,
                            XStart = inputUniformLoad.XStart,
                            XEnd = inputUniformLoad.XEnd,
                            Pressure = inputUniformLoad.Pressure,
                            DistributionAngle = inputUniformLoad.DistributionAngle
                        };
                        keys[key] = uniformLoad;
                        constructionStage.UniformLoads.Add(uniformLoad);
                    }
                    else
                    {
                        constructionStage.UniformLoads.Add((UniformLoad)keys[key]);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the stage's trees on the slope with new, unkeyed objects; a null array leaves
        /// the list as it was.
        /// </summary>
        private static void TransferTreesOnSlope(ConstructionStageInputType inputConstructionStage,
                                                 ConstructionStage constructionStage)
        {
            if (inputConstructionStage.TreesOnSlope != null)
            {
                constructionStage.TreeOnSlopes.Clear();
                int treesOnSlopeInputLength = inputConstructionStage.TreesOnSlope.Length;
                for (int i = 0; i < treesOnSlopeInputLength; ++i)
                {
                    // Read TreesOnSlope
                    TreeOnSlopeType inputTreeOnSlope = inputConstructionStage.TreesOnSlope[i];
                    var treeOnSlope = new TreeOnSlope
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

        /// <summary>
        /// Replaces the stage's forbidden lines; each gets new begin and end points that are not
        /// shared with the profile geometry, even when coordinates match.
        /// </summary>
        private static void TransferForbiddenLines(ConstructionStageInputType inputConstructionStage,
                                                   ConstructionStage constructionStage)
        {
            if (inputConstructionStage.ForbiddenLines != null)
            {
                constructionStage.ForbiddenLines.Clear();
                int forbiddenLinesInputLength = inputConstructionStage.ForbiddenLines.Length;
                for (int i = 0; i < forbiddenLinesInputLength; ++i)
                {
                    // Read ForbiddenLines
                    ForbiddenLinesTypeForbiddenLine inputForbiddenLine =
                        inputConstructionStage.ForbiddenLines[i];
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

        /// <summary>
        /// Replaces the stage's geotextiles with new objects built from begin and end coordinates,
        /// reduction zone length and effective tensile strength; a null array leaves the list as it
        /// was.
        /// </summary>
        private static void TransferGeotextiles(ConstructionStageInputType inputConstructionStage,
                                                ConstructionStage constructionStage)
        {
            if (inputConstructionStage.Geotextiles != null)
            {
                constructionStage.Geotextiles.Clear();
                int geoTextileInputLength = inputConstructionStage.Geotextiles.Length;
                for (int i = 0; i < geoTextileInputLength; ++i)
                {
                    // Read Geotextiles
                    GeotextileType inputGeotextile = inputConstructionStage.Geotextiles[i];
                    var geoTextile = new Geotextile
                    {
                        BeginPoint = new Point2D
                        {X = inputGeotextile.BeginPoint.X, Z = inputGeotextile.BeginPoint.Z},
                        EndPoint = new Point2D
                                     {
                                         X = inputGeotextile.EndPoint.X,
                                         Z = inputGeotextile.EndPoint.Z
                                     },
                        LengthOfReductionZone = inputGeotextile.LengthOfReductionZone,
                        EffectiveTensileStrength = inputGeotextile.EffectiveTensileStrength
                    };
                    constructionStage.Geotextiles.Add(geoTextile);
                }
            }
        }

        /// <summary>
        /// Replaces the stage's nails. The input key is copied onto the nail but not registered in
        /// keyDictionary, so nothing else can refer to a nail by key.
        /// </summary>
        private static void TransferNails(ConstructionStageInputType inputConstructionStage,
                                          ConstructionStage constructionStage)
        {
            if (inputConstructionStage.Nails != null)
            {
                constructionStage.Nails.Clear();
                int nailInputLength = inputConstructionStage.Nails.Length;
                for (int i = 0; i < nailInputLength; ++i)
                {
                    // Read Nails
                    ConstructionStageInputTypeNail inputNail = inputConstructionStage.Nails[i];
                    var nail = new Nail
                    {
                        Key = inputNail.Key,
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
                    // Both stress curves are appended to the curves of the new nail; each one is
                    // skipped when it is absent from the input.
                    TransferLateralStressCurve(inputNail, nail);
                    TransferShearStressCurve(inputNail, nail);
                    constructionStage.Nails.Add(nail);
                }
            }
        }

        /// <summary>
        /// Each input entry becomes a ShearStress, with AverageStress stored as Sigma and the
        /// distance kept; when the curve is present, its ShearStresses array must be non-null.
        /// </summary>
        private static void TransferShearStressCurve(ConstructionStageInputTypeNail inputNail, Nail nail)
        {
            if (inputNail.ShearStressCurve != null)
            {
                int numShearStresses = inputNail.ShearStressCurve.ShearStresses.Length;
                for (int j = 0; j < numShearStresses; j++)
                {
                    ShearStressType shearStressType = inputNail.ShearStressCurve.ShearStresses[j];
                    nail.ShearStressCurve.ShearStresses.Add(
                        new ShearStress { Sigma = shearStressType.AverageStress, Distance = shearStressType.Distance });
                }
            }
        }

        /// <summary>
        /// Same mapping as TransferShearStressCurve, applied to the lateral curve, whose input
        /// points also come in a ShearStresses array.
        /// </summary>
        private static void TransferLateralStressCurve(ConstructionStageInputTypeNail inputNail, Nail nail)
        {
            if (inputNail.LateralStressCurve != null)
            {
                int numShearStresses = inputNail.LateralStressCurve.ShearStresses.Length;
                for (int j = 0; j < numShearStresses; j++)
                {
                    ShearStressType shearStressType = inputNail.LateralStressCurve.ShearStresses[j];
                    nail.LateralStressCurve.ShearStresses.Add(
                        new ShearStress { Sigma = shearStressType.AverageStress, Distance = shearStressType.Distance });
                }
            }
        }

        /// <summary>
        /// Fills the stage's yield stress field when the input has one. The interpolation type is
        /// set before any point because SetValue on each yield stress point receives it. Each point
        /// is also registered by key, overwriting any earlier entry. LinePoints and StressPoints
        /// must be non-null for every line.
        /// </summary>
        private static void TransferYieldStressField(ConstructionStageInputType inputConstructionStage,
                                                     ConstructionStage constructionStage,
                                                     Dictionary<int, object> keyDictionary)
        {
            if (inputConstructionStage.YieldStressField != null)
            {
                constructionStage.YieldStressField.InterpolationType =
                    ConversionHelper.ConvertToDomainType(inputConstructionStage.YieldStressField.InterpolationType);
                int yieldStressLinesLength = inputConstructionStage.YieldStressField.YieldStressLines.Length;
                for (int i = 0; i < yieldStressLinesLength; ++i)
                {
                    // Read YieldStressLines
                    YieldStressLineType inputYieldStressLine =
                        inputConstructionStage.YieldStressField.YieldStressLines[i];
                    var yieldStressLine = new YieldStressLine
                    {
                        Priority = ConversionHelper.ConvertToDomainType(inputYieldStressLine.Priority)
                    };
                    int linePointsLength = inputYieldStressLine.LinePoints.Length;
                    for (int j = 0; j < linePointsLength; j++)
                    {
                        Point2DType inputLinePoint = inputYieldStressLine.LinePoints[j];
                        yieldStressLine.Points.Add(
                            new GeometryPoint
                            {
                                X = inputLinePoint.X,
                                Z = inputLinePoint.Z
                            });
                    }
                    int stressPointsLength = inputYieldStressLine.StressPoints.Length;
                    for (int j = 0; j < stressPointsLength; ++j)
                    {
                        // Read YieldStressPoints
                        YieldStressPointType inputYieldStressPoint = inputYieldStressLine.StressPoints[j];
                        var yieldStressPoint = new YieldStressPoint
                        {
                            X = inputYieldStressPoint.X,
                            Z = inputYieldStressPoint.Z,
                            AboveLine = inputYieldStressPoint.AboveLine,
                            BelowLine = inputYieldStressPoint.BelowLine
                        };
                        yieldStressLine.StressPoints.Add(yieldStressPoint);
                        // Addresses the point just added, the same instance as yieldStressPoint,
                        // so the value is set on the object that is registered below.
                        yieldStressLine.StressPoints[yieldStressLine.StressPoints.Count - 1].SetValue(constructionStage
                                                                                     .YieldStressField
                                                                                     .InterpolationType,
                                                                                 inputYieldStressPoint
                                                                                     .Value);
                        // Plain assignment: a later stress point or any other item with the same
                        // key replaces this entry.
                        keyDictionary[inputYieldStressPoint.Key] = yieldStressPoint;
                    }

                    // Calculation points are synced after all the line's geometry points are
                    // added; the stress points play no part in the sync.
                    yieldStressLine.SyncCalcPoints();

                    constructionStage.YieldStressField.YieldStressLines.Add(yieldStressLine);
                }
            }
        }

        /// <summary>
        /// Creates the slip plane definition that matches the model option. Bishop and Fellenius
        /// share the slip circle path, UpliftVan fills left and right grids and tangent lines, and
        /// Spencer copies explicit slip planes. Any other option throws ArgumentException before
        /// the constraints are read.
        /// </summary>
        private static void TransferSlipPlanes(StabilityInputType stabilityInputModel,
                                         StabilityModel stabilityModel)
        {
            switch (stabilityInputModel.ModelOption)
            {
                case StabilityModelOption.Bishop:
                case StabilityModelOption.Fellenius:
                    stabilityModel.SlipCircle = new SlipCircle();
                    TransferBishopCalculationCircle(stabilityInputModel.BishopCalculationCircle, stabilityModel.SlipCircle);
                    break;
                case StabilityModelOption.UpliftVan:
                    stabilityModel.SlipPlaneUpliftVan = new SlipPlaneUpliftVan();
                    TransferUpliftVanCalculationGrid(stabilityInputModel.UpliftVanCalculationGrid, stabilityModel.SlipPlaneUpliftVan);
                    break;
                case StabilityModelOption.Spencer:
                    TransferSpencerSlipPlanes(stabilityInputModel.SpencerSlipPlanes, stabilityModel.SpencerSlipPlanes);
                    break;
                // Throws for any other option; the message includes the unsupported value.
                default:
                    throw new ArgumentException(string.Format("Model '{0}' is not supported", stabilityInputModel.ModelOption));
            }
            // Constraints are read for every supported model option.
            TransferSlipPlaneConstraints(stabilityInputModel, stabilityModel);
        }

        /// <summary>
        /// Entry limits map onto XLeft and exit limits onto XRight; a null input leaves the model's
        /// constraints unchanged.
        /// </summary>
        private static void TransferSlipPlaneConstraints(StabilityInputType stabilityInputModel,
                                              StabilityModel stabilityModel)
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

        /// <summary>
        /// Copies the lower slip plane into index 0 and the upper one into index 1. The list is
        /// cleared only when a lower plane is present, so with both present it ends as exactly
        /// [lower, upper]. The input object itself must be non-null.
        /// </summary>
        private static void TransferSpencerSlipPlanes(SpencerSlipPlanesType inputSpencerSlipPlanes,
            IList<SpencerSlipPlane> domainSpencerSlipPlanes)
        {
            if (inputSpencerSlipPlanes.LowerSlipPlane != null)
            {
                // Clearing happens only on this branch, before the lower plane is written to index
                // 0.
                domainSpencerSlipPlanes.Clear();
                domainSpencerSlipPlanes.Add(new SpencerSlipPlane());
                int numPoints = inputSpencerSlipPlanes.LowerSlipPlane.Length;
                for (int i = 0; i < numPoints; i++)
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

            if (inputSpencerSlipPlanes.UpperSlipPlane != null)
            {
                domainSpencerSlipPlanes.Add(new SpencerSlipPlane());
                int numPoints = inputSpencerSlipPlanes.UpperSlipPlane.Length;
                for (int i = 0; i < numPoints; i++)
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

        /// <summary>
        /// Left and right grids are created only when present. The tangent line is always replaced
        /// with an enumerated one that holds one boundary height per input value, so TangentLines
        /// must be non-null.
        /// </summary>
        private static void TransferUpliftVanCalculationGrid(
            UpliftVanCalculationGridType upliftVanCalculationGrid,
            SlipPlaneUpliftVan slipPlaneUpliftVan)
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
            slipPlaneUpliftVan.SlipPlaneTangentLine = new SlipCircleTangentLine { SearchValuesType = SearchValuesType.Enumerated };
            int numTangentLines = upliftVanCalculationGrid.TangentLines.Length;
            for (int i = 0; i < numTangentLines; i++)
            {
                double tangentLine = upliftVanCalculationGrid.TangentLines[i];
                slipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights.Add(new TangentLine { Height = tangentLine });
            }
        }

        /// <summary>
        /// The fixed point is set only when UseFixedPoint is true; otherwise FixedPointX and
        /// FixedPointZ are ignored. Tangent heights are enumerated: TangentLines [-2, -4, -6] gives
        /// three boundary heights, -2, -4 and -6, in that order.
        /// </summary>
        private static void TransferBishopCalculationCircle(BishopCalculationCircle bishopCalculationCircle,
                                                            SlipCircle slipCircle)
        {
            slipCircle.UseFixedPoint = bishopCalculationCircle.UseFixedPoint;
            if (bishopCalculationCircle.UseFixedPoint)
            {
                slipCircle.FixedPoint = new SlipCircleFixedPoint()
                {
                    XFixed = bishopCalculationCircle.FixedPointX,
                    ZFixed = bishopCalculationCircle.FixedPointZ
                };
            }
            // Without a grid in the input, the slip circle keeps its default grid.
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
            slipCircle.SlipCircleTangentLine = new SlipCircleTangentLine { SearchValuesType = SearchValuesType.Enumerated };
            int numTangentLines = bishopCalculationCircle.TangentLines.Length;
            for (int i = 0; i < numTangentLines; i++)
            {
                double tangentLine = bishopCalculationCircle.TangentLines[i];
                slipCircle.SlipCircleTangentLine.BoundaryHeights.Add(new TangentLine { Height = tangentLine });
            }
        }

        /// <summary>
        /// The converter returns the domain algorithm and, through the out flag, whether a
        /// Levenberg-Marquardt finalisation is requested. Only the chosen algorithm gets an options
        /// object, and algorithms without a case here get none. When the flag is set,
        /// Levenberg-Marquardt options are built even if the main algorithm is Genetic or Beeswarm;
        /// for a plain LevenbergMarquardt choice with the flag they are built twice, the second
        /// replacing the first with identical values.
        /// </summary>
        private static void TransferSearchAlgorithm(FullInputModelType fullInputModel,
                                                    StabilityModel stabilityModel)
        {
            bool searchAlgorithmHasLevenbergMarquardt;
            stabilityModel.SearchAlgorithm = ConversionHelper.ConvertToDomainType(fullInputModel.StabilityModel.SearchAlgorithm, out searchAlgorithmHasLevenbergMarquardt);
            stabilityModel.FinalizeWithLevenbergMarquardt = searchAlgorithmHasLevenbergMarquardt;

            switch (stabilityModel.SearchAlgorithm)
            {
                case SearchAlgorithm.Genetic:
                    stabilityModel.GeneticAlgorithmOptions = new GeneticAlgorithmOptions();
                    TransferGeneticAlgorithm(fullInputModel.StabilityModel.GeneticAlgorithmOptions, stabilityModel.GeneticAlgorithmOptions);
                    break;
                case SearchAlgorithm.Beeswarm:
                    stabilityModel.BeeswarmOptions = new BeeswarmOptions();
                    TransferBeeSwarmAlgorithm(fullInputModel.StabilityModel.BeeswarmAlgorithmOptions, stabilityModel.BeeswarmOptions);
                    break;
                case SearchAlgorithm.LevenbergMarquardt:
                    stabilityModel.LevenbergMarquardtOptions = new LevenbergMarquardtOptions();
                    TransferLevenbergMarquardtAlgorithm(fullInputModel.StabilityModel.LevenbergMarquardtOptions, stabilityModel.LevenbergMarquardtOptions);
                    break;
            }

            if (searchAlgorithmHasLevenbergMarquardt)
            {
                stabilityModel.LevenbergMarquardtOptions = new LevenbergMarquardtOptions();
                TransferLevenbergMarquardtAlgorithm(fullInputModel.StabilityModel.LevenbergMarquardtOptions, stabilityModel.LevenbergMarquardtOptions);
            }
        }

        /// <summary>
        /// Tolerates null, unlike the genetic and bee swarm transfers: a missing options element
        /// leaves the new object's defaults.
        /// </summary>
        private static void TransferLevenbergMarquardtAlgorithm(
            LevenbergMarquardtOptionsType levenbergMarquardtOptionsType,
            LevenbergMarquardtOptions levenbergMarquardtOptions)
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
        /// Copies bee swarm settings one to one, with the input's MaximumNonImprovingGenerations
        /// mapped to StopAfterNonImprovingGenerations. The input must be non-null when Beeswarm is
        /// chosen.
        /// </summary>
        private static void TransferBeeSwarmAlgorithm(BeeSwarmAlgorithmOptionsType beeSwarmAlgorithmOptionsType, BeeswarmOptions beeSwarmOptions)
        {
            beeSwarmOptions.Delta = beeSwarmAlgorithmOptionsType.Delta;
            beeSwarmOptions.Beta = beeSwarmAlgorithmOptionsType.Beta;
            beeSwarmOptions.DifferentialWeight = beeSwarmAlgorithmOptionsType.DifferentialWeight;
            beeSwarmOptions.CrossOver = beeSwarmAlgorithmOptionsType.CrossOver;
            beeSwarmOptions.PopulationCount = beeSwarmAlgorithmOptionsType.PopulationCount;
            beeSwarmOptions.GenerationCount = beeSwarmAlgorithmOptionsType.GenerationCount;
            beeSwarmOptions.EliteCount = beeSwarmAlgorithmOptionsType.EliteCount;
            beeSwarmOptions.StopAfterNonImprovingGenerations = beeSwarmAlgorithmOptionsType.MaximumNonImprovingGenerations;
            beeSwarmOptions.Seed = beeSwarmAlgorithmOptionsType.Seed;
        }

        /// <summary>
        /// Copies genetic algorithm settings; only the population initialisation method needs a
        /// type conversion. The input must be non-null when Genetic is chosen.
        /// </summary>
        private static void TransferGeneticAlgorithm(GeneticAlgorithmOptionsType geneticAlgorithmOptionsType, GeneticAlgorithmOptions geneticAlgorithmOptions)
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
            geneticAlgorithmOptions.InitializePopulationMethod = ConversionHelper.ConvertToDomainType(geneticAlgorithmOptionsType.InitializePopulationMethod);
        }

        /// <summary>
        /// Creates one Soil per new key and appends it to the model's soil list. A duplicate key,
        /// whether repeated in the input or already in a caller-supplied dictionary, is skipped
        /// entirely: no soil is created and nothing is added to the list. inputSoils must be
        /// non-null.
        /// </summary>
        private static void TransferSoils(SoilType[] inputSoils, IList<Soil> soils,
                                          Dictionary<int, Object> keyDictionary)
        {
            int numSoils = inputSoils.Length;
            for (int i = 0; i < numSoils; i++)
            {
                // Read Soils
                SoilType inputSoil = inputSoils[i];
                int key = inputSoil.Key;
                if (!keyDictionary.ContainsKey(key))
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
                                   ShearStrengthAbovePhreaticLevelModel =
                                       ConversionHelper.ConvertToDomainType(
                                           inputSoil.ShearStrengthAbovePhreaticLevelModel),
                                   ShearStrengthBelowPhreaticLevelModel =
                                       ConversionHelper.ConvertToDomainType(
                                           inputSoil.ShearStrengthBelowPhreaticLevelModel),
                                   UseSoilType = inputSoil.UseSoilClassification,
                                   SoilType = ConversionHelper.ConvertToDomainType(inputSoil.SoilClassification)
                               };
                    TransferBondStressCurve(inputSoil, soil);
                    TransferSuTable(inputSoil, soil);
                    TransferSigmaTauTable(inputSoil, soil);
                    keyDictionary[key] = soil;
                    soils.Add(soil);
                }
            }
        }

        /// <summary>
        /// Clears the sigma-tau table first, so the soil ends with exactly the input's points, or
        /// none when the input table is null.
        /// </summary>
        private static void TransferSigmaTauTable(SoilType inputSoil, Soil soil)
        {
            soil.SigmaTauTable.SigmaTauTablePoints.Clear();
            if (inputSoil.SigmaTauTable != null)
            {
                int sigmaTauTableLength = inputSoil.SigmaTauTable.Length;
                for (int i = 0; i < sigmaTauTableLength; ++i)
                {
                    SoilTypeSigmaTauTablePoint inputSigmaTauTablePoint = inputSoil.SigmaTauTable[i];
                    soil.SigmaTauTable.SigmaTauTablePoints.Add(new SigmaTauTablePoint
                    {
                        Sigma = inputSigmaTauTablePoint.Sigma,
                        Tau = inputSigmaTauTablePoint.Tau
                    });
                }
            }
        }

        /// <summary>
        /// Clears the Su table first, so the soil ends with exactly the input's effective stress
        /// and Su pairs, or none when the input table is null.
        /// </summary>
        private static void TransferSuTable(SoilType inputSoil, Soil soil)
        {
            soil.SuTableCurve.SuTablePoints.Clear();
            if (inputSoil.SuTable != null)
            {
                int suTableLength = inputSoil.SuTable.Length;
                for (int i = 0; i < suTableLength; ++i)
                {
                    SoilTypeSuTablePoint inputSuTablePoint = inputSoil.SuTable[i];
                    soil.SuTableCurve.SuTablePoints.Add(new SuTablePoint
                    {
                        EffectiveStress = inputSuTablePoint.EffectiveStress,
                        Su = inputSuTablePoint.Su
                    });
                }
            }
        }

        /// <summary>
        /// Clears the bond stress curve first, so the soil ends with exactly the input's sigma and
        /// tau pairs, or none when the input curve is null.
        /// </summary>
        private static void TransferBondStressCurve(SoilType inputSoil, Soil soil)
        {
            soil.BondStressCurve.BondStresses.Clear();
            if (inputSoil.BondStressCurve != null)
            {
                int bondStressCurveLength = inputSoil.BondStressCurve.Length;
                for (int i = 0; i < bondStressCurveLength; ++i)
                {
                    SoilTypeBondstress inputBondStress = inputSoil.BondStressCurve[i];
                    soil.BondStressCurve.BondStresses.Add(new BondStress
                    {
                        Sigma = inputBondStress.Sigma, Tau = inputBondStress.Tau
                    });
                }
            }
        }
    }
}
