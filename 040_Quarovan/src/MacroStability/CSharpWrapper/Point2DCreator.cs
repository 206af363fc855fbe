/*
 * Converts between the library's Point2D and three generated XML point types by copying X and Z,
 * and returns null for null input.
 */
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class Point2DCreator
    {
        public static Io.XmlInput.Point2DType Create(this Point2D point)
        {
            if(point == null)
            {
                return null;
            }

            return new Io.XmlInput.Point2DType
            {
                X = point.X,
                Z = point.Z
            };
        }

        /// <summary>
        /// Used on the calculation's XML output points, so slice corners, curve centres and slip
        /// plane points all go through this overload.
        /// </summary>
        public static Point2D Create(this Io.XmlOutput.Point2DType point)
        {
            return point != null ? new Point2D(point.X, point.Z) : null;
        }

        public static Point2D Create(this Io.XmlWaternetCreatorOutput.Point2DType point)
        {
            return point != null ? new Point2D(point.X, point.Z) : null;
        }
    }
}
