/*
 * Enum of six causes, with Default first so that its value is zero.
 */
namespace Quarovan.Standard.Reflection.Enumerator;

public enum PropertyVisibleCause
{
    Default,
    VisibleInContext,
    PermissionNotGranted,
    VisibleEnabledInterface,
    NoSource,
    SourceIsNotContainerOfProperty
}
