/*
 * Holds the message texts for the writer's validation exceptions; entries with placeholders are
 * filled in with string.Format.
 */
namespace Quarovan.StixFileWriter
{
    public class StixWriterErrorStrings
    {
        /// <summary>
        /// {0} receives the actual construction-stage count.
        /// </summary>
        public const string NumberOfConstructionStagesNotEqualToOneErrorString =
            "Number of construction stages which are present is {0}, but only 1 is allowed.";

        public const string LessThanThreePointsOnLoopErrorString = "A loop should contain at least 3 points.";

        /// <summary>
        /// {0} receives the repeated coordinate.
        /// </summary>
        public const string NoneUniquePointsOnLoopErrorString =
            "The coordinate {0} is present for two consecutive points on a loop, but all consecutive points should be unique.";

        /// <summary>
        /// {0} and {1} receive the loop's first and last coordinates.
        /// </summary>
        public const string NoClosedLoopErrorString =
            "One of the loops has the begin coordinates {0} and the end coordinate {1}. These points differ, hence the loop is not closed.";

        public const string HasNoAreaErrorString = "Area defined by one of the loops is zero.";

        public const string LessThanTwoPointsOnWaterNetLineErrorString =
            "A waternetline should contain at least 2 points.";

        public const string LessThanTwoPointsOnHeadLineErrorString =
            "A phreatic and /or headline should contain at least 2 points.";

    }
}
