using System;

namespace Quarovan.Geometry
{
    /// <summary>
    /// <see cref="Line{T}"/> defines a line from (X,Y,) <see cref="Start"/> to <see cref="End"/>.
    /// </summary>
    /// <typeparam name="T">Type of <see cref="Start"/> and <see cref="End"/>.</typeparam>
    public class Line<T> where T : GeometryPoint, new()
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Line{T}"/> class.
        /// </summary>
        public Line()
            : this(default(T), default(T))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Line{T}"/> class.
        /// </summary>
        public Line(T start, T end)
        {
            Start = start;
            End = end;
        }

        /// <summary>
        /// Gets or sets the begin of the line.
        /// </summary>
        public T Start { get; set; }

        /// <summary>
        /// Gets or sets the end of the line.
        /// </summary>
        public T End { get; set; }

        /// <summary>
        /// Determines whether this line intersects with another line from this point of view
        /// </summary>
        /// <param name="line">The other line.</param>
        /// <param name="intersectionPoint">The intersection point, or null if the line do not intersect.</param>
        /// <returns>Whether the lines intersect.</returns>
        public bool IntersectsY(Line<T> line, out T intersectionPoint)
        {
            return Intersects(line, PointType.XY, out intersectionPoint);
        }

        /// <summary>
        /// Determines whether this line intersects with another line from this point of view
        /// </summary>
        /// <param name="line">The other line.</param>
        /// <param name="intersectionPoint">The intersection point, or null if the line do not intersect.</param>
        /// <returns>Whether the lines intersect.</returns>
        public bool IntersectsZ(Line<T> line, out T intersectionPoint)
        {
            return Intersects(line, PointType.XZ, out intersectionPoint);
        }

        /// <summary>
        /// Determines whether this line intersects with another line from this point of view
        /// </summary>
        /// <param name="line">The other line.</param>
        /// <param name="pointType">The plane in which the intersection is determined.</param>
        /// <param name="intersectionPoint">The intersection point, or null if the line do not intersect.</param>
        /// <returns>Whether the lines intersect.</returns>
        /// <see cref="http://stackoverflow.com/questions/563198/get-intersections-between-a-collection-of-lines-very-fast"/>
        private bool Intersects(Line<T> line, PointType pointType, out T intersectionPoint)
        {
            intersectionPoint = default(T);

            // A line is Start + s*(End-Start) with s in [0,1]; the other line uses t in the same
            // way.
            var p1DiffX = End.X - Start.X;
            var p2DiffX = line.End.X - line.Start.X;

            double p1DiffY, p2DiffY, extra1, extra2;
            if (pointType == PointType.XZ)
            {
                p1DiffY = End.Z - Start.Z;
                p2DiffY = line.End.Z - line.Start.Z;
                extra1 = Start.Z;
                extra2 = line.Start.Z;
            }
            else
            {
                p1DiffY = End.Y - Start.Y;
                p2DiffY = line.End.Y - line.Start.Y;
                extra1 = Start.Y;
                extra2 = line.Start.Y;
            }

            // This is the 2D cross product of the two directions. It is zero for parallel or
            // collinear lines, and those are reported as no intersection.
            var determinant = p1DiffX * p2DiffY - p1DiffY * p2DiffX;

            if (Math.Abs(determinant) > 0)
            {
                double s = (p2DiffX * (extra1 - extra2) - p2DiffY * (Start.X - line.Start.X)) / determinant;
                // s outside [0,1] means the crossing lies beyond this segment. For example, s =
                // 0.5 gives the midpoint of this line.
                if (s < 0 || s > 1)
                    return false;

                double t = (p1DiffX * (extra1 - extra2) - p1DiffY * (Start.X - line.Start.X)) / determinant;
                if (t >= 0 && t <= 1)
                {
                    intersectionPoint = new T();
                    if (intersectionPoint is GeometryPoint point)
                    {
                        // Events are switched off before X/Z are set, so filling a new result
                        // point raises no change events.
                        point.SendBeforeEvents = false;
                        point.SendAfterEvents = false;
                    }

                    // Only X and the plane coordinate are set; the third coordinate keeps its
                    // default.
                    intersectionPoint.X = Start.X + s * p1DiffX;
                    if (pointType == PointType.XZ)
                    {
                        intersectionPoint.Z = extra1 + s * p1DiffY;
                    }
                    else
                    {
                        intersectionPoint.Y = extra1 + s * p1DiffY;
                    }
                    return true;
                }
            }

            return false;
        }
    }
}
