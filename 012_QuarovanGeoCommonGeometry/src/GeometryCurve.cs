/*
 * Models a straight curve between a head point and an end point. The two can be swapped with
 * Reverse, or read in either order through a CurveDirection. Name falls back to a text built from
 * the two points. The bounds and the point test both need both points to be set.
 */
namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Geometry object that is a curve
    /// </summary>
    public class GeometryCurve : GeometryObject
    {
        private Point2D endPoint;
        private Point2D headPoint;

        public GeometryCurve()
        {
        }

        public GeometryCurve(Point2D headPoint, Point2D endPoint)
        {
            this.headPoint = headPoint;
            this.endPoint = endPoint;
        }

        public override string Name
        {
            get
            {
                // A name that was set explicitly wins; otherwise one is built from the points.
                if (!string.IsNullOrEmpty(base.Name))
                {
                    return base.Name;
                }

                // Example: a head printing as A and an end printing as B give "A-B". With no end
                // point the result is "A-", since the dash is always added.
                string result = "";
                if (HeadPoint != null)
                {
                    result += HeadPoint.ToString().Trim();
                }

                result += "-";
                if (EndPoint != null)
                {
                    result += EndPoint.ToString().Trim();
                }

                return result;
            }
            set { base.Name = value; }
        }

        public virtual Point2D HeadPoint
        {
            set { headPoint = value; }
            get { return headPoint; }
        }

        public virtual Point2D EndPoint
        {
            set { endPoint = value; }
            get { return endPoint; }
        }

        /// <summary>
        /// Reverses the curve
        /// </summary>
        public void Reverse()
        {
            // Goes through the virtual properties, so any overrides of HeadPoint and EndPoint take
            // part. GetHeadPoint and GetEndPoint, by contrast, read the fields directly.
            Point2D temp = HeadPoint;
            HeadPoint = EndPoint;
            EndPoint = temp;
        }

        public Point2D GetHeadPoint(CurveDirection aDirection)
        {
            // Any direction other than Normal returns the end point as the head.
            return aDirection == CurveDirection.Normal ? headPoint : endPoint;
        }

        public Point2D GetEndPoint(CurveDirection aDirection)
        {
            return aDirection == CurveDirection.Normal ? endPoint : headPoint;
        }

        /// <summary>
        /// Tests if the line evaluates to the specific point within a tolerance
        /// </summary>
        /// <param name="point">Test point</param>
        /// <param name="tolerance">Tolerance</param>
        /// <returns>True if line evaluates to the specific point within a tolerance</returns>
        public bool ContainsPoint(Point2D point, double tolerance)
        {
            // A missing point gives false without calling Routines2D. The test uses the X and Z
            // coordinates.
            return HeadPoint != null && EndPoint != null &&
                   Routines2D.DoesPointExistInLine(HeadPoint.X, HeadPoint.Z, EndPoint.X, EndPoint.Z, point.X, point.Z,
                       tolerance);
        }

        /// <summary>
        /// Retrieves the geometry bounds
        /// </summary>
        /// <returns>the actual geometry bounds based on head and end point</returns>
        public override GeometryBounds GetGeometryBounds()
        {
            if (HeadPoint != null && EndPoint != null)
            {
                // Each point becomes a zero-size box, and + merges them. For example, points (5,2)
                // and (1,4) give left 1, right 5, bottom 2, top 4.
                var boundingBox = new GeometryBounds(HeadPoint.X, HeadPoint.X, HeadPoint.Z, HeadPoint.Z);
                var endPointBoundingBox = new GeometryBounds(EndPoint.X, EndPoint.X, EndPoint.Z, EndPoint.Z);
                return boundingBox + endPointBoundingBox;
            }
            // Returns null when either point is missing; the + operator treats a null operand as
            // absent when bounds are combined.
            return null;
        }

        public override string ToString()
        {
            // Returns an empty string, unlike Name, which builds text from the points.
            return string.Empty;
        }
    }
}
