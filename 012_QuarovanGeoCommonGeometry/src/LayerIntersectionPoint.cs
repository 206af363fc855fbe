/*
 * Pairs an intersection point on the vertical with the soil surface it came from; the internal
 * constructor sets both values once.
 */
namespace Quarovan.Geo.Common.Geometry
{
    public struct LayerIntersectionPoint
    {
        #region Constructor
        internal LayerIntersectionPoint(Point2D intersectionPoint, SoilLayer2D surface)
        {
            IntersectionPoint = intersectionPoint;
            Surface = surface;
        }
        #endregion

        #region Public Properties
        internal Point2D IntersectionPoint { get; }

        internal SoilLayer2D Surface { get; }
        #endregion
    }
}
