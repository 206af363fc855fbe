/*
 * Converts Spencer slip-plane input into SpencerSlipPlanesType, turning each point of the lower
 * and upper slip planes into a 2D point through Point2DCreator. A null input, or a null plane,
 * gives null instead of throwing.
 */
namespace Quarovan.MacroStability.CSharpWrapper
{
    using System.Linq;
    using Quarovan.MacroStability.CSharpWrapper.Input;
    using Quarovan.MacroStability.Io.XmlInput;

    internal static class SpencerSlipPlanesTypeCreator
    {
        public static SpencerSlipPlanesType Create(SpencerSlipPlanes spencerSlipPlanes)
        {
            if (spencerSlipPlanes == null)
            {
                return null;
            }

            return new SpencerSlipPlanesType
            {
                LowerSlipPlane = spencerSlipPlanes.LowerSlipPlane?.Select(Point2DCreator.Create).ToArray(),
                UpperSlipPlane = spencerSlipPlanes.UpperSlipPlane?.Select(Point2DCreator.Create).ToArray()
            };
        }
    }
}
