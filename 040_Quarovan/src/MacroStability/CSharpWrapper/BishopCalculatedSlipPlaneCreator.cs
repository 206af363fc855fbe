/*
 * Converts the XML output's Bishop slip plane into the wrapper's BishopCalculatedSlipPlane. It
 * copies the radius and safety factor as they are and rebuilds the centre as a Point2D from the
 * XML centre's X and Z coordinates. A null input gives null.
 */
using Quarovan.MacroStability.CSharpWrapper.Output;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class BishopCalculatedSlipPlaneCreator
    {
        public static BishopCalculatedSlipPlane Create(Io.XmlOutput.BishopCalculatedSlipPlaneType bishopCalculatedSlipPlaneType)
        {
            if (bishopCalculatedSlipPlaneType == null)
            {
                return null;
            }

            return new BishopCalculatedSlipPlane
            {
                Center = new Point2D(bishopCalculatedSlipPlaneType.Center.X, bishopCalculatedSlipPlaneType.Center.Z),
                Radius = bishopCalculatedSlipPlaneType.Radius,
                SafetyFactor = bishopCalculatedSlipPlaneType.SafetyFactor
            };
        }
    }
}
