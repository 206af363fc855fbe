/*
 * Enumerates five kinds of color change, from Equal to Opposite.
 */
namespace Quarovan.Standard.Attributes
{
    public enum ColorChangeType { Equal, Lighter, Darker, Dimmed, Opposite };
}
