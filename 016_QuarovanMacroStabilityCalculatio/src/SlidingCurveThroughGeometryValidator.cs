/*
 * Rejects sliding curves that have no slices and counts them for one translated log message; any
 * curve with at least one slice passes.
 */
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.Calculation
{
    public class SlidingCurveThroughGeometryValidator : ISlidingCurveValidator
    {
        /// <summary>
        /// Rejections over all IsValid calls; the count is the format argument of the message.
        /// </summary>
        private int invalidCurves;

        public bool IsValid(SlidingCurve slidingCurve)
        {
            if (slidingCurve.Slices.Count == 0)
            {
                invalidCurves++;
                return false;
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
                return new string[]
                {
                    string.Format(LocalizationManager.GetTranslatedText(
                                    typeof(SlidingCurveThroughGeometryValidator), "SlidingCurveThroughGeometryLogText"), 
                        invalidCurves)
                };
            }

            return new string[0];
        }
    }
}
