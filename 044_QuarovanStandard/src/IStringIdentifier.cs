/*
 * Declares Id, a string property that can be both read and written.
 */
namespace Quarovan.Standard;

public interface IStringIdentifier
{
    string Id { get; set; }
}
