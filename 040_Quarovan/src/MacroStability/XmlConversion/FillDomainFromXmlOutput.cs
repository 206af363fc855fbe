/*
 * Converts a deserialized XML calculation result (FullOutputModelType) into a new domain
 * StabilityOutputModel, using CreateStabilityModel as the only public entry point. The work runs
 * in three steps: version information, then the main stability output, then the optional
 * preprocessing output. The main output covers scalar results, the minimum safety curve with its
 * slices, log messages and the list of calculated slip planes. The preprocessing output covers
 * forbidden-zone entry limits, the waternet and the slip-plane search definition. No state is kept
 * between calls: each helper either fills an object the domain model already exposes or creates a
 * new domain object and assigns it. The waternet step keeps a local key-to-line dictionary so that
 * lines referring to the same XML key share one HeadLine instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;
using Quarovan.MacroStability.Io.XmlOutput;
using Point2D = Quarovan.Geo.Common.Geometry.Point2D;
using ShearStrengthModel = Quarovan.Geo.Common.Geometry.ShearStrengthModel;
using SlipCircleGrid = Quarovan.MacroStability.Data.SlipCircleGrid;
using SpencerCalculatedSlipPlane = Quarovan.MacroStability.Data.SpencerCalculatedSlipPlane;
using StabilityModelOption = Quarovan.MacroStability.Io.XmlOutput.StabilityModelOption;
using StabilityOutputType = Quarovan.MacroStability.Io.XmlOutput.StabilityOutputType;
using UpliftVanCalculatedSlipPlane = Quarovan.MacroStability.Data.UpliftVanCalculatedSlipPlane;

namespace Quarovan.MacroStability.XmlConversion
{
    public static class FillDomainFromXmlOutput
    {
        /// <summary>
        /// Builds the domain model step by step. VersionInfo and PreProcessingOutput are filled in
        /// place on objects the new StabilityOutputModel already holds. Curves, slip-plane lists
        /// and the waternet are created by the helpers and assigned. The result is a fresh model on
        /// every call, so nothing carries over from earlier conversions.
        /// </summary>
        public static StabilityOutputModel CreateStabilityModel(FullOutputModelType fullOutputModel)
        {
            var stabilityOutputModel = new StabilityOutputModel();
            TransferVersionInfo(fullOutputModel.VersionInfo, stabilityOutputModel.VersionInfo);

            TransferStabilityOutput(fullOutputModel.StabilityOutput, stabilityOutputModel);
            TransferStabilityPreprocessingOutput(fullOutputModel, stabilityOutputModel);

            return stabilityOutputModel;
        }

        /// <summary>
        /// The whole preprocessing section is optional. When PreprocessingOutput is null, the
        /// model's PreProcessingOutput keeps whatever defaults its constructor gave it. When the
        /// section is present, ForbiddenZone is read without a null check, so the XML must then
        /// contain that element.
        /// </summary>
        private static void TransferStabilityPreprocessingOutput(FullOutputModelType fullOutputModel, StabilityOutputModel stabilityOutputModel)
        {
            if (fullOutputModel.PreprocessingOutput != null)
            {
                stabilityOutputModel.PreProcessingOutput.XEntryMax = fullOutputModel.PreprocessingOutput.ForbiddenZone.XEntryMax;
                stabilityOutputModel.PreProcessingOutput.XEntryMin = fullOutputModel.PreprocessingOutput.ForbiddenZone.XEntryMin;

                // The waternet is optional inside preprocessing. Without it, the domain Waternet
                // is left unassigned rather than set to an empty one.
                if (fullOutputModel.PreprocessingOutput.Waternet != null)
                {
                    TransferWaternet(fullOutputModel.PreprocessingOutput, stabilityOutputModel.PreProcessingOutput);
                }

                TransferSlipPlanes(fullOutputModel.PreprocessingOutput, stabilityOutputModel.PreProcessingOutput);
            }
        }

        /// <summary>
        /// Transfers at most one search definition, checked in a fixed priority order: Bishop
        /// circle, then Uplift-Van grid, then Spencer planes. The early returns mean that if the
        /// XML held both a BishopCalculationCircle and an UpliftVanCalculationGrid, only the Bishop
        /// circle would reach the domain model and SlipPlaneUpliftVan would stay unset.
        /// </summary>
        private static void TransferSlipPlanes(PreprocessingOutputType preprocessingOutputType, PreProcessingOutput preProcessingOutputDomain)
        {
            if (preprocessingOutputType.BishopCalculationCircle != null)
            {
                preProcessingOutputDomain.BishopCalculationCircle = new SlipCircle();
                TransferBishopCalculationCircle(preprocessingOutputType.BishopCalculationCircle, preProcessingOutputDomain.BishopCalculationCircle);
                return;
            }

            if (preprocessingOutputType.UpliftVanCalculationGrid != null)
            {
                preProcessingOutputDomain.SlipPlaneUpliftVan = new SlipPlaneUpliftVan();
                TransferUpliftVanCalculationGrid(preprocessingOutputType.UpliftVanCalculationGrid, preProcessingOutputDomain.SlipPlaneUpliftVan);
                return;
            }

            if (preprocessingOutputType.SpencerSlipPlanes != null)
            {
                TransferSpencerSlipPlanes(preprocessingOutputType.SpencerSlipPlanes, preProcessingOutputDomain.SpencerSlipPlanes);
            }
        }

        /// <summary>
        /// Rebuilds the Spencer search planes as a list with the lower plane first and the upper
        /// plane after it. Each XML point becomes a GeometryPoint with the same X and Z.
        /// SyncCalcPoints is called once per plane, after its last point is added, so whatever it
        /// derives from Points sees the complete polyline.
        /// </summary>
        private static void TransferSpencerSlipPlanes(SpencerSlipPlanesType inputSpencerSlipPlanes, IList<SpencerSlipPlane> domainSpencerSlipPlanes)
        {
            if (inputSpencerSlipPlanes.LowerSlipPlane != null)
            {
                // Clearing first makes the lower plane replace any planes already in the domain
                // list instead of being appended to them. It then always sits at index 0.
                domainSpencerSlipPlanes.Clear();
                domainSpencerSlipPlanes.Add(new SpencerSlipPlane());
                foreach (var point2DType in inputSpencerSlipPlanes.LowerSlipPlane)
                {
                    domainSpencerSlipPlanes[0].Points.Add(new GeometryPoint { X = point2DType.X, Z = point2DType.Z });
                }
                domainSpencerSlipPlanes[0].SyncCalcPoints();
            }

            if (inputSpencerSlipPlanes.UpperSlipPlane != null)
            {
                // The upper plane is appended and then addressed at index 1, the slot directly
                // after the lower plane added above.
                domainSpencerSlipPlanes.Add(new SpencerSlipPlane());
                foreach (var point2DType in inputSpencerSlipPlanes.UpperSlipPlane)
                {
                    domainSpencerSlipPlanes[1].Points.Add(new GeometryPoint { X = point2DType.X, Z = point2DType.Z });
                }
                domainSpencerSlipPlanes[1].SyncCalcPoints();
            }
        }

        /// <summary>
        /// Copies the two Uplift-Van search grids field by field into new SlipCircleGrid objects.
        /// The copied fields are the X and Z bounds and the number of grid points in each
        /// direction, and the left and right grids are converted the same way.
        /// </summary>
        private static void TransferUpliftVanCalculationGrid(UpliftVanCalculationGridType upliftVanCalculationGrid, SlipPlaneUpliftVan slipPlaneUpliftVan)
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
            // Each height in TangentLines becomes one TangentLine entry in BoundaryHeights,
            // keeping the XML order. An empty array adds no entries.
            foreach (var tangentLinesHeight in upliftVanCalculationGrid.TangentLines)
            {
                slipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights.Add(new TangentLine { Height = tangentLinesHeight });
            }
        }

        /// <summary>
        /// Converts the Bishop search circle: the fixed-point flag, the centre grid and the
        /// tangent-line heights. The grid and the tangent lines are always created new. This keeps
        /// the domain SlipCircle, which TransferSlipPlanes has just created, from holding
        /// leftovers.
        /// </summary>
        private static void TransferBishopCalculationCircle(BishopCalculationCircle bishopCalculationCircle, SlipCircle slipCircle)
        {
            slipCircle.UseFixedPoint = bishopCalculationCircle.UseFixedPoint;
            // FixedPointX and FixedPointZ are only meaningful when UseFixedPoint is true.
            // Otherwise FixedPoint is not assigned and keeps the new SlipCircle's default.
            if (bishopCalculationCircle.UseFixedPoint)
            {
                slipCircle.FixedPoint = new SlipCircleFixedPoint
                {
                    XFixed = bishopCalculationCircle.FixedPointX, ZFixed = bishopCalculationCircle.FixedPointZ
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
            // The heights are added in the order they appear in the XML, one TangentLine per
            // value. For example, heights 2.0 and -1.5 give two boundary heights in that order.
            foreach (var tangentLinesHeight in bishopCalculationCircle.TangentLines)
            {
                slipCircle.SlipCircleTangentLine.BoundaryHeights.Add(new TangentLine { Height = tangentLinesHeight });
            }
        }

        /// <summary>
        /// Builds a new domain Waternet from the XML waternet. The phreatic line and the head lines
        /// are created first and registered by their integer key. The waternet lines then link to
        /// those same instances through AssociatedHeadLine instead of getting copies. The finished
        /// waternet is assigned to the domain only at the end.
        /// </summary>
        private static void TransferWaternet(PreprocessingOutputType preProcessingOutputOutput, PreProcessingOutput preProcessingOutputDomain)
        {
            // Maps an XML key to the HeadLine created for it, whether that line is the phreatic
            // line or a head line. Values are stored as Object and cast back to HeadLine wherever
            // they are read.
            var createdPhreaticAndHeadLines = new Dictionary<int, Object>();
            var stabilityOutputModelWaternet = new Quarovan.Geo.Common.Geometry.Waternet
            {
                Name = preProcessingOutputOutput.Waternet.Name
            };

            // UnitWeightWater is an optional value type in the XML, signalled by its Specified
            // flag. When the flag is false, the domain waternet keeps its own default unit weight
            // instead of receiving 0.
            if (preProcessingOutputOutput.Waternet.UnitWeightWaterSpecified)
            {
                stabilityOutputModelWaternet.UnitWeightWater = preProcessingOutputOutput.Waternet.UnitWeightWater;
            }

            if (preProcessingOutputOutput.Waternet.PhreaticLine != null)
            {
                stabilityOutputModelWaternet.PhreaticLine = new HeadLine();
                CopyWaternetLineToGeometryPointString(preProcessingOutputOutput.Waternet.PhreaticLine.WaternetLine,
                    stabilityOutputModelWaternet.PhreaticLine);
                // Registering the phreatic line's key lets a head line or waternet line with the
                // same key reuse the phreatic line object.
                var key = preProcessingOutputOutput.Waternet.PhreaticLine.Key;
                createdPhreaticAndHeadLines[key] = stabilityOutputModelWaternet.PhreaticLine;
            }

            if (preProcessingOutputOutput.Waternet.HeadLines != null)
            {

                foreach (var headLineType in preProcessingOutputOutput.Waternet.HeadLines)
                {
                    var key = headLineType.Key;
                    if (!createdPhreaticAndHeadLines.ContainsKey(key))
                    {
                        var headLine = new HeadLine();
                        CopyWaternetLineToGeometryPointString(headLineType.WaternetLine, headLine);
                        // The new line is registered before the next iteration, so later head
                        // lines and waternet lines with this key resolve to this same instance.
                        createdPhreaticAndHeadLines[key] = headLine;
                        stabilityOutputModelWaternet.HeadLineList.Add(headLine);
                    }
                    else
                    {
                        stabilityOutputModelWaternet.HeadLineList.Add((HeadLine)createdPhreaticAndHeadLines[key]);
                    }
                }
            }

            if (preProcessingOutputOutput.Waternet.WaternetLines != null)
            {
                foreach (var waternetLine in preProcessingOutputOutput.Waternet.WaternetLines)
                {
                    var waternetLineDomain = new WaternetLine();
                    CopyWaternetLineToGeometryPointString(waternetLine, waternetLineDomain);

                    // The association is only set when AssociatedHeadLineSpecified is true. The
                    // key must already be registered as the phreatic line or a head line above,
                    // because the Dictionary indexer throws KeyNotFoundException for an unknown
                    // key.
                    if (waternetLine.AssociatedHeadLineSpecified)
                    {
                        waternetLineDomain.HeadLine = (HeadLine) createdPhreaticAndHeadLines[waternetLine.AssociatedHeadLine];
                    }
                    
                    stabilityOutputModelWaternet.WaternetLineList.Add(waternetLineDomain);
                }
            }

            // Assigned only after all lines are built, so the domain never sees a partly filled
            // waternet from this method.
            preProcessingOutputDomain.Waternet = stabilityOutputModelWaternet;
        }

        /// <summary>
        /// Shared by phreatic lines, head lines and waternet lines, which are all passed in as
        /// GeometryPointString. It copies the name and appends each XML point as a GeometryPoint
        /// with the same X and Z, so points add to any already present. SyncCalcPoints runs after
        /// the last point is added.
        /// </summary>
        private static void CopyWaternetLineToGeometryPointString(WaternetLineType inputWaternetLine,
            GeometryPointString geometryPointString)
        {
            geometryPointString.Name = inputWaternetLine.Name;
            foreach (var point2DType in inputWaternetLine.Points)
            {
                geometryPointString.Points.Add(new GeometryPoint {X = point2DType.X, Z = point2DType.Z});
            }
            geometryPointString.SyncCalcPoints();
        }

        /// <summary>
        /// Copies the scalar results (model option, safety factor, success flag, Z value) and then
        /// the optional parts. The minimum safety curve is read only when present, and messages
        /// only when the array is non-null and non-empty. The calculated slip planes, chosen by
        /// model option, come last.
        /// </summary>
        private static void TransferStabilityOutput(StabilityOutputType stabilityOutput,
            StabilityOutputModel stabilityOutputModel)
        {
            // The domain ModelOption is a converted value. The raw XML enum is still what
            // TransferCalculatedSlipPlanes switches on below.
            stabilityOutputModel.ModelOption = ConversionHelper.ConvertOutputToDomainType(stabilityOutput.ModelOption);
            stabilityOutputModel.SafetyFactor = stabilityOutput.SafetyFactor;
            stabilityOutputModel.Succeeded = stabilityOutput.Succeeded;
            stabilityOutputModel.ZValue = stabilityOutput.ZValue;

            if (stabilityOutput.MinimumSafetyCurve != null)
            {
                TransferMinimumSafetyCurve(stabilityOutput.MinimumSafetyCurve, stabilityOutputModel);
            }

            if (stabilityOutput.Messages != null && stabilityOutput.Messages.Length > 0)
            {
                TransferLogMessages(stabilityOutput.Messages, stabilityOutputModel);
            }

            TransferCalculatedSlipPlanes(stabilityOutput, stabilityOutputModel);
        }

        /// <summary>
        /// The XML model option decides which of the three calculated slip-plane arrays is read,
        /// and the other two are ignored even if filled. A model option other than Bishop,
        /// UpliftVan or Spencer matches no case, so CalculatedSlipPlanes is left untouched.
        /// </summary>
        private static void TransferCalculatedSlipPlanes(StabilityOutputType stabilityOutput, StabilityOutputModel stabilityOutputModel)
        {
            switch (stabilityOutput.ModelOption)
            {
                case StabilityModelOption.Bishop:
                    TransferBishopCalculatedSlipPlanes(stabilityOutput.BishopCalculatedSlipPlanes, stabilityOutputModel);
                    break;
                case StabilityModelOption.UpliftVan:
                    TransferUpliftVanCalculatedSlipPlanes(stabilityOutput.UpliftVanCalculatedSlipPlanes, stabilityOutputModel);
                    break;
                case StabilityModelOption.Spencer:
                    TransferSpencerCalculatedSlipPlanes(stabilityOutput.SpencerCalculatedSlipPlanes,
                        stabilityOutputModel);
                    break;
            }
        }


        /// <summary>
        /// A null array leaves CalculatedSlipPlanes as it was. Otherwise a new list replaces it,
        /// holding one SpencerCalculatedSlipPlane per XML entry in XML order. Each entry carries
        /// its safety factor and its slip-plane polyline, copied point by point as Point2D.
        /// </summary>
        private static void TransferSpencerCalculatedSlipPlanes(SpencerCalculatedSlipPlaneType[] spencerCalculatedSlipPlanes,
            StabilityOutputModel stabilityOutputModel)
        {
            if (spencerCalculatedSlipPlanes != null)
            {
                stabilityOutputModel.CalculatedSlipPlanes = new List<ICalculatedSlipPlane>();
                foreach (var spencerCalculatedSlipPlain in spencerCalculatedSlipPlanes)
                {
                    var spencerCalculatedSlipPlane = new SpencerCalculatedSlipPlane()
                    {
                        SlipPlane = new List<Point2D>(),
                        SafetyFactor = spencerCalculatedSlipPlain.SafetyFactor
                    };
                    foreach (var point2DType in spencerCalculatedSlipPlain.SlipPlane.Points)
                    {
                        spencerCalculatedSlipPlane.SlipPlane.Add(new Point2D
                        {
                            X = point2DType.X, Z = point2DType.Z
                        });
                    }

                    stabilityOutputModel.CalculatedSlipPlanes.Add(spencerCalculatedSlipPlane);
                }
            }
        }

        /// <summary>
        /// A null array leaves CalculatedSlipPlanes unchanged. Otherwise a new list replaces it,
        /// with one UpliftVanCalculatedSlipPlane per XML entry. Each entry carries its left and
        /// right circle centres, safety factor and tangent height.
        /// </summary>
        private static void TransferUpliftVanCalculatedSlipPlanes(
            UpliftVanCalculatedSlipPlaneType[] upliftVanCalculatedSlipPlanes, StabilityOutputModel stabilityOutputModel)
        {
            if (upliftVanCalculatedSlipPlanes != null)
            {
                stabilityOutputModel.CalculatedSlipPlanes = new List<ICalculatedSlipPlane>();
                foreach (var upliftVanCalculatedSlipPlane in upliftVanCalculatedSlipPlanes)
                {
                    var upliftVanCalculatedSlipPlaneCalculated = new UpliftVanCalculatedSlipPlane()
                    {
                        LeftCenter = new Point2D
                        {
                            X = upliftVanCalculatedSlipPlane.LeftCenter.X,
                            Z = upliftVanCalculatedSlipPlane.LeftCenter.Z
                        },
                        RightCenter = new Point2D
                        {
                            X = upliftVanCalculatedSlipPlane.RightCenter.X,
                            Z = upliftVanCalculatedSlipPlane.RightCenter.Z
                        },
                        SafetyFactor = upliftVanCalculatedSlipPlane.SafetyFactor,
                        TangentHeight = upliftVanCalculatedSlipPlane.TangentHeight
                    };

                    stabilityOutputModel.CalculatedSlipPlanes.Add(upliftVanCalculatedSlipPlaneCalculated);
                }
            }
        }

        /// <summary>
        /// A null array leaves CalculatedSlipPlanes unchanged. Otherwise a new list replaces it,
        /// with one BishopCalculatedSlipPlane per circle holding its centre, radius and safety
        /// factor, in XML order.
        /// </summary>
        private static void TransferBishopCalculatedSlipPlanes(
            BishopCalculatedSlipPlaneType[] bishopCalculatedCircles, StabilityOutputModel stabilityOutputModel)
        {
            if (bishopCalculatedCircles != null)
            {
                stabilityOutputModel.CalculatedSlipPlanes = new List<ICalculatedSlipPlane>();
                foreach (var circle in bishopCalculatedCircles)
                {
                    var bishopCalculatedSlipPlane = new BishopCalculatedSlipPlane
                    {
                        Center = new Point2D {X = circle.Center.X, Z = circle.Center.Z},
                        SafetyFactor = circle.SafetyFactor,
                        Radius = circle.Radius
                    };

                    stabilityOutputModel.CalculatedSlipPlanes.Add(bishopCalculatedSlipPlane);
                }
            }
        }

        private static void TransferLogMessages(IEnumerable<MessagesTypeMessage> messages, StabilityOutputModel stabilityOutputModel)
        {
            // Each XML message becomes one LogMessage with its text and a converted message type.
            // ToList runs the projection once, before the results are added.
            var logMessages = messages.Select(messagesTypeMessage => new LogMessage
            {
                Message = messagesTypeMessage.Message,
                MessageType = ConversionHelper.ConvertOutputToDomainType(messagesTypeMessage.MessageType)
            }).ToList();


            // AddRange appends to the existing LogMessages rather than replacing them.
            stabilityOutputModel.LogMessages.AddRange(logMessages);
        }

        /// <summary>
        /// The runtime type of the XML curve selects one of three domain curves: a single sliding
        /// circle, a dual sliding circle or a sliding plane. The matching helper creates that curve
        /// and assigns it to MinimumSlidingCurve. The common safety factor and slices are written
        /// afterwards, into whatever object MinimumSlidingCurve then holds. Swapping the two steps
        /// would write the slices into the previous curve object, which the helper then discards.
        /// </summary>
        private static void TransferMinimumSafetyCurve(MinimumSafetyCurveBaseType minimumSafetyCurve,
            StabilityOutputModel stabilityOutputModel)
        {
            if (minimumSafetyCurve is SlidingCircleMinimumSafetyCurveType circle)
            {
                TransferSlidingCircle(circle, stabilityOutputModel);
            }
            else if (minimumSafetyCurve is DualSlidingCircleMinimumSafetyCurveType dualCircle)
            {
                TransferDualSlidingCircle(dualCircle, stabilityOutputModel);
            }
            else if (minimumSafetyCurve is SlidingPlaneMinimumSafetyCurveType plane)
            {
                TransferSlidingPlane(plane, stabilityOutputModel);
            }

            TransferCommonMinimumSafetyCurveItems(minimumSafetyCurve, stabilityOutputModel.MinimumSlidingCurve);
        }

        private static void TransferSlidingPlane(SlidingPlaneMinimumSafetyCurveType slidingPlane,
            StabilityOutputModel stabilityOutputModel)
        {
            // Creates a new SlidingPlane and fills its SpencerSlipPlane with one Point2D per XML
            // point, in XML order. The safety factor and slices are added later by
            // TransferCommonMinimumSafetyCurveItems.
            stabilityOutputModel.MinimumSlidingCurve = new SlidingPlane();
            var currentSlidingPlane = (SlidingPlane)stabilityOutputModel.MinimumSlidingCurve;
            foreach (var slidingPlaneSpencerSlipPlane in slidingPlane.SpencerSlipPlane)
            {
                currentSlidingPlane.SpencerSlipPlane.Add(new Point2D(slidingPlaneSpencerSlipPlane.X, slidingPlaneSpencerSlipPlane.Z));
            }
        }

        /// <summary>
        /// Centre, radius and driving and resisting moments are always copied. Each other moment is
        /// copied only when its Specified flag is true; otherwise the new SlidingCircle keeps its
        /// default for that property. NonIteratedResistingMoment is stored as
        /// ResistingMomentUniterated.
        /// </summary>
        private static void TransferSlidingCircle(SlidingCircleMinimumSafetyCurveType slidingCircle,
            StabilityOutputModel stabilityOutputModel)
        {
            stabilityOutputModel.MinimumSlidingCurve = new SlidingCircle();
            var outputSlidingMinimumCurve = (SlidingCircle) stabilityOutputModel.MinimumSlidingCurve;

            //Sliding circle properties
            outputSlidingMinimumCurve.Center = new GeometryPoint(slidingCircle.Center.X, slidingCircle.Center.Z);
            outputSlidingMinimumCurve.Radius = slidingCircle.Radius;
            outputSlidingMinimumCurve.DrivingMoment = slidingCircle.DrivingMoment;
            outputSlidingMinimumCurve.ResistingMoment = slidingCircle.ResistingMoment;
            if (slidingCircle.LoadMomentSpecified)
            {
                outputSlidingMinimumCurve.LoadMoment = slidingCircle.LoadMoment;
            }

            if (slidingCircle.EarthquakeMomentSpecified)
            {
                outputSlidingMinimumCurve.EarthquakeMoment = slidingCircle.EarthquakeMoment;
            }

            if (slidingCircle.HorizontalEarthquakeMomentSpecified)
            {
                outputSlidingMinimumCurve.HorizontalEarthquakeMoment = slidingCircle.HorizontalEarthquakeMoment;
            }

            if (slidingCircle.VerticalEarthquakeMomentSpecified)
            {
                outputSlidingMinimumCurve.VerticalEarthquakeMoment = slidingCircle.VerticalEarthquakeMoment;
            }

            if (slidingCircle.FreeWaterEarthquakeMomentSpecified)
            {
                outputSlidingMinimumCurve.FreeWaterEarthquakeMoment = slidingCircle.FreeWaterEarthquakeMoment;
            }

            if (slidingCircle.NonIteratedResistingMomentSpecified)
            {
                outputSlidingMinimumCurve.ResistingMomentUniterated = slidingCircle.NonIteratedResistingMoment;
            }

            if (slidingCircle.SoilMomentSpecified)
            {
                outputSlidingMinimumCurve.SoilMoment = slidingCircle.SoilMoment;
            }

            if (slidingCircle.WaterMomentSpecified)
            {
                outputSlidingMinimumCurve.WaterMoment = slidingCircle.WaterMoment;
            }

            if (slidingCircle.NailMomentSpecified)
            {
                outputSlidingMinimumCurve.NailMoment = slidingCircle.NailMoment;
            }

            // Nails is only created when NailsOutput is present. Without it, the property keeps
            // whatever the new SlidingCircle gives it rather than an empty list.
            if (slidingCircle.NailsOutput != null)
            {
                outputSlidingMinimumCurve.Nails = new List<NailOutput>();
                foreach (var slidingCircleMinimumSafetyCurveTypeNail in slidingCircle.NailsOutput)
                {
                    var nailOutput = new NailOutput
                    {
                        Key = slidingCircleMinimumSafetyCurveTypeNail.Key,
                        NormalForce = slidingCircleMinimumSafetyCurveTypeNail.NormalForce,
                        ShearForce = slidingCircleMinimumSafetyCurveTypeNail.ShearForce,
                        ResistingMoment = slidingCircleMinimumSafetyCurveTypeNail.ResistingMoment
                    };

                    outputSlidingMinimumCurve.Nails.Add(nailOutput);
                }
            }

            if (slidingCircle.GeoTextileMomentSpecified)
            {
                outputSlidingMinimumCurve.GeotextileMoment = slidingCircle.GeoTextileMoment;
            }
        }

        /// <summary>
        /// Copies the dual-circle geometry: the active and passive centres with their radii, and
        /// the tangent line. Nail and geotextile values and the split moments and forces are copied
        /// only when their Specified flag is set. Iterated forces go to PassiveForce, ActiveForce
        /// and HorizontalForce. Non-iterated forces go to the properties with a 0 suffix.
        /// </summary>
        private static void TransferDualSlidingCircle(DualSlidingCircleMinimumSafetyCurveType dualSlidingCircle,
            StabilityOutputModel stabilityOutputModel)
        {
            stabilityOutputModel.MinimumSlidingCurve = new SlidingDualCircle();
            var dualSlidingMinimumCurve = (SlidingDualCircle) stabilityOutputModel.MinimumSlidingCurve;

            dualSlidingMinimumCurve.ActiveCircle =
                new GeometryPoint(dualSlidingCircle.ActiveCircleCenter.X, dualSlidingCircle.ActiveCircleCenter.Z);
            dualSlidingMinimumCurve.ActiveRadius = dualSlidingCircle.ActiveCircleRadius;
            dualSlidingMinimumCurve.PassiveCircle = new GeometryPoint(dualSlidingCircle.PassiveCircleCenter.X,
                dualSlidingCircle.PassiveCircleCenter.Z);
            dualSlidingMinimumCurve.PassiveRadius = dualSlidingCircle.PassiveCircleRadius;
            dualSlidingMinimumCurve.TangentLine = dualSlidingCircle.TangentLine;

            if (dualSlidingCircle.NailMomentSpecified)
            {
                dualSlidingMinimumCurve.NailMoment = dualSlidingCircle.NailMoment;
            }

            // As for the single circle, the Nails list is created only when NailsOutput is
            // present. Each XML nail gives one NailOutput with its key, normal force, shear force
            // and resisting moment.
            if (dualSlidingCircle.NailsOutput != null)
            {
                dualSlidingMinimumCurve.Nails = new List<NailOutput>();
                foreach (var nailOutput in dualSlidingCircle.NailsOutput)
                {
                    var nail = new NailOutput
                    {
                        Key = nailOutput.Key,
                        NormalForce = nailOutput.NormalForce,
                        ShearForce = nailOutput.ShearForce,
                        ResistingMoment = nailOutput.ResistingMoment
                    };

                    dualSlidingMinimumCurve.Nails.Add(nail);
                }
            }

            if (dualSlidingCircle.GeoTextileMomentSpecified)
            {
                dualSlidingMinimumCurve.GeotextileMoment = dualSlidingCircle.GeoTextileMoment;
            }

            if (dualSlidingCircle.ResistingPassiveMomentSpecified)
            {
                dualSlidingMinimumCurve.ResistingMomentPassive = dualSlidingCircle.ResistingPassiveMoment;
            }

            if (dualSlidingCircle.ResistingActiveMomentSpecified)
            {
                dualSlidingMinimumCurve.ResistingMomentActive = dualSlidingCircle.ResistingActiveMoment;
            }

            if (dualSlidingCircle.DrivingPassiveMomentSpecified)
            {
                dualSlidingMinimumCurve.DrivingMomentPassive = dualSlidingCircle.DrivingPassiveMoment;
            }

            if (dualSlidingCircle.DrivingActiveMomentSpecified)
            {
                dualSlidingMinimumCurve.DrivingMomentActive = dualSlidingCircle.DrivingActiveMoment;
            }

            if (dualSlidingCircle.IteratedPassiveForceSpecified)
            {
                dualSlidingMinimumCurve.PassiveForce = dualSlidingCircle.IteratedPassiveForce;
            }

            if (dualSlidingCircle.IteratedActiveForceSpecified)
            {
                dualSlidingMinimumCurve.ActiveForce = dualSlidingCircle.IteratedActiveForce;
            }

            if (dualSlidingCircle.IteratedHorizontalForceSpecified)
            {
                dualSlidingMinimumCurve.HorizontalForce = dualSlidingCircle.IteratedHorizontalForce;
            }

            if (dualSlidingCircle.NonIteratedPassiveForceSpecified)
            {
                dualSlidingMinimumCurve.PassiveForce0 = dualSlidingCircle.NonIteratedPassiveForce;
            }

            if (dualSlidingCircle.NonIteratedActiveForceSpecified)
            {
                dualSlidingMinimumCurve.ActiveForce0 = dualSlidingCircle.NonIteratedActiveForce;
            }

            if (dualSlidingCircle.NonIteratedHorizontalForceSpecified)
            {
                dualSlidingMinimumCurve.HorizontalForce0 = dualSlidingCircle.NonIteratedHorizontalForce;
            }
        }

        /// <summary>
        /// Writes the safety factor and one Slice per XML slice, in order, into the curve the
        /// type-specific helper just created. Several values are renamed on the way: FrictionAngle
        /// becomes Phi, YieldStress becomes PGrens, and PorePressure becomes PoreOnSurface along
        /// with its horizontal and vertical parts. Optional values fall back to 0 when not
        /// specified. For example, SuInputSpecified false with SuInput 12.5 stores 0 in the slice.
        /// </summary>
        private static void TransferCommonMinimumSafetyCurveItems(MinimumSafetyCurveBaseType minimumSafetyCurve,
            SlidingCurve domainSlidingCurve)
        {
            domainSlidingCurve.SafetyFactor = minimumSafetyCurve.SafetyFactor;

            // Slice corners are read from the four XML corner points. Each point is split into
            // separate X and Z fields on the domain Slice.
            foreach (var outputSlice in minimumSafetyCurve.Slices)
            {
                var currentSlice = new Slice
                {
                    BottomLeftX = outputSlice.BottomLeftPoint.X,
                    BottomLeftZ = outputSlice.BottomLeftPoint.Z,
                    BottomRightX = outputSlice.BottomRightPoint.X,
                    BottomRightZ = outputSlice.BottomRightPoint.Z,
                    TopLeftX = outputSlice.TopLeftPoint.X,
                    TopLeftZ = outputSlice.TopLeftPoint.Z,
                    TopRightX = outputSlice.TopRightPoint.X,
                    TopRightZ = outputSlice.TopRightPoint.Z,

                    CohesionInput = outputSlice.CohesionInput,
                    CohesionOutput = outputSlice.CohesionOutput,
                    PhiInput = outputSlice.FrictionAngleInput,
                    PhiOutput = outputSlice.FrictionAngleOutput,
                    DilatancyInput = outputSlice.DilatancyInput,
                    PGrens = outputSlice.YieldStress,
                    OCR = outputSlice.OCR,
                    POP = outputSlice.POP,
                    DegreeofConsolidationPorePressure = outputSlice.DegreeOfConsolidationPorePressure,
                    PorePressureDueToDegreeOfConsolidationLoad = outputSlice.PorePressureDueToDegreeOfConsolidationLoad,
                    ExternalLoad = outputSlice.ExternalLoad,
                    HydrostaticPorePressure = outputSlice.HydrostaticPorePressure,
                    LeftForce = outputSlice.LeftForce,
                    LeftForceAngle = outputSlice.LeftForceAngle,
                    LeftForceY = outputSlice.LeftForceY,
                    RightForce = outputSlice.RightForce,
                    RightForceAngle = outputSlice.RightForceAngle,
                    RightForceY = outputSlice.RightForceY,
                    LoadStress = outputSlice.LoadStress,
                    NormalStress = outputSlice.NormalStress,
                    PoreOnSurface = outputSlice.PorePressure,
                    HPoreOnSurface = outputSlice.HorizontalPorePressure,
                    VPoreOnSurface = outputSlice.VerticalPorePressure,
                    PiezometricPorePressure = outputSlice.PiezometricPorePressure,
                    EffectiveStress = outputSlice.EffectiveStress,
                    ExcessPorePressure = outputSlice.ExcessPorePressure,
                    ShearStressInput = outputSlice.ShearStressInput,
                    ShearStressOutput = outputSlice.ShearStressOutput,
                    SoilStress = outputSlice.SoilStress,
                    TotalPorePressure = outputSlice.TotalPorePressure,
                    TotalStress = outputSlice.TotalStress,
                    Weight = outputSlice.Weight,

                    SuInput = outputSlice.SuInputSpecified ? outputSlice.SuInput : 0,
                    SuOutput = outputSlice.SuOutputSpecified ? outputSlice.SuOutput : 0,
                    HorizontalSoilQuakeStress = outputSlice.HorizontalSoilQuakeStressSpecified
                        ? outputSlice.HorizontalSoilQuakeStress
                        : 0,
                    VerticalSoilQuakeStress = outputSlice.VerticalSoilQuakeStressSpecified
                        ? outputSlice.VerticalSoilQuakeStress
                        : 0,
                    WaterQuakeStress = outputSlice.WaterQuakeStressSpecified ? outputSlice.WaterQuakeStress : 0,
                    StrengthIncreaseExponent = outputSlice.StrengthIncreaseExponentSpecified ? outputSlice.StrengthIncreaseExponent : 0,
                    UpliftFactor = outputSlice.UpliftFactorSpecified ? outputSlice.UpliftFactor : 0,
                    UpliftReductionFactor = outputSlice.UpliftReductionFactorSpecified ? outputSlice.UpliftReductionFactor : 0,
                    RatioCuPc = outputSlice.RatioCuPcSpecified ? outputSlice.RatioCuPc : 0,
                    ResultantForce = outputSlice.ResultantForceSpecified ? outputSlice.ResultantForce : 0,
                    ResultantMoment = outputSlice.ResultantMomentSpecified ? outputSlice.ResultantMoment : 0,
                    ResultantAngle = outputSlice.ResultantAngleSpecified ? outputSlice.ResultantAngle : 0,

                    ShearStrengthModel = ShearStrengthModel.Shansep
                };

                // The slice keeps the shear strength model converted from the XML value. This
                // replaces the value set in the initializer above.
                currentSlice.ShearStrengthModel = ConversionHelper.ConvertOutputToDomainType(outputSlice.ShearStrengthModel);

                domainSlidingCurve.Slices.Add(currentSlice);
            }
        }

        /// <summary>
        /// AssemblyName and AssemblyVersion describe the assembly that contains this converter,
        /// found through reflection at run time. FileVersionAsRead and AssemblyNameAsRead come from
        /// the version info recorded in the XML output.
        /// </summary>
        private static void TransferVersionInfo(VersionInfoType outputVersionInfo, VersionInfo versionInfo)
        {
            versionInfo.AssemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
            versionInfo.AssemblyVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            versionInfo.FileVersionAsRead = outputVersionInfo.FileVersion;
            versionInfo.AssemblyNameAsRead = outputVersionInfo.AssemblyName;
            versionInfo.AssemblyVersionAsRead = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
