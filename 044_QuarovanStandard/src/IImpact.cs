/*
 * Gives a named property's impact as a nullable Impact value.
 */
namespace Quarovan.Standard
{
    public interface IImpact
    {
        Impact? GetImpact(string property);
    }
}
