/*
 * Converts the deserialized XML calculation output into a domain `StabilityOutputModel`.
 * `CreateStabilityModel` runs three transfers in a fixed order: version info, then the stability
 * results, then the pre-processing output. The stability results are the model option, safety
 * factor, minimum sliding curve with its slices, and log messages. The pre-processing output is
 * the forbidden-zone entry bounds, the waternet and a single slip plane definition. Every transfer
 * writes into the one output model passed along. Inside the waternet transfer, a key-to-object
 * dictionary makes waternet lines point at the same `HeadLine` instances that were built for the
 * phreatic line and head lines. Optional XML values are copied only when their `Specified` flag is
 * set; otherwise the domain value is left as is or, for slices, set to 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;
using Quarovan.MacroStability.Io.XmlOutput;
using Point2DType = Quarovan.MacroStability.Io.XmlOutput.Point2DType;

namespace Quarovan.MacroStability.Interface
{
    /// <summary>
    /// The <see cref="FillDomainFromXmlOutput"/> class fills the
    /// <see cref="StabilityOutputModel"/> with the xml output data.
    /// </summary>
    public static class FillDomainFromXmlOutput
    {
        /// <summary>
        /// Fills the <see cref="StabilityOutputModel"/> with the <paramref name="fullOutputModel"/> 
        /// data and returns the new model.
        /// </summary>
        /// <param name="fullOutputModel">The output model received from the Xml input file.</param>
        /// <returns>Returns a <see cref="StabilityOutputModel"/> with all output data.</returns>
        public static StabilityOutputModel CreateStabilityModel(FullOutputModelType fullOutputModel)
        {
            // The transfers below write into `VersionInfo`, `PreProcessingOutput`, `LogMessages`
            // and the Spencer slip plane list of this new model without creating them, so those
            // objects must already exist after construction.
            var stabilityOutputModel = new StabilityOutputModel();
            
            TransferVersionInfo(fullOutputModel.VersionInfo, stabilityOutputModel.VersionInfo);
            TransferStabilityOutput(fullOutputModel.StabilityOutput, stabilityOutputModel);
            // Receives the whole full model rather than its pre-processing part, because it checks
            // for a missing pre-processing section itself and then leaves the domain
            // pre-processing output untouched.
            TransferStabilityPreprocessingOutput(fullOutputModel, stabilityOutputModel);

            return stabilityOutputModel;
        }

        /// <summary>
        /// Copies the forbidden-zone entry bounds, the optional waternet and one slip plane
        /// definition into the model's existing `PreProcessingOutput`. It does nothing at all when
        /// the XML has no pre-processing section.
        /// </summary>
        private static void TransferStabilityPreprocessingOutput(FullOutputModelType fullOutputModel, StabilityOutputModel stabilityOutputModel)
        {
            // Returning early keeps every pre-processing value as the `StabilityOutputModel`
            // constructor left it.
            if (fullOutputModel.PreprocessingOutput == null)
            {
                return;
            }

            // The maximum and minimum entry X of the forbidden zone are copied unchanged; no check
            // is made that min is below max.
            stabilityOutputModel.PreProcessingOutput.XEntryMax = fullOutputModel.PreprocessingOutput.ForbiddenZone.XEntryMax;
            stabilityOutputModel.PreProcessingOutput.XEntryMin = fullOutputModel.PreprocessingOutput.ForbiddenZone.XEntryMin;

            // Without a waternet in the XML, the domain `Waternet` is not assigned here.
            if (fullOutputModel.PreprocessingOutput.Waternet != null)
            {
                TransferWaternet(fullOutputModel.PreprocessingOutput, stabilityOutputModel.PreProcessingOutput);
            }

            TransferSlipPlanes(fullOutputModel.PreprocessingOutput, stabilityOutputModel.PreProcessingOutput);
        }

        /// <summary>
        /// At most one slip plane definition is transferred, chosen by priority: Bishop circle
        /// first, then Uplift-Van grid, then Spencer planes. For example, if both a Bishop circle
        /// and an Uplift-Van grid are present, only the Bishop circle is copied. If all three are
        /// absent, nothing changes.
        /// </summary>
        private static void TransferSlipPlanes(PreprocessingOutputType preprocessingOutputType, PreProcessingOutput preProcessingOutputDomain)
        {
            if (preprocessingOutputType.BishopCalculationCircle != null)
            {
                // A fresh `SlipCircle` is assigned before the transfer because
                // `TransferBishopCalculationCircle` fills an existing object and creates none
                // itself.
                preProcessingOutputDomain.BishopCalculationCircle = new SlipCircle();
                TransferBishopCalculationCircle(preprocessingOutputType.BishopCalculationCircle, preProcessingOutputDomain.BishopCalculationCircle);
            }
            else if (preprocessingOutputType.UpliftVanCalculationGrid != null)
            {
                preProcessingOutputDomain.SlipPlaneUpliftVan = new SlipPlaneUpliftVan();
                TransferUpliftVanCalculationGrid(preprocessingOutputType.UpliftVanCalculationGrid, preProcessingOutputDomain.SlipPlaneUpliftVan);
            }
            else if (preprocessingOutputType.SpencerSlipPlanes != null)
            {
                // Spencer planes are written into the domain's existing list instead of a new
                // object.
                TransferSpencerSlipPlanes(preprocessingOutputType.SpencerSlipPlanes, preProcessingOutputDomain.SpencerSlipPlanes);
            }
        }

        /// <summary>
        /// Stores the lower plane at index 0 and the upper plane after it, each built from the XML
        /// points as X/Z geometry points.
        /// </summary>
        private static void TransferSpencerSlipPlanes(SpencerSlipPlanesType inputSpencerSlipPlanes, IList<SpencerSlipPlane> domainSpencerSlipPlanes)
        {
            if (inputSpencerSlipPlanes.LowerSlipPlane != null)
            {
                // Clearing first makes the lower plane land at index 0, whatever the list held
                // before.
                domainSpencerSlipPlanes.Clear();
                domainSpencerSlipPlanes.Add(new SpencerSlipPlane());

                foreach (var point2D in inputSpencerSlipPlanes.LowerSlipPlane)
                {
                    domainSpencerSlipPlanes[0].Points.Add(new GeometryPoint
                        {X = point2D.X, Z = point2D.Z});
                }

                // Called once after every point has been added, so it works on the complete lower
                // plane.
                domainSpencerSlipPlanes[0].SyncCalcPoints();
            }
            
            if (inputSpencerSlipPlanes.UpperSlipPlane != null)
            {
                // The upper plane is then addressed as index 1, which relies on exactly one entry
                // (the lower plane) being in the list at this point.
                domainSpencerSlipPlanes.Add(new SpencerSlipPlane());
                foreach (var point2D in inputSpencerSlipPlanes.UpperSlipPlane)
                {
                    domainSpencerSlipPlanes[1].Points.Add(new GeometryPoint
                        {X = point2D.X, Z = point2D.Z});
                }

                domainSpencerSlipPlanes[1].SyncCalcPoints();
            }
        }

        /// <summary>
        /// Copies the left and right search grids field by field into new `SlipCircleGrid` objects,
        /// then turns each tangent line height into a `TangentLine`.
        /// </summary>
        private static void TransferUpliftVanCalculationGrid(UpliftVanCalculationGridType upliftVanCalculationGrid, SlipPlaneUpliftVan slipPlaneUpliftVan)
        {
            slipPlaneUpliftVan.SlipPlaneLeftGrid = new SlipCircleGrid()
            {
                GridXLeft = upliftVanCalculationGrid.LeftGrid.GridXLeft,
                GridXRight = upliftVanCalculationGrid.LeftGrid.GridXRight,
                GridZTop = upliftVanCalculationGrid.LeftGrid.GridZTop,
                GridZBottom = upliftVanCalculationGrid.LeftGrid.GridZBottom,
                GridXNumber = upliftVanCalculationGrid.LeftGrid.GridXNumber,
                GridZNumber = upliftVanCalculationGrid.LeftGrid.GridZNumber
            };

            slipPlaneUpliftVan.SlipPlaneRightGrid = new SlipCircleGrid
            {
                GridXLeft = upliftVanCalculationGrid.RightGrid.GridXLeft,
                GridXRight = upliftVanCalculationGrid.RightGrid.GridXRight,
                GridZTop = upliftVanCalculationGrid.RightGrid.GridZTop,
                GridZBottom = upliftVanCalculationGrid.RightGrid.GridZBottom,
                GridXNumber = upliftVanCalculationGrid.RightGrid.GridXNumber,
                GridZNumber = upliftVanCalculationGrid.RightGrid.GridZNumber
            };

            slipPlaneUpliftVan.SlipPlaneTangentLine = new SlipCircleTangentLine();
            // Heights are appended in XML order; an empty `TangentLines` array yields no boundary
            // heights.
            foreach (var tangentLine in upliftVanCalculationGrid.TangentLines)
            {
                slipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights.Add(new TangentLine {Height = tangentLine});
            }
        }

        /// <summary>
        /// Fills the given slip circle from the Bishop definition: the fixed-point flag and
        /// optional fixed point, the search grid, and the tangent line heights.
        /// </summary>
        private static void TransferBishopCalculationCircle(BishopCalculationCircle bishopCalculationCircle, SlipCircle slipCircle)
        {
            slipCircle.UseFixedPoint = bishopCalculationCircle.UseFixedPoint;

            // A fixed point is created only when the flag is true. Otherwise
            // `FixedPointX`/`FixedPointZ` are ignored and `FixedPoint` keeps its previous value.
            if (bishopCalculationCircle.UseFixedPoint)
            {
                slipCircle.FixedPoint = new SlipCircleFixedPoint
                {
                    XFixed = bishopCalculationCircle.FixedPointX,
                    ZFixed = bishopCalculationCircle.FixedPointZ
                };
            }

            // Left/right X, top/bottom Z and the number of grid points in X and Z are copied
            // unchanged.
            slipCircle.SlipCircleGrid = new SlipCircleGrid()
            {
                GridXLeft = bishopCalculationCircle.Grid.GridXLeft,
                GridXRight = bishopCalculationCircle.Grid.GridXRight,
                GridZTop = bishopCalculationCircle.Grid.GridZTop,
                GridZBottom = bishopCalculationCircle.Grid.GridZBottom,
                GridXNumber = bishopCalculationCircle.Grid.GridXNumber,
                GridZNumber = bishopCalculationCircle.Grid.GridZNumber
            };

            slipCircle.SlipCircleTangentLine = new SlipCircleTangentLine();
            // Each height becomes one `TangentLine`, in XML order.
            foreach (var tangentLine in bishopCalculationCircle.TangentLines)
            {
                slipCircle.SlipCircleTangentLine.BoundaryHeights.Add(new TangentLine { Height = tangentLine });
            }
        }

        /// <summary>
        /// Builds a new domain waternet from the XML one: the name, the optional unit weight of
        /// water, the phreatic line, the head lines and the waternet lines. Each waternet line is
        /// linked to its head line through the XML keys.
        /// </summary>
        private static void TransferWaternet(PreprocessingOutputType preProcessingOutputOutput, PreProcessingOutput preProcessingOutputDomain)
        {
            // Maps each XML key to the `HeadLine` created for it. The phreatic line and the head
            // lines share this key space, and every stored value is a `HeadLine`, which the casts
            // below rely on.
            var processedXmlOutputIdsToDomainObjects = new Dictionary<int, object>();
            var waternet = new Geo.Common.Geometry.Waternet { Name = preProcessingOutputOutput.Waternet.Name };
            // `UnitWeightWaterSpecified` follows the `XmlSerializer` convention for optional value
            // elements. When it is false, the waternet keeps its own default unit weight.
            if (preProcessingOutputOutput.Waternet.UnitWeightWaterSpecified)
            {
                waternet.UnitWeightWater = preProcessingOutputOutput.Waternet.UnitWeightWater;
            }

            if (preProcessingOutputOutput.Waternet.PhreaticLine != null)
            {
                waternet.PhreaticLine = new HeadLine();
                CopyWaternetLineToGeometryPointString(preProcessingOutputOutput.Waternet.PhreaticLine.WaternetLine, waternet.PhreaticLine);
                
                var key = preProcessingOutputOutput.Waternet.PhreaticLine.Key;
                // Registering the phreatic line lets a head line with the same key reuse it. For
                // example, with phreatic key 1 and head lines keyed 1 and 2, `HeadLineList` ends
                // up holding the phreatic object itself plus one new `HeadLine`.
                processedXmlOutputIdsToDomainObjects[key] = waternet.PhreaticLine;
            }

            if (preProcessingOutputOutput.Waternet.HeadLines != null)
            {
                foreach (var inputHeadLine in preProcessingOutputOutput.Waternet.HeadLines)
                {
                    var key = inputHeadLine.Key;
                    // A repeated key adds the already built object again instead of a second copy,
                    // so shared references survive the conversion.
                    if (!processedXmlOutputIdsToDomainObjects.ContainsKey(key))
                    {
                        var headLine = new HeadLine();
                        CopyWaternetLineToGeometryPointString(inputHeadLine.WaternetLine, headLine);
                        processedXmlOutputIdsToDomainObjects[key] = headLine;
                        waternet.HeadLineList.Add(headLine);
                    }
                    else
                    {
                        waternet.HeadLineList.Add((HeadLine)processedXmlOutputIdsToDomainObjects[key]);
                    }
                }
            }

            // Waternet lines are processed last, because their head line lookups need every
            // phreatic line and head line to be registered already.
            if (preProcessingOutputOutput.Waternet.WaternetLines != null)
            {
                foreach (var inputwaternetLine in preProcessingOutputOutput.Waternet.WaternetLines)
                {
                    var waternetLine = new WaternetLine();
                    CopyWaternetLineToGeometryPointString(inputwaternetLine, waternetLine);

                    if (inputwaternetLine.AssociatedHeadLineSpecified)
                    {
                        // `AssociatedHeadLine` must be a key registered above. A key with no entry
                        // makes the dictionary indexer throw `KeyNotFoundException`, and when the
                        // flag is false the line gets no head line.
                        waternetLine.HeadLine = (HeadLine)processedXmlOutputIdsToDomainObjects[inputwaternetLine.AssociatedHeadLine];
                    }
                    waternet.WaternetLineList.Add(waternetLine);
                }
            }

            // The waternet is assigned only once it is complete.
            preProcessingOutputDomain.Waternet = waternet;
        }
        
        /// <summary>
        /// Copies the name and appends each XML point as an X/Z geometry point to the existing list
        /// without clearing it. Every caller in this class passes a freshly created object, so the
        /// list starts empty. `SyncCalcPoints` runs once after all points are added.
        /// </summary>
        private static void CopyWaternetLineToGeometryPointString(WaternetLineType inputWaternetLine, GeometryPointString geometryPointString)
        {
            geometryPointString.Name = inputWaternetLine.Name;
            foreach (var point2D in inputWaternetLine.Points)
            {
                geometryPointString.Points.Add(new GeometryPoint { X = point2D.X, Z = point2D.Z });
            }
            geometryPointString.SyncCalcPoints();
        }

        /// <summary>
        /// Copies the scalar results: the model option converted through `ConversionHelper`, the
        /// safety factor, the success flag and `ZValue`. It then adds the minimum safety curve and
        /// the log messages when present.
        /// </summary>
        private static void TransferStabilityOutput(StabilityOutputType stabilityOutput, StabilityOutputModel stabilityOutputModel)
        {
            stabilityOutputModel.ModelOption = ConversionHelper.ConvertOutputToDomainType(stabilityOutput.ModelOption);
            stabilityOutputModel.SafetyFactor = stabilityOutput.SafetyFactor;
            stabilityOutputModel.Succeeded = stabilityOutput.Succeeded;
            stabilityOutputModel.ZValue = stabilityOutput.ZValue;
            
            // Without a minimum safety curve, `MinimumSlidingCurve` is left unchanged.
            if (stabilityOutput.MinimumSafetyCurve != null)
            {
                TransferMinimumSafetyCurve(stabilityOutput.MinimumSafetyCurve, stabilityOutputModel);
            }

            // Both a null and an empty message array leave `LogMessages` untouched.
            if (stabilityOutput.Messages != null && stabilityOutput.Messages.Length > 0)
            {
                TransferLogMessages(stabilityOutput.Messages, stabilityOutputModel);
            }

        }

        /// <summary>
        /// Turns each XML message into a `LogMessage` with its text and converted type, and appends
        /// them in order to the model's existing log messages rather than replacing them.
        /// </summary>
        private static void TransferLogMessages(IEnumerable<MessagesTypeMessage> messages, StabilityOutputModel stabilityOutputModel)
        {
            var domainMessages = messages.Select(messagesTypeMessage =>
                new LogMessage
                    {Message = messagesTypeMessage.Message, MessageType = ConversionHelper.ConvertOutputToDomainType(messagesTypeMessage.MessageType)}).ToList();

            
            stabilityOutputModel.LogMessages.AddRange(domainMessages);
        }

        private static void TransferMinimumSafetyCurve(MinimumSafetyCurveBaseType minimumSafetyCurve, StabilityOutputModel stabilityOutputModel)
        {
            // Each `as` cast yields null unless the curve is of that concrete type, so the first
            // matching branch below decides which domain curve is built.
            var slidingCircle = minimumSafetyCurve as SlidingCircleMinimumSafetyCurveType;
            var dualSlidingCircle = minimumSafetyCurve as DualSlidingCircleMinimumSafetyCurveType;
            var slidingPlane = minimumSafetyCurve as SlidingPlaneMinimumSafetyCurveType;

            if(slidingCircle != null)
                TransferSlidingCircle(slidingCircle, stabilityOutputModel);
            else if(dualSlidingCircle != null)
                TransferDualSlidingCircle(dualSlidingCircle, stabilityOutputModel);
            else if (slidingPlane != null)
                TransferSlidingPlane(slidingPlane, stabilityOutputModel);

            // This must run after the type-specific transfer, because that transfer replaces
            // `MinimumSlidingCurve` with a new object. The safety factor and slices set before it
            // would land on the discarded curve. If no branch matched, this writes into whatever
            // curve the model already held.
            TransferCommonMinimumSafetyCurveItems(minimumSafetyCurve, stabilityOutputModel.MinimumSlidingCurve);
        }

        /// <summary>
        /// Replaces the model's curve with a new `SlidingPlane` and appends each Spencer plane
        /// point, with the XML Z value passed as the second coordinate of `Point2D`.
        /// </summary>
        private static void TransferSlidingPlane(SlidingPlaneMinimumSafetyCurveType slidingPlane, StabilityOutputModel stabilityOutputModel)
        {
            stabilityOutputModel.MinimumSlidingCurve = new SlidingPlane();
            // The cast back to the concrete type is needed to reach `SpencerSlipPlane`, which the
            // base-typed property does not expose here.
            var minimumSafetyCurve = (SlidingPlane)stabilityOutputModel.MinimumSlidingCurve;
            foreach (var point in slidingPlane.SpencerSlipPlane)
            {
                minimumSafetyCurve.SpencerSlipPlane.Add(new Point2D(point.X, point.Z));
            }
        }

        /// <summary>
        /// Replaces the model's curve with a new `SlidingCircle`. The centre, radius, driving
        /// moment and resisting moment are always copied. Each remaining moment is copied only when
        /// its `Specified` flag is set and otherwise keeps the new object's default.
        /// </summary>
        private static void TransferSlidingCircle(SlidingCircleMinimumSafetyCurveType slidingCircle, StabilityOutputModel stabilityOutputModel)
        {
            stabilityOutputModel.MinimumSlidingCurve = new SlidingCircle();
            var minimumSafetyCurve = (SlidingCircle)stabilityOutputModel.MinimumSlidingCurve; 
            minimumSafetyCurve.Center = new GeometryPoint(slidingCircle.Center.X, slidingCircle.Center.Z);
            minimumSafetyCurve.Radius = slidingCircle.Radius;
            minimumSafetyCurve.DrivingMoment = slidingCircle.DrivingMoment;
            minimumSafetyCurve.ResistingMoment = slidingCircle.ResistingMoment;

            if (slidingCircle.LoadMomentSpecified)
            {
                minimumSafetyCurve.LoadMoment = slidingCircle.LoadMoment;
            }

            if (slidingCircle.EarthquakeMomentSpecified)
            {
                minimumSafetyCurve.EarthquakeMoment = slidingCircle.EarthquakeMoment;
            }

            if (slidingCircle.HorizontalEarthquakeMomentSpecified)
            {
                minimumSafetyCurve.HorizontalEarthquakeMoment = slidingCircle.HorizontalEarthquakeMoment;
            }

            if (slidingCircle.VerticalEarthquakeMomentSpecified)
            {
                minimumSafetyCurve.VerticalEarthquakeMoment = slidingCircle.VerticalEarthquakeMoment;
            }

            if (slidingCircle.FreeWaterEarthquakeMomentSpecified)
            {
                minimumSafetyCurve.FreeWaterEarthquakeMoment = slidingCircle.FreeWaterEarthquakeMoment;
            }

            if (slidingCircle.NonIteratedResistingMomentSpecified)
            {
                // The XML non-iterated resisting moment is stored under the domain name
                // `ResistingMomentUniterated`.
                minimumSafetyCurve.ResistingMomentUniterated = slidingCircle.NonIteratedResistingMoment;
            }

            if(slidingCircle.SoilMomentSpecified)
            {
                minimumSafetyCurve.SoilMoment = slidingCircle.SoilMoment;
            }

            if (slidingCircle.WaterMomentSpecified)
            {
                minimumSafetyCurve.WaterMoment = slidingCircle.WaterMoment;
            }

            if (slidingCircle.NailMomentSpecified)
            {
                minimumSafetyCurve.NailMoment = slidingCircle.NailMoment;
            }

            if (slidingCircle.GeoTextileMomentSpecified)
            {
                minimumSafetyCurve.GeotextileMoment = slidingCircle.GeoTextileMoment;
            }
        }

        /// <summary>
        /// Replaces the model's curve with a new `SlidingDualCircle`. The active and passive circle
        /// centres (X/Z) and radii and the tangent line are always copied. Moments and forces are
        /// copied only when their `Specified` flags are set.
        /// </summary>
        private static void TransferDualSlidingCircle(DualSlidingCircleMinimumSafetyCurveType dualSlidingCircle, StabilityOutputModel stabilityOutputModel)
        {
            stabilityOutputModel.MinimumSlidingCurve = new SlidingDualCircle();
            var minimumSafetyCurve = (SlidingDualCircle) stabilityOutputModel.MinimumSlidingCurve; 
            minimumSafetyCurve.ActiveCircle = new GeometryPoint(dualSlidingCircle.ActiveCircleCenter.X, dualSlidingCircle.ActiveCircleCenter.Z);
            minimumSafetyCurve.ActiveRadius = dualSlidingCircle.ActiveCircleRadius;
            minimumSafetyCurve.PassiveCircle = new GeometryPoint(dualSlidingCircle.PassiveCircleCenter.X, dualSlidingCircle.PassiveCircleCenter.Z);
            minimumSafetyCurve.PassiveRadius = dualSlidingCircle.PassiveCircleRadius;
            minimumSafetyCurve.TangentLine = dualSlidingCircle.TangentLine;

            if (dualSlidingCircle.NailMomentSpecified)
            {
                minimumSafetyCurve.NailMoment = dualSlidingCircle.NailMoment;
            }

            if (dualSlidingCircle.GeoTextileMomentSpecified)
            {
                minimumSafetyCurve.GeotextileMoment = dualSlidingCircle.GeoTextileMoment;
            }
            
            // The XML names put the side last (`ResistingPassiveMoment`), while the domain names
            // put it first (`ResistingMomentPassive`); the pairs below follow the same pattern.
            if (dualSlidingCircle.ResistingPassiveMomentSpecified)
            {
                minimumSafetyCurve.ResistingMomentPassive = dualSlidingCircle.ResistingPassiveMoment;
            }

            if (dualSlidingCircle.ResistingActiveMomentSpecified)
            {
                minimumSafetyCurve.ResistingMomentActive = dualSlidingCircle.ResistingActiveMoment;
            }

            if (dualSlidingCircle.DrivingPassiveMomentSpecified)
            {
                minimumSafetyCurve.DrivingMomentPassive = dualSlidingCircle.DrivingPassiveMoment;
            }

            if (dualSlidingCircle.DrivingActiveMomentSpecified)
            {
                minimumSafetyCurve.DrivingMomentActive = dualSlidingCircle.DrivingActiveMoment;
            }

            // Iterated forces go to `PassiveForce`, `ActiveForce` and `HorizontalForce`. Their
            // non-iterated counterparts further down go to the properties ending in 0.
            if (dualSlidingCircle.IteratedPassiveForceSpecified)
            {
                minimumSafetyCurve.PassiveForce = dualSlidingCircle.IteratedPassiveForce;
            }

            if (dualSlidingCircle.IteratedActiveForceSpecified)
            {
                minimumSafetyCurve.ActiveForce = dualSlidingCircle.IteratedActiveForce;
            }

            if (dualSlidingCircle.NailMomentSpecified)
            {
                minimumSafetyCurve.NailMoment = dualSlidingCircle.NailMoment;
            }

            if (dualSlidingCircle.IteratedHorizontalForceSpecified)
            {
                minimumSafetyCurve.HorizontalForce = dualSlidingCircle.IteratedHorizontalForce;
            }

            if (dualSlidingCircle.NonIteratedPassiveForceSpecified)
            {
                minimumSafetyCurve.PassiveForce0 = dualSlidingCircle.NonIteratedPassiveForce;
            }

            if (dualSlidingCircle.NonIteratedActiveForceSpecified)
            {
                minimumSafetyCurve.ActiveForce0 = dualSlidingCircle.NonIteratedActiveForce;
            }

            if (dualSlidingCircle.NonIteratedHorizontalForceSpecified)
            {
                minimumSafetyCurve.HorizontalForce0 = dualSlidingCircle.NonIteratedHorizontalForce;
            }
        }

        /// <summary>
        /// Sets the curve's safety factor and appends one domain `Slice` per XML slice, in XML
        /// order, to the curve's existing slice list.
        /// </summary>
        private static void TransferCommonMinimumSafetyCurveItems(MinimumSafetyCurveBaseType minimumSafetyCurve, SlidingCurve domainSlidingCurve)
        {
            domainSlidingCurve.SafetyFactor = minimumSafetyCurve.SafetyFactor;

            foreach (var inputSlice in minimumSafetyCurve.Slices)
            {
                // Each slice's four corner points are split into separate X and Z values. Optional
                // values whose `Specified` flag is false become 0, so a missing value and a real 0
                // look the same in the domain slice.
                var domainSlice = new Slice
                                      {
                                          BottomLeftX = inputSlice.BottomLeftPoint.X,
                                          BottomLeftZ = inputSlice.BottomLeftPoint.Z,
                                          BottomRightX = inputSlice.BottomRightPoint.X,
                                          BottomRightZ = inputSlice.BottomRightPoint.Z,
                                          TopLeftX = inputSlice.TopLeftPoint.X,
                                          TopLeftZ = inputSlice.TopLeftPoint.Z,
                                          TopRightX = inputSlice.TopRightPoint.X,
                                          TopRightZ = inputSlice.TopRightPoint.Z,
                                          Cohesion = inputSlice.CohesionInput,  // <--- Use input value of c not the calculated one!
                                          CohesionOutput = inputSlice.Cohesion, // Store also this value, because we have it.
                                          CohesionCalculated = inputSlice.CohesionCalculated,
                                          PhiOutput = inputSlice.FrictionAngle,
                                          PGrens = inputSlice.YieldStress,
                                          OCR = inputSlice.OCR,
                                          POP = inputSlice.POP,
                                          DegreeofConsolidationPorePressure = inputSlice.DegreeOfConsolidationPorePressure,
                                          PorePressureDueToDegreeOfConsolidationLoad = inputSlice.PorePressureDueToDegreeOfConsolidationLoad,
                                          DilatancyCalculated = inputSlice.Dilatancy,
                                          ExternalLoad = inputSlice.ExternalLoad,
                                          HydrostaticPorePressure = inputSlice.HydrostaticPorePressure,
                                          LeftForce = inputSlice.LeftForce,
                                          LeftForceAngle = inputSlice.LeftForceAngle,
                                          LeftForceY = inputSlice.LeftForceY,
                                          RightForce = inputSlice.RightForce,
                                          RightForceAngle = inputSlice.RightForceAngle,
                                          RightForceY = inputSlice.RightForceY,
                                          LoadStress = inputSlice.LoadStress,
                                          NormalStress = inputSlice.NormalStress,
                                          PoreOnSurface = inputSlice.PorePressure,
                                          HPoreOnSurface = inputSlice.HorizontalPorePressure,
                                          VPoreOnSurface = inputSlice.VerticalPorePressure,
                                          PiezometricPorePressure = inputSlice.PiezometricPorePressure,
                                          EffectiveStress = inputSlice.EffectiveStress,
                                          ExcessPorePressure = inputSlice.ExcessPorePressure,
                                          ShearStress = inputSlice.ShearStress,
                                          SoilStress = inputSlice.SoilStress,
                                          TotalPorePressure = inputSlice.TotalPorePressure,
                                          TotalStress = inputSlice.TotalStress,
                                          Weight = inputSlice.Weight,
                                          SuOutput = inputSlice.SuSpecified ? inputSlice.Su : 0,
                                          HorizontalSoilQuakeStress = inputSlice.HorizontalSoilQuakeStressSpecified ? inputSlice.HorizontalSoilQuakeStress : 0,
                                          VerticalSoilQuakeStress = inputSlice.VerticalSoilQuakeStressSpecified ? inputSlice.VerticalSoilQuakeStress : 0,
                                          WaterQuakeStress = inputSlice.WaterQuakeStressSpecified ? inputSlice.WaterQuakeStress : 0,
                                          StrengthIncreaseExponent = inputSlice.StrengthIncreaseExponentSpecified ? inputSlice.StrengthIncreaseExponent : 0,
                                          UpliftFactor = inputSlice.UpliftFactorSpecified ? inputSlice.UpliftFactor : 0,
                                          UpliftReductionFactor = inputSlice.UpliftReductionFactorSpecified ? inputSlice.UpliftReductionFactor : 0,
                                          RatioCuPc = inputSlice.RatioCuPcSpecified ? inputSlice.RatioCuPc : 0,
                                          ResultantForce = inputSlice.ResultantForceSpecified ? inputSlice.ResultantForce : 0,
                                          ResultantMoment = inputSlice.ResultantMomentSpecified ? inputSlice.ResultantMoment : 0,
                                          ResultantAngle = inputSlice.ResultantAngleSpecified ? inputSlice.ResultantAngle : 0,
                                          ShearStrengthModel = ShearStrengthModel.InputUser,
                                      };



                // This replaces the `InputUser` value set in the initializer with the shear
                // strength model converted from the XML slice.
                domainSlice.ShearStrengthModel = ConversionHelper.ConvertOutputToDomainType(inputSlice.ShearStrengthModel);

                domainSlidingCurve.Slices.Add(domainSlice);
            }
        }

        /// <summary>
        /// Combines the name and version of the assembly running this code with the file version
        /// and assembly name read from the XML output.
        /// </summary>
        private static void TransferVersionInfo(VersionInfoType outputVersionInfo, VersionInfo versionInfo)
        {
            // `GetExecutingAssembly` returns the assembly that contains this class, so these
            // values describe the reading code, not the program that wrote the file.
            versionInfo.AssemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
            versionInfo.AssemblyVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // The file version and assembly name are taken as written in the XML output.
            versionInfo.FileVersionAsRead = outputVersionInfo.FileVersion;
            versionInfo.AssemblyNameAsRead = outputVersionInfo.AssemblyName;
            versionInfo.AssemblyVersionAsRead = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
