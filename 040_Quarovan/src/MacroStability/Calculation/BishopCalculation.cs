/*
 * Computes a Bishop safety factor for a circular sliding curve. CreateSlices passes the stress
 * model's loads, vertex points, soil, yield-stress, water and surface data to a slice builder,
 * which cuts the circle into slices. GetSafetyFactor accepts only a SlidingCircle and runs
 * BishopMethod on those slices. BishopMethod first fixes the driving, nail and geotextile moments
 * and the driving direction. It then repeats the soil resistance calculation, feeding each new
 * safety factor back in as the next assumed factor until the value settles. Moments, direction and
 * the result are written onto the curve, and warnings are added to LogMessages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;
using Quarovan.SoilStress.Data;

namespace Quarovan.MacroStability.Calculation
{
  /// <summary>
  /// calculate stability according to Bishop
  /// </summary>
  public class BishopCalculation : SlidingCurveCalculation
  {
    /// <summary>
    /// When false, BishopMethod makes a single resistance pass using the start value and skips the
    /// near-zero resistance check. The flag is also passed to each SoilResistanceCalculation.
    /// </summary>
    private readonly bool isIterationUsedForSafetyFactorCalculation;

    /// <summary>
    /// Instance of BishopCalculation object which is a subclass of SlidingCurveCalculation class.    
    /// </summary>
    public BishopCalculation(bool isIterationUsedForSafetyFactorCalculation)
    {
      this.isIterationUsedForSafetyFactorCalculation = isIterationUsedForSafetyFactorCalculation;
    }

    /// <summary>
    /// The builder receives every line and uniform load, including the uniform loads of each
    /// non-null tree on the slope, plus the stress calculation's vertex points as changing points.
    /// A curve that is not a SlidingCircle fails the cast with an InvalidCastException.
    /// SetSliceIndices runs only after the slices exist.
    /// </summary>
    public override void CreateSlices(SlidingCurve slidingCurve)
    {
      var slicesCreator = new SlicesCreator();
      slicesCreator.Loads.AddRange(StressModel.LineLoads);
      slicesCreator.Loads.AddRange(StressModel.UniformLoads);
      foreach (var treeOnSlope in StressModel.TreeOnSlopes.Where(treeOnSlope => treeOnSlope != null))
      {
        slicesCreator.Loads.AddRange(treeOnSlope.UniformLoads);
      }
      slicesCreator.ChangingPoints.AddRange(StressCalculation.GetVertexPoints());
      slicesCreator.SetSoilProfile2D(StressModel.SoilProfile);
      slicesCreator.SetYieldStressField(StressModel.YieldStressField);
      slicesCreator.SetWaterData(StressModel.WaterDefinition, StressModel.Waternet, StressModel.WaterMeshModel);
      slicesCreator.SetSurfaceLine(StressModel.SoilProfile.Geometry.SurfaceLine);
      slicesCreator.MaximumSliceWidth = slidingCurve.MaximumSliceWidth;
      slicesCreator.CreateBishopSlices((SlidingCircle)slidingCurve);
      slidingCurve.SetSliceIndices();
    }

    /// <summary>
    /// The factor is also stored on the curve's SafetyFactor property by CalculateSafetyFactor.
    /// </summary>
    public override double GetSafetyFactor(SlidingCurve slidingCurve)
    {
      if (slidingCurve is SlidingCircle slidingCircle)
      {
        return CalculateSafetyFactor(slidingCircle);
      }
      throw new ArgumentException(TranslateHelper.Translate(this, "SlidingCurveShouldBeCircle"));
    }

    /// <summary>
    /// Fixed-point iteration: assume a factor, compute the resisting moment with it, divide by the
    /// driving moment and repeat until the factor stops changing. After the loop, a sequence of
    /// checks may replace the result with 9999.999 and log a warning.
    /// </summary>
    private double BishopMethod(SlidingCircle slidingCircle)
    {
      int iterationCount = 0;
      // The loop reads the driving, nail and geotextile moments on every pass, so they must be set
      // first.
      DetermineDrivingMoments(slidingCircle);

      slidingCircle.ResistingMoment = 0;
      double safetyFactorCalculated = StartValueSafetyFactor;
      bool sigmaTauFactorLimitIsValid = true;

      // If the driving moment is below the minimum, the loop is skipped entirely. The start value
      // then stays in place until the first check below replaces it.
      bool convergenceIsReached = (Math.Abs(slidingCircle.DrivingMoment) < Constants.MinimumAllowedMoment);

      while (!convergenceIsReached)
      {
        iterationCount++;
        double safetyFactorAssumed = safetyFactorCalculated;
        // Reset on every pass, so only the last pass decides whether the sigma-tau warning is
        // logged.
        sigmaTauFactorLimitIsValid = true;
        var soilResistanceCalculation = new SoilResistanceCalculation(isIterationUsedForSafetyFactorCalculation, safetyFactorAssumed, slidingCircle.DrivingMoment);
        // Resistance is summed over all slices, from index 0 to the last one.
        var resistingMomentSoil = soilResistanceCalculation.CalculateResistingMoment(slidingCircle.Slices, slidingCircle.Radius, 0, slidingCircle.Slices.Count - 1, ref sigmaTauFactorLimitIsValid);

        // Only the soil part depends on the assumed factor; the nail and geotextile moments are
        // added unchanged on each pass. For example, a resisting moment of 1500 against a driving
        // moment of -1000 gives a factor of 1.5.
        slidingCircle.ResistingMoment = resistingMomentSoil + slidingCircle.NailMoment + slidingCircle.GeotextileMoment;
        //total safety
        safetyFactorCalculated = slidingCircle.ResistingMoment / Math.Abs(slidingCircle.DrivingMoment);

        if (iterationCount == 1)
        {
          // The first pass uses the start value as its assumed factor, so this keeps the
          // resistance from before any feedback.
          slidingCircle.ResistingMomentUniterated = slidingCircle.ResistingMoment;
        }
        // For example, an assumed factor of 1.2000 and a calculated factor of 1.2005 differ by
        // 0.0005, which is below 0.001, so the loop ends.
        convergenceIsReached = IsIterativeMethodForSafetyFactorFinished(iterationCount, safetyFactorAssumed, safetyFactorCalculated, slidingCircle.ResistingMoment);
      }

      var safetyFactor = safetyFactorCalculated;
      // Checks run in order and the first match wins: a tiny driving moment, then the iteration
      // limit, then (in iterative mode only) a near-zero resistance or factor. Each match sets
      // 9999.999 and logs its own warning.
      if (Math.Abs(slidingCircle.DrivingMoment) < Constants.MinimumAllowedMoment)
      {
        safetyFactor = 9999.999;
        string message = string.Format(LocalizationManager.GetTranslatedText(typeof(BishopCalculation), "DrivingMomentTooSmall"), 15, slidingCircle);
        LogMessages.Add(new LogMessage(LogMessageType.Warning, this, message));
      } 
      else if (iterationCount >= Constants.CMaxIterationsFoS)
      {
        safetyFactor = 9999.999;
        string message = string.Format(LocalizationManager.GetTranslatedText(typeof(BishopCalculation), "MaximumNumberOfIterationsIsReached"), Constants.CMaxIterationsFoS, slidingCircle);
        LogMessages.Add(new LogMessage(LogMessageType.Warning, this, message));
      }
      else if (isIterationUsedForSafetyFactorCalculation)
      {
        const double epsilonZero = 0.001;
        if (Math.Abs(slidingCircle.ResistingMoment) < epsilonZero ||
            safetyFactorCalculated < epsilonZero)
        {
          safetyFactor = 9999.999;
          string message = string.Format(LocalizationManager.GetTranslatedText(typeof(BishopCalculation), "ResistingMomentTooSmall"), slidingCircle);
          LogMessages.Add(new LogMessage(LogMessageType.Warning, this, message));
        }
      }

      // Logged in addition to any warning above and does not change the returned factor.
      if (sigmaTauFactorLimitIsValid == false)
      {
        string message =
          string.Format(LocalizationManager.GetTranslatedText(typeof(BishopCalculation), "MaximumNumberOfIterationsForSigmaTauTableIsReached"), 
            Constants.CMaxIterationsSigmaTauTable, slidingCircle);
        LogMessages.Add(new LogMessage(LogMessageType.Warning, this, message));
      }
      return safetyFactor;
    }

    /// <summary>
    /// Returns true when iteration is off, when the assumed and calculated factors differ by less
    /// than 0.001, when more than CMaxIterationsFoS passes have run, or, in iterative mode, when
    /// the resistance or factor falls below 0.001.
    /// </summary>
    private bool IsIterativeMethodForSafetyFactorFinished(int iterationCount, double safetyFactorAssumed, double safetyFactorCalculated, double resistingMoment)
    {
      const double epsilonZero = 0.001;

      var differenceBetweenSafetyFactorsIsWithinMargin = Math.Abs(safetyFactorCalculated - safetyFactorAssumed) < epsilonZero;
      // The comparison is strictly greater, so the loop can run CMaxIterationsFoS + 1 passes. The
      // >= check in BishopMethod then reports that case.
      var iterationCountIsExceeded = (iterationCount > Constants.CMaxIterationsFoS);
      var resultIsInvalid = isIterationUsedForSafetyFactorCalculation && (Math.Abs(resistingMoment) < epsilonZero ||
                                                                          safetyFactorCalculated < epsilonZero);

      var isFinished = (!isIterationUsedForSafetyFactorCalculation || differenceBetweenSafetyFactorsIsWithinMargin || iterationCountIsExceeded || resultIsInvalid);
      return isFinished;
    }

    /// <summary>
    /// Here all kinds of moments are determined. Later they can be added 
    /// to get correct driving and resisting moments.
    /// </summary>
    private void DetermineDrivingMoments(SlidingCircle slidingCircle)
    {
      // Supplies the centre and the left and right x-limits used by the load moment sums.
      var circle = MomentsCalculation.GetCircle(slidingCircle);

      //determine all kind of different moments
      slidingCircle.SoilMoment = MomentsCalculation.GetSoilMoment(slidingCircle, circle, 0, slidingCircle.Slices.Count);
      slidingCircle.WaterMoment = MomentsCalculation.GetWaterMoment(slidingCircle, circle, 0, slidingCircle.Slices.Count);
      slidingCircle.LoadMoment = MomentsCalculation.GetLoadMoment(circle.Xcentre, circle.Zcentre, circle.XleftSide, circle.XrightSide);
      // The sum of the soil, water and load moments. It is also an input to the horizontal
      // earthquake moment.
      var verticalEarthquakeLoadMoment = slidingCircle.WaterMoment + slidingCircle.SoilMoment + slidingCircle.LoadMoment;
      slidingCircle.VerticalEarthquakeMoment = MomentsCalculation.GetVerticalEarthquakeMoment(slidingCircle, circle.Xcentre, 0, slidingCircle.Slices.Count);
      slidingCircle.FreeWaterEarthquakeMoment = MomentsCalculation.GetFreeWaterEarthquakeMoment(slidingCircle.WaterMoment);
      slidingCircle.HorizontalEarthquakeMoment = MomentsCalculation.GetHorizontalEarthquakeMoment(slidingCircle, circle, verticalEarthquakeLoadMoment, 0, slidingCircle.Slices.Count, slidingCircle.VerticalEarthquakeMoment, slidingCircle.FreeWaterEarthquakeMoment);
      slidingCircle.EarthquakeMoment = slidingCircle.VerticalEarthquakeMoment + slidingCircle.FreeWaterEarthquakeMoment + slidingCircle.HorizontalEarthquakeMoment;
      slidingCircle.DrivingMoment = verticalEarthquakeLoadMoment + slidingCircle.EarthquakeMoment;

      List<NailOutput> nails;
      slidingCircle.NailMoment = MomentsCalculation.GetNailMoment(circle, out nails);
      slidingCircle.Nails = nails;
      // Uses the driving moment, so this call must come after the driving moment is set.
      slidingCircle.GeotextileMoment = MomentsCalculation.GetGeoTextilesMoment(circle, slidingCircle.DrivingMoment);

      // first determine driving direction
      var centerSliceIndex = slidingCircle.GetCenterSliceIndex();
      // A centre index of 0 means right-to-left. An index at or beyond the slice count means
      // left-to-right, and the partial sums are skipped in both cases.
      if (centerSliceIndex == 0)
      {
        slidingCircle.LeftToRight = false;
        return;
      }
      if (centerSliceIndex >= slidingCircle.Slices.Count)
      {
        slidingCircle.LeftToRight = true;
        return;
      }
      // Repeats the moment sums for the slices before the centre index only, with loads limited to
      // the range from the circle's left side to its centre.
      double soilMomentZ = MomentsCalculation.GetSoilMoment(slidingCircle, circle, 0, centerSliceIndex);
      double waterMomentZ = MomentsCalculation.GetWaterMoment(slidingCircle, circle, 0, centerSliceIndex);
      double loadMomentZ = MomentsCalculation.GetLoadMoment(circle.Xcentre, circle.Zcentre, circle.XleftSide, circle.Xcentre);
      var verticalEarthquakeLoadMomentZ = soilMomentZ + waterMomentZ + loadMomentZ;
      double verticalEarthquakeMomentZ = MomentsCalculation.GetVerticalEarthquakeMoment(slidingCircle, circle.Xcentre, 0, centerSliceIndex);
      double freeWaterEarthquakeMomentZ = MomentsCalculation.GetFreeWaterEarthquakeMoment(waterMomentZ);
      double horizontalEarthquakeMomentZ = MomentsCalculation.GetHorizontalEarthquakeMoment(slidingCircle, circle, verticalEarthquakeLoadMomentZ, 0, centerSliceIndex, verticalEarthquakeMomentZ, freeWaterEarthquakeMomentZ);
      var earthquakeMomentZ = verticalEarthquakeMomentZ + freeWaterEarthquakeMomentZ + horizontalEarthquakeMomentZ;

      double resistingMomentMidOfCircle = soilMomentZ + waterMomentZ + loadMomentZ + earthquakeMomentZ;
      double remainingMoment = slidingCircle.DrivingMoment - resistingMomentMidOfCircle;
      // For example, a driving moment of 800 with a left part of 600 leaves 200 on the right.
      // Since 600 >= 200, the direction is left-to-right.
      slidingCircle.LeftToRight = (Math.Abs(resistingMomentMidOfCircle) >= Math.Abs(remainingMoment));
    }

    private double CalculateSafetyFactor(SlidingCircle slidingCircle)
    {
      slidingCircle.SafetyFactor = BishopMethod(slidingCircle);
      return slidingCircle.SafetyFactor;
    }
  }
}
