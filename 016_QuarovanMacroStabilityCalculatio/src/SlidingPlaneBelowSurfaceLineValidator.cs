/*
 * Rejects sliding planes whose slices rise above the surface line; every other curve type passes.
 * For each slice, the midpoint of the slice bottom is compared with the surface z at that x,
 * allowing a tolerance of 1e-5. The check stops at the first offending slice. Rejected curves are
 * counted for the lifetime of the instance, and GetLogMessages reports that count in one
 * translated message, or returns an empty array when nothing was rejected.
 */
using System;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.Calculation
{
    public class SlidingPlaneBelowSurfaceLineValidator : ISlidingCurveValidator
    {
        private const double delta = 1e-5;

        private readonly GeometryPointString geometryPointString;
        /// <summary>
        /// Only IsValid increments this counter and nothing here resets it, so one instance totals
        /// rejections over every curve it checks.
        /// </summary>
        private int invalidCurves;

        public SlidingPlaneBelowSurfaceLineValidator(GeometryPointString geometryPointString)
        {
            this.geometryPointString = geometryPointString;
        }

        public bool IsValid(SlidingCurve slidingCurve)
        {
            var slidingPlane = slidingCurve as SlidingPlane;
            if (slidingPlane != null)
            {
                foreach (var slice in slidingCurve.Slices)
                {
                    // Only the bottom midpoint is tested; for example, bottom corners at x 2 and 4
                    // are checked at x 3.
                    var zPoint = (slice.BottomLeftZ + slice.BottomRightZ) / 2;
                    var xPoint = (slice.BottomLeftX + slice.BottomRightX) / 2;
                    var zSurfaceLine = geometryPointString.GetZatX(xPoint);
                    if (zPoint > zSurfaceLine + delta)
                    {
                        invalidCurves++;
                        return false;
                    }
                }
                
            }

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
                return new[]
                       {
                           String.Format(LocalizationManager.GetTranslatedText(typeof(SlidingPlaneBelowSurfaceLineValidator), "BelowSurfaceLogText"), invalidCurves)
                       };
            }

            return new string[0];
        }
    }
}
