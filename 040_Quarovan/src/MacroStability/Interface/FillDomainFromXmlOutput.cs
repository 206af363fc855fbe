/*
 * Converts a deserialized XML stability calculation result (FullOutputModelType) into a new domain
 * StabilityOutputModel. CreateStabilityModel is the entry point and runs three steps in a fixed
 * order: version info, then the calculation results (model option, safety factor, minimum sliding
 * curve with its slices, log messages), then the optional preprocessing results (forbidden-zone
 * entry bounds, waternet, and one search grid or slip plane set). The private Transfer methods
 * share no state and write only into the model passed down, either into sub-objects it already
 * holds or into ones they create on it. Inside the waternet step, a key-to-line dictionary lets
 * waternet lines point at head line objects built earlier in the same call, so the phreatic line,
 * head lines and waternet lines must be read in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;
using Quarovan.MacroStability.Io.XmlOutput;

namespace Quarovan.MacroStability.Interface
{
    /// <summary>
    /// Holds no fields; each method reads the XML object it is given and writes only into the
    /// domain object it is given.
    /// </summary>
    public static class FillDomainFromXmlOutput
    {
        /// <summary>
        /// Returns a fresh model on each call; fullOutputModel, its VersionInfo and its
        /// StabilityOutput are dereferenced without null checks and so must be present, while
        /// PreprocessingOutput may be null.
        /// </summary>
        public static StabilityOutputModel CreateStabilityModel(FullOutputModelType fullOutputModel)
        {
            // The later steps write into VersionInfo, PreProcessingOutput and LogMessages of this
            // instance without creating them, so they rely on the model providing these
            // sub-objects itself.
            var stabilityOutputModel = new StabilityOutputModel();

            TransferVersionInfo(fullOutputModel.VersionInfo, stabilityOutputModel.VersionInfo);
            TransferStabilityOutput(fullOutputModel.StabilityOutput, stabilityOutputModel);
            // Runs last and is optional; when the file has no preprocessing section the model
            // keeps its constructed PreProcessingOutput.
            TransferStabilityPreprocessingOutput(fullOutputModel, stabilityOutputModel);

            return stabilityOutputModel;
        }

        private static void TransferStabilityPreprocessingOutput(FullOutputModelType fullOutputModel,
                                                                 StabilityOutputModel stabilityOutputModel)
        {
            // ForbiddenZone is read without a check, so a present preprocessing section must carry
            // it.
            if (fullOutputModel.PreprocessingOutput != null)
            {
                stabilityOutputModel.PreProcessingOutput.XEntryMax = fullOutputModel.PreprocessingOutput.ForbiddenZone.XEntryMax;
                stabilityOutputModel.PreProcessingOutput.XEntryMin = fullOutputModel.PreprocessingOutput.ForbiddenZone.XEntryMin;
            
                // Without a waternet in the file the domain Waternet is left as constructed rather
                // than set to an empty one.
                if (fullOutputModel.PreprocessingOutput.Waternet != null)
                {
                    TransferWaternet(fullOutputModel.PreprocessingOutput, stabilityOutputModel.PreProcessingOutput);
                }

                TransferSlipPlanes(fullOutputModel.PreprocessingOutput, stabilityOutputModel.PreProcessingOutput);
            }
        }

        /// <summary>
        /// Transfers at most one kind of slip plane definition, picked in the order Bishop circle,
        /// Uplift-Van grid, Spencer planes; e.g. a file with both a Bishop circle and Spencer
        /// planes yields only the Bishop circle, and a file with none changes nothing.
        /// </summary>
        private static void TransferSlipPlanes(PreprocessingOutputType preprocessingOutputType, PreProcessingOutput preProcessingOutputDomain)
        {
            if (preprocessingOutputType.BishopCalculationCircle != null)
            {
                preProcessingOutputDomain.BishopCalculationCircle = new SlipCircle();
                TransferBishopCalculationCircle(preprocessingOutputType.BishopCalculationCircle, preProcessingOutputDomain.BishopCalculationCircle);
            }
            else if (preprocessingOutputType.UpliftVanCalculationGrid != null)
            {
                preProcessingOutputDomain.SlipPlaneUpliftVan = new SlipPlaneUpliftVan();
                TransferUpliftVanCalculationGrid(preprocessingOutputType.UpliftVanCalculationGrid,
                                                 preProcessingOutputDomain.SlipPlaneUpliftVan);
            }
            else if (preprocessingOutputType.SpencerSlipPlanes != null)
            {
                // Spencer planes are written into the list the domain object already holds instead
                // of a new list being assigned.
                TransferSpencerSlipPlanes(preprocessingOutputType.SpencerSlipPlanes, preProcessingOutputDomain.SpencerSlipPlanes);
            }
        }

        /// <summary>
        /// The lower plane is always placed at index 0 and the upper plane at index 1; the upper
        /// plane's points are written through index 1, so the code expects the lower plane to have
        /// been added at index 0 just before.
        /// </summary>
        private static void TransferSpencerSlipPlanes(SpencerSlipPlanesType inputSpencerSlipPlanes,
                                                      IList<SpencerSlipPlane> domainSpencerSlipPlanes)
        {

            if (inputSpencerSlipPlanes.LowerSlipPlane != null)
            {
                // Clearing drops any planes already on the domain list so that the lower plane
                // ends up at index 0.
                domainSpencerSlipPlanes.Clear();
                domainSpencerSlipPlanes.Add(new SpencerSlipPlane());
                foreach (Point2DType point in inputSpencerSlipPlanes.LowerSlipPlane)
                {
                    domainSpencerSlipPlanes[0].Points.Add(new GeometryPoint {X = point.X, Z = point.Z});
                }
                // Called once, after all points of the plane have been added.
                domainSpencerSlipPlanes[0].SyncCalcPoints();

            }
            if (inputSpencerSlipPlanes.UpperSlipPlane != null)
            {
                domainSpencerSlipPlanes.Add(new SpencerSlipPlane());
                foreach (Point2DType point in inputSpencerSlipPlanes.UpperSlipPlane)
                {
                    domainSpencerSlipPlanes[1].Points.Add(new GeometryPoint {X = point.X, Z = point.Z});
                }
                domainSpencerSlipPlanes[1].SyncCalcPoints();

            }           
            
        }

        /// <summary>
        /// Copies the left and right search grids field by field into new grid objects; LeftGrid,
        /// RightGrid and TangentLines must all be non-null.
        /// </summary>
        private static void TransferUpliftVanCalculationGrid(UpliftVanCalculationGridType upliftVanCalculationGrid,
                                                             SlipPlaneUpliftVan slipPlaneUpliftVan)
        {
            slipPlaneUpliftVan.SlipPlaneLeftGrid =
                new SlipCircleGrid
                {
                    GridXLeft = upliftVanCalculationGrid.LeftGrid.GridXLeft,
                    GridXRight = upliftVanCalculationGrid.LeftGrid.GridXRight,
                    GridZTop = upliftVanCalculationGrid.LeftGrid.GridZTop,
                    GridZBottom = upliftVanCalculationGrid.LeftGrid.GridZBottom,
                    GridXNumber = upliftVanCalculationGrid.LeftGrid.GridXNumber,
                    GridZNumber = upliftVanCalculationGrid.LeftGrid.GridZNumber
                };
            slipPlaneUpliftVan.SlipPlaneRightGrid =
                new SlipCircleGrid
                {
                    GridXLeft = upliftVanCalculationGrid.RightGrid.GridXLeft,
                    GridXRight = upliftVanCalculationGrid.RightGrid.GridXRight,
                    GridZTop = upliftVanCalculationGrid.RightGrid.GridZTop,
                    GridZBottom = upliftVanCalculationGrid.RightGrid.GridZBottom,
                    GridXNumber = upliftVanCalculationGrid.RightGrid.GridXNumber,
                    GridZNumber = upliftVanCalculationGrid.RightGrid.GridZNumber
                };

            slipPlaneUpliftVan.SlipPlaneTangentLine = new SlipCircleTangentLine();
            // Each tangent line height becomes one TangentLine in BoundaryHeights, in file order;
            // an empty array leaves BoundaryHeights as constructed.
            foreach (double tangentLine in upliftVanCalculationGrid.TangentLines)
            {
                slipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights.Add(new TangentLine { Height = tangentLine });
            }
        }

        /// <summary>
        /// The fixed point is only created when UseFixedPoint is true; otherwise FixedPoint keeps
        /// whatever the new SlipCircle from TransferSlipPlanes starts with. Grid and TangentLines
        /// must be non-null.
        /// </summary>
        private static void TransferBishopCalculationCircle(BishopCalculationCircle bishopCalculationCircle,
                                                            SlipCircle slipCircle)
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
            slipCircle.SlipCircleGrid = new SlipCircleGrid
            {
                GridXLeft = bishopCalculationCircle.Grid.GridXLeft,
                GridXRight = bishopCalculationCircle.Grid.GridXRight,
                GridZTop = bishopCalculationCircle.Grid.GridZTop,
                GridZBottom = bishopCalculationCircle.Grid.GridZBottom,
                GridXNumber = bishopCalculationCircle.Grid.GridXNumber,
                GridZNumber = bishopCalculationCircle.Grid.GridZNumber
            };

            slipCircle.SlipCircleTangentLine = new SlipCircleTangentLine();
            // Tangent line heights are appended in file order, one TangentLine per value.
            foreach (double tangentLine in bishopCalculationCircle.TangentLines)
            {
                slipCircle.SlipCircleTangentLine.BoundaryHeights.Add(new TangentLine { Height = tangentLine });
            }
        }

        /// <summary>
        /// The dictionary maps each integer key in the file to the domain line built for it, so
        /// repeated keys resolve to one shared object. Example: phreatic line key 1 and head lines
        /// with keys 1, 2, 2 give HeadLineList = [phreatic line, H2, H2], with the phreatic line
        /// instance itself in the list and H2 listed twice.
        /// </summary>
        private static void TransferWaternet(PreprocessingOutputType preProcessingOutputOutput, PreProcessingOutput preProcessingOutputDomain)
        {
            // Holds only HeadLine instances, which is what makes the casts further down hold.
            var waternetLinesDictionary = new Dictionary<int, object>();
            var waternetDomain = new Waternet { Name = preProcessingOutputOutput.Waternet.Name };
            // The optional value is only copied when its Specified flag is set; otherwise the
            // domain default stays.
            if (preProcessingOutputOutput.Waternet.UnitWeightWaterSpecified)
            {
                waternetDomain.UnitWeightWater = preProcessingOutputOutput.Waternet.UnitWeightWater;
            }

            if (preProcessingOutputOutput.Waternet.PhreaticLine != null)
            {
                waternetDomain.PhreaticLine = new HeadLine();
                CopyWaternetLineToGeometryPointString(preProcessingOutputOutput.Waternet.PhreaticLine.WaternetLine,
                                                      waternetDomain.PhreaticLine);
                var key = preProcessingOutputOutput.Waternet.PhreaticLine.Key;

                // Registered before the head lines are read so that a head line with the same key
                // reuses the phreatic line object instead of building a copy.
                waternetLinesDictionary[key] = waternetDomain.PhreaticLine;
            }

            if (preProcessingOutputOutput.Waternet.HeadLines != null)
            {
                foreach (HeadLineType headLine in preProcessingOutputOutput.Waternet.HeadLines)
                {
                    var key = headLine.Key;
                    // The first line read for a key wins; later head lines with that key are not
                    // converted and their points are ignored.
                    if (!waternetLinesDictionary.ContainsKey(key))
                    {
                        var headLineDomain = new HeadLine();
                        CopyWaternetLineToGeometryPointString(headLine.WaternetLine, headLineDomain);
                        waternetLinesDictionary[key] = headLineDomain;
                        waternetDomain.HeadLineList.Add(headLineDomain);
                    }
                    else
                    {
                        // The cast holds because only HeadLine objects are put into the
                        // dictionary.
                        waternetDomain.HeadLineList.Add((HeadLine) waternetLinesDictionary[key]);
                    }
                }
            }

            if (preProcessingOutputOutput.Waternet.WaternetLines != null)
            {
                // Must run after the phreatic and head lines are registered, because associated
                // head lines are looked up by key in the dictionary.
                foreach (WaternetTypeWaternetLine waternetLine in
                    preProcessingOutputOutput.Waternet.WaternetLines)
                {
                    var waternetLineDomain = new WaternetLine();
                    CopyWaternetLineToGeometryPointString(waternetLine, waternetLineDomain);
                    // Only when the association is specified; a key with no registered head line
                    // makes the dictionary indexer throw KeyNotFoundException. HeadLine is passed
                    // as a GeometryPointString elsewhere, so the cast to that base type holds.
                    if (waternetLine.AssociatedHeadLineSpecified)
                    {
                        waternetLineDomain.HeadLine =
                            (GeometryPointString) waternetLinesDictionary[waternetLine.AssociatedHeadLine];
                    }
                    waternetDomain.WaternetLineList.Add(waternetLineDomain);
                }
            }

            // Assigned only after it is fully built, so an exception during conversion leaves the
            // previous Waternet on the domain object.
            preProcessingOutputDomain.Waternet = waternetDomain;

        }

        /// <summary>
        /// Appends points to the target without clearing it, so callers pass a freshly created
        /// line; Points must be non-null. X maps to X and Z to Z, and SyncCalcPoints is called once
        /// after the last point.
        /// </summary>
        private static void CopyWaternetLineToGeometryPointString(WaternetLineType inputWaternetLine, GeometryPointString geometryPointString)
        {
            geometryPointString.Name = inputWaternetLine.Name;
            foreach (Point2DType point in inputWaternetLine.Points)
            {
                geometryPointString.Points.Add(new GeometryPoint {X = point.X, Z = point.Z});
            }
            geometryPointString.SyncCalcPoints();
        }

        /// <summary>
        /// Model option, safety factor, success flag and ZValue are always copied; the minimum
        /// safety curve and messages are optional.
        /// </summary>
        private static void TransferStabilityOutput(StabilityOutputType stabilityOutput, StabilityOutputModel stabilityOutputModel)
        {
            stabilityOutputModel.ModelOption = ConversionHelper.ConvertOutputToDomainType(stabilityOutput.ModelOption);
            stabilityOutputModel.SafetyFactor = stabilityOutput.SafetyFactor;
            stabilityOutputModel.Succeeded = stabilityOutput.Succeeded;
            stabilityOutputModel.ZValue = stabilityOutput.ZValue;
            if (stabilityOutput.MinimumSafetyCurve != null)
            {
                TransferMinimumSafetyCurve(stabilityOutput.MinimumSafetyCurve, stabilityOutputModel);
            }
            // A null or empty message array leaves LogMessages untouched.
            if (stabilityOutput.Messages != null && stabilityOutput.Messages.Length != 0)
            {
                TransferLogMessages(stabilityOutput.Messages, stabilityOutputModel);
            }
        }

        private static void TransferLogMessages(IEnumerable<MessagesTypeMessage> messages, StabilityOutputModel stabilityOutputModel)
        {
            // The messages are converted in file order and appended, so anything already in
            // LogMessages is kept ahead of them.
            List<LogMessage> logMessages = messages
                .Select(messagesTypeMessage =>
                            new LogMessage
                            {
                                Message = messagesTypeMessage.Message,
                                MessageType = ConversionHelper.ConvertOutputToDomainType(messagesTypeMessage.MessageType)
                            })
                .ToList();
            stabilityOutputModel.LogMessages.AddRange(logMessages);
        }

        /// <summary>
        /// Uses as-casts to pick the converter from the runtime type; if the curve is none of the
        /// three types, no new curve is created and the common items below go into whatever
        /// MinimumSlidingCurve already refers to.
        /// </summary>
        private static void TransferMinimumSafetyCurve(MinimumSafetyCurveBaseType minimumSafetyCurve, StabilityOutputModel stabilityOutputModel)
        {
            var slidingCircle = minimumSafetyCurve as SlidingCircleMinimumSafetyCurveType;
            var dualSlidingCircle = minimumSafetyCurve as DualSlidingCircleMinimumSafetyCurveType;
            var slidingPlane = minimumSafetyCurve as SlidingPlaneMinimumSafetyCurveType;

            if (slidingCircle != null)
            {
                TransferSlidingCircle(slidingCircle, stabilityOutputModel);
            }
            else if (dualSlidingCircle != null)
            {
                TransferDualSlidingCircle(dualSlidingCircle, stabilityOutputModel);
            }
            else if (slidingPlane != null)
            {
                TransferSlidingPlane(slidingPlane, stabilityOutputModel);
            }

            // Must run after the type-specific step, because that step replaces
            // MinimumSlidingCurve with a new object; in the other order the safety factor and
            // slices would be written to the discarded one.
            TransferCommonMinimumSafetyCurveItems(minimumSafetyCurve, stabilityOutputModel.MinimumSlidingCurve);
        }

        private static void TransferSlidingPlane(SlidingPlaneMinimumSafetyCurveType slidingPlane, StabilityOutputModel stabilityOutputModel)
        {
            // Each Spencer point becomes a Point2D built from its X and Z, in file order.
            stabilityOutputModel.MinimumSlidingCurve = new SlidingPlane();
            var slidingCircle = (SlidingPlane) stabilityOutputModel.MinimumSlidingCurve;
            foreach (Point2DType spencerSlipPlanePt in slidingPlane.SpencerSlipPlane)
            {
                slidingCircle.SpencerSlipPlane.Add(new Point2D(spencerSlipPlanePt.X, spencerSlipPlanePt.Z));
            }
        }

        /// <summary>
        /// Center, radius, driving and resisting moments are always copied; every other moment is
        /// copied only when its Specified flag is set and otherwise keeps the new SlidingCircle's
        /// default. The file's non-iterated resisting moment maps to ResistingMomentUniterated.
        /// </summary>
        private static void TransferSlidingCircle(SlidingCircleMinimumSafetyCurveType slidingCircle, StabilityOutputModel stabilityOutputModel)
        {
            stabilityOutputModel.MinimumSlidingCurve = new SlidingCircle();
            var slidingCircleDomain = (SlidingCircle) stabilityOutputModel.MinimumSlidingCurve;
            slidingCircleDomain.Center = new GeometryPoint(slidingCircle.Center.X, slidingCircle.Center.Z);
            slidingCircleDomain.Radius = slidingCircle.Radius;
            slidingCircleDomain.DrivingMoment = slidingCircle.DrivingMoment;
            slidingCircleDomain.ResistingMoment = slidingCircle.ResistingMoment;
            if (slidingCircle.LoadMomentSpecified)
            {
                slidingCircleDomain.LoadMoment = slidingCircle.LoadMoment;
            }
            if (slidingCircle.EarthquakeMomentSpecified)
            {
                slidingCircleDomain.EarthquakeMoment = slidingCircle.EarthquakeMoment;
            }
            if (slidingCircle.HorizontalEarthquakeMomentSpecified)
            {
                slidingCircleDomain.HorizontalEarthquakeMoment = slidingCircle.HorizontalEarthquakeMoment;
            }
            if (slidingCircle.VerticalEarthquakeMomentSpecified)
            {
                slidingCircleDomain.VerticalEarthquakeMoment = slidingCircle.VerticalEarthquakeMoment;
            }
            if (slidingCircle.FreeWaterEarthquakeMomentSpecified)
            {
                slidingCircleDomain.FreeWaterEarthquakeMoment = slidingCircle.FreeWaterEarthquakeMoment;
            }
            if (slidingCircle.NonIteratedResistingMomentSpecified)
            {
                slidingCircleDomain.ResistingMomentUniterated = slidingCircle.NonIteratedResistingMoment;
            }
            if (slidingCircle.SoilMomentSpecified)
            {
                slidingCircleDomain.SoilMoment = slidingCircle.SoilMoment;
            }
            if (slidingCircle.WaterMomentSpecified)
            {
                slidingCircleDomain.WaterMoment = slidingCircle.WaterMoment;
            }
            if (slidingCircle.NailMomentSpecified)
            {
                slidingCircleDomain.NailMoment = slidingCircle.NailMoment;
            }
            if (slidingCircle.GeoTextileMomentSpecified)
            {
                slidingCircleDomain.GeotextileMoment = slidingCircle.GeoTextileMoment;
            }
        }

        /// <summary>
        /// Circle centers, radii and the tangent line are always copied; the rest only when
        /// specified. Iterated forces map to PassiveForce, ActiveForce and HorizontalForce, and
        /// non-iterated forces to the same names ending in 0.
        /// </summary>
        private static void TransferDualSlidingCircle(DualSlidingCircleMinimumSafetyCurveType dualSlidingCircle,
            StabilityOutputModel stabilityOutputModel)
        {
            stabilityOutputModel.MinimumSlidingCurve = new SlidingDualCircle();
            var slidingCircle = (SlidingDualCircle)stabilityOutputModel.MinimumSlidingCurve;
            slidingCircle.ActiveCircle = new GeometryPoint(dualSlidingCircle.ActiveCircleCenter.X, dualSlidingCircle.ActiveCircleCenter.Z);
            slidingCircle.ActiveRadius = dualSlidingCircle.ActiveCircleRadius;
            slidingCircle.PassiveCircle = new GeometryPoint(dualSlidingCircle.PassiveCircleCenter.X, dualSlidingCircle.PassiveCircleCenter.Z);
            slidingCircle.PassiveRadius = dualSlidingCircle.PassiveCircleRadius;
            slidingCircle.TangentLine = dualSlidingCircle.TangentLine;
            
            if (dualSlidingCircle.NailMomentSpecified)
            {
                slidingCircle.NailMoment = dualSlidingCircle.NailMoment;
            }
            if (dualSlidingCircle.GeoTextileMomentSpecified)
            {
                slidingCircle.GeotextileMoment = dualSlidingCircle.GeoTextileMoment;
            }

            if (dualSlidingCircle.ResistingPassiveMomentSpecified)
            {
                slidingCircle.ResistingMomentPassive = dualSlidingCircle.ResistingPassiveMoment;
            }
            if (dualSlidingCircle.ResistingActiveMomentSpecified)
            {
                slidingCircle.ResistingMomentActive = dualSlidingCircle.ResistingActiveMoment;
            }
            if (dualSlidingCircle.DrivingPassiveMomentSpecified)
            {
                slidingCircle.DrivingMomentPassive = dualSlidingCircle.DrivingPassiveMoment;
            }
            if (dualSlidingCircle.DrivingActiveMomentSpecified)
            {
                slidingCircle.DrivingMomentActive = dualSlidingCircle.DrivingActiveMoment;
            }
            if (dualSlidingCircle.IteratedPassiveForceSpecified)
            {
                slidingCircle.PassiveForce = dualSlidingCircle.IteratedPassiveForce;
            }
            if (dualSlidingCircle.IteratedActiveForceSpecified)
            {
                slidingCircle.ActiveForce = dualSlidingCircle.IteratedActiveForce;
            }
            if (dualSlidingCircle.NailMomentSpecified)
            {
                slidingCircle.NailMoment = dualSlidingCircle.NailMoment;
            }
            if (dualSlidingCircle.IteratedHorizontalForceSpecified)
            {
                slidingCircle.HorizontalForce = dualSlidingCircle.IteratedHorizontalForce;
            }
            if (dualSlidingCircle.NonIteratedPassiveForceSpecified)
            {
                slidingCircle.PassiveForce0 = dualSlidingCircle.NonIteratedPassiveForce;
            }
            if (dualSlidingCircle.NonIteratedActiveForceSpecified)
            {
                slidingCircle.ActiveForce0 = dualSlidingCircle.NonIteratedActiveForce;
            }
            if (dualSlidingCircle.NonIteratedHorizontalForceSpecified)
            {
                slidingCircle.HorizontalForce0 = dualSlidingCircle.NonIteratedHorizontalForce;
            }
        }

        /// <summary>
        /// Sets the safety factor and appends one Slice per file slice, in file order; Slices and
        /// every corner point of each slice must be non-null.
        /// </summary>
        private static void TransferCommonMinimumSafetyCurveItems(MinimumSafetyCurveBaseType minimumSafetyCurve,
                                                                  SlidingCurve domainSlidingCurve)
        {
            domainSlidingCurve.SafetyFactor = minimumSafetyCurve.SafetyFactor;
            foreach (MinimumSafetyCurveBaseTypeSlice fullSlice in minimumSafetyCurve.Slices)
            {
                // Several names differ between file and domain: CohesionInput goes to Cohesion,
                // Cohesion to CohesionOutput, FrictionAngle to PhiOutput, YieldStress to PGrens,
                // PorePressure to PoreOnSurface. Optional values fall back to 0.0 when not
                // specified, so an absent value and a real zero look the same afterwards. The
                // Shansep initializer is replaced straight after by the converted model from the
                // file.
                var slice = new Slice
                    {
                        BottomLeftX = fullSlice.BottomLeftPoint.X,
                        BottomLeftZ = fullSlice.BottomLeftPoint.Z,
                        BottomRightX = fullSlice.BottomRightPoint.X,
                        BottomRightZ = fullSlice.BottomRightPoint.Z,
                        TopLeftX = fullSlice.TopLeftPoint.X,
                        TopLeftZ = fullSlice.TopLeftPoint.Z,
                        TopRightX = fullSlice.TopRightPoint.X,
                        TopRightZ = fullSlice.TopRightPoint.Z,
                        Cohesion = fullSlice.CohesionInput,
                        CohesionOutput = fullSlice.Cohesion,
                        CohesionCalculated = fullSlice.CohesionCalculated,
                        PhiOutput = fullSlice.FrictionAngle,
                        PGrens = fullSlice.YieldStress,
                        OCR = fullSlice.OCR,
                        POP = fullSlice.POP,
                        DegreeofConsolidationPorePressure = fullSlice.DegreeOfConsolidationPorePressure,
                        PorePressureDueToDegreeOfConsolidationLoad = fullSlice.PorePressureDueToDegreeOfConsolidationLoad,
                        DilatancyCalculated = fullSlice.Dilatancy,
                        ExternalLoad = fullSlice.ExternalLoad,
                        HydrostaticPorePressure = fullSlice.HydrostaticPorePressure,
                        LeftForce = fullSlice.LeftForce,
                        LeftForceAngle = fullSlice.LeftForceAngle,
                        LeftForceY = fullSlice.LeftForceY,
                        RightForce = fullSlice.RightForce,
                        RightForceAngle = fullSlice.RightForceAngle,
                        RightForceY = fullSlice.RightForceY,
                        LoadStress = fullSlice.LoadStress,
                        NormalStress = fullSlice.NormalStress,
                        PoreOnSurface = fullSlice.PorePressure,
                        HPoreOnSurface = fullSlice.HorizontalPorePressure,
                        VPoreOnSurface = fullSlice.VerticalPorePressure,
                        PiezometricPorePressure = fullSlice.PiezometricPorePressure,
                        EffectiveStress = fullSlice.EffectiveStress,
                        ExcessPorePressure = fullSlice.ExcessPorePressure,
                        ShearStress = fullSlice.ShearStress,
                        SoilStress = fullSlice.SoilStress,
                        TotalPorePressure = fullSlice.TotalPorePressure,
                        TotalStress = fullSlice.TotalStress,
                        Weight = fullSlice.Weight,
                        SuOutput = fullSlice.SuSpecified ? fullSlice.Su: 0.0,
                        HorizontalSoilQuakeStress = fullSlice.HorizontalSoilQuakeStressSpecified ? fullSlice.HorizontalSoilQuakeStress : 0.0,
                        VerticalSoilQuakeStress = fullSlice.VerticalSoilQuakeStressSpecified ? fullSlice.VerticalSoilQuakeStress : 0.0,
                        WaterQuakeStress = fullSlice.WaterQuakeStressSpecified ? fullSlice.WaterQuakeStress : 0.0,
                        StrengthIncreaseExponent = fullSlice.StrengthIncreaseExponentSpecified ? fullSlice.StrengthIncreaseExponent: 0.0,
                        UpliftFactor = fullSlice.UpliftFactorSpecified ? fullSlice.UpliftFactor : 0.0,
                        UpliftReductionFactor = fullSlice.UpliftReductionFactorSpecified ? fullSlice.UpliftReductionFactor : 0.0,
                        RatioCuPc = fullSlice.RatioCuPcSpecified ? fullSlice.RatioCuPc : 0.0,
                        ResultantForce = fullSlice.ResultantForceSpecified ? fullSlice.ResultantForce : 0.0,
                        ResultantMoment = fullSlice.ResultantMomentSpecified ? fullSlice.ResultantMoment : 0.0,
                        ResultantAngle = fullSlice.ResultantAngleSpecified ? fullSlice.ResultantAngle : 0.0,
                        ShearStrengthModel = ShearStrengthModel.Shansep
                    };
                
                // override default setting
                slice.ShearStrengthModel = ConversionHelper.ConvertOutputToDomainType(fullSlice.ShearStrengthModel);
                // add to slice collection
                domainSlidingCurve.Slices.Add(slice);
            }
        }

        /// <summary>
        /// AssemblyName and AssemblyVersion describe the assembly running this code, while
        /// FileVersionAsRead and AssemblyNameAsRead come from the file. AssemblyVersionAsRead is
        /// also filled from the executing assembly's version, not from the file.
        /// </summary>
        private static void TransferVersionInfo(VersionInfoType outputVersionInfo, VersionInfo versionInfo)
        {
            versionInfo.AssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            versionInfo.AssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            versionInfo.FileVersionAsRead = outputVersionInfo.FileVersion;
            versionInfo.AssemblyNameAsRead = outputVersionInfo.AssemblyName;
            versionInfo.AssemblyVersionAsRead = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
