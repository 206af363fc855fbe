/*
 * Converts a domain StabilityOutputModel into a new FullOutputModelType tree for XML output.
 * CreateStabilityOutput fills three parts in turn: version info, the stability result, and the
 * preprocessing output. The stability result holds the safety factor, the minimum safety curve
 * with its slices, and the log messages. The preprocessing output holds the forbidden zone, the
 * waternet, and the slip-plane search settings that match the model option. Within one waternet,
 * lines are linked by integer keys that InterfaceHelper.AddKey hands out from a dictionary shared
 * by the waternet helpers. Optional numbers get their Specified flag only when they are not almost
 * zero, and an unsupported model option throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;
using Quarovan.MacroStability.Global;
using Quarovan.MacroStability.Io.XmlOutput;
using Assembly = System.Reflection.Assembly;

namespace Quarovan.MacroStability.Interface
{
    /// <summary>
    /// Has no fields and only static methods, so calls share no state and each call builds its own
    /// output tree.
    /// </summary>
    public class FillXmlOutputFromDomain
    {
        /// <summary>
        /// Reads PreProcessingOutput and LogMessages without null checks, so the caller must set
        /// both. Any exception from the helpers, such as the ArgumentException for an unsupported
        /// model option, propagates out, so no partly filled model is ever returned.
        /// </summary>
        public static FullOutputModelType CreateStabilityOutput(StabilityOutputModel stabilityOutputModel)
        {
            var fullOutputModel = new FullOutputModelType();
            TransferVersionInfo(fullOutputModel);

            TransferStabilityOutput(stabilityOutputModel, fullOutputModel);

            TransferStabilityPreprocessingOutput(stabilityOutputModel, fullOutputModel);

            return fullOutputModel;
        }

        private static void TransferStabilityPreprocessingOutput(StabilityOutputModel stabilityOutputModel, FullOutputModelType fullOutputModel)
        {
            // PreprocessingOutput is created before the waternet and slip-plane helpers run
            // because both write into it. The forbidden zone is always filled, copying XEntryMin
            // and XEntryMax unchanged.
            fullOutputModel.PreprocessingOutput = new PreprocessingOutputType
            {
                ForbiddenZone = new ForbiddenZonesType
                {
                    XEntryMin = stabilityOutputModel.PreProcessingOutput.XEntryMin,
                    XEntryMax = stabilityOutputModel.PreProcessingOutput.XEntryMax
                }
            };

            // The waternet is optional; when it is null, PreprocessingOutput.Waternet stays unset.
            if (stabilityOutputModel.PreProcessingOutput.Waternet != null)
            {
                TransferWaternet(stabilityOutputModel.PreProcessingOutput.Waternet, fullOutputModel.PreprocessingOutput);
            }

            TransferSlipPlanes(stabilityOutputModel, fullOutputModel.PreprocessingOutput);
        }

        private static void TransferSlipPlanes(StabilityOutputModel stabilityOutputModel, PreprocessingOutputType preprocessingOutputType)
        {
            // Only the field that matches the model is filled and the others stay null. Bishop and
            // Fellenius share the single-circle grid, UpliftVan uses a left and a right grid, and
            // Spencer uses explicit slip planes.
            switch (stabilityOutputModel.ModelOption)
            {
                case ModelOptions.Bishop:
                case ModelOptions.Fellenius:
                {
                    preprocessingOutputType.BishopCalculationCircle = new BishopCalculationCircle();
                    TransferBishopCalculationCircle(stabilityOutputModel.PreProcessingOutput.BishopCalculationCircle, preprocessingOutputType.BishopCalculationCircle);
                    break;
                }
                case ModelOptions.UpliftVan:
                {
                    preprocessingOutputType.UpliftVanCalculationGrid = new UpliftVanCalculationGridType();
                    TransferUpliftVanCalculationGrid(stabilityOutputModel.PreProcessingOutput.SlipPlaneUpliftVan, preprocessingOutputType.UpliftVanCalculationGrid);
                    break;
                }
                case ModelOptions.Spencer:
                {
                    preprocessingOutputType.SpencerSlipPlanes = new SpencerSlipPlanesType();
                    TransferSpencerSlipPlanes(stabilityOutputModel.PreProcessingOutput.SpencerSlipPlanes, preprocessingOutputType.SpencerSlipPlanes);
                    break;
                }
                default:
                {
                    // Any other option, including a value added to the enum later, ends the whole
                    // conversion here.
                    throw new ArgumentException($"Model '{stabilityOutputModel.ModelOption}' is not supported");
                }
            }
        }

        /// <summary>
        /// Maps the first list entry to LowerSlipPlane and the second to UpperSlipPlane, and
        /// ignores any entries after those. An empty list leaves both null. For example, planes
        /// with 3 and 4 points give a Lower array of length 3 and an Upper array of length 4.
        /// </summary>
        private static void TransferSpencerSlipPlanes(IList<SpencerSlipPlane> spencerSlipPlanes, SpencerSlipPlanesType inputSpencerSlipPlanes)
        {
            if (spencerSlipPlanes.Count > 0)
            {
                // The array is sized from the plane's Count, but points are read from CalcPoints,
                // so CalcPoints must hold at least Count points.
                inputSpencerSlipPlanes.LowerSlipPlane = new Point2DType[spencerSlipPlanes[0].Count];
                for (int i = 0; i < spencerSlipPlanes[0].Count; i++)
                {
                    inputSpencerSlipPlanes.LowerSlipPlane[i] = new Point2DType
                    {
                        X = spencerSlipPlanes[0].CalcPoints[i].X,
                        Z = spencerSlipPlanes[0].CalcPoints[i].Z
                    };
                }

                // With only one plane, UpperSlipPlane stays null.
                if (spencerSlipPlanes.Count > 1)
                {
                    inputSpencerSlipPlanes.UpperSlipPlane = new Point2DType[spencerSlipPlanes[1].Count];
                    for (int i = 0; i < spencerSlipPlanes[1].Count; i++)
                    {
                        inputSpencerSlipPlanes.UpperSlipPlane[i] = new Point2DType
                        {
                            X = spencerSlipPlanes[1].CalcPoints[i].X,
                            Z = spencerSlipPlanes[1].CalcPoints[i].Z
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Copies the six bounds and counts of each grid field by field, then copies the
        /// tangent-line heights. SlipPlaneLeftGrid, SlipPlaneRightGrid and SlipCircleTangentLine
        /// must all be non-null.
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

            // Heights keep the order in which BoundaryHeights enumerates them. A manual index is
            // used because the loop is a foreach, and no boundary heights gives an empty array
            // rather than null.
            upliftVanCalculationGrid.TangentLines = new double[slipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights.Count];
            var i = 0;
            foreach (var tangentLine in slipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights)
            {
                upliftVanCalculationGrid.TangentLines[i] = tangentLine.Height;
                i++;
            }
        }

        /// <summary>
        /// Writes the fixed point, the single search grid and the tangent-line heights for Bishop
        /// and Fellenius.
        /// </summary>
        private static void TransferBishopCalculationCircle(SlipCircle slipCircle, BishopCalculationCircle bishopCalculationCircle)
        {
            bishopCalculationCircle.UseFixedPoint = slipCircle.UseFixedPoint;
            // Both Specified flags follow UseFixedPoint. When it is false, the coordinates keep
            // their default values and are flagged as absent.
            bishopCalculationCircle.FixedPointXSpecified = slipCircle.UseFixedPoint;
            bishopCalculationCircle.FixedPointZSpecified = slipCircle.UseFixedPoint;
            // FixedPoint is dereferenced only inside this branch, so it is never read when
            // UseFixedPoint is false.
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

            // Same pattern as the Uplift-Van grid: ordered heights, and an empty array when there
            // are none.
            bishopCalculationCircle.TangentLines = new double[slipCircle.SlipCircleTangentLine.BoundaryHeights.Count];
            var i = 0;
            foreach (var tangentLine in slipCircle.SlipCircleTangentLine.BoundaryHeights)
            {
                bishopCalculationCircle.TangentLines[i] = tangentLine.Height;
                i++;
            }
        }

        /// <summary>
        /// Builds the output waternet in three passes: the phreatic line, the listed head lines,
        /// and the waternet lines. A waternet line can point at a head line that neither earlier
        /// pass wrote; such a head line is appended to HeadLines so that every AssociatedHeadLine
        /// key matches a written line.
        /// </summary>
        private static void TransferWaternet(Waternet waternet, PreprocessingOutputType preProcessingOutput)
        {
            // Maps each domain line object to a key of 1, 2, 3 and so on, in the order lines are
            // first registered. The dictionary is local, so keys start again at 1 for every
            // waternet.
            var keyDictionary = new Dictionary<object, int>();

            // UnitWeightWaterSpecified is always true, so the unit weight is written even when it
            // is zero.
            var waternetType = new WaternetType
            {
                Name = waternet.Name,
                UnitWeightWaterSpecified = true,
                UnitWeightWater = waternet.UnitWeightWater
            };

            // A null or pointless phreatic line is left out. Otherwise it is registered while the
            // dictionary is still empty, so it always gets key 1.
            if (waternet.PhreaticLine != null && waternet.PhreaticLine.Count > 0)
            {
                waternetType.PhreaticLine = new HeadLineType
                {
                    WaternetLine = new WaternetLineType()
                };
                CopyGeometryPointStringToWaternetLine(waternet.PhreaticLine, waternetType.PhreaticLine.WaternetLine);

                InterfaceHelper.AddKey(keyDictionary, waternet.PhreaticLine);
                waternetType.PhreaticLine.Key = keyDictionary[waternet.PhreaticLine];
            }

            // HeadLines starts as an empty array rather than null, so the later append can read
            // its Length and the output always has a HeadLines array.
            waternetType.HeadLines = new HeadLineType[0];
            if (waternet.HeadLineList != null && waternet.HeadLineList.Count > 0)
            {
                waternetType.HeadLines = new HeadLineType[waternet.HeadLineList.Count];
                // Head lines keep list order and take the next free keys. For example, with a
                // phreatic line they get 2, 3 and so on. If the same object appears twice, it
                // keeps its first key but is written twice.
                for (int i = 0; i < waternet.HeadLineList.Count; i++)
                {
                    var domainHeadLine = waternet.HeadLineList[i];

                    var headLineType = new HeadLineType();
                    TransferHeadLine(keyDictionary, domainHeadLine, headLineType);

                    waternetType.HeadLines[i] = headLineType;
                }
            }

            // Unlike HeadLines, WaternetLines stays null when the list is null or empty.
            if (waternet.WaternetLineList != null && waternet.WaternetLineList.Count > 0)
            {
                waternetType.WaternetLines = new WaternetTypeWaternetLine[waternet.WaternetLineList.Count];
                for (int i = 0; i < waternet.WaternetLineList.Count; i++)
                {
                    waternetType.WaternetLines[i] = new WaternetTypeWaternetLine();

                    // WaternetTypeWaternetLine is passed where a WaternetLineType is expected, so
                    // it shares that type's Name and Points.
                    CopyGeometryPointStringToWaternetLine(waternet.WaternetLineList[i], waternetType.WaternetLines[i]);

                    // A line without a head line leaves AssociatedHeadLineSpecified false and
                    // AssociatedHeadLine at its default.
                    if (waternet.WaternetLineList[i].HeadLine != null)
                    {
                        waternetType.WaternetLines[i].AssociatedHeadLineSpecified = true;
                        
                        var headLine = waternet.WaternetLineList[i].HeadLine;
                        if (!keyDictionary.ContainsKey(headLine))
                        {
                            var headLineType = new HeadLineType();
                            TransferHeadLine(keyDictionary, headLine, headLineType);

                            // Array.Resize needs a ref variable and a property can't be passed by
                            // ref, so the array goes through a local and is stored back
                            // afterwards.
                            int length = waternetType.HeadLines.Length+1;
                            var headLines = waternetType.HeadLines;
                            Array.Resize(ref headLines, length);
                            headLines[length - 1] = headLineType;
                            waternetType.HeadLines = headLines;
                        }

                        // The lookup succeeds in both cases because the line is either already
                        // known or was just registered. A head line that is the phreatic line
                        // object resolves to key 1.
                        waternetType.WaternetLines[i].AssociatedHeadLine = keyDictionary[headLine];
                    }
                }
            }

            // The waternet is attached only once it is complete.
            preProcessingOutput.Waternet = waternetType;
        }

        /// <summary>
        /// Registers the key first (a no-op when the line already has one), copies the points, and
        /// then stores the key. The same routine serves the listed head lines and the head lines
        /// found through waternet lines, so both get keys the same way.
        /// </summary>
        private static void TransferHeadLine(Dictionary<object, int> keyDictionary, GeometryPointString domainHeadLine, HeadLineType inputHeadLine)
        {
            InterfaceHelper.AddKey(keyDictionary, domainHeadLine);

            inputHeadLine.WaternetLine = new WaternetLineType();
            CopyGeometryPointStringToWaternetLine(domainHeadLine, inputHeadLine.WaternetLine);
            inputHeadLine.Key = keyDictionary[domainHeadLine];
        }

        /// <summary>
        /// Copies the name and the X and Z of each point. The output array is sized from Count, so
        /// Points must hold at least that many entries.
        /// </summary>
        private static void CopyGeometryPointStringToWaternetLine(GeometryPointString geometryPointString, WaternetLineType inputWaternetLine)
        {
            inputWaternetLine.Name = geometryPointString.Name;

            inputWaternetLine.Points = new Point2DType[geometryPointString.Count];
            for (int j = 0; j < geometryPointString.Count; j++)
            {
                inputWaternetLine.Points[j] = new Point2DType
                {
                    X = geometryPointString.Points[j].X,
                    Z = geometryPointString.Points[j].Z
                };
            }
        }

        /// <summary>
        /// Succeeded, SafetyFactor and ZValue are copied unchanged, and the model option is
        /// converted to its output enum.
        /// </summary>
        private static void TransferStabilityOutput(StabilityOutputModel stabilityOutputModel, FullOutputModelType fullOutputModel)
        {
            fullOutputModel.StabilityOutput = new StabilityOutputType
            {
                Succeeded = stabilityOutputModel.Succeeded,
                SafetyFactor = stabilityOutputModel.SafetyFactor,
                ModelOption = ConversionHelper.ConvertToOutputType(stabilityOutputModel.ModelOption),
                ZValue = stabilityOutputModel.ZValue
            };

            // Without a minimum sliding curve, MinimumSafetyCurve stays null.
            if (stabilityOutputModel.MinimumSlidingCurve != null)
            {
                TransferMinimumSafetyCurve(stabilityOutputModel.MinimumSlidingCurve, fullOutputModel.StabilityOutput);
            }

            // LogMessages must be non-null. When it is empty, Messages stays null rather than
            // becoming an empty array.
            if (stabilityOutputModel.LogMessages.Count > 0)
            {
                TransferLogMessages(stabilityOutputModel.LogMessages, fullOutputModel.StabilityOutput);
            }
        }

        /// <summary>
        /// Copies each message in list order, converting its type to the output enum.
        /// </summary>
        private static void TransferLogMessages(List<Geo.Common.Standard.LogMessage> logMessages, StabilityOutputType stabilityOutput)
        {
            stabilityOutput.Messages = new MessagesTypeMessage[logMessages.Count];
            var i = 0;
            foreach (var logMessage in logMessages)
            {
                stabilityOutput.Messages[i] = new MessagesTypeMessage
                {
                    Message = logMessage.Message,
                    MessageType = ConversionHelper.ConvertToOutputType(logMessage.MessageType)
                };
                i++;
            }
        }

        /// <summary>
        /// Picks the output type from the runtime type of the curve: a single circle, a dual circle
        /// or a plane. The matching branch must assign MinimumSafetyCurve before the shared call at
        /// the end, which adds the safety factor and slices to it.
        /// </summary>
        private static void TransferMinimumSafetyCurve(SlidingCurve domainSlidingCurve, StabilityOutputType stabilityOutput)
        {
            if (domainSlidingCurve is SlidingCircle)
            {
                // The domain circle gives its vertical centre as CircleCenterY, and it is written
                // as the output's Z.
                var domainSlidingCircle = (SlidingCircle) domainSlidingCurve;
                
                // Radius, DrivingMoment and ResistingMoment are always written. Every other moment
                // is flagged only when it is not almost zero; for example, a LoadMoment of 0
                // leaves LoadMomentSpecified false.
                stabilityOutput.MinimumSafetyCurve = new SlidingCircleMinimumSafetyCurveType
                {
                    Center = new Point2DType
                    {
                        X = domainSlidingCircle.CircleCenterX,
                        Z = domainSlidingCircle.CircleCenterY
                    },
                    Radius = domainSlidingCircle.Radius,
                    DrivingMoment = domainSlidingCircle.DrivingMoment,
                    ResistingMoment = domainSlidingCircle.ResistingMoment,
                    LoadMomentSpecified = !domainSlidingCircle.LoadMoment.AlmostZero(),
                    LoadMoment = domainSlidingCircle.LoadMoment,
                    EarthquakeMomentSpecified = !domainSlidingCircle.EarthquakeMoment.AlmostZero(),
                    EarthquakeMoment = domainSlidingCircle.EarthquakeMoment,
                    HorizontalEarthquakeMomentSpecified = !domainSlidingCircle.HorizontalEarthquakeMoment.AlmostZero(),
                    HorizontalEarthquakeMoment = domainSlidingCircle.HorizontalEarthquakeMoment,
                    VerticalEarthquakeMomentSpecified = !domainSlidingCircle.VerticalEarthquakeMoment.AlmostZero(),
                    VerticalEarthquakeMoment = domainSlidingCircle.VerticalEarthquakeMoment,
                    FreeWaterEarthquakeMomentSpecified = !domainSlidingCircle.FreeWaterEarthquakeMoment.AlmostZero(),
                    FreeWaterEarthquakeMoment = domainSlidingCircle.FreeWaterEarthquakeMoment,
                    NonIteratedResistingMomentSpecified = !domainSlidingCircle.ResistingMomentUniterated.AlmostZero(),
                    NonIteratedResistingMoment = domainSlidingCircle.ResistingMomentUniterated,
                    SoilMomentSpecified = !domainSlidingCircle.SoilMoment.AlmostZero(),
                    SoilMoment = domainSlidingCircle.SoilMoment,
                    WaterMomentSpecified = !domainSlidingCircle.WaterMoment.AlmostZero(),
                    WaterMoment = domainSlidingCircle.WaterMoment,
                    NailMomentSpecified = !domainSlidingCircle.NailMoment.AlmostZero(),
                    NailMoment = domainSlidingCircle.NailMoment,
                    GeoTextileMomentSpecified = !domainSlidingCircle.GeotextileMoment.AlmostZero(),
                    GeoTextileMoment = domainSlidingCircle.GeotextileMoment
                };
            }
            else if (domainSlidingCurve is SlidingDualCircle)
            {
                var domainDualSlidingCircle = (SlidingDualCircle) domainSlidingCurve;
                // Both centres, both radii and the tangent line are always written, and the
                // moments and forces are optional as for the single circle. The domain's Force0
                // values map to the NonIterated fields, and the unsuffixed forces map to the
                // Iterated ones.
                stabilityOutput.MinimumSafetyCurve = new DualSlidingCircleMinimumSafetyCurveType
                {
                    ActiveCircleCenter = new Point2DType
                    {
                        X = domainDualSlidingCircle.ActiveCircle.X,
                        Z = domainDualSlidingCircle.ActiveCircle.Z
                    },
                    PassiveCircleCenter = new Point2DType
                    {
                        X = domainDualSlidingCircle.PassiveCircle.X,
                        Z = domainDualSlidingCircle.PassiveCircle.Z
                    },
                    ActiveCircleRadius = domainDualSlidingCircle.ActiveRadius,
                    PassiveCircleRadius = domainDualSlidingCircle.PassiveRadius,
                    TangentLine = domainDualSlidingCircle.TangentLine,
                    NailMomentSpecified = !domainDualSlidingCircle.NailMoment.AlmostZero(),
                    NailMoment = domainDualSlidingCircle.NailMoment,
                    GeoTextileMomentSpecified = !domainDualSlidingCircle.GeotextileMoment.AlmostZero(),
                    GeoTextileMoment = domainDualSlidingCircle.GeotextileMoment,
                    ResistingPassiveMomentSpecified = !domainDualSlidingCircle.ResistingMomentPassive.AlmostZero(),
                    ResistingPassiveMoment = domainDualSlidingCircle.ResistingMomentPassive,
                    ResistingActiveMomentSpecified = !domainDualSlidingCircle.ResistingMomentActive.AlmostZero(),
                    ResistingActiveMoment = domainDualSlidingCircle.ResistingMomentActive,
                    DrivingPassiveMomentSpecified = !domainDualSlidingCircle.DrivingMomentPassive.AlmostZero(),
                    DrivingPassiveMoment = domainDualSlidingCircle.DrivingMomentPassive,
                    DrivingActiveMomentSpecified = !domainDualSlidingCircle.DrivingMomentActive.AlmostZero(),
                    DrivingActiveMoment = domainDualSlidingCircle.DrivingMomentActive,
                    IteratedPassiveForceSpecified = !domainDualSlidingCircle.PassiveForce.AlmostZero(),
                    IteratedPassiveForce = domainDualSlidingCircle.PassiveForce,
                    IteratedActiveForceSpecified = !domainDualSlidingCircle.ActiveForce.AlmostZero(),
                    IteratedActiveForce = domainDualSlidingCircle.ActiveForce,
                    IteratedHorizontalForceSpecified = !domainDualSlidingCircle.HorizontalForce.AlmostZero(),
                    IteratedHorizontalForce = domainDualSlidingCircle.HorizontalForce,
                    NonIteratedPassiveForceSpecified = !domainDualSlidingCircle.PassiveForce0.AlmostZero(),
                    NonIteratedPassiveForce = domainDualSlidingCircle.PassiveForce0,
                    NonIteratedActiveForceSpecified = !domainDualSlidingCircle.ActiveForce0.AlmostZero(),
                    NonIteratedActiveForce = domainDualSlidingCircle.ActiveForce0,
                    NonIteratedHorizontalForceSpecified = !domainDualSlidingCircle.HorizontalForce0.AlmostZero(),
                    NonIteratedHorizontalForce = domainDualSlidingCircle.HorizontalForce0
                };
            }
            else if (domainSlidingCurve is SlidingPlane)
            {
                var domainUpliftVanSlidingCurve = (SlidingPlane) domainSlidingCurve;
                
                // The point array is sized from SpencerSlipPlane.Count before it is filled.
                stabilityOutput.MinimumSafetyCurve = new SlidingPlaneMinimumSafetyCurveType
                {
                    SpencerSlipPlane = new Point2DType[domainUpliftVanSlidingCurve.SpencerSlipPlane.Count]
                };

                var i = 0;
                // MinimumSafetyCurve is typed more generally than this output type, so it is cast
                // back each time to reach SpencerSlipPlane.
                foreach (var point2D in domainUpliftVanSlidingCurve.SpencerSlipPlane)
                {
                    ((SlidingPlaneMinimumSafetyCurveType)stabilityOutput.MinimumSafetyCurve).SpencerSlipPlane[i] = new Point2DType
                    {
                        X = point2D.X,
                        Z = point2D.Z
                    };
                    i++;
                }
            }

            // Runs for every branch, so any new curve type must create MinimumSafetyCurve before
            // this call.
            TransferCommonMinimumSafetyCurveItems(domainSlidingCurve, stabilityOutput.MinimumSafetyCurve);
        }

        /// <summary>
        /// Writes the curve's safety factor and one output slice per domain slice, in enumeration
        /// order. Slices must be non-null, and no slices gives an empty array.
        /// </summary>
        private static void TransferCommonMinimumSafetyCurveItems(SlidingCurve domainSlidingCurve, MinimumSafetyCurveBaseType minimumSafetyCurve)
        {
            minimumSafetyCurve.SafetyFactor = domainSlidingCurve.SafetyFactor;

            minimumSafetyCurve.Slices = new MinimumSafetyCurveBaseTypeSlice[domainSlidingCurve.Slices.Count];
            var i = 0;
            foreach (var slice in domainSlidingCurve.Slices)
            {
                // The middle values are averages of the corner values; for example, BottomLeftX 2
                // and BottomRightX 4 give MiddleXCoordinate 3. Fields ending in Input take the
                // slice's input values, such as Cohesion and Phi, while the unsuffixed fields take
                // the Output or Calculated values. Su, the quake stresses, the uplift factors and
                // the resultants are flagged only when not almost zero.
                minimumSafetyCurve.Slices[i] = new MinimumSafetyCurveBaseTypeSlice
                {
                    Name = slice.Name,
                    BottomLeftPoint = new Point2DType
                    {
                        X = slice.BottomLeftX,
                        Z = slice.BottomLeftZ
                    },
                    BottomRightPoint = new Point2DType
                    {
                        X = slice.BottomRightX,
                        Z = slice.BottomRightZ
                    },
                    TopLeftPoint = new Point2DType
                    {
                        X = slice.TopLeftX,
                        Z = slice.TopLeftZ
                    },
                    TopRightPoint = new Point2DType
                    {
                        X = slice.TopRightX,
                        Z = slice.TopRightZ
                    },
                    MiddleXCoordinateSpecified = true,
                    MiddleXCoordinate = (slice.BottomRightX + slice.BottomLeftX) * 0.5,
                    MiddleZTopCoordinateSpecified = true,
                    MiddleZTopCoordinate = (slice.TopRightZ + slice.TopLeftZ) * 0.5,
                    MiddleZBottomCoordinateSpecified = true,
                    MiddleZBottomCoordinate = (slice.BottomRightZ + slice.BottomLeftZ) * 0.5,
                    Width = slice.Width,
                    ArcLength = slice.ArcLength,
                    TopAngle = slice.TopAngle,
                    BottomAngle = slice.BottomAngle,
                    CohesionInput = slice.Cohesion,
                    Cohesion = slice.CohesionOutput,
                    CohesionCalculated = GetCalculatedCohesion(slice),
                    FrictionAngleInput = slice.Phi,
                    FrictionAngle = slice.PhiOutput,
                    YieldStress = slice.PGrens,
                    OCR = slice.OCR,
                    POP = slice.POP,
                    DegreeOfConsolidationPorePressure = slice.DegreeofConsolidationPorePressure,
                    PorePressureDueToDegreeOfConsolidationLoad = slice.PorePressureDueToDegreeOfConsolidationLoad,
                    DilatancyInput = slice.Dilatancy,
                    Dilatancy = slice.DilatancyCalculated,
                    ExternalLoad = slice.ExternalLoad,
                    HydrostaticPorePressure = slice.HydrostaticPorePressure,
                    LeftForce = slice.LeftForce,
                    LeftForceAngle = slice.LeftForceAngle,
                    LeftForceY = slice.LeftForceY,
                    RightForce = slice.RightForce,
                    RightForceAngle = slice.RightForceAngle,
                    RightForceY = slice.RightForceY,
                    LoadStress = slice.LoadStress,
                    NormalStress = slice.NormalStress,
                    PorePressure = slice.PoreOnSurface,
                    HorizontalPorePressure = slice.HPoreOnSurface,
                    VerticalPorePressure = slice.VPoreOnSurface,
                    PiezometricPorePressure = slice.PiezometricPorePressure,
                    EffectiveStress = slice.EffectiveStress,
                    ExcessPorePressure = slice.ExcessPorePressure,
                    ShearStress = slice.ShearStress,
                    SoilStress = slice.SoilStress,
                    TotalPorePressure = slice.TotalPorePressure,
                    TotalStress = slice.TotalStress,
                    Weight = slice.Weight,
                    SuSpecified = !slice.SuOutput.AlmostZero(),
                    Su = slice.SuOutput,
                    HorizontalSoilQuakeStressSpecified = !slice.HorizontalSoilQuakeStress.AlmostZero(),
                    HorizontalSoilQuakeStress = slice.HorizontalSoilQuakeStress,
                    VerticalSoilQuakeStressSpecified = !slice.VerticalSoilQuakeStress.AlmostZero(),
                    VerticalSoilQuakeStress = slice.VerticalSoilQuakeStress,
                    WaterQuakeStressSpecified = !slice.WaterQuakeStress.AlmostZero(),
                    WaterQuakeStress = slice.WaterQuakeStress,
                    StrengthIncreaseExponentSpecified = !slice.StrengthIncreaseExponent.AlmostZero(),
                    StrengthIncreaseExponent = slice.StrengthIncreaseExponent,
                    UpliftFactorSpecified = !slice.UpliftFactor.AlmostZero(),
                    UpliftFactor = slice.UpliftFactor,
                    UpliftReductionFactorSpecified = !slice.UpliftReductionFactor.AlmostZero(),
                    UpliftReductionFactor = slice.UpliftReductionFactor,
                    ShearStrengthModel = ConversionHelper.ConvertToOutputType(slice.ShearStrengthModel),
                    RatioCuPcSpecified = !slice.RatioCuPc.AlmostZero(),
                    RatioCuPc = slice.RatioCuPc,
                    ResultantAngleSpecified = !slice.ResultantAngle.AlmostZero(),
                    ResultantAngle = slice.ResultantAngle,
                    ResultantMomentSpecified = !slice.ResultantMoment.AlmostZero(),
                    ResultantMoment = slice.ResultantMoment,
                    ResultantForceSpecified = !slice.ResultantForce.AlmostZero(),
                    ResultantForce = slice.ResultantForce,
                };

                i++;
            }
        }

        /// <summary>
        /// Gives CohesionCalculated only for the MohrCoulomb shear strength model. Any other model
        /// yields NaN, so for those models the output holds NaN instead of a computed value.
        /// </summary>
        private static double GetCalculatedCohesion(Slice slice)
        {
            double cohesion = slice.ShearStrengthModel == ShearStrengthModel.MohrCoulomb
                ? slice.CohesionCalculated
                : double.NaN;
            return cohesion;
        }

        /// <summary>
        /// FileVersion is the fixed number 100. The assembly name and version come from the
        /// assembly that contains this class, read through GetExecutingAssembly.
        /// </summary>
        private static void TransferVersionInfo(FullOutputModelType outputModelType)
        {
            outputModelType.VersionInfo = new VersionInfoType
            {
                FileVersion = 100,
                AssemblyName = Assembly.GetExecutingAssembly().GetName().Name,
                AssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString()
            };
        }
    }
}
