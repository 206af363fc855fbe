/*
 * Result of locating a point: inside, on an edge, or outside a polygon.
 */
namespace Quarovan.Standard
{
    public enum PointInPolygon { InsidePolygon, OnPolygonEdge, OutsidePolygon }
}
