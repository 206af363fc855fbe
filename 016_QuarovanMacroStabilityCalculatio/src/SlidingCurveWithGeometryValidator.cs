/*
 * Rejects circle, dual-circle and plane sliding curves that lie outside the model geometry. This
 * covers centres below an exit point or under the surface line, circles containing an end point of
 * the surface line, planes whose exit points pass those end points, and any part lower than the
 * bottom level. IsValid picks its tests by type check, stops at the first failing test and raises
 * one of three counters, which persist across calls and feed GetLogMessages. Curves of any other
 * type pass unchecked. Since SlicesMustBeFilled returns false, the check runs before slices are
 * filled.
 */
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;
using System.Collections.Generic;

namespace Quarovan.MacroStability.Calculation
{
    internal class SlidingCurveWithGeometryValidator : ISlidingCurveValidator
    {
        /// <summary>
        /// Only the first and last CalcPoints serve as the horizontal limits of the geometry;
        /// GetZatX gives the surface level above a centre.
        /// </summary>
        private readonly GeometryPointString surface;
        /// <summary>
        /// Lowest allowed level; BottomBelowGeometry grants a tolerance of 0.001 below it.
        /// </summary>
        private readonly double bottom;
        private int centerTooLowCurves;
        private int centerInGeometryCurves;
        /// <summary>
        /// Shared by the exit-point and the bottom tests, so its message counts both kinds of
        /// failure.
        /// </summary>
        private int curveBeyondGeometryCurves;

        public SlidingCurveWithGeometryValidator(GeometryPointString surface, double bottom)
        {
            this.surface = surface;
            this.bottom = bottom;
        }

        public bool IsValid(SlidingCurve slidingCurve)
        {
            if (slidingCurve is SlidingCircle)
            {
                var slidingCircle = (SlidingCircle) slidingCurve;
                // The tests run in a fixed order and the method returns on the first failure, so
                // each rejected curve raises exactly one counter.
                if (CentrePointsBelowExitPoints(slidingCircle))
                {
                    centerTooLowCurves++;
                    return false;
                }
                if (CentrePointsInGeometry(slidingCircle))
                {
                    centerInGeometryCurves++;
                    return false;
                }
                if (ExitPointsBeyondGeometry(slidingCircle.Center, slidingCircle.Radius))
                {
                    curveBeyondGeometryCurves++;
                    return false;
                }
                if (BottomBelowGeometry(slidingCircle.Center.Z, slidingCircle.Radius))
                {
                    curveBeyondGeometryCurves++;
                    return false;
                }
            }

            if (slidingCurve is SlidingDualCircle)
            {
                var slidingDualCircle = (SlidingDualCircle) slidingCurve;
                if (CentrePointsBelowExitPoints(slidingDualCircle))
                {
                    centerTooLowCurves++;
                    return false;
                }
                if (CentrePointsInGeometry(slidingDualCircle))
                {
                    centerInGeometryCurves++;
                    return false;
                }
                // Each circle is tested with its own radius; either one containing a surface end
                // point rejects the curve.
                if (ExitPointsBeyondGeometry(slidingDualCircle.LeftCircle, slidingDualCircle.LeftRadius)
                    || ExitPointsBeyondGeometry(slidingDualCircle.RightCircle, slidingDualCircle.RightRadius))
                {
                    curveBeyondGeometryCurves++;
                    return false;
                }
                // Only the left circle's lowest point (both touch the tangent line) is checked against the bottom.
                if (BottomBelowGeometry(slidingDualCircle.LeftCircle.Z, slidingDualCircle.LeftRadius))
                {
                    curveBeyondGeometryCurves++;
                    return false;
                }
            }

            if (slidingCurve is SlidingPlane)
            {
                var slidingPlane = (SlidingPlane)slidingCurve;
                // Only the X of the first and last plane points is compared, so the plane needs at
                // least one point.
                if (ExitPointsSpencerBeyondGeometryLimits(slidingPlane.SpencerSlipPlane[0], slidingPlane.SpencerSlipPlane[slidingPlane.SpencerSlipPlane.Count - 1]))
                {
                    curveBeyondGeometryCurves++;
                    return false;
                }
                foreach (Point2D geometryPoint in slidingPlane.SpencerSlipPlane)
                {
                    // A zero radius makes BottomBelowGeometry compare the point's Z directly with
                    // the bottom.
                    if (BottomBelowGeometry(geometryPoint.Z, 0.0))
                    {
                        curveBeyondGeometryCurves++;
                        return false;
                    }
                }
            }

            // Reached by curves that passed every test and by types none of the blocks above
            // handle.
            return true;
        }

        public bool SlicesMustBeFilled()
        {
            return false;
        }

        public string[] GetLogMessages()
        {
            List<string> messages = new List<string>();

            if (centerTooLowCurves > 0)
            {
                messages.Add(string.Format(LocalizationManager.GetTranslatedText(typeof(SlidingCurveWithGeometryValidator), @"CenterTooLowLogText"), centerTooLowCurves));
            }

            if (centerInGeometryCurves > 0)
            {
                messages.Add(string.Format(LocalizationManager.GetTranslatedText(typeof(SlidingCurveWithGeometryValidator), @"CenterInGeometryLogText"), centerInGeometryCurves));
            }

            if (curveBeyondGeometryCurves > 0)
            {
                messages.Add(string.Format(LocalizationManager.GetTranslatedText(typeof(SlidingCurveWithGeometryValidator), @"SlidingCurveBeyondGeometryLogText"), curveBeyondGeometryCurves));
            }
            return messages.ToArray();
        }

        private bool ExitPointsBeyondGeometry(GeometryPoint point, double radius)
        {
            // An empty surface line gives no limits, so every circle is rejected.
            if (surface.CalcPoints.Count == 0)
            {
                return true;
            }
            double deltaX = point.X - surface.CalcPoints[0].X;
            double deltaZ = point.Z - surface.CalcPoints[0].Z;
            // Squared distances avoid a square root, and an end point strictly inside the circle
            // rejects it. Example: centre (0,10), radius 5, first surface point (3,6) gives 9 + 16
            // = 25, not above 25, so a point on the circle passes; (3,7) gives 18 and fails.
            if (radius * radius > deltaX * deltaX + deltaZ * deltaZ)
            {
                return true;
            }
            deltaX = point.X - surface.CalcPoints[surface.CalcPoints.Count - 1].X;
            deltaZ = point.Z - surface.CalcPoints[surface.CalcPoints.Count - 1].Z;
            if (radius * radius > deltaX * deltaX + deltaZ * deltaZ)
            {
                return true;
            }
            return false;
        }

        private bool BottomBelowGeometry(double center, double radius)
        {
            // Example: bottom -20, centre Z -5. Radius 15.0005 reaches -20.0005, not below
            // -20.001, and passes; radius 15.002 reaches -20.002 and fails.
            return center - radius < bottom - 0.001;
        }

        private bool ExitPointsSpencerBeyondGeometryLimits(Point2D pointLeft, Point2D pointRight)
        {
            if (surface.CalcPoints.Count == 0)
            {
                return true;
            }
            // A plane may end exactly at a surface end point; only X is compared, not Z.
            if (pointLeft.X < surface.CalcPoints[0].X || pointRight.X > surface.CalcPoints[surface.CalcPoints.Count - 1].X)
            {
                return true;
            }
            return false;
        }

        private bool CentrePointsBelowExitPoints(SlidingCircle slidingCircle)
        {
            // Strictly lower only; a centre level with an exit point passes.
            if (slidingCircle.Center.Z < slidingCircle.LeftPoint.Z)
            {
                return true;
            }
            if (slidingCircle.Center.Z < slidingCircle.RightPoint.Z)
            {
                return true;
            }
            return false;
        }

        private bool CentrePointsBelowExitPoints(SlidingDualCircle slidingCurve)
        {
            if (slidingCurve.LeftCircle.Z < slidingCurve.LeftPoint.Z)
            {
                return true;
            }
            if (slidingCurve.RightCircle.Z < slidingCurve.RightPoint.Z)
            {
                return true;
            }
            return false;
        }

        private bool CentrePointsInGeometry(SlidingDualCircle slidingCurve)
        {
            // A surface level above a centre means the centre lies inside the soil. Each circle of
            // the pair is tested at its own X.
            if (surface.GetZatX(slidingCurve.LeftCircle.X) > slidingCurve.LeftCircle.Z)
            {
                return true;
            }
            if (surface.GetZatX(slidingCurve.RightCircle.X) > slidingCurve.RightCircle.Z)
            {
                return true;
            }
            return false;
        }

        private bool CentrePointsInGeometry(SlidingCircle slidingCircle)
        {
            if (surface.GetZatX(slidingCircle.Center.X) > slidingCircle.Center.Z)
            {
                return true;
            }
            return false;
        }
    }
}
