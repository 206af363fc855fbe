using System;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Line between two points
    /// </summary>
    public class Line
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Line"/> class.
        /// </summary>
        public Line() : this(null, null) { }

        /// <summary>
        /// Line delegates storage and intersection to a generic Line of Point2D.
        /// </summary>
        private readonly Line<Point2D> line = new Line<Point2D>();

        /// <summary>
        /// Initializes a new instance of the <see cref="Line"/> class.
        /// </summary>
        /// <param name="beginPoint">The begin point.</param>
        /// <param name="endPoint">The end point.</param>
        public Line(Point2D beginPoint, Point2D endPoint)
        {
            BeginPoint = beginPoint;
            EndPoint = endPoint;
        }

        /// <summary>
        /// Gets or sets the begin point.
        /// </summary>
        /// <value>
        /// The begin point.
        /// </value>
        public Point2D BeginPoint { get { return line.Start; } set { line.Start = value; } }

        /// <summary>
        /// Gets or sets the end point.
        /// </summary>
        /// <value>
        /// The end point.
        /// </value>
        public Point2D EndPoint { get { return line.End; } set { line.End = value; } }

        /// <summary>
        /// Creates the horizontal z line.
        /// </summary>
        /// <param name="x1">The first x coordinate.</param>
        /// <param name="x2">The second x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        public void CreateHorizontalZLine(double x1, double x2, double z)
        {
            SetBeginAndEndPoints(new Point2D { X = x1, Z = z }, new Point2D { X = x2, Z = z });
        }

        /// <summary>
        /// Sets the begin and end points.
        /// </summary>
        /// <param name="beginPoint">The begin point.</param>
        /// <param name="endPoint">The end point.</param>
        public void SetBeginAndEndPoints(Point2D beginPoint, Point2D endPoint)
        {
            BeginPoint = beginPoint;
            EndPoint = endPoint;
        }

        /// <summary>
        /// Gets the intersect point xz.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>The intersection point</returns>
        public Point2D GetIntersectPointXz(Line other)
        {
            // Returns null when the segments are parallel or do not meet within both segments.
            if(!line.IntersectsZ(other.line, out Point2D intersectionPoint))
            {
                return null;
            }

            return intersectionPoint;
        }
    }

    /// <summary>
    /// Line between two points
    /// </summary>
    public class Line<T> where T : Point2D, new()
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Line"/> class.
        /// </summary>
        public Line() : this(null, null) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Line"/> class.
        /// </summary>
        /// <param name="start">The begin point.</param>
        /// <param name="end">The end point.</param>
        public Line(T start, T end)
        {
            Start = start;
            End = end;
        }

        /// <summary>
        /// Gets or sets the begin point.
        /// </summary>
        /// <value>
        /// The begin point.
        /// </value>
        public T Start { get; set; }

        /// <summary>
        /// Gets or sets the end point.
        /// </summary>
        /// <value>
        /// The end point.
        /// </value>
        public T End { get; set; }

        /// <summary>
        /// Gets a value indicating whether the lines intersect, at a point where its Z is the same.
        /// </summary>
        /// <param name="line">The other line.</param>
        /// <param name="intersectionPoint">The intersection point.</param>
        /// <returns>True if the line intersect (i.e. not parallel)</returns>
        public bool IntersectsZ(Line<T> line, out T intersectionPoint)
        {
            return Intersects(line, out intersectionPoint);
        }

        private bool Intersects(Line<T> line, out T intersectionPoint)
        {
            intersectionPoint = null;
            // Direction vectors are (a1, b1) and (a2, b2); the denominator is their cross product.
            double a1 = End.X - Start.X;
            double a2 = line.End.X - line.Start.X;
            double b1 = End.Z - Start.Z;
            double b2 = line.End.Z - line.Start.Z;
            double c1 = Start.Z;
            double c2 = line.Start.Z;

            double denominator = a1 * b2 - b1 * a2;
            
            // With eps 0 only exactly parallel lines are rejected; nearly parallel ones give very
            // large r and s that fail the range tests.
            const double eps = 0;
            if (Math.Abs(denominator) > eps) // If right, 'd' ==0: Lines are parallel, else calculate intersection point:
            {
                double r = (a2 * (c1 - c2) - b2 * (Start.X - line.Start.X)) / denominator;
                // r and s are the fractions along this segment and the other; both in [0, 1] means
                // the crossing lies on both segments, ends included. E.g. (0,0)-(2,2) and
                // (0,2)-(2,0) give r = s = 0.5 and point (1,1).
                if (r >= 0 && r <= 1)
                {
                    double s = (a1 * (c1 - c2) - b1 * (Start.X - line.Start.X)) / denominator;

                    if (s >= 0 && s <= 1)
                    {
                        intersectionPoint = new T() { X = Start.X + r * a1, Z = c1 + r * b1 };

                        return true;
                    }
                }
            }
            return false;
        }
    }
}
