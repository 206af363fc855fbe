/*
 * Converts a finished calculation project (DamProjectData) into the XML output object model
 * (Output) that is written as the engine's result document. CreateOutput is the public entry
 * point. It fills calculation messages, then design results, then operational results, and each
 * step writes its own part of output.Results. Each design result can get a piping part, a
 * stability part, or both; nullable source values become a value plus a matching Specified flag,
 * and enum values are translated through ConversionHelper. The class keeps no state: the Output
 * instance passed from step to step is the only thing the helpers share.
 */
using System;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.General.TimeSeries;
using Quarovan.DamEngine.Data.Geotechnics;
using Quarovan.DamEngine.Data.Standard.Logging;
using Quarovan.DamEngine.Io.XmlOutput;
using UpliftSituation = Quarovan.DamEngine.Io.XmlOutput.UpliftSituation;

namespace Quarovan.DamEngine.Interface
{
	/// <summary>
	/// Static mapper from the engine's result data to the XML output classes; it only reads
	/// damProjectData and never changes it.
	/// </summary>
	public class FillXmlOutputFromDam
	{
		/// <summary>
		/// Builds a new Output for one project. ValidationResults starts as an empty array, so the
		/// output carries no validation messages. Design and operational results are added only
		/// when the project holds data for them.
		/// </summary>
		public static Output CreateOutput(DamProjectData damProjectData)
		{
			// CalculationMessages is presized from the project's message count here;
			// CreateCalculationMessages replaces this array with a freshly filled one of the same
			// length.
			var output = new Output
			{
				ValidationResults = new Message[0],
				Results = new OutputResults
				{
					CalculationMessages = new Message[damProjectData.CalculationMessages.Count]
				}
			};

			// Messages are written first, but the three steps touch separate parts of
			// output.Results, so their order does not change the content.
			CreateCalculationMessages(damProjectData, output);
			CreateDesignResultsOutput(damProjectData, output);
			// Operational results run for every project, including projects that also have design
			// results.
			CreateOperationalResultsOutput(damProjectData, output);

			return output;
		}

		/// <summary>
		/// Maps each design calculation (one per location, scenario and profile combination) to an
		/// output DesignResult and keeps the source enumeration order.
		/// </summary>
		private static void CreateDesignResultsOutput(DamProjectData damProjectData, Output output)
		{
			var designResults = damProjectData.DesignCalculations;
			// With a null or empty collection, CalculationResults is not assigned at all, so no
			// empty array is created for projects without design calculations.
			if (designResults != null && designResults.Count > 0)
			{
				// The array is sized from Count and filled through a separate index i, so the
				// enumeration must yield exactly Count items.
				output.Results.CalculationResults = new DesignResult[designResults.Count];
				var i = 0;
				foreach (var designResult in designResults)
				{
					var desResult = new DesignResult
					{
						BaseFileName = designResult.BaseFileName,
						CalculationSubDir = designResult.CalculationSubDir,
						LocationName = designResult.LocationName,
						ScenarioName = designResult.ScenarioName,
						ProfileName = designResult.ProfileName,
						CalculationResult = ConversionHelper.ConvertToOutputCalculationResult(designResult.CalculationResult)
					};
					// Piping and stability parts are independent: a result with both gets both,
					// and a result with neither keeps only the identifying fields and the
					// converted CalculationResult.
					if (designResult.PipingDesignResults != null)
					{
						CreateDesignResultsPipingOutput(desResult, designResult);
					}

					if (designResult.StabilityDesignResults != null)
					{
						CreateDesignResultsStabilityOutput(desResult, designResult);
					}

                    output.Results.CalculationResults[i] = desResult;
					i++;
				}
			}
		}

		/// <summary>
		/// Copies the project's calculation messages into output messages, one for one and at the
		/// same index. A null collection leaves the array presized by CreateOutput in place.
		/// </summary>
		private static void CreateCalculationMessages(DamProjectData damProjectData, Output output)
		{
			var calculationMessages = damProjectData.CalculationMessages;
			if (calculationMessages != null)
			{
				output.Results.CalculationMessages = new Message[calculationMessages.Count];
				for (var i = 0; i < calculationMessages.Count; i++)
				{
					// The engine's message type goes through ConversionHelper, because the output
					// schema has its own enum for it.
					var outputMessage = new Message()
           			{
           				MessageType = ConversionHelper.ConvertToInputMessageType(calculationMessages[i].MessageType)
           			};
					
           			// A message that has a subject gets it as a prefix. For example, subject
           			// "Loc1" and message "No uplift" give "Loc1: No uplift", while a null subject
           			// gives just "No uplift".
           			if (calculationMessages[i].Subject != null)
           			{
           				outputMessage.Message1 = calculationMessages[i].Subject + ": " + calculationMessages[i].Message;
           			}
           			else
           			{
           				outputMessage.Message1 = calculationMessages[i].Message;
           			}

           			output.Results.CalculationMessages[i] = outputMessage;
				}
			}
		}

		/// <summary>
		/// Fills desResult.PipingDesignResults from the engine's piping result. The caller has
		/// already checked that the source piping result is not null.
		/// </summary>
		private static void CreateDesignResultsPipingOutput(DesignResult desResult, Data.General.Results.DesignResult designResult)
		{
			desResult.PipingDesignResults = new DesignResultPipingDesignResults
			{
				ResultMessage = designResult.PipingDesignResults.ResultMessage
			};

			// The redesigned surface line is output only as its characteristic points. Each point
			// keeps its X and Z coordinates, and its type is converted to the output point type.
			// The point order follows the source list.
			if (designResult.PipingDesignResults.RedesignedSurfaceLine != null)
			{
				desResult.PipingDesignResults.RedesignedSurfaceLine = new SurfaceLine
				{
					Name = designResult.PipingDesignResults.RedesignedSurfaceLine.Name,
					Points = new SurfaceLinePoint[designResult.PipingDesignResults.RedesignedSurfaceLine.CharacteristicPoints.Count]
				};
				for (var i = 0; i < designResult.PipingDesignResults.RedesignedSurfaceLine.CharacteristicPoints.Count; i++)
				{
					var charPoint = designResult.PipingDesignResults.RedesignedSurfaceLine.CharacteristicPoints[i];
					var surfaceLinePoint = new SurfaceLinePoint
					{
						PointType = ConversionHelper.ConvertToInputPointType(charPoint.CharacteristicPointType),
						X = charPoint.Point.X,
						Z = charPoint.Point.Z
					};
					desResult.PipingDesignResults.RedesignedSurfaceLine.Points[i] = surfaceLinePoint;
				}
			}

			// Every optional value below uses the same pattern. The Specified flag is set from
			// HasValue, and the value is copied only when present. The XML serializer uses this
			// flag to decide whether the element is written, so an absent value leaves its element
			// out instead of writing a default of zero.
			desResult.PipingDesignResults.UpliftFactorSpecified = designResult.PipingDesignResults.UpliftFactor.HasValue;
			if (designResult.PipingDesignResults.UpliftFactor.HasValue)
			{
				desResult.PipingDesignResults.UpliftFactor = designResult.PipingDesignResults.UpliftFactor.Value;
			}

			desResult.PipingDesignResults.HeaveFactorSpecified = designResult.PipingDesignResults.HeaveFactor.HasValue;
			if (designResult.PipingDesignResults.HeaveFactor.HasValue)
			{
				desResult.PipingDesignResults.HeaveFactor = designResult.PipingDesignResults.HeaveFactor.Value;
			}

			desResult.PipingDesignResults.BlighFactorSpecified = designResult.PipingDesignResults.BlighFactor.HasValue;
			if (designResult.PipingDesignResults.BlighFactor.HasValue)
			{
				desResult.PipingDesignResults.BlighFactor = designResult.PipingDesignResults.BlighFactor.Value;
			}

			desResult.PipingDesignResults.BlighHcriticalSpecified = designResult.PipingDesignResults.BlighHcritical.HasValue;
			if (designResult.PipingDesignResults.BlighHcritical.HasValue)
			{
				desResult.PipingDesignResults.BlighHcritical = designResult.PipingDesignResults.BlighHcritical.Value;
			}

			// From here on, some source and output names differ.
			// Wti2017BackwardErosionSafetyFactor goes to Wti2017BackwardErosionFactor, and further
			// down Wti2017UpliftDeltaPhiC goes to Wti2017DeltaPhiCu, LocalExitPointX to
			// ExitPointX, and EffectiveStress and CCreep to their Wti2017-prefixed fields.
			desResult.PipingDesignResults.Wti2017BackwardErosionFactorSpecified = designResult.PipingDesignResults.Wti2017BackwardErosionSafetyFactor.HasValue;
			if (designResult.PipingDesignResults.Wti2017BackwardErosionSafetyFactor.HasValue)
			{
				desResult.PipingDesignResults.Wti2017BackwardErosionFactor = designResult.PipingDesignResults.Wti2017BackwardErosionSafetyFactor.Value;
			}

			desResult.PipingDesignResults.Wti2017BackwardErosionHcriticalSpecified = designResult.PipingDesignResults.Wti2017BackwardErosionHcritical.HasValue;
			if (designResult.PipingDesignResults.Wti2017BackwardErosionHcritical.HasValue)
			{
				desResult.PipingDesignResults.Wti2017BackwardErosionHcritical = designResult.PipingDesignResults.Wti2017BackwardErosionHcritical.Value;
			}

			desResult.PipingDesignResults.Wti2017BackwardErosionDeltaPhiCSpecified = designResult.PipingDesignResults.Wti2017BackwardErosionDeltaPhiC.HasValue;
			if (designResult.PipingDesignResults.Wti2017BackwardErosionDeltaPhiC.HasValue)
			{
				desResult.PipingDesignResults.Wti2017BackwardErosionDeltaPhiC = designResult.PipingDesignResults.Wti2017BackwardErosionDeltaPhiC.Value;
			}

			desResult.PipingDesignResults.Wti2017BackwardErosionDeltaPhiReducedSpecified = designResult.PipingDesignResults.Wti2017BackwardErosionDeltaPhiReduced.HasValue;
			if (designResult.PipingDesignResults.Wti2017BackwardErosionDeltaPhiReduced.HasValue)
			{
				desResult.PipingDesignResults.Wti2017BackwardErosionDeltaPhiReduced = designResult.PipingDesignResults.Wti2017BackwardErosionDeltaPhiReduced.Value;
			}

			desResult.PipingDesignResults.Wti2017UpliftFactorSpecified = designResult.PipingDesignResults.Wti2017UpliftSafetyFactor.HasValue;
			if (designResult.PipingDesignResults.Wti2017UpliftSafetyFactor.HasValue)
			{
				desResult.PipingDesignResults.Wti2017UpliftFactor = designResult.PipingDesignResults.Wti2017UpliftSafetyFactor.Value;
			}

			desResult.PipingDesignResults.Wti2017UpliftHcriticalSpecified = designResult.PipingDesignResults.Wti2017UpliftHcritical.HasValue;
			if (designResult.PipingDesignResults.Wti2017UpliftHcritical.HasValue)
			{
				desResult.PipingDesignResults.Wti2017UpliftHcritical = designResult.PipingDesignResults.Wti2017UpliftHcritical.Value;
			}

			desResult.PipingDesignResults.Wti2017DeltaPhiCuSpecified = designResult.PipingDesignResults.Wti2017UpliftDeltaPhiC.HasValue;
			if (designResult.PipingDesignResults.Wti2017UpliftDeltaPhiC.HasValue)
			{
				desResult.PipingDesignResults.Wti2017DeltaPhiCu = designResult.PipingDesignResults.Wti2017UpliftDeltaPhiC.Value;
			}

			desResult.PipingDesignResults.Wti2017HeaveFactorSpecified = designResult.PipingDesignResults.Wti2017HeaveSafetyFactor.HasValue;
			if (designResult.PipingDesignResults.Wti2017HeaveSafetyFactor.HasValue)
			{
				desResult.PipingDesignResults.Wti2017HeaveFactor = designResult.PipingDesignResults.Wti2017HeaveSafetyFactor.Value;
			}

			desResult.PipingDesignResults.Wti2017HeaveHcriticalSpecified = designResult.PipingDesignResults.Wti2017HeaveHcritical.HasValue;
			if (designResult.PipingDesignResults.Wti2017HeaveHcritical.HasValue)
			{
				desResult.PipingDesignResults.Wti2017HeaveHcritical = designResult.PipingDesignResults.Wti2017HeaveHcritical.Value;
			}

			desResult.PipingDesignResults.Wti2017GradientSpecified = designResult.PipingDesignResults.Wti2017Gradient.HasValue;
			if (designResult.PipingDesignResults.Wti2017Gradient.HasValue)
			{
				desResult.PipingDesignResults.Wti2017Gradient = designResult.PipingDesignResults.Wti2017Gradient.Value;
			}

			desResult.PipingDesignResults.Wti2017FactorOverallSpecified = designResult.PipingDesignResults.Wti2017SafetyFactorOverall.HasValue;
			if (designResult.PipingDesignResults.Wti2017SafetyFactorOverall.HasValue)
			{
				desResult.PipingDesignResults.Wti2017FactorOverall = designResult.PipingDesignResults.Wti2017SafetyFactorOverall.Value;
			}

			desResult.PipingDesignResults.Wti2017HcriticalOverallSpecified = designResult.PipingDesignResults.Wti2017HcriticalOverall.HasValue;
			if (designResult.PipingDesignResults.Wti2017HcriticalOverall.HasValue)
			{
				desResult.PipingDesignResults.Wti2017HcriticalOverall = designResult.PipingDesignResults.Wti2017HcriticalOverall.Value;
			}

			desResult.PipingDesignResults.ExitPointXSpecified = designResult.PipingDesignResults.LocalExitPointX.HasValue;
			if (designResult.PipingDesignResults.LocalExitPointX.HasValue)
			{
				desResult.PipingDesignResults.ExitPointX = designResult.PipingDesignResults.LocalExitPointX.Value;
			}

			desResult.PipingDesignResults.Wti2017EffectiveStressSpecified = designResult.PipingDesignResults.EffectiveStress.HasValue;
			if (designResult.PipingDesignResults.EffectiveStress.HasValue)
			{
				desResult.PipingDesignResults.Wti2017EffectiveStress = designResult.PipingDesignResults.EffectiveStress.Value;
			}

			desResult.PipingDesignResults.Wti2017CCreepSpecified = designResult.PipingDesignResults.CCreep.HasValue;
			if (designResult.PipingDesignResults.CCreep.HasValue)
			{
				desResult.PipingDesignResults.Wti2017CCreep =designResult.PipingDesignResults.CCreep.Value;
			}

			// UpliftSituation has no Specified flag. When the source has no value, the output
			// object is simply not created, and all seven fields are copied only as a group.
			if (designResult.PipingDesignResults.UpliftSituation.HasValue)
			{
				var upliftDesignResultsUpliftSituation = designResult.PipingDesignResults.UpliftSituation.Value;
				desResult.PipingDesignResults.UpliftSituation = new UpliftSituation
				{
					IsUplift = upliftDesignResultsUpliftSituation.IsUplift,
					Pl3MinUplift = upliftDesignResultsUpliftSituation.Pl3MinUplift,
					Pl3HeadAdjusted = upliftDesignResultsUpliftSituation.Pl3HeadAdjusted,
					Pl3LocationXMinUplift = upliftDesignResultsUpliftSituation.Pl3LocationXMinUplift,
					Pl4MinUplift = upliftDesignResultsUpliftSituation.Pl4MinUplift,
					Pl4HeadAdjusted = upliftDesignResultsUpliftSituation.Pl4HeadAdjusted,
					Pl4LocationXMinUplift = upliftDesignResultsUpliftSituation.Pl4LocationXMinUplift
				};
			}
		}

		/// <summary>
		/// Fills desResult.StabilityDesignResults. It builds the uplift situation and redesigned
		/// surface line in the same way as the piping mapping, then the slip circle and its slices,
		/// then the optional scalars.
		/// </summary>
		private static void CreateDesignResultsStabilityOutput(DesignResult desResult, Data.General.Results.DesignResult designResult)
		{
			desResult.StabilityDesignResults = new DesignResultStabilityDesignResults
			{
				ResultMessage = designResult.StabilityDesignResults.ResultMessage
			};

			// Comparing the nullable struct with null is the same check as HasValue, which the
			// piping mapping uses.
			if (designResult.StabilityDesignResults.UpliftSituation != null)
			{
				var upliftDesignResultsUpliftSituation = designResult.StabilityDesignResults.UpliftSituation.Value;
				desResult.StabilityDesignResults.UpliftSituation = new UpliftSituation
				{
					IsUplift = upliftDesignResultsUpliftSituation.IsUplift,
					Pl3MinUplift = upliftDesignResultsUpliftSituation.Pl3MinUplift,
					Pl3HeadAdjusted = upliftDesignResultsUpliftSituation.Pl3HeadAdjusted,
					Pl3LocationXMinUplift = upliftDesignResultsUpliftSituation.Pl3LocationXMinUplift,
					Pl4MinUplift = upliftDesignResultsUpliftSituation.Pl4MinUplift,
					Pl4HeadAdjusted = upliftDesignResultsUpliftSituation.Pl4HeadAdjusted,
					Pl4LocationXMinUplift = upliftDesignResultsUpliftSituation.Pl4LocationXMinUplift
				};
			}

			if (designResult.StabilityDesignResults.RedesignedSurfaceLine != null)
			{
				desResult.StabilityDesignResults.RedesignedSurfaceLine = new SurfaceLine
				{
					Name = designResult.StabilityDesignResults.RedesignedSurfaceLine.Name,
					Points = new SurfaceLinePoint[designResult.StabilityDesignResults.RedesignedSurfaceLine.CharacteristicPoints.Count]
				};
				for (var i = 0; i < designResult.StabilityDesignResults.RedesignedSurfaceLine.CharacteristicPoints.Count; i++)
				{
					var charPoint = designResult.StabilityDesignResults.RedesignedSurfaceLine.CharacteristicPoints[i];
					var surfaceLinePoint = new SurfaceLinePoint
					{
						PointType = ConversionHelper.ConvertToInputPointType(charPoint.CharacteristicPointType),
						X = charPoint.Point.X,
						Z = charPoint.Point.Z
					};
					desResult.StabilityDesignResults.RedesignedSurfaceLine.Points[i] = surfaceLinePoint;
				}
			}

			if (designResult.StabilityDesignResults != null)
			{
                // The stability model decides the shape of the slip circle. Bishop uses a single
                // circle with the active centre. UpliftVan uses a dual circle with an active and a
                // passive side. With a null model type both comparisons are false, so no slip
                // circle is written.
                bool activeCenterPointRequired = designResult.StabilityDesignResults.StabilityModelType == StabilityModelType.Bishop;
                bool passiveCenterPointRequired = designResult.StabilityDesignResults.StabilityModelType == StabilityModelType.UpliftVan;

				// For the combined model, the presence of a passive centre picks the shape. With
				// no passive centre it is written as a single Bishop circle; with one it is
				// written as a dual UpliftVan circle. Exactly one of the two flags ends up true.
				if (designResult.StabilityDesignResults.StabilityModelType == StabilityModelType.BishopUpliftVan)
				{
					activeCenterPointRequired = designResult.StabilityDesignResults.PassiveCenterPoint == null;
					passiveCenterPointRequired = designResult.StabilityDesignResults.PassiveCenterPoint != null;
				}
				if (activeCenterPointRequired)
				{
					// The circle object is created even when the active centre is missing, in
					// which case Center and Radius are left unset.
					desResult.StabilityDesignResults.SlipCircleDefinition = new SlidingCircleMinimumSafetyCurveType();
					var sliptSlidingCircle = (SlidingCircleMinimumSafetyCurveType)desResult.StabilityDesignResults.SlipCircleDefinition;
					if (designResult.StabilityDesignResults.ActiveCenterPoint != null)
					{
						sliptSlidingCircle.Center = new Point2DType
						{
							X = designResult.StabilityDesignResults.ActiveCenterPoint.X,
							Z = designResult.StabilityDesignResults.ActiveCenterPoint.Z
						};
						sliptSlidingCircle.Radius = designResult.StabilityDesignResults.ActiveCenterPointRadius;
					}
				}

				if (passiveCenterPointRequired)
				{
					// The active and passive halves are copied independently, so a dual circle can
					// end up with only one side filled.
					desResult.StabilityDesignResults.SlipCircleDefinition = new DualSlidingCircleMinimumSafetyCurveType();
					var sliptDualSlidingCircle = (DualSlidingCircleMinimumSafetyCurveType)desResult.StabilityDesignResults.SlipCircleDefinition;
					if (designResult.StabilityDesignResults.ActiveCenterPoint != null)
					{
						sliptDualSlidingCircle.ActiveCircleCenter = new Point2DType
						{
							X = designResult.StabilityDesignResults.ActiveCenterPoint.X,
							Z = designResult.StabilityDesignResults.ActiveCenterPoint.Z
						};
						sliptDualSlidingCircle.ActiveCircleRadius = designResult.StabilityDesignResults.ActiveCenterPointRadius;
					}
					if (designResult.StabilityDesignResults.PassiveCenterPoint != null)
					{
						sliptDualSlidingCircle.PassiveCircleCenter = new Point2DType
						{
							X = designResult.StabilityDesignResults.PassiveCenterPoint.X,
							Z = designResult.StabilityDesignResults.PassiveCenterPoint.Z
						};
						sliptDualSlidingCircle.PassiveCircleRadius = designResult.StabilityDesignResults.PassiveCenterPointRadius;
					}
				}

				// Slices are only written for the three models above. For each of them, exactly
				// one of the branches above has created SlipCircleDefinition, so Slices always has
				// a definition to attach to. A null or empty slice list leaves Slices unset.
				if ((designResult.StabilityDesignResults.StabilityModelType == StabilityModelType.Bishop ||
				     designResult.StabilityDesignResults.StabilityModelType == StabilityModelType.UpliftVan ||
				     designResult.StabilityDesignResults.StabilityModelType == StabilityModelType.BishopUpliftVan) && designResult.StabilityDesignResults.ResultSlices != null && designResult.StabilityDesignResults.ResultSlices.Count > 0)
				{
					desResult.StabilityDesignResults.SlipCircleDefinition.Slices = new MinimumSafetyCurveBaseTypeSlice[designResult.StabilityDesignResults.ResultSlices.Count];
					var j = 0;
					foreach (var stabilityResultSlice in designResult.StabilityDesignResults.ResultSlices)
					{
						// Each slice is reduced to its four corner points in X and Z.
						var outputStabilitySlice = new MinimumSafetyCurveBaseTypeSlice
						{
							TopLeftPoint = new Point2DType
							{
								X = stabilityResultSlice.TopLeftPoint.X,
								Z = stabilityResultSlice.TopLeftPoint.Z
							},
							TopRightPoint = new Point2DType
							{
								X = stabilityResultSlice.TopRightPoint.X,
								Z = stabilityResultSlice.TopRightPoint.Z
							},
							BottomLeftPoint = new Point2DType
							{
								X = stabilityResultSlice.BottomLeftPoint.X,
								Z = stabilityResultSlice.BottomLeftPoint.Z
							},
							BottomRightPoint = new Point2DType
							{
								X = stabilityResultSlice.BottomRightPoint.X,
								Z = stabilityResultSlice.BottomRightPoint.Z
							}
						};
						desResult.StabilityDesignResults.SlipCircleDefinition.Slices[j] = outputStabilitySlice;
                        j++;
					}
				}
			}

			// SafetyFactor and NumberOfIterations follow the same value-plus-Specified pattern as
			// the piping values.
			desResult.StabilityDesignResults.SafetyFactorSpecified = designResult.StabilityDesignResults.SafetyFactor.HasValue;
			if (designResult.StabilityDesignResults.SafetyFactor.HasValue)
			{
				desResult.StabilityDesignResults.SafetyFactor = designResult.StabilityDesignResults.SafetyFactor.Value;
			}

			desResult.StabilityDesignResults.NumberOfIterationsSpecified = designResult.StabilityDesignResults.NumberOfIterations.HasValue;
			if (designResult.StabilityDesignResults.NumberOfIterations.HasValue)
			{
				desResult.StabilityDesignResults.NumberOfIterations = designResult.StabilityDesignResults.NumberOfIterations.Value;
			}

			// The model type is nullable here; it is cast to the plain enum only after the null
			// check, so the conversion never receives null.
			desResult.StabilityDesignResults.StabilityModelTypeSpecified = designResult.StabilityDesignResults.StabilityModelType != null;
			if (designResult.StabilityDesignResults.StabilityModelType != null)
			{
				desResult.StabilityDesignResults.StabilityModelType = ConversionHelper.ConvertToOutputStabilityModelType((StabilityModelType) designResult.StabilityDesignResults.StabilityModelType);
			}
		}

		/// <summary>
		/// Adds operational output. Static data describing the mechanism and stability model is
		/// written only for stability calculations. Output time series are copied whenever the
		/// project has them.
		/// </summary>
		private static void CreateOperationalResultsOutput(DamProjectData damProjectData, Output output)
		{
            // The property pattern also fails when CurrentSpecification is null, so a project
            // without a current specification gets no OperationalStaticData and does not throw
            // here.
            if (damProjectData.DamProjectCalculationSpecification.CurrentSpecification is { FailureMechanismSystemType: FailureMechanismSystemType.StabilityInside or FailureMechanismSystemType.StabilityOutside })
            {
                output.Results.OperationalStaticData = new OperationalStaticData
                {
                    FailureMechanismSystemType = ConversionHelper.ConvertToOutputOperationalFailureMechanismSystemType(damProjectData.DamProjectCalculationSpecification.CurrentSpecification.FailureMechanismSystemType),
                    StabilityModel = ConversionHelper.ConvertToOutputOperationalStabilityModel(damProjectData.DamProjectCalculationSpecification.CurrentSpecification.StabilityModelType)
                };
            }

			// This call runs regardless of the failure mechanism, so time series from
			// non-stability calculations are transferred as well.
			CreateLocationResultsOutput(damProjectData, output);
		}

		private static void CreateLocationResultsOutput(DamProjectData damProjectData, Output output)
		{
			// Transfer TimeSeriesOutput.
			if (damProjectData.OutputTimeSerieCollection != null)
			{
				// The target array is allocated here with the series count and then filled in
				// place by TransferOutputTimeSeries. A null collection leaves
				// OperationalOutputTimeSeries unset.
				output.Results.OperationalOutputTimeSeries = new TimeSerieOutput[damProjectData.OutputTimeSerieCollection.Series.Count];
				TransferOutputTimeSeries(damProjectData.OutputTimeSerieCollection, output.Results.OperationalOutputTimeSeries);
			}
		}

		/// <summary>
		/// Copies every series into the presized array, at the same positions in which the
		/// collection enumerates them. Both the series array and each entry array rely on the
		/// enumeration producing exactly Count items.
		/// </summary>
		private static void TransferOutputTimeSeries(TimeSerieCollection outputTimeSerieCollection, TimeSerieOutput[] outputTimeSeries)
		{
			var i = 0;
			foreach (var outputTimeSerie in outputTimeSerieCollection.Series)
			{
				var serie = new TimeSerieOutput();
				serie.Entries = new TimeSerieOutputEntries();
				// The entry array is sized from Entries.Count before the loop, so a series with no
				// entries gets an empty array rather than none.
				serie.Entries.TimeSerieEntryOutput = new TimeSerieOutputEntriesTimeSerieEntryOutput[outputTimeSerie.Entries.Count];

				// Series metadata, including the missing-value marker MissVal, is copied
				// unchanged; entry values are not checked against it.
				serie.LocationId = outputTimeSerie.LocationId;
				serie.ParameterId = outputTimeSerie.ParameterId;
				serie.ForecastDateTime = outputTimeSerie.ForecastDateTime;
				serie.StartDateTime = outputTimeSerie.StartDateTime;
				serie.EndDateTime = outputTimeSerie.EndDateTime;
				serie.MissVal = outputTimeSerie.MissVal;
				serie.Units = outputTimeSerie.Units;

				var j = 0;
				foreach (TimeSerieEntry timeSerieEntry in outputTimeSerie.Entries)
				{
					var outputTimeSerieEntry = new TimeSerieOutputEntriesTimeSerieEntryOutput
					{
						DateTime = timeSerieEntry.DateTime,
						Value = timeSerieEntry.Value
					};
					// A Bishop slip plane is attached only when centre X, centre Z and radius are
					// all non-null. If any one of them is missing, the entry is output with just
					// its date and value.
					if (timeSerieEntry.BishopCircleCentreX != null)
					{
						if (timeSerieEntry.BishopCircleCentreZ != null)
						{
							if (timeSerieEntry.BishopCircleRadius != null)
							{
								// The slip plane's safety factor is the entry's own Value, so in
								// these series the plotted value and the circle's safety factor
								// are the same number. The casts are done only after the null
								// checks above, so they cannot fail on a missing value.
								outputTimeSerieEntry.BishopCalculatedSlipPlane = new BishopCalculatedSlipPlaneType
								{
									SafetyFactor = timeSerieEntry.Value,
									Center = new Point2DType
									{
										X = (double)timeSerieEntry.BishopCircleCentreX,
										Z = (double)timeSerieEntry.BishopCircleCentreZ
									},
									Radius = (double)timeSerieEntry.BishopCircleRadius
								};
							}
						}
					}
					// Entries keep the source order through the separate index j, which is reset
					// for each series.
					serie.Entries.TimeSerieEntryOutput[j] = outputTimeSerieEntry;
					j++;
				}
				outputTimeSeries[i] = serie;
				i++;
			}
		}
	}
}
