/*
 * Adds no members; only Slices and SafetyFactor from the base class.
 */
namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    public class SlidingMinimumSafetyCurve : MinimumSafetyCurveBase
    {
    }
}
