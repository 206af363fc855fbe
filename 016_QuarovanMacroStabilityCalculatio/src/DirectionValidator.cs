/*
 * Accepts a curve only when its LeftToRight flag matches a direction enabled in the constructor,
 * and counts rejections for a single translated log message. With both flags false every curve
 * fails; with both true every curve passes.
 */
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.Calculation
{
    public class DirectionValidator : ISlidingCurveValidator
    {
        private readonly bool allowLeftToRight;
        private readonly bool allowRightToLeft;

        /// <summary>
        /// Number of rejected curves across all IsValid calls; it is the format argument of the
        /// translated text.
        /// </summary>
        private int invalidCurves;

        public DirectionValidator(bool allowLeftToRight, bool allowRightToLeft)
        {
            this.allowLeftToRight = allowLeftToRight;
            this.allowRightToLeft = allowRightToLeft;
        }

        public bool IsValid(SlidingCurve slidingCurve)
        {
            if (allowLeftToRight && slidingCurve.LeftToRight)
            {
                return true;
            }

            if (allowRightToLeft && !slidingCurve.LeftToRight)
            {
                return true;
            }

            // Reached only when the curve's direction is not among the enabled ones.
            invalidCurves++;
            return false;
        }

        public bool SlicesMustBeFilled()
        {
            return true;
        }

        public string[] GetLogMessages()
        {
            if (invalidCurves > 0)
            {
                return new string[]
                {
                    string.Format(LocalizationManager.GetTranslatedText(
                                    typeof(DirectionValidator), "DirectionLogText"), 
                        invalidCurves)
                };
            }

            return new string[0];
        }
    }
}
