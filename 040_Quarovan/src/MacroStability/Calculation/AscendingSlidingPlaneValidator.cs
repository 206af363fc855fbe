/*
 * Rejects sliding planes whose Spencer slip plane points step back in X and counts the rejections
 * for a log message. Curves that are not SlidingPlane always pass.
 */
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.Calculation
{
    public class AscendingSlidingPlaneValidator : ISlidingCurveValidator
    {
        /// <summary>
        /// Accumulates over every IsValid call on this instance and is never reset.
        /// </summary>
        private int invalidPlanes;

        public bool IsValid(SlidingCurve slidingCurve)
        {
            if (!(slidingCurve is SlidingPlane plane))
            {
                return true;
            }

            for (var i = 1; i < plane.SpencerSlipPlane.Count; i++)
            {
                // Equal X on consecutive points is allowed; only a strict decrease rejects the
                // plane.
                if (plane.SpencerSlipPlane[i].X < plane.SpencerSlipPlane[i - 1].X)
                {
                    invalidPlanes++;
                    return false;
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
                return new []{string.Format(LocalizationManager.GetTranslatedText(typeof(AscendingSlidingPlaneValidator), "AscendingSlidingPlaneLogText"), invalidPlanes)};
            }

            return new string[0];
        }
    }
}
