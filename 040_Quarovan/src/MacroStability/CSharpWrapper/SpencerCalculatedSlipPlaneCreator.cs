/*
 * Converts one calculated Spencer slip plane from the XML output into the wrapper type. The safety
 * factor is copied and the slip plane is rebuilt as a list of Point2D in the XML point order.
 */
using System.Collections.Generic;
using Quarovan.MacroStability.Io.XmlOutput;
using Point2DCreator = Quarovan.MacroStability.CSharpWrapper.Point2DCreator;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class SpencerCalculatedSlipPlaneCreator
    {
        public static Output.SpencerCalculatedSlipPlane Create(
            SpencerCalculatedSlipPlaneType spencerCalculatedSlipPlaneType)
        {
            if(spencerCalculatedSlipPlaneType == null)
            {
                return null;
            }

            // The list starts empty so the loop below can append to it.
            var spencerCalculatedSlipPlane = new Output.SpencerCalculatedSlipPlane
            {
                SlipPlane = new List<Point2D>(),
                SafetyFactor = spencerCalculatedSlipPlaneType.SafetyFactor
            };

            // Each XML point's X and Z become a new Point2D, built directly rather than through
            // Point2DCreator.
            foreach(var point in spencerCalculatedSlipPlaneType.SlipPlane.Points)
            {
                spencerCalculatedSlipPlane.SlipPlane.Add(new Point2D(point.X, point.Z));
            }

            return spencerCalculatedSlipPlane;
        }
    }
}
