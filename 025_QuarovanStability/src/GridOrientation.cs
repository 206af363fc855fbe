/*
 * Two grid orientations with explicit values, Inwards 0 and Outwards 1.
 */
namespace Quarovan.Stability
{
    public enum GridOrientation
    {
        Inwards = 0,
        Outwards = 1
    }
}
