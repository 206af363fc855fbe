/*
 * Rejects a dual-circle curve whose left circle centre lies to the right of its right centre,
 * allowing an overlap of 1e-09; other curve types always pass. A single accepted curve of any type
 * suppresses the log message, so the message appears only if no curve was accepted.
 */
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.Calculation
{
  public class DualCircleShapeValidator : ISlidingCurveValidator
  {
    private const double Epsilon = 1e-09;

    private bool foundValidPlane = false;

    public bool IsValid(SlidingCurve slidingCurve)
    {
      if (slidingCurve is SlidingDualCircle upliftPlane)
      {
        var isValid = (upliftPlane.LeftCircle.X - Epsilon < upliftPlane.RightCircle.X);
        if (isValid) foundValidPlane = true;

        return isValid;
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
        return new string[] { LocalizationManager.GetTranslatedText(typeof(DualCircleShapeValidator), "DualCircleShapeLogText") };
      }
      return new string[] { };
    }
  }
}
