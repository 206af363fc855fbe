/*
 * Converts one calculated Uplift-Van slip plane from the XML output. The left and right centres
 * become Point2D values from their X and Z, and the tangent height and safety factor are copied.
 */
using Quarovan.MacroStability.Io.XmlOutput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class UpliftVanCalculatedSlipPlaneCreator
    {
        public static Output.UpliftVanCalculatedSlipPlane Create(UpliftVanCalculatedSlipPlaneType upliftVanCalculatedSlipPlaneType)
        {
            if(upliftVanCalculatedSlipPlaneType == null)
            {
                return null;
            }

            // The centres are built directly from X and Z rather than through Point2DCreator.
            return new Output.UpliftVanCalculatedSlipPlane
            {
                LeftCenter = new Point2D(
                    upliftVanCalculatedSlipPlaneType.LeftCenter.X,
                    upliftVanCalculatedSlipPlaneType.LeftCenter.Z),
                RightCenter = new Point2D(
                    upliftVanCalculatedSlipPlaneType.RightCenter.X,
                    upliftVanCalculatedSlipPlaneType.RightCenter.Z),
                TangentHeight = upliftVanCalculatedSlipPlaneType.TangentHeight,
                SafetyFactor = upliftVanCalculatedSlipPlaneType.SafetyFactor
            };
        }
    }
}
