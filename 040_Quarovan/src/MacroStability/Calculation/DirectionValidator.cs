/*
 * Accepts a sliding curve only when its LeftToRight direction is one of the allowed ones, counting
 * each rejection. The instance keeps this count across calls, so GetLogMessages reports every
 * curve rejected so far in one translated message, or returns an empty array when nothing was
 * rejected.
 */
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.Calculation
{
  public class DirectionValidator : ISlidingCurveValidator
  {
    private readonly bool allowLeftToRight;
    private readonly bool allowRightToLeft;
    private int invalidCurves = 0;

    public DirectionValidator(bool allowLeftToRight, bool allowRightToLeft)
    {
      this.allowLeftToRight = allowLeftToRight;
      this.allowRightToLeft = allowRightToLeft;
    }

    public bool IsValid(SlidingCurve slidingCurve)
    {
      if (allowLeftToRight && slidingCurve.LeftToRight) return true;
      if (allowRightToLeft && !slidingCurve.LeftToRight) return true;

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
          string.Format(LocalizationManager.GetTranslatedText(typeof(DirectionValidator), "DirectionLogText"), invalidCurves)
        };
      }
      return new string[] {};
    }
  }
}
