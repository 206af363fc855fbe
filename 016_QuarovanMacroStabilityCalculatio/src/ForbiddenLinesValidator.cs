/*
 * Rejects sliding curves that cross any forbidden line segment given at construction, and counts
 * rejections for one translated log message. Each check first skips forbidden lines whose X range
 * does not overlap the curve's LeftPoint to RightPoint span, then returns true on the first
 * crossing found. Planes are tested segment by segment, circles with
 * LineHelper.IntersectCircleLine, and dual circles as two arcs joined by a horizontal segment.
 */
using System;
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.Calculation
{
    public class ForbiddenLinesValidator : ISlidingCurveValidator
    {
        /// <summary>
        /// Held by reference, so later changes to the caller's list affect subsequent checks.
        /// </summary>
        private readonly IList<ForbiddenLine> forbiddenLines;

        /// <summary>
        /// Rejections across all IsValid calls, used as the format argument of the log text.
        /// </summary>
        private int invalidCurves;

        public ForbiddenLinesValidator(IList<ForbiddenLine> forbiddenLines)
        {
            this.forbiddenLines = forbiddenLines;
        }

        public bool IsValid(SlidingCurve slidingCurve)
        {
            // Type tests run in this order; a curve matching more than one test is handled by the
            // first.
            if (slidingCurve is SlidingDualCircle)
            {
                if (CheckUpliftPlaneIntersectsForbiddenLines((SlidingDualCircle) slidingCurve))
                {
                    invalidCurves++;
                    return false;
                }

                return true;
            }

            if (slidingCurve is SlidingCircle)
            {
                if (CheckCircleIntersectsForbiddenLines((SlidingCircle) slidingCurve))
                {
                    invalidCurves++;
                    return false;
                }

                return true;
            }

            if (slidingCurve is SlidingPlane)
            {
                if (CheckSpencerPlaneIntersectsForbiddenLines((SlidingPlane) slidingCurve))
                {
                    invalidCurves++;
                    return false;
                }

                return true;
            }

            // Curves of any other type reach here and are not counted.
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
                    string.Format(LocalizationManager.GetTranslatedText(
                                    typeof(ForbiddenLinesValidator), "ForbiddenLinesLogText"), 
                        invalidCurves)
                };
            }

            return new string[0];
        }

        #region Private Validation Methods
        private bool CheckSpencerPlaneIntersectsForbiddenLines(SlidingPlane slidingPlane)
        {
            foreach (var forbiddenLine in forbiddenLines)
            {
                // Strict comparisons mean a line that only touches the span edge is skipped: a
                // line from X 0 to 5 with LeftPoint.X at 5 fails the first test.
                if (Math.Max(forbiddenLine.BeginPoint.X,
                             forbiddenLine.EndPoint.X) > slidingPlane.LeftPoint.X &&
                    Math.Min(forbiddenLine.BeginPoint.X,
                             forbiddenLine.EndPoint.X) < slidingPlane.RightPoint.X)
                {
                    var forbiddenLineSign =
                        new Line(forbiddenLine.BeginPoint,
                                 forbiddenLine.EndPoint);

                    // Consecutive point pairs form the plane's segments; with fewer than two
                    // points there are none, so no crossing is found.
                    for (int i = 0; i < slidingPlane.SpencerSlipPlane.Count - 1; i++)
                    {
                        var slidingPlaneSign =
                            new Line(slidingPlane.SpencerSlipPlane[i],
                                     slidingPlane.SpencerSlipPlane[i + 1]);

                        var intersectPoint =
                            forbiddenLineSign.GetIntersectPointXz(
                                slidingPlaneSign);

                        // The first crossing on any segment ends the whole search.
                        if (intersectPoint != null)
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
                if (Math.Max(forbiddenLine.BeginPoint.X,
                             forbiddenLine.EndPoint.X) > slidingCircle.LeftPoint.X &&
                    Math.Min(forbiddenLine.BeginPoint.X,
                             forbiddenLine.EndPoint.X) < slidingCircle.RightPoint.X)
                {
                    var line =
                        new Line(forbiddenLine.BeginPoint,
                                 forbiddenLine.EndPoint);
                    double xArrow = slidingCircle.Center.X;
                    double zArrow = slidingCircle.Center.Z;
                    double radius = slidingCircle.Radius;
                    // Centre, radius and the curve's end X values go to
                    // LineHelper.IntersectCircleLine; a true result marks the curve invalid.
                    if (
                        LineHelper.IntersectCircleLine(xArrow, zArrow, radius, line,
                                                       slidingCircle.LeftPoint.X,
                                                       slidingCircle.RightPoint.X))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool CheckUpliftPlaneIntersectsForbiddenLines(SlidingDualCircle upliftPlane)
        {
            foreach (var forbiddenLine in forbiddenLines)
            {
                if (Math.Max(forbiddenLine.BeginPoint.X,
                             forbiddenLine.EndPoint.X) > upliftPlane.LeftPoint.X &&
                    Math.Min(forbiddenLine.BeginPoint.X,
                             forbiddenLine.EndPoint.X) < upliftPlane.RightPoint.X)
                {
                    // The dual circle is tested as three pieces in turn: the active arc, the
                    // horizontal segment at TangentLine, and the passive arc.
                    var line =
                        new Line(forbiddenLine.BeginPoint,
                                 forbiddenLine.EndPoint);
                    double xArrow = upliftPlane.ActiveCircle.X;
                    double zArrow = upliftPlane.ActiveCircle.Z;
                    // Each arc's radius is its centre Z minus TangentLine, so the circle reaches
                    // the tangent level; centre Z 12 and TangentLine -3 give radius 15.
                    double radius = zArrow - upliftPlane.TangentLine;
                    double left = upliftPlane.LeftPoint.X;
                    // The active arc is limited to LeftPoint.X through its own centre X; the
                    // passive arc below uses its centre X through RightPoint.X.
                    if (
                        LineHelper.IntersectCircleLine(xArrow, zArrow, radius, line,
                                                       left,
                                                       xArrow))
                    {
                        return true;
                    }
                    // Segment joining the two arcs, from active centre X to passive centre X at
                    // the tangent level.
                    var point1 = new Point2D(upliftPlane.ActiveCircle.X, upliftPlane.TangentLine);
                    var point2 = new Point2D(upliftPlane.PassiveCircle.X, upliftPlane.TangentLine);
                    var line2 = new Line(point1, point2);
                    // Any intersection point with this straight part is enough to reject the
                    // curve.
                    if (line.GetIntersectPointXz(line2) != null)
                    {
                        return true;
                    }

                    xArrow = upliftPlane.PassiveCircle.X;
                    zArrow = upliftPlane.PassiveCircle.Z;
                    radius = zArrow - upliftPlane.TangentLine;
                    double right = upliftPlane.RightPoint.X;
                    if (
                        LineHelper.IntersectCircleLine(xArrow, zArrow, radius, line,
                                                       xArrow,
                                                       right))
                    {
                        return true;
                    }
                }

            }

            return false;
        }
        #endregion
    }
}
