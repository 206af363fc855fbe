using Quarovan.Mathematics;

namespace Quarovan.Geometry
{
    /// <summary>
    /// Line element to store a begin and end point.
    /// </summary>
    public class Line
    {
        /// <summary>
        /// Both points start as null; they must be set before intersecting.
        /// </summary>
        public Line() : this(null, null) { }

        readonly Line<GeometryPoint> line = new Line<GeometryPoint>();

        public Line(GeometryPoint beginPoint, GeometryPoint endPoint)
        {
            BeginPoint = beginPoint;
            EndPoint = endPoint;
        }

        /// <summary>
        /// Gets or sets the begin point.
        /// </summary>
        public GeometryPoint BeginPoint
        {
            get { return line.Start; }
            set
            {
                line.Start = value;
            }
        }

        /// <summary>
        /// Gets or sets the end point.
        /// </summary>
        public GeometryPoint EndPoint
        {
            get { return line.End; }
            set
            {
                line.End = value;
            }
        }

        /// <summary>
        /// Creates a horizontal line.
        /// </summary>
        public void CreateHorizontalZLine(double x1, double x2, double z)
        {
            SetBeginAndEndPoints(new GeometryPoint(x1, 0, z), new GeometryPoint(x2, 0, z));
        }

        /// <summary>
        /// Sets the begin and end point.
        /// </summary>
        public void SetBeginAndEndPoints(GeometryPoint beginPoint, GeometryPoint endPoint)
        {
            BeginPoint = beginPoint;
            EndPoint = endPoint;
        }          

        /// <summary>
        /// Returns intersection point (x,z) with given line. Returns NULL in case of no intersection.
        /// </summary>
        public GeometryPoint GetIntersectPointXZ(Line other)
        {
            // Intersection is computed in the XZ plane only, and only within both segments.
            // Parallel or collinear lines give null.
            return line.IntersectsZ(other.line, out var point) ? point : null;
        }
    }    
}
