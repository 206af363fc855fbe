/*
 * Declares Mode, an enum of three values: Edit, Result and SelectionMode.
 */
namespace Quarovan.Standard.Application;

public enum Mode
{
    Edit,
    Result,
    SelectionMode,
}
