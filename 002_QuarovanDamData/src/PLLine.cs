using System.Collections.Generic;
using System.Linq;
using Quarovan.Geometry;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A piezometric line: points in local XZ coordinates, in ascending X.
    /// </summary>
    public class PLLine
    {
        public const double PointTolerance = 0.001;

        public string Name { get; set; }

        public List<PLLinePoint> Points { get; } = new List<PLLinePoint>();

        public bool Exists()
        {
            return Points.Count > 1;
        }

        /// <summary>
        /// Z at x, interpolated linearly between the points; outside the line the nearest end's Z.
        /// </summary>
        public double ZFromX(double x)
        {
            if (Points.Count == 0)
            {
                return 0;
            }
            if (x <= Points[0].X)
            {
                return Points[0].Z;
            }
            for (int i = 1; i < Points.Count; i++)
            {
                if (x <= Points[i].X)
                {
                    var left = Points[i - 1];
                    var right = Points[i];
                    return right.X - left.X < PointTolerance ? right.Z : left.Z + (x - left.X) / (right.X - left.X) * (right.Z - left.Z);
                }
            }
            return Points[Points.Count - 1].Z;
        }

        /// <summary>
        /// The points strictly between the two X values.
        /// </summary>
        public IEnumerable<PLLinePoint> GetPointSegmentBetween(double startX, double endX)
        {
            return Points.Where(p => p.X > startX && p.X < endX);
        }

        /// <summary>
        /// Outside when X is beyond the ends of the line, else above, below or on it (within the
        /// point tolerance).
        /// </summary>
        public PLLinePointPositionXzType PositionXzOfPointRelatedToPLLine(GeometryPoint point)
        {
            if (Points.Count == 0 || point.X < Points[0].X - PointTolerance || point.X > Points[Points.Count - 1].X + PointTolerance)
            {
                return PLLinePointPositionXzType.Outside;
            }
            var z = ZFromX(point.X);
            if (point.Z > z + PointTolerance)
            {
                return PLLinePointPositionXzType.Above;
            }
            return point.Z < z - PointTolerance ? PLLinePointPositionXzType.Below : PLLinePointPositionXzType.PointOnLine;
        }

        public PLLine Clone()
        {
            var clone = new PLLine { Name = Name };
            clone.Points.AddRange(Points.Select(p => p.Clone()));
            return clone;
        }

        public override string ToString()
        {
            return Name + ": " + string.Join(" ", Points.Select(p => "(" + p.X + ", " + p.Z + ")"));
        }
    }
}
