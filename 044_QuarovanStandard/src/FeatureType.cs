/*
 * Geometry kinds: point, line, polygon and multi-point.
 */
namespace Quarovan.Standard
{
    public enum FeatureType { Point, Line, Polygon, MultiPoint }
}
