/*
 * Converts the XML pair of Spencer slip planes into SpencerSlipPlanes, turning the lower and the
 * upper plane each into an array of Point2D.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.MacroStability.CSharpWrapper.Output;
using Quarovan.MacroStability.Io.XmlOutput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class SpencerSlipPlanesCreator
    {
        public static SpencerSlipPlanes Create(SpencerSlipPlanesType spencerSlipPlanes)
        {
            if (spencerSlipPlanes == null)
            {
                return null;
            }
                                    
            // Lower and upper planes are converted separately, so one may be null while the other
            // is filled.
            return new SpencerSlipPlanes
            {
                LowerSlipPlane = CreateSlipPlane(spencerSlipPlanes.LowerSlipPlane),
                UpperSlipPlane = CreateSlipPlane(spencerSlipPlanes.UpperSlipPlane)
            };
        }

        /// <summary>
        /// A null plane stays null. Otherwise the points are converted in order and collected with
        /// ToArray, so the result is an array whatever the input's enumerable type.
        /// </summary>
        private static IEnumerable<Point2D> CreateSlipPlane(IEnumerable<Point2DType> slipPlane)
        {
            if (slipPlane == null)
            {
                return null;
            }

            // Wraps the XML point conversion so that Select receives a function from Point2DType
            // to Point2D.
            Point2D ConvertPoint(Point2DType point2DType)
            {
                return Point2DCreator.Create(point2DType);
            }

            return slipPlane.Select(ConvertPoint).ToArray();
        }
    }
}
