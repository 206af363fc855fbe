/*
 * Asks whether a given dictionary key counts as used.
 */
namespace Quarovan.Standard.Data
{
    public interface IDictionaryUsed
    {
        bool IsKeyUsed(object key);
    }
}
