/*
 * Checks a geometry for two kinds of error and returns each finding as an error ValidationResult,
 * or an empty array when there are none. The first pass compares the end points of each curve
 * against every other curve. The second pass checks that every calculation point of an inner loop
 * lies inside its surface's outer loop. Both passes only read the geometry held since construction
 * and append to one shared list, with curve errors first.
 */
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.MacroStability.Calculation
{
  public class GeometryValidator
  {
    private readonly GeometryData geometry;

    public GeometryValidator(GeometryData geometry)
    {
      this.geometry = geometry;
    }

    public IValidationResult[] Validate()
    {
      var validationMessages = new List<IValidationResult>();
      ValidateCurvePointsNotOnOtherCurves(validationMessages);
      ValidateInnerLoopsAreInnerLoops(validationMessages);

      return validationMessages.ToArray();
    }

    private void ValidateCurvePointsNotOnOtherCurves(List<IValidationResult> validationMessages)
    {
      // Every ordered pair of distinct curves is tested, so two curves touching each other in both
      // directions produce two messages.
      for (int i = 0; i < geometry.Curves.Count; i++)
      {
        GeometryCurve curve1 = geometry.Curves[i];
        for (int j = 0; j < geometry.Curves.Count; j++)
        {
          if (i != j)
          {
            GeometryCurve curve2 = geometry.Curves[j];
            if (IsCurve1PointsOnCurve2(curve2, curve1, 5.1e-05))
            {
              var validationResultMessage = string.Format(LocalizationManager.GetTranslatedText(typeof(GeometryValidator), "DoubleCurvePointsNotAllowed"), curve1.Name, curve2.Name);
              validationMessages.Add(new ValidationResult(ValidationResultType.Error, validationResultMessage));
            }
          }
        }
      }
    }

    /// <summary>
    /// An end point of curve1 is flagged only when it lies on curve2 within the tolerance but is
    /// not curve2's head or end point. For example, curve1 ending at the middle of curve2 is an
    /// error, while ending exactly on curve2's head is not.
    /// </summary>
    private bool IsCurve1PointsOnCurve2(GeometryCurve curve2, GeometryCurve curve1, double tolerance)
    {
      var curveContainsHeadPoint = curve2.ContainsPoint(curve1.HeadPoint, tolerance);
      if (curveContainsHeadPoint)
      {
        curveContainsHeadPoint = !IsPointOneOfCurvePoints(curve1.HeadPoint, curve2);
      }

      var curveContainsEndPoint = curve2.ContainsPoint(curve1.EndPoint, tolerance);
      if (curveContainsEndPoint)
      {
        curveContainsEndPoint = !IsPointOneOfCurvePoints(curve1.EndPoint, curve2);
      }

      return (curveContainsHeadPoint || curveContainsEndPoint);
    }

    private bool IsPointOneOfCurvePoints(Point2D point, GeometryCurve curve)
    {
      return (point.LocationEquals(curve.HeadPoint) || point.LocationEquals(curve.EndPoint));
    }

    private void ValidateInnerLoopsAreInnerLoops(List<IValidationResult> validationMessages)
    {
      for (int i = 0; i < geometry.Surfaces.Count; i++)
      {
        var surface = geometry.Surfaces[i];
        var outerLoop = surface.OuterLoop;
        for (int j = 0; j < surface.InnerLoops.Count; j++)
        {
          var innerLoop = surface.InnerLoops[j];
          for (int k = 0; k < innerLoop.CalcPoints.Count; k++)
          {
            // Each point outside the outer loop gives its own error, which names the point's
            // coordinates, the inner loop index j and the surface index i.
            if (!outerLoop.IsPointInLoopArea(innerLoop.CalcPoints[k]))
            {
              var calcPoint = innerLoop.CalcPoints[k];
              var errorMessage = string.Format(LocalizationManager.GetTranslatedText(typeof(GeometryValidator), "PointFromInnerLoopIsBeyondOuterLoop"), calcPoint.X, calcPoint.Z, j, i);
              validationMessages.Add(new ValidationResult(ValidationResultType.Error, errorMessage));
            }
          }
        }
      }
    }
  }
}
