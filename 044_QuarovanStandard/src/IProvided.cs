/*
 * Reports whether a named property counts as provided.
 */
namespace Quarovan.Standard
{
    public interface IProvided
    {
        bool IsProvided(string property);
    }
}
