/*
 * Gets and sets a specified flag for each property name, and gives that property's default.
 */
namespace Quarovan.Standard;

public interface ISpecified
{
    bool IsSpecified(string property);
    void SetSpecified(string property, bool specified);

    object GetDefault(string property);
}
