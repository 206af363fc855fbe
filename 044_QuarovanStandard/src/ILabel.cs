/*
 * Supplies a display label for a property named by string.
 */
namespace Quarovan.Standard
{
    public interface ILabel
    {
        string GetLabel(string property);
    }
}
