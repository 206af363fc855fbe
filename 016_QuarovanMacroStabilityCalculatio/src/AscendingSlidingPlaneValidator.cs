/*
 * Rejects sliding planes whose SpencerSlipPlane points step back in X and counts each rejection,
 * so GetLogMessages can report the total in one translated message; any curve that is not a
 * SlidingPlane passes.
 */
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.Calculation
{
    public class AscendingSlidingPlaneValidator : ISlidingCurveValidator
    {
        /// <summary>
        /// Total rejections over the instance's lifetime; nothing in this class resets it.
        /// </summary>
        private int invalidPlanes;

        public bool IsValid(SlidingCurve slidingCurve)
        {
            SlidingPlane slidingPlane = slidingCurve as SlidingPlane;

            if (slidingPlane != null)
            {
                // Check ascending order
                for (int i = 1; i < slidingPlane.SpencerSlipPlane.Count; i++)
                {
                    // Only a strict decrease fails: X values 0, 2, 2, 5 pass, while 0, 3, 1 fails
                    // at the third point.
                    if (slidingPlane.SpencerSlipPlane[i].X < slidingPlane.SpencerSlipPlane[i - 1].X)
                    {
                        invalidPlanes++;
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
            if (invalidPlanes > 0)
            {
                return new string[]
                {
                    string.Format(LocalizationManager.GetTranslatedText(
                                    typeof(AscendingSlidingPlaneValidator), "AscendingSlidingPlaneLogText"), 
                        invalidPlanes)
                };
            }

            return new string[0];
        }
    }
}
