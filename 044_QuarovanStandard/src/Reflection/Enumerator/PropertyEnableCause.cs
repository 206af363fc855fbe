/*
 * Enum of six causes, with Default last so that its value is five.
 */
namespace Quarovan.Standard.Reflection.Enumerator;

public enum PropertyEnableCause
{
    IsNotReadOnlyList,

    IsNotWritableOrReadOnly,

    HasNoReadOnlyAttribute,

    EnabledInContext,

    VisibleEnabledInterface,

    Default
}
