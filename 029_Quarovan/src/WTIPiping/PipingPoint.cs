/*
 * Holds a mutable 3D point (X, Y, Z) tagged with a characteristic point type, which is None unless
 * a type is given.
 */
namespace Quarovan.WTIPiping
{
    public class PipingPoint
    {
        public PipingPoint()
        {
            Type = PipingCharacteristicPointType.None;
        }

        /// <summary>
        /// Copies only the coordinates of point; its Type is not carried over, so the copy gets the
        /// type argument, or None when that is omitted.
        /// </summary>
        public PipingPoint(PipingPoint point, PipingCharacteristicPointType type = PipingCharacteristicPointType.None)
        {
            X = point.X;
            Y = point.Y;
            Z = point.Z;
            Type = type;
        }

        public PipingPoint(double x, double y, double z, PipingCharacteristicPointType type = PipingCharacteristicPointType.None)
        {
            X = x;
            Y = y;
            Z = z;
            Type = type;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public PipingCharacteristicPointType Type { get; set; }
    }
}
