/*
 * Rejects a sliding curve that crosses any forbidden line and counts the rejections for one
 * translated log message. IsValid chooses the check by curve type, testing dual circle first, then
 * circle, then plane; any other type passes. Each check skips forbidden lines whose x-extent does
 * not overlap the curve's open range between LeftPoint.X and RightPoint.X. It then tests the
 * remaining lines against the curve's pieces and stops at the first crossing. With an empty list
 * of forbidden lines, every curve passes.
 */
using System;
using System.Collections.Generic;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;
using Quarovan.Geo.Common.Geometry;

namespace Quarovan.MacroStability.Calculation
{
  public class ForbiddenLinesValidator : ISlidingCurveValidator
  {
    private readonly IList<ForbiddenLine> forbiddenLines;
    private int invalidCurves = 0;

    public ForbiddenLinesValidator(IList<ForbiddenLine> forbiddenLines)
    {
      this.forbiddenLines = forbiddenLines;
    }

    /// <summary>
    /// Type tests run in a fixed order and the first match decides, so a curve is checked by at
    /// most one method.
    /// </summary>
    public bool IsValid(SlidingCurve slidingCurve)
    {
      // dual circle
      if (slidingCurve is SlidingDualCircle)
      {
        if (CheckUpliftPlaneIntersectsForbiddenLines(slidingCurve as SlidingDualCircle))
        {
          invalidCurves++;
          return false;
        }
        return true;
      }

      // circle
      if (slidingCurve is SlidingCircle)
      {
        if (CheckCircleIntersectsForbiddenLines(slidingCurve as SlidingCircle))
        {
          invalidCurves++;
          return false;
        }
        return true;
      }

      // spencer
      if (slidingCurve is SlidingPlane)
      {
        if (CheckSpencerPlaneIntersectsForbiddenLines(slidingCurve as SlidingPlane))
        {
          invalidCurves++;
          return false;
        }
        return true;
      }

      // default is valid
      return true;
    }

    public bool SlicesMustBeFilled()
    {
      return false;
    }

    public string[] GetLogMessages()
    {
      if (invalidCurves > 0)
      {
        return new string[]
        {
          string.Format(LocalizationManager.GetTranslatedText(typeof(ForbiddenLinesValidator), "ForbiddenLinesLogText"), invalidCurves)
        };
      }
      return new string[0];
    }

    /// <summary>
    /// The slip plane is treated as a polyline whose consecutive point pairs form segments. With
    /// fewer than two points there are no segments, so the plane passes.
    /// </summary>
    private bool CheckSpencerPlaneIntersectsForbiddenLines(SlidingPlane slidingPlane)
    {
      foreach (var forbiddenLine in forbiddenLines)
      {
        // Overlap test: a line from x=12 to x=5 against a curve spanning 8 to 20 gives max 12 > 8
        // and min 5 < 20, so it is checked. A line that only reaches x=8 is skipped because both
        // comparisons are strict.
        if (Math.Max(forbiddenLine.BeginPoint.X, forbiddenLine.EndPoint.X) > slidingPlane.LeftPoint.X &&
            Math.Min(forbiddenLine.BeginPoint.X, forbiddenLine.EndPoint.X) < slidingPlane.RightPoint.X)
        {
          var forbiddenStabilityLine = new Line(forbiddenLine.BeginPoint, forbiddenLine.EndPoint);

          for (int i = 0; i < slidingPlane.SpencerSlipPlane.Count - 1; i++)
          {
            Line slidingCurveLine = new Line(slidingPlane.SpencerSlipPlane[i], slidingPlane.SpencerSlipPlane[i + 1]);
            // Any non-null intersection point counts, so a segment that only touches the forbidden
            // line also rejects the curve.
            var intersectionPoint = forbiddenStabilityLine.GetIntersectPointXz(slidingCurveLine);
            if (intersectionPoint != null)
            {
              return true;
            }
          }
        }
      }
      return false;
    }

    private bool CheckCircleIntersectsForbiddenLines(SlidingCircle slidingCircle)
    {
      foreach (var forbiddenLine in forbiddenLines)
      {
        if (Math.Max(forbiddenLine.BeginPoint.X, forbiddenLine.EndPoint.X) > slidingCircle.LeftPoint.X &&
            Math.Min(forbiddenLine.BeginPoint.X, forbiddenLine.EndPoint.X) < slidingCircle.RightPoint.X)
        {
          var forbiddenStabilityLine = new Line(forbiddenLine.BeginPoint, forbiddenLine.EndPoint);
          var xCenter = slidingCircle.Center.X;
          var zCenter = slidingCircle.Center.Z;
          var radius = slidingCircle.Radius;
          // The circle test is limited to the curve's own x-range, so crossings on the part of the
          // full circle outside that range are ignored.
          if (LineHelper.IntersectCircleLine(xCenter, zCenter, radius, forbiddenStabilityLine, slidingCircle.LeftPoint.X, slidingCircle.RightPoint.X))
          {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// The dual-circle curve is split into three pieces, each tested in turn: the left arc from
    /// LeftPoint.X to the left centre's x, a horizontal segment at height TangentLine between the
    /// two centre x-values, and the right arc from the right centre's x to RightPoint.X.
    /// </summary>
    private bool CheckUpliftPlaneIntersectsForbiddenLines(SlidingDualCircle upliftPlane)
    {
      foreach (var forbiddenLine in forbiddenLines)
      {
        if (Math.Max(forbiddenLine.BeginPoint.X, forbiddenLine.EndPoint.X) > upliftPlane.LeftPoint.X &&
            Math.Min(forbiddenLine.BeginPoint.X, forbiddenLine.EndPoint.X) < upliftPlane.RightPoint.X)
        {
          var forbiddenStabilityLine = new Line(forbiddenLine.BeginPoint, forbiddenLine.EndPoint);

          // circle 1:
          var xCenter = upliftPlane.LeftCircle.X;
          var zCenter = upliftPlane.LeftCircle.Z;
          var radius = upliftPlane.LeftRadius;
          if (LineHelper.IntersectCircleLine(xCenter, zCenter, radius, forbiddenStabilityLine, upliftPlane.LeftPoint.X, xCenter))
          {
            return true;
          }

          // circle 2:
          var tangent1Point = new Point2D(upliftPlane.LeftCircle.X, upliftPlane.TangentLine);
          var tangent2Point = new Point2D(upliftPlane.RightCircle.X, upliftPlane.TangentLine);
          var tangentLine = new Line(tangent1Point, tangent2Point);
          if (forbiddenStabilityLine.GetIntersectPointXz(tangentLine) != null)
          {
            return true;
          }

          // circle 3:
          xCenter = upliftPlane.RightCircle.X;
          zCenter = upliftPlane.RightCircle.Z;
          radius = upliftPlane.RightRadius;
          var rightPoint = upliftPlane.RightPoint.X;
          if (LineHelper.IntersectCircleLine(xCenter, zCenter, radius, forbiddenStabilityLine, xCenter, rightPoint))
          {
            return true;
          }
        }
      }
      return false;
    }
  }
}
