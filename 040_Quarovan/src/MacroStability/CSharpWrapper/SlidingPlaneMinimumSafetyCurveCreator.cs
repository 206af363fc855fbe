/*
 * Builds the wrapper's plane-shaped minimum safety curve from the XML output. The slip plane
 * points and slices are converted element by element, and the safety factor is copied.
 */
using System.Linq;
using Quarovan.MacroStability.Io.XmlOutput;
using Point2DCreator = Quarovan.MacroStability.CSharpWrapper.Point2DCreator;
using SliceCreator = Quarovan.MacroStability.CSharpWrapper.SliceCreator;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class SlidingPlaneMinimumSafetyCurveCreator
    {

        public static Output.SlidingPlaneMinimumSafetyCurve Create(
            SlidingPlaneMinimumSafetyCurveType input)
        {
            if(input == null)
            {
                return null;
            }

            // Null point or slice arrays stay null, and elements keep their XML order.
            return new Output.SlidingPlaneMinimumSafetyCurve
            {
                SpencerSlipPlane = input.SpencerSlipPlane?.Select(Point2DCreator.Create).ToArray(),
                SafetyFactor =  input.SafetyFactor,
                Slices = input.Slices?.Select(SliceCreator.Create).ToArray()
            };
        }
    }
}
