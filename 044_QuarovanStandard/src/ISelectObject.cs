/*
 * Declares SelectObject, a read-only property that returns an object.
 */
namespace Quarovan.Standard;

public interface ISelectObject
{
    object SelectObject { get; }
}
