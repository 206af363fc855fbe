/*
 * Supplies descriptive text for a property named by string.
 */
namespace Quarovan.Standard
{
    public interface IDescription
    {
        string GetDescription(string property);
    }
}
