/*
 * Accepts a dual-circle curve only if its active centre is not to the right of its passive centre,
 * and passes every other curve type. It keeps no count and logs only when no checked curve was
 * valid.
 */
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.Calculation
{
    public class DualCircleShapeValidator : ISlidingCurveValidator
    {
        /// <summary>
        /// Set by the first valid curve and never cleared, so if IsValid was never called the log
        /// message is still returned.
        /// </summary>
        private bool foundValidPlane;

        public bool IsValid(SlidingCurve slidingCurve)
        {
            if (slidingCurve is SlidingDualCircle)
            {
                var slidingDualCircle = (SlidingDualCircle)slidingCurve;

                // The 0.001 margin tolerates near-equal centres: active X 10.0005 against passive
                // X 10 passes, while 10.002 fails.
                bool valid = slidingDualCircle.ActiveCircle.X - 0.001 < slidingDualCircle.PassiveCircle.X;

                if (valid)
                {
                    foundValidPlane = true;
                }

                return valid;
            }

            foundValidPlane = true;
            return true;
        }

        public bool SlicesMustBeFilled()
        {
            return false;
        }

        public string[] GetLogMessages()
        {
            if (!foundValidPlane)
            {
                return new string[]
                {
                    LocalizationManager.GetTranslatedText(
                        typeof(DualCircleShapeValidator), "DualCircleShapeLogText")
                };
            }

            return new string[0];
        }
    }
}
