/*
 * Exposes a read-only location string, with no setter.
 */
namespace Quarovan.Standard
{
    public interface ILocation
    {
        string Location { get; }
    }
}
