/*
 * Sorts a point into one of three sides; Left is zero, so it is the default.
 */
namespace Quarovan.Mathematics;

public enum PointLocation
{
    Left = 0,
    Right,
    On,
}
