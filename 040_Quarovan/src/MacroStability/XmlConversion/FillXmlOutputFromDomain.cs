/*
 * Converts a finished macro-stability result (StabilityOutputModel) into the XML output object
 * tree (FullOutputModelType). CreateStabilityOutput is the only public entry point. It fills
 * version info first, then the calculation results (safety factor, messages, minimum safety curve
 * with its slices, and the calculated slip planes for the chosen model), then the preprocessing
 * output (forbidden entry zone, optional waternet, and the slip plane search settings). The
 * waternet transfer shares one key dictionary across the phreatic line, head lines and waternet
 * lines, so a head line reached in several ways gets a single key. Model options other than
 * Bishop, Fellenius, UpliftVan and Spencer make the preprocessing step throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;
using Quarovan.MacroStability.Io;
using Quarovan.MacroStability.Io.XmlOutput;

namespace Quarovan.MacroStability.XmlConversion
{
	/// <summary>
	/// Holds no fields, so every call builds a new output tree from its argument alone. The private
	/// Transfer methods each fill one branch of that tree and are only reached through
	/// CreateStabilityOutput.
	/// </summary>
	public class FillXmlOutputFromDomain
    {
        #region public methods

        /// <summary>
        /// Builds and returns a new output model. The input must carry a non-null
        /// PreProcessingOutput and LogMessages, because both are dereferenced without checks. An
        /// unsupported ModelOption throws ArgumentException from the preprocessing step, so the
        /// caller gets no partially filled model back.
        /// </summary>
        public static FullOutputModelType CreateStabilityOutput(StabilityOutputModel stabilityOutputModel)
        {
            // Every branch below is attached to this new instance, so nothing from an earlier call
            // can leak into the result.
            var fullOutputModel = new FullOutputModelType();

            // The three steps write separate properties of the output model. Preprocessing runs
            // last, so an ArgumentException for an unknown model option is raised only after the
            // result sections have been built, and those sections are then discarded along with
            // the exception.
            TransferVersionInfo(fullOutputModel);
            TransferStabilityOutput(stabilityOutputModel, fullOutputModel);
            TransferStabilityPreprocessingOutput(stabilityOutputModel, fullOutputModel);

            return fullOutputModel;
        }

        #endregion public methods

        #region private methods

        #region Transfer preprocessing output

        /// <summary>
        /// Rebuilds PreprocessingOutput from the domain preprocessing data: the forbidden entry
        /// zone, the optional waternet, and the slip plane search definition that matches the model
        /// option.
        /// </summary>
        private static void TransferStabilityPreprocessingOutput(StabilityOutputModel stabilityOutputModel, FullOutputModelType fullOutputModel)
        {
            // A new PreprocessingOutputType is assigned here, replacing any earlier value.
            // TransferWaternet and TransferSlipPlanes add to this instance, so it has to exist
            // before either of them runs.
            fullOutputModel.PreprocessingOutput = new PreprocessingOutputType
                                                  {
                                                        ForbiddenZone = new ForbiddenZonesType
                                                                        {
                                                                            XEntryMin = stabilityOutputModel.PreProcessingOutput.XEntryMin,
                                                                            XEntryMax = stabilityOutputModel.PreProcessingOutput.XEntryMax
                                                                        }
                                                  };

            // The waternet is optional. When it is null, PreprocessingOutput.Waternet is left
            // unset rather than filled with an empty waternet.
            if (stabilityOutputModel.PreProcessingOutput.Waternet != null)
            {
                TransferWaternet(stabilityOutputModel.PreProcessingOutput.Waternet, fullOutputModel.PreprocessingOutput);
            }

            // Runs whether or not a waternet was present, and throws for model options it does not
            // handle.
            TransferSlipPlanes(stabilityOutputModel, fullOutputModel.PreprocessingOutput);
        }

        /// <summary>
        /// Chooses which slip plane search definition to write from ModelOption. Exactly one of
        /// BishopCalculationCircle, UpliftVanCalculationGrid or SpencerSlipPlanes is created, and
        /// the other two stay unset.
        /// </summary>
        private static void TransferSlipPlanes(StabilityOutputModel stabilityOutputModel, PreprocessingOutputType preprocessingOutputType)
        {
            switch (stabilityOutputModel.ModelOption)
            {
                // Bishop and Fellenius share the same circle-grid definition, so both fall through
                // to one branch.
                case ModelOptions.Bishop:
                case ModelOptions.Fellenius:
                    preprocessingOutputType.BishopCalculationCircle = new BishopCalculationCircle();
                    TransferBishopCalculationCircle(stabilityOutputModel.PreProcessingOutput.BishopCalculationCircle, preprocessingOutputType.BishopCalculationCircle);
                    break;
                // Uplift-Van reads SlipPlaneUpliftVan, which holds a left grid, a right grid and
                // tangent lines.
                case ModelOptions.UpliftVan:
                    preprocessingOutputType.UpliftVanCalculationGrid = new UpliftVanCalculationGridType();
                    TransferUpliftVanCalculationGrid(stabilityOutputModel.PreProcessingOutput.SlipPlaneUpliftVan, preprocessingOutputType.UpliftVanCalculationGrid);
                    break;
                // Spencer reads a list of explicit slip planes instead of a grid.
                case ModelOptions.Spencer:
                    preprocessingOutputType.SpencerSlipPlanes = new SpencerSlipPlanesType();
                    TransferSpencerSlipPlanes(stabilityOutputModel.PreProcessingOutput.SpencerSlipPlanes, preprocessingOutputType.SpencerSlipPlanes);
                    break;
                default:
                    // Any other option is rejected here. TransferStabilityOutput, by contrast,
                    // just skips unknown options.
                    throw new ArgumentException(string.Format("Model '{0}' is not supported", stabilityOutputModel.ModelOption));
            }
        }

        /// <summary>
        /// Maps the Spencer slip plane list by position: entry 0 becomes LowerSlipPlane and entry 1
        /// becomes UpperSlipPlane. Any further entries are ignored. Each point keeps only X and Z,
        /// copied from CalcPoints.
        /// </summary>
        private static void TransferSpencerSlipPlanes(IList<SpencerSlipPlane> spencerSlipPlanes, SpencerSlipPlanesType inputSpencerSlipPlanes)
        {
            // An empty list leaves both LowerSlipPlane and UpperSlipPlane unset. The list itself
            // must not be null, because Count is read directly.
            if (spencerSlipPlanes.Count > 0)
            {
                // The array length comes from the plane's Count, and the loop then reads
                // CalcPoints up to that same count. CalcPoints must therefore hold at least Count
                // points.
                inputSpencerSlipPlanes.LowerSlipPlane = new Point2DType[spencerSlipPlanes[0].Count];
                for (int i = 0; i < spencerSlipPlanes[0].Count; i++)
                {
                    inputSpencerSlipPlanes.LowerSlipPlane[i] = new Point2DType
                                                               {
                                                                   X = spencerSlipPlanes[0].CalcPoints[i].X,
                                                                   Z = spencerSlipPlanes[0].CalcPoints[i].Z
                                                               };
                }

                // With exactly one plane, only LowerSlipPlane is written and UpperSlipPlane stays
                // unset.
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
        /// Copies the Uplift-Van search settings. The left and right grids are copied field by
        /// field (X range, Z range and point counts per direction), and the tangent line heights
        /// are flattened into a plain array of doubles.
        /// </summary>
        private static void TransferUpliftVanCalculationGrid(SlipPlaneUpliftVan slipPlaneUpliftVan, UpliftVanCalculationGridType upliftVanCalculationGrid)
        {

            // The left and right grids are built the same way from SlipPlaneLeftGrid and
            // SlipPlaneRightGrid. Both must be non-null.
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

            // The array is sized from BoundaryHeights.Count and then filled in enumeration order.
            // For example, three TangentLine entries with heights -2, -4 and -6 become [-2, -4,
            // -6].
            upliftVanCalculationGrid.TangentLines = new double[slipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights.Count];
            int i = 0;
            foreach (TangentLine tangentLine in slipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights)
            {
                upliftVanCalculationGrid.TangentLines[i] = tangentLine.Height;
                i++;
            }
        }

        /// <summary>
        /// Copies the Bishop/Fellenius circle search settings: the optional fixed point, the centre
        /// grid and the tangent line heights.
        /// </summary>
        private static void TransferBishopCalculationCircle(SlipCircle slipCircle, BishopCalculationCircle bishopCalculationCircle)
        {
            // UseFixedPoint drives all three flags. When it is false, FixedPointX and FixedPointZ
            // are marked as unspecified and keep their default values.
            bishopCalculationCircle.UseFixedPoint = slipCircle.UseFixedPoint;
            bishopCalculationCircle.FixedPointXSpecified = slipCircle.UseFixedPoint;
            bishopCalculationCircle.FixedPointZSpecified = slipCircle.UseFixedPoint;

            // FixedPoint is read only when UseFixedPoint is true, so its contents are not touched
            // in the other case.
            if (slipCircle.UseFixedPoint)
            {
                bishopCalculationCircle.FixedPointX = slipCircle.FixedPoint.XFixed;
                bishopCalculationCircle.FixedPointZ = slipCircle.FixedPoint.ZFixed;
            }

            // The grid is copied member by member from SlipCircleGrid, which must be non-null.
            bishopCalculationCircle.Grid = new CalculationGridType
            {
                GridXLeft = slipCircle.SlipCircleGrid.GridXLeft,
                GridXRight = slipCircle.SlipCircleGrid.GridXRight,
                GridZTop = slipCircle.SlipCircleGrid.GridZTop,
                GridZBottom = slipCircle.SlipCircleGrid.GridZBottom,
                GridXNumber = slipCircle.SlipCircleGrid.GridXNumber,
                GridZNumber = slipCircle.SlipCircleGrid.GridZNumber,
            };

            // Tangent heights are written in the order BoundaryHeights enumerates them, with the
            // array length equal to its Count.
            bishopCalculationCircle.TangentLines = new double[slipCircle.SlipCircleTangentLine.BoundaryHeights.Count];
            int i = 0;
            foreach (TangentLine tangentLine in slipCircle.SlipCircleTangentLine.BoundaryHeights)
            {
                bishopCalculationCircle.TangentLines[i] = tangentLine.Height;
                i++;
            }
        }
        
        /// <summary>
        /// Converts the domain waternet into WaternetType. keyDictionary assigns each phreatic line
        /// and head line an integer key, and waternet lines then point at their head line through
        /// that key. A head line that is referenced by a waternet line but missing from
        /// HeadLineList is added to HeadLines on demand. This keeps every AssociatedHeadLine value
        /// matching the Key of some head line entry.
        /// </summary>
        private static void TransferWaternet(Waternet waternet, PreprocessingOutputType preProcessingOutput)
        {
            // The dictionary lives only for this one call, so keys are unique within a single
            // waternet. Objects are looked up by their own equality, which means the same head
            // line object reached by two routes resolves to the same key.
            var keyDictionary = new Dictionary<object, int>();

            // UnitWeightWaterSpecified is always true, so the unit weight is always flagged as
            // present.
            var inputWaternet = new WaternetType
                                {
                                    Name = waternet.Name,
                                    UnitWeightWaterSpecified = true,
                                    UnitWeightWater = waternet.UnitWeightWater
                                };

            // A phreatic line that is null or has no points is left out entirely, and
            // inputWaternet.PhreaticLine then stays unset.
            if (waternet.PhreaticLine != null && waternet.PhreaticLine.Count > 0)
            {
                inputWaternet.PhreaticLine = new HeadLineType
                {
                    WaternetLine = new WaternetLineType()
                };
                CopyGeometryPointStringToWaternetLine(waternet.PhreaticLine, inputWaternet.PhreaticLine.WaternetLine);

                // The phreatic line gets its key from the same dictionary as the head lines. If a
                // waternet line later refers to the phreatic line object, the ContainsKey check
                // finds it, and no duplicate head line is added. The indexer on the next line
                // throws KeyNotFoundException unless AddKey stored an entry.
                XmlConversionHelper.AddKey(keyDictionary, waternet.PhreaticLine);
                inputWaternet.PhreaticLine.Key = keyDictionary[waternet.PhreaticLine];
            }

            // Starts as an empty array rather than null. The on-demand growth further down reads
            // HeadLines.Length, which would fail on null, and the output always carries a
            // HeadLines array even when there are none.
            inputWaternet.HeadLines = new HeadLineType[0];
            if (waternet.HeadLineList != null && waternet.HeadLineList.Count > 0)
            {
                inputWaternet.HeadLines = new HeadLineType[waternet.HeadLineList.Count];

                for (var i = 0; i < waternet.HeadLineList.Count; i++)
                {
                    HeadLine waternetHeadLine = waternet.HeadLineList[i];
                    var inputHeadLine = new HeadLineType();
                    // Each listed head line gets a key and its points copied. The array keeps the
                    // same order as HeadLineList.
                    TransferHeadLine(keyDictionary, waternetHeadLine, inputHeadLine);
                    inputWaternet.HeadLines[i] = inputHeadLine;
                }
            }

            // With no waternet lines, WaternetLines is left unset, not set to an empty array as
            // HeadLines is.
            if (waternet.WaternetLineList != null && waternet.WaternetLineList.Count > 0)
            {
                inputWaternet.WaternetLines = new WaternetTypeWaternetLine[waternet.WaternetLineList.Count];

                for (var i = 0; i < waternet.WaternetLineList.Count; i++)
                {
                    inputWaternet.WaternetLines[i] = new WaternetTypeWaternetLine();
                    CopyGeometryPointStringToWaternetLine(waternet.WaternetLineList[i],inputWaternet.WaternetLines[i]);

                    // AssociatedHeadLineSpecified is set only for lines that have a head line.
                    // Lines without one carry no association.
                    if (waternet.WaternetLineList[i].HeadLine != null)
                    {
                        inputWaternet.WaternetLines[i].AssociatedHeadLineSpecified = true;

                        GeometryPointString waternetLineHeadLine = waternet.WaternetLineList[i].HeadLine;

                        // This covers a head line that appeared neither in HeadLineList nor as the
                        // phreatic line. It is converted now so the reference below can resolve.
                        if (!keyDictionary.ContainsKey(waternetLineHeadLine))
                        {
                            var headLine = new HeadLineType();
                            TransferHeadLine(keyDictionary, waternetLineHeadLine, headLine);
                            // Grows HeadLines by one element for each unseen head line. For
                            // example, with 2 listed head lines and a waternet line pointing to a
                            // third, the array becomes length 3 and the new entry sits at index 2.
                            int extendedSize = inputWaternet.HeadLines.Length + 1;
                            HeadLineType[] headLines = inputWaternet.HeadLines;
                            // Array.Resize replaces the referenced array with a longer copy. That
                            // is why a local is resized and then assigned back to the property.
                            Array.Resize(ref headLines, extendedSize);
                            headLines[extendedSize - 1] = headLine;
                            inputWaternet.HeadLines = headLines;
                        }

                        // By this point the head line is in the dictionary, either from an earlier
                        // transfer or from the branch just above, so the indexer succeeds.
                        inputWaternet.WaternetLines[i].AssociatedHeadLine = keyDictionary[waternetLineHeadLine];
                    }
                }
            }

            // Attaches the finished waternet only after all lines are converted.
            preProcessingOutput.Waternet = inputWaternet;
        }

        /// <summary>
        /// Registers the head line in the shared key dictionary, then fills inputHeadLine with its
        /// points and that key. Calling it for an object already registered depends on how AddKey
        /// treats duplicates.
        /// </summary>
        private static void TransferHeadLine(Dictionary<object, int> keyDictionary, GeometryPointString domainHeadLine, HeadLineType inputHeadLine)
        {
            XmlConversionHelper.AddKey(keyDictionary, domainHeadLine);
            inputHeadLine.WaternetLine = new WaternetLineType();
            CopyGeometryPointStringToWaternetLine(domainHeadLine, inputHeadLine.WaternetLine);
            // The key is read after AddKey, so the head line carries the dictionary's value for
            // it.
            inputHeadLine.Key = keyDictionary[domainHeadLine];
        }

        /// <summary>
        /// Copies the name and points of a domain line into an XML line, keeping only X and Z of
        /// each point. Phreatic lines, head lines and waternet lines all go through this method.
        /// </summary>
        private static void CopyGeometryPointStringToWaternetLine(GeometryPointString geometryPointString, WaternetLineType inputWaternetLine)
        {
            inputWaternetLine.Name = geometryPointString.Name;
            // The array length comes from Count, and Points is indexed up to that count, so the
            // two must agree.
            inputWaternetLine.Points = new Point2DType[geometryPointString.Count];

            for (var i = 0; i < geometryPointString.Count; i++)
            {
                inputWaternetLine.Points[i] = new Point2DType
                {
                    X = geometryPointString.Points[i].X,
                    Z = geometryPointString.Points[i].Z,
                };
            }
        }

        #endregion Transfer preprocessing output

        #region Transfer region stability output

        /// <summary>
        /// Builds StabilityOutput from the calculation result. The summary values are always
        /// written. The minimum safety curve and the messages are added only when present, and the
        /// calculated slip planes are written by a model-specific method.
        /// </summary>
        private static void TransferStabilityOutput(StabilityOutputModel stabilityOutputModel, FullOutputModelType fullOutputModel)
        {
            // ModelOption is converted from the domain enum to the XML enum by ConversionHelper.
            // The remaining values are copied unchanged.
            fullOutputModel.StabilityOutput = new StabilityOutputType
                                                {
                                                    Succeeded = stabilityOutputModel.Succeeded,
                                                    SafetyFactor = stabilityOutputModel.SafetyFactor,
                                                    ModelOption = ConversionHelper.ConvertToOutputType( stabilityOutputModel.ModelOption),
                                                    ZValue = stabilityOutputModel.ZValue,
                                                };
            // With no minimum sliding curve, MinimumSafetyCurve is not assigned by this method.
            if(stabilityOutputModel.MinimumSlidingCurve != null)
            {
                TransferMinimumSafetyCurve(stabilityOutputModel.MinimumSlidingCurve, fullOutputModel.StabilityOutput);
            }
            // LogMessages must be non-null because Count is read directly. An empty list leaves
            // Messages unset instead of writing an empty array.
            if(stabilityOutputModel.LogMessages.Count > 0)
            {
                TransferLogMessages(stabilityOutputModel.LogMessages, fullOutputModel.StabilityOutput);
            }

            // Fellenius has no case here, so no calculated slip planes are written for it. Options
            // outside the listed ones are skipped without an error.
            switch (stabilityOutputModel.ModelOption)
            {
                case ModelOptions.Bishop:
                    TransferBishopCalculatedSlipPlanes(stabilityOutputModel.CalculatedSlipPlanes, fullOutputModel.StabilityOutput);
                    break;
                case ModelOptions.UpliftVan:
                    TransferUpliftVanCalculatedSlipPlanes(stabilityOutputModel.CalculatedSlipPlanes, fullOutputModel.StabilityOutput);
                    break;
                case ModelOptions.Spencer:
                    TransferSpencerCalculatedSlipPlanes(stabilityOutputModel.CalculatedSlipPlanes, fullOutputModel.StabilityOutput);
                    break;
            }
        }

        /// <summary>
        /// Writes every Spencer calculated slip plane with its safety factor and point list. It
        /// returns without writing when the list is null, empty, or its first element is not a
        /// SpencerCalculatedSlipPlane.
        /// </summary>
        private static void TransferSpencerCalculatedSlipPlanes(List<ICalculatedSlipPlane> calculatedSlipPlanes, StabilityOutputType stabilityOutput)
        {
            if (calculatedSlipPlanes == null ||
                calculatedSlipPlanes.Count <= 0)
            {
                return;
            }
            // Only the first element's type is checked. The typed foreach below casts every
            // element, so a later element of another type raises InvalidCastException.
            if (!(calculatedSlipPlanes[0] is SpencerCalculatedSlipPlane))
            {
                return;
            }
            stabilityOutput.SpencerCalculatedSlipPlanes = new SpencerCalculatedSlipPlaneType[calculatedSlipPlanes.Count];

            int i = 0;
            // The loop variable's declared type makes the foreach cast each ICalculatedSlipPlane
            // to SpencerCalculatedSlipPlane.
            foreach (SpencerCalculatedSlipPlane slipPlane in calculatedSlipPlanes)
            {
                stabilityOutput.SpencerCalculatedSlipPlanes[i] = new SpencerCalculatedSlipPlaneType
                                                                {
                                                                    SlipPlane = new SpencerCalculatedSlipPlaneTypeSlipPlane(),
                                                                    SafetyFactor = slipPlane.SafetyFactor,
                                                                };
                // Sized from SlipPlane.Count and filled by enumeration. For example, 4 points give
                // Points[0] to Points[3] with only X and Z kept.
                stabilityOutput.SpencerCalculatedSlipPlanes[i].SlipPlane.Points = new Point2DType[slipPlane.SlipPlane.Count];
                int j = 0;
                foreach (Point2D point in slipPlane.SlipPlane)
                {
                    stabilityOutput.SpencerCalculatedSlipPlanes[i].SlipPlane.Points[j] = new Point2DType
                                                                                        {
                                                                                            X = point.X,
                                                                                            Z = point.Z
                                                                                        };
                    j++;
                }

                i++;
            }
        }

        /// <summary>
        /// Writes each Uplift-Van calculated slip plane as two circle centres, a tangent height and
        /// a safety factor. It uses the same early returns and first-element type check as the
        /// Spencer and Bishop variants.
        /// </summary>
        private static void TransferUpliftVanCalculatedSlipPlanes(List<ICalculatedSlipPlane> calculatedSlipPlanes, StabilityOutputType stabilityOutput)
        {
            if (calculatedSlipPlanes == null ||
                calculatedSlipPlanes.Count <= 0)
            {
                return;
            }
            // As with Spencer, the typed foreach below throws InvalidCastException if a later
            // element is not an UpliftVanCalculatedSlipPlane.
            if (!(calculatedSlipPlanes[0] is UpliftVanCalculatedSlipPlane))
            {
                return;
            }
            stabilityOutput.UpliftVanCalculatedSlipPlanes = new UpliftVanCalculatedSlipPlaneType[calculatedSlipPlanes.Count];

            int i = 0;
            foreach (UpliftVanCalculatedSlipPlane slipPlane in calculatedSlipPlanes)
            {
                // Each entry lands at the same index as in the source list, so result order
                // follows calculation order.
                stabilityOutput.UpliftVanCalculatedSlipPlanes[i] = new UpliftVanCalculatedSlipPlaneType
                                                                   {
                                                                       LeftCenter = new Point2DType
                                                                                    {
                                                                                        X = slipPlane.LeftCenter.X,
                                                                                        Z = slipPlane.LeftCenter.Z
                                                                                    },
                                                                   RightCenter = new Point2DType
                                                                                    {
                                                                                        X = slipPlane.RightCenter.X,
                                                                                        Z = slipPlane.RightCenter.Z
                                                                                    },
                                                                   TangentHeight = slipPlane.TangentHeight,
                                                                   SafetyFactor = slipPlane.SafetyFactor,
                                                                   };

                i++;
            }
        }
        /// <summary>
        /// Writes each Bishop calculated slip plane as a centre, radius and safety factor. It
        /// returns without writing when the list is null, empty, or its first element is not a
        /// BishopCalculatedSlipPlane.
        /// </summary>
        private static void TransferBishopCalculatedSlipPlanes(List<ICalculatedSlipPlane> calculatedSlipPlanes, StabilityOutputType stabilityOutput)
        {
            if (calculatedSlipPlanes == null ||
                calculatedSlipPlanes.Count <= 0)
            {
                return;
            }
            if (!(calculatedSlipPlanes[0] is BishopCalculatedSlipPlane))
            {
                return;
            }
            stabilityOutput.BishopCalculatedSlipPlanes = new BishopCalculatedSlipPlaneType[calculatedSlipPlanes.Count];

            int i = 0;
            foreach (BishopCalculatedSlipPlane slipPlane in calculatedSlipPlanes)
            {
                // Only X and Z of the centre are carried over, together with Radius and
                // SafetyFactor.
                stabilityOutput.BishopCalculatedSlipPlanes[i] = new BishopCalculatedSlipPlaneType
                                                                {
                                                                    Center = new Point2DType
                                                                                {
                                                                                    X = slipPlane.Center.X,
                                                                                    Z = slipPlane.Center.Z
                                                                                },
                                                                    Radius = slipPlane.Radius,
                                                                    SafetyFactor = slipPlane.SafetyFactor,
                                                                };

                i++;
            }
        }
        /// <summary>
        /// Copies each log message text and converts its type with ConversionHelper. The output
        /// array keeps the same order and length as the input list.
        /// </summary>
        private static void TransferLogMessages(List<Geo.Common.Standard.LogMessage> logMessages, StabilityOutputType stabilityOutput)
        {
            // The caller calls this only with a non-empty list, so Messages is never assigned an
            // empty array from here.
            stabilityOutput.Messages = new MessagesTypeMessage[logMessages.Count];

            int i = 0;
            foreach (Geo.Common.Standard.LogMessage logMessage in logMessages)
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
        /// Writes the minimum safety curve as one of three XML shapes, chosen by the curve's
        /// runtime type: single circle, dual circle, or plane. Each shape-specific branch runs
        /// first, and TransferCommonMinimumSafetyCurveItems then adds the safety factor and slices
        /// that all shapes share.
        /// </summary>
        private static void TransferMinimumSafetyCurve(SlidingCurve domainSlidingCurve, StabilityOutputType stabilityOutput)
        {
            // The type tests run in order and the first match wins.
            if (domainSlidingCurve is SlidingCircle)
            {
                var circle = (SlidingCircle)domainSlidingCurve;

                // CircleCenterY is written as the Z coordinate of the centre. Each optional
                // moment's Specified flag is true only when the value is not near zero according
                // to AlmostZero. A zero moment is therefore marked as absent while its value is
                // still copied.
                stabilityOutput.MinimumSafetyCurve = new SlidingCircleMinimumSafetyCurveType
                                                        {
                                                            Center = new Point2DType
                                                                        {
                                                                            X = circle.CircleCenterX,
                                                                            Z = circle.CircleCenterY
                                                                        },
                                                            Radius = circle.Radius,
                                                            DrivingMoment = circle.DrivingMoment,
                                                            ResistingMoment = circle.ResistingMoment,
                                                            LoadMomentSpecified = !circle.LoadMoment.AlmostZero(),
                                                            LoadMoment = circle.LoadMoment,
                                                            EarthquakeMomentSpecified = !circle.EarthquakeMoment.AlmostZero(),
                                                            EarthquakeMoment = circle.EarthquakeMoment,
                                                            HorizontalEarthquakeMomentSpecified = !circle.HorizontalEarthquakeMoment.AlmostZero(),
                                                            HorizontalEarthquakeMoment = circle.HorizontalEarthquakeMoment,
                                                            VerticalEarthquakeMomentSpecified = !circle.VerticalEarthquakeMoment.AlmostZero(),
                                                            VerticalEarthquakeMoment = circle.VerticalEarthquakeMoment,
                                                            FreeWaterEarthquakeMomentSpecified = !circle.FreeWaterEarthquakeMoment.AlmostZero(),
                                                            FreeWaterEarthquakeMoment = circle.FreeWaterEarthquakeMoment,
                                                            NonIteratedResistingMomentSpecified = !circle.ResistingMomentUniterated.AlmostZero(),
                                                            NonIteratedResistingMoment = circle.ResistingMomentUniterated,
                                                            SoilMomentSpecified = !circle.SoilMoment.AlmostZero(),
                                                            SoilMoment = circle.SoilMoment,
                                                            WaterMomentSpecified = !circle.WaterMoment.AlmostZero(),
                                                            WaterMoment = circle.WaterMoment,
                                                            NailMomentSpecified = !circle.NailMoment.AlmostZero(),
                                                            NailMoment = circle.NailMoment,
                                                            GeoTextileMomentSpecified = !circle.GeotextileMoment.AlmostZero(),
                                                            GeoTextileMoment = circle.GeotextileMoment,
                                                        };

                // When Nails is null, NailsOutput stays unset. An empty nail list gives an empty
                // array.
                if (circle.Nails != null)
                {
                    // MinimumSafetyCurve is read back and cast to the concrete circle type,
                    // because NailsOutput exists only on that type.
                    var slidingCircle = (SlidingCircleMinimumSafetyCurveType)stabilityOutput.MinimumSafetyCurve;
                    slidingCircle.NailsOutput = new SlidingCircleMinimumSafetyCurveTypeNail[circle.Nails.Count];

                    var i = 0;
                    foreach (NailOutput nailOutput in circle.Nails)
                    {
                        slidingCircle.NailsOutput[i] = new SlidingCircleMinimumSafetyCurveTypeNail
                                                    {
                                                        Key = nailOutput.Key,
                                                        NormalForce = nailOutput.NormalForce,
                                                        ShearForce = nailOutput.ShearForce,
                                                        ResistingMoment = nailOutput.ResistingMoment
                                                    };
                        i++;
                    }
                }
            }
            else if (domainSlidingCurve is SlidingDualCircle)
            {
                // Dual-circle curves store active and passive centres, radii and one tangent line.
                // Their optional moments and forces follow the same near-zero rule as the single
                // circle.
                var dualCircle = (SlidingDualCircle)domainSlidingCurve;

                // The fields ending in 0 (PassiveForce0, ActiveForce0, HorizontalForce0) fill the
                // NonIterated outputs, while the fields without a suffix fill the Iterated ones.
                stabilityOutput.MinimumSafetyCurve = new DualSlidingCircleMinimumSafetyCurveType
                                                     {
                                                         ActiveCircleCenter = new Point2DType
                                                                              {
                                                                                  X = dualCircle.ActiveCircle.X,
                                                                                  Z = dualCircle.ActiveCircle.Z
                                                                              },
                                                         PassiveCircleCenter = new Point2DType
                                                                              {
                                                                                  X = dualCircle.PassiveCircle.X,
                                                                                  Z = dualCircle.PassiveCircle.Z
                                                                              },
                                                         ActiveCircleRadius = dualCircle.ActiveRadius,
                                                         PassiveCircleRadius = dualCircle.PassiveRadius,
                                                         TangentLine = dualCircle.TangentLine,
                                                         NailMomentSpecified = !dualCircle.NailMoment.AlmostZero(),
                                                         NailMoment = dualCircle.NailMoment,
                                                         GeoTextileMomentSpecified = !dualCircle.GeotextileMoment.AlmostZero(),
                                                         GeoTextileMoment = dualCircle.GeotextileMoment,
                                                         ResistingPassiveMomentSpecified = !dualCircle.ResistingMomentPassive.AlmostZero(),
                                                         ResistingPassiveMoment = dualCircle.ResistingMomentPassive,
                                                         ResistingActiveMomentSpecified = !dualCircle.ResistingMomentActive.AlmostZero(),
                                                         ResistingActiveMoment = dualCircle.ResistingMomentActive,
                                                         DrivingPassiveMomentSpecified = !dualCircle.DrivingMomentPassive.AlmostZero(),
                                                         DrivingPassiveMoment = dualCircle.DrivingMomentPassive,
                                                         DrivingActiveMomentSpecified = !dualCircle.DrivingMomentActive.AlmostZero(),
                                                         DrivingActiveMoment = dualCircle.DrivingMomentActive,
                                                         IteratedPassiveForceSpecified = !dualCircle.PassiveForce.AlmostZero(),
                                                         IteratedPassiveForce = dualCircle.PassiveForce,
                                                         IteratedActiveForceSpecified = !dualCircle.ActiveForce.AlmostZero(),
                                                         IteratedActiveForce = dualCircle.ActiveForce,
                                                         IteratedHorizontalForceSpecified = !dualCircle.HorizontalForce.AlmostZero(),
                                                         IteratedHorizontalForce = dualCircle.HorizontalForce,
                                                         NonIteratedPassiveForceSpecified = !dualCircle.PassiveForce0.AlmostZero(),
                                                         NonIteratedPassiveForce = dualCircle.PassiveForce0,
                                                         NonIteratedActiveForceSpecified = !dualCircle.ActiveForce0.AlmostZero(),
                                                         NonIteratedActiveForce = dualCircle.ActiveForce0,
                                                         NonIteratedHorizontalForceSpecified = !dualCircle.HorizontalForce0.AlmostZero(),
                                                         NonIteratedHorizontalForce = dualCircle.HorizontalForce0,
                                                     };
                // The nails are handled as in the single-circle branch, but stored as the
                // dual-circle nail type.
                if (dualCircle.Nails != null)
                {
                    var slidingDualCircle = (DualSlidingCircleMinimumSafetyCurveType)stabilityOutput.MinimumSafetyCurve;
                    slidingDualCircle.NailsOutput = new DualSlidingCircleMinimumSafetyCurveTypeNail[dualCircle.Nails.Count];

                    int i = 0;
                    foreach (NailOutput nailOutput in dualCircle.Nails)
                    {
                        slidingDualCircle.NailsOutput[i] = new DualSlidingCircleMinimumSafetyCurveTypeNail
                                                           {
                                                               Key = nailOutput.Key,
                                                               NormalForce = nailOutput.NormalForce,
                                                               ShearForce = nailOutput.ShearForce,
                                                               ResistingMoment = nailOutput.ResistingMoment
                                                           };

                        i++;
                    }
                }
            }
            else if (domainSlidingCurve is SlidingPlane)
            {
                // Plane curves carry only the Spencer slip plane points. Moments and nails are not
                // written for this shape.
                var plane = (SlidingPlane)domainSlidingCurve;

                stabilityOutput.MinimumSafetyCurve = new SlidingPlaneMinimumSafetyCurveType
                                                        {
                                                            SpencerSlipPlane = new Point2DType[plane.SpencerSlipPlane.Count]
                                                        };

                int i = 0;
                // Each point is written through a cast on MinimumSafetyCurve, because the array
                // lives on the concrete plane type.
                foreach (Point2D point2D in plane.SpencerSlipPlane)
                {
                    ((SlidingPlaneMinimumSafetyCurveType)stabilityOutput.MinimumSafetyCurve).SpencerSlipPlane[i] = new Point2DType
                                                                                                                     {
                                                                                                                         X = point2D.X,
                                                                                                                         Z = point2D.Z
                                                                                                                     };
                    i++;
                }
            }

            // Runs after whichever branch matched and fills the safety factor and slices on the
            // object just assigned to MinimumSafetyCurve.
            TransferCommonMinimumSafetyCurveItems(domainSlidingCurve, stabilityOutput.MinimumSafetyCurve);
        }
        /// <summary>
        /// Fills the safety factor and one slice entry per domain slice, in enumeration order.
        /// Slices must be non-null because Count is read directly.
        /// </summary>
        private static void TransferCommonMinimumSafetyCurveItems(SlidingCurve domainSlidingCurve, MinimumSafetyCurveBaseType minimumSafetyCurve)
        {
            minimumSafetyCurve.SafetyFactor = domainSlidingCurve.SafetyFactor;

            // One output slice is created per domain slice.
            minimumSafetyCurve.Slices = new MinimumSafetyCurveBaseTypeSlice[domainSlidingCurve.Slices.Count];

            int i = 0;
            foreach (Slice slice in domainSlidingCurve.Slices)
            {
                // The corner points are copied as they are. The three middle values are averages
                // of the two relevant corners: for example, BottomLeftX 2.0 and BottomRightX 4.0
                // give MiddleXCoordinate 3.0, and TopLeftZ 1.0 and TopRightZ 2.0 give
                // MiddleZTopCoordinate 1.5. These are always flagged as specified. Optional
                // stresses and factors are flagged only when not near zero, and ShearStrengthModel
                // goes through ConversionHelper.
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
                                                                                MiddleXCoordinate = (slice.BottomRightX + slice.BottomLeftX)/2,
                                                                                MiddleZTopCoordinateSpecified = true,
                                                                                MiddleZTopCoordinate = (slice.TopRightZ + slice.TopLeftZ)/2,
                                                                                MiddleZBottomCoordinateSpecified = true,
                                                                                MiddleZBottomCoordinate = (slice.BottomRightZ + slice.BottomLeftZ)/2,
                                                                                Width = slice.Width,
                                                                                ArcLength = slice.ArcLength,
                                                                                TopAngle = slice.TopAngle,
                                                                                BottomAngle = slice.BottomAngle,
                                                                                CohesionInput = slice.CohesionInput,
                                                                                CohesionOutput = slice.CohesionOutput,
                                                                                FrictionAngleInput = slice.PhiInput,
                                                                                FrictionAngleOutput = slice.PhiOutput,
                                                                                SuInputSpecified = !slice.SuInput.AlmostZero(),
                                                                                SuInput = slice.SuInput,
                                                                                SuOutputSpecified = !slice.SuOutput.AlmostZero(),
                                                                                SuOutput = slice.SuOutput,
                                                                                YieldStress = slice.PGrens,
                                                                                OCR = slice.OCR,
                                                                                POP = slice.POP,
                                                                                DegreeOfConsolidationPorePressure = slice.DegreeofConsolidationPorePressure,
                                                                                PorePressureDueToDegreeOfConsolidationLoad = slice.PorePressureDueToDegreeOfConsolidationLoad,
                                                                                DilatancyInput = slice.DilatancyInput,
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
                                                                                ShearStressInput = slice.ShearStressInput,
                                                                                ShearStressOutput = slice.ShearStressOutput,
                                                                                SoilStress = slice.SoilStress,
                                                                                TotalPorePressure = slice.TotalPorePressure,
                                                                                TotalStress = slice.TotalStress,
                                                                                Weight = slice.Weight,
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
                                                                                ResultantForce = slice.ResultantForce
                                                                            };


                i++;
            }
        }

        /// <summary>
        /// Stamps the output with a fixed FileVersion constant plus the name and version of the
        /// assembly that contains this code. These values come from the running build and not from
        /// the calculation input.
        /// </summary>
        private static void TransferVersionInfo(FullOutputModelType outputModelType)
        {
            // Assembly.GetExecutingAssembly returns the assembly holding this method. Its name and
            // version are read twice, and both reads describe the same assembly.
            outputModelType.VersionInfo = new VersionInfoType
                                          {
                                              FileVersion = 100,
                                              AssemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name,
                                              AssemblyVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString()
                                          };
        }

        #endregion Transfer region stability output       

        #endregion private methods
    }
}
