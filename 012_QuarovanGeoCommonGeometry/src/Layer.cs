/*
 * Holds a one-dimensional soil layer's two end points together with its soil; the constructor only
 * assigns these three values.
 */
namespace Quarovan.Geo.Common.Geometry
{
    public class Layer : SoilLayer1D
    {
        public Layer(Point2D startPoint, Point2D endPoint, Soil soil)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
            Soil = soil;
        }

        #region Public Properties

        public Point2D StartPoint { get; set; }

        public Point2D EndPoint { get; set; }

        #endregion Public Properties

    }
}
