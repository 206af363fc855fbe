/*
 * Judges Spencer sliding planes by two measures taken from their slices. The first is the largest
 * jump in bottom angle, in degrees, between neighbouring slices. The second is the fraction of
 * slices whose right-side force point lies between that slice's bottom-right and top-right z. A
 * plane passes when the jump is at most the allowed angle and the fraction is at least the
 * required one; non-plane curves always pass. Each evaluation also updates running best values,
 * the lowest jump and the highest fraction. GetLogMessages uses these to report a limit that even
 * the best value missed. Slices must be filled before validation.
 */
using System;
using System.Collections.Generic;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.Calculation
{
    public class SmoothSlidingPlaneValidator : ISlidingCurveValidator
    {
        private readonly double allowedMaxAngleBetweenSlices;
        /// <summary>
        /// Starts at MaxValue and only decreases, so before any plane is evaluated the angle
        /// message appears for any smaller allowed angle. maxFractionForcePointsInSlices likewise
        /// starts at 0 and only rises.
        /// </summary>
        private double minMaxDifferenceAngleInDegreesBetweenSlices = Double.MaxValue;

        private double maxFractionForcePointsInSlices;
        private readonly double requiredFractionForcePointsInSlices;

        public SmoothSlidingPlaneValidator(double allowedMaxAngleBetweenSlices, double requiredFractionForcePointsInSlices)
        {
            this.allowedMaxAngleBetweenSlices = allowedMaxAngleBetweenSlices;
            this.requiredFractionForcePointsInSlices = requiredFractionForcePointsInSlices;
        }

        public string[] GetLogMessages()
        {
            var messages = new List<string>();

            // The best angle and the best fraction may come from different curves; each message
            // concerns its own measure only.
            if (minMaxDifferenceAngleInDegreesBetweenSlices > allowedMaxAngleBetweenSlices)
            {
                var translation = TranslateHelper.Translate(this, "MaxAngleSlidingCurve");
                messages.Add(string.Format(translation,minMaxDifferenceAngleInDegreesBetweenSlices));
            }

            if (maxFractionForcePointsInSlices < requiredFractionForcePointsInSlices)
            {
                var translation = TranslateHelper.Translate(this, "PressureLinePercentage");
                // The fraction is shown as a percentage; for example, 0.75 becomes 75.
                messages.Add(string.Format(translation, maxFractionForcePointsInSlices * 100));
            }

            return messages.ToArray();
        }

        public bool IsValid(SlidingCurve slidingCurve)
        {
            var slidingPlane = slidingCurve as SlidingPlane;
            if (slidingPlane != null)
            {
                var spencerEvaluationValues = EvaluateSpencerResults(slidingPlane);
                return AreSpencerEvaluationResultsAcceptable(spencerEvaluationValues);
            }

            return true;
        }

        public bool SlicesMustBeFilled()
        {
            return true;
        }

        /// <summary>
        /// This method is public and also updates the running best values, so calling it outside
        /// IsValid changes later log messages.
        /// </summary>
        public SpencerEvaluationValues EvaluateSpencerResults(SlidingPlane slidingPlane)
        {
            var spencerEvaluationValues = new SpencerEvaluationValues
            {
                FractionForcePointsInSlices = GetFractionForcePointsInSlices(slidingPlane),
                MaxDifferenceAngleInDegreesBetweenSlices = GetMaxDifferenceAngleInDegreesBetweenSlices(slidingPlane),
            };
            maxFractionForcePointsInSlices = Math.Max(maxFractionForcePointsInSlices, spencerEvaluationValues.FractionForcePointsInSlices);
            minMaxDifferenceAngleInDegreesBetweenSlices = Math.Min(minMaxDifferenceAngleInDegreesBetweenSlices, spencerEvaluationValues.MaxDifferenceAngleInDegreesBetweenSlices);
            return spencerEvaluationValues;
        }

        private bool AreSpencerEvaluationResultsAcceptable(SpencerEvaluationValues spencerEvaluationValues)
        {
            return spencerEvaluationValues.MaxDifferenceAngleInDegreesBetweenSlices <= allowedMaxAngleBetweenSlices
                   && spencerEvaluationValues.FractionForcePointsInSlices >= requiredFractionForcePointsInSlices;
        }

        private double GetMaxDifferenceAngleInDegreesBetweenSlices(SlidingPlane slidingPlane)
        {
            var maxDifferenceAngleInDegreeBetweenSlices = 0.0;

            // Slices are compared in neighbouring pairs. With fewer than two slices the result is
            // 0, which passes any non-negative allowed angle.
            for (var i = 1; i < slidingPlane.Slices.Count; i++)
            {
                var sliceLeft = slidingPlane.Slices[i - 1];
                var sliceRight = slidingPlane.Slices[i];
                var differenceInDegrees = GetDifferenceInAnglesInDegrees(sliceLeft.BottomAngle, sliceRight.BottomAngle);
                maxDifferenceAngleInDegreeBetweenSlices = Math.Max(maxDifferenceAngleInDegreeBetweenSlices, differenceInDegrees);
            }

            return maxDifferenceAngleInDegreeBetweenSlices;
        }

        private double GetDifferenceInAnglesInDegrees(double bottomAngleRadiansLeft, double bottomAngleRadiansRight)
        {
            var degreesLeft = ToDegrees(bottomAngleRadiansLeft);
            var degreesRight = ToDegrees(bottomAngleRadiansRight);
            // For example, bottom angles of 0.1 and 0.2 radians differ by about 5.73 degrees.
            return Math.Abs(degreesLeft - degreesRight);
        }

        private double GetFractionForcePointsInSlices(SlidingPlane slidingPlane)
        {
            double count = slidingPlane.Slices.Count;
            var fractionForcePointsInSlices = 1.0;
            // A plane with no slices gets fraction 1 and counts as fully inside.
            if (count > 0)
            {
                var numberOfSlicesWithForcePointsInSlice = 0;
                foreach (var slice in slidingPlane.Slices)
                {
                    var forcePointY = slice.RightForceY;
                    var bottomRightZ = slice.BottomRightZ;
                    var topRightZ = slice.TopRightZ;
                    // Both bounds are inclusive. Only the right-hand force point and the right
                    // side's bottom and top z are checked.
                    if (forcePointY >= bottomRightZ && forcePointY <= topRightZ)
                    {
                        numberOfSlicesWithForcePointsInSlice++;
                    }
                }
                fractionForcePointsInSlices = numberOfSlicesWithForcePointsInSlice / count;
            }
            return fractionForcePointsInSlices;
        }

        private static double ToDegrees(double radians)
        {
            return radians * (180 / Math.PI);
        }
    }

    public class SpencerEvaluationValues
    {
        /// <summary>
        /// Both values stay NaN until EvaluateSpencerResults sets them.
        /// </summary>
        public double MaxDifferenceAngleInDegreesBetweenSlices { get; set; } = double.NaN;

        public double FractionForcePointsInSlices { get; set; } = double.NaN;
    }
}
