/*
 * Builds an XML output tree from a domain stability output model, so that the tree can be
 * serialized afterwards. CreateStabilityOutput makes an empty FullOutputModelType and fills it in
 * three steps: version info, then the stability result (safety factor, minimum safety curve with
 * per-slice data, log messages), then the preprocessing output (forbidden zone, optional waternet,
 * and the slip plane definition that the model option selects). During the waternet transfer, one
 * dictionary keyed by domain line objects is shared across calls, so that waternet lines can refer
 * to head lines by integer key. Many optional numbers have a paired Specified flag that is set
 * only when the value is not almost zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Io.XmlOutput;
using Quarovan.Geo.Common.Geometry;
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.Interface
{
    /// <summary>
    /// Transfers all domain items to the corresponding XML item so it may be serialized after.
    /// </summary>
    public class FillXmlOutputFromDomain
    {
        #region CreateSTABILITYOUTPUT
        /// <summary>
        /// Creates a new FullOutputModelType from the domain output model.
        /// </summary>
        public static FullOutputModelType CreateStabilityOutput(StabilityOutputModel stabilityOutputModel)
        {
            // Each of the three fill steps below sets its own top-level property of this object,
            // so none of them reads what another one wrote.
            FullOutputModelType fullOutputModel = new FullOutputModelType();

            TransferVersionInfo(fullOutputModel);
            TransferStabilityOutput(stabilityOutputModel, fullOutputModel);
            // For a ModelOption other than Bishop, BishopExtended, UpliftVan or Spencer, this step
            // throws ArgumentException, so no model is returned even though the first two steps
            // already ran.
            TransferStabilityPreprocessingOutput(stabilityOutputModel, fullOutputModel);

            return fullOutputModel;
        }

        /// <summary>
        /// Transfers the stability preprocessing output items.
        /// </summary>
        private static void TransferStabilityPreprocessingOutput(StabilityOutputModel stabilityOutputModel,
                                                                 FullOutputModelType fullOutputModel)
        {
            // PreProcessingOutput on the domain model is dereferenced without a null check here
            // and in the steps below, so the caller must supply it.
            fullOutputModel.PreprocessingOutput = new PreprocessingOutputType();
            
            // The entry range is copied as given, with no check that XEntryMin is below XEntryMax.
            fullOutputModel.PreprocessingOutput.ForbiddenZone = new ForbiddenZonesType
                                                                    {
                                                                        XEntryMin = stabilityOutputModel.PreProcessingOutput.XEntryMin,
                                                                        XEntryMax = stabilityOutputModel.PreProcessingOutput.XEntryMax
                                                                    };

            // The waternet is optional; when the domain has none, PreprocessingOutput.Waternet
            // stays unset and no head line keys are produced.
            if (stabilityOutputModel.PreProcessingOutput.Waternet != null)
            {
                TransferWaternet(stabilityOutputModel.PreProcessingOutput.Waternet, fullOutputModel.PreprocessingOutput);
            }

            // Slip planes are transferred for every model, and an unsupported model option makes
            // this call throw.
            TransferSlipPlanes(stabilityOutputModel, fullOutputModel.PreprocessingOutput);
        }

        private static void TransferSlipPlanes(StabilityOutputModel stabilityOutputModel, PreprocessingOutputType preprocessingOutputType)
        {
            // Exactly one of the three slip plane containers is created and the other two stay
            // unset. Bishop and BishopExtended share the Bishop circle layout.
            switch (stabilityOutputModel.ModelOption)
            {
                case ModelOptions.Bishop:
                case ModelOptions.BishopExtended:
                    preprocessingOutputType.BishopCalculationCircle = new BishopCalculationCircle();
                    TransferBishopCalculationCircle(stabilityOutputModel.PreProcessingOutput.BishopCalculationCircle, preprocessingOutputType.BishopCalculationCircle);
                    break;
                case ModelOptions.UpliftVan:
                    preprocessingOutputType.UpliftVanCalculationGrid = new UpliftVanCalculationGridType();
                    TransferUpliftVanCalculationGrid(stabilityOutputModel.PreProcessingOutput.SlipPlaneUpliftVan, preprocessingOutputType.UpliftVanCalculationGrid);
                    break;
                case ModelOptions.Spencer:
                    preprocessingOutputType.SpencerSlipPlanes = new SpencerSlipPlanesType();
                    TransferSpencerSlipPlanes(stabilityOutputModel.PreProcessingOutput.SpencerSlipPlanes, preprocessingOutputType.SpencerSlipPlanes);
                    break;
                default:
                    // An unrecognised model option is rejected rather than producing output with
                    // no slip plane definition.
                    throw new ArgumentException(string.Format("Model '{0}' is not supported", stabilityOutputModel.ModelOption));
            }
        }

        /// <summary>
        /// Only the first two domain planes are used: index 0 becomes the lower plane and index 1
        /// the upper plane, and any further entries are ignored. The list itself is dereferenced,
        /// so it must not be null.
        /// </summary>
        private static void TransferSpencerSlipPlanes(IList<SpencerSlipPlane> spencerSlipPlanes, SpencerSlipPlanesType inputSpencerSlipPlanes)
        {
            // For an empty list, both LowerSlipPlane and UpperSlipPlane stay null.
            if (spencerSlipPlanes.Count > 0)
            {
                // <lower_slip_plane>
                inputSpencerSlipPlanes.LowerSlipPlane = new Point2DType[spencerSlipPlanes[0].Count];

                // The array is sized from the plane's Count and filled from Points by index,
                // copying X and Z of each point in order.
                for (int i = 0; i < spencerSlipPlanes[0].Count; i++)
                {
                    inputSpencerSlipPlanes.LowerSlipPlane[i] = new Point2DType
                                                                   {
                                                                       X = spencerSlipPlanes[0].Points[i].X,
                                                                       Z = spencerSlipPlanes[0].Points[i].Z
                                                                   };
                }

                // <upper_slip_plane>
                if (spencerSlipPlanes.Count > 1)
                {
                    // The upper plane is optional. With a single domain plane, UpperSlipPlane
                    // stays null while LowerSlipPlane is filled.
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
        /// The left and right grids are copied field by field into two separate CalculationGridType
        /// objects, bounds and point counts alike, and then the tangent line heights are copied.
        /// SlipPlaneLeftGrid, SlipPlaneRightGrid and SlipCircleTangentLine are all dereferenced
        /// without checks.
        /// </summary>
        private static void TransferUpliftVanCalculationGrid(SlipPlaneUpliftVan slipPlaneUpliftVan, UpliftVanCalculationGridType upliftVanCalculationGrid)
        {
            // <LeftGrid>
            upliftVanCalculationGrid.LeftGrid = new CalculationGridType
                                                    {
                                                        GridXLeft = slipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft,
                                                        GridXRight = slipPlaneUpliftVan.SlipPlaneLeftGrid.GridXRight,
                                                        GridZTop = slipPlaneUpliftVan.SlipPlaneLeftGrid.GridZTop,
                                                        GridZBottom = slipPlaneUpliftVan.SlipPlaneLeftGrid.GridZBottom,
                                                        GridXNumber = slipPlaneUpliftVan.SlipPlaneLeftGrid.GridXNumber,
                                                        GridZNumber = slipPlaneUpliftVan.SlipPlaneLeftGrid.GridZNumber
                                                    };

            // <RightGrid>
            upliftVanCalculationGrid.RightGrid = new CalculationGridType
                                                     {
                                                         GridXLeft = slipPlaneUpliftVan.SlipPlaneRightGrid.GridXLeft,
                                                         GridXRight = slipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight,
                                                         GridZTop = slipPlaneUpliftVan.SlipPlaneRightGrid.GridZTop,
                                                         GridZBottom = slipPlaneUpliftVan.SlipPlaneRightGrid.GridZBottom,
                                                         GridXNumber = slipPlaneUpliftVan.SlipPlaneRightGrid.GridXNumber,
                                                         GridZNumber = slipPlaneUpliftVan.SlipPlaneRightGrid.GridZNumber
                                                     };


            // <TangentLines>
            upliftVanCalculationGrid.TangentLines = new double[slipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights.Count];
            // BoundaryHeights is walked with foreach, so a separate counter places each height.
            // The array was sized to Count beforehand. For example, heights 1.5, 0.0 and -2.0 give
            // TangentLines [1.5, 0.0, -2.0] in enumeration order.
            int index = 0;
            foreach (var tangentLine in slipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights)
            {
                upliftVanCalculationGrid.TangentLines[index] = tangentLine.Height;
                ++index;
            }
        }

        /// <summary>
        /// Copies the fixed-point settings, then the grid, then the tangent line heights, into the
        /// given Bishop circle object, which the caller has already attached to the output.
        /// </summary>
        private static void TransferBishopCalculationCircle(SlipCircle slipCircle, BishopCalculationCircle bishopCalculationCircle)
        {
            bishopCalculationCircle.UseFixedPoint = slipCircle.UseFixedPoint;
            // Both coordinate Specified flags follow UseFixedPoint, so the fixed point coordinates
            // are marked as present exactly when a fixed point is in use.
            bishopCalculationCircle.FixedPointXSpecified = slipCircle.UseFixedPoint;
            bishopCalculationCircle.FixedPointZSpecified = slipCircle.UseFixedPoint;
            // FixedPoint is read only when UseFixedPoint is true, so the method does not touch it
            // when no fixed point is used.
            if (slipCircle.UseFixedPoint)
            {
                bishopCalculationCircle.FixedPointX = slipCircle.FixedPoint.XFixed;
                bishopCalculationCircle.FixedPointZ = slipCircle.FixedPoint.ZFixed;
            }

            // <Grid>
            bishopCalculationCircle.Grid = new CalculationGridType
                                               {
                                                   GridXLeft = slipCircle.SlipCircleGrid.GridXLeft,
                                                   GridXRight = slipCircle.SlipCircleGrid.GridXRight,
                                                   GridZTop = slipCircle.SlipCircleGrid.GridZTop,
                                                   GridZBottom = slipCircle.SlipCircleGrid.GridZBottom,
                                                   GridXNumber = slipCircle.SlipCircleGrid.GridXNumber,
                                                   GridZNumber = slipCircle.SlipCircleGrid.GridZNumber
                                               };


            // <TangentLines>
            bishopCalculationCircle.TangentLines = new double[slipCircle.SlipCircleTangentLine.BoundaryHeights.Count];
            // The counter fills the array in BoundaryHeights enumeration order, in the same way as
            // the tangent lines of the Uplift-Van grid.
            int index = 0;
            foreach (var tangentLine in slipCircle.SlipCircleTangentLine.BoundaryHeights)
            {
                bishopCalculationCircle.TangentLines[index] = tangentLine.Height;
                ++index;
            }
        }
        /// <summary>
        /// The key dictionary exists only for this one waternet. It gives each transferred phreatic
        /// line and head line an integer key, which waternet lines then use to point at their head
        /// line.
        /// </summary>
        private static void TransferWaternet(Waternet waternet, PreprocessingOutputType preProcessingOutput)
        {
            var keyDictionary = new Dictionary<object, int>();

            // UnitWeightWater is always marked as specified, even when its value is zero.
            var waternetType = new WaternetType
            {
                Name = waternet.Name,
                UnitWeightWaterSpecified = true,
                UnitWeightWater = waternet.UnitWeightWater
            };

            // A phreatic line is transferred only when it exists and has at least one point;
            // otherwise PhreaticLine stays unset.
            if (waternet.PhreaticLine != null && waternet.PhreaticLine.Count > 0)
            {
                // headline has points, so transfer
                waternetType.PhreaticLine = new HeadLineType();
                waternetType.PhreaticLine.WaternetLine = new Io.XmlOutput.WaternetLineType();
                CopyGeometryPointStringToWaternetLine(waternet.PhreaticLine, waternetType.PhreaticLine.WaternetLine);

                // The phreatic line is registered in the same dictionary as the head lines. A
                // waternet line whose HeadLine is this same object therefore finds it at the check
                // below, gets the phreatic key and adds no extra head line. The lookup on the next
                // line relies on AddKey having created the entry.
                InterfaceHelper.AddKey(keyDictionary, waternet.PhreaticLine);
                waternetType.PhreaticLine.Key = keyDictionary[waternet.PhreaticLine];
            }

            // HeadLines starts as an empty array rather than null, so it is never null and
            // appending missing head lines below can start from length 0.
            waternetType.HeadLines = new HeadLineType[0];
            if (waternet.HeadLineList != null && waternet.HeadLineList.Count > 0)
            {
                waternetType.HeadLines = new HeadLineType[waternet.HeadLineList.Count];
                // Head lines keep their list order, and each one gets its key through
                // TransferHeadLine as it is transferred.
                for (int i = 0; i < waternet.HeadLineList.Count; i++)
                {
                    var headLineType = new HeadLineType();

                    var headLine = waternet.HeadLineList[i];
                    TransferHeadLine(keyDictionary, headLine, headLineType);

                    waternetType.HeadLines[i] = headLineType;
                }
            }

            // Unlike HeadLines, WaternetLines stays null when the domain list is null or empty.
            if (waternet.WaternetLineList != null && waternet.WaternetLineList.Count > 0)
            {
                waternetType.WaternetLines = new WaternetTypeWaternetLine[waternet.WaternetLineList.Count];
                for (int i = 0; i < waternet.WaternetLineList.Count; i++)
                {
                    waternetType.WaternetLines[i] = new WaternetTypeWaternetLine();
                    CopyGeometryPointStringToWaternetLine(waternet.WaternetLineList[i], waternetType.WaternetLines[i]);

                    // A waternet line without a head line leaves AssociatedHeadLineSpecified at
                    // its default and gets no AssociatedHeadLine value.
                    if (waternet.WaternetLineList[i].HeadLine != null)
                    {
                        waternetType.WaternetLines[i].AssociatedHeadLineSpecified = true;

                        var headLine = waternet.WaternetLineList[i].HeadLine;
                        // A head line that a waternet line refers to, but which was neither in
                        // HeadLineList nor the phreatic line, is transferred here and appended.
                        // Once it is registered, later lines that share it find it and add
                        // nothing. For example, with HeadLineList [A] and waternet lines that
                        // refer to A, B and B, HeadLines grows from 1 to 2 only once, and both B
                        // lines get B's key.
                        if (!keyDictionary.ContainsKey(headLine))
                        {
                            // add missing headline
                            var headLineType = new HeadLineType();
                            TransferHeadLine(keyDictionary, headLine, headLineType);
                            var newLength = waternetType.HeadLines.Length + 1;
                            var headLines = waternetType.HeadLines;
                            // Array.Resize allocates a new array, copies the old items into it and
                            // updates only the local variable, so the result has to be written
                            // back to waternetType.HeadLines afterwards.
                            Array.Resize(ref headLines, newLength);
                            headLines[newLength - 1] = headLineType;
                            waternetType.HeadLines = headLines;
                        }
                        // By this point the head line is in the dictionary, either from the
                        // earlier transfer or from the append just above, so this lookup finds it.
                        waternetType.WaternetLines[i].AssociatedHeadLine = keyDictionary[headLine];
                    }
                }
            }

            // The finished waternet is attached only after all keys and associations have been
            // set.
            preProcessingOutput.Waternet = waternetType;
        }

        /// <summary>
        /// The domain line is registered before it is copied, and the key that AddKey stored is
        /// then read back into Key. Because the caller passes in its dictionary, all lines of one
        /// waternet share a single key space.
        /// </summary>
        private static void TransferHeadLine(Dictionary<object, int> keyDictionary, GeometryPointString domainHeadLine, HeadLineType inputHeadLine)
        {
            InterfaceHelper.AddKey(keyDictionary, domainHeadLine);
            inputHeadLine.WaternetLine = new Io.XmlOutput.WaternetLineType();
            CopyGeometryPointStringToWaternetLine(domainHeadLine, inputHeadLine.WaternetLine);

            inputHeadLine.Key = keyDictionary[domainHeadLine];
        }

        /// <summary>
        /// Copies the name and every point (X and Z) in index order into a new Points array sized
        /// by the point string's Count, replacing any earlier Points array.
        /// </summary>
        private static void CopyGeometryPointStringToWaternetLine(GeometryPointString geometryPointString, Io.XmlOutput.WaternetLineType inputWaternetLine)
        {
            inputWaternetLine.Name = geometryPointString.Name;
            inputWaternetLine.Points = new Point2DType[geometryPointString.Count];
            for (int i = 0; i < geometryPointString.Count; i++)
            {
                Point2D point2D = geometryPointString.Points[i];
                inputWaternetLine.Points[i] = new Point2DType
                                                  {
                                                      X = point2D.X,
                                                      Z = point2D.Z
                                                  };
            }
        }

        /// <summary>
        /// Transfers the stability output items.
        /// </summary>
        private static void TransferStabilityOutput(StabilityOutputModel stabilityOutputModel, FullOutputModelType fullOutputModel)
        {
            // These are the run's overall result values. The model option enum is converted to its
            // output counterpart by ConversionHelper.
            fullOutputModel.StabilityOutput = new StabilityOutputType
                                                  {
                                                      Succeeded = stabilityOutputModel.Succeeded,
                                                      SafetyFactor = stabilityOutputModel.SafetyFactor,
                                                      ModelOption = ConversionHelper.ConvertToOutputType(stabilityOutputModel.ModelOption),
                                                      ZValue = stabilityOutputModel.ZValue
                                                  };


            // <MINIMUM_SAFETY_CURVE>
            if (stabilityOutputModel.MinimumSlidingCurve != null)
            {
                // When the domain has no minimum sliding curve, MinimumSafetyCurve stays unset and
                // no slice data is written.
                TransferMinimumSafetyCurve(stabilityOutputModel.MinimumSlidingCurve, fullOutputModel.StabilityOutput);
            }

            // <LOGMESSAGES>
            if (stabilityOutputModel.LogMessages.Count > 0)
            {
                // LogMessages is dereferenced without a null check. An empty list leaves Messages
                // null rather than an empty array.
                TransferLogMessages(stabilityOutputModel.LogMessages, fullOutputModel.StabilityOutput);
            }
        }


        /// <summary>
        /// Transfers the log messages.
        /// </summary>
        /// <param name="logMessages">The log messages.</param>
        /// <param name="stabilityOutput">The stability output.</param>
        private static void TransferLogMessages(List<LogMessage> logMessages, StabilityOutputType stabilityOutput)
        {
            // Messages keep the order of the list, and each message type is mapped through
            // ConversionHelper.
            stabilityOutput.Messages = new MessagesTypeMessage[logMessages.Count];

            int i = 0;
            foreach (LogMessage logMessage in logMessages)
            {
                stabilityOutput.Messages[i] = new MessagesTypeMessage
                                                  {
                                                      Message = logMessage.Message,
                                                      MessageType = ConversionHelper.ConvertToOutputType(logMessage.MessageType)
                                                  };
                ++i;
            }
        }

        /// <summary>
        /// Transfers the stability minimum safety curve items.
        /// </summary>
        private static void TransferMinimumSafetyCurve(SlidingCurve domainSlidingCurve, StabilityOutputType stabilityOutput)
        {
            // The concrete curve type decides which output subtype is built, whether circle, dual
            // circle or plane. Each branch also sets only its own fields.
            if (domainSlidingCurve is SlidingCircle)
            {
                SlidingCircle slidingCircle = (SlidingCircle)domainSlidingCurve;
                // DrivingMoment and ResistingMoment are always written. Each other moment gets a
                // Specified flag that is true only when the value is not almost zero: for example,
                // a LoadMoment of 0.0 gives LoadMomentSpecified false, and 12.5 gives true.
                stabilityOutput.MinimumSafetyCurve = new SlidingCircleMinimumSafetyCurveType
                                                         {
                                                             Center = new Point2DType { X = slidingCircle.CircleCenterX, Z = slidingCircle.CircleCenterY },
                                                             Radius = slidingCircle.Radius,
                                                             DrivingMoment = slidingCircle.DrivingMoment,
                                                             ResistingMoment = slidingCircle.ResistingMoment,
                                                             LoadMomentSpecified = !slidingCircle.LoadMoment.AlmostZero(),
                                                             LoadMoment = slidingCircle.LoadMoment,
                                                             EarthquakeMomentSpecified = !slidingCircle.EarthquakeMoment.AlmostZero(),
                                                             EarthquakeMoment = slidingCircle.EarthquakeMoment,
                                                             HorizontalEarthquakeMomentSpecified = !slidingCircle.HorizontalEarthquakeMoment.AlmostZero(),
                                                             HorizontalEarthquakeMoment = slidingCircle.HorizontalEarthquakeMoment,
                                                             VerticalEarthquakeMomentSpecified = !slidingCircle.VerticalEarthquakeMoment.AlmostZero(),
                                                             VerticalEarthquakeMoment = slidingCircle.VerticalEarthquakeMoment,
                                                             FreeWaterEarthquakeMomentSpecified = !slidingCircle.FreeWaterEarthquakeMoment.AlmostZero(),
                                                             FreeWaterEarthquakeMoment = slidingCircle.FreeWaterEarthquakeMoment,
                                                             NonIteratedResistingMomentSpecified = !slidingCircle.ResistingMomentUniterated.AlmostZero(),
                                                             NonIteratedResistingMoment = slidingCircle.ResistingMomentUniterated,
                                                             SoilMomentSpecified = !slidingCircle.SoilMoment.AlmostZero(),
                                                             SoilMoment = slidingCircle.SoilMoment,
                                                             WaterMomentSpecified = !slidingCircle.WaterMoment.AlmostZero(),
                                                             WaterMoment = slidingCircle.WaterMoment,
                                                             NailMomentSpecified = !slidingCircle.NailMoment.AlmostZero(),
                                                             NailMoment = slidingCircle.NailMoment,
                                                             GeoTextileMomentSpecified = !slidingCircle.GeotextileMoment.AlmostZero(),
                                                             GeoTextileMoment = slidingCircle.GeotextileMoment
                                                         };
            }
            else if (domainSlidingCurve is SlidingDualCircle)
            {
                SlidingDualCircle slidingDualCircle = (SlidingDualCircle)domainSlidingCurve;
                // Centers, radii and TangentLine are always set. Moments and forces are flagged as
                // specified only when they are not almost zero. The iterated forces come from
                // PassiveForce, ActiveForce and HorizontalForce, and the non-iterated ones from
                // the properties with the 0 suffix.
                stabilityOutput.MinimumSafetyCurve = new DualSlidingCircleMinimumSafetyCurveType
                                                         {
                                                             ActiveCircleCenter = new Point2DType
                                                                                      {
                                                                                          X = slidingDualCircle.ActiveCircle.X,
                                                                                          Z = slidingDualCircle.ActiveCircle.Z
                                                                                      },
                                                             PassiveCircleCenter = new Point2DType
                                                                                       {
                                                                                           X = slidingDualCircle.PassiveCircle.X,
                                                                                           Z = slidingDualCircle.PassiveCircle.Z
                                                                                       },
                                                             ActiveCircleRadius = slidingDualCircle.ActiveRadius,
                                                             PassiveCircleRadius = slidingDualCircle.PassiveRadius,
                                                             TangentLine = slidingDualCircle.TangentLine,
                                                             NailMomentSpecified = !slidingDualCircle.NailMoment.AlmostZero(),
                                                             NailMoment = slidingDualCircle.NailMoment,
                                                             GeoTextileMomentSpecified = !slidingDualCircle.GeotextileMoment.AlmostZero(),
                                                             GeoTextileMoment = slidingDualCircle.GeotextileMoment,
                                                             ResistingPassiveMomentSpecified = !slidingDualCircle.ResistingMomentPassive.AlmostZero(),
                                                             ResistingPassiveMoment = slidingDualCircle.ResistingMomentPassive,
                                                             ResistingActiveMomentSpecified = !slidingDualCircle.ResistingMomentActive.AlmostZero(),
                                                             ResistingActiveMoment = slidingDualCircle.ResistingMomentActive,
                                                             DrivingPassiveMomentSpecified = !slidingDualCircle.DrivingMomentPassive.AlmostZero(),
                                                             DrivingPassiveMoment = slidingDualCircle.DrivingMomentPassive,
                                                             DrivingActiveMomentSpecified = !slidingDualCircle.DrivingMomentActive.AlmostZero(),
                                                             DrivingActiveMoment = slidingDualCircle.DrivingMomentActive,
                                                             IteratedPassiveForceSpecified = !slidingDualCircle.PassiveForce.AlmostZero(),
                                                             IteratedPassiveForce = slidingDualCircle.PassiveForce,
                                                             IteratedActiveForceSpecified = !slidingDualCircle.ActiveForce.AlmostZero(),
                                                             IteratedActiveForce = slidingDualCircle.ActiveForce,
                                                             IteratedHorizontalForceSpecified = !slidingDualCircle.HorizontalForce.AlmostZero(),
                                                             IteratedHorizontalForce = slidingDualCircle.HorizontalForce,
                                                             NonIteratedPassiveForceSpecified = !slidingDualCircle.PassiveForce0.AlmostZero(),
                                                             NonIteratedPassiveForce = slidingDualCircle.PassiveForce0,
                                                             NonIteratedActiveForceSpecified = !slidingDualCircle.ActiveForce0.AlmostZero(),
                                                             NonIteratedActiveForce = slidingDualCircle.ActiveForce0,
                                                             NonIteratedHorizontalForceSpecified = !slidingDualCircle.HorizontalForce0.AlmostZero(),
                                                             NonIteratedHorizontalForce = slidingDualCircle.HorizontalForce0
                                                         };
            }
            else if (domainSlidingCurve is SlidingPlane)
            {
                SlidingPlane slidingPlane = (SlidingPlane)domainSlidingCurve;
                // The point array is sized from SpencerSlipPlane.Count and then filled by a
                // foreach with a running index. Each point is written through a cast back to the
                // plane type, because MinimumSafetyCurve is held as the shared base type.
                stabilityOutput.MinimumSafetyCurve = new SlidingPlaneMinimumSafetyCurveType
                                                         {
                                                             SpencerSlipPlane = new Point2DType[slidingPlane.SpencerSlipPlane.Count]
                                                         };
                int i = 0;
                foreach (var point in slidingPlane.SpencerSlipPlane)
                {
                    ((SlidingPlaneMinimumSafetyCurveType)stabilityOutput.MinimumSafetyCurve).SpencerSlipPlane[i] = new Point2DType
                                                                                                                  {
                                                                                                                      X = point.X,
                                                                                                                      Z = point.Z
                                                                                                                  };
                    ++i;
                }
            }

            // Must run after the branch above, because it writes the safety factor and slices into
            // the MinimumSafetyCurve object that the branch created.
            TransferCommonMinimumSafetyCurveItems(domainSlidingCurve, stabilityOutput.MinimumSafetyCurve);
        }
        /// <summary>
        /// Transfers all common slice items
        /// </summary>
        private static void TransferCommonMinimumSafetyCurveItems(SlidingCurve domainSlidingCurve, MinimumSafetyCurveBaseType minimumSafetyCurve)
        {
            // This is the safety factor of this specific curve, which is stored apart from the
            // overall SafetyFactor in StabilityOutputType.
            minimumSafetyCurve.SafetyFactor = domainSlidingCurve.SafetyFactor;

            // Slices are written in enumeration order into an array sized to Slices.Count, each
            // one copied field by field.
            minimumSafetyCurve.Slices = new MinimumSafetyCurveBaseTypeSlice[domainSlidingCurve.Slices.Count];
            int index = 0;
            foreach (Slice slice in domainSlidingCurve.Slices)
            {
                // Several names swap between domain and output. CohesionInput takes Cohesion while
                // Cohesion takes CohesionOutput, FrictionAngleInput takes Phi, YieldStress takes
                // PGrens, DilatancyInput takes Dilatancy, and PorePressure takes PoreOnSurface.
                // Optional stresses, factors and resultants are flagged as specified only when
                // they are not almost zero.
                minimumSafetyCurve.Slices[index] = new MinimumSafetyCurveBaseTypeSlice
                {
                    Name = slice.Name,
                    BottomLeftPoint = new Point2DType { X = slice.BottomLeftX, Z = slice.BottomLeftZ },
                    BottomRightPoint = new Point2DType { X = slice.BottomRightX, Z = slice.BottomRightZ },
                    TopLeftPoint = new Point2DType { X = slice.TopLeftX, Z = slice.TopLeftZ },
                    TopRightPoint = new Point2DType { X = slice.TopRightX, Z = slice.TopRightZ },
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
                // Advances the slot for the next slice, keeping the output array aligned with the
                // enumeration order of Slices.
                ++index;
            }
        }
        /// <summary>
        /// The calculated cohesion is passed on only for the CPhi shear strength model. For any
        /// other model, NaN is written instead of CohesionCalculated, so a slice with a different
        /// model gets CohesionCalculated = NaN whatever the domain holds.
        /// </summary>
        private static double GetCalculatedCohesion(Slice slice)
        {
            if (slice.ShearStrengthModel != ShearStrengthModel.CPhi)
            {
                return double.NaN;
            }

            return slice.CohesionCalculated;
        }

        /// <summary>
        /// Transfers the version info.
        /// </summary>
        /// <param name="outputModelType">Type of the output model.</param>
        private static void TransferVersionInfo(FullOutputModelType outputModelType)
        {
            // FileVersion is fixed at 100. The assembly name and version come from the assembly
            // that contains this class, so they describe the interface library that writes the
            // output, not the caller.
            outputModelType.VersionInfo = new VersionInfoType
                                              {
                                                  FileVersion = 100,
                                                  AssemblyName = Assembly.GetExecutingAssembly().GetName().Name,
                                                  AssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString()
                                              };
        }
        #endregion CreateSTABILITYOUTPUT
    }
}
