/*
 * Supplies a format string for a property named by string.
 */
namespace Quarovan.Standard
{
    public interface IFormat
    {
        string GetFormat(string property);
    }
}
