/*
 * Enum of list modifications, where Added is an alias with the same value as Add.
 */
namespace Quarovan.Standard.EventPublisher;

public enum ListModifyAction
{
    None,
    Delete,
    Add,
    Added = Add,
    Update,
    Insert,
    Remove,
    Append,
    Clear
}
