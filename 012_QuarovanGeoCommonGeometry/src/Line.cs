/*
 * Wraps a Line<Point2D> whose Start and End back BeginPoint and EndPoint, and returns the crossing
 * point of two such segments.
 */
namespace Quarovan.Geo.Common.Geometry
{
    public class Line
    {
        #region Constructor
        public Line() : this(null, null)
        {
        }

        /// <summary>
        /// Field initializers run before any constructor body, so the property setters called in
        /// the constructor always have a target.
        /// </summary>
        private readonly Line<Point2D> line = new Line<Point2D>();
        public Line(Point2D beginPoint, Point2D endPoint)
        {
            BeginPoint = beginPoint;
            EndPoint = endPoint;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Both points get the same Z, giving a horizontal segment from x1 to x2.
        /// </summary>
        public void CreateHorizontalZLine(double x1, double x2, double z)
        {
            SetBeginAndEndPoints(new Point2D {X = x1, Z = z}, new Point2D {X = x2, Z = z});
        }

        #endregion
        #region Properties

        #region BeginPoint

        public Point2D BeginPoint
        {
            get
            {
                return line.Start;
            }
            set
            {                
                line.Start = value;
            }
        }

        #endregion

        #region EndPoint

        public Point2D EndPoint
        {
            get
            {
                return line.End;
            }
            set
            {
                line.End = value;
            }
        }
        #endregion

        #endregion

        public void SetBeginAndEndPoints(Point2D beginPoint, Point2D endPoint)
        {
            BeginPoint = beginPoint;
            EndPoint = endPoint;
        }                       

        #region GetIntersectPointXZ

        /// <summary>
        /// Returns null when the segments do not cross, which includes parallel segments. other
        /// must not be null, since its inner line is read.
        /// </summary>
        public Point2D GetIntersectPointXz(Line other)
        {
            Point2D intersectionPoint;

            if (!line.IntersectsZ(other.line, out intersectionPoint))
            {
                return null;
            }

            return intersectionPoint;
        }

        #endregion
    }
}
