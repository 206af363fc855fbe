/*
 * Asks whether a given dictionary key counts as provided.
 */
namespace Quarovan.Standard.Data
{
    public interface IDictionaryProvided
    {
        bool IsKeyProvided(object key);
    }
}
