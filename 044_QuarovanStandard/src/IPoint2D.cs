/*
 * Read-only two-dimensional point with X and Y as doubles.
 */
namespace Quarovan.Standard
{
    public interface IPoint2D
    {
        double X { get; }
        double Y { get; }
    }
}
