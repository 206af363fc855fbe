namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Layer class
    /// </summary>
    public class Layer : SoilLayer1D
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Layer"/> class.
        /// </summary>
        /// <param name="startPoint">The start point.</param>
        /// <param name="endPoint">The end point.</param>
        /// <param name="soil">The soil.</param>
        public Layer(Point2D startPoint, Point2D endPoint, Soil soil)
        {
            // The points are stored as given; LayerDetector reorders them so StartPoint is the
            // upper one.
            StartPoint = startPoint;
            EndPoint = endPoint;
            Soil = soil;
        }


        /// <summary>
        /// Gets or sets the start point.
        /// </summary>
        /// <value>
        /// The start point.
        /// </value>
        public Point2D StartPoint { get; set; }

        /// <summary>
        /// Gets or sets the end point.
        /// </summary>
        /// <value>
        /// The end point.
        /// </value>
        public Point2D EndPoint { get; set; }


    }
}
