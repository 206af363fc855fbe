/*
 * Checks a sliding curve against the optional SlipPlaneConstraints. Both exit points must lie in
 * their allowed X ranges, with left and right optionally swapped. The curve must also reach a
 * minimum slice thickness and a minimum total arc length. Each rejection is added to instance
 * counters that build up over every IsValid call, and GetLogMessages turns those totals into
 * translated messages. SlicesMustBeFilled returns false, so SlidingCurvesProcessor runs this check
 * after CreateSlices and before FillSlices, and the depth and length checks see only slice
 * geometry.
 */
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;

namespace Quarovan.MacroStability.Calculation
{
    public class SlidingCurveValidator : ISlidingCurveValidator
    {
        /// <summary>
        /// When null, the zone, depth and length checks are all skipped, and IsValid only requires
        /// both exit points to be present.
        /// </summary>
        private readonly SlipPlaneConstraints constraints;
        /// <summary>
        /// None of the four fields below is ever reset, so one validator instance reports totals
        /// for the whole search.
        /// </summary>
        private int invalidLengthCurves;
        private int invalidDepthCurves;
        private bool validZoneFound;
        private bool invalidZoneFound;

        public SlidingCurveValidator(SlipPlaneConstraints constraints)
        {
            this.constraints = constraints;
        }

        public bool IsValid(SlidingCurve slidingCurve)
        {
            if (constraints != null)
            {
                // Example: left range 10..20, right range 40..60, LeftPoint.X 45 and RightPoint.X
                // 15 fails here. With AllowSwapLeftRight, the swapped test finds 15 in 10..20 and
                // 45 in 40..60, so the curve passes.
                if (!IsPointWithinRange(slidingCurve.LeftPoint, constraints.XLeftMin, constraints.XLeftMax) ||
                    !IsPointWithinRange(slidingCurve.RightPoint, constraints.XRightMin, constraints.XRightMax))
                {
                    if (constraints.AllowSwapLeftRight)
                    {
                        if (!IsPointWithinRange(slidingCurve.RightPoint, constraints.XLeftMin, constraints.XLeftMax) ||
                            !IsPointWithinRange(slidingCurve.LeftPoint, constraints.XRightMin, constraints.XRightMax))
                        {
                            invalidZoneFound = true;
                            return false;
                        }
                    }
                    else
                    {
                        invalidZoneFound = true;
                        return false;
                    }
                }
                // Set by any curve that passes the zone test, which suppresses the zone message
                // even when other curves failed it.
                validZoneFound = true;

                // A minimum of 0.001 or less switches the check off.
                if (constraints.SlipPlaneMinDepth > 0.001 && IfMinimalPlaneDepthIsNotOk(slidingCurve))
                {
                    invalidDepthCurves++;
                    return false;
                }
                if (constraints.SlipPlaneMinLength > 0.001 && IfMinimalPlaneLengthIsNotOk(slidingCurve))
                {
                    invalidLengthCurves++;
                    return false;
                }
            }

            return !(slidingCurve.LeftPoint == null || slidingCurve.RightPoint == null);
        }

        public bool SlicesMustBeFilled()
        {
            return false;
        }

        private bool IsPointWithinRange(Point2D point, double minValue, double maxValue)
        {
            if (null == point)
            {
                return false;
            }
            // A NaN bound leaves that side open.
            minValue = double.IsNaN(minValue) ? double.NegativeInfinity : minValue;
            maxValue = double.IsNaN(maxValue) ? double.PositiveInfinity : maxValue;
            return point.X >= minValue && point.X <= maxValue;
        }

        private bool IfMinimalPlaneDepthIsNotOk(SlidingCurve slidingCurve)
        {
            // The depth test fails only when no slice is thicker at its centre than the minimum.
            // With minimum 2 and slice thicknesses 0.5 and 1.8, the curve is rejected. An empty
            // slice list is rejected too.
            for (int i = 0; i < slidingCurve.Slices.Count; i++)
            {
                if (slidingCurve.Slices[i].ZCenterTop - slidingCurve.Slices[i].ZCenterBottom > constraints.SlipPlaneMinDepth)
                {
                    return false;
                }
            }
            return true;
        }

        private bool IfMinimalPlaneLengthIsNotOk(SlidingCurve slidingCurve)
        {
            double arcLength = 0;
            for (int i = 0; i < slidingCurve.Slices.Count; i++)
            {
                arcLength += slidingCurve.Slices[i].ArcLength;
            }

            // Equality fails: a total of exactly SlipPlaneMinLength rejects the curve.
            if (arcLength > constraints.SlipPlaneMinLength)
            {
                return false;
            }
            return true;
        }

        public string[] GetLogMessages()
        {
            List<string> messages = new List<string>();

            // Shown only when at least one curve failed the zone test and none passed it.
            if (invalidZoneFound && !validZoneFound)
            {
                messages.Add(LocalizationManager.GetTranslatedText(typeof(SlidingCurveValidator), @"SlidingCurveZoneLogText"));
            }

            if (invalidDepthCurves > 0)
            {
                messages.Add(string.Format(LocalizationManager.GetTranslatedText(typeof(SlidingCurveValidator), @"SlidingCurveDepthLogText"), invalidDepthCurves));
            }

            if (invalidLengthCurves > 0)
            {
                messages.Add(string.Format(LocalizationManager.GetTranslatedText(typeof(SlidingCurveValidator), @"SlidingCurveLengthLogText"), invalidLengthCurves));
            }
            return messages.ToArray();
        }
    }
}
