/*
 * Declares Sort and Reverse, both without arguments or a return value.
 */
namespace Quarovan.Standard.Data;

public interface ISortableList
{
    void Sort();
    void Reverse();
}
