/*
 * Reports whether a named property counts as used.
 */
namespace Quarovan.Standard
{
    public interface IUsed
    {
        bool IsUsed(string property);
    }
}
