/*
 * Computes the moment that one geotextile contributes to a circular slip surface. The circle is
 * intersected with the textile segment and coincident crossings are merged. The moment is a lever
 * arm times a mobilized tensile force, and it stays 0 unless there are one or two distinct
 * crossings. The sign of drivingMoment selects which crossing counts. MobilizedPercentage scales
 * the effective tensile strength by how much textile length lies on each side of that crossing,
 * relative to the reduction zone.
 */
using System;
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.SoilStress.Data;

namespace Quarovan.MacroStability.Calculation
{
  public class GeotextileCalculation
  {
    public double GetGeotextilesMoment(double xMid, double zMid, double radius, double drivingMoment, Geotextile geotextile)
    {
      var beginPoint = geotextile.BeginPoint;
      var endPoint = geotextile.EndPoint;
      var effectiveTensileStrength = geotextile.EffectiveTensileStrength;
      var lengthOfReductionZone = geotextile.LengthOfReductionZone;

      var intersectionList = new List<Point2D>();

      var xIntersect = new List<double>();
      var yIntersect = new List<double>();
      var resultM = 0.0;

      var numPoints = 0;

      var xBeginTextile = beginPoint.X;
      var xEndTextile = endPoint.X;
      var zBeginTextile = beginPoint.Z;
      var zEndTextile = endPoint.Z;

      // The crossings of the circle with the segment from the textile's begin point to its end
      // point; the code below handles a count of one or two.
      var intersectPoints = Routines2D.IntersectCircleline(xMid, zMid, radius, xBeginTextile, xEndTextile, zBeginTextile, zEndTextile);

      var xc = intersectPoints.Count;
      // numPoints is recounted after duplicates are removed, so a tangent double point counts
      // as one crossing.
      numPoints = numPoints + xc;
      if (xc > 0)
      {
        if (xc == 1)
        {
          xIntersect.Add(intersectPoints[0].X);
          yIntersect.Add(intersectPoints[0].Z);
          if (!intersectionList.Contains(intersectPoints[0]))
          {
            intersectionList.Add(intersectPoints[0]);
          }
        }
        if (xc == 2)
        {
          xIntersect.Add(intersectPoints[0].X);
          yIntersect.Add(intersectPoints[0].Z);
          if (!intersectionList.Contains(intersectPoints[0]))
          {
            intersectionList.Add(intersectPoints[0]);
          }
          xIntersect.Add(intersectPoints[1].X);
          yIntersect.Add(intersectPoints[1].Z);
          if (!intersectionList.Contains(intersectPoints[1]))
          {
            intersectionList.Add(intersectPoints[1]);
          }
        }
      }
      //remove the double entries
      RemoveDoubleIntersectionPoints(xIntersect, yIntersect);
      // Any other count leaves the result at 0.
      numPoints = xIntersect.Count;

      // there is one intersection point
      if (numPoints == 1)
      {
        // A single crossing counts only on the driving side: left of the centre for a positive
        // driving moment, right of it for a negative one. A driving moment of exactly 0 gives no
        // moment here.
        if ((drivingMoment > 0 && xIntersect[0] < xMid)
        || (drivingMoment < 0 && xIntersect[0] > xMid))
        {
          xBeginTextile = beginPoint.X;
          xEndTextile = endPoint.X;
          zBeginTextile = beginPoint.Z;
          zEndTextile = endPoint.Z;

          var xInters = intersectPoints[0].X;
          var zInters = intersectPoints[0].Z;
          // Distance from the circle centre to the textile line. If it exceeds the radius, the
          // lever arm is set to 0.
          var leverArm = HelpFunctions.GetDistanceToLine(new Point2D(xMid, zMid), beginPoint, endPoint, false);
          if (leverArm > radius)
          {
            leverArm = 0d;
          }
          var lengthBoundaryPoint = HelpFunctions.Distance2D(xInters, zInters, xBeginTextile, zBeginTextile);
          var lengthSurfaceBoundary = HelpFunctions.Distance2D(xInters, zInters, xEndTextile, zEndTextile);
          // Worked example: with a reduction zone of 2 and lengths of 0.5 and 5, the fractions are
          // 0.25 and 1, so the minimum is 0.25. A strength of 40 then gives a force of 10, and a
          // lever arm of 3 gives a moment of 30.
          var factor = Math.Min(MobilizedPercentage(lengthSurfaceBoundary, lengthOfReductionZone), MobilizedPercentage(lengthBoundaryPoint, lengthOfReductionZone)) *
                      effectiveTensileStrength;
          resultM = leverArm * factor;
        }
      }

      // there are two intersection points
      if (numPoints == 2)
      {
        // With two crossings, a positive driving moment takes the leftmost one; zero or negative
        // takes the rightmost.
        var xIntersection = (drivingMoment > 0) ? Math.Min(xIntersect[0], xIntersect[1]) : Math.Max(xIntersect[0], xIntersect[1]);
        // Finds the z of the chosen crossing by matching its x to within 1e-5.
        var yIntersection = (Math.Abs(xIntersection - xIntersect[0]) < 0.00001) ? yIntersect[0] : yIntersect[1];
        // Here the lever arm is the distance from the centre to the chord through both crossings,
        // not to the whole textile line.
        var leverArm = HelpFunctions.GetDistanceToLine(new Point2D(xMid, zMid), new Point2D(xIntersect[0], yIntersect[0]), new Point2D(xIntersect[1], yIntersect[1]), false);
        if (leverArm > radius)
        {
          leverArm = 0d;
        }
        xBeginTextile = beginPoint.X;
        xEndTextile = endPoint.X;
        zBeginTextile = beginPoint.Z;
        zEndTextile = endPoint.Z;
        var lengthBoundaryPoint = HelpFunctions.Distance2D(xIntersection, yIntersection, xBeginTextile, zBeginTextile);
        var lengthSurfaceBoundary = HelpFunctions.Distance2D(xIntersection, yIntersection, xEndTextile, zEndTextile);
        var factor = Math.Min(MobilizedPercentage(lengthBoundaryPoint, lengthOfReductionZone),
                     MobilizedPercentage(lengthSurfaceBoundary, lengthOfReductionZone)) *
                    effectiveTensileStrength;
        resultM = leverArm * factor;
      }
      return resultM;
    }

    // Returns the percentage in the zone (between 1.0 and 0.0).
    private static double MobilizedPercentage(double length, double lengthOfReductionZone)
    {
      double lengthSurfaceReductionZone;
      // A reduction zone under 0.001 counts as fully mobilized. Otherwise a zone of 2 gives 0.75
      // for a length of 1.5 and 1 for any length of 2 or more.
      if (Math.Abs(lengthOfReductionZone) < 0.001)
      {
        lengthSurfaceReductionZone = 1;
      }
      else
      {
        lengthSurfaceReductionZone = Math.Min(length, lengthOfReductionZone) / lengthOfReductionZone;
      }
      return lengthSurfaceReductionZone;
    }

    /// <summary>
    /// Compares only neighbouring points within 1e-6, so two equal points from a tangent crossing
    /// collapse to one. Indices are removed from the back so that earlier removals do not shift the
    /// later ones.
    /// </summary>
    private static void RemoveDoubleIntersectionPoints(List<double> xIntersect, List<double> yIntersect)
    {
      var duplicatedIndices = new List<int>();
      for (int i = 1; i < xIntersect.Count; i++)
      {
        if (HelpFunctions.Distance2D(xIntersect[i - 1], yIntersect[i - 1], xIntersect[i], yIntersect[i]) < 0.000001)
        {
          duplicatedIndices.Add(i);
        }
      }
      for (var i = duplicatedIndices.Count - 1; i >= 0; i--)
      {
        xIntersect.RemoveAt(duplicatedIndices[i]);
        yIntersect.RemoveAt(duplicatedIndices[i]);
      }
    }
  }
}
