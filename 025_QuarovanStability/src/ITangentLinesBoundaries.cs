/*
 * Contract exposing a left and a right X bound as read-only doubles.
 */
namespace Quarovan.Stability
{
    public interface ITangentLinesBoundaries
    {
        double XLeft { get; }
        double XRight { get; }
    }
}
